/*
 * Lets a Mutoh print mode report its color mode through a method.
 */
namespace QUARORIO.PrnShared.Mutoh.Capabilities
{
    public interface IMutohBasePrintMode
    {
        MutohColorModeEnum GetColorMode();
    }
}
