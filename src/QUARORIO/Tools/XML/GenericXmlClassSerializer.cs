/*
 * Converts objects of one fixed class type to and from XML through XmlSerializer, reading from a
 * file, a string or a caller's reader and writing to a file, a string or a caller's writer. Every
 * load path ends in LoadXmlFromReader and every save path ends in SaveXmlToWriter, so the
 * ISerializeEventProvider hooks run the same way whatever the source or target. Each method logs a
 * failure with Trace.TraceError under a method label and rethrows with throw, which keeps the
 * original stack trace. No state is kept between calls, and a new XmlSerializer is built for
 * typeof(T) each time.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using QUARORIO.Util.Interfaces;

namespace QUARORIO.Tools.XML
{
  /// <summary>
  /// T must be a reference type with a public parameterless constructor, and every serializer here
  /// is built from typeof(T) rather than from the runtime type of the object passed in.
  /// </summary>
  public static class GenericXmlClassSerializer<T> where T : class, new()
  {
    #region "Input functions"

    /// <summary>
    /// FileMode.Open with read access means a missing file throws, and the error is logged and
    /// rethrown. The stream and the reader are both disposed once LoadXmlFromReader returns.
    /// </summary>
    public static T LoadXmlFromFile(string sInputFileNamePath)
    {
      T retVal;
      try
      {
        using (
          var sourceFileStream = new FileStream(sInputFileNamePath, FileMode.Open, FileAccess.Read)
          )
        {
          using (var reader = XmlReader.Create(sourceFileStream))
          {
            retVal = LoadXmlFromReader(reader);
          }
        }
      }
      catch (Exception exception)
      {
        Trace.TraceError("GenericXmlClassSerializer" + ": " + "LoadXmlFromFile" + ": " + exception.Message);
        throw;
      }
      
      return retVal;
    }

    /// <summary>
    /// The text is parsed with a default XmlReader, and a null string fails in the StringReader
    /// constructor, where it is logged and rethrown like any other error.
    /// </summary>
    public static T LoadXmlFromString(string sInputXmlData)
    {
      T retVal;
      try
      {
        using (var stringReader = new StringReader(sInputXmlData))
        {       
          using (var reader = XmlReader.Create(stringReader))
          {
            retVal = LoadXmlFromReader(reader);
          }
        }
      }
      catch (Exception exception)
      {
        Trace.TraceError("GenericXmlClassSerializer" + ": " + "LoadXmlFromString" + ": " + exception.Message);
        throw;
      }

      return retVal;

    }

    public static T LoadXmlFromStringIgnoreNS(string sInputXmlData)
    {
      T retVal;
      try
      {
        using (var stringReader = new StringReader(sInputXmlData))
        {
          var reader_xmlTextReader = new XmlTextReader(stringReader);
          // Namespace processing stays on, and a null XmlResolver stops the reader from fetching
          // external DTDs or entities named in the text.
          reader_xmlTextReader.Namespaces = true;
          reader_xmlTextReader.XmlResolver = null;
          using (XmlReader reader = reader_xmlTextReader)
          {
            retVal = LoadXmlFromReader(reader);
          }          
        }
      }
      catch (Exception exception)
      {
        Trace.TraceError("GenericXmlClassSerializer" + ": " + "LoadXmlFromString" + ": " + exception.Message);
        throw;
      }

      return retVal;
    }

    /// <summary>
    /// The reader stays owned by the caller and is not disposed here. Once the object graph is
    /// built, AfterDeserialization is called on it when the result implements
    /// ISerializeEventProvider, so the loaded object runs its own follow-up step before any caller
    /// gets it.
    /// </summary>
    public static T LoadXmlFromReader(XmlReader reader)
    {
      T retVal;
      try
      {
        var ser = new XmlSerializer(typeof(T));
        // Guard for serialize Events if available
        ISerializeEventProvider afterDeserializationEventCallback = null; 
        retVal = (T)ser.Deserialize(reader);
        afterDeserializationEventCallback = retVal as ISerializeEventProvider;
        if (afterDeserializationEventCallback != null)
        {
          afterDeserializationEventCallback.AfterDeserialization();
        }
        // end guard
      }
      catch (Exception exception)
      {
        Trace.TraceError("GenericXmlClassSerializer" + ": " + "LoadXmlFromReader" + ": " + exception.Message);
        throw;
      }

      return retVal;

    }

    #endregion


    #region "Output functions"
 
    public static void SaveXmlToFile(T inputXmlClass, string outputFileNamePath)
    {
      try
      {
        // FileMode.Create truncates an existing file or makes a new one, and the default writer
        // settings give the file an XML declaration and UTF-8 encoding.
        using (var destinationFileStream = new FileStream(outputFileNamePath, FileMode.Create))
        using (var writer = XmlWriter.Create(destinationFileStream))
        {
          SaveXmlToWriter(inputXmlClass, writer);
        }
      }
      catch (Exception exception)
      {
        Trace.TraceError("GenericXmlClassSerializer" + ": " + "SaveXmlToFile" + ": " + exception.Message);
        throw;
      }
      
    }

   public static string SaveXmlToString(T inputXmlClass)
    {
      var sb = new StringBuilder();
      try
      {
        using (var writer = XmlWriter.Create(sb))
        {
          SaveXmlToWriter(inputXmlClass, writer);
        }        
      }
      catch (Exception exception)
      {
        Trace.TraceError("GenericXmlClassSerializer" + ": " + "SaveXmlToString" + ": " + exception.Message);
        throw;
      }
      
      // sb is read only after the using block has disposed the writer, so all buffered output is
      // in it. A writer over a StringBuilder declares utf-16 in its header.
      return sb.ToString();

    }


    public static string SaveXmlToStringWithoutDeclaration(T inputXmlClass)
    {
      var sb = new StringBuilder();

      try
      {
        var writerSettings = new XmlWriterSettings();
        // Only the XML declaration is dropped, and the root element and its content are written as
        // usual.
        writerSettings.OmitXmlDeclaration = true;
        using (var writer = XmlWriter.Create(sb, writerSettings))
        {
          SaveXmlToWriter(inputXmlClass, writer);
        }
        
        
        
        
        return sb.ToString();
      }
      catch (Exception exception)
      {
        Trace.TraceError("GenericXmlClassSerializer" + ": " + "SaveXmlToStringWithoutBody" + ": " + exception.Message);
        throw;
      }

    }

    /// <summary>
    /// The writer is owned by the caller. The order is BeforeSerialization, Serialize, Flush,
    /// AfterSerialization, so output reaches the caller's target before AfterSerialization runs. If
    /// Serialize throws, AfterSerialization is never called, and whatever BeforeSerialization
    /// changed stays changed.
    /// </summary>
    public static void SaveXmlToWriter(T inputXmlClass, XmlWriter writer)
    {
      try
      {
        var ser = new XmlSerializer(typeof(T));
        ISerializeEventProvider beforeAfterSerializationEventCallback = null;
        // Callback SerializeEvents
        beforeAfterSerializationEventCallback = inputXmlClass as ISerializeEventProvider;
        if (beforeAfterSerializationEventCallback != null)
        {
          beforeAfterSerializationEventCallback.BeforeSerialization();
        }
        // End Callback
        ser.Serialize(writer, inputXmlClass);
        writer.Flush();
        // Callback SerializeEvents done
        if (beforeAfterSerializationEventCallback != null)
        {
          beforeAfterSerializationEventCallback.AfterSerialization();
        }        
        
      }
      catch (Exception exception)
      {
        Trace.TraceError("GenericXmlClassSerializer" + ": " + "SaveXmlToWriter" + ": " + exception.Message);
        throw;
      }
    }

    #endregion

  }

}
