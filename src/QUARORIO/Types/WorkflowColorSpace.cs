/*
 * Color space filter choices, numbered from RGB at 0 to GrayColors at 4.
 */
namespace QUARORIO.Types
{
    public enum WorkflowColorSpace
    {
        RGB,
        LAB,
        CMYKSpotcolor,
        SpotcolorOnly,
        GrayColors
    }
}
