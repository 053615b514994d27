/*
 * Callback taking an enable flag and an ICC simulation profile file name.
 */
namespace QUARORIO.CP.JobImageDlg.Image.ColorManagement.ConversionCTLW
{
    public delegate void EnableICCSimulationProfile(bool enable, string fileName);
}
