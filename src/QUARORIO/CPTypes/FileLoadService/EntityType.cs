/*
 * Enumerates entity kinds. The first six members carry a QUARORIOLabel with display text, the
 * Resources type and a resource search key, while the remaining nine carry none.
 */
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.Properties;

namespace QUARORIO.CPTypes.FileLoadService
{
    /// <summary>
    /// Implicit numbering, so append new entity types at the end to keep existing values.
    /// </summary>
    public enum EntityType
    {
        /// <summary>
        /// Each SearchValue is a shared ContainerServer_UploadDownload_ColumnName_FileType_ prefix
        /// plus the member name, unlike TimeUnits.
        /// </summary>
        [QUARORIOLabel("Proof Standard", ResourceType = typeof(Resources), SearchValue = "ContainerServer_UploadDownload_ColumnName_FileType_ProofStandard")]
        ProofStandard,

        /// <summary>
        /// The display text is the member name split into words, here "Standard Detail" for
        /// StandardDetail, and the key is the shared prefix plus that name.
        /// </summary>
        [QUARORIOLabel("Standard Detail", ResourceType = typeof(Resources), SearchValue = "ContainerServer_UploadDownload_ColumnName_FileType_StandardDetail")]
        StandardDetail,

        [QUARORIOLabel("Spot Color", ResourceType = typeof(Resources), SearchValue = "ContainerServer_UploadDownload_ColumnName_FileType_SpotColor")]
        SpotColor,

        [QUARORIOLabel("Spot Color Detail", ResourceType = typeof(Resources), SearchValue = "ContainerServer_UploadDownload_ColumnName_FileType_SpotColorDetail")]
        SpotColorDetail, 

        [QUARORIOLabel("Calibration", ResourceType = typeof(Resources), SearchValue = "ContainerServer_UploadDownload_ColumnName_FileType_Calibration")]
        Calibration,

        [QUARORIOLabel("Media", ResourceType = typeof(Resources), SearchValue = "ContainerServer_UploadDownload_ColumnName_FileType_Media")]
        Media,
        /// <summary>
        /// From here on no member has a label attribute. SpotColorStandard is 6, right after Media
        /// at 5. To give one a display text and search key, copy the attribute pattern used above.
        /// </summary>
        SpotColorStandard,
        DeviceLink,
        Profile,
        CalibrationGrayscale,
        CalibrationTarget,
        CurveSet,
        OutputCondition,
        ProcessStandard,
        SpotColorCurve,
    }
    
}
