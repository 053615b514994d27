/*
 * Holds the fixed names shared by export, import, backup and restore of job, strip, standard,
 * calibration, spot color and workflow XML documents. Most entries are XPath expressions: those
 * beginning with "/" select from the document root, and those without it select relative to
 * whatever node they are evaluated against. Other entries are bare element or attribute names,
 * which can only name a single node and cannot select one. A few absolute paths have a bare-name
 * counterpart with the same final step, so one value locates an existing node and the other names
 * a new one. Entries containing "{0}" are templates that must be formatted with an image
 * definition ID before use.
 */
namespace QUARORIO.ExportImport
{  
    /// <summary>
    /// Apart from the two Guid fields, every member is a compile-time constant, and C# copies const
    /// values into each calling assembly at build time, so changing one means rebuilding every
    /// assembly that reads it.
    /// </summary>
    public class QuarorioExportImportConstants
    {       
        //Xpath Expressions            
        public const string XPathToImage =
            "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef/FilePathName";

        /// <summary>
        /// Selects file paths recorded in the source image description of each top-level image
        /// definition, one level deeper than the path in XPathToImage.
        /// </summary>
        public const string XPathToImageFileInfos =
          "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef/SourceImageDescription/FileInfos/FileInfo/FilePathName";

        /// <summary>
        /// Selects image definitions nested under SubImages, so paths of sub-images are gathered
        /// separately from the top-level image.
        /// </summary>
        public const string XPathToImageFileInfoSubImages =
          "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef/SubImages/ImageDef/FilePathName";

        /// <summary>
        /// Same FileInfo node as XPathToImageFileInfos but selects its OrigFilePathName sibling
        /// rather than FilePathName, so both stored paths of one file can be read.
        /// </summary>
        public const string XPathToImageReferencedByProofJobticket =
         "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef/SourceImageDescription/FileInfos/FileInfo/OrigFilePathName";

        public const string XPathToProofControlValidationFile =
            "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef/SourceImageDescription/ProcessDefinition/ProofControlValidation/FilePathName";

        /// <summary>
        /// Combines the sub-image step with the source image description step, reaching file paths
        /// of sub-images' source files.
        /// </summary>
        public const string XPathToImageFileInfoSubImageSourceImageDescription =
            "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef/SubImages/ImageDef/SourceImageDescription/FileInfos/FileInfo/FilePathName";

        /// <summary>
        /// XPath comparisons with a node set are true only if some node matches, so a Strip with no
        /// Enable child fails the predicate and is skipped; only strips whose Enable value is
        /// present and not exactly "false" are selected.
        /// </summary>
        public const string XPathToImageStrips =
          "/Job/ImageIDs/ImageID/FrameTreeRoot/Strips/Strip[Enable!='false']/FilePathName";

        /// <summary>
        /// Template: formatting with ID "7" gives ImageDef[ID='7'], limiting the match to that
        /// image definition. The ID sits inside single quotes, so it must not itself contain a
        /// single quote.
        /// </summary>
        public const string XPathToCommonConvertImageInputProfileICC =
            "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ConvertImageCT/PreprocessForCommonUse/ConvertImage/InputProfileICC";

        public const string XPathToCommonConvertImageInputProfileMX =
            "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ConvertImageCT/PreprocessForCommonUse/ConvertImage/InputProfileMX";

        public const string XPathToCommonConvertImageOutputProfileICC =
            "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ConvertImageCT/PreprocessForCommonUse/ConvertImage/OutputProfileICC";

        /// <summary>
        /// The six ConvertImageCT and ConvertImageLW templates from here on differ only in the
        /// converter element and in CommonUse versus SpecificColorDomain; each converter has input
        /// profiles in ICC and MX form but an output profile in ICC form only.
        /// </summary>
        public const string XPathToSpecificConvertImageInputProfileICC =
            "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ConvertImageCT/PreprocessForSpecificColorDomain/ConvertImage/InputProfileICC";

        public const string XPathToSpecificConvertImageInputProfileMX =
            "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ConvertImageCT/PreprocessForSpecificColorDomain/ConvertImage/InputProfileMX";

        public const string XPathToSpecificConvertImageOutputProfileICC =
            "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ConvertImageCT/PreprocessForSpecificColorDomain/ConvertImage/OutputProfileICC";

        public const string XPathToConvertImageLWInputProfileICC =
            "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ConvertImageLW/PreprocessForCommonUse/ConvertImage/InputProfileICC";

