/*
 * Lists analysis kinds with explicit numbers; None sits at -1, below the 0 to 12 range of the
 * others.
 */
namespace QUARORIO.Types.Enums
{
    public enum AnalysisType
    {
        None = -1,
        dE = 0,
        dE94_GRAPH = 1,
        dE00 = 2,
        dCMC = 3,
        dCMC_11 = 4,
        dH = 5,
        dCh = 6,
        wdCh = 7,
        CIE94 = 8,
        CIE2000 = 9,
        SpotColor = 10,
        TAC = 11,
        PreviewDarkBackground = 12,
    }
}
