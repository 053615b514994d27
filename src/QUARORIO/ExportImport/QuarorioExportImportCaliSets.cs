/*
 * Exchanges a calibration container (cali set) between the running system and an export/import
 * container in XML form. On export, SerializationGetXml builds the resource XML from the container
 * plus helper-added gamut and prelinearization nodes. SerializationMarkResources then tags the
 * file-path nodes in that XML, and SerializeReference hands each binding to its own binding task.
 * On import, DeserializationCreateObject rebuilds the container from XML and applies ID
 * conversions and the license check; DeserializeCompareDataTypeInstance records one compare
 * result, which SaveEntityToColorProof and ActivateEntity read later. The _caliContainer field is
 * shared by every step, so it must be assigned (through the CaliContainer property or
 * DeserializationCreateObject) before any other override runs, and _pendingImports lets the
 * paper-type check count paper types that arrive in the same import.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.ExportImport.ComparerClasses;
using QUARORIO.ExportImport.ComparerClasses.Factory;
using QUARORIO.ExportImport.CommonHelpers;
using QUARORIO.ExportImport.Interfaces;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Shared.Tools.ExportImportTool;

namespace QUARORIO.ExportImport
{
    #region Export / Import

    /// <summary>
    /// Plugs cali-set handling into the base task through overrides; the base class decides when
    /// each override is called, and this class only supplies the per-step work on the shared
    /// container.
    /// </summary>
    public class QuarorioExportImportCaliSets: QuarorioBaseExportImportTask, IExportImportCaliSets
    {
        /// <summary>
        /// Null until assigned; none of the overrides check it for null, so calling any of them
        /// first throws a NullReferenceException.
        /// </summary>
        private CaliContainer _caliContainer = null;
        public CaliContainer CaliContainer
        {
            get { return _caliContainer; }
            set { _caliContainer = value; }
        }

        /// <summary>
        /// The list is stored by reference in SetPendingImportKeys, so later changes the caller
        /// makes to it are seen here; it is read only by CheckExistanceOfCaliContainerPaperTypes.
        /// </summary>
        private List<Guid> _pendingImports = new List<Guid>();

        public QuarorioExportImportCaliSets(IExportImportSystem cpSystem, QuarorioExportImportContainer exportImportContainer, IExportImportEntityTool exportImportEntityTool, IRemovedEntitiesHandler removedEntitiesHandler)
            : base(exportImportContainer, exportImportEntityTool, cpSystem, removedEntitiesHandler)
        {
            // Initialize only clears Password; all other state comes from the base constructor or
            // is set later through properties.
            Initialize();
        }

        /// <summary>
        /// Supplies the cali-set resource name to the base task, and SerializationMarkResources
        /// also passes it into its progress message.
        /// </summary>
        protected override string ResourceTypeName { get { return QuarorioExportImportResource.CaliSet; } }

        private void Initialize()
        {
            this.Password = string.Empty;
        }

        #region BaseExportImpotTask implementation

        protected override Guid SerializationDeserializationGetID()
        {
            // The same container ID serves as the key for both export and import, so on import it
            // reflects any ID conversion applied in DeserializationCreateObject.
            return _caliContainer.ID;
        }

        protected override void SerializationMarkResources()
        {
            // Progress is reported before any node is touched, so the message appears even if
            // marking then fails.
            OnJobChanged(string.Format(QuarorioExportImportResource.QuarorioExportImportProgressBar_ObjectFilesArchived, QuarorioExportImportResource.CaliSet),
                        QuarorioExportImportMessageType.Regular);
            
            // Any failure, including a NullReferenceException when the
            // CaliContainers/CaliContainer node is absent, is passed to
            // HandleSerializationMarkResourcesExcpetion instead of escaping.
            try
            {
                #region Calibration Container
                // SelectSingleNode returns only the first match, so only the first container
                // element in the resource XML gets its file nodes marked.
                XmlNode calibrationContainerNode = this._resourceXml.SelectSingleNode("CaliContainers/CaliContainer");

                //printer ICC
                XmlNode printerICC = calibrationContainerNode.SelectSingleNode("PrinterICC");
                // Each single file node is handled with two calls: AddArchivedAttribute on the
                // node itself, then AddOriginalFilePathAttribute with its absolute XPath; the
                // prelinearization nodes below follow the same pattern.
                CommonHelpers.CommonHelpers.AddArchivedAttribute(this._resourceXml, printerICC, true, ExportImportSystem.PathTranslator);
                this.AddOriginalFilePathAttribute(this._resourceXml, "CaliContainers/CaliContainer/PrinterICC");

                //prelinearization files
                XmlNode RGBPrelinearizationFile = calibrationContainerNode.SelectSingleNode("RGBPrelinearizationFile");
                CommonHelpers.CommonHelpers.AddArchivedAttribute(this._resourceXml, RGBPrelinearizationFile, true, ExportImportSystem.PathTranslator);
                this.AddOriginalFilePathAttribute(this._resourceXml, "CaliContainers/CaliContainer/RGBPrelinearizationFile");

                XmlNode OGPrelinearizationFile = calibrationContainerNode.SelectSingleNode("OGPrelinearizationFile");
                CommonHelpers.CommonHelpers.AddArchivedAttribute(this._resourceXml, OGPrelinearizationFile, true, ExportImportSystem.PathTranslator);
                this.AddOriginalFilePathAttribute(this._resourceXml, "CaliContainers/CaliContainer/OGPrelinearizationFile");

                XmlNode OGVPrelinearizationFile = calibrationContainerNode.SelectSingleNode("OGVPrelinearizationFile");
                CommonHelpers.CommonHelpers.AddArchivedAttribute(this._resourceXml, OGVPrelinearizationFile, true, ExportImportSystem.PathTranslator);
                this.AddOriginalFilePathAttribute(this._resourceXml, "CaliContainers/CaliContainer/OGVPrelinearizationFile");
            
                XmlNode WhitePrelinearizationFile = calibrationContainerNode.SelectSingleNode("WhitePrelinearizationFile");
                CommonHelpers.CommonHelpers.AddArchivedAttribute(this._resourceXml, WhitePrelinearizationFile, true, ExportImportSystem.PathTranslator);
                this.AddOriginalFilePathAttribute(this._resourceXml, "CaliContainers/CaliContainer/WhitePrelinearizationFile");
                

                //details
                foreach (XmlNode detailNode in calibrationContainerNode.SelectNodes("Details/Detail"))
                {
                    //initial
                    XmlNode InitialCalibration = detailNode.SelectSingleNode("InitialCalibration");
                    // Inside a Detail, InitialCalibration and FullGamutFile are read as single
                    // nodes, while the original and additional gamut files may repeat and are
                    // fetched with SelectNodes.
                    CommonHelpers.CommonHelpers.AddArchivedAttribute(this._resourceXml, InitialCalibration, true, ExportImportSystem.PathTranslator);

                    //FullGamutFile
                    XmlNode FullGamutFile = detailNode.SelectSingleNode("FullGamutFile");
                    CommonHelpers.CommonHelpers.AddArchivedAttribute(this._resourceXml, FullGamutFile, true, ExportImportSystem.PathTranslator);

                    //OriginalFullGamutFile
                    XmlNodeList originalFullGamutFile = detailNode.SelectNodes("OriginalFullGamutFile");

                    // The loop body runs once per matching node, so a Detail with no
                    // OriginalFullGamutFile elements adds nothing.
                    if (originalFullGamutFile != null)
                    {
                        foreach (XmlNode originalFullGamutFileNode in originalFullGamutFile)
                        {
                            CommonHelpers.CommonHelpers.AddArchivedAttribute(this._resourceXml, originalFullGamutFileNode, true, ExportImportSystem.PathTranslator);
                        }
                    }

                    XmlNodeList additionalFullGamutFile = detailNode.SelectNodes("AdditionalFullGamutFile");

                    if (additionalFullGamutFile != null)
                    {
                        foreach (XmlNode additionalFullGamutFileNode in additionalFullGamutFile)
                        {
                            CommonHelpers.CommonHelpers.AddArchivedAttribute(this._resourceXml, additionalFullGamutFileNode, true, ExportImportSystem.PathTranslator);
                        }
                    }
                }

                //add original path attributes
                this.AddOriginalFilePathAttribute(this._resourceXml,
                    "CaliContainers/CaliContainer/Details/Detail/InitialCalibration");
                // These original-path calls come after the loop and take XPaths that span every
                // Detail, so each element name gets one call covering all details rather than one
                // call per detail.
                this.AddOriginalFilePathAttribute(this._resourceXml,
                    "CaliContainers/CaliContainer/Details/Detail/FullGamutFile");
                this.AddOriginalFilePathAttribute(this._resourceXml,
                    "CaliContainers/CaliContainer/Details/Detail/OriginalFullGamutFile");
                this.AddOriginalFilePathAttribute(this._resourceXml,
                    "CaliContainers/CaliContainer/Details/Detail/AdditionalFullGamutFile");
                #endregion

            }
            catch (Exception ex)
            {
                HandleSerializationMarkResourcesExcpetion(ex);
            }
        }

        protected override void SerializationGetXml()
        {
            try
            {
                // The container's XML is loaded into a separate document so the helpers can edit
                // it before its text is copied into _resourceXml.
                string serializeCaliContainerXmlDocument = _caliContainer.GetXml();

                XmlDocument resourceXmlFormatted = new XmlDocument();
                resourceXmlFormatted.LoadXml(serializeCaliContainerXmlDocument);

                // The gamut nodes need profile access and the base data directory read from the
                // system database; SerializationMarkResources later looks for these
                // FullGamutFile-style nodes.
                CommonCaliSetHelpers.AddGamutNodes(this.ExportImportSystem.Interop.HFTools.ProfileAccess, resourceXmlFormatted, null, false, CommonHelpers.CommonHelpers.ReadBaseDataDir(this.ExportImportSystem.SystemDB.DBCommon));
                
                // Prelinearization nodes are taken from the live container, which is why
                // _caliContainer must be set before export.
                CommonCaliSetHelpers.AddPrelinearizationFiles(resourceXmlFormatted, this._caliContainer);
                
                // Reloading from OuterXml replaces the previous contents of _resourceXml entirely;
                // SerializationMarkResources finds the PrinterICC, prelinearization and gamut
                // nodes only after this step has put them there.
                this._resourceXml.LoadXml(resourceXmlFormatted.OuterXml);
            }
            catch (Exception ex)
            {
                HandleSerializationGetXmlExcpetion(ex);
            }

        }
        
        /// <summary>
        /// Each binding is exported by a fresh binding task that shares this task's system,
        /// container, tool and removed-entities handler, so their output ends up in the same export
        /// container.
        /// </summary>
        protected override void SerializeReference()
        {
            for (int i = 0; i < this._caliContainer.Bindings.Length; i++)
            {
                CaliContainer.Binding binding = this._caliContainer.Bindings[i];
                // A null entry aborts the loop with an exception, and any bindings before it have
                // already been serialized by then.
                if (binding != null)
                {
                    QuarorioExportImportCaliSetBinding exportImportCaliSetBinding = new QuarorioExportImportCaliSetBinding(this.ExportImportSystem, this.ExportImportContainer, this.ExportImportTool, _removedEntitiesHandler);
                    // Attaching the handler forwards the binding task's progress messages through
                    // this task, and detaching it after SerializeObject keeps the short-lived task
                    // from staying attached to this one.
                    exportImportCaliSetBinding.JobChanged += ExportImport_ReferenceChanged;
                    exportImportCaliSetBinding.Binding = binding;
                    // The binding task inherits ExportReferences so its own references are handled
                    // the same way as this container's.
                    exportImportCaliSetBinding.ExportReferences = this.ExportReferences;
                    exportImportCaliSetBinding.SerializeObject(false);
                    exportImportCaliSetBinding.JobChanged -= ExportImport_ReferenceChanged;
                }
                else
                {
                    throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.CantReadFile, QuarorioExportImportResource.ExportCaliSetBindingIsMissing);
                }
            }
        }
        #endregion
        
        #region Export

        /// <summary>
        /// Packs a legacy directory export: CaliContainers.xml is split into one container entry
        /// and one Media entry for each PaperType child.
        /// </summary>
        protected override void AddLegacyEntityXmlInContainer(String directoryPath)
        {

            //Load xml from file
            XmlDocument doc = new XmlDocument();
            // Load throws if CaliContainers.xml is missing from directoryPath or is not
            // well-formed.
            doc.Load(Path.Combine(directoryPath, "CaliContainers.xml"));


            XmlNodeList paperTypeNodes = doc.SelectNodes("CaliContainers/PaperType");

            foreach (XmlNode paperTypeNode in paperTypeNodes)
            {
                // The paper type nodes are detached before the root's OuterXml is taken, so the
                // container entry excludes them; the detached nodes stay usable for the loop
                // further down.
                doc.DocumentElement.RemoveChild(paperTypeNode);
            }

            // The ID comes from the first remaining child of the root, which after the removal is
            // expected to hold the container's ID element.
            XmlNode id = doc.DocumentElement.FirstChild.SelectSingleNode("ID");
            XmlNode node = doc.DocumentElement;

            // new Guid throws a FormatException if the ID text is not a valid GUID, and this
            // method does not catch it.
            Guid idValue = new Guid(id.InnerText);

            // Only the container ID is registered as a main ID; the paper types are added as plain
            // entries below.
            this.ExportImportContainer.MainIDs.Add(idValue);

            this.ExportImportContainer.Add(node.OuterXml, idValue);

            foreach (XmlNode paperTypeNode in paperTypeNodes)
            {
                id = paperTypeNode.SelectSingleNode("ID");

                // Rewraps each paper type under a Media element, so
                // <PaperType><ID>g</ID>…</PaperType> becomes <Media><ID>g</ID>…</Media> and is
                // stored under key g.
                XmlNode xnode = doc.CreateNode(XmlNodeType.Element, "Media", "");
                xnode.InnerXml = paperTypeNode.InnerXml;

                this.ExportImportContainer.Add(xnode.OuterXml, new Guid(id.InnerText));
            }
        }
        #endregion


        #region Import

        /// <summary>
        /// Activates each paper type the container supports, provided the first compare result
        /// allowed import or activation and at least one activated printer type supports that
        /// paper.
        /// </summary>
        protected override void ActivateEntity()
        {
            // Index 0 throws if no compare result exists, so DeserializeCompareDataTypeInstance
            // must have run first.
            IQuarorioImportCompareResult icr = this.QuarorioImportCompareResults[0];
            if (icr != null)
            {
                if ((icr.DoImport || icr.ActivatePossible))
                {
                    foreach (Guid paperTypeId in this._caliContainer.GetSupportedPaperTypes())
                    {
                        // The activated printer list is fetched again for every paper type, and
                        // simulated printer types are included along with standard ones.
                        Guid[] activatedPrinters = this.ExportImportSystem.WorkflowPools.PrinterPool.
                                                       GetAllActivatedPrinterTypeIDs(
                                                           PrinterTypeFilter.
                                                               ReturnSimulatedAndStandardPrinterTypes);

                        List<Guid> printersWhichSupportPaperType =
                                    this.ExportImportSystem.WorkflowPools.PrinterPaperPool.
                                        GetAllPrinterTypeIDsForPaperType(paperTypeId);
                        
                        // Because the calibration files import does not activate a paper type , activate it here.
                        // print paper is activated only if there is at least one active printer type which supports the paper.
                        if (activatedPrinters != null && activatedPrinters.Length > 0
                            && printersWhichSupportPaperType.Intersect(activatedPrinters).Count() > 0)
                        {
                            // Example: activated printers {A, B} and supporting printers {B, C}
                            // intersect in {B}, so the count is 1 and the paper is activated; with
                            // activated printers {A} nothing happens.
                            this.ExportImportSystem.EntityUpdate.Activation.Activate<PaperTypeClass>(paperTypeId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the pending list rather than merging into it, so only the keys from the latest
        /// call count as pending.
        /// </summary>
        public void SetPendingImportKeys(List<Guid> keys)
        {
            this._pendingImports = keys;
        }
        
        
        /// <summary>
        /// The order matters: archived files are restored first, then archive-related attributes
        /// are cleared from that XML, and only the cleaned text is passed to SetXml.
        /// </summary>
        protected override void DeserializationCreateObject()
        {
            this._caliContainer = new CaliContainer();
            string restoredXml;
            // When restoring yields no XML, _resourceXml is left as it was and the clearing step
            // works on the original text.
            this.RestoreArchivedFiles(this._resourceXml.InnerXml, out restoredXml);

            if(!String.IsNullOrEmpty(restoredXml))
            {
                // Writing the restored XML back first is what makes
                // ClearArchivedAndRelatedAttributes operate on the restored paths.
                this._resourceXml.InnerXml = restoredXml;
            }

            string escapedKeywords;
            this.ClearArchivedAndRelatedAttributes(this._resourceXml.InnerXml, out escapedKeywords);

            // A false result from SetXml is turned into an ImportCaliSetInvalidXmlFile exception,
            // so no half-filled container continues through the import.
            if (!this._caliContainer.SetXml(escapedKeywords))
            {
                throw (new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ImportCaliSetInvalidXmlFile,
                                                String.Format(QuarorioExportImportResource.QuarorioExportImport_InvalidXmlFile, QuarorioExportImportResource.CaliSet)));
            }

            // If several conversions match, only the first target ID is used; the same rule
            // applies to each detail below.
            var conversions = this.ExportImportSystem.EntityConversionPool.GetConversionsForSourceId(this._caliContainer.ID);
            if (conversions.Count > 0)
            {
                this._caliContainer.ID = conversions[0].TargetId;
            }


            // A converted detail is removed under its old ID and added back under the new one, and
            // its parent link is cleared first so AddDetail attaches it to this container.
            foreach (var detail in this._caliContainer.Details)
            {
                var dConversions = this.ExportImportSystem.EntityConversionPool.GetConversionsForSourceId(detail.ID);
                if (dConversions.Count > 0)
                {
                    detail.ID = dConversions[0].TargetId;
                    this._caliContainer.RemoveDetail(dConversions[0].SourceId);
                    detail.ParentCaliContainer = null;
                    this._caliContainer.AddDetail(detail);
                }
            }

            //avoid importing custom or imposed caliconatiners if NOT licensed
            if (!this._caliContainer.IsQUARORIOCaliContainer && 
                !this.ExportImportSystem.ProductInfo.IsLicenseAvailable(
                    Licenses.ImposedColorManagedColorSeparation))
            {
                // Thrown only when both conditions hold: the container is not a Quarorio one and
                // the license is missing; a Quarorio container passes without the license.
                throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ImportProhibited,
                    QuarorioExportImportResource.QuarorioExportImportWorkflowJob_ImportCall_CaliContainer_NoCustomAllowed);
            }

            // Get the QUARORIO calibration sets
            if (_caliContainer.Creator == QuarorioExportImportConstants.QuarorioCreator)
            {
                // Quarorio-created containers are forced to Activated on import, which fits
                // SaveEntityToColorProof activating them without consulting the compare result.
                if (_caliContainer.ActivationStatus != ActivationStatus.Activated)
                {
                    _caliContainer.ActivationStatus = ActivationStatus.Activated;
                }
            }
        }


        /// <summary>
        /// Imports each binding referenced by the container through its own binding task, marked as
        /// a reference import and given the same CP523Version flag.
        /// </summary>
        protected override void DeserializeReference()
        {
            for (int i = 0; i < this._caliContainer.Bindings.Length; i++)
            {
                Guid bindingId = this._caliContainer.Bindings[i].ID;

                // A binding is imported only if the container holds an entry with a value for it
                // that is not yet Imported, so a binding shared with another container is handled
                // once.
                if (this.ExportImportContainer[bindingId] != null && this.ExportImportContainer[bindingId].Value != null && !this.ExportImportContainer[bindingId].Imported)
                {
                    QuarorioExportImportCaliSetBinding exportImportCaliSetBinding =
                        new QuarorioExportImportCaliSetBinding(this.ExportImportSystem, this.ExportImportContainer, this.ExportImportTool, _removedEntitiesHandler)
                        {
                            CP523Version = this.CP523Version
                        };

                    exportImportCaliSetBinding.JobChanged += ExportImport_ReferenceChanged;
                    // ImportAsReference is set before DeserializeObject so the binding task sees
                    // it from the start.
                    exportImportCaliSetBinding.ImportAsReference = true;
                    exportImportCaliSetBinding.DeserializeObject(bindingId);
                    exportImportCaliSetBinding.JobChanged -= ExportImport_ReferenceChanged;
                }
            }
        }

        protected override void SaveEntityToColorProof()
        {
            try
            {
                // Quarorio-created containers are activated directly, without looking at the
                // compare result.
                if (this._caliContainer.Creator == QuarorioExportImportConstants.QuarorioCreator)
                {
                    this.ExportImportSystem.EntityUpdate.Activation.Activate(this._caliContainer);
                }
                else
                {
                    // Containers from other creators are stored only when the user chose import or
                    // activation, or when this task runs as a reference import.
                    IQuarorioImportCompareResult icr = this.QuarorioImportCompareResults[0];
                    if (icr.DoImport || icr.DoActivate || ImportAsReference)
                    {
                        // The initial calibration is updated from the container node in
                        // _resourceXml, using the same profile access and base data directory as
                        // on export.
                        CommonCaliSetHelpers.UpdateInitialCalibration(
                            this.ExportImportSystem.Interop.HFTools.ProfileAccess,
                            this._resourceXml.SelectSingleNode("CaliContainers/CaliContainer"), null, false, CommonHelpers.CommonHelpers.ReadBaseDataDir(this.ExportImportSystem.SystemDB.DBCommon));

                        this.ExportImportSystem.WorkflowPools.CaliContainers.Set(this._caliContainer);
                        // Default printer calibrations are created only after the container is
                        // stored with Set.
                        this.ExportImportSystem.WorkflowPools.PrinterPool.CreateDefaultPrinterCali(this._caliContainer);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so a failed save does not stop the import
                // of other entities.
                global::BasicTools.Logging.Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Builds exactly one compare result for the container, starting with ImportPossible true,
        /// and appends it to QuarorioImportCompareResults whatever branch is taken.
        /// </summary>
        protected override void DeserializeCompareDataTypeInstance()
        {
            IQuarorioImportCompareResult imcr = new QuarorioImportCompareResult();
            imcr.DataTypeID = this._caliContainer.ID;
            imcr.ImportDataType = ImportDataType.CaliContainer;
            imcr.ImportDataTypeName = this._caliContainer.Name;
            imcr.ImportPossible = true;
            IQuarorioTypeComparer<CaliContainer> tc = null;

            List<KeyValuePair<string, string>> dataTypeDifferences = null;

            // Create a comparer
            if (CP523Version)
            {
                // The comparer version follows CP523Version; the same flag is passed to binding
                // tasks in DeserializeReference.
                tc = ComparerFactory.Instance.CreateCaliContainerVersion523Comparer();
            }
            else
            {
                tc = ComparerFactory.Instance.CreateCaliContainerVersion522Comparer();
            }

            // Check if calibration set is compatible with current system, if not update
            IQuarorioResult checkAndUpdateResult = _removedEntitiesHandler.CheckAndUpdateCalibrationSet(_caliContainer);

            // If the removed-entities check reports an error, the else branch at the end disables
            // every import option and names the container in a warning.
            if (!checkAndUpdateResult.IsError)
            {
                // Check if comptaible printer is on system 
                var activatedPrinters = this.ExportImportSystem.WorkflowPools.PrinterPool.GetAllActivatedPrinterTypeIDs(PrinterTypeFilter.ReturnSimulatedAndStandardPrinterTypes);

                // When the printer list is null, neither branch below runs and the result keeps
                // its defaults, with ImportPossible true and no message.
                if (activatedPrinters != null)
                {
                    // Import is considered only if at least one activated printer type, simulated
                    // ones included, appears in the container.
                    if (activatedPrinters.Any(printerType => _caliContainer.ContainsPrinterType(printerType)))
                    {
                        // Nested messages from the compatibility check are reported only on this
                        // path, where a compatible printer exists.
                        foreach (var message in checkAndUpdateResult.NestedResults)
                        {
                            OnJobChanged(message.UserMessage, QuarorioExportImportMessageType.Regular);
                        }

                        // Search for a cali container
                        CaliContainer compareCaliContainer = this.ExportImportSystem.WorkflowPools.CaliContainers.Get(this._caliContainer.ID);

                        // If a container with the same id exists
                        if (compareCaliContainer != null)
                        {
                            // A Quarorio-created container that already exists under this ID is
                            // never imported or overwritten; activation is offered only when the
                            // existing copy is not activated.
                            if (_caliContainer.Creator == QuarorioExportImportConstants.QuarorioCreator)
                            {
                                if (compareCaliContainer.ActivationStatus == ActivationStatus.Activated)
                                {
                                    imcr.ImportPossible = false;
                                    imcr.OverwritePossible = false;
                                    imcr.ImportMessage = CreateIdenticalReadOnlyItemMessage();
                                }
                                else
                                {
                                    imcr.ImportPossible = false;
                                    imcr.OverwritePossible = false;
                                    imcr.ActivatePossible = true;
                                    imcr.ImportMessage = CreateIdenticalDeactivatedItemMessage();
                                }
                            }
                            else
                            {
                                // When the incoming name is already used by some container and
                                // differs from the existing container's name, the incoming
                                // container takes the existing name before comparing.
                                if (CaliWithCaliNameAlreadyExist(_caliContainer.Name) && _caliContainer.Name != compareCaliContainer.Name)
                                {
                                    _caliContainer.Name = compareCaliContainer.Name;
                                }
                                // A result of 0 means identical; dataTypeDifferences is copied
                                // into the result in both the identical and the non-identical
                                // case.
                                int compareResult = tc.CompareTo(_caliContainer, compareCaliContainer, out dataTypeDifferences);

                                imcr.DataTypeDifferences = dataTypeDifferences;

                                if (compareResult == 0)
                                {
                                    // Identical and already active leaves nothing to do; identical
                                    // but inactive can only be activated, and even that is blocked
                                    // when none of its paper types exists or is pending.
                                    if (compareCaliContainer.ActivationStatus == ActivationStatus.Activated)
                                    {
                                        imcr.ImportPossible = false;
                                        imcr.OverwritePossible = false;
                                        imcr.ActivatePossible = false;
                                        imcr.ImportMessage = CreateIdenticalItemMessage();
                                    }
                                    else if (!this.CheckExistanceOfCaliContainerPaperTypes())
                                    {
                                        imcr.ImportPossible = false;
                                        imcr.OverwritePossible = false;
                                        imcr.ImportMessage = string.Format(
                                            QuarorioExportImportResource.
                                                CompareDataTypeInstance_MessageCombineFormatter,
                                            QuarorioExportImportResource.
                                                CompareDataTypeInstance_DirectImportNotPossible,
                                            QuarorioExportImportResource.
                                                ImportPaperTypeIsMissing);
                                    }
                                    else
                                    {
                                        imcr.ImportPossible = false;
                                        imcr.OverwritePossible = false;
                                        imcr.ActivatePossible = true;
                                        imcr.ImportMessage = CreateIdenticalDeactivatedItemMessage();
                                    }
                                }
                                else
                                {
                                    // A changed container may not overwrite one that workflows
                                    // use; their names are joined with "; ", so workflows W1 and
                                    // W2 give "W1; W2; " in the warning.
                                    IList<string> workflows = this.ExportImportSystem.WorkflowPool.InUseCaliContainer(this._caliContainer.ID);

                                    if (workflows != null && workflows.Count > 0)
                                    {
                                        imcr.ImportPossible = false;
                                        imcr.OverwritePossible = false;
                                        imcr.ImportMessage = QuarorioExportImportResource.
                                                                CompareDataTypeInstance_OverwriteNotPossible;

                                        StringBuilder sb = new StringBuilder();

                                        foreach (string workflow in workflows)
                                        {
                                            sb.Append(workflow);
                                            sb.Append("; ");
                                        }

                                        string message = string.Format(QuarorioExportImportResource.
                                                            QuarorioExportImport_WarningCalibrationIsUsedByWorkflows, sb);

                                        OnJobChanged(message, QuarorioExportImportMessageType.Regular);

                                    }
                                    else if (!this.CheckExistanceOfCaliContainerPaperTypes())
                                    {
                                        imcr.ImportPossible = false;
                                        imcr.OverwritePossible = false;
                                        imcr.ImportMessage = string.Format(
                                            QuarorioExportImportResource.
                                                CompareDataTypeInstance_MessageCombineFormatter,
                                            QuarorioExportImportResource.
                                                CompareDataTypeInstance_DirectImportNotPossible,
                                            QuarorioExportImportResource.
                                                ImportPaperTypeIsMissing);
                                    }
                                    else
                                    {
                                        // Overwriting is allowed only when no workflow uses the
                                        // container and at least one of its paper types exists or
                                        // is pending.
                                        imcr.ImportPossible = true;
                                        imcr.OverwritePossible = true;
                                        imcr.ImportMessage = QuarorioExportImportResource.
                                                                CompareDataTypeInstance_OverwritePossible;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Because cali container have a new id. We compare them with all cali containers.
                            List<CaliContainer> caliContainers = this.ExportImportSystem.WorkflowPools.CaliContainers.Get();
                            // No container has this ID, so every stored container is compared; the
                            // first identical one decides the result and the loop stops.
                            bool identical = false;

                            foreach (CaliContainer caliContainer in caliContainers)
                            {
                                int compareResult = tc.CompareTo(_caliContainer, caliContainer, out dataTypeDifferences);

                                // Cali containers are identical
                                if (compareResult == 0)
                                {
                                    if (caliContainer.ActivationStatus == ActivationStatus.Activated)
                                    {
                                        imcr.ImportPossible = false;
                                        imcr.OverwritePossible = false;
                                        imcr.ActivatePossible = false;
                                        imcr.ImportMessage = CreateIdenticalItemMessage();
                                    }
                                    else if (!this.CheckExistanceOfCaliContainerPaperTypes())
                                    {
                                        imcr.ImportPossible = false;
                                        imcr.OverwritePossible = false;
                                        imcr.ImportMessage = string.Format(
                                            QuarorioExportImportResource.
                                                CompareDataTypeInstance_MessageCombineFormatter,
                                            QuarorioExportImportResource.
                                                CompareDataTypeInstance_DirectImportNotPossible,
                                            QuarorioExportImportResource.
                                                ImportPaperTypeIsMissing);
                                    }
                                    else
                                    {
                                        imcr.ImportPossible = false;
                                        imcr.OverwritePossible = false;
                                        imcr.ActivatePossible = true;
                                        imcr.ImportMessage = CreateIdenticalDeactivatedItemMessage();
                                    }
                                    identical = true;
                                    break;
                                }
                                else
                                {
                                    // Differences from a non-identical comparison are cleared, so
                                    // after the loop they are non-null only when an identical
                                    // container was found.
                                    dataTypeDifferences = null;
                                }

                            }
                            imcr.DataTypeDifferences = dataTypeDifferences;

                            if (!identical)
                            {
                                // A missing paper type blocks the import unless this task is
                                // importing a reference, in which case the rename step still runs.
                                if (!this.CheckExistanceOfCaliContainerPaperTypes() && !ImportAsReference)
                                {
                                    imcr.ImportPossible = false;
                                    imcr.OverwritePossible = false;
                                    imcr.ImportMessage = string.Format(
                                        QuarorioExportImportResource.CompareDataTypeInstance_MessageCombineFormatter,
                                        QuarorioExportImportResource.
                                            CompareDataTypeInstance_DirectImportNotPossible,
                                        QuarorioExportImportResource.
                                            ImportPaperTypeIsMissing);
                                }
                                else
                                {
                                    bool caliContainerNameConflict = false;
                                    bool firstConflict = true;
                                    // The loop stops only when the name is free: the first clash
                                    // appends the imported suffix, and each later clash passes the
                                    // current name through GetNameWithIncrementedSufix.
                                    while (CaliWithCaliNameAlreadyExist(_caliContainer.Name))
                                    {
                                        if (firstConflict)
                                        {
                                            _caliContainer.Name += QuarorioExportImportResource.CompareDataTypeInstance_NameSuffix_Imported;
                                            // ImportDataTypeName is updated on every rename, so
                                            // the result shows the final name that will be stored.
                                            imcr.ImportDataTypeName = _caliContainer.Name;
                                            firstConflict = false;
                                        }
                                        else
                                        {
                                            _caliContainer.Name = QuarorioExportImportHelper.GetNameWithIncrementedSufix(_caliContainer.Name);
                                            imcr.ImportDataTypeName = _caliContainer.Name;
                                        }

                                        caliContainerNameConflict = true;
                                    }

                                    if (caliContainerNameConflict)
                                    {
                                        // A renamed import is allowed as a new entity and never as
                                        // an overwrite, and Renamed is set on the result.
                                        imcr.ImportPossible = true;
                                        imcr.OverwritePossible = false;
                                        imcr.Renamed = true;
                                        imcr.ImportMessage =
                                            string.Format(
                                                QuarorioExportImportResource.
                                                    CompareDataTypeInstance_MessageCombineFormatter,
                                                QuarorioExportImportResource.
                                                    CompareDataTypeInstance_ImportPossible,
                                                QuarorioExportImportResource.
                                                    CompareDataTypeInstance_ImportedItemIsRenamed);
                                    }
                                    else
                                    {
                                        // Without a name clash, only ImportPossible and the
                                        // message are set; OverwritePossible keeps the default of
                                        // the new result.
                                        imcr.ImportPossible = true;
                                        imcr.ImportMessage = QuarorioExportImportResource.
                                            CompareDataTypeInstance_ImportPossible;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // No activated printer type fits the container, so every option is turned
                        // off, including DoImport.
                        imcr.DoImport = false;
                        imcr.ImportPossible = false;
                        imcr.OverwritePossible = false;
                        imcr.ActivatePossible = false;
                        imcr.ImportDataTypeName = this._caliContainer.Name;
                        imcr.ImportMessage = QuarorioExportImportResource.ImportMessage_ImportNotPossible_CompatiblePrinterDoesNotExistOnSystem;
                    }
                }
            }
            else 
            {
                // Same outcome as a missing printer, but the message names the container, whose
                // Name may already have been updated by the check.
                imcr.DoImport = false;
                imcr.ImportPossible = false;
                imcr.OverwritePossible = false;
                imcr.ActivatePossible = false;
                imcr.ImportDataTypeName = this._caliContainer.Name;
                imcr.ImportMessage = string.Format(
                    QuarorioExportImportResource.CalibrationSetImport_ImportNotPossible_RestoreAndImportDialogWarningMessage,
                    _caliContainer.Name);
            }


            // Exactly one result is added per call, which is what ActivateEntity and
            // SaveEntityToColorProof later read at index 0.
            this.QuarorioImportCompareResults.Add(imcr);
        }
        #endregion

        /// <summary>
        /// Returns true as soon as any binding's paper type is either pending in this import or
        /// already known to the paper pool; a container with no bindings returns false.
        /// </summary>
        private bool CheckExistanceOfCaliContainerPaperTypes()
        {

            foreach (CaliContainer.Binding binding in this._caliContainer.Bindings)
            {
                Guid paperTypeId = binding.PaperType;

                // Example: bindings with paper types P1 and P2, where P1 is unknown and P2 is
                // pending, give true on the second binding; if neither is found the result is
                // false.
                if (this._pendingImports.Contains(paperTypeId))
                {
                    return true;
                }
                else
                {
                    if (this.ExportImportSystem.WorkflowPools.PaperPool.GetPaperType(paperTypeId) != null)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private bool CaliWithCaliNameAlreadyExist(string caliContainerName)
        {
            // Name matching uses string.Equals, which is ordinal and case-sensitive, so "Set" and
            // "set" do not clash; every stored container is fetched on each call, including each
            // pass of the rename loop.
            return ExportImportSystem.WorkflowPools.CaliContainers.Get().Any(x => x.Name.Equals(caliContainerName));
        }
    }
    #endregion
}