        public const string XPathToConvertImageLWInputProfileMX =
            "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ConvertImageLW/PreprocessForCommonUse/ConvertImage/InputProfileMX";

        public const string XPathToConvertImageLWOutputProfileICC =
            "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ConvertImageLW/PreprocessForCommonUse/ConvertImage/OutputProfileICC";

        public const string XPathToSpecificConvertImageLWInputProfileICC =
            "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ConvertImageLW/PreprocessForSpecificColorDomain/ConvertImage/InputProfileICC";

        public const string XPathToSpecificConvertImageLWInputProfileMX =
            "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ConvertImageLW/PreprocessForSpecificColorDomain/ConvertImage/InputProfileMX";

        public const string XPathToSpecificConvertImageLWOutputProfileICC =
            "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ConvertImageLW/PreprocessForSpecificColorDomain/ConvertImage/OutputProfileICC";

        /// <summary>
        /// These nine templates read the color process standard of one image definition: MX and MXN
        /// each have Contone, DotProof and ICCCharacterization, MXN adds Output, and ICC has Input
        /// and Output.
        /// </summary>
        public const string XPathToColorProcessStandardMXContone =
            "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ColorProcessStandard/MX/Contone";

        public const string XPathToColorProcessStandardMXDotProof =
            "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ColorProcessStandard/MX/DotProof";

        public const string XPathToColorProcessStandardMXICCCharacterization =
            "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ColorProcessStandard/MX/ICCCharacterization";

        public const string XPathToColorProcessStandardICCInput =
            "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ColorProcessStandard/ICC/Input";

        public const string XPathToColorProcessStandardICCOutput =
            "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ColorProcessStandard/ICC/Output";

        public const string XPathToColorProcessStandardMXNContone =
            "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ColorProcessStandard/MXN/Contone";

        public const string XPathToColorProcessStandardMXNDotProof =
            "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ColorProcessStandard/MXN/DotProof";

        public const string XPathToColorProcessStandardMXNICCCharacterization =
            "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ColorProcessStandard/MXN/ICCCharacterization";

        public const string XPathToColorProcessStandardMXNOutput =
            "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef[ID='{0}']/ColorProcessStandard/MXN/Output";

        /// <summary>
        /// No leading slash, so this is relative: evaluated from the document node it matches the
        /// same nodes as "/Job/...", but from any other context node it looks for a Job child of
        /// that node.
        /// </summary>
        public const string XPathToImageRipAdvancedPropertiesDefaultRGB =
            "Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef/RipProperties/AdvancedRipProperties/DefaultRGB";

        public const string XPathToImageRipAdvancedPropertiesDefaultCMYK =
            "Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef/RipProperties/AdvancedRipProperties/DefaultCMYK";

        /// <summary>
        /// JobStrip is a child of FrameTreeRoot, unlike the Strips/Strip nodes selected by
        /// XPathToImageStrips.
        /// </summary>
        public const string XPathToStrip =
           "/Job/ImageIDs/ImageID/FrameTreeRoot/JobStrip/FilePathName";        

        /// <summary>
        /// Selects every label element's image path, so one job can yield several paths.
        /// </summary>
        public const string XPathToLogo =
           "/Job/ImageIDs/ImageID/FrameTreeRoot/Label/LabelElements/LabelElement/ImagePathName";

        public const string XPathToLabelDesignerFilePath =
            "/Job/ImageIDs/ImageID/FrameTreeRoot/Label/LabelDesignerFilePath";

        /// <summary>
        /// Same leaf set as the ImageDef color process standard templates, but without an ID
        /// filter, so it matches the JobStrip of every ImageID in the job.
        /// </summary>
        public const string XPathToJobStripColorProcessStandardMXContone =
            "/Job/ImageIDs/ImageID/FrameTreeRoot/JobStrip/ColorProcessStandard/MX/Contone";

        public const string XPathToJobStripColorProcessStandardMXDotProof =
            "/Job/ImageIDs/ImageID/FrameTreeRoot/JobStrip/ColorProcessStandard/MX/DotProof";

        public const string XPathToJobStripColorProcessStandardMXICCCharacterization =
            "/Job/ImageIDs/ImageID/FrameTreeRoot/JobStrip/ColorProcessStandard/MX/ICCCharacterization";

        public const string XPathToJobStripColorProcessStandardICCInput =
            "/Job/ImageIDs/ImageID/FrameTreeRoot/JobStrip/ColorProcessStandard/ICC/Input";

