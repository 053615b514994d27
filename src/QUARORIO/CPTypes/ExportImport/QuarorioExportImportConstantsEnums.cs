/*
 * Declares the shared vocabulary of import and export as four enums nested in one class. They name
 * the entity an action concerns, how the action was started, the result code and the kind of file
 * resource. The outer class has no members besides these types, so callers reach them through its
 * name, for example QuarorioExportImportConstantsEnums.QuarorioActionType.Export. No member sets
 * an explicit value, so every number below is the member's position counted from 0.
 */
using System;
using System.Runtime.InteropServices;


namespace QUARORIO.CPTypes.ExportImport
{
    /// <summary>
    /// Groups the import/export enums. The Guid attributes give each type a fixed identity for COM
    /// interop, so keep them unchanged when editing.
    /// </summary>
    [Guid("39147F75-56C0-401b-A3C0-EECD6B384081")]
    public class QuarorioExportImportConstantsEnums
    {
        /// <summary>
        /// Identifies which kind of entity an import or export action concerns.
        /// </summary>
        [Guid("6EBF1568-B45D-4a6a-A95A-31C019D1EE90")]
        public enum QuarorioActionInfo
        {
            /// <summary>
            /// Job is 0, so the default value of QuarorioActionInfo is Job; Caliset, the last
            /// member, is 4.
            /// </summary>
            Job,
            Strip,
            Standard,
            Spot,
            Caliset
        }

        /// <summary>
        /// Records how an action was started. Export is the only value that is not an import.
        /// </summary>
        [Guid("3D12128E-B9BD-4492-978C-42FEA4766A00")]
        public enum QuarorioActionType
        {
            /// <summary>
            /// ManualImport is 0 and is therefore the default value of QuarorioActionType; Export
            /// is 3.
            /// </summary>
            ManualImport,
            AutomaticImport,
            AutomaticFtpDownloadImport,
            Export,
            Save,
            Update,
            OverwriteProof,
            /// <summary>
            /// Re_Import is 7. The trailing comma is legal C# and changes no value. Casting an int
            /// such as 8 to this enum does not check the range, so it yields a value with no named
            /// member.
            /// </summary>
            Re_Import,
        }

