/*
 * Builds a table from PPD file names to absolute paths, once, at construction, from the "PPDFiles"
 * defaults, and serves lookups from it. Before parsing, a placeholder for the application binary
 * directory in the defaults XML is replaced with the current AppDomain base directory. Each listed
 * path then goes through the system's path translator. A failed search-and-replace or XML parse
 * leaves the table empty.
 */
using System.Collections.Generic;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools.XML;
using System.Xml;
using QUARORIO.Util.Interfaces;

namespace QUARORIO.CP.SystemImpl
{
    internal class PPDPool : IPPDPool
    {
        private ICPSystem _cpSystem;

        private Dictionary<string, string> _ppdFiles;

        public PPDPool(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
            UpdateList();
        }

        private void UpdateList()
        {
            // Created before any early return, so the getters never see a null dictionary.
            _ppdFiles = new Dictionary<string, string>();

            var s = string.Empty;
            var defaultsXML = _cpSystem.SystemDefaults.GetDefaultsFromFile("PPDFiles", ref s);

            // The search token is the text of the PathType value wrapped in asterisks.
            var searchPath = "*" + PathType.ApplicationBinDirectory + "*";
            var pathName = string.Empty;
            pathName = System.AppDomain.CurrentDomain.BaseDirectory;


            var sAndR = SearchAndReplace.Create(searchPath, pathName);
            var ppdListString = string.Empty;
            var quarorioResult = sAndR.SearchInXmlAndCreateModifiedString(defaultsXML, out ppdListString);
            if (!quarorioResult.Succeeded)
                return;

            var doc = new XmlDocument();
            try
            {
                doc.LoadXml(ppdListString);
            }
            catch (System.Exception)
            {
                return;
            }
            // Starts at the first PPDFile node and then follows NextSibling, so every later
            // sibling is visited whatever its element name.
            for (XmlNode ppdFile = XmlTool.GetXmlNode(doc.DocumentElement, "PPDFile"); ppdFile != null; ppdFile = ppdFile.NextSibling)
            {
                var nameNode = XmlTool.GetXmlNode(ppdFile, "Name");
                var pathNode = XmlTool.GetXmlNode(ppdFile, "FilePathName");

                // Entries with a missing or empty name or path are skipped, and for a duplicate
                // name the first entry wins.
                if (nameNode != null && pathNode != null && !string.IsNullOrEmpty(nameNode.InnerText) && !string.IsNullOrEmpty(pathNode.InnerText) && !_ppdFiles.ContainsKey(nameNode.InnerText))
                {
                    var fullPPDName = pathNode.InnerText;
                    // fullPPDName starts as the raw path and pType as a default value. Both are
                    // passed by ref so the translator can replace them.
                    var pType = PathType.ApplicationDataOnWorkingStation;
                    _cpSystem.PathTranslator.TranslateToAbsolutePath(pathNode.InnerText, ref fullPPDName, ref pType);

                    _ppdFiles.Add(nameNode.InnerText, fullPPDName);
                }
            }
        }

        public List<string> GetPPDFileNames()
        {
            var result = new List<string>();

            // Returns a new list, so callers can change it without affecting the pool.
            foreach (var ppdFileName in _ppdFiles.Keys)
            {
                result.Add(ppdFileName);
            }

            return result;
        }

        public string GetPPDFilePathName(string name)
        {
            var result = string.Empty;
            // On a miss, TryGetValue sets result to null, so an unknown name returns null, not the
            // empty string.
            _ppdFiles.TryGetValue(name, out result);

            return result;
        }
    }
}
