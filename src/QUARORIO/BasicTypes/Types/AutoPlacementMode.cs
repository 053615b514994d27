/*
 * Names automatic image placement options. The values are implicit positions, so Undefined is 0
 * and is the default of an unset field, and MaximumUse is 21.
 */
namespace QUARORIO.BasicTypes.Types
{
    /// <summary>
    /// How images are placed on the paper automatically.
    /// </summary>
    public enum AutoPlacementMode
    {
        Undefined,
        Width,
        AlignToUpperLeftCorner,
        AlignToUpperCenter,
        AlignToCenter,
        AlignToLowerCenter,
        AlignToLowerRightCorner,
        XOnly,
        Optimum,
        NoRotation,
        Rotation_90_and_270,
        LandscapeAndFlip,
        Rotation_90_and_270_reversly,
        Rotation_90_Degrees,
        Rotation_0_and_180,
        ReducedSizeCheck,
        FitToWidth,
        FitToLong,
        FitToShort,
        AutoPlacementOnly,
        AllPagesAndScaling,
        MaximumUse
    }
}
