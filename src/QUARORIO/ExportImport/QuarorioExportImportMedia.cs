/*
 * Moves one paper type (media) and its paper sizes and per-printer-type advanced settings between
 * the system pools and an export/import container. On export, the media XML goes into the shared
 * resource document. For user-defined media, each printer type's advanced settings go into the
 * container under their assignment ID. On import, DeserializationCreateObject rebuilds the media
 * and its advanced-settings map, and DeserializeReference resolves its sizes and runs a sub-task
 * for each unimported size. DeserializeCompareDataTypeInstance then records a compare result, and
 * SaveEntityToColorProof reads the first compare result and writes the media, sizes and printer
 * type assignments back into the pools.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.ExportImport.CommonHelpers;
using QUARORIO.ExportImport.ComparerClasses;
using QUARORIO.ExportImport.ComparerClasses.Factory;
using QUARORIO.ExportImport.Interfaces;
using QUARORIO.Tools.XML;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Shared.Tools.ExportImportTool;
using BasicTools.Logging;

namespace QUARORIO.ExportImport
{
    /// <summary>
    /// Media task built on the base export/import task; the base class drives the overridden steps,
    /// and the fields below carry state from the deserialize steps to the compare and save steps.
    /// </summary>
    public class QuarorioExportImportMedia : QuarorioBaseExportImportTask, IExportImportMedia
    {
        #region Private Fields

        /// <summary>
        /// The media being exported, or the one rebuilt by DeserializationCreateObject on import.
        /// </summary>
        private PaperTypeClass _media;

        /// <summary>
        /// Advanced settings keyed by printer type ID, filled on import; its keys are the printer
        /// types the imported media is assigned to.
        /// </summary>
        private Dictionary<Guid, IAdvancedPaper> _listOfAdvancedPaperBase;

        /// <summary>
        /// ID read straight from /Media/ID on import; the compare step uses it to ask which
        /// printers and workflows use this paper.
        /// </summary>
        private Guid _paperId;

        #endregion

        #region Properties

        public PaperTypeClass Media
        {
            get { return _media; }
            set { _media = value; }
        }

        /// <summary>
        /// Exposes the printer-type-to-advanced-settings map that SaveEntityToColorProof turns into
        /// printer type assignments.
        /// </summary>
        public Dictionary<Guid, IAdvancedPaper> AdvancesPaperBase
        {
            get { return _listOfAdvancedPaperBase; }
            set { _listOfAdvancedPaperBase = value; }
        }

        protected override string ResourceTypeName
        {
            get
            {
                return QuarorioExportImportResource.Media;
            }
        }

        #endregion

        #region Constructors

        public QuarorioExportImportMedia(IExportImportSystem cpSystem, QuarorioExportImportContainer exportImportContainer, IExportImportEntityTool exportImportEntityTool, IRemovedEntitiesHandler removedEntitiesHandler)
            : base(exportImportContainer, exportImportEntityTool, cpSystem, removedEntitiesHandler)
        {
            // Media entities carry no password, so it is set to an empty string at construction.
            Initialize();
        }

        #endregion

        #region Private Methods

        private void Initialize()
        {
            Password = string.Empty;
        }

        #endregion

        #region Overriden Methods

        protected override Guid SerializationDeserializationGetID()
        {
            return _media.ID;
        }

        /// <summary>
        /// Builds the resource XML from the media and the printer types filtered for it; any
        /// exception goes to the base handler instead of escaping.
        /// </summary>
        protected override void SerializationGetXml()
        {
            try
            {
                GUIControlingElement[] printerTypes = ExportImportSystem.WorkflowPools.PrinterTypePool.GetPrinterTypesFilteredByPaper(_media.ID);

                string mediaXml = _media.GetXML(printerTypes);
                // The media XML is wrapped in a Media root so that paths such as /Media/ID and
                // /Media/AdvancedProperties resolve on import.
                mediaXml = "<Media>" + mediaXml + "</Media>";

                _resourceXml.LoadXml(mediaXml);

                // Only user-defined media export their advanced settings; for other media, import
                // falls back to the PrinterTypes list and loads settings already in the pool.
                if (_media.UserDefined)
                {
                    List<Guid> printerPaperIDs = new List<Guid>();
                    for (int i = 0; i < printerTypes.Length; i++)
                    {
                        // For each printer type linked to this media, the advanced settings are
                        // fetched and their XML is stored in the container under the assignment
                        // ID, so import can look it up by that ID.
                        PrinterTypePaper advancedMedia = ExportImportSystem.WorkflowPools.PrinterPaperPool.GetAdvancedPaperSettings(_media.ID, printerTypes[i].id);

                        string xml = advancedMedia.GetXML();
                        ExportImportContainer.Add(xml, ((PrinterTypePaperAssignment)advancedMedia).ID);
                        printerPaperIDs.Add(((PrinterTypePaperAssignment)advancedMedia).ID);
                    }

                    // Collects the assignment IDs under AdvancedProperties/PrinterPaperID;
                    // DeserializationCreateObject reads exactly this path to find the settings in
                    // the container.
                    XmlNode node = _resourceXml.CreateNode(XmlNodeType.Element, @"AdvancedProperties", "");

                    foreach (Guid id in printerPaperIDs)
                    {
                        XmlNode printerPaperIdNode = _resourceXml.CreateNode(XmlNodeType.Element, @"PrinterPaperID", "");
                        {
                            printerPaperIdNode.InnerText = id.ToString();
                            node.AppendChild(printerPaperIdNode);
                        }
                    }

                    _resourceXml.DocumentElement.AppendChild(node);
                }
            }
            catch (Exception ex)
            {
                HandleSerializationGetXmlExcpetion(ex);
            }
        }

        /// <summary>
        /// Exports only user-defined sizes as separate entries; standard sizes are resolved from
        /// the pool again on import.
        /// </summary>
        protected override void SerializeReference()
        {
            foreach (PaperSizeSettings mediaSize in _media.Sizes.Values)
            {
                if (mediaSize.UserDefined)
                {
                    QuarorioExportImportMediaSizes exportImportTask = new QuarorioExportImportMediaSizes(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                    // The sub-task's progress events are forwarded through this task only for the
                    // duration of its serialization, then unsubscribed so the short-lived task
                    // holds no handler.
                    exportImportTask.JobChanged += ExportImport_ReferenceChanged;
                    exportImportTask.MediaSize = mediaSize;
                    exportImportTask.SerializeObject(false);
                    exportImportTask.JobChanged -= ExportImport_ReferenceChanged;
                }
            }
        }

        /// <summary>
        /// Rebuilds the media from the resource XML and builds the advanced-settings map; it throws
        /// when no supported printer type is left, which stops the import of this media.
        /// </summary>
        protected override void DeserializationCreateObject()
        {
            _paperId = new Guid(_resourceXml.SelectSingleNode("/Media/ID").InnerText);

            _media = new PaperTypeClass();

            XmlNode mediaNode = _resourceXml.GetXmlNode(@"Media");

            Guid id = XmlConvert.ToGuid(mediaNode.ReadXmlNode(@"ID"));
            string orgPaperName = mediaNode.ReadXmlNode(@"Name");
            // Missing values fall back to UserDefined = true and Priority = 0.
            bool userDefined = mediaNode.ReadXmlNodeBool(@"UserDefined", true);
            int priority = mediaNode.ReadXmlNodeInt(@"Priority", 0);
            Guid creator = Guid.Empty;

            // Creator comes from the XML when present; otherwise a non-user-defined media gets a
            // fixed creator ID, and a user-defined one keeps Guid.Empty.
            if (!string.IsNullOrEmpty(mediaNode.ReadXmlNode(@"Creator")))
            {
                creator = XmlConvert.ToGuid(mediaNode.ReadXmlNode(@"Creator"));
            }
            else if (!userDefined)
            {
                creator = new Guid("{bd1a98c5-4df2-4a41-a79b-553fb8938b34}");
            }

            string installationVersion = mediaNode.ReadXmlNode(@"InstallationVersion");
            string accountName = mediaNode.ReadXmlNode(@"AccountName");

            _media.ID = id;
            _media.OrgPaperName = orgPaperName;
            _media.UserDefined = userDefined;
            _media.Priority = priority;
            _media.Creator = creator;
            _media.InstallationVersion = installationVersion;
            _media.AccountName = accountName;

            // Aliases stay null when the node is empty; otherwise the semicolon list is split, and
            // empty and repeated entries are dropped, e.g. "A;;B;A" gives [A, B].
            _media.Aliases = null;
            string aliaxes = mediaNode.ReadXmlNode(@"Aliases");
            if (!string.IsNullOrEmpty(aliaxes))
            {
                _media.Aliases = new List<string>();

                foreach (string alias in aliaxes.Split(';'))
                {
                    if (!string.IsNullOrEmpty(alias) && !_media.Aliases.Contains(alias))
                    {
                        _media.Aliases.Add(alias);
                    }
                }
            }

            // Assignment IDs are present only when the exporter wrote advanced settings; that case
            // is handled first, and the else branch uses the plain printer type list.
            XmlNodeList printerPapers = _resourceXml.SelectNodes(@"/Media/AdvancedProperties/PrinterPaperID");

            _listOfAdvancedPaperBase = new Dictionary<Guid, IAdvancedPaper>();

            if (printerPapers.Count > 0)
            {
                foreach (XmlNode printerType in printerPapers)
                {
                    Guid printerPaperID = new Guid(printerType.InnerText);

                    XmlDocument xml = new XmlDocument();
                    // The full assignment XML is looked up in the container by the listed ID and
                    // parsed to read its printer type.
                    xml.LoadXml(ExportImportContainer[printerPaperID].Value);

                    Guid printerTypeId = new Guid(xml.SelectSingleNode(@"/PrinterTypePaper/PrinterType").InnerText);

                    // Printer types that the removed-entities handler reports as unsupported are
                    // skipped, so they never reach the map.
                    if (!_removedEntitiesHandler.PrinterTypeIsUnsupported(printerTypeId))
                    {
                        // Points the stored assignment XML at this media's ID before the settings
                        // object is created from it.
                        XmlNode node = xml.SelectSingleNode(@"/PrinterTypePaper/PaperType");
                        node.InnerText = _media.ID.ToString();

                        PrinterTypePaper ptp = PrinterTypePaper.Create(printerTypeId, _media.ID, ExportImportSystem.WorkflowPools.PrinterTypePool, xml.OuterXml);
                        // If two entries name the same printer type, the first one kept wins.
                        if (!_listOfAdvancedPaperBase.ContainsKey(printerTypeId))
                        {
                            _listOfAdvancedPaperBase.Add(printerTypeId, ptp.AdvancedSettings);
                        }
                    }
                }
            }
            else
            {
                XmlNodeList printerTypes = _resourceXml.SelectNodes(@"/Media/PrinterTypes/PrinterTypeID");
                foreach (XmlNode printerType in printerTypes)
                {
                    Guid printerTypeID = new Guid(printerType.InnerText);

                    if (!_removedEntitiesHandler.PrinterTypeIsUnsupported(printerTypeID))
                    {
                        // Without exported settings, the advanced settings are loaded from the
                        // pool for this printer type and media ID.
                        PrinterTypePaper ptp = PrinterTypePaper.Load(printerTypeID, _media.ID, ExportImportSystem.WorkflowPools.PrinterTypePool);
                        _listOfAdvancedPaperBase.Add(printerTypeID, ptp.AdvancedSettings);
                    }
                }
            }

            // An empty map means every referenced printer type was unsupported or none was listed,
            // so the import of this media is refused with a warning that names it.
            if (_listOfAdvancedPaperBase.Count == 0)
            {
                throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.MeasurementConditionImport_ImportNotPossible,
                    string.Format(QuarorioExportImportResource.MediaImport_ImportNotPossible_RestoreAndImportDialogWarningMessage, _media.Name));
            }
        }

        /// <summary>
        /// Resolves each referenced paper size ID, either from a container entry through a size
        /// sub-task or from the system pool, and fills _media.Sizes.
        /// </summary>
        protected override void DeserializeReference()
        {
            XmlNodeList mediaSizes = _resourceXml.SelectNodes(@"/Media/PaperSizes/PaperSizeID");
            List<IExportImportTask> tasks = new List<IExportImportTask>();


            foreach (XmlNode mediaSize in mediaSizes)
            {
                Guid objKey = new Guid(mediaSize.InnerText);

                // A container entry with a value means the size was exported with this media; one
                // already marked Imported is skipped here and not added to Sizes.
                if (ExportImportContainer[objKey] != null && ExportImportContainer[objKey].Value != null)
                {
                    if (!ExportImportContainer[objKey].Imported)
                    {
                        QuarorioExportImportMediaSizes exportImportTask = new QuarorioExportImportMediaSizes(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                        exportImportTask.CP523Version = CP523Version;
                        exportImportTask.JobChanged += ExportImport_ReferenceChanged;
                        // The sub-task imports as a reference; its resulting size replaces or adds
                        // the entry under its own ID, and the task is kept for the compare and
                        // save steps.
                        exportImportTask.ImportAsReference = true;
                        exportImportTask.DeserializeObject(objKey);
                        exportImportTask.JobChanged -= ExportImport_ReferenceChanged;

                        _media.Sizes[exportImportTask.MediaSize.ID] = exportImportTask.MediaSize;
                        tasks.Add(exportImportTask);
                    }
                }
                else
                {
                    // With no usable container entry, the ID is looked up first among all standard
                    // sizes in the pool.
                    bool isStandardPaperSize = false;
                    foreach (PaperSizeSettings paper in ExportImportSystem.WorkflowPools.PaperPool.GetAllPaperSizeSettings())
                    {
                        if (paper.ID == objKey)
                        {
                            isStandardPaperSize = true;
                            break;
                        }
                    }

                    if (isStandardPaperSize)
                    {
                        _media.Sizes[objKey] = ExportImportSystem.WorkflowPools.PaperPool.GetPaperSizeSettings(objKey);
                    }
                    else
                    {
                        bool showMessage = true;

                        // Next, sizes not tied to any paper type (filtered by Guid.Empty) are
                        // searched for the same ID.
                        PaperSizeSettings[] mediaSizs = ExportImportSystem.WorkflowPools.PaperPool.GetPaperSizesArrayFilteredByPaperType(Guid.Empty);

                        PaperSizeSettings paperSize = null;
                        foreach (PaperSizeSettings mediaS in mediaSizs)
                        {
                            if (mediaS.ID == objKey)
                            {
                                paperSize = mediaS;
                                break;
                            }
                        }

                        if (paperSize != null)
                        {
                            _media.Sizes[objKey] = paperSize;
                        }
                        else
                        {
                            // A size with this ID named rol12 is created by the shared helper when
                            // the pool lacks it, and only this case clears showMessage.
                            var rol12 = new Guid("{2AF6D64E-5278-46b7-AD8F-9E16BF9FD992}");
                            if (objKey == rol12)
                            {
                                _media.Sizes[objKey] = CommonHelpers.CommonHelpers.CreateRol12MediaSize();
                                showMessage = false;
                            }
                        }

                        // showMessage is cleared only in the rol12 branch, so the warning is
                        // raised both when the size was found among the unassigned sizes and when
                        // it was not found at all.
                        if (showMessage)
                        {
                            OnJobChanged(QuarorioExportImportResource.QuarorioExportImportProgressBar_CannotImportCustomMediaSize, QuarorioExportImportMessageType.Warning);
                        }
                    }
                }
            }

            // Size sub-tasks are registered under the media ID; the compare step and
            // SaveEntityToColorProof look them up there.
            if (tasks.Count > 0)
            {
                RelatedExportImportTasks.Add(_media.ID, tasks);
            }
        }

        /// <summary>
        /// Writes the imported media into the pools; any exception is logged and swallowed, so a
        /// failed save does not stop the caller.
        /// </summary>
        protected override void SaveEntityToColorProof()
        {
            try
            {
                // Media from either built-in creator are only activated; their data and
                // assignments are left untouched.
                if ((_media.Creator == PaperTypeClass.QuarorioCreatorID) || (_media.Creator == PaperTypeClass.AssemblyCreatorID))
                {
                    ExportImportSystem.EntityUpdate.Activation.Activate(_media);
                }
                else
                {
                    // The first compare result, added by DeserializeCompareDataTypeInstance,
                    // decides whether anything is written, so that step must run before this one.
                    IQuarorioImportCompareResult result = QuarorioImportCompareResults[0];

                    IQuarorioImportCompareResult compareResult = QuarorioImportCompareResults[0];

                    if (result.DoImport || compareResult.DoActivate || ImportAsReference)
                    {
                        ExportImportSystem.WorkflowPools.PaperPool.UpdatePapers(new List<PaperTypeClass> { _media });

                        Dictionary<Guid, PaperSizeSettings> userCreatedSizesToAdd = new Dictionary<Guid, PaperSizeSettings>();
                        List<Guid> assignmentsToRemove = new List<Guid>();
                        List<Guid> assignmentsToModify = new List<Guid>();
                        List<Guid> mediaSizesToModify = new List<Guid>();

                        // Sizes currently assigned to this media but absent from the imported set
                        // are marked for removal, only when the compare step reported differences.
                        if (compareResult.DataTypeDifferences != null &&
                            compareResult.DataTypeDifferences.Count > 0)
                        {
                            PaperSizeSettings[] existingSizesFilteredArray = ExportImportSystem.WorkflowPools.PaperPool.GetPaperSizesArrayFilteredByPaperType(_media.ID);

                            if (existingSizesFilteredArray != null &&
                                existingSizesFilteredArray.Length > 0)
                            {
                                foreach (PaperSizeSettings paperSize in new List<PaperSizeSettings>(existingSizesFilteredArray))
                                {
                                    if (!_media.Sizes.ContainsKey(paperSize.ID))
                                    {
                                        assignmentsToRemove.Add(paperSize.ID);
                                    }
                                }
                            }
                        }

                        // Every imported size is passed as an assignment to keep or update for
                        // this media.
                        foreach (var paperSize in _media.Sizes)
                        {
                            assignmentsToModify.Add(paperSize.Key);
                        }

                        // Sizes not tied to any paper type serve as the system list against which
                        // new user-created sizes are detected.
                        List<PaperSizeSettings> systemMediaSizes = new List<PaperSizeSettings>(ExportImportSystem.WorkflowPools.PaperPool.GetPaperSizesArrayFilteredByPaperType(Guid.Empty));

                        if (RelatedExportImportTasks.Count > 0 && RelatedExportImportTasks.ContainsKey(_media.ID))
                        {
                            foreach (IExportImportTask task in RelatedExportImportTasks[_media.ID])
                            {
                                IExportImportMediaSizes mediaSizeTask = task as IExportImportMediaSizes;
                                // A size from a sub-task is added when the system list lacks it or
                                // when its compare result allows overwriting; overwritable sizes
                                // are also marked for modification.
                                if ((!systemMediaSizes.Exists(p => p.ID == mediaSizeTask.MediaSize.ID)) || task.QuarorioImportCompareResults[0].OverwritePossible)
                                {
                                    userCreatedSizesToAdd.Add(mediaSizeTask.MediaSize.ID, mediaSizeTask.MediaSize);
                                }

                                if (task.QuarorioImportCompareResults[0].OverwritePossible)
                                {
                                    mediaSizesToModify.Add(mediaSizeTask.MediaSize.ID);
                                }
                            }
                        }

                        // check for user defined media sizes
                        try
                        {
                            // Catches sizes that came from the pool or the rol12 helper rather
                            // than a sub-task: any not in the system list is added unless already
                            // queued; errors here are logged and the save goes on.
                            foreach (KeyValuePair<Guid, PaperSizeSettings> size in _media.Sizes)
                            {
                                if (!systemMediaSizes.Exists(p => p.ID == size.Key))
                                {
                                    if (!userCreatedSizesToAdd.ContainsKey(size.Key))
                                    {
                                        userCreatedSizesToAdd.Add(size.Key, size.Value);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Logging.LogException(ex);
                        }

                        // Sizes are stored before UpdatePaperSizesAssignment links them to the
                        // media further down.
                        ExportImportSystem.WorkflowPools.PaperPool.UpdatePaperSizes(mediaSizesToModify, userCreatedSizesToAdd);

                        // One assignment per printer type in the map, carrying its advanced
                        // settings serialized to XML, or null XML when the settings object is
                        // null.
                        List<PrinterTypePaperAssignment> assignmentsToAdd = new List<PrinterTypePaperAssignment>(AdvancesPaperBase.Count);
                        List<PrinterTypePaperAssignment> unsupportedPrinterTypesToAdd = null;
                        foreach (KeyValuePair<Guid, IAdvancedPaper> item in AdvancesPaperBase)
                        {
                            string advancedSettingsXml = null;
                            if (item.Value != null)
                            {
                                advancedSettingsXml = QUARORIOXmlSerializableAttribute.GetXML(item.Value);
                            }

                            assignmentsToAdd.Add(new PrinterTypePaperAssignment(item.Key, _media.ID, advancedSettingsXml));
                        }

                        // When differences were found, every printer type currently assigned to
                        // this media is also passed, each with null settings, as the second list
                        // for the pool update.
                        if (compareResult.DataTypeDifferences != null &&
                            compareResult.DataTypeDifferences.Count > 0)
                        {
                            List<Guid> unsupportedPrinterTypeIDs = ExportImportSystem.WorkflowPools.PrinterPaperPool.GetAllPrinterTypeIDsForPaperType(_media.ID);

                            unsupportedPrinterTypesToAdd = unsupportedPrinterTypeIDs.ConvertAll<PrinterTypePaperAssignment>(x => new PrinterTypePaperAssignment(x, _media.ID, null));
                        }

                        ExportImportSystem.WorkflowPools.PrinterPaperPool.AssignPrinterTypesToPaperWithAdvSettingsAndUpdatePrinterPaperPool(assignmentsToAdd, unsupportedPrinterTypesToAdd);

                        ExportImportSystem.WorkflowPools.PaperPool.UpdatePaperSizesAssignment(_media.ID, assignmentsToRemove, assignmentsToModify);

                        // The pool is refreshed for this media ID after all assignment and size
                        // changes are written.
                        ExportImportSystem.WorkflowPools.PaperPool.UpdatePaperPool(new Guid[] { _media.ID });
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Media add no legacy entity XML to the container.
        /// </summary>
        protected override void AddLegacyEntityXmlInContainer(string directoryPath)
        {
            return;
        }

        /// <summary>
        /// Decides whether the media can be imported, overwritten or activated, and builds the
        /// message the user sees; the result is appended to QuarorioImportCompareResults for the
        /// save step.
        /// </summary>
        protected override void DeserializeCompareDataTypeInstance()
        {
            IQuarorioImportCompareResult result = new QuarorioImportCompareResult();
            result.DataTypeID = _media.ID;
            result.ImportDataType = ImportDataType.Media;
            result.ImportDataTypeName = _media.Name;
            result.ImportPossible = true;

            IQuarorioTypeComparer<PaperTypeClass> comparer = ComparerFactory.Instance.CreateMediaVersion523Comparer();

            List<KeyValuePair<string, string>> dataDifferences = null;

            // Only activated printer types with a supported device type count as targets for the
            // import.
            Guid[] allActivePrinterTypes = ExportImportSystem.WorkflowPools.PrinterPool.GetAllActivatedPrinterTypeIDs(PrinterTypeFilter.WithSupportedDeviceType);

            // Holds the printer type keys of the imported map; an import needs at least one of
            // them to be among the active types.
            List<Guid> unsupportedPrinterTypes = _listOfAdvancedPaperBase.Keys.ToList();

            if (allActivePrinterTypes == null || allActivePrinterTypes.Length == 0 ||
                unsupportedPrinterTypes.Intersect(allActivePrinterTypes).Count() == 0)
            {
                result.DoImport = false;
                result.ImportPossible = false;
                result.OverwritePossible = false;
                result.ActivatePossible = false;
                result.ImportDataTypeName = _media.Name;
                result.ImportMessage = QuarorioExportImportResource.ImportMessage_ImportNotPossible_CompatiblePrinterDoesNotExistOnSystem;

            }
            else
            {
                PaperTypeClass existingMedia = ExportImportSystem.WorkflowPools.PaperPool.GetPaperType(_media.ID);

                if (existingMedia != null)
                {
                    // An existing media with a built-in creator is read-only: it cannot be
                    // imported over, and it can only be activated when it is not already active.
                    if (existingMedia.Creator == PaperTypeClass.AssemblyCreatorID || existingMedia.Creator == PaperTypeClass.QuarorioCreatorID)
                    {
                        if (existingMedia.ActivationStatus == ActivationStatus.Activated)
                        {
                            result.ImportPossible = false;
                            result.ActivatePossible = false;
                            result.ImportMessage = CreateIdenticalReadOnlyItemMessage();
                        }
                        else
                        {
                            result.ImportPossible = false;
                            result.ActivatePossible = true;
                            result.ImportMessage = CreateIdenticalDeactivatedItemMessage();
                        }
                    }
                    else
                    {
                        // When another media already uses the imported name and that name differs
                        // from the existing media's name, the existing names are copied over so
                        // the overwrite does not clash with the other media.
                        PaperTypeClass mediaWithName = ExportImportSystem.WorkflowPools.PaperPool.GetPaperType(_media.Name);
                        if (mediaWithName != null && mediaWithName.Name != existingMedia.Name)
                        {
                            _media.OrgPaperName = existingMedia.OrgPaperName;
                            _media.NewPaperName = existingMedia.NewPaperName;
                        }

                        // A compare result of 0 means the media data match; dataDifferences holds
                        // the differing fields and is later used by the save step to decide on
                        // removals.
                        int compareResult = comparer.CompareTo(_media, existingMedia, out dataDifferences);
                        result.DataTypeDifferences = dataDifferences;

                        if (compareResult == 0)
                        {
                            bool relatedTasksDifferences = false;
                            bool mediaAdvDifferences = false;

                            // Any size sub-task that allows overwriting already counts as a
                            // difference, so the printer type checks are skipped.
                            if (RelatedExportImportTasks.Count > 0)
                            {
                                foreach (IExportImportTask task in RelatedExportImportTasks[_media.ID])
                                {
                                    if (task.QuarorioImportCompareResults.Count > 0 &&
                                       task.QuarorioImportCompareResults[0].OverwritePossible)
                                    {
                                        relatedTasksDifferences = true;
                                        break;
                                    }
                                }
                            }

                            if (!relatedTasksDifferences)
                            {
                                // compare device profile advanced settings
                                if (!ComparePrinterTypesUsed(existingMedia))
                                { 
                                    mediaAdvDifferences = true;
                                }

                                // When the printer type sets match, each printer type's advanced
                                // settings are compared with the existing ones; a comparer result
                                // of 1 marks a difference and ends the loop.
                                if (!mediaAdvDifferences)
                                {
                                    foreach (KeyValuePair<Guid, IAdvancedPaper> item in _listOfAdvancedPaperBase)
                                    {
                                        PrinterTypePaper existingMediaAdv = ExportImportSystem.WorkflowPools.PrinterPaperPool.GetAdvancedPaperSettings(_media.ID, item.Key);

                                        if (existingMediaAdv != null)
                                        {
                                            mediaAdvDifferences = ComparerFactory.Instance.CreateMediaAdvancedSettingsComparer().CompareTo(item.Value, existingMediaAdv.AdvancedSettings) == 1;

                                            if (mediaAdvDifferences)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            // With no differences at all, the media is identical: only activation
                            // can be offered, and only if the existing media is inactive.
                            if (!relatedTasksDifferences && !mediaAdvDifferences)
                            {
                                if (existingMedia.ActivationStatus == ActivationStatus.Activated)
                                {
                                    result.ImportPossible = false;
                                    result.ActivatePossible = false;
                                    result.ImportMessage = CreateIdenticalItemMessage();
                                }
                                else
                                {
                                    result.ImportPossible = false;
                                    result.ActivatePossible = true;
                                    result.ImportMessage = CreateIdenticalDeactivatedItemMessage();
                                }
                            }
                            else
                            {
                                result.OverwritePossible = true;
                                result.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_OverwritePossible;
                            }
                        }
                        else
                        {
                            bool overwriting = false;
                            bool importAs = false;

                            // A changed media loaded into any printer cannot be overwritten; the
                            // printer names are joined with "; " into a warning.
                            IList<string> printers = ExportImportSystem.WorkflowPools.PrinterPool.InUsePaper(_paperId);

                            if (printers != null && printers.Count > 0)
                            {
                                overwriting = true;
                                result.ImportPossible = false;
                                result.OverwritePossible = false;
                                result.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_OverwriteNotPossible;

                                StringBuilder printerBuilder = new StringBuilder();

                                foreach (string str in printers)
                                {
                                    printerBuilder.Append(str);
                                    printerBuilder.Append("; ");
                                }

                                string waringMsg = string.Format(QuarorioExportImportResource.QuarorioExportImport_WarningPaperIsLoadedIntoPrinter, printerBuilder);

                                OnJobChanged(waringMsg, QuarorioExportImportMessageType.Warning);
                            }


                            // Workflow use blocks overwriting only for a direct import; when
                            // importing as a reference this check is skipped.
                            if (!ImportAsReference)
                            {
                                IList<string> workflows = ExportImportSystem.WorkflowPool.InUsePaper(_paperId);

                                if (workflows != null && workflows.Count > 0)
                                {
                                    importAs = true;
                                    result.ImportPossible = false;
                                    result.OverwritePossible = false;
                                    result.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_OverwriteNotPossible;

                                    StringBuilder printerBuilder = new StringBuilder();

                                    foreach (string str in workflows)
                                    {
                                        printerBuilder.Append(str);
                                        printerBuilder.Append("; ");
                                    }

                                    string waringMsg = string.Format(QuarorioExportImportResource.QuarorioExportImport_WarningPaperIsUsedByWorkflows, printerBuilder);

                                    OnJobChanged(waringMsg, QuarorioExportImportMessageType.Warning);
                                }
                            }

                            // Overwriting is offered only when neither printers nor workflows
                            // blocked it.
                            if (!overwriting && !importAs)
                            {
                                result.OverwritePossible = true;
                                result.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_OverwritePossible;
                            }
                        }
                    }
                }
                else
                {
                    bool nameChanged = false;

                    bool first = true;

                    // For a new media whose name is already taken, the first pass appends the
                    // imported suffix and later passes increment a numeric suffix through the
                    // helper, until the pool has no media with that name; e.g. a clash on "Gloss"
                    // tries "Gloss" plus the suffix next.
                    while (ExportImportSystem.WorkflowPools.PaperPool.GetPaperType(_media.OrgPaperName) != null)
                    {
                        if (first)
                        {
                            _media.OrgPaperName += QuarorioExportImportResource.CompareDataTypeInstance_NameSuffix_Imported;
                            result.ImportDataTypeName = _media.OrgPaperName;
                            first = false;
                        }
                        else
                        {
                            _media.OrgPaperName = QuarorioExportImportHelper.GetNameWithIncrementedSufix(_media.OrgPaperName);
                            result.ImportDataTypeName = _media.OrgPaperName;
                        }

                        nameChanged = true;
                    }

                    // A renamed import gets a combined message and the Renamed flag, so the user
                    // sees both that import is possible and that the name changed.
                    if (nameChanged)
                    {
                        result.ImportMessage = string.Format(QuarorioExportImportResource.CompareDataTypeInstance_MessageCombineFormatter, QuarorioExportImportResource.CompareDataTypeInstance_ImportPossible, QuarorioExportImportResource.CompareDataTypeInstance_ImportedItemIsRenamed);
                        result.Renamed = true;
                    }
                    else
                    {
                        result.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_ImportPossible;
                    }
                }
            }

            QuarorioImportCompareResults.Add(result);
        }

        #endregion

        /// <summary>
        /// Returns true when the printer types currently assigned to the existing media are exactly
        /// the imported map keys; e.g. imported {A, B} against current {A, C} has equal counts but
        /// C is missing, so it returns false.
        /// </summary>
        private bool ComparePrinterTypesUsed(PaperTypeClass existingPaperType)
        {
            GUIControlingElement[] deviceProfiles = ExportImportSystem.WorkflowPools.PrinterTypePool.GetPrinterTypesFilteredByPaper(existingPaperType.ID);

            List<Guid> existingAssignments = new List<Guid>();

            foreach (KeyValuePair<Guid, IAdvancedPaper> item in _listOfAdvancedPaperBase)
            {
                existingAssignments.Add(item.Key);
            }

            // A null result from the pool is treated as a match.
            if (deviceProfiles != null)
            {
                // Equal counts plus every current printer type being a key of the map means the
                // two sets are equal, since the map keys are unique.
                if (deviceProfiles.Length != existingAssignments.Count)
                {
                    return false;
                }

                for (int i = 0; i < deviceProfiles.Length; i++)
                {
                    if (!_listOfAdvancedPaperBase.ContainsKey(deviceProfiles[i].id))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
