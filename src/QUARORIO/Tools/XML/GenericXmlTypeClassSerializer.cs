/*
 * Writes any object to XML that names its own type and reads such XML back without the caller
 * knowing the type. On save, the object is serialized with an XmlSerializer for its runtime type
 * into an XmlDocument or a document fragment. Assembly and type attributes are then added to the
 * root element, and the string and file outputs are cut from that document. On load,
 * LoadXmlFromReader reads those two attributes from the first content element, loads the assembly,
 * finds the type and deserializes with a serializer for it. ISerializeEventProvider hooks run
 * around saving and after loading, and every failure is logged with Trace.TraceError and rethrown.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using BasicTools.Logging;
using QUARORIO.Util.Interfaces;

namespace QUARORIO.Tools.XML
{
  public static class GenericXmlTypeClassSerializer
  {

    #region "Input functions"

    public static object LoadXmlFromFile(string sInputFileNamePath)
    {
      object retVal = null;
      try
      {
        using (
          var sourceFileStream = new FileStream(sInputFileNamePath, FileMode.Open, FileAccess.Read)
          )
        {
          // The file reader keeps namespace processing on and has a null XmlResolver, so no
          // external DTD or entity is fetched while parsing.
          var XmlTextReader = new XmlTextReader(sourceFileStream)
          {
            Namespaces = true,
            XmlResolver = null
          };
          using (var reader_xmlTextReader = XmlTextReader)
          {
            retVal = LoadXmlFromReader(reader_xmlTextReader);
          }
        }
      }
      catch (Exception exception)
      {
        Trace.TraceError("LoadXmlFromFile" + ": " + "SaveXmlToWriter" + ": " + exception.Message);
        throw;
      }

      return retVal;
    }

    /// <summary>
    /// Reads straight from an existing DOM node, such as an element of a loaded document, without
    /// turning it into text first.
    /// </summary>
    public static object LoadXmlFromNode(XmlNode node)
    {
      object retVal = null;
      try
      {
        using (XmlReader reader = new XmlNodeReader(node))
        {
          retVal = LoadXmlFromReader(reader);
        }
      }
      catch (Exception exception)
      {
        Trace.TraceError("GenericXmlClassSerializer" + ": " + "LoadXmlFromNode" + ": " + exception.Message);
        throw;
      }

      return retVal;
    }
    
    public static object LoadXmlFromString(string sInputXmlData)
    {
      object retVal = null;
      try
      {
        using (var stringReader = new StringReader(sInputXmlData))
        {
          var XmlTextReader = new XmlTextReader(stringReader) 
                                { 
                                  Namespaces = true,
                                  XmlResolver = null
                                };          
          using (var reader_xmlTextReader = XmlTextReader)
          {
            retVal = LoadXmlFromReader(reader_xmlTextReader);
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
    /// Returns null instead of throwing when the first content element lacks a non-empty assembly
    /// or type attribute. An assembly that cannot be loaded throws from Assembly.Load, and the
    /// error is logged and rethrown. Both names must be in the form SaveXmlToXmlDocument writes:
    /// the simple assembly name and the type name from Type.ToString.
    /// </summary>
    public static object LoadXmlFromReader(XmlReader reader)
    {
      object retVal = null;

      try
      {
        // ConformanceLevel.Auto lets the wrapping reader accept either a whole document or a
        // fragment, such as the reader over a node that LoadXmlFromNode passes in.
        var xmlReadSettings = new XmlReaderSettings()
        {
          ConformanceLevel = ConformanceLevel.Auto
        };

        using (var xmlReader = XmlReader.Create(reader, xmlReadSettings))
        {
          // MoveToContent skips the declaration, comments and whitespace and stops on the root
          // element, where GetAttribute can see the assembly and type attributes.
          xmlReader.MoveToContent();

          string examinedAssemblyName = xmlReader.GetAttribute("assembly");

          if (string.IsNullOrEmpty(examinedAssemblyName))
          {
            return null;
          }

          Assembly typesAssembly = Assembly.Load(examinedAssemblyName);

          string type = xmlReader.GetAttribute("type");

          if (string.IsNullOrEmpty(type))
          {
            return null;          	
          }

          Type wrappedDataType = typesAssembly.GetType(type);

          // The assembly and type attributes are not members of the target class. XmlSerializer
          // ignores unknown attributes unless an UnknownAttribute handler is attached, and none is
          // attached here, so they do not stop deserialization.
          var xmlSerializerForWrappedType = new XmlSerializer(wrappedDataType);
          // Guard for serialize Events if available
          ISerializeEventProvider afterDeserializationEventCallback = null;
          retVal = xmlSerializerForWrappedType.Deserialize(reader);
          // As with the typed serializer, AfterDeserialization runs only on a result that
          // implements ISerializeEventProvider.
          afterDeserializationEventCallback = retVal as ISerializeEventProvider;
          if (afterDeserializationEventCallback != null)
          {
            afterDeserializationEventCallback.AfterDeserialization();
          }
          // end guard
        }
      }
      catch (Exception exception)
      {
        Trace.TraceError("GenericXmlClassSerializer" + ": " + "LoadXmlFromReader" + ": " + exception.Message);
        throw;
      }

      return retVal;

    }

    private static void ser_UnknownNode(object sender, XmlNodeEventArgs e)
    {
      string s = "";
      if (e.ObjectBeingDeserialized != null)
      {
        s += e.ObjectBeingDeserialized.GetType().ToString();
      }
      s += " (L:" + e.LineNumber + ", P:" + e.LinePosition + "): Unknown XML Node " + e.Name;
      if (!string.IsNullOrEmpty(e.Text))
      {
        s += ": " + e.Text;
      }
      GenericTrace.StaticTrace("XML", TraceLevels.Error, s);
    }

    #endregion

    #region "Output functions"

    /// <summary>
    /// An empty result from SaveXmlToString is refused with InvalidDataException before the target
    /// file is touched. The text is written with Encoding.Unicode, which is UTF-16 with a byte
    /// order mark and matches the utf-16 declaration that SaveXmlToXmlDocument puts at the top.
    /// </summary>
    public static void SaveXmlToFile(object inputXmlClass, string outputFileNamePath)
    {
      string XmlData = SaveXmlToString(inputXmlClass);
      if (string.IsNullOrEmpty(XmlData))
      {
        throw new InvalidDataException();
      }

      if (File.Exists(outputFileNamePath))
      {
        File.Delete(outputFileNamePath);
      }

      using (StreamWriter SW = new StreamWriter(outputFileNamePath, false, System.Text.Encoding.Unicode))
      {
        SW.Write(XmlData);
      }
    }
     
     /// <summary>
     /// Returns the whole document as text: the utf-16 declaration followed by the root element
     /// that carries the assembly and type attributes. This is the form LoadXmlFromString reads
     /// back.
     /// </summary>
     public static string SaveXmlToString(object inputXmlClass)
     {
       XmlDocument registryDataXmlDoc = null;

       try
       {
         registryDataXmlDoc = SaveXmlToXmlDocument(inputXmlClass);
       }
       catch (Exception exception)
       {
         Trace.TraceError("GenericXmlClassSerializer" + ": " + "SaveXmlToString" + ": " + exception.Message);
         throw;
       }

       if (registryDataXmlDoc == null)
       {
         throw new NullReferenceException();
       }
       
       return registryDataXmlDoc.InnerXml; 
     }

    /// <summary>
    /// Returns only the markup inside the root element. The root's own tag and its assembly and
    /// type attributes are left out, so the result carries no type information for
    /// LoadXmlFromReader.
    /// </summary>
    public static string SaveXmlToInnerString(object inputXmlClass)
    {
      XmlDocument registryDataXmlDoc = null;
      
      try
      {
        registryDataXmlDoc = SaveXmlToXmlDocument(inputXmlClass);
        if (registryDataXmlDoc == null)
        {
          throw new NullReferenceException();
        }
        return registryDataXmlDoc.DocumentElement.InnerXml;
      }
      catch (Exception exception)
      {
        Trace.TraceError("GenericXmlClassSerializer" + ": " + "SaveXmlToString" + ": " + exception.Message);
        throw;
      }
    }

    /// <summary>
    /// Returns the root element with its assembly and type attributes, but without the XML
    /// declaration in front of it.
    /// </summary>
    public static string SaveXmlToStringWithoutBody(object inputXmlClass)
    {
      XmlDocument registryDataXmlDoc = null;

      try
      {
        registryDataXmlDoc = SaveXmlToXmlDocument(inputXmlClass);
      }
      catch (Exception exception)
      {
        Trace.TraceError("GenericXmlClassSerializer" + ": " + "SaveXmlToStringWithoutBody" + ": " + exception.Message);
        throw;
      }

      if (registryDataXmlDoc == null)
      {
        throw new NullReferenceException();
      }

      return registryDataXmlDoc.DocumentElement.OuterXml;
    }


    /// <summary>
    /// The serializer is built from the runtime type of inputXmlClass, so a null input throws
    /// NullReferenceException here before any hook runs. Hooks follow the order
    /// BeforeSerialization, Serialize, Flush, AfterSerialization, and a failing Serialize skips
    /// AfterSerialization.
    /// </summary>
    private static void SaveXmlToWriter(object inputXmlClass, XmlWriter writer)
    {
      try
      {
        var xmlSerializerForWrappedType = new XmlSerializer(inputXmlClass.GetType());
        ISerializeEventProvider beforeAfterSerializationEventCallback = inputXmlClass as ISerializeEventProvider;
        if (beforeAfterSerializationEventCallback != null)
        {
          beforeAfterSerializationEventCallback.BeforeSerialization();
        }
        xmlSerializerForWrappedType.Serialize(writer, inputXmlClass);
        writer.Flush();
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

    public static XmlDocument SaveXmlToXmlDocument(object inputXmlClass)
    {
      var sb = new XmlDocument();
      
      // The declaration node is added before any content so that it stays the document's first
      // child, and it names utf-16, the encoding SaveXmlToFile later writes with.
      sb.AppendChild(sb.CreateXmlDeclaration("1.0","utf-16",null));      
      
      try
      {
        // The writer from the navigator's AppendChild builds nodes directly under the document and
        // commits them when it is disposed, so the root element exists only after the using block.
        // That is why the attributes are added afterwards.
        using (var writer = sb.CreateNavigator().AppendChild())
        {
          SaveXmlToWriter(inputXmlClass,writer);
        }        
      }
      catch (Exception exception)
      {
        Trace.TraceError("GenericXmlClassSerializer" + ": " + "SaveXmlToWriter" + ": " + exception.Message);
        throw;
      }

      if ( inputXmlClass != null )
      {
        Type objectType = inputXmlClass.GetType();


        // GetName().Name is the simple assembly name without version or key, and
        // objectType.ToString() gives the namespace-qualified type name. For a class Orders.Item
        // in assembly Orders.Model, the root gets assembly Orders.Model and type Orders.Item.
        XmlAttribute attribute = sb.CreateAttribute("assembly");
        attribute.Value = objectType.Assembly.GetName().Name;

        sb.DocumentElement.Attributes.Append(attribute);
        sb.DocumentElement.Attributes.Append(sb.CreateAttribute("type")).Value = objectType.ToString();        
      }
      return sb;
    }

    /// <summary>
    /// Serializes into a fragment owned by owner, so the result can be appended into that document
    /// without importing it. The attributes are created through owner and placed on FirstChild,
    /// which is taken to be the serialized root element.
    /// </summary>
    public static XmlDocumentFragment SaveXmlToXmlFragment(XmlDocument owner, object inputXmlClass)
    {
      var fragment = owner.CreateDocumentFragment();

      
      try
      {
        using (var writer = fragment.CreateNavigator().AppendChild())
        {
          writer.WriteWhitespace(string.Empty); 
          SaveXmlToWriter(inputXmlClass, writer);
        }
      }
      catch (Exception exception)
      {
        Trace.TraceError("GenericXmlClassSerializer" + ": " + "SaveXmlToWriter" + ": " + exception.Message);
        throw;
      }

      if (inputXmlClass != null)
      {
        Type objectType = inputXmlClass.GetType();

        fragment.FirstChild.Attributes.Append(owner.CreateAttribute("assembly")).Value = objectType.Assembly.GetName().Name;
        fragment.FirstChild.Attributes.Append(owner.CreateAttribute("type")).Value = objectType.ToString();
      }
      return fragment;
    }

    #endregion

  }

}
