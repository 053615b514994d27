/*
 * Reads strip cache XML: IsOneBitStrip reports whether a Strip/Params/FileList node exists, and
 * GetAllFileNames returns every filepathname text under FileList's children in document order.
 */
using System;
using System.Xml;
using BasicTools.Logging;
using BasicTools.Logging.Extensions;

namespace QUARORIO.CPTypes.Strip
{
  public class StripHelper
  {
    public static bool IsOneBitStrip(string stripCacheXML)
    {
      var retVal = false;
      try
      {
        // Input without a leading "<Strip>" (checked ignoring case) is wrapped so the
        // Strip/Params/FileList path resolves; malformed XML is logged and gives false.
        if (!stripCacheXML.StartsWith("<Strip>", StringComparison.OrdinalIgnoreCase))
        {
          stripCacheXML = string.Format("<Strip>{0}</Strip>", stripCacheXML);
        }
        var xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(stripCacheXML);
        retVal = xmlDoc.SelectNodes("Strip/Params/FileList").Count > 0;
      }
      catch (Exception ex)
      {
        ex.LogException();
      }
      return retVal;
    }

    public static string[] GetAllFileNames(string xml)
    {
      var xmlDoc = new XmlDocument();
      xmlDoc.LoadXml(xml);
      return GetAllFileNames(xmlDoc);
    }

    public static string[] GetAllFileNames(XmlDocument xmlDoc)
    {
      XmlNodeList nodes = xmlDoc.SelectNodes("Strip/Params/FileList/*/File/filepathname");
      var fileNames = new string[nodes.Count];
      for (int i = 0; i < nodes.Count; i++)
      {
        fileNames[i] = nodes[i].InnerText;
      }
      return fileNames;
    }
  }
}
