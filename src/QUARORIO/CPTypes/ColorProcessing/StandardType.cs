/*
 * Lists the kinds of standard definition that IColorProcessStandard.TypeOfStandardDefinition
 * holds.
 */
namespace QUARORIO.CPTypes.ColorProcessing
{
    /// <summary>
    /// Implicit numbering: Profile is 0 and OpenColor is 1.
    /// </summary>
    public enum StandardType
    {
        Profile,
        OpenColor,
        Main,
        NotDefined,
        ISO12647,
        MappedIntent,
        Standardized,
        Standardtype_Custom,
        ColorSimulation,
        CorporateColor,
        Custom,
        Dynamic,
        ICC,
        IccNoPre,
        IccStandard,
        MX,
        MXN,
        MxdExt,
        None,
        PDF,
        PDFStandard,
        ServerWorkflow,
        Std_Device_Lin,
        Unknown,
        /// <summary>
        /// Values are implicit, so inserting a member above shifts every later value; add new kinds
        /// here at the end.
        /// </summary>
        Webcolor,
    }
}
