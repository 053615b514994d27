/*
 * Describes what a printer's built-in measurement device supports: sheet and roll media, and
 * separate strip position limits for proof jobs and calibration-check jobs.
 */
using QUARORIO.Geometrics;

namespace QUARORIO.Printers.IntegratedMeasurementDevices
{
    public interface IPrinterInternalMeasurementDeviceConstraints
    {
        bool SheetSupported { get; }
        bool RollSupported { get; }

        IStripPositionLimits ProofJobLimits { get; }
        IStripPositionLimits CaliCheckJobLimits { get; }
    }
}
