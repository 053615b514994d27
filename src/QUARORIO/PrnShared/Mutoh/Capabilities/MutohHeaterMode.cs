/*
 * Mutoh heater modes; Default is 0, so it is default(MutohHeaterMode).
 */
namespace QUARORIO.PrnShared.Mutoh.Capabilities
{
    public enum MutohHeaterMode
    {
        Default = 0,
        Custom  = 1,
        Off     = 2
    }
}
