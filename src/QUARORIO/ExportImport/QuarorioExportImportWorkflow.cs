/*
 * Moves a workflow definition, and the entities it depends on, between systems as XML. On export,
 * SerializationSetCurrentEntity picks the workflow from Workflows and SerializationGetXml turns it
 * into _resourceXml with output type data appended. SerializationMarkResources then tags every
 * file-path node whose file must travel along, and SerializeReference writes referenced
 * user-defined entities through child export tasks. On import, DeserializationCreateObject
 * restores paths in _resourceXml and rebuilds the IWorkflow, and DeserializeReference creates
 * child import tasks kept in RelatedExportImportTasks. DeserializeCompareDataTypeInstance decides
 * import or overwrite, and SaveEntityToColorProof and ActivateEntity store and activate
 * everything, all sharing _workflow and _resourceXml.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using BasicTools.Logging;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.Standard;
using QUARORIO.CP.Workflow;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.ExportImport;
using static QUARORIO.CPTypes.ExportImport.QuarorioExportImportConstantsEnums;
using QUARORIO.CPTypes.Interfaces.ConversionRules;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.Interfaces.RemoteProofing;
using QUARORIO.CPTypes.Label;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.Properties;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.ExportImport.CommonHelpers;
using QUARORIO.ExportImport.ComparerClasses;
using QUARORIO.ExportImport.ComparerClasses.Factory;
using QUARORIO.ExportImport.Interfaces;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Nesting;
using QUARORIO.Shared.Tools.ExportImportTool;
using QUARORIO.Tools.XML;
using QUARORIO.Types;

namespace QUARORIO.ExportImport
{
    #region Exprot Import Workflow Job Data Model

    /// <summary>
    /// Represents the data which will be ex/imported for the workflow.
    /// The full data structure is defined in the ExportImportDataModel.doc file.
    /// </summary>
    public class QuarorioExportImportWorkflow : QuarorioCpBaseExportImportTask, IExportImportWorkflow
    {
        /// <summary>
        /// Workflows handled by this task. The setter keeps NumberOfEntitiesForExport equal to the
        /// list count on export. DeserializationCreateObject appends each deserialized workflow,
        /// and SaveEntityToColorProof later finds them here by ID.
        /// </summary>
        List<IWorkflow> _workflows = new List<IWorkflow>();
        /// <summary>
        /// Current workflow. On export it is set from _workflows by SerializationSetCurrentEntity;
        /// on import it is replaced by the deserialized object. Most methods below read it without
        /// a null check, so it must be set before they run.
        /// </summary>
        IWorkflow _workflow;
        /// <summary>
        /// IDs of papers, calibration containers, standard details and spot color details that
        /// exist locally but are not activated. They are filled per printer by
        /// CheckActivationStatusForUsedEntities, without a duplicate check, and ActivateEntity
        /// consumes them in this order.
        /// </summary>
        List<Guid> _papersToActivate = new List<Guid>();
        List<Guid> _calibrationsToActivate = new List<Guid>();
        List<Guid> _standardDetailsToActivate = new List<Guid>();
        List<Guid> _spotColorDetailsToActivate = new List<Guid>();     
        
        /// <summary>
        /// Maps a spot set item name to the ID of the restricted spot color copy exported for it;
        /// the first ID recorded for a name is kept. AddUserDefinedSpotColors writes the map into
        /// the XML as UserDefinedSpotSets, and CheckSpotColorSets reads it back on import.
        /// </summary>
        Dictionary<string, Guid> _userDefinedSpotSets;

        #region ExportImport included workflows
        /// <summary>
        /// Gets or sets the workflows.
        /// </summary>
        public List<IWorkflow> Workflows
        {
            get
            {
                return _workflows;
            }
            set
            {
                _workflows = value;
                // A null list is stored but leaves NumberOfEntitiesForExport at its previous
                // value.
                if (_workflows != null)
                {
                    NumberOfEntitiesForExport = _workflows.Count;
                }
            }
        }
        /// <summary>
        /// Gets or sets the workflow.
        /// </summary>
        /// <value>The workflow.</value>
        public IWorkflow Workflow
        {
            get
            {
                return _workflow;
            }
            set
            {
                _workflow = value;
            }
        }
        #endregion
        /// <summary>
        /// Returns the resource type name.
        /// </summary>
        protected override string ResourceTypeName
        {
            get
            {
                return QuarorioExportImportResource.Workflow;
            }
        }

        /// <summary>
        /// Hotfolder the import is done for. CheckRelatedHfId falls back to it when the imported
        /// workflow's own hotfolder does not exist on this system.
        /// </summary>
        Guid _relatedHotfolderIDForImport;
        public Guid RelatedHotfolderIDForImport
        {
            get { return _relatedHotfolderIDForImport; }
            set { _relatedHotfolderIDForImport = value; }
        }
        /// <summary>
        /// IDs of imported workflows for which CheckPrintersOnImportSystem found no installed or
        /// family-compatible printer type. The import does not fail for them;
        /// DeserializeCompareDataTypeInstance marks each one as neither importable nor
        /// overwritable.
        /// </summary>
        List<Guid> _workflowsWithoutCompatiblePrinter = null;

        /// <summary>
        /// Set by ProcessRelatedTasks from every standard task it meets, so it holds the value of
        /// the last standard task processed. When true, SaveEntityToColorProof still stores the
        /// workflow but skips connecting it, setting its Warn state and activating its hotfolder.
        /// </summary>
        private bool _containsObsoleteOpenColorStandard;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="QuarorioExportImportWorkflow"/> class.
        /// </summary>
        public QuarorioExportImportWorkflow(ICPExportImportSystem cpSystem, QuarorioExportImportContainer exportImportContainer, IExportImportEntityTool exportImportEntityTool, IRemovedEntitiesHandler removedEntitiesHandler)
            : base(exportImportContainer, exportImportEntityTool, cpSystem, removedEntitiesHandler)
        {
            InitData();
        }

        /// <summary>
        /// Gives the instance an empty password, an empty spot set map, a fresh capability checker
        /// used by CheckImportCapabilties and an empty list of incompatible workflows. It is called
        /// only from the constructor, so these collections accumulate over every workflow this
        /// instance handles.
        /// </summary>
        private void InitData()
        {
            Password = string.Empty;
            _userDefinedSpotSets = new Dictionary<string, Guid>();
            _impexCapabilities = new ExportImportCapabilities();
            _workflowsWithoutCompatiblePrinter = new List<Guid>();
        }

        /// <summary>
        /// Needs _workflow to be set; with a null current workflow this throws.
        /// </summary>
        protected override Guid SerializationDeserializationGetID()
        {
            return _workflow.ID;
        }

        /// <summary>
        /// Picks the workflow at _currentEntityIndex as the current entity; with a null or empty
        /// list, _workflow keeps its previous value. The index must be below the list count, or the
        /// list indexer throws.
        /// </summary>
        protected override void SerializationSetCurrentEntity()
        {
            if (_workflows != null && _workflows.Count > 0)
            {
                _workflow = _workflows[_currentEntityIndex];
            }
        }

        /// <summary>
        /// Works on the XML produced by SerializationGetXml and tags nodes that hold file paths.
        /// The archived attribute says whether the referenced file is packed into the export, and
        /// the original-path attribute records the source path so UpdateArchivedFilePahts and
        /// UpdateSpotColorPaths can restore it on import. Any exception stops the marking at that
        /// point, including the XmlException from ResolveProfileType, and is passed to
        /// HandleSerializationMarkResourcesExcpetion.
        /// </summary>
        protected override void SerializationMarkResources()
        {
            try
            {
                //filter profile
                AddArchivedAttribute(_resourceXml, "/WorkflowDef/FilterTemplate/ICCProfileFilters/ICCProfileFilter/ICCProfileFile", true, QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource.None);
                AddOriginalFilePathAttribute(_resourceXml, "/WorkflowDef/FilterTemplate/ICCProfileFilters/ICCProfileFilter/ICCProfileFile");
                 
                //color management CTPreprocessSet
                XmlNode node = null;
                // Each image color space of the CT preprocess set is handled only when the
                // workflow object marks it in use. TypeOfProfile chooses which input profile is
                // marked, and the output ICC profile is always archived. A space in use whose
                // TypeOfProfile node is missing or empty makes ResolveProfileType throw.
                if (_workflow.ColorManagementSettings.CTPreprocessSet.CMYK.InUse)
                {
                    node = _resourceXml.SelectSingleNode("/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/CMYK/ConvertImage/TypeOfProfile");
                    ResolveProfileType(node, "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/CMYK/ConvertImage/InputProfileICC", "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/CMYK/ConvertImage/InputProfileMX");
                    AddArchivedAttribute(_resourceXml, "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/CMYK/ConvertImage/OutputProfileICC", true, QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource.None);
                    AddOriginalFilePathAttribute(_resourceXml, "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/CMYK/ConvertImage/OutputProfileICC");
                }

                if (_workflow.ColorManagementSettings.CTPreprocessSet.RGB.InUse)
                {
                    node = _resourceXml.SelectSingleNode("/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/RGB/ConvertImage/TypeOfProfile");
                    ResolveProfileType(node, "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/RGB/ConvertImage/InputProfileICC", "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/RGB/ConvertImage/InputProfileMX");
                    AddArchivedAttribute(_resourceXml, "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/RGB/ConvertImage/OutputProfileICC", true, QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource.None);
                    AddOriginalFilePathAttribute(_resourceXml, "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/RGB/ConvertImage/OutputProfileICC");
                }

                if (_workflow.ColorManagementSettings.CTPreprocessSet.LAB.InUse)
                {
                    node = _resourceXml.SelectSingleNode("/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/LAB/ConvertImage/TypeOfProfile");
                    ResolveProfileType(node, "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/LAB/ConvertImage/InputProfileICC", "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/LAB/ConvertImage/InputProfileMX");
                    AddArchivedAttribute(_resourceXml, "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/LAB/ConvertImage/OutputProfileICC", true, QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource.None);
                    AddOriginalFilePathAttribute(_resourceXml, "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/LAB/ConvertImage/OutputProfileICC");
                }

                if (_workflow.ColorManagementSettings.CTPreprocessSet.Gray.InUse)
                {
                    node = _resourceXml.SelectSingleNode("/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/Gray/ConvertImage/TypeOfProfile");
                    ResolveProfileType(node, "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/Gray/ConvertImage/InputProfileICC", "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/Gray/ConvertImage/InputProfileMX");
                    AddArchivedAttribute(_resourceXml, "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/Gray/ConvertImage/OutputProfileICC", true, QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource.None);
                    AddOriginalFilePathAttribute(_resourceXml, "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/Gray/ConvertImage/OutputProfileICC");
                }

                if (_workflow.ColorManagementSettings.CTPreprocessSet.Multi.InUse)
                {
                    node = _resourceXml.SelectSingleNode("/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/Multi/ConvertImage/TypeOfProfile");
                    ResolveProfileType(node, "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/Multi/ConvertImage/InputProfileICC", "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/Multi/ConvertImage/InputProfileMX");
                    AddArchivedAttribute(_resourceXml, "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/Multi/ConvertImage/OutputProfileICC", true, QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource.None);
                    AddOriginalFilePathAttribute(_resourceXml, "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/Multi/ConvertImage/OutputProfileICC");
                }

                // The print condition ICC file is marked whether or not any color space is in use.
                AddArchivedAttribute(_resourceXml, "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/PrintConditionICCFileName", true, QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource.None);
                AddOriginalFilePathAttribute(_resourceXml, "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/PrintConditionICCFileName");

                //color management LWPreprocessSet
                if (_workflow.ColorManagementSettings.LWPreprocessSet.CMYK.InUse)
                {
                    // Same handling as the CT set, applied to the LW preprocess set. Each block
                    // runs only when its space is in use in the workflow object, not in the XML.
                    node = _resourceXml.SelectSingleNode("/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/CMYK/ConvertImage/TypeOfProfile");
                    ResolveProfileType(node, "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/CMYK/ConvertImage/InputProfileICC", "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/CMYK/ConvertImage/InputProfileMX");
                    AddArchivedAttribute(_resourceXml, "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/CMYK/ConvertImage/OutputProfileICC", true, QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource.None);
                    AddOriginalFilePathAttribute(_resourceXml, "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/CMYK/ConvertImage/OutputProfileICC");
                }
                if (_workflow.ColorManagementSettings.LWPreprocessSet.RGB.InUse)
                {
                    node = _resourceXml.SelectSingleNode("/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/RGB/ConvertImage/TypeOfProfile");
                    ResolveProfileType(node, "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/RGB/ConvertImage/InputProfileICC", "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/RGB/ConvertImage/InputProfileMX");
                    AddArchivedAttribute(_resourceXml, "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/RGB/ConvertImage/OutputProfileICC", true, QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource.None);
                    AddOriginalFilePathAttribute(_resourceXml, "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/RGB/ConvertImage/OutputProfileICC");
                }
                if (_workflow.ColorManagementSettings.LWPreprocessSet.LAB.InUse)
                {
                    node = _resourceXml.SelectSingleNode("/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/LAB/ConvertImage/TypeOfProfile");
                    ResolveProfileType(node, "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/LAB/ConvertImage/InputProfileICC", "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/LAB/ConvertImage/InputProfileMX");
                    AddArchivedAttribute(_resourceXml, "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/LAB/ConvertImage/OutputProfileICC", true, QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource.None);
                    AddOriginalFilePathAttribute(_resourceXml, "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/LAB/ConvertImage/OutputProfileICC");
                }
                if (_workflow.ColorManagementSettings.LWPreprocessSet.Gray.InUse)
                {
                    node = _resourceXml.SelectSingleNode("/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/Gray/ConvertImage/TypeOfProfile");
                    ResolveProfileType(node, "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/Gray/ConvertImage/InputProfileICC", "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/Gray/ConvertImage/InputProfileMX");
                    AddArchivedAttribute(_resourceXml, "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/Gray/ConvertImage/OutputProfileICC", true, QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource.None);
                    AddOriginalFilePathAttribute(_resourceXml, "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/Gray/ConvertImage/OutputProfileICC");
                }
                if (_workflow.ColorManagementSettings.LWPreprocessSet.Multi.InUse)
                {
                    node = _resourceXml.SelectSingleNode("/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/Multi/ConvertImage/TypeOfProfile");
                    ResolveProfileType(node, "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/Multi/ConvertImage/InputProfileICC", "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/Multi/ConvertImage/InputProfileMX");
                    AddArchivedAttribute(_resourceXml, "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/Multi/ConvertImage/OutputProfileICC", true, QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource.None);
                    AddOriginalFilePathAttribute(_resourceXml, "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/Multi/ConvertImage/OutputProfileICC");
                }
                AddArchivedAttribute(_resourceXml, "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/PrintConditionICCFileName", true, QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource.None);
                AddOriginalFilePathAttribute(_resourceXml, "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/PrintConditionICCFileName");             
                
                //ProofStandard
                var printerStandard = SystemPools.StdPool.GetStandardByName(_workflow.ColorManagementSettings.ColorProcess.StandardName);

                // Becomes true as soon as one printer's related color process has an empty
                // StandardDetailID. The flag is the archive value passed for the workflow's own
                // color process profiles below, and original paths are added only when it is true.
                // UpdateArchivedFilePahts recomputes the same flag from the XML on import.
                bool printersContainPredefinedRelatedColorProcess = false;
                foreach (var prop in _workflow.WFPrinterSettings.Values)
                {
                    if (prop.RelatedColorProcess.StandardDetailID == Guid.Empty)
                    {
                        printersContainPredefinedRelatedColorProcess = true;
                        break;
                    }
                }

                // Only the profile nodes of the selected profile type are marked; any other
                // profile type marks none.
                switch (_workflow.ColorManagementSettings.ColorProcess.TypeOfProfile)
                {
                    case ProfileType.MxProfile:
                        AddArchivedAttribute(_resourceXml, "/WorkflowDef/ColorManagement/ColorProcessStandard/MX/Contone", printersContainPredefinedRelatedColorProcess, QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource.None);
                        AddArchivedAttribute(_resourceXml, "/WorkflowDef/ColorManagement/ColorProcessStandard/MX/DotProof", printersContainPredefinedRelatedColorProcess, QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource.None);
                        AddArchivedAttribute(_resourceXml, "/WorkflowDef/ColorManagement/ColorProcessStandard/MX/ICCCharacterization", printersContainPredefinedRelatedColorProcess, QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource.None);

                        if (printersContainPredefinedRelatedColorProcess)
                        {
                            AddOriginalFilePathAttribute(_resourceXml, "/WorkflowDef/ColorManagement/ColorProcessStandard/MX/Contone");
                            AddOriginalFilePathAttribute(_resourceXml, "/WorkflowDef/ColorManagement/ColorProcessStandard/MX/DotProof");
                            AddOriginalFilePathAttribute(_resourceXml, "/WorkflowDef/ColorManagement/ColorProcessStandard/MX/ICCCharacterization");
                        }
                        break;
                    case ProfileType.ICCProfile:
                        AddArchivedAttribute(_resourceXml, "/WorkflowDef/ColorManagement/ColorProcessStandard/ICC/Input", printersContainPredefinedRelatedColorProcess, QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource.None);
                        if (printersContainPredefinedRelatedColorProcess)
                        {
                            AddOriginalFilePathAttribute(_resourceXml, "/WorkflowDef/ColorManagement/ColorProcessStandard/ICC/Input");
                        }
                        break;
                    case ProfileType.MxnProfile:
                        AddArchivedAttribute(_resourceXml, "/WorkflowDef/ColorManagement/ColorProcessStandard/MXN/Contone", printersContainPredefinedRelatedColorProcess, QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource.None);
                        AddArchivedAttribute(_resourceXml, "/WorkflowDef/ColorManagement/ColorProcessStandard/MXN/DotProof", printersContainPredefinedRelatedColorProcess, QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource.None);
                        AddArchivedAttribute(_resourceXml, "/WorkflowDef/ColorManagement/ColorProcessStandard/MXN/ICCCharacterization", printersContainPredefinedRelatedColorProcess, QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource.None);

                        if (printersContainPredefinedRelatedColorProcess)
                        {
                            AddOriginalFilePathAttribute(_resourceXml, "/WorkflowDef/ColorManagement/ColorProcessStandard/MXN/Contone");
                            AddOriginalFilePathAttribute(_resourceXml, "/WorkflowDef/ColorManagement/ColorProcessStandard/MXN/DotProof");
                            AddOriginalFilePathAttribute(_resourceXml, "/WorkflowDef/ColorManagement/ColorProcessStandard/MXN/ICCCharacterization");
                        }
                        break;
                }

                //WFPrinterSettings
                MarkCalibrationProfiles("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessCalibration/Calibration");
                MarkCalibrationProfiles("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessCalibration/PrinterICC");

                // SelectSingleNode returns the InUse node of the first printer, so that node alone
                // decides whether the MX standard profiles of all printers are marked. The ICC and
                // MXN checks below work the same way.
                node = _resourceXml.SelectSingleNode("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/MX/InUse");
                if (node != null && node.InnerText == "true")
                {
                    MarkStandardProfiles("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/MX/Contone", printerStandard);
                    MarkStandardProfiles("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/MX/DotProof", printerStandard);
                    MarkStandardProfiles("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/MX/ICCCharacterization", printerStandard); 
                }

                node = _resourceXml.SelectSingleNode("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/ICC/InUse");
                if (node != null && node.InnerText == "true")
                {
                    MarkStandardProfiles("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/ICC/Input", printerStandard);
                }

                node = _resourceXml.SelectSingleNode("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/MXN/InUse");
                if (node != null && node.InnerText == "true")
                {
                    MarkStandardProfiles("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/MXN/Contone", printerStandard);
                    MarkStandardProfiles("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/MXN/DotProof", printerStandard);
                    MarkStandardProfiles("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/MXN/ICCCharacterization", printerStandard);
                }
                
                //DefaultAdditionalJobElements
                AddArchivedAttribute(_resourceXml, "/WorkflowDef/DefaultAdditionalJobElements/Label/LabelElements/LabelElement[LabelType/ContentType = 'Logo']/ImagePathName", true);
                AddArchivedAttribute(_resourceXml, "/WorkflowDef/DefaultAdditionalJobElements/Label/LabelElements/LabelElement[LabelType/ContentType = 'CustomerLogo']/ImagePathName", true);
                AddOriginalFilePathAttribute(_resourceXml, "/WorkflowDef/DefaultAdditionalJobElements/Label/LabelElements/LabelElement[LabelType/ContentType = 'CustomerLogo']/ImagePathName");

                //RipProperties
                AddArchivedAttribute(_resourceXml, "/WorkflowDef/RipProperties/AdvancedRipProperties/DefaultRGB", false, QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource.None);
                AddArchivedAttribute(_resourceXml, "/WorkflowDef/RipProperties/AdvancedRipProperties/DefaultCMYK", false, QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource.None);

                //UserDefinedStrips
                XmlNodeList nodes = _resourceXml.SelectNodes("/WorkflowDef/UserDefinedStrips");
                if (nodes != null && nodes.Count > 0)
                {
                    AddArchivedAttribute(_resourceXml, "/WorkflowDef/UserDefinedStrips/Strip/FilePathName", true);
                    AddArchivedAttribute(_resourceXml, "/WorkflowDef/UserDefinedStrips/Strip/Params/Preview/Images/Files/filepathname", true);
                }

                //SpotColorSet
                AddArchivedAttribute(_resourceXml, "/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/SpotSets/SpotColorSet[SpotSetType!='EskoSmartColour' and SpotSetType!='SunColor']/SpotDBSource", true, QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource.SpotDB);
                AddOriginalFilePathAttribute(_resourceXml, "/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/SpotSets/SpotColorSet[SpotSetType!='EskoSmartColour' and SpotSetType!='SunColor']/SpotDBSource");

                //Gradation
                AddArchivedAttribute(_resourceXml, "/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/SpotSets/SpotColorSet/Gradation", true, QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource.Gradation);
                AddOriginalFilePathAttribute(_resourceXml, "/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/SpotSets/SpotColorSet/Gradation");

                // Folder paths are handled last, after all file nodes.
                UpdateFolderPaths(_resourceXml);
            }
            catch (Exception ex)
            {
                HandleSerializationMarkResourcesExcpetion(ex);
            }
        }

        /// <summary>
        /// Updatess the paths for folder elements marked with isFolder attribute with helps of AddArchivedAttribute method
        /// </summary>
        /// <param name="xmlDoc"></param>
        private void UpdateFolderPaths(XmlDocument xmlDoc)
        {
            // Runs only when backup is enabled, accepting both spellings of the boolean. The
            // destination folder node is flagged as a folder and given archived false through the
            // system path translator. The XPath has no leading slash; evaluated from the document
            // node it still matches the WorkflowDef root.
            var relatedNodes = xmlDoc.SelectNodes("WorkflowDef/CleanupBackupParams[DoBackup='true' or DoBackup='True']/DestinationFolder");
            foreach (XmlNode node in relatedNodes)
            {
                CommonHelpers.CommonHelpers.AddIsFolderAttribute(xmlDoc, node, true);
                CommonHelpers.CommonHelpers.AddArchivedAttribute(xmlDoc, node, false, ((IWorkflowSystem)ExportImportSystem).PathTranslator);
            }
            //Adding Original path for folder path 
            AddOriginalFilePathAttribute(xmlDoc, "WorkflowDef/CleanupBackupParams[DoBackup='true' or DoBackup='True']/DestinationFolder");
        }

        /// <summary>
        /// Pairs nodes with printers by position: the n-th node for the XPath is treated as the
        /// n-th entry of WFPrinterSettings, so the XML order must match the dictionary's
        /// enumeration order. A container ID that resolves to nothing, or to a QUARORIO container,
        /// leaves its node unmarked. A printer with no container, or with a non-QUARORIO container,
        /// has its file archived. Each archived node also calls AddOriginalFilePathAttribute for
        /// the whole XPath.
        /// </summary>
        private void MarkCalibrationProfiles(string xPath)
        {
            XmlNodeList nodes = _resourceXml.SelectNodes(xPath);

            if (nodes == null)
            {
                return;
            }

            int index = 0;
            foreach (KeyValuePair<Guid, IWFPrinterProperties> key in _workflow.WFPrinterSettings)
            {
                if (key.Value.CalibrationSet.CaliContainerID != Guid.Empty)
                {
                    CaliContainer cc = SystemPools.CaliContainers.Get(key.Value.CalibrationSet.CaliContainerID);
                    if (cc != null && !cc.IsQUARORIOCaliContainer)
                    {
                        AddArchivedAttribute(_resourceXml, nodes[index], true, QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource.None);
                        AddOriginalFilePathAttribute(_resourceXml, xPath);
                    }
                }
                else
                {
                    AddArchivedAttribute(_resourceXml, nodes[index], true, QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource.None);
                    AddOriginalFilePathAttribute(_resourceXml, xPath);
                }
                index++;
            }
        }

        /// <summary>
        /// Uses the same positional pairing of nodes and printers as MarkCalibrationProfiles. With
        /// a known standard, a printer whose proof standard detail is a QUARORIO detail gets
        /// archived false through the path translator. Any other detail, or an unknown standard,
        /// archives the profile and records its original path.
        /// </summary>
        private void MarkStandardProfiles(string xPath, Standard std)
        {
            XmlNodeList nodes = _resourceXml.SelectNodes(xPath);

            if (nodes == null)
            {
                return;
            }

            int index = 0;
            foreach (KeyValuePair<Guid, IWFPrinterProperties> key in _workflow.WFPrinterSettings)
            {
                if (std != null)
                {
                    if (std.GetDetail(key.Value.ProofStandardDetailID).IsQUARORIO)
                    {
                        //Means profiles are not relevant for importing
                        CommonHelpers.CommonHelpers.AddArchivedAttribute(_resourceXml, nodes[index],
                            false, ((IWorkflowSystem)ExportImportSystem).PathTranslator);
                    }
                    else
                    {
                        AddArchivedAttribute(_resourceXml, nodes[index], true, QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource.None);
                        AddOriginalFilePathAttribute(_resourceXml, xPath);
                    }
                }
                else
                {
                    AddArchivedAttribute(_resourceXml, nodes[index], true, QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource.None);
                    AddOriginalFilePathAttribute(_resourceXml, xPath);
                }
                index++;
            }
        }

        /// <summary>
        /// Exports referenced entities through child tasks in a fixed order. Printer-related
        /// entities come first (standards, calibration sets, media, spot colors), then strips, the
        /// image label template, the nesting template, separation patterns and the channel mapping
        /// rule set.
        /// </summary>
        protected override void SerializeReference()
        {
            #region Printer types & paper types and paper type media
            AddPrinterReferences();
            #endregion

            #region UserdefinedStrips             
            AddUserDefinedStrips();
            #endregion

            #region Userdefined ImageLabelTemplates
            AddUserDefinedImageLabelTemplate();
            #endregion

            #region NestingTemplate
            AddNestingInfo();
            #endregion

            #region SeparationPattern
            AddSeparationPatternInfo();
            #endregion

            #region ChannelMappingRuleSet
            AddChannelMappingRuleSetsReferences();
            #endregion
        }

        #region References Methods

        /// <summary>
        /// Each printer takes one of three branches: its proof standard detail, else its
        /// calibration container, else its media. Standards are not exported per printer. For each
        /// standard ID, a restricted copy collects the non-QUARORIO details activated for the
        /// printer's type, copies are merged across printers, and each is exported once after the
        /// loop. Example: printers A and B both use standard S, with A giving details d1 and d2 and
        /// B giving d2 and d3; one copy of S holding d1, d2 and d3 is exported.
        /// </summary>
        private void AddPrinterReferences()
        {
            var standards = new Dictionary<Guid, Standard>();
            foreach (KeyValuePair<System.Guid, IWFPrinterProperties> key in
                _workflow.WFPrinterSettings)
            {
                if (key.Value.ProofStandardDetailID != Guid.Empty)
                {
                    Guid stdId = Guid.Empty;
                    SystemPools.StdPool.GetStandardIDForStdDetail(key.Value.ProofStandardDetailID, out stdId);
                    Standard std = SystemPools.StdPool.GetStandard(stdId);
                    Standard tempStd = null;
                    foreach(StandardDetail detail in std.GetActivatedDetails(key.Value.CalibrationSet.PrinterTypeID, Guid.Empty))
                    {
                        if (!detail.IsQUARORIO)
                        {
                            if (tempStd == null)
                            {
                                // The first qualifying detail seeds the copy and later ones are
                                // added to it. If no detail qualifies, the copy stays null and the
                                // standard is skipped for this printer.
                                tempStd = SystemPools.StdPool.GetRestrictedStandardCopy(stdId, detail.ID, false);
                            }
                            else
                            {
                                tempStd.AddDetail(SystemPools.CaliContainers, detail);
                            }
                        }
                    }
                    
                    if (tempStd != null && tempStd.GetDetails() != null && tempStd.GetDetails().Length > 0)
                    {
                        // A standard collected earlier receives only the details it does not yet
                        // contain, so details shared between printers are written once.
                        if (standards.ContainsKey(stdId))
                        {
                            Standard parentStandard = standards[stdId];
                            foreach (StandardDetail detail in tempStd.GetDetails())
                            {
                                if (!parentStandard.ContainsDetail(detail))
                                {
                                    parentStandard.AddDetail(SystemPools.CaliContainers, detail);
                                }
                            }
                        }
                        else
                        {
                            standards.Add(stdId, tempStd);
                        }
                    }
                }
                else if (key.Value.CalibrationSet.CaliContainerID != Guid.Empty)
                {
                    CaliContainer cc = SystemPools.CaliContainers.Get(key.Value.CalibrationSet.CaliContainerID);
                    if (cc != null && !cc.IsQUARORIOCaliContainer)
                    {
                        // The child task is wired to ExportImport_ReferenceChanged only around its
                        // SerializeObject call, so its JobChanged events reach this task's handler
                        // during the call. Every child task in this file follows the same
                        // subscribe, run, unsubscribe pattern.
                        QuarorioExportImportCaliSets calis = new QuarorioExportImportCaliSets(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                        calis.JobChanged += ExportImport_ReferenceChanged;
                        calis.CaliContainer = cc;
                        calis.ExportReferences = true;
                        calis.SerializeObject(false);
                        calis.JobChanged -= ExportImport_ReferenceChanged;
                    }
                }
                else
                {
                    // Reached when the printer has neither a proof standard detail nor a
                    // calibration container; only user-defined papers are exported.
                    PaperTypeClass paper = SystemPools.PaperPool.GetPaperType(key.Value.MediaID);
                    if (paper.UserDefined)
                    {
                        QuarorioExportImportMedia media = new QuarorioExportImportMedia(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                        media.JobChanged += ExportImport_ReferenceChanged;
                        media.Media = paper;
                        media.SerializeObject(false);
                        media.JobChanged -= ExportImport_ReferenceChanged;
                    }
                }

                #region user defind spotcolors
                ((IWorkflowSystem)ExportImportSystem).SpotSetTool.PrepareSpotSetItems(key.Value.SpotSetItems);
                foreach (ISpotSetItem ssi in key.Value.SpotSetItems)
                {
                    SpotColor spotColor = SystemPools.SpotColorPool.GetSpotColorByName(ssi.Name);

                    if (spotColor != null && ssi.Active)
                    {
                        SpotColorDetail[] details = spotColor.GetDetails(key.Value.CalibrationSet.PrinterTypeID, Guid.Empty);

                        if (details != null)
                        {
                            SpotColor tempSpotColor = null;

                            foreach (SpotColorDetail detail in details)
                            {
                                if (detail.SelectedSpotColor == ssi.InternalSetName && !detail.IsQUARORIO)
                                {
                                    if (tempSpotColor == null)
                                    {
                                        tempSpotColor = SystemPools.SpotColorPool.GetSpotColorCopy(spotColor.ID, detail.ID, true);
                                    }
                                    else
                                    {
                                        tempSpotColor.AddDetail(detail, SystemPools.CaliContainers);
                                    }
                                }
                            }

                            if (tempSpotColor != null && tempSpotColor.GetDetails() != null && tempSpotColor.GetDetails().Length > 0)
                            {
                                QuarorioExportImportSpot spot = new QuarorioExportImportSpot(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                                spot.JobChanged += ExportImport_ReferenceChanged;
                                spot.SpotColors.Add(tempSpotColor);
                                spot.ExportReferences = true;
                                spot.SerializeObject(false);
                                spot.JobChanged -= ExportImport_ReferenceChanged;
                                // A name recorded earlier keeps its first ID, though a later
                                // printer still exports its own copy.
                                if (!_userDefinedSpotSets.ContainsKey(ssi.Name))
                                    _userDefinedSpotSets.Add(ssi.Name, tempSpotColor.ID);
                            }
                        }
                    }
                }

                // Called inside the printer loop. Each printer that finds the map non-empty
                // appends another UserDefinedSpotSets element holding every name recorded so far,
                // and CheckSpotColorSets selects SpotColorName nodes across all of these elements.
                if (_userDefinedSpotSets.Count > 0)
                {
                    AddUserDefinedSpotColors();
                }
                #endregion
            }

            // Runs after all printers, so each merged standard is serialized once with the union
            // of its details.
            if (standards.Count > 0)
            {
                foreach (KeyValuePair<Guid, Standard> kvp in standards)
                {
                    QuarorioExportImportStandard standard = new QuarorioExportImportStandard(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                    standard.JobChanged += ExportImport_ReferenceChanged;
                    standard.Standards.Add(kvp.Value);
                    standard.ExportReferences = true;
                    standard.SerializeObject(false);
                    standard.JobChanged -= ExportImport_ReferenceChanged;
                }
            }
        }
        /// <summary>
        /// Matches the workflow's default image label against the system's label templates in the
        /// Default category. Only a user-defined matching template is exported; a workflow without
        /// a default image label exports none.
        /// </summary>
        private void AddUserDefinedImageLabelTemplate()
        {
            ILabel label = _workflow.PrerequisiteJobElements.DefaultImageLabel;
            LabelTemplateEntity template = null;

            if (label == null)
            {
                return;
            }

            template = LabelMatcher.GetFirstMatchingTemplate(((IWorkflowSystem)ExportImportSystem).SystemDB.Entities.LabelTemplates, LabelCategoryType.Default, label, false);
            if (template != null && template.UserDefined)
            {
                QuarorioExportImportLabelTemplate tLabel = new QuarorioExportImportLabelTemplate(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                tLabel.JobChanged += ExportImport_ReferenceChanged;
                tLabel.LabelTemplateEntity = template;
                tLabel.SerializeObject(false);
                tLabel.JobChanged -= ExportImport_ReferenceChanged;
            }
        }
        /// <summary>
        /// Runs only when channel mapping is activated. The active rule set is read from the
        /// database as XML and wrapped in an entity; if the lookup returns false, the child task is
        /// still serialized with an empty list. An XmlException from parsing or serialization
        /// becomes an export error with the channel mapping message.
        /// </summary>
        private void AddChannelMappingRuleSetsReferences()
        {
            if (_workflow.ColorManagementSettings.ChannelMappingRules.Activated)
            {
                try
                {
                    List<ChannelMappingRuleEntity> entities = new List<ChannelMappingRuleEntity>();
                    string xml = string.Empty;

                    if (ExportImportSystem.SystemDB.DBCommon.GetSingleChannelMapingRuleSet(
                        _workflow.ColorManagementSettings.ChannelMappingRules.ActiveRuleSetID, ref xml))
                    {
                        ChannelMappingRuleEntity rule = new ChannelMappingRuleEntity();
                        rule.SetXml(xml);
                        entities.Add(rule);
                    }

                    QuarorioExportImportMappingRule mappingRules = new QuarorioExportImportMappingRule(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                    mappingRules.JobChanged += ExportImport_ReferenceChanged;
                    mappingRules.ChannelMappingRules = entities;
                    mappingRules.SerializeObject(false);
                    mappingRules.JobChanged -= ExportImport_ReferenceChanged;
                }
                catch (XmlException)
                {
                    throw new QuarorioExportImportException(QuarorioExportImportError.InnerException,
                        QuarorioExportImportResource.QuarorioExportImportWorkflow_ErrorInChannelMappingArchiving);
                }
            }
        }
        #endregion

        #region Serialization functions

        /// <summary>
        /// Retrieves the serialized QuarorioExportImportWorkflow workflow.
        /// </summary>
        protected override void SerializationGetXml()
        {
            // Serializes the current workflow and loads the text into _resourceXml, which the
            // marking and reference steps then work on. Empty output is reported as an invalid
            // file. That exception, and any failure while loading or adding printer type data,
            // goes to HandleSerializationGetXmlExcpetion.
            try
            {
                 string workflowXml = GenericXmlTypeClassSerializer.SaveXmlToString(_workflow);

                if (string.IsNullOrEmpty(workflowXml))
                {
                    throw new QuarorioExportImportException(QuarorioExportImportError.ExportImportFileNotValid, string.Format(QuarorioExportImportResource.QuarorioExportImport_InvalidXmlFile, QuarorioExportImportResource.Workflow));                    
                }

                _resourceXml = new XmlDocument();
                _resourceXml.LoadXml(workflowXml);
                AddPrinterTypeInfo();
            }
            catch (Exception ex)
            {
                HandleSerializationGetXmlExcpetion(ex);
            }
       }

        /// <summary>
        /// Copies, from the database's output type list, the definition for each printer type the
        /// workflow uses and appends it under the WorkflowDef root. SplitMergedWorkflow moves these
        /// nodes into the reference document on import. If the database call returns false, nothing
        /// is added; unparseable output type XML raises an error.
        /// </summary>
        private void AddPrinterTypeInfo()
        {
            XmlDocument doc = new XmlDocument();

            string outputTypesXml;
            if (ExportImportSystem.SystemDB.DBGUI.GetOutputTypes(out outputTypesXml))
            {
                try
                {
                    doc.LoadXml(outputTypesXml);
                }
                catch (XmlException e)
                {
                    throw new QuarorioExportImportException(QuarorioExportImportError.ExportedFileNotValid, string.Format(QuarorioExportImportResource.QuarorioExportImportJob_Import_CouldNotReadDbForOutputTypes, e.Message));

                }

                foreach (XmlNode t in _resourceXml.SelectNodes("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessCalibration/PrinterTypeID"))
                {
                    string id = t.InnerXml;
                    // The printer type ID text is placed in double quotes in the XPath predicate
                    // and matched against each OutputType's ID child. A type used by several
                    // printer entries is appended once for each of them.
                    XmlNode outputType = doc.SelectSingleNode("/OutputTypes/OutputType[ID=\"" + id + "\"]");
                    _resourceXml.DocumentElement.AppendChild(_resourceXml.ImportNode(outputType, true));
                }
            }
        }

       

        /// <summary>
        /// Exports the nesting template only when the workflow references one. An XmlException
        /// during serialization becomes an export error with the nesting message.
        /// </summary>
        private void AddNestingInfo()
        {
            if (_workflow.NestingTemplate != Guid.Empty)
            {
                try
                {
                    INestingTemplate nestingTemplate = SystemPools.NestingTemplatePool.GetNestingTemplate(_workflow.NestingTemplate);

                    QuarorioExportImportNesting nesting = new QuarorioExportImportNesting(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                    nesting.JobChanged += ExportImport_ReferenceChanged;
                    nesting.Nesting = nestingTemplate;
                    nesting.SerializeObject(false);
                    nesting.JobChanged -= ExportImport_ReferenceChanged;
                }
                catch (XmlException)
                {
                    throw new QuarorioExportImportException(QuarorioExportImportError.InnerException, QuarorioExportImportResource.QuarorioExportImportWorkflow_NestingTemplateXml_NotValid);
                }
            }
        }

        /// <summary>
        /// Each pattern ID is exported by its own child task. An XmlException on any pattern aborts
        /// the remaining ones with the separation pattern error.
        /// </summary>
        private void AddSeparationPatternInfo()
        {
            if (_workflow.InputSeparation.SeparationPatternCollection != null &&
                _workflow.InputSeparation.SeparationPatternCollection.Count > 0)
            {
                foreach (Guid patternId in _workflow.InputSeparation.SeparationPatternCollection)
                {
                    try
                    {
                        Pattern pattern = SystemPools.PatternPool.GetPattern(patternId);
                        QuarorioExportImportPattern pat = new QuarorioExportImportPattern(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                        pat.JobChanged += ExportImport_ReferenceChanged;
                        pat.Pattern = pattern;
                        pat.SerializeObject(false);
                        pat.JobChanged -= ExportImport_ReferenceChanged;
                    }
                    catch (XmlException)
                    {
                        throw new QuarorioExportImportException(QuarorioExportImportError.InnerException, QuarorioExportImportResource.QuarorioExportImportWorkflow_SeparationPatternXml_NotValid);
                    }
                }
            }
        }

        /// <summary>
        /// Exports every strip of the default strip list whose cached type is user-defined.
        /// Built-in strips and types missing from the cache are skipped.
        /// </summary>
        private void AddUserDefinedStrips()
        {
            IList<IStrip> stripList = _workflow.PrerequisiteJobElements.DefaultStripList;
            if (stripList != null && stripList.Count > 0)
            {
                foreach(IStrip strip in stripList)
                {
                    StripCacheItem cacheItem = SystemPools.StripPool.GetStripInfo(strip.StripTypeID);
                    if (cacheItem != null && cacheItem.UserDefined)
                    {
                        QuarorioExportImportStrip exportImportStrip = new QuarorioExportImportStrip(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                        exportImportStrip.JobChanged += ExportImport_ReferenceChanged;
                        exportImportStrip.StripCache = cacheItem;
                        exportImportStrip.SerializeObject(false);
                        exportImportStrip.JobChanged -= ExportImport_ReferenceChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a UserDefinedSpotSets element with one SpotColorName child per recorded name: its
        /// text is the spot set name and its only attribute, SpotColorId, holds the exported copy's
        /// ID. CheckSpotColorSets reads that ID as the first attribute, so the attribute has to
        /// stay first.
        /// </summary>
        private void AddUserDefinedSpotColors()
        {
            var userDefinedSpotSetsNode = _resourceXml.CreateNode(XmlNodeType.Element, "UserDefinedSpotSets", "");
            foreach (var userDefinedSpotSet in _userDefinedSpotSets.Keys)
            {
                var spotColorName = _resourceXml.CreateNode(XmlNodeType.Element, "SpotColorName", "");
                spotColorName.InnerText = userDefinedSpotSet;

                var spotColorId = _resourceXml.CreateAttribute("SpotColorId");
                spotColorId.InnerText = _userDefinedSpotSets[userDefinedSpotSet].ToString();

                spotColorName.Attributes.Append(spotColorId);
                userDefinedSpotSetsNode.AppendChild(spotColorName);
            }
            _resourceXml.DocumentElement.AppendChild(userDefinedSpotSetsNode);
        }

        /// <summary>
        /// Chooses which input profile node to mark from the TypeOfProfile node. The text
        /// ICCProfile selects the ICC XPath; any other non-empty text selects the MX XPath. A
        /// missing or empty node throws XmlException, which SerializationMarkResources hands to its
        /// handler, ending further marking.
        /// </summary>
        private  void ResolveProfileType(XmlNode node, string iccXpath, string mxXpath)
        {
            if (node != null && !string.IsNullOrEmpty(node.InnerText))
            {
                if (node.InnerText == "ICCProfile")
                {
                    AddArchivedAttribute(_resourceXml, iccXpath, true);
                    AddOriginalFilePathAttribute(_resourceXml, iccXpath);
                }
                else
                {
                    AddArchivedAttribute(_resourceXml, mxXpath, true);
                    AddOriginalFilePathAttribute(_resourceXml, mxXpath);
                }
            }
            else
            {
                throw new XmlException();
            }
        }

        #endregion

        #region DeserializationFunctions

        /// <summary>
        /// Needs _workflow from DeserializationCreateObject. It checks printers (recording
        /// incompatibility, or throwing when none are installed), merges printer settings and
        /// splits reference nodes out of _resourceXml, then checks the calibration license and
        /// standards. It then builds child import tasks for media, calibration sets, spot colors,
        /// the proof standard with its calibration sets and their media, nesting, patterns, strips,
        /// channel mapping and label template. The collected tasks are stored under the workflow ID
        /// for SaveEntityToColorProof.
        /// </summary>
        protected override void DeserializeReference()
        {
            List<IExportImportTask> tasks = new List<IExportImportTask>();
            CheckPrintersOnImportSystem();

            List<string> messages;
            // Messages produced while merging the printer settings are forwarded as regular job
            // messages.
            CommonWorkflowHelpers.MergeWFPrinterSettings(SystemPools, null, _workflow, out messages);

            if (messages != null && messages.Count > 0)
            {
                foreach (var message in messages)
                {
                    OnJobChanged(message, QuarorioExportImportMessageType.Regular);
                }
            }

            #region Get WorkflowDefRefsXml
            // Removes paper size, output type, nesting and pattern nodes from _resourceXml and
            // returns them as a separate document. CheckNestingTemplate and CheckSeparationPattern
            // read the name-only references from this document, not from _resourceXml.
            XmlDocument refsDoc = GetWorkflowReferences();
            #endregion

            #region Caliset
            CheckCalibrationSet();
            #endregion

            CheckStandardFiles();
            #region WFPrinterSettings
            foreach (IWFPrinterProperties wfPrinterProps in _workflow.WFPrinterSettings.Values)
            {
                #region paper type & media

                Guid mediaId = wfPrinterProps.MediaID;
                // A child import task is created only when the container has an entry with a value
                // for the ID that is not yet marked imported. The same condition guards every
                // child import below, so an entity already imported by another task is skipped.
                if (ExportImportContainer[mediaId] != null &&
                    ExportImportContainer[mediaId].Value != null && !ExportImportContainer[mediaId].Imported)
                {
                    QuarorioExportImportMedia media = new QuarorioExportImportMedia(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                    // The child receives this task's CP523Version, as does every child import task
                    // created here.
                    media.CP523Version = this.CP523Version;
                    media.JobChanged += ExportImport_ReferenceChanged;
                    media.ImportAsReference = true;
                    media.DeserializeObject(mediaId);
                    media.JobChanged -= ExportImport_ReferenceChanged;
                    tasks.Add(media);
                    // If other local workflows use this paper, the media task's compare results
                    // are switched to neither import nor overwrite.
                    CheckIsMediaUsedByOtherWorkflows(mediaId, media);
                }

                #endregion

                #region calibration set

                Guid caliSetId = wfPrinterProps.CalibrationSet.CaliContainerID;
                if (ExportImportContainer[caliSetId] != null &&
                    ExportImportContainer[caliSetId].Value != null && !ExportImportContainer[caliSetId].Imported)
                {
                    QuarorioExportImportCaliSets caliSet = new QuarorioExportImportCaliSets(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                    caliSet.CP523Version = this.CP523Version;
                    caliSet.JobChanged += ExportImport_ReferenceChanged;
                    caliSet.ImportAsReference = true;
                    caliSet.DeserializeObject(caliSetId);
                    caliSet.JobChanged -= ExportImport_ReferenceChanged;
                    tasks.Add(caliSet);
                }

                #endregion
            }
            #endregion
            CheckSpotColorSets(tasks);

            #region Standards from ColorProcess
            // The proof standard is deserialized twice. The first instance has no event wiring and
            // is not added to the task list; it only walks each detail's calibration sets and
            // their bindings' papers, which get their own tasks. The second instance is wired to
            // the events and becomes the standard's task.
            Guid standardId = _workflow.ColorManagementSettings.ProofStandardID;
            if (ExportImportContainer[standardId] != null &&
                    ExportImportContainer[standardId].Value != null && !ExportImportContainer[standardId].Imported)
            {
                QuarorioExportImportStandard standard = new QuarorioExportImportStandard(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                standard.CP523Version = this.CP523Version;
                standard.ImportAsReference = true;
                standard.DeserializeObject(standardId);

                if (standard.Standards != null && standard.Standards.Count > 0)
                {
                    foreach(Standard std in standard.Standards)
                    {
                        StandardDetail[] details = std.GetDetails();
                        if (details != null && details.Length > 0)
                        {
                            foreach (StandardDetail detail in details)
                            {
                                List<Guid> caliSets = detail.CaliContainerIDs;
                                if (caliSets != null && caliSets.Count > 0)
                                {
                                    foreach (Guid caliSetId in caliSets)
                                    {
                                        if (ExportImportContainer[caliSetId] != null &&
                                                ExportImportContainer[caliSetId].Value != null && !ExportImportContainer[caliSetId].Imported)
                                        {
                                            QuarorioExportImportCaliSets caliSetStd = new QuarorioExportImportCaliSets(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                                            caliSetStd.CP523Version = this.CP523Version;
                                            caliSetStd.JobChanged += ExportImport_ReferenceChanged;
                                            caliSetStd.ImportAsReference = true;
                                            caliSetStd.DeserializeObject(caliSetId);
                                            caliSetStd.JobChanged -= ExportImport_ReferenceChanged;

                                            if (caliSetStd.CaliContainer != null && caliSetStd.CaliContainer.Bindings != null)
                                            {
                                                foreach(CaliContainer.Binding binding in caliSetStd.CaliContainer.Bindings)
                                                {
                                                    Guid paperTypeId = binding.PaperType;
                                                    if (ExportImportContainer[paperTypeId] != null &&
                                                        ExportImportContainer[paperTypeId].Value != null && !ExportImportContainer[paperTypeId].Imported)
                                                    {
                                                        QuarorioExportImportMedia media = new QuarorioExportImportMedia(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                                                        media.CP523Version = this.CP523Version;
                                                        media.JobChanged += ExportImport_ReferenceChanged;
                                                        media.ImportAsReference = true;
                                                        media.DeserializeObject(paperTypeId);
                                                        media.JobChanged -= ExportImport_ReferenceChanged;
                                                        tasks.Add(media);
                                                        CheckIsMediaUsedByOtherWorkflows(paperTypeId, media);
                                                    }
                                                }
                                            }
                                            tasks.Add(caliSetStd);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                
                QuarorioExportImportStandard standardColorProcess = new QuarorioExportImportStandard(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                standardColorProcess.CP523Version = this.CP523Version;
                standardColorProcess.JobChanged += ExportImport_ReferenceChanged;
                standardColorProcess.ImportAsReference = true;
                standardColorProcess.DeserializeObject(standardId);
                standardColorProcess.JobChanged -= ExportImport_ReferenceChanged;

                // An obsolete open color standard puts the workflow into the Error state with an
                // explanatory message; the standard task is still added.
                if (standardColorProcess.IsObsoleteOpenColorStandard)
                {
                    _workflow.Message = Localized.Resources.Properties.Resources.ColorProcessUnsupportedOpenColorStandard;
                    _workflow.CurrentWorkflowState = WorkflowState.Error;
                }

                tasks.Add(standardColorProcess);
            }
            #endregion

            #region nesting
            CheckNestingTemplate(refsDoc, tasks);
            #endregion

            #region pattern
            CheckSeparationPattern(refsDoc, tasks);
            #endregion
           
            #region Strips
            CheckStrips(tasks);
            #endregion

            #region ChannelMappingRules
            CheckChannelMappingRuleSetsInExportImportContainers(tasks);
            #endregion

            #region Label 
            CheckLabelTemplate(tasks);
            #endregion

            #region group tasks and order them for activation
            // The nested loops move every media task ahead of all non-media tasks by swapping, so
            // the relative order of the others can change. Example: [cali, media, std, media]
            // becomes [media, cali, std, media] at i=0, then [media, media, std, cali] at i=1, and
            // stays so. Tasks are registered only when at least one was created.
            if (tasks.Count > 0)
            {
                for (int i = 0; i < tasks.Count - 1; i++)
                {
                    for (int j = i + 1; j < tasks.Count; j++)
                    {
                        if (!(tasks[i] is IExportImportMedia) && tasks[j] is IExportImportMedia)
                        {
                            IExportImportTask k = tasks[i];
                            tasks[i] = tasks[j];
                            tasks[j] = k;
                        }
                    }
                }

                RelatedExportImportTasks.Add(_workflow.ID, tasks);
            }
            #endregion
        }

        /// <summary>
        /// Throws when no printer is installed at all. Otherwise the workflow counts as compatible
        /// once one printer's type is among the activated installed types (sub-printers excluded).
        /// It also counts when that type belongs to a family from the PrinterFamiliesForWFImport
        /// resource that has an installed member. An incompatible workflow is only recorded, once
        /// per ID, so the compare step can report it instead of aborting the import.
        /// </summary>
        private void CheckPrintersOnImportSystem()
        {
            if (!SystemPools.PrinterPool.HasInstalledPrinters)
            {
                throw new QuarorioExportImportException(QuarorioExportImportError.ImportNoInstalledPrinters,
                    QuarorioExportImportResource.QuarorioExportImportWorkflowJob_ImportCall_NoInstalledPrinters);
            }

            bool hasCompatiblePrinter = false;
            List<Guid> installedPrinterTypeIds =
                new List<Guid>(SystemPools.PrinterPool.GetAllActivatedPrinterTypeIDs(PrinterTypeFilter.NoSubPrinters));

            PrinterFamilies printerFamilyStructure = new PrinterFamilies();
            printerFamilyStructure.InitializePrinterFamiliesStructure(CPTypes.Properties.Resources.PrinterFamiliesForWFImport);

            foreach (IWFPrinterProperties wfPrinterProps in _workflow.WFPrinterSettings.Values)
            {
                if (installedPrinterTypeIds.Contains(wfPrinterProps.CalibrationSet.PrinterTypeID))
                {
                    hasCompatiblePrinter = true;

                }
                else
                {
                    PrinterFamily printerFamilyForPrinterBeingChecked = printerFamilyStructure.SearchForPrinterFamilyByPrinterTypeId(wfPrinterProps.CalibrationSet.PrinterTypeID);
                    if (printerFamilyForPrinterBeingChecked != null)
                    {
                        foreach (PrinterType pType in printerFamilyForPrinterBeingChecked.PrinterTypes)
                        {
                            if (installedPrinterTypeIds.Contains(pType.PrinterTypeId))
                            {
                                hasCompatiblePrinter = true;
                                break;
                            }
                        }
                    }
                }

                if (hasCompatiblePrinter)
                {
                    break;
                }
            }

            if (!hasCompatiblePrinter && !_workflowsWithoutCompatiblePrinter.Contains(_workflow.ID))
            {
                _workflowsWithoutCompatiblePrinter.Add(_workflow.ID);
            }
        }

        /// <summary>
        /// Gets the names of local workflows that use this paper and removes the current workflow's
        /// name from that list. If any names remain, every compare result of the media task is set
        /// to neither import nor overwrite, and a warning lists the names. Example: users "A", the
        /// current workflow and "B" put the text "A; B; " into the message.
        /// </summary>
        private void CheckIsMediaUsedByOtherWorkflows(Guid mediaId, QuarorioExportImportMedia exportImportMedia)
        {
            IList<string> workflows = SystemPools.WorkflowPool.InUsePaper(mediaId);
            if (workflows != null && workflows.Count > 0)
            {
                workflows.Remove(_workflow.Name);
                if (workflows.Count > 0)
                {
                    StringBuilder str = new StringBuilder();
                    foreach (string wname in workflows)
                    {
                        str.Append(wname);
                        str.Append("; ");
                    }
                    foreach(IQuarorioImportCompareResult compareResult in exportImportMedia.QuarorioImportCompareResults)
                    {
                        compareResult.ImportPossible = false;
                        compareResult.OverwritePossible = false;
                        compareResult.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_OverwriteNotPossible;
                    }
                    string message = String.Format(QuarorioExportImportResource.QuarorioExportImport_WarningPaperIsUsedByWorkflows, str);
                    OnJobChanged(message, QuarorioExportImportMessageType.Regular);
                }
            }
        }

        /// <summary>
        /// Creates a QuarorioExportImportWorkflow instance from the xml string
        /// </summary>
        protected override void DeserializationCreateObject()
        {
            // The order matters. File paths are restored while the archived and original-path
            // attributes are still present, because RestoreFilePaths hands each node's outer XML
            // to RestoreArchivedFiles; only then are colors converted, all attributes removed and
            // the XML deserialized. Afterwards IDs are mapped, the hotfolder is resolved, the
            // workflow is added to Workflows, and label formats, activation needs, hotfolder type,
            // capabilities and remote site are checked. An XmlException anywhere becomes an
            // XmlDocNotFound error; other exceptions, including warnings thrown by the checks,
            // pass through unchanged.
            try
            {
                // The RIP output folder is replaced by this system's default when that default
                // exists as a directory.
                UseCurrentRipOutputFolder();

                UpdateSpotColorPaths();

                UpdateArchivedFilePahts();

                //Convert the argb value to the format (if necessary).
                _resourceXml.InnerXml = ColorDefinition.Convert(_resourceXml.InnerXml);

                //Removing all attributes.
                CommonHelpers.CommonHelpers.RemoveAllAttributes(_resourceXml);

                _workflow = (IWorkflow)GenericXmlTypeClassSerializer.LoadXmlFromString(_resourceXml.InnerXml);


                //check for filters passed because they can be added during Wf setup so earlier we used to export but not import them
                CheckFiltersForWorkflowExportedBefore(_workflow, _resourceXml.InnerXml);

                UpdateNewLabelElementsWhichMustBeEnabledAlways(_workflow);

                // Strip names are refreshed from this system's strip cache.
                UpdateStripNames();

                if (_workflow == null)
                {
                    throw new QuarorioExportImportException(QuarorioExportImportError.InnerException, string.Format(QuarorioExportImportResource.QuarorioExportImport_InvalidXmlFile, QuarorioExportImportResource.Workflow));
                }

                // IDs of entities converted on this system are mapped to their new IDs before the
                // lookups by ID that follow.
                CheckIds();

                CheckRelatedHfId();

                // The workflow is added before the checks below, so a check that throws afterwards
                // leaves it in Workflows.
                _workflows.Add(_workflow);

                CheckLabelFormats(_workflow);

                CheckActivationStatusForUsedEntities(_workflow);

                //Workflow must not have watchfolder connection('with exclusively' property is set)
                IHotfolder hf = SystemPools.HotfolderPool.GetHotfolder(_workflow.Hotfolder);
                // The count includes the workflow just added. A second workflow bound to a
                // hotfolder that is not Regular raises a Warning exception.
                if (hf != null && _workflows.Count > 1 && hf.HotfolderType != HotfolderType.Regular)
                {
                    throw new QuarorioExportImportException(QuarorioExportImportError.Warning, Localized.Resources.Properties.Resources.QuarorioExportImportWorkflow_SmartAutoHf_MoreThanOneWf);
                }

                CheckImportCapabilties();

                CheckRemoteSitesSettings();

                CommonWorkflowHelpers.RemoveUnsupportedImageTypesFromFiltersCollection(_workflow);
            }
            catch (XmlException ex)
            {
                throw new QuarorioExportImportException(QuarorioExportImportError.XmlDocNotFound, string.Format(QuarorioExportImportResource.QuarorioExportImport_FailedToGetXml, QuarorioExportImportResource.Workflow, ex.Message));
            }
        }

        /// <summary>
        /// Re-parses the XML and adds the text of each name include filter and name ignore filter
        /// to the workflow's matching filter collection. Both kinds are added with
        /// FileFilterType.Ignore, and entries already present are not checked for duplicates.
        /// </summary>
        private void CheckFiltersForWorkflowExportedBefore(IWorkflow workflow, string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);

            XmlNode nameInclude = doc.SelectSingleNode("WorkflowDef/FilterTemplate/NameIncludeFilters");

            if (nameInclude != null)
            {
                XmlNodeList nodeListIncludeFilters = nameInclude.SelectNodes("NameIncludeFilter");
                if (nodeListIncludeFilters != null)
                {
                    foreach (XmlNode nameIncludeFilter in nodeListIncludeFilters)
                    {
                        workflow.Filter.NameIncludeFilters.Add(
                            new FileFilterElement(nameIncludeFilter.InnerText, FileFilterType.Ignore));
                    }
                }
            }
            
            XmlNode nameIgnore = doc.SelectSingleNode("WorkflowDef/FilterTemplate/NameIgnoreFilters");

            if (nameIgnore != null)
            {
                XmlNodeList nodeListIgnoreFilters = nameIgnore.SelectNodes("NameIgnoreFilter");
                if (nodeListIgnoreFilters != null)
                {
                    foreach (XmlNode nameIgnoreFilter in nodeListIgnoreFilters)
                    {
                        workflow.Filter.NameIgnoreFilters.Add(
                            new FileFilterElement(nameIgnoreFilter.InnerText, FileFilterType.Ignore));
                    }
                }
            }
        }

        /// <summary>
        /// Forces the first PageColorSwatches element of the default image label to be enabled and
        /// visible; later elements of that type stay as they are. Without a default image label
        /// nothing changes.
        /// </summary>
        private static void UpdateNewLabelElementsWhichMustBeEnabledAlways(IWorkflow workflow)
        {
            if (workflow.PrerequisiteJobElements.DefaultImageLabel == null)
            {
                return;
            }

            foreach (var element in workflow.PrerequisiteJobElements.DefaultImageLabel.LabelList)
            {
                if (element.ContentType == LabelContentType.PageColorSwatches)
                {
                    element.Enabled = true;
                    element.Visible = true;
                    break;
                }
            }            
        }

        /// <summary>
        /// An enabled DynamicPlugInKey element aborts creation of this workflow with a Warning
        /// exception; a disabled one is only hidden.
        /// </summary>
        private static void CheckLabelFormats(IWorkflow workflow)
        {
            if (workflow.PrerequisiteJobElements.DefaultImageLabel == null)
            {
                return;
            }

            foreach (var element in workflow.PrerequisiteJobElements.DefaultImageLabel.LabelElement)
            {
                if (element.ContentType == LabelContentType.DynamicPlugInKey)
                {
                    if (element.Enabled)
                    {
                        var message = string.Format(
                            QuarorioExportImportResource.ExportImportJobMessage_ImportProgressDialog_UnSupportedLabelFormat,
                            QuarorioExportImportResource.Workflow);
                        throw new QuarorioExportImportException(QuarorioExportImportError.Warning, message);
                    }
                    element.Visible = false;
                }
            }
        }

        /// <summary>
        /// Applies only to workflows flagged for remote proofing. If no remote site on this system
        /// has the workflow's RemoteSiteId, the site is unbound and both local printing before
        /// export and remote export are turned off.
        /// </summary>
        private void CheckRemoteSitesSettings()
        {
            if (_workflow.ExportJobForRemoteProofing)
            {
                bool remoteSiteExists = false;

                List<IGMGRemoteSite> remoteSites =
                    new List<IGMGRemoteSite>(SystemPools.RemoteSitePool.GetAllRemoteSites());

                if (remoteSites != null && remoteSites.Count > 0)
                {
                    foreach(var site in remoteSites)
                    {
                        if (site.ID == _workflow.RemoteSiteId)
                        {
                            remoteSiteExists = true;
                            break;
                        }
                    }
                }

                if (!remoteSiteExists)
                {
                    //unbind the remote site.
                    _workflow.RemoteSiteId = Guid.Empty;
                    _workflow.PrintOnLocalPrinterBeforeExporting = false;
                    _workflow.ExportJobForRemoteProofing = false;
                }
            }
        }

        /// <summary>
        /// Keeps the workflow's own hotfolder when it equals the related one or exists on this
        /// system; otherwise the related hotfolder ID replaces it. Example: an imported hotfolder
        /// H1 unknown here, with related ID H2, gives H2.
        /// </summary>
        private void CheckRelatedHfId()
        {
            if (_workflow.Hotfolder != _relatedHotfolderIDForImport && !SystemPools.HotfolderPool.CheckDoesHotfolderExist(_workflow.Hotfolder))
            {
                _workflow.Hotfolder = _relatedHotfolderIDForImport;
            }
        }

        /// <summary>
        /// Activates the queued entities in four passes: papers, calibration containers, standard
        /// details, then spot color details. Each item adds 100/total percent to the reported
        /// progress. Example: 2 papers, 1 container, 1 detail and no spot colors give a total of 4
        /// and progress 25, 50, 75, 100, followed by a final 100. With nothing queued, only the
        /// message and 100 are reported.
        /// </summary>
        protected override void ActivateEntity()
        {
            double totalItems = _papersToActivate.Count + _calibrationsToActivate.Count + _standardDetailsToActivate.Count + _spotColorDetailsToActivate.Count;
            double currentItemsBeforeChangingMainStep = 0;
            #region Message for user
            OnJobChanged(QuarorioExportImportResource.QuarorioExportImportHotfolder_SavingInDatabase, QuarorioExportImportMessageType.Regular);
            #endregion

            #region Progress for 1st iteration
            for (int i = 0; i < _papersToActivate.Count; i++)
            {
                // (i+1)*100 is computed as an integer and then divided by the double total, so the
                // share is only truncated by the final cast to int.
                double currentItems = (i + 1) * 100 / totalItems;
                OnProgressChanged((int) currentItems);

                ExportImportSystem.EntityUpdate.Activation.Activate<PaperTypeClass>(_papersToActivate[i]);

                // The first loop updates the base after every item; the later loops update it only
                // after their last item, which gives the same value.
                currentItemsBeforeChangingMainStep = currentItems;
            }
            #endregion

            #region Progress for 2nd iteration
            for (int i = 0; i < _calibrationsToActivate.Count; i++)
            {
                double currentItems = currentItemsBeforeChangingMainStep + (i + 1) * 100/ totalItems;
                OnProgressChanged((int) currentItems);

                ExportImportSystem.EntityUpdate.Activation.Activate<CaliContainer>(_calibrationsToActivate[i]);

                if (i == _calibrationsToActivate.Count - 1)
                {
                    currentItemsBeforeChangingMainStep = currentItems;
                }
            }
            #endregion

            #region Progress for 3rd iteration
            for (int i = 0; i < _standardDetailsToActivate.Count; i++)
            {
                double currentItems = currentItemsBeforeChangingMainStep + (i + 1) * 100 / totalItems;
                OnProgressChanged((int) currentItems);

                ExportImportSystem.EntityUpdate.Activation.Activate<StandardDetail>(_standardDetailsToActivate[i]);
                if (i == _standardDetailsToActivate.Count - 1)
                {
                    currentItemsBeforeChangingMainStep = currentItems;
                }
            }
            #endregion

            #region Progress for 4rd iteration
            for (int i = 0; i < _spotColorDetailsToActivate.Count; i++)
            {
                double currentItems = currentItemsBeforeChangingMainStep + (i + 1) * 100/totalItems;
                OnProgressChanged((int) currentItems);

                ExportImportSystem.EntityUpdate.Activation.Activate<SpotColorDetail>(_spotColorDetailsToActivate[i]);

                if (i == _spotColorDetailsToActivate.Count - 1)
                {
                    currentItemsBeforeChangingMainStep = currentItems;
                }
            }

            OnProgressChanged(100);
            #endregion
        }

        /// <summary>
        /// Fills the activation lists per printer, each entry with a progress message. A proof
        /// standard detail, spot color details, calibration container or paper that exists locally
        /// but is not activated is queued. A queued calibration container also has every printer
        /// calibration not yet outdated marked outdated and saved, and gets a default printer
        /// calibration if it has none.
        /// </summary>
        private void CheckActivationStatusForUsedEntities(IWorkflow workflow)
        {
            foreach (var printer in workflow.WFPrinterSettings)
            {
                StandardDetail detail = SystemPools.StdPool.GetDetail(printer.Value.ProofStandardDetailID);
                if(detail != null && detail.ActivationStatus != ActivationStatus.Activated)
                {
                    _standardDetailsToActivate.Add(printer.Value.ProofStandardDetailID);
                    OnJobChanged(string.Format(QuarorioExportImportResource.Import_MessageInProgressDlgAboutItemsToActivateProofStandard, detail.ParentName), QuarorioExportImportMessageType.Regular);
                }

                foreach (var ssItem in printer.Value.SpotSetItems)
                {
                    SpotColorDetail scDetail = SystemPools.SpotColorPool.GetDetail(ssItem.SpotSetDetailID);
                    if (scDetail != null && scDetail.ActivationStatus != ActivationStatus.Activated)
                    {
                        _spotColorDetailsToActivate.Add(ssItem.SpotSetDetailID);
                        OnJobChanged(string.Format(QuarorioExportImportResource.Import_MessageInProgressDlgAboutItemsToActivateSpotColor, scDetail.ParentName), QuarorioExportImportMessageType.Regular);
                    }
                }

                CaliContainer caliContainer = SystemPools.CaliContainers.Get(printer.Value.CalibrationSet.CaliContainerID);
                if (caliContainer != null && caliContainer.ActivationStatus != ActivationStatus.Activated)
                {
                    PrinterCaliColection printerCalibrationCollection = SystemPools.PrinterCalibrationPool.Get(caliContainer);
                    PrinterCaliColection outdatedPrinterCalibrationCollection = new PrinterCaliColection();

                    foreach (PrinterCali printerCalibration in printerCalibrationCollection)
                    {
                        if (!printerCalibration.CalibrationOutdated)
                        {
                            printerCalibration.CalibrationOutdated = true;
                            outdatedPrinterCalibrationCollection.Add(printerCalibration);
                        }
                    }

                    SystemPools.PrinterCalibrationPool.SetPrinterCalis(outdatedPrinterCalibrationCollection); 

                    // The default calibration is created when the container has no calibrations at
                    // all, not when none had to be marked outdated.
                    if (printerCalibrationCollection.Count == 0)
                    {
                        SystemPools.PrinterPool.CreateDefaultPrinterCali(caliContainer);
                    }

                    _calibrationsToActivate.Add(caliContainer.ID);
                    OnJobChanged(string.Format(QuarorioExportImportResource.Import_MessageInProgressDlgAboutItemsToActivateCalibration, caliContainer.Name), QuarorioExportImportMessageType.Regular);
                }

                PaperTypeClass paper = SystemPools.PaperPool.GetPaperType(printer.Value.MediaID);
                if (paper != null && paper.ActivationStatus != ActivationStatus.Activated)
                {
                    _papersToActivate.Add(printer.Value.MediaID);
                    OnJobChanged(string.Format(QuarorioExportImportResource.Import_MessageInProgressDlgAboutItemsToActivatePaperType, paper.Name), QuarorioExportImportMessageType.Regular);
                }
            }
        }

        /// <summary>
        /// Replaces each strip's name with the name cached for its type on this system. Strips
        /// whose type is not cached keep their imported name.
        /// </summary>
        private void UpdateStripNames()
        {
            foreach (IStrip strip in _workflow.PrerequisiteJobElements.DefaultStripList)
            {
                StripCacheItem item = SystemPools.StripPool.GetStripInfo(strip.StripTypeID);
                if (item != null && strip.Name != item.Name)
                {
                    strip.Name = item.Name;
                }
            }
        }

        /// <summary>
        /// Restores the spot database and gradation paths that SerializationMarkResources marked,
        /// using the same XPath selections.
        /// </summary>
        private void UpdateSpotColorPaths()
        {
            RestoreFilePaths("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/SpotSets/SpotColorSet[SpotSetType!='EskoSmartColour' and SpotSetType!='SunColor']/SpotDBSource");
            RestoreFilePaths("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/SpotSets/SpotColorSet/Gradation");
        }

        /// <summary>
        /// Mirrors SerializationMarkResources on import. The workflow object does not exist yet, so
        /// the in-use state of each color space and printer standard is read from the InUse nodes
        /// of the XML. The predefined-color-process flag is recomputed from the printers'
        /// StandardDetailID text.
        /// </summary>
        private void UpdateArchivedFilePahts()
        {
            RestoreFilePaths("/WorkflowDef/FilterTemplate/ICCProfileFilters/ICCProfileFilter/ICCProfileFile");

            //PreProcess
            if (IsInUseCheckNode("/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/CMYK/ConvertImage/InUse"))
            {
                RestoreFilePaths("/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/CMYK/ConvertImage/InputProfileICC");
                RestoreFilePaths("/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/CMYK/ConvertImage/InputProfileMX");
                RestoreFilePaths("/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/CMYK/ConvertImage/OutputProfileICC");
            }
            if (IsInUseCheckNode("/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/RGB/ConvertImage/InUse"))
            {
                RestoreFilePaths("/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/RGB/ConvertImage/InputProfileICC");
                RestoreFilePaths("/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/RGB/ConvertImage/InputProfileMX");
                RestoreFilePaths("/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/RGB/ConvertImage/OutputProfileICC");
            }
            if (IsInUseCheckNode("/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/LAB/ConvertImage/InUse"))
            {
                RestoreFilePaths("/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/LAB/ConvertImage/InputProfileICC");
                RestoreFilePaths("/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/LAB/ConvertImage/InputProfileMX");
                RestoreFilePaths("/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/LAB/ConvertImage/OutputProfileICC");
            }
            if (IsInUseCheckNode("/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/Gray/ConvertImage/InUse"))
            {
                RestoreFilePaths("/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/Gray/ConvertImage/InputProfileICC");
                RestoreFilePaths("/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/Gray/ConvertImage/InputProfileMX");
                RestoreFilePaths("/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/Gray/ConvertImage/OutputProfileICC");
            }
            if (IsInUseCheckNode("/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/Multi/ConvertImage/InUse"))
            {
                RestoreFilePaths("/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/Multi/ConvertImage/InputProfileICC");
                RestoreFilePaths("/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/Multi/ConvertImage/InputProfileMX");
                RestoreFilePaths("/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/Multi/ConvertImage/OutputProfileICC");
            }
            RestoreFilePaths("/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/PrintConditionICCFileName");


            //PostProcess
            if (IsInUseCheckNode("/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/CMYK/ConvertImage/InUse"))
            {
                RestoreFilePaths("/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/CMYK/ConvertImage/InputProfileICC");
                RestoreFilePaths("/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/CMYK/ConvertImage/InputProfileMX");
                RestoreFilePaths("/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/CMYK/ConvertImage/OutputProfileICC");
            }
            if (IsInUseCheckNode("/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/RGB/ConvertImage/InUse"))
            {
                RestoreFilePaths("/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/RGB/ConvertImage/InputProfileICC");
                RestoreFilePaths("/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/RGB/ConvertImage/InputProfileMX");
                RestoreFilePaths("/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/RGB/ConvertImage/OutputProfileICC");
            }
            if (IsInUseCheckNode("/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/LAB/ConvertImage/InUse"))
            {
                RestoreFilePaths("/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/LAB/ConvertImage/InputProfileICC");
                RestoreFilePaths("/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/LAB/ConvertImage/InputProfileMX");
                RestoreFilePaths("/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/LAB/ConvertImage/OutputProfileICC");
            }
            if (IsInUseCheckNode("/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/Gray/ConvertImage/InUse"))
            {
                RestoreFilePaths("/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/Gray/ConvertImage/InputProfileICC");
                RestoreFilePaths("/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/Gray/ConvertImage/InputProfileMX");
                RestoreFilePaths("/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/Gray/ConvertImage/OutputProfileICC");
            }
            if (IsInUseCheckNode("/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/Multi/ConvertImage/InUse"))
            {
                RestoreFilePaths("/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/Multi/ConvertImage/InputProfileICC");
                RestoreFilePaths("/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/Multi/ConvertImage/InputProfileMX");
                RestoreFilePaths("/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/Multi/ConvertImage/OutputProfileICC");
            }
            RestoreFilePaths("/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/PrintConditionICCFileName");

            // Becomes true as soon as one printer's ColorProcessStandard StandardDetailID text
            // equals the text of Guid.Empty. Printers without that node are skipped.
            bool printersContainPredefinedRelatedColorProcess = false;
            foreach (XmlNode node in _resourceXml.SelectNodes("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings"))
            {
                XmlNode proofStdDetailId = node.SelectSingleNode("WFPrinterProperties/ColorProcessStandard/StandardDetailID");
                if (proofStdDetailId != null)
                {
                    string sId = proofStdDetailId.InnerText;
                    if (sId == Guid.Empty.ToString())
                    {
                        printersContainPredefinedRelatedColorProcess = true;
                        break;
                    }
                }
            }

            //related color process of wing
            if (printersContainPredefinedRelatedColorProcess)
            {
                XmlNode typeOfProfile = _resourceXml.SelectSingleNode("/WorkflowDef/ColorManagement/ColorProcessStandard/TypeOfProfile");

                // The TypeOfProfile text must name a ProfileType member, or Enum.Parse throws.
                // Types other than the three listed restore nothing.
                switch ((ProfileType)Enum.Parse(typeof(ProfileType), typeOfProfile.InnerText))
                {
                    case ProfileType.MxProfile:
                        RestoreFilePaths("/WorkflowDef/ColorManagement/ColorProcessStandard/MX/Contone");
                        RestoreFilePaths("/WorkflowDef/ColorManagement/ColorProcessStandard/MX/DotProof");
                        RestoreFilePaths("/WorkflowDef/ColorManagement/ColorProcessStandard/MX/ICCCharacterization");
                        break;
                    case ProfileType.ICCProfile:
                        RestoreFilePaths("/WorkflowDef/ColorManagement/ColorProcessStandard/ICC/Input");
                        RestoreFilePaths("/WorkflowDef/ColorManagement/ColorProcessStandard/ICC/Output");
                        break;
                    case ProfileType.MxnProfile:
                        RestoreFilePaths("/WorkflowDef/ColorManagement/ColorProcessStandard/MXN/Contone");
                        RestoreFilePaths("/WorkflowDef/ColorManagement/ColorProcessStandard/MXN/DotProof");
                        RestoreFilePaths("/WorkflowDef/ColorManagement/ColorProcessStandard/MXN/ICCCharacterization");
                        break;
                }
            }
            //else for each printers proof standard
            if (IsInUseCheckNode("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/MX/InUse"))
            {
                RestoreFilePaths("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/MX/Contone");
                RestoreFilePaths("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/MX/DotProof");
                RestoreFilePaths("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/MX/ICCCharacterization");
            }
            if (IsInUseCheckNode("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/ICC/InUse"))
            {
                RestoreFilePaths("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/ICC/Input");
                RestoreFilePaths("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/ICC/Output");
            }
            if (IsInUseCheckNode("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/MXN/InUse"))
            {
                RestoreFilePaths("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/MXN/Contone");
                RestoreFilePaths("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/MXN/DotProof");
                RestoreFilePaths("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/MXN/Output");
                RestoreFilePaths("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/MXN/ICCCharacterization");
            }

            // Calibration sets & calibration profiles
            RestoreFilePaths("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessCalibration/Calibration");
            RestoreFilePaths("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessCalibration/PrinterICC");

            // LogoOutput
            RestoreFilePaths("/WorkflowDef/DefaultAdditionalJobElements/Label/LabelElements/LabelElement[LabelType/ContentType = 'CustomerLogo']/ImagePathName");
        }

        /// <summary>
        /// Returns true only for the exact lower-case text "true" in the first matching node; a
        /// missing node gives false.
        /// </summary>
        private bool IsInUseCheckNode(string xPath)
        {
            XmlNode node = _resourceXml.SelectSingleNode(xPath);
            if (node != null && node.InnerText == "true")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Passes each matching node's outer XML to RestoreArchivedFiles and, on success, copies
        /// the inner text of the returned element into the node. A node whose current text or
        /// returned text is empty is left unchanged, so unset paths stay unset.
        /// </summary>
        private void RestoreFilePaths(string xPath)
        {
            XmlNodeList nodeList = _resourceXml.SelectNodes(xPath);

            for (int i = 0; i < nodeList.Count; i++)
            {
                string newXml;
                if (RestoreArchivedFiles(nodeList[i].OuterXml, out newXml))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(newXml);

                    if (!string.IsNullOrEmpty(nodeList[i].InnerText) &&
                        !string.IsNullOrEmpty(doc.DocumentElement.InnerText))
                    {
                        nodeList[i].InnerText = doc.DocumentElement.InnerText;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces several IDs with the target of the first conversion registered for them on this
        /// system. This covers the color process standard detail and, per printer, the calibration
        /// binding, calibration container, proof standard detail and related color process detail.
        /// Example: a container ID with conversions [X to Y, X to Z] becomes Y; an ID without
        /// conversions is kept.
        /// </summary>
        private void CheckIds()
        {
            IList<IConversion> l = SystemPools.EntityConversionPool.GetConversionsForSourceId(_workflow.ColorManagementSettings.ColorProcess.StandardDetailID);

            if (l.Count > 0)
                _workflow.ColorManagementSettings.ColorProcess.StandardDetailID = l[0].TargetId;

            foreach (var printer in _workflow.WFPrinterSettings.Values)
            {
                l = SystemPools.EntityConversionPool.GetConversionsForSourceId(printer.CalibrationSet.CaliContainerBindingID);

                if (l.Count > 0)
                    printer.CalibrationSet.CaliContainerBindingID = l[0].TargetId;

                l = SystemPools.EntityConversionPool.GetConversionsForSourceId(printer.CalibrationSet.CaliContainerID);

                if (l.Count > 0)
                    printer.CalibrationSet.CaliContainerID = l[0].TargetId;

                l = SystemPools.EntityConversionPool.GetConversionsForSourceId(printer.ProofStandardDetailID);

                if (l.Count > 0)
                    printer.ProofStandardDetailID = l[0].TargetId;

                l = SystemPools.EntityConversionPool.GetConversionsForSourceId(printer.RelatedColorProcess.StandardDetailID);

                if (l.Count > 0)
                    printer.RelatedColorProcess.StandardDetailID = l[0].TargetId;
            }
        }

        /// <summary>
        /// Saves the related child tasks of every workflow being imported, grouped by kind and
        /// processed in a fixed order. Media come first, then calibration sets, calibration set
        /// bindings, standards, spot colors, label templates and all others. Each workflow's backup
        /// folder, calibration files, related color process and strips are then refreshed, and the
        /// workflows are written to the pool, connected and given their states. Any exception is
        /// logged and ends the save without being rethrown.
        /// </summary>
        protected override void SaveEntityToColorProof()
        {
            try
            {
                List<IExportImportTask> mediaTasks = new List<IExportImportTask>();
                List<IExportImportTask> caliSetBindingTasks = new List<IExportImportTask>();
                List<IExportImportTask> caliSetTasks = new List<IExportImportTask>();
                List<IExportImportTask> standardTasks = new List<IExportImportTask>();
                List<IExportImportTask> spotTasks = new List<IExportImportTask>();
                List<IExportImportTask> otherTasks = new List<IExportImportTask>();
                List<IExportImportTask> labelTemplateTasks = new List<IExportImportTask>();

                #region fill iexport task collections
                foreach (IQuarorioImportCompareResult compareResult in QuarorioImportCompareResults)
                {
                    // A compare result contributes its related tasks when the user chose to import
                    // it or when this whole task imports as a reference.
                    if (compareResult.DoImport || ImportAsReference)
                    {
                        #region Update the order of the objects related to a workflow before saving
                        if (RelatedExportImportTasks.ContainsKey(compareResult.DataTypeID))
                        {
                            foreach (IExportImportTask task in RelatedExportImportTasks[compareResult.DataTypeID])
                            {
                                if (task is IExportImportMedia)
                                {
                                    mediaTasks.Add(task);
                                }
                                else if (task is IExportImportCaliSetBinding)
                                {
                                    caliSetBindingTasks.Add(task);
                                }
                                else if (task is IExportImportCaliSets)
                                {
                                    caliSetTasks.Add(task);
                                }
                                else if (task is IExportImportStandard)
                                {
                                    standardTasks.Add(task);
                                }
                                else if (task is IExportImportSpot)
                                {
                                    spotTasks.Add(task);
                                }
                                else if (task is IExportImportLabelTemplate)
                                {
                                    labelTemplateTasks.Add(task);
                                }
                                else
                                {
                                    otherTasks.Add(task);
                                }
                            }
                        }
                        #endregion
                    }
                }
                #endregion

                ProcessRelatedTasks(mediaTasks);
                ProcessRelatedTasks(caliSetTasks);
                ProcessRelatedTasks(caliSetBindingTasks);
                ProcessRelatedTasks(standardTasks);
                ProcessRelatedTasks(spotTasks);
                ProcessRelatedTasks(labelTemplateTasks);
                ProcessRelatedTasks(otherTasks);

                #region update workflows
                foreach (IWorkflow workflow in Workflows)
                {
                    // Check backup folder
                    if (workflow.CleanupSettings.DoBackup)
                    {
                        // A missing backup folder is created. Unsupported-path, I/O and argument
                        // errors are ignored, so an unusable folder path does not stop the save.
                        if (!String.IsNullOrEmpty(workflow.CleanupSettings.DestinationFolder))
                        {
                            if (!Directory.Exists(workflow.CleanupSettings.DestinationFolder))
                            {
                                try
                                {
                                    Directory.CreateDirectory(workflow.CleanupSettings.DestinationFolder);
                                }
                                catch (NotSupportedException)
                                {
                                }
                                catch (IOException)
                                {
                                }
                                catch (ArgumentException)
                                {
                                }
                            }
                        }
                    }

                    // Reset Calibration sets
                    foreach (KeyValuePair<Guid, IWFPrinterProperties> printer in workflow.WFPrinterSettings)
                    {
                        // Printers whose calibration container does not exist here keep their
                        // calibration settings unchanged.
                        if (!SystemPools.CaliContainers.CaliContainerExist(printer.Value.CalibrationSet.CaliContainerID))
                        {
                            continue;
                        }

                        printer.Value.CalibrationSet.ResetCaliFileAndPrinterICC(SystemPools.CaliContainers, SystemPools.PrinterPool, printer.Key);
                    }

                    // Set ColorProcessStandard
                    foreach (KeyValuePair<Guid, IWFPrinterProperties> printer in workflow.WFPrinterSettings)
                    {
                        try
                        {
                            // Refreshes the related color process from its standard detail,
                            // forcing profile path updates. A failure is logged for that printer
                            // and the loop continues.
                            printer.Value.RelatedColorProcess.SetFromStandardDetailWithForceProfilePathsUpdate(SystemPools.StdPool, printer.Value.RelatedColorProcess.StandardDetailID);
                        }
                        catch (Exception ex)
                        {
                            Logging.LogException(ex);
                        }
                    }

                    ExportImportSystem.WorkflowManager.VisitWorkflowStrips(workflow);
                }
                #endregion

                #region update Workflows in SystemPool
                foreach (IQuarorioImportCompareResult compareResult in QuarorioImportCompareResults)
                {
                    // Unlike the first loop, an import as reference only updates workflows whose
                    // compare result allows import.
                    if (compareResult.DoImport || (ImportAsReference && compareResult.ImportPossible))
                    {
                        IWorkflow workflow = Workflows.Find(delegate(IWorkflow wf) { return wf.ID == compareResult.DataTypeID; });
                        if (workflow != null)
                        {
                            if (!workflow.IsActive)
                            {
                                workflow.IsActive = true;
                            }

                            // An overwrite keeps the local workflow's position in the sequence
                            // order.
                            if (compareResult.OverwritePossible && compareResult.DoImport && !ImportAsReference)
                            {
                                IWorkflow oldWorkflow = SystemPools.WorkflowPool.GetWorkflow(workflow.ID);
                                if (oldWorkflow != null)
                                {
                                    // reset the sequence order index as it was before, if we overwrite workflow definition
                                    workflow.SequenceOrderIndex = oldWorkflow.SequenceOrderIndex;                                    
                                }
                            }

                            //Check if exists workflows assigned to corresponding HF.
                            bool hasConnectedWorkflows = SystemPools.WorkflowPool.HasActiveWorkflowAssigned(workflow.Hotfolder);

                            // The workflow's values are converted to the system's default units
                            // before storing, and its Unit is set to match.
                            ExportImportSystem.WorkflowAccessor.ChangeUnit(ExportImportSystem.SystemDefaults.DefaultScreenUnit, ExportImportSystem.SystemDefaults.DefaultUnit, SystemPools.Units.GetPoolDic(), workflow);
                            workflow.Unit = ExportImportSystem.SystemDefaults.DefaultUnit;
                            if (SystemPools.WorkflowPool.UpdateWorkflowPool(workflow).Succeeded)
                            {
                                if (!_containsObsoleteOpenColorStandard)
                                {
                                    // Connection, the Warn state and hotfolder activation are
                                    // skipped when an obsolete open color standard was processed.
                                    // The hotfolder is switched to Active only if it had no active
                                    // workflow before, is idle and carries exactly the
                                    // no-workflows message.
                                    if (ExportImportSystem.WorkflowManager.VisitWorkflowConnection(workflow).Succeeded &&
                                       SystemPools.WorkflowPool.SetWorkflowState(workflow.ID, WorkflowState.Warn, string.Empty).Succeeded &&
                                       !hasConnectedWorkflows && workflow.IsActive)
                                    {
                                        IHotfolder hotfolder = SystemPools.HotfolderPool.GetHotfolder(workflow.Hotfolder);
                                        if (hotfolder.CurrentState == HotFolderState.Idle && hotfolder.Message == Localized.Resources.Properties.Resources.HotfolderDetails_NoWorkflows)
                                        {
                                            SystemPools.HotfolderPool.SetHotfolderState(workflow.Hotfolder, HotFolderState.Active, string.Empty);
                                        }
                                    }
                                }

                                // A workflow without any file format filter is stored but set to
                                // the Error state, with the input page tip as message.
                                if (workflow.Filter.FileFormatFilterCollection == null || workflow.Filter.FileFormatFilterCollection.Count == 0)
                                {
                                    workflow.Message = Localized.Resources.Properties.Resources.Dialogs_Workflow_InputPage_NoFormatSelTip;

                                    SystemPools.WorkflowPool.SetWorkflowState(workflow.ID, WorkflowState.Error, Localized.Resources.Properties.Resources.Dialogs_Workflow_InputPage_NoFormatSelTip);
                                }
                            }
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);               
            }
        }

        /// <summary>
        /// Decides per task from its first compare result. Without detail differences, the task is
        /// saved when import is possible without overwrite, or when overwrite is possible and the
        /// user chose import. With detail differences, it is saved once as soon as one detail
        /// result meets the same condition. Example: ImportPossible true and OverwritePossible
        /// false saves, while OverwritePossible true with DoImport false does not. Tasks without
        /// compare results are not saved.
        /// </summary>
        private void ProcessRelatedTasks(List<IExportImportTask> relatedTasks)
        {
            foreach (IExportImportTask task in relatedTasks)
            {
                if (task is QuarorioExportImportStandard)
                {
                    QuarorioExportImportStandard item = task as QuarorioExportImportStandard;
                    _containsObsoleteOpenColorStandard = item.IsObsoleteOpenColorStandard;
                }

                if (task.QuarorioImportCompareResults != null && task.QuarorioImportCompareResults.Count > 0)
                {
                    IQuarorioImportCompareResult compareResult = task.QuarorioImportCompareResults[0];
                    if (compareResult.DetailsDifferences == null || compareResult.DetailsDifferences.Count == 0)
                    {
                        if ((compareResult.ImportPossible && !compareResult.OverwritePossible) ||
                            (compareResult.OverwritePossible && compareResult.DoImport))
                        {
                            task.DeserializeSaveInColorProof(false);
                        }
                    }
                    else
                    {
                        foreach (IQuarorioImportCompareResult subResult in compareResult.DetailsDifferences)
                        {
                            if ((subResult.ImportPossible && !subResult.OverwritePossible) ||
                               (subResult.OverwritePossible && subResult.DoImport))
                            {
                                task.DeserializeSaveInColorProof(false);
                                break;
                            }
                        }
                    }
                }
            }
        }

        #region Extracting Reference part from WorkflowDefinition XMl

        /// <summary>
        /// Moves the reference nodes out of _resourceXml and parses them as a WorkflowDefRefs
        /// document. A second call finds nothing left to move and returns an empty root.
        /// </summary>
        protected XmlDocument GetWorkflowReferences()
        {
            XmlDocument returnRefs = new XmlDocument();
            StringBuilder refsXml = SplitMergedWorkflow();
            returnRefs.LoadXml(refsXml.ToString());
            return returnRefs;
        }

        #endregion

        /// <summary>
        /// Delegates to the capability checker created in InitData.
        /// </summary>
        private void CheckImportCapabilties()
        {
            _impexCapabilities.CheckImportCapabilties(ExportImportSystem, _workflow);
        }

        /// <summary>
        /// Uses this system's RIP output folder only when it is set and exists; otherwise the
        /// imported folder stays. When it does exist, the node must be present in the XML.
        /// </summary>
        private void UseCurrentRipOutputFolder()
        {
            XmlNode node = _resourceXml.SelectSingleNode("/WorkflowDef/RipProperties/AdvancedRipProperties/RipOutputFolder");
            string val =
                ExportImportSystem.SystemDefaults.RipProperties.AdvancedRipProperties.RipOutputFolder;

            if (!string.IsNullOrEmpty(val) && Directory.Exists(val))
            {
                node.InnerText = val;
            }
        }

        /// <summary>
        /// Splits the merged workflow. 
        /// Removing reference and lengthy tags from Workflow Definintion which must be saved in DB and also saving them in a string builder for later usage.
        /// </summary>
        /// <returns>Xml part with references</returns>
        private StringBuilder SplitMergedWorkflow()
        {
            // Paper size and output type nodes are always moved. For nesting and patterns the full
            // object is moved if present, otherwise the name-only node. The declaration names
            // UTF-16 because the text is parsed from a .NET string with LoadXml.
            StringBuilder refsXml = new StringBuilder();

            refsXml.AppendLine("<?xml version=\"1.0\" encoding=\"utf-16\"?>");
            refsXml.AppendLine("<WorkflowDefRefs>");
            RemoveWfRefs("/WorkflowDef/PaperSize", refsXml);
            RemoveWfRefs("/WorkflowDef/OutputType", refsXml);

            if (_resourceXml.SelectSingleNode("/WorkflowDef/NestingTemplateObject") != null)
            {
                RemoveWfRefs("/WorkflowDef/NestingTemplateObject", refsXml);
            }
            else if (_resourceXml.SelectSingleNode("/WorkflowDef/NestingName") != null)
            {
                RemoveWfRefs("/WorkflowDef/NestingName", refsXml);
            }

            if (_resourceXml.SelectSingleNode("WorkflowDef/Pattern") != null)
            {
                RemoveWfRefs("/WorkflowDef/Pattern", refsXml);
            }
            else if (_resourceXml.SelectSingleNode("/WorkflowDef/PatternName") != null)
            {
                RemoveWfRefs("/WorkflowDef/PatternName", refsXml);
            }

            refsXml.AppendLine("</WorkflowDefRefs>");

            return refsXml;
        }

        /// <summary>
        /// Removes the wf refs.
        /// Removing the references from Workflow Definition xml and saving them in string builder for later usage.
        /// </summary>
        /// <param name="xpath">The xpath.</param>
        /// <param name="refsXml">The refs XML.</param>
        private void RemoveWfRefs(string xpath, StringBuilder refsXml)
        {
            // Appends every node matching the XPath to the string builder and removes it from the
            // root element, so the XPath must select direct children of WorkflowDef. An invalid
            // XPath is reported as an import error.
            try
            {
                foreach (XmlNode node in _resourceXml.SelectNodes(xpath))
                {
                    refsXml.AppendLine(node.OuterXml);
                    _resourceXml.DocumentElement.RemoveChild(node);
                }
            }
            catch (XPathException ex)
            {
                throw new QuarorioExportImportException(QuarorioExportImportError.XpathIsNotValid, string.Format(QuarorioExportImportResource.QuarorioExportImportJob_Import_XpathIsNotValid, ex.Message));
            }
        }
        #region Check for imported references

        /// <summary>
        /// A printer without a calibration container needs the calibration license; otherwise the
        /// import stops with CalibrationLicenseMissing.
        /// </summary>
        private void CheckCalibrationSet()
        {
            foreach (Guid printerId in _workflow.WFPrinterSettings.Keys)
            {
                if (_workflow.WFPrinterSettings[printerId].CalibrationSet.CaliContainerID == Guid.Empty &&
                    !ExportImportSystem.ProductInfo.IsLicenseAvailable(Licenses.GMGPLUGIN_COLORPROOF_LICENSE_CALIBRATION))
                {
                    throw new QuarorioExportImportException(QuarorioExportImportError.CalibrationLicenseMissing, QuarorioExportImportResource.QuarorioExportImportWorkflowJob_ImportCall_CaliContainer_NoCustomAllowed);
                }
            }
        }

        /// <summary>
        /// Stops the import when the standard pool returns an empty sequence for the installed
        /// printers; a null result is not treated as empty. For an MX color process tied to a proof
        /// standard, the first MX profile's three profile paths are cleared, and First throws if
        /// there is no MX profile.
        /// </summary>
        private void CheckStandardFiles()
        {
            //Check standard
            IEnumerable<Standard> standardsForInstalledPrinters = SystemPools.StdPool.GetStandardsForInstalledPrinters();
            if (standardsForInstalledPrinters != null && !standardsForInstalledPrinters.GetEnumerator().MoveNext())
            {
                throw new QuarorioExportImportException(QuarorioExportImportError.NotSupportedStandard, QuarorioExportImportResource.Standard_Not_Supported_For_Current_Printer);
            }

            if (_workflow.ColorManagementSettings.ColorProcess.TypeOfProfile == ProfileType.MxProfile)
            {
                if (_workflow.ColorManagementSettings.ProofStandardID != Guid.Empty)
                {
                    IMX profileMX = _workflow.ColorManagementSettings.ColorProcess.Profiles.First((item => item.ProfileType == ProfileType.MxProfile)) as IMX;
                    profileMX.ContoneProfile = string.Empty;
                    profileMX.DotProofProfile = string.Empty;
                    profileMX.ICCCharacterizationProfile = string.Empty;
                }
            }
        }

        /// <summary>
        /// Handles the UserDefinedSpotSets written on export. For each spot ID pending in the
        /// container, SpotColor is added once to RefreshList. A first spot task is deserialized
        /// only to walk each detail's calibration sets and their bindings' papers, which get their
        /// own tasks. A second, event-wired spot task is then added, as in the two-pass handling of
        /// the proof standard.
        /// </summary>
        private void CheckSpotColorSets(List<IExportImportTask> relatedTasks)
        {
            XmlNodeList nodes = _resourceXml.SelectNodes("WorkflowDef/UserDefinedSpotSets/SpotColorName");

            if (nodes != null && nodes.Count > 0)
            {
                for (int i = 0; i < nodes.Count; i++)
                {
                    // The first attribute is SpotColorId, as written by AddUserDefinedSpotColors;
                    // text that is not a GUID throws FormatException.
                    Guid spotId = new Guid(nodes[i].Attributes[0].InnerText);

                    if (ExportImportContainer[spotId] != null && ExportImportContainer[spotId].Value != null &&
                        !ExportImportContainer[spotId].Imported)
                    {
                        if (!RefreshList.Contains("SpotColor"))
                        {
                            RefreshList.Add("SpotColor");
                        }

                        QuarorioExportImportSpot tempSpot = new QuarorioExportImportSpot(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                        tempSpot.CP523Version = this.CP523Version;
                        tempSpot.ImportAsReference = true;
                        tempSpot.DeserializeObject(spotId);

                        foreach (SpotColor spotColor in tempSpot.SpotColors)
                        {
                            foreach (SpotColorDetail detail in spotColor.GetDetails())
                            {
                                foreach (Guid caliSetId in detail.CaliContainerIDs)
                                {
                                    if (ExportImportContainer[caliSetId] != null &&
                                        ExportImportContainer[caliSetId].Value != null &&
                                        !ExportImportContainer[caliSetId].Imported)
                                    {
                                        QuarorioExportImportCaliSets caliSet = new QuarorioExportImportCaliSets(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                                        caliSet.CP523Version = this.CP523Version;
                                        caliSet.JobChanged += ExportImport_ReferenceChanged;
                                        caliSet.ImportAsReference = true;
                                        caliSet.DeserializeObject(caliSetId);
                                        caliSet.JobChanged -= ExportImport_ReferenceChanged;

                                        if (caliSet.CaliContainer != null && caliSet.CaliContainer.Bindings != null)
                                        {
                                            foreach (CaliContainer.Binding binding in caliSet.CaliContainer.Bindings)
                                            {
                                                Guid paperTypeId = binding.PaperType;
                                                if (ExportImportContainer[paperTypeId] != null &&
                                                    ExportImportContainer[paperTypeId].Value != null && !ExportImportContainer[paperTypeId].Imported)
                                                {
                                                    QuarorioExportImportMedia media = new QuarorioExportImportMedia(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                                                    media.CP523Version = this.CP523Version;
                                                    media.JobChanged += ExportImport_ReferenceChanged;
                                                    media.ImportAsReference = true;
                                                    media.DeserializeObject(paperTypeId);
                                                    media.JobChanged -= ExportImport_ReferenceChanged;
                                                    relatedTasks.Add(media);
                                                    CheckIsMediaUsedByOtherWorkflows(paperTypeId, media);
                                                }
                                            }
                                        }

                                        relatedTasks.Add(caliSet);
                                    }
                                }
                            }
                        }

                        QuarorioExportImportSpot spot = new QuarorioExportImportSpot(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                        spot.CP523Version = this.CP523Version;
                        spot.JobChanged += ExportImport_ReferenceChanged;
                        spot.ImportAsReference = true;
                        spot.DeserializeObject(spotId);
                        spot.JobChanged -= ExportImport_ReferenceChanged;
                        relatedTasks.Add(spot);
                    }
                }
            }
        }

        /// <summary>
        /// A name-only reference binds the workflow to the local nesting template of that name, or
        /// warns and clears the reference when none exists. An ID reference gets an import task
        /// when its container entry is pending and is kept when the entry was already imported. A
        /// non-empty ID the container does not hold is warned about and cleared.
        /// </summary>
        private void CheckNestingTemplate(XmlDocument refsDoc, List<IExportImportTask> relatedTasks)
        {
            //check nesting template object
            XmlNode namedNestingTemplateNode;
            if ((namedNestingTemplateNode = refsDoc.SelectSingleNode("/WorkflowDefRefs/NestingName")) != null)
            {
                string nestingTemplateName = namedNestingTemplateNode.InnerText;
                if (SystemPools.NestingTemplatePool.IsNestingTemplateNameInUse(nestingTemplateName))
                {
                    foreach (KeyValuePair<Guid, string> kvpNestingtemplate in
                        SystemPools.NestingTemplatePool.GetNestingTemplateList())
                    {
                        if (kvpNestingtemplate.Value == nestingTemplateName)
                        {
                            _workflow.NestingTemplate = kvpNestingtemplate.Key;
                            break;
                        }
                    }
                }
                else
                {
                    var message = string.Format(QuarorioExportImportResource.QuarorioExportImportWorkflow_ImportCall_ExportedNestingTemplateDoesntExist_Warning, nestingTemplateName);
                    OnJobChanged(message, QuarorioExportImportMessageType.Regular);
                    _workflow.NestingTemplate = Guid.Empty;
                }                      
            }
            else
            {
                Guid nestingTemplateId = _workflow.NestingTemplate;
                if (ExportImportContainer[nestingTemplateId] != null &&
                    ExportImportContainer[nestingTemplateId].Value != null)
                {
                    if (!ExportImportContainer[nestingTemplateId].Imported)
                    {
                        QuarorioExportImportNesting nesting = new QuarorioExportImportNesting(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                        nesting.CP523Version = this.CP523Version;
                        nesting.JobChanged += ExportImport_ReferenceChanged;
                        nesting.ImportAsReference = true;
                        nesting.DeserializeObject(nestingTemplateId);
                        nesting.JobChanged -= ExportImport_ReferenceChanged;
                        relatedTasks.Add(nesting);
                    }
                }
                else
                {
                    if (_workflow.NestingTemplate != Guid.Empty)
                    {
                        var message = string.Format(QuarorioExportImportResource.QuarorioExportImportWorkflow_ImportCall_ExportedNestingTemplateDoesntExist_Warning, nestingTemplateId);
                        OnJobChanged(message, QuarorioExportImportMessageType.Regular);
                        _workflow.NestingTemplate = Guid.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Name-only references are mapped by position. The n-th PatternName replaces the n-th
        /// collection entry with the local pattern ID of that name, or with Guid.Empty plus a
        /// warning; empty entries are then removed. Example: names [P1, X, P2] with P1 and P2 known
        /// give [id1, empty, id2], then [id1, id2]. The collection must hold at least as many
        /// entries as names. ID references get import tasks when pending.
        /// </summary>
        private void CheckSeparationPattern(XmlDocument refsDoc, List<IExportImportTask> relatedTasks)
        {
            //Check patterns
            XmlNodeList nodeList = null;
            if ((nodeList = refsDoc.SelectNodes("/WorkflowDefRefs/PatternName")).Count > 0)
            {
                int index = 0;
                foreach (XmlNode patternName in nodeList)
                {
                    string patName = patternName.InnerText;
                    Dictionary<Guid, string> patterns = SystemPools.PatternPool.GetPatternList();

                    bool found = false;
                    foreach (KeyValuePair<Guid, string> pattern in patterns)
                    {
                        if (pattern.Value == patName)
                        {
                            _workflow.InputSeparation.SeparationPatternCollection[index++] = pattern.Key;
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        var message = string.Format(QuarorioExportImportResource.QuarorioExportImportWorkflow_ImportCall_ExportedPatternDoesntExist_Warning, patName);
                        OnJobChanged(message, QuarorioExportImportMessageType.Regular);
                        _workflow.InputSeparation.SeparationPatternCollection[index++] = Guid.Empty;
                    }
                }
                while (_workflow.InputSeparation.SeparationPatternCollection.Contains(Guid.Empty))
                {
                    _workflow.InputSeparation.SeparationPatternCollection.Remove(Guid.Empty);
                }
            }
            else
            {
                foreach (Guid patId in _workflow.InputSeparation.SeparationPatternCollection)
                {
                    if (ExportImportContainer[patId] != null &&
                        ExportImportContainer[patId].Value != null &&
                        !ExportImportContainer[patId].Imported)
                    {
                        QuarorioExportImportPattern pattern = new QuarorioExportImportPattern(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                        pattern.CP523Version = this.CP523Version;
                        pattern.JobChanged += ExportImport_ReferenceChanged;
                        pattern.ImportAsReference = true;
                        pattern.DeserializeObject(patId);
                        pattern.JobChanged -= ExportImport_ReferenceChanged;
                        relatedTasks.Add(pattern);
                    }
                }
            }
        }

        /// <summary>
        /// A label template still pending in the container gets an import task and the method
        /// returns. Otherwise, a workflow with a default image label has that label updated from
        /// this system's label templates. The LabelTemplateId text must be a valid GUID.
        /// </summary>
        private void CheckLabelTemplate(List<IExportImportTask> relatedTasks)
        {
            XmlNode label = _resourceXml.SelectSingleNode("WorkflowDef/DefaultAdditionalJobElements/Label");

            if (label != null)
            {
                XmlNode labelTemplateId = label.SelectSingleNode("LabelTemplateId");
                if (labelTemplateId != null)
                {
                    Guid templateId = new Guid(labelTemplateId.InnerText);

                    if (ExportImportContainer[templateId] != null && ExportImportContainer[templateId].Value != null && !ExportImportContainer[templateId].Imported)
                    {
                        QuarorioExportImportLabelTemplate tlabel = new QuarorioExportImportLabelTemplate(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                        tlabel.JobChanged += ExportImport_ReferenceChanged;
                        tlabel.ImportAsReference = true;
                        tlabel.DeserializeObject(templateId);
                        tlabel.JobChanged -= ExportImport_ReferenceChanged;
                        relatedTasks.Add(tlabel);
                        return;
                    }
                }
            }

            if (_workflow.PrerequisiteJobElements.DefaultImageLabel != null)
            {
                CommonWorkflowHelpers.UpdateWfImageLabel(_workflow, ((IWorkflowSystem)ExportImportSystem).SystemDB.Entities.LabelTemplates);
            }
        }

        private void CheckStrips(List<IExportImportTask> relatedTasks)
        {
            // strips referenced directly from  Workflow Definition Xml
            CheckStripsInWorkflowDefinitionXml(relatedTasks);

            // strips which are available inside exportimport container as single xmls (can be added for example from manager)
            CheckStripsInExportImportContainers(relatedTasks);
        }

        /// <summary>
        /// Points each default strip whose FilePathName equals an old path at the new path, using
        /// an exact, case-sensitive comparison.
        /// </summary>
        private void UpdateWFChangedPaths(Dictionary<string, string> replacedPathsDictionary)
        {

            if (replacedPathsDictionary != null)
            {
                foreach (KeyValuePair<string, string> changedPath in replacedPathsDictionary)
                {
                    foreach (IStrip stripItem in _workflow.PrerequisiteJobElements.DefaultStripList)
                    {
                        if (stripItem.FilePathName.Equals(changedPath.Key))
                            stripItem.FilePathName = changedPath.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Checks the strips in WF Def Xml.
        /// Check whether oe several strips which are available inside PrerequisiteJobElements/DefaultStripList/Strip/ref where regigtered 
        /// can be previously imported within Workflow Definition Xml itself (being added from job). 
        /// If found strip is already imported, don't import it again and use the result as observer (to remove from final object)
        /// If not found, import it using StripComparer
        /// </summary>
        /// <param name="relatedTasks"></param>
        private void CheckStripsInWorkflowDefinitionXml(List<IExportImportTask> relatedTasks)
        {
            // Handles each strip embedded in the workflow XML. If its ID is unknown locally but a
            // cached strip has identical Params, the embedded ID is replaced throughout the XML by
            // the cached ID in upper-case text. The strip is then added to the container and
            // imported only if the container does not yet hold its ID.
            foreach (XmlNode node in _resourceXml.SelectNodes("WorkflowDef/UserDefinedStrips/Strip"))
            {
                XmlNode idNode = node.SelectSingleNode("ID");
                Guid stripId = new Guid(idNode.InnerText);
                StripCacheItem cacheItem = SystemPools.StripPool.GetStripInfo(stripId);
                if (cacheItem == null)
                {
                    string paramsXml = node.SelectSingleNode("Params").OuterXml;
                    cacheItem = ((IMainPools)SystemPools).StripPool.GetStripWithTheSameParams(paramsXml);

                    if (cacheItem != null)
                    {
                        _resourceXml.InnerXml = _resourceXml.InnerXml.Replace(stripId.ToString().ToUpper(), cacheItem.ID.ToString().ToUpper());
                        idNode.InnerText = cacheItem.ID.ToString().ToUpper();
                        stripId = cacheItem.ID;
                    }
                }

                if (!ExportImportContainer.ContainsItemWithID(stripId))
                {
                    ExportImportContainer.Add(node.OuterXml, stripId);
                    ImportCustomStrip(stripId, relatedTasks);
                }
            }
        }

        /// <summary>
        /// Covers strips the workflow references whose type is unknown locally but which were added
        /// to the container as separate entries; they are imported when pending.
        /// </summary>
        private void CheckStripsInExportImportContainers(List<IExportImportTask> relatedTasks)
        {
            //Strips can be added into exportimport container from manager for examples
            if (_workflow != null && _workflow.PrerequisiteJobElements != null && _workflow.PrerequisiteJobElements.DefaultStripList != null)
            {
                foreach (IStrip strip in _workflow.PrerequisiteJobElements.DefaultStripList)
                {
                    if (SystemPools.StripPool.GetStripInfo(strip.StripTypeID) == null)
                    {
                        if (ExportImportContainer[strip.StripTypeID] != null && ExportImportContainer[strip.StripTypeID].Value != null && !ExportImportContainer[strip.StripTypeID].Imported)
                        {
                            ImportCustomStrip(strip.StripTypeID, relatedTasks);
                        }
                    }
                }
            }           
        }

        /// <summary>
        /// Only an activated channel mapping with a non-empty rule set ID pending in the container
        /// gets an import task.
        /// </summary>
        private void CheckChannelMappingRuleSetsInExportImportContainers(List<IExportImportTask> relatedTasks)
        {
            Guid ruleSetId = _workflow.ColorManagementSettings.ChannelMappingRules.ActiveRuleSetID;
            if (_workflow.ColorManagementSettings.ChannelMappingRules.Activated &&
                ruleSetId != Guid.Empty &&
                ExportImportContainer[ruleSetId] != null &&
                ExportImportContainer[ruleSetId].Value != null &&
                !ExportImportContainer[ruleSetId].Imported)
            {
                QuarorioExportImportMappingRule mappingRule = new QuarorioExportImportMappingRule(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                mappingRule.CP523Version = this.CP523Version;
                // The rule set task is told which workflow it belongs to.
                mappingRule.WorkflowId = _workflow.ID;
                mappingRule.JobChanged += ExportImport_ReferenceChanged;
                mappingRule.ImportAsReference = true;
                mappingRule.DeserializeObject(ruleSetId);
                mappingRule.JobChanged -= ExportImport_ReferenceChanged;
                relatedTasks.Add(mappingRule);
            }
        }

        /// <summary>
        /// Imports the custom strip.
        /// </summary>
        /// <param name="stripID">The strip ID.</param>
        /// <param name="relatedTasks">The related tasks.</param>
        private void ImportCustomStrip(Guid stripID, List<IExportImportTask> relatedTasks)
        {            
            // After the strip is deserialized, the file paths it replaced are rewritten in
            // _resourceXml and in the workflow's default strip list, so both point at the same
            // files.
            QuarorioExportImportStrip strip = new QuarorioExportImportStrip(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
            strip.CP523Version = this.CP523Version;
            strip.JobChanged += ExportImport_ReferenceChanged;
            strip.ImportAsReference = true;
            strip.DeserializeObject(stripID);
            strip.JobChanged -= ExportImport_ReferenceChanged;
            relatedTasks.Add(strip);
            UpdateChangedPaths(strip.StripReplacedPaths);
            UpdateWFChangedPaths(strip.StripReplacedPaths);
        }

        /// <summary>
        /// Each replacement is a plain text replace over the whole XML followed by a reload, so
        /// every occurrence of the old path in the document changes, not only those in strip nodes.
        /// </summary>
        private void UpdateChangedPaths(Dictionary<string, string> replacedPathsDictionary)
        {
            
            if (replacedPathsDictionary != null)
            {
                foreach (KeyValuePair<string, string> changedPath in replacedPathsDictionary)
                {
                    string morphedRips = _resourceXml.OuterXml;
                    morphedRips = morphedRips.Replace(changedPath.Key, changedPath.Value);
                    _resourceXml.LoadXml(morphedRips);
                }
            }
        }
        #endregion

        /// <summary>
        /// Reads the legacy WorkflowDef.xml from the folder, drops its MetaData node and registers
        /// the workflow ID as a main ID. A ProofStandardID unknown on this system is reset to
        /// Guid.Empty before the workflow XML is added to the container. The nesting template
        /// object is then rewrapped as a NestingTemplate element carrying the same assembly and
        /// type attributes. Each Pattern node is added under the ID from its lower-case id child;
        /// both are extracted after the workflow XML was added, so they also remain inside it.
        /// </summary>
        protected override void AddLegacyEntityXmlInContainer(string directoryPath)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(directoryPath,"WorkflowDef.xml"));

            XmlNode tempNode;

            //remove meta info and import settings
            XmlNode mdNode = doc.SelectSingleNode("WorkflowDef/MetaData");
            doc.DocumentElement.RemoveChild(mdNode);

            //main id
            tempNode = doc.DocumentElement.SelectSingleNode("ID");
            XmlNode mainNode = doc.DocumentElement;
            Guid mainId = new Guid(tempNode.InnerText);
            ExportImportContainer.MainIDs.Add(mainId);

            // Proof standard Id
            XmlNode paperSizeNode = doc.SelectSingleNode("WorkflowDef/ColorManagement/ProofStandardID");
            Guid standardId = new Guid(paperSizeNode.InnerText);
            if (SystemPools.StdPool.GetStandard(standardId) == null)
            {
                paperSizeNode.InnerText = Guid.Empty.ToString();
            }

            ExportImportContainer.Add(mainNode.OuterXml, mainId);

            #region Nesting Reference

            // Nesting reference Id
            XmlNode nestingNameNode = doc.SelectSingleNode("WorkflowDef/NestingTemplateObject");

            if (nestingNameNode != null)
            {
                XmlElement nestingEl = doc.CreateElement("NestingTemplate");

                XmlNode idNode = nestingNameNode.SelectSingleNode("ID");
                Guid nestingId = new Guid(idNode.InnerText);

                nestingEl.InnerXml = nestingNameNode.InnerXml;

                String assembly = nestingNameNode.Attributes["assembly"].InnerText;
                String type = nestingNameNode.Attributes["type"].InnerText;

                XmlAttribute assemblyAtt = doc.CreateAttribute("assembly");
                XmlAttribute typeAtt = doc.CreateAttribute("type");

                assemblyAtt.InnerText = assembly;
                typeAtt.InnerText = type;

                nestingEl.Attributes.Append(assemblyAtt);
                nestingEl.Attributes.Append(typeAtt);

                ExportImportContainer.Add(nestingEl.OuterXml, nestingId);
            }
            #endregion

            #region Pattern
            foreach (XmlNode patNode in doc.SelectNodes("WorkflowDef/Pattern"))
            {
               
                XmlNode idNode = patNode.SelectSingleNode("id");
                Guid patId = new Guid(idNode.InnerText);

                ExportImportContainer.Add(patNode.OuterXml, patId);
            }

            #endregion
        }

        /// <summary>
        /// Detects differences between given objects
        /// </summary>
        protected override void DeserializeCompareDataTypeInstance()
        {
            // Builds the single compare result for the current workflow, and an incompatible
            // printer blocks the import. If a workflow with the same ID exists and the imported
            // name differs from it but is already taken, the imported workflow takes the local
            // name. Identical workflows may still be overwritten when a related task can be
            // overwritten; different ones only when the database allows removing the local
            // workflow. A new ID is imported, renamed until its name is free.
            IQuarorioTypeComparer<IWorkflow> comparer = ComparerFactory.Instance.CreateWorkflowComparer();
            List<KeyValuePair<string, string>> output = null;
            IQuarorioImportCompareResult compareResult = new QuarorioImportCompareResult();
            compareResult.DataTypeID = _workflow.ID;
            compareResult.ImportDataType = CPTypes.ExportImport.ImportDataType.Workflow;
            compareResult.ImportDataTypeName = _workflow.Name;
            compareResult.ImportPossible = true;

            if (_workflowsWithoutCompatiblePrinter.Contains(_workflow.ID))
            {
                compareResult.ImportPossible = false;
                compareResult.OverwritePossible = false;
                compareResult.ImportMessage = string.Format(QuarorioExportImportResource.CompareDataTypeInstance_MessageCombineFormatter,
                        QuarorioExportImportResource.CompareDataTypeInstance_DirectImportNotPossible,
                        string.Format(QuarorioExportImportResource.QuarorioExportImportWorkflow_CompatiblePrinterNotFound, _workflow.Name));
            }
            else
            {
                IWorkflow wfIdCheck = SystemPools.WorkflowPool.GetWorkflow(_workflow.ID);

                if (wfIdCheck != null)
                {
                    //Workflow with the _workflow.ID exists in the DB. We have to check different entities.

                    IWorkflow wfNameCheck = SystemPools.WorkflowPool.GetWorkflowByName(_workflow.Name);
                    if (wfNameCheck != null && wfNameCheck.Name != wfIdCheck.Name)
                    {
                        _workflow.Name = wfIdCheck.Name;
                    }
                    int retVal = comparer.CompareTo(_workflow, wfIdCheck, out output);

                    compareResult.DataTypeDifferences = output;

                    if (retVal == 0)
                    {
                        IExportImportConstantsEnums.QuarorioImportUserCheckStatus status = IExportImportConstantsEnums.QuarorioImportUserCheckStatus.ImportPossible;
                        bool mappingRuleRequivalent = false;

                        // Scans related tasks until one allows overwriting. A mapping rule task
                        // that can be neither imported nor overwritten but has differences ends
                        // the scan and marks the workflow as blocked by it. In every other case,
                        // an overwritable first result or overwritable detail result switches the
                        // status to ImportPossibleWithOverwrite.
                        if (RelatedExportImportTasks.Count > 0 && RelatedExportImportTasks.ContainsKey(_workflow.ID))
                        {
                            foreach (IExportImportTask task in RelatedExportImportTasks[_workflow.ID])
                            {
                                if (task.QuarorioImportCompareResults.Count > 0)
                                {
                                    if (task is QuarorioExportImportMappingRule &&
                                        task.QuarorioImportCompareResults[0].OverwritePossible == false &&
                                        task.QuarorioImportCompareResults[0].ImportPossible == false &&
                                        task.QuarorioImportCompareResults[0].DataTypeDifferences.Count > 0)
                                    {
                                        status = IExportImportConstantsEnums.QuarorioImportUserCheckStatus.ImportPossible;
                                        mappingRuleRequivalent = true;
                                        break;
                                    }
                                    {
                                        if (task.QuarorioImportCompareResults[0].OverwritePossible)
                                        {
                                            status = IExportImportConstantsEnums.QuarorioImportUserCheckStatus.ImportPossibleWithOverwrite;
                                            break;
                                        }
                                    }
                                    foreach (IQuarorioImportCompareResult subCompareResult in task.QuarorioImportCompareResults[0].DetailsDifferences)
                                    {
                                        if (subCompareResult.OverwritePossible)
                                        {
                                            status = IExportImportConstantsEnums.QuarorioImportUserCheckStatus.ImportPossibleWithOverwrite;
                                            break;
                                        }
                                    }
                                }
                                if (status == IExportImportConstantsEnums.QuarorioImportUserCheckStatus.ImportPossibleWithOverwrite)
                                {
                                    break;
                                }
                            }
                        }
                        // An unequal mapping rule that cannot be written blocks the otherwise
                        // identical workflow. Without any overwritable related task, the workflow
                        // is reported as identical and not imported; otherwise overwrite is
                        // offered.
                        if (mappingRuleRequivalent && status == IExportImportConstantsEnums.QuarorioImportUserCheckStatus.ImportPossible)
                        {
                            compareResult.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_OverwriteNotPossible;
                            compareResult.ImportPossible = false;
                            compareResult.OverwritePossible = false;                            
                        }
                        else if (status == IExportImportConstantsEnums.QuarorioImportUserCheckStatus.ImportPossible)
                        {
                            compareResult.ImportMessage = CreateIdenticalItemMessage();
                            compareResult.ImportPossible = false;
                            compareResult.OverwritePossible = false;
                        }
                        else
                        {
                            compareResult.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_OverwritePossible;
                            compareResult.ImportPossible = true;
                            compareResult.OverwritePossible = true;
                        }
                    }
                    else
                    {
                        //workflows with same name and same id would always have same type
                        //so in this loop workflows are different
                        //check whether Overwrite if possible
                        if (!ExportImportSystem.SystemDB.DBCommon.AllowToRemove("Workflow", wfIdCheck.ID))
                        {
                            compareResult.ImportMessage = string.Format(Localized.Resources.Properties.Resources.SystemSupervisor_Error,
                                Localized.Resources.Properties.Resources.Workflow + ": " + wfIdCheck.Name);
                            compareResult.ImportPossible = false;
                            compareResult.OverwritePossible = false;
                        }
                        else
                        {
                            compareResult.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_OverwritePossible;
                            compareResult.OverwritePossible = true;
                        }
                    }
                }
                else
                {
                    //No workflow with the given id exists in the DB.
                    bool renamed = false;
                    bool first = true;
                    // The first clash appends the imported-name suffix, and each later clash
                    // increments it through GetNameWithIncrementedSufix, until the name is free
                    // for this ID. Example: if "WF" is taken, "WF" plus the suffix is tried, then
                    // its incremented form.
                    while (SystemPools.WorkflowPool.IsWorkflowNameInUse(_workflow.ID, _workflow.Name))
                    {
                        if (first)
                        {
                            _workflow.Name += QuarorioExportImportResource.CompareDataTypeInstance_NameSuffix_Imported;
                            compareResult.ImportDataTypeName = _workflow.Name;
                            first = false;
                        }
                        else
                        {
                            _workflow.Name = QuarorioExportImportHelper.GetNameWithIncrementedSufix(_workflow.Name);
                            compareResult.ImportDataTypeName = _workflow.Name;
                        }
                        renamed = true;
                    }
                    if (renamed)
                    {
                        compareResult.ImportMessage = string.Format(QuarorioExportImportResource.CompareDataTypeInstance_MessageCombineFormatter,
                                QuarorioExportImportResource.CompareDataTypeInstance_ImportPossible,
                                QuarorioExportImportResource.CompareDataTypeInstance_ImportedItemIsRenamed);
                        compareResult.Renamed = true;
                    }
                    else
                    {
                        compareResult.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_ImportPossible;
                    }
                }
            }
            // The result list is created on first use, and each call appends one result.
            if (QuarorioImportCompareResults == null)
            {
                QuarorioImportCompareResults = new List<IQuarorioImportCompareResult>();
            }
            QuarorioImportCompareResults.Add(compareResult);
        }
        #endregion
    }
    #endregion
}
