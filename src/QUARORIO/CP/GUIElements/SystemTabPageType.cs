/*
 * Identifies which system tab page is meant; each member names one page.
 */
namespace QUARORIO.CP.GUIElements
{
    public enum SystemTabPageType
    {
        Diverse,
        ProofControlInline,
        GamutViewer,
        ColorConversionPolices,
        RemoteProofing,
        WebClient,
        CP05Connector,
        HistoryCenter,
        WebPortal
    }
}