        public const string XPathToJobStripColorProcessStandardICCOutput =
            "/Job/ImageIDs/ImageID/FrameTreeRoot/JobStrip/ColorProcessStandard/ICC/Output";

        public const string XPathToJobStripColorProcessStandardMXNContone =
           "/Job/ImageIDs/ImageID/FrameTreeRoot/JobStrip/ColorProcessStandard/MXN/Contone";

        public const string XPathToJobStripColorProcessStandardMXNDotProof =
           "/Job/ImageIDs/ImageID/FrameTreeRoot/JobStrip/ColorProcessStandard/MXN/DotProof";

        public const string XPathToJobStripColorProcessStandardMXNICCCharacterization =
           "/Job/ImageIDs/ImageID/FrameTreeRoot/JobStrip/ColorProcessStandard/MXN/ICCCharacterization";

        public const string XPathToJobStripColorProcessStandardMXNOutput =
            "/Job/ImageIDs/ImageID/FrameTreeRoot/JobStrip/ColorProcessStandard/MXN/Output";

        /// <summary>
        /// Calibration and PrinterICC share the ColorProcessCalibration parent with
        /// JobPrinterTypeID.
        /// </summary>
        public const string XPathToColorProcesCalibration =
            "/Job/ColorProcessCalibration/Calibration";

        public const string XPathToColorProcessCalibrationPrinterICC =
            "/Job/ColorProcessCalibration/PrinterICC";

        /// <summary>
        /// The predicate excludes two named spot set types; as with the strip filter, a
        /// SpotColorSet lacking a SpotSetType child fails both comparisons and is skipped too.
        /// </summary>
        public const string XPathToJobSpotColorDatabases =
          "/Job/SpotSets/SpotColorSet[SpotSetType!='EskoSmartColour' and SpotSetType!='SunColor']/SpotDBSource";

        public const string XPathToJobSpotColorGradation =
         "/Job/SpotSets/SpotColorSet/Gradation";

        /// <summary>
        /// Unlike the database and gamut paths below, gradations are selected for every channel
        /// without filtering by database type.
        /// </summary>
        public const string XPathToChannelColorDefinitionGradation =
         "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef/Channels/Channel/ColorDefinition/Gradation";

        /// <summary>
        /// Filters on SpotColorDbType inside ColorDefinition, the channel-level counterpart of the
        /// SpotSetType filter on job spot sets.
        /// </summary>
        public const string XPathToChannelColorDefinitionDataBaseFile =
          "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef/Channels/Channel/ColorDefinition[SpotColorDbType!='EskoSmartColour' and SpotColorDbType!='SunColor']/SpotColorDbPath";

        public const string XPathToChannelColorDefinitionGamutFile =
          "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef/Channels/Channel/ColorDefinition[SpotColorDbType!='EskoSmartColour' and SpotColorDbType!='SunColor']/SpotColorGamut";
                    
        public const string XPathToJobImageIDs =
         "/Job/ImageIDs";

        /// <summary>
        /// Absolute path for locating the element, while DisableModificationAfterJobImportElement
        /// holds the bare name with the same final step for creating it.
        /// </summary>
        public const string XPathToDisableModificationAfterJobImportElement =
         "/Job/DisableModificationAfterJobImport";

        public const string XPathToUsedCalibrationNameElement =
           "/Job/CalibrationName";
        
        //Element Names
        public const string JobRootElement = "Job";

        public const string DisableModificationAfterJobImportElement = "DisableModificationAfterJobImport";

        public const string UsedCalibrationNameElement = "CalibrationName";

        /// <summary>
        /// Attribute names, as opposed to the element names around them.
        /// </summary>
        public const string AttributeArchived = "Archived";

        public const string AttributeFileType = "FileType";

        public const string ImageIDsElement = "ImageIDs";

        public const string ImageIDElement = "ImageID";
        
        public const string FrameTreeRootElement = "FrameTreeRoot";

        public const string PrinterNameElement = "PrinterName";
        
        public const string PaperNameElement = "PaperName";
        
        public const string PaperSizeNameElement = "PaperSizeName";
        
        /// <summary>
        /// Despite the naming style these are absolute XPaths into a job document.
        /// </summary>
        public const string JobPrinter = "/Job/Printer";

        public const string JobRemoteSite_TargetPrinterName = "/Job/TargetPrinterName";

        /// <summary>
        /// Bare-name counterpart of JobRemoteSite_TargetPrinterName, for writing the element where
        /// the other reads it.
        /// </summary>
        public const string JobRemoteSite_TargetPrinterName_Write = "TargetPrinterName";

