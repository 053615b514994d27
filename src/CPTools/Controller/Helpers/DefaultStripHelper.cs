using System.Collections.Generic;
using System.IO;
using System.Xml;
using QUARORIO.CPTypes.ImageTypes;

namespace CPTools.Controller.Helpers
{
    public class DefaultStripHelper
    {
        private Dictionary<string, string> _defaultControlStripsDcitionary;
        private Dictionary<string, List<string>> _proofControlStripNameAndWedgeXmlCombinationDictionary;
        private string _proofControlAddonDataStandards;
        
        /// <summary>
        /// The standards folder path keeps its trailing backslash because template names are
        /// appended to it by plain concatenation.
        /// </summary>
        public DefaultStripHelper(string path)
        {
            _proofControlAddonDataStandards = Path.Combine(path, @"ProofControlAddOnData\Standards\");
            string defaultStripStandardTemplatesXml = Path.Combine(path, @"DEFAULTS\DefaultStripStandardTemplates.xml");
            _defaultControlStripsDcitionary = new Dictionary<string, string>();
            _proofControlStripNameAndWedgeXmlCombinationDictionary = new Dictionary<string, List<string>>();
            // A missing defaults file leaves the dictionary empty, so every lookup returns an
            // empty string.
            FillDefaultControlStripDictionary(defaultStripStandardTemplatesXml);
        }

        /// <summary>
        /// This method is getting the ControlStrip standard template XML from CP
        /// </summary>
        /// <param name="controlStripName">ControlStrip name as a key to determinate the ControlStrip file name</param>
        /// <returns>Returns specific Standard Tepmlate Xml for a ControlStrip</returns>
        public string GetProofControlStandardTemplateXml(string controlStripName)
        {
            // The exact key match is tried first and the substring match second, so an exact name
            // always wins over a longer name that contains it.
            string ssTemplate = string.Empty;
            foreach (KeyValuePair<string, string> kvp in _defaultControlStripsDcitionary)
            {
                if (kvp.Key.Equals(controlStripName))
                {
                    string standardTemplateFileName = Path.GetFileNameWithoutExtension(kvp.Value);
                    string standardTemplateFilePath = _proofControlAddonDataStandards + standardTemplateFileName;

                    // The ISO12647-7_2016 variant is preferred when it exists. For value "Foo.xml"
                    // this tries "Foo_ISO12647-7_2016" then "Foo", each followed by
                    // FileExtension.XML. The fallback path is returned without an existence check.
                    ssTemplate = standardTemplateFilePath
                        + "_ISO12647-7_2016" + FileExtension.XML;
                    if (!File.Exists(ssTemplate))
                    {
                        ssTemplate = standardTemplateFilePath + FileExtension.XML;
                    }

                    return ssTemplate;
                }
            }

            //We don't want to explicitly compare the ControlStrip name with file name because our naming standard was not consistent
            foreach (KeyValuePair<string, string> kvp in _defaultControlStripsDcitionary)
            {
                // Among partial matches, the first key in dictionary enumeration order is used.
                if (kvp.Key.Contains(controlStripName))
                {
                    string standardTemplateFileName = Path.GetFileNameWithoutExtension(kvp.Value);
                    string standardTemplateFilePath = _proofControlAddonDataStandards + standardTemplateFileName;

                    ssTemplate = standardTemplateFilePath
                        + "_ISO12647-7_2016" + FileExtension.XML;
                    if (!File.Exists(ssTemplate))
                    {
                        ssTemplate = standardTemplateFilePath + FileExtension.XML;
                    }

                    return ssTemplate;
                }
            }

            return ssTemplate;
        }

        /// <summary>
        /// This method is creating a dictionary with ControlStrip file name as a Key and Standard Template Xml file name as a Value
        /// </summary>
        /// <param name="defaultStripStandardTemplatesXml">DefaultStripStandardTemplate XML: Key= ControlStrip file name;Value= Standard Template Xml file name</param>
        private void FillDefaultControlStripDictionary(string defaultStripStandardTemplatesXml)
        {
            if (string.IsNullOrEmpty(defaultStripStandardTemplatesXml)
                || !File.Exists(defaultStripStandardTemplatesXml))
            {
                return;
            }
            
            XmlDocument xmlDoc = new XmlDocument();
            // Malformed XML throws here and escapes from the constructor.
            xmlDoc.Load(defaultStripStandardTemplatesXml);
            XmlElement xmlDocumentElement = xmlDoc.DocumentElement;
            if (xmlDocumentElement == null)
            {
                return;
            }

            XmlNodeList controlStripPairNodes = xmlDocumentElement.SelectNodes("ControlStripPair");
            if (controlStripPairNodes != null)
            {
                foreach (XmlNode selectNode in controlStripPairNodes)
                {
                    // Each pair's first child is the key and its last child is the value. For
                    // duplicate keys, the first pair read is kept.
                    if (!_defaultControlStripsDcitionary.ContainsKey(selectNode.FirstChild.InnerText))
                    {
                        _defaultControlStripsDcitionary.Add(selectNode.FirstChild.InnerText, selectNode.LastChild.InnerText);
                    }
                }
            }
        }
    }
}
