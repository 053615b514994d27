/*
 * Values follow declaration order, and NotSpecified is 0, so it is the default. NotDefined, None,
 * NullValue and Default are each distinct values, not aliases of it.
 */
namespace QUARORIO.BasicTypes.Types
{
    /// <summary>
    /// What a label belongs to (job, image, calibration …).
    /// </summary>
    public enum LabelCategoryType
    {
        NotSpecified,
        Job,
        NotDefined,
        JobLabel,
        Image,
        NullValue,
        ImageLabel,
        JobImageLabel,
        Calibration,
        ColorProcess,
        None,
        XMP,
        WorkFlowSoftProof,
        ProfileProcessor,
        Label,
        Default,
        ExportVariableLabel,
        InfoLabel,
        Proof,
        Printer
    }
}