        public const string JobPrinterTypeID = "/Job/ColorProcessCalibration/PrinterTypeID";

        /// <summary>
        /// Holds the same value as BackupItemNodeID.
        /// </summary>
        public const string Id = "ID";

        /// <summary>
        /// Targets a document whose root is Printers, not a job.
        /// </summary>
        public const string PrintersPrinterType = "/Printers/Printer/Type";
               
        /// <summary>
        /// Relative path to the advanced RIP properties node; the four names that follow are child
        /// element names under it, and DefaultRGB and DefaultCMYK match the last steps of the two
        /// relative DefaultRGB/DefaultCMYK paths.
        /// </summary>
        public const string JobImageRipAdvacedProperties = "Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef/RipProperties/AdvancedRipProperties";

        public const string RipOutputFolderPath = "RipOutputFolder";        

        public const string DefaultFontDirectoryPath = "DefaultFontDirectory";

        public const string DefaultRGBFilePath = "DefaultRGB";

        public const string DefaultCMYKFilePath = "DefaultCMYK";

        /// <summary>
        /// Paths into a standard document rooted at Standard; MX profiles sit under MX while MXN
        /// profiles sit under MXNProfile.
        /// </summary>
        public const string XPathToInputIcc = "/Standard/Details/Detail/ICC/Input";
        public const string XPathToContoneMx = "/Standard/Details/Detail/MX/Contone";
        /// <summary>
        /// The linked gamut files are siblings of the MX element under Detail, not children of it.
        /// </summary>
        public const string XPathToContoneMxLinkedGamutFile = "/Standard/Details/Detail/OriginalContoneProfileGamutFile";
        public const string XPathToDotProofMx = "/Standard/Details/Detail/MX/DotProof";
        public const string XPathToDotProofMxLinkedGamutFile = "/Standard/Details/Detail/OriginalDotProofProfileGamutFile";
        public const string XPathToIccCharacterizationMx = "/Standard/Details/Detail/MX/ICCCharacterization";

        public const string XPathToContoneMxn = "/Standard/Details/Detail/MXNProfile/Contone";
        public const string XPathToDotProofMxn= "/Standard/Details/Detail/MXNProfile/DotProof";
        public const string XPathToIccCharacterizationMxn = "/Standard/Details/Detail/MXNProfile/ICCCharacterization";

        /// <summary>
        /// Proof control standard files are listed under their own ProofControlStandards element,
        /// apart from Details.
        /// </summary>
        public const string XPathToProofControlStandardFilePath = "/Standard/ProofControlStandards/ProofControlStandard/FilePathName";

        /// <summary>
        /// Strip paths are relative and need a context node that has a Strip child, such as the
        /// document node of a strip file.
        /// </summary>
        public const string ExportImportStripFileNamePath = "Strip/FilePathName";

        /// <summary>
        /// XPath is case sensitive, so the lowercase filepathname here and in
        /// ExportImportStripFilesPath matches only lowercase element names, unlike the FilePathName
        /// used elsewhere.
        /// </summary>
        public const string ExportImportStripImageFileNamePath = "Strip/Params/Preview/Images/Files/filepathname";

        public const string ExportImportStripIdPath = "Strip/ID";

        public const string ExportImportStripNamePath = "Strip/Name";

        public const string ExportImportStripUserDefinedPath = "Strip/UserDefined";

        public const string ExportImportStripWidthPath = "Strip/Params/StripWidth";

        public const string ExportImportStripHeightPath = "Strip/Params/StripHeight";

        public const string ExportImportStripUnitPath = "Strip/Params/StripUnit";

        public const string ExportImportStripMeasurementDeviceIDPath = "Strip/Params/MeasurementDeviceID";

        public const string ExportImportStripStripTypePath = "Strip/Params/StripType";

        /// <summary>
        /// The "*" step matches any child element of FileList, so files are collected whatever
        /// their list element is called.
        /// </summary>
        public const string ExportImportStripFilesPath = "Strip/Params/FileList/*/File/filepathname";

        public const string ExportImportStripChartTemplatePath = "Strip/chart/template";

        /// <summary>
        /// The only strip path with a leading slash, so it always starts at the document root
        /// whatever the context node.
        /// </summary>
        public const string XPathToProofControlStripDefinitionFilePath = "/Strip/ProofControlDefinition";

        public const string StripNode = "Strip";

