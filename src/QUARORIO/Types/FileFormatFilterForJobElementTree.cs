/*
 * Defines a file-format link in a chain of job-element-tree filters. Create builds the filter from
 * a list of format GUIDs and a database connection and reports it as necessary, and NextFilter
 * links it to the following filter. AcceptJobElementTree sets the tree as accepted and returns
 * success at once. The steps after that return find the image among the root's children and load
 * image and native type XML from the database. They then split image types into container and
 * plain lists, decide acceptance from the root image's file type ID, and hand accepted trees to
 * the next filter.
 */
using System;
using BasicTools.Logging;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Tools.XML;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Db;
using QUARORIO.Localized.Resources;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;
using System.Linq;

namespace QUARORIO.Types
{
    class FileFormatFilterForJobElementTree : IFilterJobElementTree
    {
        // Next filter
        private IFilterJobElementTree _nextFilter;

        // Fileformat filter
        private List<Guid> _fileFormatFilterCollection;

        // Colorproof database connection
        private IDbCommon _colorProofDatabaseAccess;

        /// <summary>
        /// Only Create calls this. It stores the caller's list and connection references as given,
        /// so later changes the caller makes to that list are visible to the filter.
        /// </summary>
        private FileFormatFilterForJobElementTree( List<Guid> fileFormatFilterCollection, IDbCommon colorProofDatabaseAccess)
        {
            _fileFormatFilterCollection = fileFormatFilterCollection;
            _colorProofDatabaseAccess = colorProofDatabaseAccess;
        }

        /// <summary>
        /// Both out parameters get defaults first so they hold a value on every path. In the shown
        /// code this returns success with necessary set to true and a new filter.
        /// </summary>
        internal static IQuarorioResult Create( List<Guid> fileFormatFilterCollection, IDbCommon colorProofDatabaseAccess, out bool necessary, out IFilterJobElementTree filter)
        {
            necessary = false;
            filter = null;

            if (colorProofDatabaseAccess == null)
            {
                Trace.TraceError("{0}: {1}: {2}", "FileFormatFilterForJobElementTree", "Create", "Variable colorProofDatabaseAccess is null.");
            }

            necessary = true;
            filter = new FileFormatFilterForJobElementTree(fileFormatFilterCollection, colorProofDatabaseAccess);

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// This is an explicit interface implementation, so the chain link can only be read or set
        /// through an IFilterJobElementTree reference.
        /// </summary>
        IFilterJobElementTree IFilterJobElementTree.NextFilter
        {
            get
            {
                return _nextFilter;
            }
            set
            {
                _nextFilter = value;
            }
        }

        IQuarorioResult IFilterJobElementTree.AcceptJobElementTree(IJobElement jobElementTree, out bool acceptedByFilter)
        {
            acceptedByFilter = true;

            // every job element tree will be accepted
            if (acceptedByFilter) { return QuarorioResultFactory.GetSuccess(); }

            // From here acceptedByFilter starts as false, so every early return below reports the
            // tree as rejected unless a later step sets it to true.
            acceptedByFilter = false;
            try
            {
                if (jobElementTree == null)
                {
                    Trace.TraceError("{0}: {1}: {2}", GetType().ToString(), "AcceptJobElementTree", "Variable jobElementTree is null.");
                }

                // filter collection is empty
                if (_fileFormatFilterCollection == null || _fileFormatFilterCollection.Count == 0)
                {
                    acceptedByFilter = false;
                    return QuarorioResultFactory.GetSuccess();
                }

                IChilds rootChilds = null;
                if (jobElementTree is IChilds)
                {
                    rootChilds = jobElementTree as IChilds;
                }

                IImage rootImage = null;
                if (rootChilds != null)
                {
                    // Each IImage child overwrites the previous one, so with several image
                    // children the last one in list order becomes rootImage.
                    foreach (IJobElement rootMemberTree in rootChilds.ReadOnlyChildsList)
                    {
                        if (rootMemberTree is IImage)
                        {
                            rootImage = rootMemberTree as IImage;
                        }
                    }
                }

                if (rootImage == null)
                {
                    Trace.TraceError("{0}: {1}: {2}", GetType().ToString(), "AcceptJobElementTree", "Variable rootImage is null.");
                }


                IChilds rootMemberChilds = null;
                if (rootImage != null)
                {
                    rootMemberChilds = rootImage;
                }

                // default : don't use peeled in filter
                bool usePeeled = false;
                // when there are smf's then we use peeled
                if (rootMemberChilds.ReadOnlyChildsList.Count > 0)
                {
                    // Child elements under the image switch the check to the container-aware path
                    // below. An image with no children is matched only against plain file types.
                    usePeeled = true;
                }

                // Loading image types
                string imageTypesXML = string.Empty;
                // GetImageTypes fills the string through its ref parameter. A false result ends
                // filtering with a localized workflow error instead of a rejection.
                if (!_colorProofDatabaseAccess.GetImageTypes(ref imageTypesXML)) {
                    return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.WorkflowFilterError);
                }

                // The result maps each type GUID to whether it is a container. A Type node with
                // non-empty SubTypes maps to true, and one without maps to false.
                Dictionary<Guid, bool> imageTypes_Dic = InterpreteImageTypesXML(imageTypesXML);

                // Loading native types
                string nativeTypesXML = string.Empty;
                if (!_colorProofDatabaseAccess.GetNativeTypes(ref nativeTypesXML))
                {
                    return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.WorkflowFilterError);
                }

                Dictionary<Guid, bool> nativeTypes_Dic = InterpreteNativeTypesXML(nativeTypesXML);

                // Transform image types to filter collections
                List<Guid> acceptedContainer = new List<Guid>();
                List<Guid> acceptedPlainFiles = new List<Guid>();
                // Container types (value true) and plain types (value false) go into separate
                // lists so each branch below tests only the kind that fits it.
                foreach (KeyValuePair<Guid, bool> actualKeyValPair in imageTypes_Dic)
                {
                    if (actualKeyValPair.Value == true)
                    {
                        acceptedContainer.Add(actualKeyValPair.Key);
                    }
                    else
                    {
                        acceptedPlainFiles.Add(actualKeyValPair.Key);
                    }
                }

                // Check files
                if (rootImage != null)
                {
                    if (usePeeled)
                    {
                        // A container type matches directly. Otherwise the native type table
                        // decides, and only its keys are tested because every value in it is true.
                        if (acceptedContainer.Contains(rootImage.SourceImageDescription.FileTypeID))// if it is a root image from YMC and it is contained in the filter, the file can be accepted 
                        {
                            acceptedByFilter = true;
                        }
                        else // else check native types dictionary
                        {
                            if (nativeTypes_Dic.ContainsKey(rootImage.SourceImageDescription.FileTypeID))
                            {
                                acceptedByFilter = true;
                            }
                            else
                            {
                                acceptedByFilter = false;
                            }
                        }

                        // filecheck finish
                    }
                    else
                    {
                        // when the filetypeID is a plain image type, the file will be accepted
                        {
                            // Without children, only plain image types are accepted, so a
                            // container type on a childless image is rejected here.
                            if(acceptedPlainFiles.Contains(rootImage.SourceImageDescription.FileTypeID))
                            {
                                acceptedByFilter = true;
                            }
                            else
                            {
                                acceptedByFilter = false;
                            }
                        }//end inner if

                    }//end else
                }// end outer if

                if (rootImage != null)
                {
                    // The decision and the root image path are traced at Info level before any
                    // early return, so rejected files are logged too.
                    global::BasicTools.TraceBase<GenericTrace>.StaticTrace(global::BasicTools.Logging.TraceLevels.Info, "accepted: " + acceptedByFilter.ToString() + "root image file:" + rootImage.FilePathName);
                }

                // A rejected tree stops the chain here, and the later filters are not asked.
                if (acceptedByFilter == false)
                {
                    return QuarorioResultFactory.GetSuccess();
                }

                // call the next filter if there is one
                if (_nextFilter != null)
                {
                    // The next filter overwrites acceptedByFilter, so the chain accepts a tree
                    // only if this filter and each later one accept it.
                    return _nextFilter.AcceptJobElementTree(jobElementTree, out acceptedByFilter);
                }

                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception ex)
            {
                // Any exception rejects the tree and turns the exception into an error result
                // rather than letting it propagate to the caller.
                acceptedByFilter = false;
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }// end AcceptJobElementTree