        /// <summary>
        /// Lists the result codes for import and export. Members take implicit values from 0 in
        /// declaration order, so inserting or reordering renumbers every later code. Append new
        /// codes at the end.
        /// </summary>
        [Guid("EB0A627F-AF21-4d73-A5C7-2FDE5C6ACDB6")]
        public enum QuarorioExportImportError
        {
            /// <summary>
            /// Has value 0, so an unset or default QuarorioExportImportError reads as NoError.
            /// </summary>
            NoError,
            /// <summary>
            /// GeneralException is 1, and each following code is one more than the one before it.
            /// For example, CouldNotReadDb is 2 and XmlNotValid is 4.
            /// </summary>
            GeneralException,
            CouldNotReadDb,
            CouldNotWriteToDb,
            XmlNotValid,
            XpathIsNotValid,
            ImportCouldNotLoadXml,
            ImportHotFolderListenerErrorOccurred,
            ImportHotFolderPasswordMissing,
            ImportHotFolderPasswordsFileError,
            ImportNoInstalledPrinters,
            ImportFailedToExtractFile,
            FileNotFound,
            ExportFullGamutFileFailed,
            ExportImportToolError,
            ExportFailedToWriteFile,
            ExportFailedToAddArchivedAttribute,
            DownloadHotFolderListenerErrorOccurred,
            DownloadHotFolderPasswordMissing,
            DownloadHotFolderPasswordsFileError,
            DownloadFtpEngineErrorOccurred,
            PrinterUnsupported,
            ExportProofJobticketReferencesArchiveFailed,
            ExportImageArchiveFailed,
            ExportStripsAndLogosFailed,
            ExportForProfilesAndSpotColors,
            ExportForImageAdvancedRipSettings,
            ExportForDisableModificationsNode,
            ExportForUsedCalibrationNameNode,
            ExportAddPrinterTypeFailed,
            ExportFailedToCompressFile,
            ExportAddPrinterName,
            ExportAddPaperName,
            ExportAddPaperSizeName,
            ImportOpenColorFailedNoLicence,
            ImportOpenColorFailedNoConnectionToOCServer,
            ExportOpenColorFailedOCStandardNotFound,
            ImportFailedNoLicenceForSmartAndAutomationHotfolder,
            ImportJobExtractrionFailed,
            ImportJobCouldNotUpdateWorkflowForCurrentSystem,
            ImportJobCalibrationNotExistOnSystem,
            ImportJobStandardNotExistOnSystem,
            ImportJobSameStandardExistOnSystem,
            ImportJobStripNotExistOnSystem,
            ImportJobCompatiblePrinterNotExistOnSystem,
            ImportJobCompatibleCalibrationNotExistOnSystem,
            ImportJobPaperNotExistOnSystem,
            ImportJobPaperSizeNotExistOnSystem,
            UnitConversionFailed,
            ExportStandardNotSupported,
            ExportStandardProfileCannotBeUpdated,
            ExportCaliSetMissingMedia,
            ExportCaliSetFailedToLoadXml,
            ExportCaliSetFailedToTransformXml,
            ExportForPrelinearizationFiles,
            ImportCaliSetInvalidXmlFile,
            ImportCaliSetFailedValidate,
            ImportCaliSetFailedToAddToPool,
            ExportImportBindingMediaMissing,
            ExportBackupStripFailedToAddChartDataToXml,
            StripCreationFailed,
            ImportSpotColorErrorImportedSpotColorIsNotValid,
            ImportEskoSpotFailedNoLicence,
            ExportWorkflowFailedToLoadXml,
            ExportHotfolderFailedToLoadXml,
            ExportLabelFailedToArchive,
            ExportLabelFailedToLoadXml,
            ExportNestingFailedToLoadXml,
            ImportedPatternFailedToExtract,
            ExportFilterTemplateFailedToArchive,
            ExportImportMediaFailedToAddPaper,
            ExportImportMediaFaildToUpdateAdvancedProperties,
            ImportJobMediaSizeCantMatch,
            ImportNotFinishedSuccessfully,
            ImportFailed_NonMandatory,
            PreprocessSpotColorSettingsExportFailed,
            /// <summary>
            /// Is code 76. It shares its name with the Exception.InnerException property, but
            /// inside this enum the name refers only to this member.
            /// </summary>
            InnerException,
            NoProductionDatabaseConnection,
            /// <summary>
            /// UnknownError is 78. It is not the default value; an unset code reads as NoError.
            /// </summary>
            UnknownError,
            XmlContainerErrorMainXml,
            CopyUpdatedProfile,
            EskoSpotColorNotSupported,
            FileNotValid,
            GeneralXmlValidationError,
            GetFrameXmlsForJob,
            ImportXmlJobNotValid,
            TargetPrinterNotFound,
            /// <summary>
            /// Warning is 87 and is listed among the failure codes, so a test such as code !=
            /// NoError also counts it.
            /// </summary>
            Warning,
            ActivateStandardDetailsForbidden,
            ActivateStandardDetailsLinkedCalibrationNotFound,
            ActivationFailed,
            AddExportedFlagFailed,
            CaliSetNotFound,
            CalibrationLicenseMissing,
            CantReadFile,
            /// <summary>
            /// The naming style changes here but the numbering does not:
            /// ERR_EXPORT_CUSTOM_STRIP_FAILED is 95 and ERR_RESOURCE_IS_INVALID is 96.
            /// </summary>
            ERR_EXPORT_CUSTOM_STRIP_FAILED,
            ERR_RESOURCE_IS_INVALID,
            ExportCapabilitiesCheckFailed,
            ExportImportFileNotValid,
            ExportedFileNotValid,
            ExtractDisableModificationAfterImportFailed,
            FailedToDeserialize,
            FailedToValidateMissingUnknownCali,
            ImportFailed,
            ImportProhibited,
            InvalidDocument,
            MeasurementConditionImport_ImportNotPossible,
            NestingInvalidXmlFile,
            NoCompatibleCaliContainerSelected,
            NotExpectedException,
            NotSupportedStandard,
            PatternInvalidXmlFile,
            /// <summary>
            /// The digits are only part of the names: QuarorioImportCallError1 is 112,
            /// QuarorioImportCallError44 is 113 and QuarorioImportCallError48 is 114.
            /// </summary>
            QuarorioImportCallError1,
            QuarorioImportCallError44,
            QuarorioImportCallError48,
            StandardsAPILicenceDifference,
            TargetRunMode3PrinterNotFound,
            XmlDocNotFound,
            /// <summary>
            /// XmlSchemaValidatioError is the last code, 118. A code appended after it gets 119 and
            /// leaves every existing number unchanged.
            /// </summary>
            XmlSchemaValidatioError,
        }

        /// <summary>
        /// Names the kind of file resource handled during import or export. Values count up from 0
        /// in declaration order.
        /// </summary>
        [Guid("74852910-BFCC-439b-8579-3F337ED2A02B")]
        public enum QuarorioExportImportFileResource
        {
            /// <summary>
            /// Profile is 0, so default(QuarorioExportImportFileResource) is Profile, not None;
            /// None is 4.
            /// </summary>
            Profile,
            Gammut,
            SpotDB,
            Gradation,
            None,
        }
    }
}