        /// <summary>
        /// Guid cannot be declared const in C#, so these are static fields built when the type is
        /// first used.
        /// </summary>
        public static System.Guid QuarorioCreator = new System.Guid("{BD1A98C5-4DF2-4a41-A79B-553FB8938B34}");
        public static System.Guid AssemblyPaperCreator = new System.Guid("{72a2e4f9-2802-4c2a-9940-4928a13c4240}");
        
        /// <summary>
        /// Calibration file names; PrelinearizationRGBFileNameElement through
        /// PrelinearizationWhiteFileNameElement list the matching element names in the same order.
        /// </summary>
        public const string PrelinearizationRGBFileName = @"RGB_Prelinearisation.mxc";
        public const string PrelinearizationOGFileName = @"OG_Prelinearisation.mxc";
        public const string PrelinearizationOGVFileName = @"OGV_Prelinearisation.mxc";
        public const string PrelinearizationWhiteFileName = @"White_Prelinearisation.mxc";

        /// <summary>
        /// Relative path rather than a single element name; its first step equals
        /// BackupItemRootNodeCaliSets.
        /// </summary>
        public const string CaliSetRootElement = "CaliContainers/CaliContainer";

        /// <summary>
        /// Relative to a CaliContainer node selected with CaliSetRootElement.
        /// </summary>
        public const string CaliSetDetailsInnerRootElement = "Details/Detail";

        public const string PrinterICCElement = "PrinterICC";

        public const string InitialCalibrationElement = "InitialCalibration";

        public const string FullGamutFileElement = "FullGamutFile";

        public const string OriginalFullGamutFileElement = "OriginalFullGamutFile";

        public const string AdditionalFullGamutFileElement = "AdditionalFullGamutFile";

        public const string PrelinearizationRGBFileNameElement = "RGBPrelinearizationFile";
        public const string PrelinearizationOGFileNameElement = "OGPrelinearizationFile";
        public const string PrelinearizationOGVFileNameElement = "OGVPrelinearizationFile";
        public const string PrelinearizationWhiteFileNameElement = "WhitePrelinearizationFile";

        /// <summary>
        /// Relative spot color path applying the same two-type exclusion as the job and workflow
        /// spot set paths.
        /// </summary>
        public const string ExportImportSpotFileNamePath = "SpotColor/Details/Detail[SpotSetType!='EskoSmartColour' and SpotSetType!='SunColor']/InputPath";

        /// <summary>
        /// Same selection as ExportImportSpotFileNamePath, prefixed with
        /// EnvironmentBackup/SpotColors, where SpotColors equals BackupItemRootNodeSpotColors.
        /// </summary>
        public const string BackupRestoreSpotFileNamePath = "EnvironmentBackup/SpotColors/SpotColor/Details/Detail[SpotSetType!='EskoSmartColour' and SpotSetType!='SunColor']/InputPath";

        /// <summary>
        /// No type filter, so gradation files are taken for every spot color detail.
        /// </summary>
        public const string ExportImportSpotColorGradationPath = "SpotColor/Details/Detail/GradationFiles/GradationFile";

        /// <summary>
        /// Regular string literal, so "\\" is one backslash and the stored value ends with a single
        /// backslash.
        /// </summary>
        public const string BaseDirAcronym = "*FileSystem*\\";

        public const string ProofControlStandardsDirAcronym = "*ProofControlData*\\";

        //Backup-Restore Constants

        public const string BackupItemRootNodeColorConversionPolicies = "ColorConversionPolicies";
        /// <summary>
        /// Root node names for each category of backup item.
        /// </summary>
        public const string BackupItemRootNodeNestingTemplates = "NestingTemplates";
        public const string BackupItemRootNodeSpotColors = "SpotColors";
        public const string BackupItemRootNodeLabelTemplates = "LabelTemplates";
        public const string BackupItemRootNodeStrips = "Strips";
        public const string BackupItemRootNodeMediaSizes = "PaperSizes";
        public const string BackupItemRootNodeBindings = "Bindings";
        public const string BackupItemRootNodeCaliSets = "CaliContainers";
        public const string BackupItemRootNodePatterns = "Patterns";
        public const string BackupItemRootNodeHotfolders = "Hotfolders";
        public const string BackupItemRootNodePrinters = "Printers";
        public const string BackupItemRootNodeFilterTemplates = "FilterTemplates";

