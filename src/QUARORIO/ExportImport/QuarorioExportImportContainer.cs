/*
 * Holds the entities of an export or import as a list of items, each with one entity's XML stored
 * under a Guid, plus the IDs of the main entities. GetXml writes every item into one document: an
 * ExportImportContainer root with one ExportImportItem per item, carrying id and mainID attributes
 * and the entity XML as its child. AddEntityXmlInContainer reads the same layout back and appends
 * the items and their main IDs. Lookups by Guid scan the list in order and return the first match,
 * so duplicate IDs can be stored, but only the earliest of them is found.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using QUARORIO.CPTypes.ExportImport;
using static QUARORIO.CPTypes.ExportImport.QuarorioExportImportConstantsEnums;

namespace QUARORIO.ExportImport
{
    /// <summary>
    /// Represents a colletion of ExportImportContainerItems which represent all entites which should be imported.
    /// </summary>
    public class QuarorioExportImportContainer : List<QuarorioExportImportContainerItem>
    {
        #region Fields

        /// <summary>
        /// Order matters: GetMainItem selects entries by their index in this list.
        /// </summary>
        private List<Guid> _mainIDs = new List<Guid>();
        private List<String> _refreshList = new List<string>();

        /// <summary>
        /// These names define the XML layout that both GetXml and AddEntityXmlInContainer use; the
        /// two methods must agree on them for a written container to be read back.
        /// </summary>
        private const String RootElementName = "ExportImportContainer";
        private const String ItemElementName = "ExportImportItem";
        private const String IdAttributeName = "id";
        private const String MainIDElementName = "mainID";

        #endregion

        #region Properies

        /// <summary>
        /// Gets or sets a List of Guids which represent all entities which should be imported.
        /// </summary>
        public List<Guid> MainIDs
        {
            get { return _mainIDs; }
            set { _mainIDs = value; }
        }

        public List<String> RefreshList
        {
            get { return _refreshList; }
            set { _refreshList = value; }
        }
       #endregion

        #region Methods

        /// <summary>
        /// Appends without checking for an existing ID, so duplicates can be added; Imported keeps
        /// its default of false.
        /// </summary>
        public QuarorioExportImportContainerItem Add(String value, Guid id)
        {
            QuarorioExportImportContainerItem item = new QuarorioExportImportContainerItem();
            item.ID = id;
            item.Value = value;

            Add(item);

            return item;
        }

        public bool ContainsItemWithID(Guid id)
        {
            // Relies on the indexer returning null when no item has the ID.
            return this[id] != null;
        }

        public QuarorioExportImportContainerItem GetMainItem(int index)
        {
            // An index outside MainIDs throws from the list itself; a main ID with no matching
            // item reaches the ArgumentException below.
            QuarorioExportImportContainerItem element = this[_mainIDs[index]];
            if (element != null)
            {
                return element; 
            }
            throw new ArgumentException("QuarorioExportImportContainerItem was not found in the collection");
        }

        /// <summary>
        /// Gets the <see cref="QUARORIO.ExportImport.QuarorioExportImportContainerItem"/> with the specified ID.
        /// </summary>
        public QuarorioExportImportContainerItem this[Guid id]
        {
            get
            {
                QuarorioExportImportContainerItem result = null;
                // Linear scan in list order: the first item with the ID wins, and null is returned
                // when none matches.
                foreach (QuarorioExportImportContainerItem item in this)
                {
                    if (item.ID == id)
                    {
                        result = item;
                        break;
                    }
                }
                return result;
            }
        }

        public XmlDocument GetXml()
        {
            XmlDocument resultDoc = new XmlDocument();
            XmlElement rootElement = resultDoc.CreateElement(RootElementName);
            resultDoc.AppendChild(rootElement);

            foreach (QuarorioExportImportContainerItem item in this)
            {
                XmlElement newElement = resultDoc.CreateElement(ItemElementName);
                rootElement.AppendChild(newElement);

                XmlAttribute newAttribute = resultDoc.CreateAttribute(IdAttributeName);
                newAttribute.Value = item.ID.ToString();
                newElement.Attributes.Append(newAttribute);

                // add attribute to indicate if item is main item

                if (_mainIDs.Contains(item.ID))
                {
                    // Items listed in MainIDs get Boolean.TrueString ("True") and all others get
                    // FalseString; the reader compares against TrueString exactly.
                    XmlAttribute mainIDAttribute = resultDoc.CreateAttribute(MainIDElementName);
                    mainIDAttribute.Value = Boolean.TrueString;
                    newElement.Attributes.Append(mainIDAttribute);
                }
                else
                {
                    XmlAttribute mainIDAttribute = resultDoc.CreateAttribute(MainIDElementName);
                    mainIDAttribute.Value = Boolean.FalseString;
                    newElement.Attributes.Append(mainIDAttribute);
                }

                // Each item's Value must be a well-formed XML document string, or LoadXml throws;
                // its root element is deep-imported so that it belongs to resultDoc before it is
                // appended.
                XmlDocument itemXmlDoc = new XmlDocument();
                itemXmlDoc.LoadXml(item.Value);
                XmlNode importedNode = resultDoc.ImportNode(itemXmlDoc.DocumentElement, true);
                newElement.AppendChild(importedNode);
            }
            return resultDoc;
        }

        public void AddEntityXmlInContainer(String xmlFilename)
        {
            XmlDocument xDoc = new XmlDocument();
            try
            {
                // Any load failure, such as a missing file or malformed XML, is reported as a
                // container error instead of the original exception.
                xDoc.Load(xmlFilename);
            }
            catch
            {
                throw new QuarorioExportImportException(QuarorioExportImportError.XmlContainerErrorMainXml, QuarorioExportImportResource.QuarorioExportImport_FailedToLoadItemsFromContainer);
            }
       
            AddEntityXmlInContainer(xDoc);
        }

        public void AddEntityXmlInContainer(XmlDocument xDoc)
        {
            // Absolute XPath, so only ExportImportItem elements directly under an
            // ExportImportContainer root match; a document with another root adds nothing.
            XmlNodeList elementNodeList = xDoc.DocumentElement.SelectNodes(String.Format("/{0}/{1}", RootElementName, ItemElementName));

            if (elementNodeList != null)
            {
                foreach (XmlNode node in elementNodeList)
                {
                    // Both attributes are required; an item missing either one aborts the load,
                    // and items read before it remain in the container.
                    if (node.Attributes[IdAttributeName] != null && node.Attributes[MainIDElementName] != null)
                    {
                        // InnerXml is the entity XML that GetXml placed as the element's child, so
                        // Value round-trips; a malformed id makes the Guid constructor throw a
                        // FormatException.
                        Add(node.InnerXml, new Guid(node.Attributes[IdAttributeName].Value));

                        // Exact, case-sensitive comparison with "True"; any other value leaves the
                        // item as a non-main item.
                        if (node.Attributes[MainIDElementName].Value == Boolean.TrueString)
                        {
                            _mainIDs.Add(new Guid(node.Attributes[IdAttributeName].Value));
                        }
                    }
                    else
                    {
                        throw new QuarorioExportImportException(QuarorioExportImportError.XmlContainerErrorMainXml, QuarorioExportImportResource.QuarorioExportImport_FailedToLoadItemsFromContainer);
                    }
                }
            }
            else
            {
                throw new QuarorioExportImportException(QuarorioExportImportError.XmlContainerErrorMainXml, QuarorioExportImportResource.QuarorioExportImport_FailedToLoadItemsFromContainer);
            }
        }

        #endregion
    }
}
