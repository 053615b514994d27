/*
 * Rewrites file paths inside an XML document between absolute and relative form through the
 * injected IPathTranslate. ConvertXml parses the text and walks the elements below the root with
 * ConvertXmlRec, which replaces the text of elements marked Convert="true" whenever the translator
 * reports success. Both public methods return false and hand back the input unchanged for empty
 * input or unparsable XML.
 */
using QUARORIO.Util.Interfaces;
using System.Xml;

// ReSharper disable once CheckNamespace - Reviewed
namespace QUARORIO.Util {

  [System.Runtime.InteropServices.ComVisible(false)]
  public class PathTranslateXml {
    private readonly IPathTranslate _pathTranslator;

    public PathTranslateXml(IPathTranslate pathTranslator) {
      _pathTranslator = pathTranslator;
    }

    public bool ConvertToRelativeXml(string inAbsoluteXml, out string outRelativegXml) {
      return ConvertXml(inAbsoluteXml, TranslateDirection.AbsoluteToRelative, out outRelativegXml);
    }

    public bool ConvertToAbsoluteXml(string inRelativeXml, out string outAbsoluteXml) {
      return ConvertXml(inRelativeXml, TranslateDirection.RelativeToAbsolute, out outAbsoluteXml);
    }

    private bool ConvertXml(string inXml, TranslateDirection direction, out string outXml) {
      // The input is copied out first so that every failure path returns it unchanged.
      outXml = inXml;

      if (string.IsNullOrEmpty(inXml)) {
        return false;
      }

      var globalXmlDocument = new XmlDocument();
      try {
        globalXmlDocument.LoadXml(inXml);
        // Only the document element's child elements are visited; the root itself is never checked
        // for a Convert attribute.
        using (var children = globalXmlDocument.DocumentElement.ChildNodes) {
          foreach (XmlNode child in children) {
            if (child.NodeType == XmlNodeType.Element) {
              ConvertXmlRec(child, _pathTranslator, direction);
            }
          }
        }
      }
      catch (XmlException e) {
        System.Diagnostics.Trace.TraceError(
          $"{GetType()}: {nameof(ConvertXml)}: {e.Message}");
        return false;
      }

      outXml = globalXmlDocument.InnerXml;
      return true;
    }

    private static void ConvertXmlRec(XmlNode currChild, IPathTranslate translator, TranslateDirection direction) {
      if (currChild == null) {
        return;
      }

      var localXmlAttributeContent = Tools.XML.XmlTool.ReadXmlNodeAttribute(currChild, string.Empty, "Convert");
      // The attribute must be exactly "true", compared case-sensitively, and the element must have
      // non-empty text.
      if (!string.IsNullOrEmpty(localXmlAttributeContent) && localXmlAttributeContent == "true"
        && !string.IsNullOrEmpty(currChild.InnerText)) {
        var path = currChild.InnerText;
        // path starts as the current text, so a translator that returns false leaves the element
        // as it was; type is required by the translator but is not used here.
        var type = PathType.Invalid;
        var valueConverted = false;

        switch (direction) {
          case TranslateDirection.AbsoluteToRelative:
            valueConverted = translator.TranslateToRelativePath(currChild.InnerText, ref path, ref type);
            break;
          case TranslateDirection.RelativeToAbsolute:
            valueConverted = translator.TranslateToAbsolutePath(currChild.InnerText, ref path, ref type);
            break;
          default:
            System.Diagnostics.Trace.TraceError(
              $"{nameof(PathTranslateXml)}: {nameof(ConvertXmlRec)}: {"Enumeration value is not correct."}");
            break;
        }

        if (valueConverted) {
          currChild.InnerText = path;
        }
      }

      // After a replacement, the InnerText setter has left only a text node, so the recursion
      // finds no child elements under a converted element.
      using (var children = currChild.ChildNodes) {
        foreach (XmlNode child in children) {
          if (child.NodeType == XmlNodeType.Element) {
            ConvertXmlRec(child, translator, direction);
          }
        }
      }
    }

    private enum TranslateDirection { AbsoluteToRelative, RelativeToAbsolute };
  }
}
