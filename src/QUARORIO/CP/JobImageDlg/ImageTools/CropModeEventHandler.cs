/*
 * Event handler signature carrying a sender and crop mode event arguments.
 */
namespace QUARORIO.CP.JobImageDlg.ImageTools
{
    internal delegate void CropModeEventHandler(object sender, CropModeEventArgs args);
}
