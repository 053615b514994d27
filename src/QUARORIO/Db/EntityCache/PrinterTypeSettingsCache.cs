using System;
using System.Runtime.InteropServices;
using System.Xml;

using QUARORIO.CPTypes.Printer;
using QUARORIO.Tools.XML;
using Caching = QUARORIO.Caching;

namespace QUARORIO.Db.EntityCache
{
    /// <summary>
    /// Each lookup loads the full output-type list and cuts out the OutputType element whose ID
    /// matches.
    /// </summary>
    [ComVisible(false)]
    internal class PrinterTypeSettingsCache : Caching.EntityCache<PrinterTypeSettings>
    {
        readonly IDbGUI _dbGUI;

        public static PrinterTypeSettingsCache Create(IDbGUI dbGUI)
        {
            return new PrinterTypeSettingsCache(dbGUI);
        }

        private PrinterTypeSettingsCache(IDbGUI dbGUI)
            : base()
        {
            _dbGUI = dbGUI;
        }

        protected override PrinterTypeSettings GetEntityFromXml(Guid id, string xml)
        {
            return GenericXmlClassSerializer<PrinterTypeSettings>.LoadXmlFromString(xml);
        }

        protected override string GetEntityXml(Guid id)
        {
            // If the list cannot be read the result is empty, the same as an unknown ID.
            if (!_dbGUI.GetOutputTypes(out string outputTypesXML))
            {
                return string.Empty;
            }

            return GetOutputTypeSubXml(id, outputTypesXML);
        }

        /// <summary>
        /// find xml node in the specified xml document about output type with given id
        /// </summary>
        /// <param name="id">Output's type id that we need xml subnode for</param>
        /// <param name="outputTypesXML">document where we need to find the subnode about specified output type</param>
        /// <returns>XML node's content, that contains information about given output type</returns>
        string GetOutputTypeSubXml(Guid id, string outputTypesXML)
        {
            var doc = new XmlDocument();
            doc.LoadXml(outputTypesXML);
            // Relative path from the document node, so the root must be OutputTypes.
            var nodeList = doc.SelectNodes("OutputTypes/OutputType");
            foreach (XmlNode node in nodeList)
            {
                var reader = new FastXMLReader(node.OuterXml);
                // An OutputType without an ID, or with one that is not a GUID, makes XmlConvert
                // throw and stops the search.
                var outputTypeID = reader.GetFirstNodeValue("OutputType|ID");
                if (XmlConvert.ToGuid(outputTypeID) == id)
                {
                    // The first match wins; later nodes with the same ID are never looked at.
                    return node.OuterXml;
                }
            }

            return string.Empty;
        }
    }
}
