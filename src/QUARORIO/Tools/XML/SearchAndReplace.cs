/*
 * Rewrites text inside an XML document. Every leaf node value that begins with SearchString has
 * each occurrence of SearchString replaced by ReplaceString, and the changed document is returned
 * as a string. The public entry points take either a file path or the XML text, load two identical
 * copies of the document, and let Convert walk both trees in step, reading from one and writing
 * into the other. Failures never escape: they are traced and turned into an IQuarorioResult error,
 * and the output string is left empty.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Xml;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Tools.QuarorioResult;

namespace QUARORIO.Tools.XML
{
  /// <summary>
  /// This class translates paths defined in XML-Format
  /// </summary>
  [SuppressMessage("Microsoft.Interoperability", "CA1403:AutoDualInterfaceTypesShouldSupportEvents", Justification = "<Pending>")]
  [SuppressMessage("Microsoft.Interoperability", "CA1405:ComVisibleTypeBaseTypesShouldBeComVisible", Justification = "<Pending>")]
  [ComVisible(false)]
  public sealed class SearchAndReplace
  {
    #region "Temp search and replace names, used for type similarity assumption"

    /// <summary>
    /// _searchString "*FileSystem*" is replaced with _replaceString.
    /// </summary>
    private string _searchString = "*FileSystem*";
    /// <summary>
    /// Create is the only way to get an instance, and it overwrites both of these defaults, so the
    /// initial values never reach Convert.
    /// </summary>
    private string _replaceString = "C:\\";

    /// <summary>
    /// Sets or Gets the SearchString
    /// </summary>
    public string SearchString
    {
      get { return _searchString; }
      set { _searchString = value; }
    }

    /// <summary>
    /// Settings Replacement String.
    /// </summary>
    public string ReplaceString
    {
      get { return _replaceString; }
      set { _replaceString = value; }
    }
    #endregion

    /// <summary>
    /// default constructor has been changed to private to realize the
    /// Factory Pattern; Use Create Method to instantiate the class.
    /// <remarks>
    /// private because we are going to use static create class.
    /// </remarks>
    /// </summary>
    private SearchAndReplace()
    {
    }

    private const string _defaultReplaceString = "C:\\";
    /// <summary>
    /// The arguments are not checked. A null searchString fails only when Convert calls StartsWith
    /// on the first non-null node value, and it then comes back as an error result.
    /// </summary>
    public static SearchAndReplace Create(string searchString, string replaceString)
    {
      var tempObj = new SearchAndReplace();
      tempObj._searchString = searchString;
      tempObj._replaceString = replaceString;
      return tempObj;
    }

    /// <summary>
    /// Returns a new XML that is modified to show a different file system.
    /// </summary>
    /// <param name="fileNameForXmlString">XML inputs as a string</param>
    /// <param name="translatedXmlString">Modified XML output</param>
    /// <returns>
    /// A success result, or an error result built from the failure.
    /// </returns>
    public IQuarorioResult SearchInXmlFileAndCreateModifiedString(string fileNameForXmlString, out string translatedXmlString)
    {
      // The out value is set before anything else, so it is empty on every error return, including
      // the catch block, because the helper assigns it only as its last step.
      translatedXmlString = string.Empty;
      if (string.IsNullOrEmpty(fileNameForXmlString))
      {
        return QuarorioResultFactory.GetErrorFromException(new ArgumentException());
      }
      try
      {
        // The success result is created before the conversion, but it is returned only if the
        // conversion does not throw.
        var returnValue = QuarorioResultFactory.GetSuccess();
        // The argument goes to XmlDocument.Load, which reads it as a file path or URI.
        XmlDocumentFileBasedConvertContents(fileNameForXmlString, out translatedXmlString);
        return returnValue;
      }
      catch (Exception exception)
      {
        Trace.TraceError(GetType().ToString() + "" +
                  "SearchInXmlFileAndCreateModifiedString" +
                  exception.Message);
        return QuarorioResultFactory.GetErrorFromException(exception);
      }
    }

    /// <summary>
    /// Returns a new XML that is modified to show a different file system.
    /// </summary>
    /// <param name="xmlString">XML inputs as a string</param>
    /// <param name="translatedXmlString">Modified XML output</param>
    /// <returns>
    /// A success result, or an error result built from the failure.
    /// </returns>
    public IQuarorioResult SearchInXmlAndCreateModifiedString(string xmlString, out string translatedXmlString)
    {
      translatedXmlString = string.Empty;
      // Null or empty text gives an ArgumentException result without parsing anything.
      if (string.IsNullOrEmpty(xmlString))
      {
        return QuarorioResultFactory.GetErrorFromException(new ArgumentException());
      }

      try
      {
        var returnValue = QuarorioResultFactory.GetSuccess();
        XmlDocumentStringBasedConvertContents(xmlString, out translatedXmlString);
        return returnValue;
      }
      catch (Exception exception)
      {
        Trace.TraceError(GetType().ToString() + ": " +
                  "SearchInXmlAndCreateModifiedString" + ": " +
                  exception.Message);
        return QuarorioResultFactory.GetErrorFromException(exception);
      }
    }



    private void XmlDocumentFileBasedConvertContents(string fileNameForXmlString, out string translatedXmlString)
    {
      // Two separate parses of the same file give two trees of identical shape, so Convert can
      // pair nodes by child index. A null XmlResolver keeps both parses from fetching external
      // DTDs or entities.
      var inXmlDocument = new XmlDocument();
      inXmlDocument.XmlResolver = null;
      inXmlDocument.Load(fileNameForXmlString);

      var outXmlDocument = new XmlDocument();
      outXmlDocument.XmlResolver = null;
      outXmlDocument.Load(fileNameForXmlString);

      Convert(inXmlDocument.DocumentElement, outXmlDocument.DocumentElement);

      // OuterXml includes any declaration present in the source, so the output keeps the source's
      // header.
      translatedXmlString = outXmlDocument.OuterXml;
    }

    private void XmlDocumentStringBasedConvertContents(string sourceXmlString, out string translatedXmlString)
    {
      // Works like the file variant, except that the text is parsed with LoadXml.
      var inXmlDocument = new XmlDocument();
      inXmlDocument.XmlResolver = null;
      inXmlDocument.LoadXml(sourceXmlString);

      var outXmlDocument = new XmlDocument();
      outXmlDocument.XmlResolver = null;
      outXmlDocument.LoadXml(sourceXmlString);

      Convert(inXmlDocument.DocumentElement, outXmlDocument.DocumentElement);

      translatedXmlString = outXmlDocument.OuterXml;
    }

    /// <summary>
    /// Recurses through child nodes and changes only leaves. Attributes are not child nodes, so
    /// attribute values are never visited. Element leaves have a null Value and are skipped, so
    /// only nodes that carry a value, such as text, CDATA and comments, can change.
    /// </summary>
    private void Convert(XmlNode inXmlNode, XmlNode outXmlNode)
    {
      if (inXmlNode.HasChildNodes)
      {

        using (var childNodesInNode = inXmlNode.ChildNodes)
        {
          using (var childNodesOfCopyNode = outXmlNode.ChildNodes)
          {

            // Index i points at the same position in both lists, because both trees come from the
            // same source and no node is added or removed during the walk.
            for (int i = 0; i <= childNodesInNode.Count - 1; i++)
            {
              var node = childNodesInNode[i];
              var copyNode = childNodesOfCopyNode[i];
              Convert(node, copyNode);

            }
          }

        }
      }
      else
      {
        if (inXmlNode != null)
        {
          if (inXmlNode.Value != null)
          {
            if (inXmlNode.Value.StartsWith(SearchString))
            {
              // Replace changes every occurrence, not only the leading one. With SearchString
              // *FileSystem* and ReplaceString C:\, the value *FileSystem*logs\a.txt becomes
              // C:\logs\a.txt, while logs\*FileSystem* is left alone because it does not start
              // with the search text.
              outXmlNode.Value = inXmlNode.Value.Replace(SearchString, ReplaceString);
            }
          }
        }
      }
    }

  }
}