        /// <summary>
        /// Setting XmlResolver to null keeps LoadXml from resolving external resources. The loop
        /// starts at the first Type node and then walks every following sibling, reading each one's
        /// ID as a GUID. A malformed ID makes the Guid constructor throw, and a repeated ID makes
        /// Add throw.
        /// </summary>
        private static Dictionary<Guid, bool> InterpreteNativeTypesXML(string nativeTypesXML)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(nativeTypesXML);


            XmlNode aktXmlNode = XmlTool.GetXmlNode(xmlDoc.DocumentElement, "Type");

            Dictionary<Guid, bool> nativeTypes_Dic = new Dictionary<Guid, bool>();

            while (aktXmlNode != null)
            {
                string rootImageFileTypeID = XmlTool.ReadXmlNode(aktXmlNode, "ID");
                Guid filterGuid = new Guid(rootImageFileTypeID);

                nativeTypes_Dic.Add(filterGuid, true);

                aktXmlNode = aktXmlNode.NextSibling;
            }

            return nativeTypes_Dic;
        }

        /// <summary>
        /// This walks the Type node and its following siblings the same way as
        /// InterpreteNativeTypesXML. Each ID is first added as a plain type, so a repeated ID
        /// throws from Add before its SubTypes are read.
        /// </summary>
        private static Dictionary<Guid, bool> InterpreteImageTypesXML(string imageTypesXML)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(imageTypesXML);

            XmlNode aktXmlNode = XmlTool.GetXmlNode(xmlDoc.DocumentElement, "Type");

            Dictionary<Guid, bool> types_Dic = new Dictionary<Guid, bool>();

            while (aktXmlNode != null)
            {
                string imageFileTypeID = XmlTool.ReadXmlNode(aktXmlNode, "ID");
                Guid filterGuid = new Guid(imageFileTypeID);

                // no container
                types_Dic.Add(filterGuid, false);

                imageFileTypeID = XmlTool.ReadXmlNode(aktXmlNode, "SubTypes");
                // The SubTypes element is read into the reused string variable. Any non-empty
                // content marks that ID as a container, and the existing entry is replaced by the
                // indexer rather than added again.
                if (!string.IsNullOrEmpty(imageFileTypeID))                 // special format e.g. pdf, tif and so on - containers
                {
                    // rootimage in YMC
                    types_Dic[filterGuid] = true;
                }

                aktXmlNode = aktXmlNode.NextSibling;
            }

            return types_Dic;
        }

    }// end class
}
