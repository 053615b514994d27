/*
 * Lets a VersaUV print mode report its color mode through a method.
 */
namespace QUARORIO.PrnShared.Roland.VersaUV.Capabilities
{
    public interface IRlBasePrintMode
    {
        RlColorModeEnum GetColorMode();
    }
}