        /// <summary>
        /// Node names used inside paper size and printer backup items.
        /// </summary>
        public const string BackupItemNodePaperSizeType = "PaperSizeType";
        public const string BackupItemNodePrinterPaper = "PrinterPaper";
        public const string BackupItemNodeID = "ID";
        public const string BackupItemNodeSize = "Size";

        public const string BackupItemNodePrinter = "Printer";
        public const string BackupItemNodePrinterTypePaper = "PrinterTypePaper";
        public const string BackupItemNodePrinterTypeID = "PrinterTypeID";
        public const string BackupItemNodePaperTypeID = "PaperTypeID";
        public const string BackupItemNodeAdvanced = "Advanced";
        public const string BackupItemNodeType = "Type";


        public const string BackupItemRootNodeWorkflows = "Workflows";
        public const string BackupItemRootNodeDiverse = "Diverse";

        public const string BackupItemRootNodeStandards = "Standards";
        public const string InitialBackupDir = "Enviroment Backup";
        public const string InitialBackupFileName = "QUARORIOBackup";

        public const string BackupItemRootNodeRemoteProofing = "RemoteProofing";
        public const string BackupItemRootNodeRemoteSites = "RemoteSites";
        public const string BackupItemRootNodeRuleSet = "ChannelMappingRuleSets";
        public const string BackupItemRootNodeSmartHotfolderRuleSet = "SmartHotfolderRuleSets";

        /// <summary>
        /// Internal, so visible only inside this assembly.
        /// </summary>
        internal const string VERSION_INFO_STR = "VersionInfo";
        internal const string PRODUCT_INFO_STR = "ProductInfo";
        
        public const int ImportDirectoryNameLength = 30;
        public const string DefaultImportedFilesFolderName = "ImportedFiles";
        public const string DefaultDownloadedFilesFromFtpFolderName = "DownloadedFilesFromFtp";

        /// <summary>
        /// Element names for the proof control add-on section of a backup.
        /// </summary>
        public const string BackupRestoreProofControlAddOnNode = "ProofControlAddOn";
        public const string BackupRestoreProofControlAddOnSetCalibrationToOutdated = "SetCalibrationToOutdated";
        public const string BackupRestoreProofControlAddOnSetPrinterToPaused = "SetPrinterToPaused";
        public const string BackupRestoreProofControlAddOnOutputPathNode = "OutputPath";
        public const string BackupRestoreProofControlAddOnDirectPrintingLogoImageNode = "DirectPrintingLogoImage";
        public const string BackupRestoreProofControlAddOnDirectPrintingModeNode = "DirectPrintingMode";
        public const string BackupRestoreProofControlAddOnExternalPrintingLogoImageNode = "ExternalPrintingLogoImage";
        public const string BackupRestoreProofControlAddOnExternalPrintingModeNode = "ExternalPrintingMode";
        public const string BackupRestoreProofControlAddOnExternalPrintingSpoolerNode = "ExternalPrintingSpooler";
        public const string BackupRestoreProofControlAddOnReportPrintingLogoImageNode = "ReportPrintingLogoImage";
        public const string BackupRestoreProofControlAddOnReportPrintingSpoolerNode = "ReportPrintingSpooler";        
        public const string BackupRestoreProofControlAddOnColorDifferenceMetric = "ColorDifferenceMetric";
        public const string BackupRestoreProofControlAddOnISONorm2016 = "IsoNorm2016";
        public const string BackupRestoreProofControlAddOnMaxColorDifference = "MaximumColorDifference";
        public const string BackupRestoreProofControlAddOnAvgColorDifference = "AverageColorDifference";
        public const string BackupRestoreProofControlAddOnValidationResult = "ValidationResult";

        /// <summary>
        /// Workflow document paths, rooted at WorkflowDef, use the same spot set exclusion as the
        /// job path.
        /// </summary>
        public const string XPathToWorkflowSpotColorDatabases =
          "/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/SpotSets/SpotColorSet[SpotSetType!='EskoSmartColour' and SpotSetType!='SunColor']/SpotDBSource";

        public const string XPathToWorkflowSpotColorGradation =
         "/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/SpotSets/SpotColorSet/Gradation";

        /// <summary>
        /// String comparison in XPath is case sensitive, so the predicate lists both "true" and
        /// "True"; any other spelling, such as "TRUE", is not matched. The path has no leading
        /// slash, so it is relative like the other paths written that way.
        /// </summary>
        public const string XPathToWorkflowBackupDirectoryPath =
        "WorkflowDef/CleanupBackupParams[DoBackup='true' or DoBackup='True']/DestinationFolder";
    }
}
