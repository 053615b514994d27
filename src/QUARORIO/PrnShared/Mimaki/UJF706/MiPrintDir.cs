/*
 * Print direction, front or reverse; Front is 0.
 */
namespace QUARORIO.PrnShared.Mimaki.UJF706
{
    public enum MiPrintDir
    {
        Front,
        Reverse
    }
}
