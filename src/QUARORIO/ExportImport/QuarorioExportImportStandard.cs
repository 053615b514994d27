/*
 * Moves proof standards into and out of an export package and then saves them into the local pools
 * and activates them. On export, the current standard's XML is loaded and the names of its
 * referenced calibration sets and its gamut data are added to it. Its profile file nodes are
 * marked for archiving, and non-QUARORIO calibration sets and user-defined media can be written as
 * references through nested export tasks. On import, archived files and profile paths are
 * restored, a Standard is rebuilt from the XML, and its IDs are remapped through the conversion
 * pool. The result is checked against licences and the existing pools and yields one compare
 * result per standard. SaveEntityToColorProof and ActivateEntity later read those compare results.
 * The per-entity hooks share _currentStandard and the inherited _resourceXml, so the hook that
 * sets the current standard must run before the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Interfaces.ConversionRules;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.ExportImport.CommonHelpers;
using QUARORIO.ExportImport.ComparerClasses;
using QUARORIO.ExportImport.ComparerClasses.Factory;
using QUARORIO.ExportImport.Interfaces;
using QUARORIO.Shared.Tools.ExportImportTool;
using QUARORIO.CPTypes;
using System.IO;
using BasicTools.FileHash;
using BasicTools.Logging;
using QUARORIO.CPTypes.Activation;

namespace QUARORIO.ExportImport
{
    /// <summary>
    /// Provides the standard-specific hooks for the inherited export and import workflow. It also
    /// exposes the standard list and the calibration-set names collected during import through
    /// IExportImportStandard and its own properties.
    /// </summary>
    public class QuarorioExportImportStandard : QuarorioBaseExportImportTask, IExportImportStandard
    {
        #region Fields

        /// <summary>
        /// On export this holds the standards to write. On import it collects each deserialized
        /// standard once per ID, and the save and activate steps look standards up here by the
        /// compare result's ID.
        /// </summary>
        private List<Standard> _standards = new List<Standard>();
        /// <summary>
        /// The standard being handled now. SerializationSetCurrentEntity sets it on export and
        /// DeserializationCreateObject replaces it on import; the ID, XML, reference and compare
        /// hooks all read it.
        /// </summary>
        private Standard _currentStandard;
        /// <summary>
        /// Maps calibration-set IDs to the names read from the imported XML. For each ID only the
        /// first non-empty name found is kept, across every standard this instance imports.
        /// </summary>
        private Dictionary<Guid, string> _caliContainerNames = new Dictionary<Guid, string>();
        /// <summary>
        /// Set to true by CheckOpenColorStandardVersion. Nothing in this class sets it back to
        /// false, so once one imported standard raises it, it stays raised for this instance.
        /// </summary>
        private bool _isObsoleteOpenColorStandard = false;
        /// <summary>
        /// IDs of entities that are about to be imported in the same run.
        /// CheckAtLeastCaliContainersExistance counts a calibration set listed here as available
        /// even if it is not yet in the pool.
        /// </summary>
        private List<Guid> _pendingImports = new List<Guid>();

        #endregion


        #region Constructors

        /// <summary>
        /// The base constructor takes the same dependencies in a different order (container, tool,
        /// system, handler), so the arguments are reordered when passed on.
        /// </summary>
        public QuarorioExportImportStandard(
            IExportImportSystem cpSystem,
            QuarorioExportImportContainer exportImportContainer,
            IExportImportEntityTool exportImportEntityTool,
            IRemovedEntitiesHandler removedEntitiesHandler) : base(
            exportImportContainer, exportImportEntityTool, cpSystem, removedEntitiesHandler)
        {
            InitData();
        }

        #endregion

        #region IExportImportStandard Members

        /// <summary>
        /// The getter returns the live list, not a copy. The setter also updates the inherited
        /// export count.
        /// </summary>
        public List<Standard> Standards
        {
            get { return _standards; }
            set
            {
                _standards = value;
                // When the value is null, the list reference is still replaced but
                // NumberOfEntitiesForExport keeps its previous value.
                if (_standards != null)
                    NumberOfEntitiesForExport = _standards.Count;
            }
        }

        #endregion

        #region Properties

        protected override string ResourceTypeName
        {
            get { return QuarorioExportImportResource.Standard; }
        }

        /// <summary>
        /// Filled by SetCaliContainerNames during deserialization. The same dictionary instance is
        /// returned each time, so callers see names added by later imports.
        /// </summary>
        public Dictionary<Guid, string> CaliContainerNames
        {
            get { return _caliContainerNames; }
        }

        /// <summary>
        /// Reports whether any imported standard had an obsolete OpenColor first detail.
        /// Deserialization also turns this into a warning message.
        /// </summary>
        public bool IsObsoleteOpenColorStandard
        {
            get { return _isObsoleteOpenColorStandard; }
        }

        #endregion


        #region Methods

        /// <summary>
        /// Runs once from the constructor and sets the inherited Password to an empty string.
        /// </summary>
        private void InitData()
        {
            Password = string.Empty;
        }

        /// <summary>
        /// For every Details/Detail under a node named "Standard", appends a CaliContainerNames
        /// element with one CaliContainer entry (ID and name) for each non-empty ID that the pool
        /// resolves. A null node or a node with any other name is returned unchanged. Import reads
        /// these names back through SetCaliContainerNames.
        /// </summary>
        static public void AddCaliContainerNameNodes(XmlNode standardNode, QUARORIO.CPTypes.System.ICaliContainerPool caliContainers)
        {
            if (standardNode == null || standardNode.Name != "Standard")
                return;

            // The XPath is relative to the node that was passed in, so only that standard's
            // details are matched.
            XmlNodeList detailsNodes = standardNode.SelectNodes("Details/Detail");

            if (detailsNodes != null && detailsNodes.Count > 0)
            {
                for (int i = 0; i < detailsNodes.Count; i++)
                {
                    // Each Detail must contain a CaliContainerIDs child. Otherwise this returns
                    // null, and reading ChildNodes on it in the loop below throws a
                    // NullReferenceException.
                    XmlNode calContainerIDsNode = detailsNodes[i].SelectSingleNode("CaliContainerIDs");
                    // A fresh scratch document is built for each detail. Its nodes are later
                    // appended as serialized text through InnerXml, so no node has to be imported
                    // across documents.
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml("<CaliContainerNames/>");
                    XmlNode caliContainerNameNodes = doc.SelectSingleNode("CaliContainerNames");

                    for (int j = 0; j < calContainerIDsNode.ChildNodes.Count; j++)
                    {
                        // Each child's inner XML must be GUID text; any other content makes the
                        // Guid constructor throw a FormatException, which ends the whole method.
                        Guid containerID = new Guid(calContainerIDsNode.ChildNodes[j].InnerXml);

                        if (containerID != Guid.Empty)
                        {
                            // An ID that the pool does not resolve is left out. Example: a detail
                            // with IDs A and B where only A is in the pool gets one CaliContainer
                            // entry, for A.
                            CaliContainer container = caliContainers.Get(containerID);

                            if (container != null)
                            {
                                XmlNode caliContainerNode = doc.CreateNode(XmlNodeType.Element, "CaliContainer", "");
                                XmlNode caliContainerIDNode = doc.CreateNode(XmlNodeType.Element, "CaliContainerID", "");
                                // The ID is taken from the resolved container, not from the raw
                                // text, so it is written in the standard GUID format.
                                caliContainerIDNode.InnerXml = container.ID.ToString();
                                XmlNode caliContainerNameNode = doc.CreateNode(XmlNodeType.Element, "CaliContainerName", "");
                                // InnerText escapes any markup characters in the name. The ID can
                                // be set through InnerXml because GUID text contains none.
                                caliContainerNameNode.InnerText = container.Name;

                                caliContainerNode.AppendChild(caliContainerIDNode);
                                caliContainerNode.AppendChild(caliContainerNameNode);

                                caliContainerNameNodes.AppendChild(caliContainerNode);
                            }
                        }
                    }
                    // Appending to InnerXml re-parses the detail's whole content as one string. A
                    // detail whose IDs were all empty or unknown still gets an empty
                    // CaliContainerNames element.
                    detailsNodes[i].InnerXml += caliContainerNameNodes.OuterXml;
                }
            }
        }


        #region Serialization

        /// <summary>
        /// Gives the base class the ID of the current standard. This is valid only after
        /// _currentStandard has been set for the entity being processed.
        /// </summary>
        protected override Guid SerializationDeserializationGetID()
        {
            return _currentStandard.ID;
        }

        protected override void SerializationSetCurrentEntity()
        {
            // The inherited _currentEntityIndex must lie within _standards; any other value makes
            // the list indexer throw.
            _currentStandard = _standards[_currentEntityIndex];
        }

        /// <summary>
        /// Marks every profile file path in the current resource XML to be archived into the
        /// package and records each node's original path. The XPaths go from the document root
        /// through every Detail, so each detail's files are marked. Any exception is passed to the
        /// inherited handler.
        /// </summary>
        protected override void SerializationMarkResources()
        {
            try
            {
                // For all details
                AddArchivedAttribute(_resourceXml, "/Standard/Details/Detail/MX/Contone", true, default(QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource));
                AddArchivedAttribute(_resourceXml, "/Standard/Details/Detail/OriginalContoneProfileGamutFile", true, default(QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource));
                AddArchivedAttribute(_resourceXml, "/Standard/Details/Detail/MX/DotProof", true, default(QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource));
                AddArchivedAttribute(_resourceXml, "/Standard/Details/Detail/OriginalDotProofProfileGamutFile", true, default(QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource));
                AddArchivedAttribute(_resourceXml, "/Standard/Details/Detail/MX/ICCCharacterization", true, default(QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource));
                AddArchivedAttribute(_resourceXml, "/Standard/Details/Detail/ICC/Input", true, default(QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource));
                AddArchivedAttribute(_resourceXml, "/Standard/Details/Detail/MXNProfile/Contone", true, default(QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource));
                AddArchivedAttribute(_resourceXml, "/Standard/Details/Detail/MXNProfile/DotProof", true, default(QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource));
                AddArchivedAttribute(_resourceXml, "/Standard/Details/Detail/MXNProfile/ICCCharacterization", true, default(QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource));

                // Each path marked above also gets its original-path attribute, using the same
                // XPath.
                AddOriginalFilePathAttribute(_resourceXml, "/Standard/Details/Detail/MX/Contone");
                AddOriginalFilePathAttribute(_resourceXml, "/Standard/Details/Detail/OriginalContoneProfileGamutFile");
                AddOriginalFilePathAttribute(_resourceXml, "/Standard/Details/Detail/MX/DotProof");
                AddOriginalFilePathAttribute(_resourceXml, "/Standard/Details/Detail/OriginalDotProofProfileGamutFile");
                AddOriginalFilePathAttribute(_resourceXml, "/Standard/Details/Detail/MX/ICCCharacterization");
                AddOriginalFilePathAttribute(_resourceXml, "/Standard/Details/Detail/ICC/Input");
                AddOriginalFilePathAttribute(_resourceXml, "/Standard/Details/Detail/MXNProfile/Contone");
                AddOriginalFilePathAttribute(_resourceXml, "/Standard/Details/Detail/MXNProfile/DotProof");
                AddOriginalFilePathAttribute(_resourceXml, "/Standard/Details/Detail/MXNProfile/ICCCharacterization");

                // The output profiles of the proof control standards are stored outside the
                // Details subtree, so they are handled separately here.
                string xPathToProofControlStandardOutputProfile = "/Standard/ProofControlStandards/ProofControlStandard/FilePathName";

                foreach (XmlNode profileFilePathNode in _resourceXml.SelectNodes(xPathToProofControlStandardOutputProfile))
                {
                    // Uses the per-node helper with the system's path translator, unlike the
                    // XPath-based overload used for the detail files.
                    CommonHelpers.CommonHelpers.AddArchivedAttribute(_resourceXml, profileFilePathNode, true, this.ExportImportSystem.PathTranslator);
                }
                // The original-path attributes for these profiles are added in one call over the
                // same XPath, after every node has been marked archived.
                AddOriginalFilePathAttribute(_resourceXml, xPathToProofControlStandardOutputProfile);

            }
            catch (Exception exception)
            {
                // Marking failures are not thrown from here; the inherited handler decides what
                // happens to them.
                HandleSerializationMarkResourcesExcpetion(exception);
            }
        }

        /// <summary>
        /// Runs only when ExportReferences is set. For each calibration-set ID in each detail, it
        /// writes non-QUARORIO sets through a nested calibration-set task and user-defined media
        /// through a nested media task. The nested tasks share this task's container, tool and
        /// removed-entities handler, so their output lands in the same package.
        /// </summary>
        protected override void SerializeReference()
        {
            if (ExportReferences)
            {
                // get my own known calicontainers
                StandardDetail[] stdDetails = _currentStandard.GetDetails();

                foreach (StandardDetail stdDetail in stdDetails)
                {
                    // add the caliContainer's reference
                    foreach (Guid caliContainerId in stdDetail.CaliContainerIDs)
                    {
                        // IDs that the calibration-set pool does not resolve are skipped without
                        // any message.
                        CaliContainer caliContainer = ExportImportSystem.WorkflowPools.CaliContainers.Get(caliContainerId);

                        if (caliContainer != null)
                        {
                            // Only non-QUARORIO calibration sets are exported. Their media
                            // bindings are still scanned either way, so user-defined media is
                            // packed even for a QUARORIO set.
                            if (!caliContainer.IsQUARORIOCaliContainer)
                            {
                                // export calicontainer's reference
                                QuarorioExportImportCaliSets _caliSet = new QuarorioExportImportCaliSets(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                                // The nested task's progress is forwarded through
                                // ExportImport_ReferenceChanged only while its SerializeObject
                                // call runs; the handler is detached right after.
                                _caliSet.JobChanged += ExportImport_ReferenceChanged;
                                _caliSet.CaliContainer = caliContainer;
                                // Setting ExportReferences on the nested task lets it write its
                                // own references as well.
                                _caliSet.ExportReferences = true;
                                _caliSet.SerializeObject(false);
                                _caliSet.JobChanged -= ExportImport_ReferenceChanged;
                            }

                            // get the calicontainer's known medias
                            for (int i = 0; i < caliContainer.Bindings.Length; i++)
                            {
                                // Every binding's paper type must resolve in the paper pool. A
                                // null result throws at the UserDefined check below.
                                PaperTypeClass paper = ExportImportSystem.WorkflowPools.PaperPool.GetPaperType(caliContainer.Bindings[i].PaperType);
                                
                                // Nothing here checks whether a paper type was already written, so
                                // a medium bound in two sets is passed to a nested task each time
                                // it is met.
                                if (paper.UserDefined)
                                {
                                    // export media's reference
                                    QuarorioExportImportMedia _media = new QuarorioExportImportMedia(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                                    _media.JobChanged += ExportImport_ReferenceChanged;
                                    _media.Media = paper;
                                    _media.SerializeObject(false);
                                    _media.JobChanged -= ExportImport_ReferenceChanged;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the exported XML for the current standard in three steps: the standard's own XML,
        /// then the calibration-set names, then the gamut nodes. Any exception goes to the
        /// inherited handler.
        /// </summary>
        protected override void SerializationGetXml()
        {
            try
            {
                // LoadXml replaces the whole content of _resourceXml, so no XML from the previous
                // entity remains.
                _resourceXml.LoadXml(_currentStandard.GetXML(Guid.Empty));
                // Add the names of the referenced CaliContainers
                AddCaliContainerNameNodes(_resourceXml.SelectSingleNode("/Standard"), ExportImportSystem.WorkflowPools.CaliContainers);
                // Add the gamut nodes
                CommonStandardHelpers.AddGamutNodes(_resourceXml, null, false, new CommonStandardHelpers.OnJobChanged(OnJobChanged), ExportImportSystem);
            }
            catch (Exception exception)
            {
                HandleSerializationGetXmlExcpetion(exception);
            }
        }

        /// <summary>
        /// Stores the caller's list itself, not a copy, so later changes to it are seen here. If
        /// null is passed, the pending-import lookup in CheckAtLeastCaliContainersExistance throws
        /// inside its try block and the check returns false.
        /// </summary>
        public void SetPendingImportKeys(List<Guid> keys)
        {
            _pendingImports = keys;
        }

        /// <summary>
        /// Collects media, calibration sets, QUARORIO standard details and the spot colour details
        /// linked to those sets, keeping only items compatible with the installed printers. It then
        /// activates them in that order. The progress bands are 10–20, 20–85, 85–90 and 90–100
        /// percent.
        /// </summary>
        protected override void ActivateEntity()
        {
            // Reports the preparation phase at 0 percent, before any list is built.
            OnJobChanged(QuarorioExportImportResource.QuarorioExportImportProgressBar_ActivationPreparingData, 0);

            // These four lists collect distinct IDs; each Contains check below keeps repeats out.
            List<Guid> paperIds = new List<Guid>();
            List<Guid> caliContainerIds = new List<Guid>();
            List<Guid> stdDetailIds = new List<Guid>();
            List<Guid> spotColorIds = new List<Guid>();

            //build the list with the items that are possible to activate
            foreach (IQuarorioImportCompareResult importResult in this.QuarorioImportCompareResults)
            {
                Standard std = null;
                // This is a linear search by ID. A compare result whose ID matches no standard in
                // _standards leaves std null, and the GetDetails call below then throws.
                foreach (Standard item in this._standards)
                {
                    if (item.ID == importResult.DataTypeID)
                    {
                        std = item;
                        break;
                    }
                }

                foreach (StandardDetail stdDetail in std.GetDetails())
                {
                    // Only details that have a matching detail result are considered. Details
                    // without one add no calibration sets, media or activation entry.
                    foreach (IQuarorioImportCompareResult detailResult in importResult.DetailsDifferences)
                    {
                        if (stdDetail.ID == detailResult.DataTypeID)
                        {
                            //import standards
                            if (stdDetail.Creator == Standard.QUARORIOCreatorID && detailResult.ActivatePossible == true && IsStdDetailCompatibleWithInstalledPrinters(stdDetail))
                                stdDetailIds.Add(stdDetail.ID);

                            //import paper types and cali containers for the standards
                            stdDetail.CaliContainerIDs.ForEach(x =>
                            {
                                if (caliContainerIds.Contains(x) == false && IsCalibrationCompatibleWithInstalledPrinters(x))
                                    caliContainerIds.Add(x);
                            });

                            // GetAllPaperTypes covers the whole standard, not just this detail, so
                            // it runs again for each matched detail. The Contains check keeps each
                            // paper once; for example, a standard with three matched details lists
                            // its papers three times but adds each only once.
                            std.GetAllPaperTypes().ToList().ForEach(x =>
                            {
                                if (paperIds.Contains(x) == false && IsPaperCompatibleWithInstalledPrinters(x))
                                    paperIds.Add(x);
                            });
                        }
                    }
                }
            }

            // import of CaliContainers
            foreach (Guid caliId in caliContainerIds)
            {
                // import of spotColorDetails that use currentCaliContainer
                foreach (SpotColorDetail spotDetail in this.ExportImportSystem.WorkflowPools.SpotColorPool.DetailsUseCaliContainer(caliId))
                {
                    if (spotColorIds.Contains(spotDetail.ID) == false && IsSpotColorDetailCompatibleWithInstalledPrinter(spotDetail))
                        spotColorIds.Add(spotDetail.ID);
                }
            }

            OnJobChanged(QuarorioExportImportResource.QuarorioExportImportProgressBar_ActivationActivatingMedia, 10);
            // Activation runs in a fixed order: media, calibration sets, standard details, spot
            // colours. Each call's own progress is mapped into its band of the overall bar through
            // OnProgressChanged.
            this.ExportImportSystem.EntityUpdate.Activation.Activate<PaperTypeClass>(paperIds, (s, e) => this.OnProgressChanged(10, 20, e.ProgressPercent));

            OnJobChanged(QuarorioExportImportResource.QuarorioExportImportProgressBar_ActivationActivatingCalibrations, 20);
            this.ExportImportSystem.EntityUpdate.Activation.Activate<CaliContainer>(caliContainerIds, (s, e) => this.OnProgressChanged(20, 85, e.ProgressPercent));

            OnJobChanged(QuarorioExportImportResource.QuarorioExportImportProgressBar_ActivationActivatingSpotColor, 85);
            this.ExportImportSystem.EntityUpdate.Activation.Activate<StandardDetail>(stdDetailIds, (s, e) => this.OnProgressChanged(85, 90, e.ProgressPercent));

            OnJobChanged(QuarorioExportImportResource.QuarorioExportImportProgressBar_ActivationActivatingSpotColor, 90);
            this.ExportImportSystem.EntityUpdate.Activation.Activate<SpotColorDetail>(spotColorIds, (s, e) => this.OnProgressChanged(90, 100, e.ProgressPercent));

            // Reported after all four activation calls return.
            OnJobChanged(QuarorioExportImportResource.QuarorioExportImportProgressBar_ActivationComplete, 100);
        }
        #endregion


        #region Deserialization

        /// <summary>
        /// Rebuilds a Standard from _resourceXml. It first rewrites proof control profile paths,
        /// restores archived files and strips the archive attributes, then loads the standard.
        /// After that it checks the OpenColor version, remaps detail and calibration-set IDs,
        /// checks licences, records set names, renumbers priorities, drops unavailable sets and
        /// refreshes the helper lists. It throws if the XML does not load, if a detail lacks a
        /// licence, or if, in a reference import, a detail is left without calibration sets.
        /// </summary>
        protected override void DeserializationCreateObject()
        {
            _currentStandard = new Standard();
            // Import Standards Proof Control Profiles
            ImportProofControlStandardsFiles();

            string resourceXml;

            RestoreArchivedFiles(_resourceXml.InnerXml, out resourceXml);

            // A null or empty result from RestoreArchivedFiles leaves the current XML in place.
            if (string.IsNullOrEmpty(resourceXml) == false)
            {
                _resourceXml.InnerXml = resourceXml;
            }

            string resourceXmlWithoutArchivedAndRelatedAttributes;

            // The archive attributes are removed from a copy of the XML; _resourceXml itself keeps
            // them. SetXML receives the cleaned copy.
            ClearArchivedAndRelatedAttributes(_resourceXml.InnerXml, out resourceXmlWithoutArchivedAndRelatedAttributes);

            if (!_currentStandard.SetXML(ExportImportSystem.WorkflowPools.CaliContainers, resourceXmlWithoutArchivedAndRelatedAttributes))
            {
                // A standard whose XML does not load stops the import of this entity here, before
                // it is added to any list.
                throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.XmlNotValid, string.Format(QuarorioExportImportResource.QuarorioExportImport_InvalidXmlFile, QuarorioExportImportResource.Standard));
            }

            CheckOpenColorStandardVersion();
            if (_isObsoleteOpenColorStandard)
            {
                // An obsolete OpenColor version only raises a warning; the import goes on. The
                // message text depends on whether this is a reference import.
                if (ImportAsReference)
                    OnJobChanged(QuarorioExportImportResource.QuarorioExportImportJob_Import_UnsupportedOpenColorStandardVersion, CPTypes.Enums.QuarorioExportImportMessageType.Warning);
                else
                    OnJobChanged(QuarorioExportImportResource.QuarorioExportImportStandard_UnsupportedOpenColorStandardVersion, CPTypes.Enums.QuarorioExportImportMessageType.Warning);
            }

            foreach (StandardDetail stdDetail in _currentStandard.GetDetails())
            {
                // The detail's own conversions are looked up before its calibration-set IDs are
                // rewritten, but they are applied only after.
                var conversions = ExportImportSystem.EntityConversionPool.GetConversionsForSourceId(stdDetail.ID);

                // The loop uses an index because each element is replaced in place, which a
                // foreach over the list would not allow.
                for (int i = 0; i < stdDetail.CaliContainerIDs.Count; i++)
                {
                    var caliContainerConversions = ExportImportSystem.EntityConversionPool.GetConversionsForSourceId(stdDetail.CaliContainerIDs[i]);

                    if (caliContainerConversions.Count > 0)
                    {
                        // Only the first conversion's target is used. Example: ID A with
                        // conversions A→B and A→C becomes B.
                        stdDetail.CaliContainerIDs[i] = caliContainerConversions[0].TargetId;
                    }
                }

                if (conversions.Count > 0)
                {
                    // The detail takes its new ID and is then removed under the old SourceId and
                    // added back. This keeps the standard's own detail lookup in step with the new
                    // ID.
                    stdDetail.ID = conversions[0].TargetId;
                    _currentStandard.RemoveDetail(ExportImportSystem.WorkflowPools.CaliContainers, conversions[0].SourceId);
                    _currentStandard.AddDetail(ExportImportSystem.WorkflowPools.CaliContainers, stdDetail);
                }

                // Details from the QUARORIO creator are always forced to the Create activation
                // status on import.
                if (stdDetail.Creator == QuarorioExportImportConstants.QuarorioCreator && stdDetail.ActivationStatus != ActivationStatus.Create)
                {
                    stdDetail.ActivationStatus = ActivationStatus.Create;
                }

                // One unlicensed detail aborts the import of the whole standard.
                if (!HasOpenColorLicence(stdDetail))
                    throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ImportOpenColorFailedNoLicence, CPTypes.Properties.Resources.UIChecking_NoValidLicense);
            }

            // Runs after the ID remapping, so the name lookups in the XML use the remapped
            // calibration-set IDs.
            SetCaliContainerNames();

            // Renumbers the proof control priorities so they start at 1 and have no gaps.
            FixProofControlStandardPriority();
            // NonQUARORIOCaliContainers
            CheckAndRemoveUnexistingCalis();

            // Refreshes the helper lists after every edit above, so they reflect the final details
            // and calibration sets.
            _currentStandard.RefreshHelperLists(ExportImportSystem.WorkflowPools.CaliContainers, null);
        }

        /// <summary>
        /// Renumbers the proof control standards to 1, 2, 3… in ascending order of their current
        /// priority. Example: priorities 5, 2 and 9 become 2→1, 5→2 and 9→3. OrderBy is stable, so
        /// equal priorities keep their dictionary order and get consecutive numbers.
        /// </summary>
        private void FixProofControlStandardPriority()
        {
            // The sorted order is fixed into a list before any Priority is changed.
            List<StandardProofControl> sortedPCS = new List<StandardProofControl>(_currentStandard.StdProofControl.Values.OrderBy(k => k.Priority));
            int priority = 1;
            foreach (StandardProofControl cs in sortedPCS)
            {
                cs.Priority = priority;
                priority++;
            }
        }

        protected override void DeserializationAddCurrentInListOfImported()
        {
            // A package that holds the same standard ID more than once keeps only the first
            // standard deserialized.
            Standard std = _standards.Find(s => s.ID == this._currentStandard.ID);

            if (std == null)
                _standards.Add(this._currentStandard);
        }

        /// <summary>
        /// Writes each compared standard into the pool. QUARORIO details are removed first, so they
        /// are never overwritten by the import. When not importing as a reference, details the user
        /// chose neither to import nor to activate are also removed. Any failure is logged and
        /// swallowed, so the caller is not told.
        /// </summary>
        protected override void SaveEntityToColorProof()
        {
            try
            {
                // Save
                foreach (IQuarorioImportCompareResult result in this.QuarorioImportCompareResults)
                {
                    // Get the Standard object
                    Standard std = null;
                    foreach (Standard item in this._standards)
                    {
                        if (item.ID == result.DataTypeID)
                        {
                            std = item;
                            break;
                        }
                    }

                    // The details array is fetched once before removing, so the indices in the
                    // backward loop keep pointing at the same details.
                    StandardDetail[] stdDetails = std.GetDetails();

                    // Remove all quarorio standards
                    for (int i = stdDetails.Count() - 1; i >= 0; i--)
                    {
                        if (stdDetails[i].Creator == Standard.QUARORIOCreatorID)
                        {
                            std.RemoveDetail(ExportImportSystem.WorkflowPools.CaliContainers, stdDetails[i].ID);
                        }
                    }

                    bool overwrite = false;

                    // A reference import always writes the standard, whatever remains in it.
                    if (ImportAsReference)
                    {
                        overwrite = true;
                    }
                    else //standard is not new
                    {
                        // No details are left, which means every detail in the package came from
                        // QUARORIO. The standard is written only if an existing standard with this
                        // ID has a non-QUARORIO creator.
                        if (std.GetDetails().Length == 0)
                        {
                            // When no standard with this ID exists yet, overwrite stays false. A
                            // new standard whose package details were all QUARORIO is therefore
                            // not saved.
                            Standard existingStd = this.ExportImportSystem.WorkflowPools.StdPool.GetStandard(std.ID);

                            //standard exists and is not quarorio standard - add it
                            if (existingStd != null)
                            {
                                if (existingStd.Creator == Standard.QUARORIOCreatorID)
                                {
                                    // This skips only the current compare result; any compare
                                    // results after this one are still saved.
                                    continue;
                                }
                                else
                                {
                                    overwrite = true;
                                }
                            }
                        }
                        else //at least one item exists
                        {
                            // Any detail that is flagged for import or activation makes the
                            // standard be written, and every other listed detail is removed from
                            // it. Example: three detail results with only one flagged for import
                            // means the standard is saved with the two others removed.
                            foreach (IQuarorioImportCompareResult detail in result.DetailsDifferences)
                            {
                                if (detail.DoImport == true || detail.DoActivate == true)
                                {
                                    overwrite = true;
                                }
                                else
                                {
                                    std.RemoveDetail(this.ExportImportSystem.WorkflowPools.CaliContainers, detail.DataTypeID);
                                }
                            }
                        }
                    }

                    //save the standard
                    if (overwrite)
                    {
                        // Only reference imports refresh the helper lists at this point.
                        if (ImportAsReference == true)
                            std.RefreshHelperLists(ExportImportSystem.WorkflowPools.CaliContainers, null);

                        try
                        {
                            // Failing to update the profile gamut paths is logged, and the
                            // standard is still written to the pool.
                            CommonStandardHelpers.UpdateStandardProfilesGamutPaths(ExportImportSystem.Interop.HFTools.ProfileAccess, std, _resourceXml.InnerXml);
                        }
                        catch (Exception ex)
                        {
                            Logging.LogException(ex);
                        }

                        // Writes the standard as it now stands, with the QUARORIO details and the
                        // unselected details already removed.
                        this.ExportImportSystem.WorkflowPools.StdPool.UpdateStandardPool(std);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other failure ends the save loop. It is only logged.
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Reads the calibration-set names from the imported XML for each calibration-set ID of the
        /// current standard's details. The XPath is relative to the document, so it matches the
        /// Details element under the root Standard.
        /// </summary>
        private void SetCaliContainerNames()
        {
            XmlNodeList stdDetailsNode = _resourceXml.SelectNodes("Standard/Details");

            foreach (StandardDetail stdDetail in _currentStandard.GetDetails())
            {
                foreach (Guid caliId in stdDetail.CaliContainerIDs)
                {
                    string name = CommonHelpers.CommonHelpers.GetNameOfCaliContainer(stdDetailsNode, caliId);

                    // The ContainsKey guard means a name already recorded, possibly from an
                    // earlier standard, is not replaced. Empty names are not recorded.
                    if (string.IsNullOrEmpty(name) == false && _caliContainerNames.ContainsKey(caliId) == false)
                    {
                        _caliContainerNames[caliId] = name;
                    }
                }
            }
        }

        /// <summary>
        /// In a direct import, removes calibration-set IDs that are not in the pool. In a reference
        /// import, removes IDs that the removed-entities handler marks as unsupported. In both
        /// cases, if the default set was removed it moves to the first remaining set. Only a
        /// reference import throws when a detail is left with none; in a direct import the detail
        /// keeps an empty list and its old default.
        /// </summary>
        private void CheckAndRemoveUnexistingCalis()
        {
            if (ImportAsReference == false)
            {
                foreach (StandardDetail stdDetail in _currentStandard.GetDetails())
                {
                    List<Guid> removedIds = null;

                    // IDs are gathered first and removed afterwards, because removing from the
                    // List during this foreach would throw an InvalidOperationException.
                    foreach (Guid id in stdDetail.CaliContainerIDs)
                    {
                        if (this.ExportImportSystem.WorkflowPools.CaliContainers.CaliContainerExist(id) == false)
                        {
                            if (removedIds == null)
                                removedIds = new List<Guid>();

                            removedIds.Add(id);
                        }
                    }

                    if (removedIds != null && removedIds.Count > 0)
                    {
                        foreach (Guid id in removedIds)
                            stdDetail.CaliContainerIDs.Remove(id);

                        // Example: sets [A, B, C] with default B, and B missing, become [A, C]
                        // with default A. If nothing remains, the default is left unchanged.
                        if (removedIds.Contains(stdDetail.DefaultCaliContainerID) && stdDetail.CaliContainerIDs.Count > 0)
                            stdDetail.DefaultCaliContainerID = stdDetail.CaliContainerIDs[0];
                    }
                }
            }
            else //(ImportAsReference == true)
            {
                foreach (StandardDetail stdDetail in _currentStandard.GetDetails())
                {
                    List<Guid> removedIds = null;

                    foreach (Guid id in stdDetail.CaliContainerIDs)
                    {
                        // Only the handler's unsupported list counts here. Sets that are absent
                        // from the pool are kept, since a reference import may bring them in.
                        if (_removedEntitiesHandler.CalibrationSetIsUnsupported(id))
                        {
                            if (removedIds == null)
                                removedIds = new List<Guid>();

                            removedIds.Add(id);
                        }
                    }

                    if (removedIds != null && removedIds.Count > 0)
                    {
                        foreach (Guid id in removedIds)
                            stdDetail.CaliContainerIDs.Remove(id);

                        if (removedIds.Contains(stdDetail.DefaultCaliContainerID) && stdDetail.CaliContainerIDs.Count > 0)
                            stdDetail.DefaultCaliContainerID = stdDetail.CaliContainerIDs[0];
                    }

                    // The exception is thrown for the first detail that ends with no calibration
                    // sets, which stops the import of this standard. The message names the
                    // standard.
                    if (stdDetail.CaliContainerIDs.Count == 0)
                        throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.NoCompatibleCaliContainerSelected ,string.Format(QuarorioExportImportResource.StandardImport_ImportNotPossible_RestoreAndImportDialogWarningMessage, _currentStandard.Name));
                }
            }
        }

        /// <summary>
        /// Splits a legacy Standard.xml into one container entry per Detail, each with a new
        /// standard ID, plus entries for the non-QUARORIO calibration sets and media it carries.
        /// The file must contain Standard/MetaData, since RemoveChild throws on null.
        /// </summary>
        protected override void AddLegacyEntityXmlInContainer(string directoryPath)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(directoryPath, "Standard.xml"));

            // These nodes are captured before removal, so their contents can still be written out
            // below.
            XmlNode xmlMetaData = doc.SelectSingleNode("Standard/MetaData");
            XmlNode xmlNonQUARORIOCaliNodes = doc.SelectSingleNode("Standard/NonQUARORIOCaliContainers");
            XmlNode xmlNonQUARORIOMediaNodes = doc.SelectSingleNode("Standard/NonQUARORIOMedia");
            // The metadata and the non-QUARORIO lists are removed before cloning, so none of the
            // per-detail entries carry them.
            doc.DocumentElement.RemoveChild(xmlMetaData);

            if (xmlNonQUARORIOCaliNodes != null)
            {
                doc.DocumentElement.RemoveChild(xmlNonQUARORIOCaliNodes);
            }

            if (xmlNonQUARORIOMediaNodes != null)
            {
                doc.DocumentElement.RemoveChild(xmlNonQUARORIOMediaNodes);
            }

            XmlNode root = doc.DocumentElement;

            foreach (XmlNode detail in root.SelectNodes("Details/Detail"))
            {
                // Each clone of the whole standard keeps only one detail. The package then holds
                // one standard per legacy detail.
                XmlNode tmpRoot = root.CloneNode(true);
                XmlNode tmpDetails = tmpRoot.SelectSingleNode("Details");

                foreach (XmlNode tmpDetail in tmpRoot.SelectNodes("Details/Detail"))
                {
                    // If it's not the relevant detail then remove it
                    if (tmpDetail.InnerText != detail.InnerText)
                        tmpDetails.RemoveChild(tmpDetail);
                }

                // A new ID is created for each clone, so each single-detail standard is stored as
                // a separate entity. The root must have an ID child, or the next line throws.
                var entGuid = Guid.NewGuid();

                tmpRoot.SelectSingleNode("ID").InnerText = entGuid.ToString();

                // Only the standard entries are registered in MainIDs. The calibration sets and
                // media below are added to the container without it.
                ExportImportContainer.MainIDs.Add(entGuid);
                ExportImportContainer.Add(tmpRoot.OuterXml, entGuid);
            }

            if (xmlNonQUARORIOCaliNodes != null)
            {
                foreach (XmlNode caliContainer in xmlNonQUARORIOCaliNodes.SelectNodes("CaliContainer"))
                {
                    // Each calibration set is wrapped in its own CaliContainers element and stored
                    // under the GUID in its ID child.
                    XmlElement xmlCaliContainers = doc.CreateElement("CaliContainers");
                    XmlNode node = caliContainer.SelectSingleNode("ID");
                    // AppendChild moves the node out of the NonQUARORIO list. This is fine here
                    // because SelectNodes returned a snapshot of the nodes before the loop.
                    xmlCaliContainers.AppendChild(caliContainer);

                    // The ID node is read before the move, but it moves along with its parent and
                    // is still valid here.
                    ExportImportContainer.Add(xmlCaliContainers.OuterXml, new Guid(node.InnerText));
                }
            }

            if (xmlNonQUARORIOMediaNodes != null)
            {
                // This iterates every child node, not only elements named Media. Each child must
                // have an ID child holding GUID text.
                foreach (XmlNode media in xmlNonQUARORIOMediaNodes)
                {
                    XmlNode node = media.SelectSingleNode("ID");
                    XmlNode tmpMedia = doc.CreateNode(XmlNodeType.Element, "Media", "");
                    // Only the child's inner XML is copied into a new Media element; the child's
                    // own element name and attributes are dropped.
                    tmpMedia.InnerXml = media.InnerXml;
                    ExportImportContainer.Add(tmpMedia.OuterXml, new Guid(node.InnerText));
                }
            }
        }

        /// <summary>
        /// Rewrites each non-empty proof control profile path in _resourceXml in place so that it
        /// points at a file on this system.
        /// </summary>
        private void ImportProofControlStandardsFiles()
        {
            // Read the ProofControlData directory from database
            string proofControlData = CommonHelpers.CommonHelpers.ReadProofControlDataDir(this.ExportImportSystem.SystemDB.DBCommon);

            // The XPath is absolute and matches every proof control standard's profile path.
            XmlNodeList pathNodes = _resourceXml.SelectNodes("/Standard/ProofControlStandards/ProofControlStandard/FilePathName");

            for (int i = 0; i < pathNodes.Count; i++)
            {
                if (!string.IsNullOrEmpty(pathNodes[i].InnerText))
                {
                    // restore the stored profile path on the same server
                    string txt = pathNodes[i].InnerText;

                    // Collapses doubled backslashes and keeps a UNC prefix intact. Example:
                    // "C:\\a\\b.icc" becomes "C:\a\b.icc", and a plain UNC path "\\srv\dir\a.icc"
                    // keeps its two leading backslashes.
                    if (txt.StartsWith(@"\\"))
                        txt = @"\" + txt.Replace(@"\\", @"\");
                    else
                        txt = txt.Replace(@"\\", @"\");

                    // Replaces the *FileSystem* marker with the installation path reported by the
                    // system database.
                    txt = txt.Replace("*FileSystem*", this.ExportImportSystem.SystemDB.GetInstalationPath());

                    pathNodes[i].InnerText = txt;

                    // Check if the outputProfile is on a FileSystem that is known by the server
                    if (pathNodes[i].InnerText.Contains(@"*ProofControlData*\"))
                    {
                        // A path stored with the *ProofControlData*\ marker is mapped straight
                        // into this system's proof control data directory.
                        pathNodes[i].InnerText = pathNodes[i].InnerText.Replace(@"*ProofControlData*\", proofControlData);
                    }
                    else
                    {
                        // Any other path is checked against a file of the same name in the add-on
                        // standards folder under the proof control data directory.
                        string proofControlProfile = Path.Combine(Path.Combine(proofControlData, @"ProofControlAddOnData\Standards"), Path.GetFileName(pathNodes[i].InnerText));

                        // The add-on copy is used only if it exists and
                        // QuarorioFileHashTool.AreEqual matches it against the stored path.
                        // Otherwise the restored path is kept.
                        if (File.Exists(proofControlProfile) && QuarorioFileHashTool.AreEqual(proofControlProfile, pathNodes[i].InnerText))
                        {
                            pathNodes[i].InnerText = proofControlProfile;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one compare result for the current standard, with one child result per detail,
        /// and appends it to QuarorioImportCompareResults. The save and activation steps later act
        /// on the flags set here. The CP523Version flag selects which pair of comparers is used.
        /// </summary>
        protected override void DeserializeCompareDataTypeInstance()
        {
            IQuarorioTypeComparer<Standard> stdComparer;
            IQuarorioTypeComparer<StandardDetail> detailComparer;

            if (CP523Version)
            {
                stdComparer = ComparerFactory.Instance.CreateStandardVersion523Comparer();
                detailComparer = ComparerFactory.Instance.CreateStandardDetailVersion523Comparer();
            }
            else
            {
                stdComparer = ComparerFactory.Instance.CreateStandardVersion522Comparer();
                detailComparer = ComparerFactory.Instance.CreateStandardDetailVersion522Comparer();
            }

            IQuarorioImportCompareResult compareRes = new QuarorioImportCompareResult();

            compareRes.DataTypeID = this._currentStandard.ID;
            compareRes.ImportDataType = ImportDataType.ProofStandard;
            compareRes.ImportDataTypeName = this._currentStandard.Name;
            compareRes.ImportPossible = true;

            bool importIsPossible = true;

            //check if supported printers exists
            if (ImportAsReference == false)
            {
                List<Guid> supportedPrinters = _currentStandard.GetAllSupportedPrinterTypes();

                //if supported printers exist
                if (supportedPrinters.Any())
                {
                    Guid[] printerIds = this.ExportImportSystem.WorkflowPools.PrinterPool.GetAllActivatedPrinterTypeIDs(CPTypes.System.PrinterTypeFilter.Processing);

                    // A null printer list counts as no activated printers. In that case a single
                    // child entry explains the block, and no detail results are built.
                    if (printerIds == null || printerIds.Intersect(supportedPrinters).Any() == false)
                    {
                        importIsPossible = false;

                        QuarorioImportCompareResult diff = new QuarorioImportCompareResult();
                        diff.ImportPossible = false;
                        diff.ImportDataTypeName = this._currentStandard.Name;
                        diff.ImportMessage = QuarorioExportImportResource.ImportMessage_ImportNotPossible_CompatiblePrinterDoesNotExistOnSystem;

                        compareRes.AddDifferenceToList(diff);
                    }
                }
            }

            if (importIsPossible)
            {
                Standard existingStandard = ExportImportSystem.WorkflowPools.StdPool.GetStandard(this._currentStandard.ID);

                if (existingStandard != null)
                {
                    // The existing standard is read-only when any of its details is QUARORIO. The
                    // detail results below are still built.
                    if (CheckIfExistingStandardIsReadOnly(existingStandard))
                    {
                        compareRes.ImportPossible = false;
                        compareRes.ImportMessage = CreateIdenticalReadOnlyItemMessage();
                    }
                    else
                    {
                        Standard existingStandardByName = ExportImportSystem.WorkflowPools.StdPool.GetStandardByName(this._currentStandard.Name);

                        // If a different pool standard already uses the imported name, the
                        // imported standard takes the existing standard's name. Example: importing
                        // "Std B" over ID 1 named "Std A", while another standard is named "Std
                        // B", results in "Std A".
                        if (existingStandardByName != null && existingStandardByName.Name != existingStandard.Name)
                        {
                            this._currentStandard.Name = existingStandard.Name;
                        }

                        List<KeyValuePair<string, string>> differences;

                        int compareResult = stdComparer.CompareTo(this._currentStandard, existingStandard, out differences);

                        compareRes.DataTypeDifferences = differences;

                        // A comparer result of 0 means nothing differs, so the standard cannot be
                        // imported again.
                        if (compareResult == 0)
                        {
                            compareRes.ImportPossible = false;
                            compareRes.ImportMessage = CreateIdenticalItemMessage();
                        }
                        else
                        {
                            compareRes.OverwritePossible = true;
                            compareRes.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_OverwritePossible;
                        }
                    }

                    // check if version is different => then rename
                    foreach (StandardDetail currentDetail in _currentStandard.GetDetails())
                    {
                        IQuarorioImportCompareResult detailRes = new QuarorioImportCompareResult();

                        detailRes.DataTypeID = currentDetail.ID;
                        detailRes.ImportDataType = ImportDataType.ProofStandardDetail;
                        detailRes.ImportDataTypeName = currentDetail.ParentStandard.Name;
                        detailRes.ImportDataTypeVersion = currentDetail.Version;
                        detailRes.ImportPossible = true;

                        StandardDetail existingDetail = existingStandard.GetDetail(currentDetail.ID);

                        // Check if a StandardDetail with the same ID exists in the ColorProof          
                        if (existingDetail != null)
                        {
                            // Looks for an existing detail with the same Version text. If that
                            // detail is a different one, the imported detail takes the matching-ID
                            // detail's Version. Example: existing ID1 "v1" and ID2 "v2", with
                            // imported ID1 named "v2", becomes "v1".
                            StandardDetail sameNameStandard = existingStandard.GetDetail(currentDetail.Version);

                            // Check and change name if the StandardDetail to be imported has an existing different name.
                            if (sameNameStandard != null
                                && (existingDetail.Version != sameNameStandard.Version))
                            {
                                currentDetail.Version = existingDetail.Version;
                            }

                            List<KeyValuePair<string, string>> differences; //Get comparison differences

                            detailComparer.CompareTo(currentDetail, existingDetail, out differences);
                            detailRes.DataTypeDifferences = differences;

                            // This standard detail is a QUARORIO supplied standard
                            if (existingDetail.IsQUARORIO)
                            {
                                if (existingDetail.ActivationStatus == ActivationStatus.Create)
                                {
                                    detailRes.ImportPossible = false;
                                    detailRes.ActivatePossible = false;
                                    detailRes.ImportMessage = CreateIdenticalReadOnlyItemMessage();
                                }
                                else
                                {
                                    detailRes.ImportPossible = false;
                                    detailRes.ActivatePossible = true;
                                    detailRes.ImportMessage = CreateIdenticalDeactivatedItemMessage();
                                }
                            }

                            else if (detailRes.DataTypeDifferences != null && detailRes.DataTypeDifferences.Count == 0)
                            {
                                // This standard detail is an imported standard detail and is identical to an existing imported standard detail
                                if (existingDetail.ActivationStatus == ActivationStatus.Create)
                                {
                                    detailRes.ImportPossible = false;
                                    detailRes.ActivatePossible = false;
                                    detailRes.ImportMessage = CreateIdenticalItemMessage();
                                }
                                else
                                {
                                    detailRes.ImportPossible = false;
                                    detailRes.ActivatePossible = true;
                                    detailRes.ImportMessage = CreateIdenticalDeactivatedItemMessage();
                                }
                            }
                            else if (detailRes.DataTypeDifferences != null && detailRes.DataTypeDifferences.Count > 0)
                            {
                                detailRes.OverwritePossible = true;
                                detailRes.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_OverwritePossible;
                            }

                            //existing std detail is not quarorio standard and standard is identical to an already existing one
                            if (existingDetail.IsQUARORIO == false && compareRes.OverwritePossible)
                            {
                                detailRes.ImportPossible = true;
                                detailRes.OverwritePossible = true;
                                detailRes.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_OverwritePossible;
                            }
                        }

                        else
                        {
                            // The standard detail doesn't exist in ColorProof
                            bool renamed = false;
                            // Appends the suffix repeatedly until no existing detail has this
                            // Version. Example: "v1" becomes "v1" plus the suffix, and the suffix
                            // is added again if that name is also taken.
                            while (existingStandard.GetDetail(currentDetail.Version) != null)
                            {
                                currentDetail.Version += QuarorioExportImportResource.CompareDataTypeInstance_NameSuffix_Imported;
                                renamed = true;
                            }

                            if (renamed)
                            {
                                detailRes.ImportMessage = string.Format(QuarorioExportImportResource.CompareDataTypeInstance_MessageCombineFormatter
                                    , QuarorioExportImportResource.CompareDataTypeInstance_ImportPossible, QuarorioExportImportResource.CompareDataTypeInstance_ImportedItemIsRenamed);
                                // Renaming any single detail marks the whole standard's result as
                                // renamed.
                                compareRes.Renamed = true;
                            }
                            else
                            {
                                detailRes.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_ImportPossible;
                            }

                            detailRes.DataTypeDifferences = new List<KeyValuePair<string, string>>();
                        }

                        // In a direct import, a detail needs at least one reachable calibration
                        // set; otherwise it is forbidden, whatever was decided above.
                        if (ImportAsReference == false && CheckAtLeastCaliContainersExistance(currentDetail) == false)
                        {
                            detailRes.ImportPossible = false;
                            detailRes.ActivatePossible = false;
                            detailRes.ImportForbidden = true;
                            detailRes.ImportMessage = string.Format(QuarorioExportImportResource.CompareDataTypeInstance_MessageCombineFormatter
                                    , QuarorioExportImportResource.CompareDataTypeInstance_DirectImportNotPossible, QuarorioExportImportResource.CompareDataTypeInstance_NoRelatedCaliContainer);
                        }
                       
                        compareRes.AddDifferenceToList(detailRes);
                    }
                }
                else
                {
                    // For a new standard, the suffix is added to its name until no pool standard
                    // has that name. The detail results keep the name as it was before renaming.
                    bool renamedStd = false;
                    string savedName = _currentStandard.Name;
                    while (this.ExportImportSystem.WorkflowPools.StdPool.GetStandardByName(_currentStandard.Name) != null)
                    {
                        _currentStandard.Name += QuarorioExportImportResource.CompareDataTypeInstance_NameSuffix_Imported;

                        renamedStd = true;
                    }

                    if (renamedStd)
                    {
                        compareRes.ImportMessage = string.Format(QuarorioExportImportResource.CompareDataTypeInstance_MessageCombineFormatter
                            , QuarorioExportImportResource.CompareDataTypeInstance_ImportPossible, QuarorioExportImportResource.CompareDataTypeInstance_ImportedItemIsRenamed);
                        compareRes.Renamed = true;
                    }
                    else
                        compareRes.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_ImportPossible;

                    foreach (StandardDetail currentDetail in _currentStandard.GetDetails())
                    {
                        IQuarorioImportCompareResult detailResult = new QuarorioImportCompareResult();

                        detailResult.DataTypeID = currentDetail.ID;
                        detailResult.ImportDataType = ImportDataType.ProofStandardDetail;
                        detailResult.ImportDataTypeName = savedName;
                        detailResult.DataTypeDifferences = new List<KeyValuePair<string, string>>();

                        detailResult.ImportPossible = true;

                        if (renamedStd)
                        {
                            detailResult.ImportMessage = string.Format(QuarorioExportImportResource.CompareDataTypeInstance_MessageCombineFormatter
                            , QuarorioExportImportResource.CompareDataTypeInstance_ImportPossible, QuarorioExportImportResource.CompareDataTypeInstance_ImportedItemIsRenamed);
                            compareRes.Renamed = true;
                        }
                        else
                            detailResult.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_ImportPossible;

                        if (ImportAsReference == false && CheckAtLeastCaliContainersExistance(currentDetail) == false)
                        {
                            detailResult.ImportPossible = false;
                            detailResult.ImportForbidden = true;
                            detailResult.ImportMessage = string.Format(QuarorioExportImportResource.CompareDataTypeInstance_MessageCombineFormatter
                                    , QuarorioExportImportResource.CompareDataTypeInstance_DirectImportNotPossible, QuarorioExportImportResource.CompareDataTypeInstance_NoRelatedCaliContainer);
                        }

                        Guid stdId = Guid.Empty;
                        string stdName = string.Empty;
                        int colorSpaceId = 0;
                        string keywords = string.Empty;

                        // Looks up whether some standard in the pool already holds this detail ID.
                        // Since no standard with this standard's ID exists, a match belongs to a
                        // different standard.
                        this.ExportImportSystem.WorkflowPools.StdPool.GetStandardDetailInfo(currentDetail.ID, out stdId, out stdName, out colorSpaceId, out keywords);

                        if (stdId != Guid.Empty)
                        {
                            // A detail ID already used by another standard cannot be imported
                            // directly, and the message names that standard.
                            detailResult.ImportPossible = false;
                            detailResult.ImportForbidden = true;
                            detailResult.ImportMessage = string.Format(QuarorioExportImportResource.CompareDataTypeInstance_MessageCombineFormatter
                                    , QuarorioExportImportResource.CompareDataTypeInstance_DirectImportNotPossible, string.Format(QuarorioExportImportResource.CompareDataTypeInstance_StdDetailIdfoundOnDifferentStd, stdName));
                        }

                        compareRes.AddDifferenceToList(detailResult);
                    }
                }
            }

            // The result is added even when the import is not possible, so the user sees why.
            this.QuarorioImportCompareResults.Add(compareRes);
        }

        /// <summary>
        /// Returns true as soon as one existing detail is QUARORIO. A standard with no details
        /// returns false.
        /// </summary>
        private bool CheckIfExistingStandardIsReadOnly(Standard existingStandard)
        {
            bool existingIsQUARORIOCreator = false;

            foreach (StandardDetail existingDetail in existingStandard.GetDetails())
            {
                if (existingDetail.IsQUARORIO)
                {
                    existingIsQUARORIOCreator = true;
                    break;
                }
            }

            return existingIsQUARORIOCreator;
        }

        /// <summary>
        /// Returns true if any of the detail's calibration sets is in the pool. Failing that, when
        /// pending imports are set, it returns true if any calibration-set ID read from the current
        /// resource XML is among them. Any exception returns false.
        /// </summary>
        private bool CheckAtLeastCaliContainersExistance(StandardDetail standardDetail)
        {
            try
            {
                foreach (Guid caliId in standardDetail.CaliContainerIDs)
                {
                     if (ExportImportSystem.WorkflowPools.CaliContainers.CaliContainerExist(caliId))
                        return true;
                }

                //
                // Resources in ExportImportContainer will exist only AFTER `SetXML` call,
                // so we try to initiate some StandardDetail's object from xml data
                // so that we can access its CaliContainer Ids.
                // We can't use _currentStandard to get `CaliContainers` as those will be `empty` 
                // for Standard & StandardDetails that come in bundle of multiple entries.
                // Refer to `SetXml` method in respective class for details.
                //

                if (_pendingImports.Count > 0)
                {
                    StandardDetail pendingImportStandardDetail = new StandardDetail();
                    // init object from xml
                    pendingImportStandardDetail.SetXml(this._resourceXml.DocumentElement);

                    foreach (Guid caliId in pendingImportStandardDetail.CaliContainerIDs)
                    {
                        if (_pendingImports.Contains(caliId))
                            return true;
                    }
                }
            }
            catch
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Only the first detail's MXN value is checked. A standard with no first detail, or with
        /// an empty MXN, leaves the flag unchanged.
        /// </summary>
        private void CheckOpenColorStandardVersion()
        {
            StandardDetail firstDetail = _currentStandard.GetFirstDetail();

            if (firstDetail != null && !String.IsNullOrEmpty(firstDetail.MXN) && StandardTools.IsObsoleteOpenColorStandard(firstDetail.MXN))
            {
                _isObsoleteOpenColorStandard = true;
            }
        }

        #endregion

        #endregion
    }
}
