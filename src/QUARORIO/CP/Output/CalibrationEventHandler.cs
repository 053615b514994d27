/*
 * Handler signature for calibration events, receiving CalibrationEventArgs from the sender.
 */
namespace QUARORIO.CP.Output
{
    public delegate void CalibrationEventAction(object sender, CalibrationEventArgs e);
}
