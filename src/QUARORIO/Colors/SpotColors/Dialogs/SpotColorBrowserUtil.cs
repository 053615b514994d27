/*
 * Picks the gamut file for a job's spot color calibration: it starts from the system default,
 * prefers a spectro measurement without UV filter in the job's calibration container, else uses
 * that container's last detail, and logs when the default remains.
 */
using System;
using System.Linq;

namespace QUARORIO.Colors.SpotColors.Dialogs
{
    public class SpotColorBrowserUtil
    {
        public static string GetSpotColorCalibrationGamutFile(QUARORIO.Caching.Interfaces.IJob job, QUARORIO.CPTypes.System.ICaliContainerPool caliContainerPool, QUARORIO.CPTypes.System.IPrinterCalibrationPool printerCalibrationPool, QUARORIO.CPTypes.System.ICPSystemDefaults cpSystemDefaults)
        {
            string gamutFile = cpSystemDefaults.DefaultGamutFile;

            // An empty container ID skips the lookup, so the default is kept.
            if (job.ColorProcess.CaliContainerID != Guid.Empty)
            {
                QUARORIO.CP.CaliContainers.CaliContainer caliContainer = caliContainerPool.Get(job.ColorProcess.CaliContainerID);

                QUARORIO.CP.CaliContainers.CaliContainerDetail genericCaliContainerDetail = null;

                if (caliContainer != null && caliContainer.Details != null)
                {
                    foreach (QUARORIO.CP.CaliContainers.CaliContainerDetail caliContainerDetail in caliContainer.Details)
                    {
                        // Each matching detail overwrites the previous one, so the last spectro
                        // detail without UV filter wins.
                        if (caliContainerDetail.Measurement.DeviceType == QUARORIO.CP.CaliContainers.MeasurementDeviceType.Spectro && !caliContainerDetail.Measurement.UVFilter)
                        {
                            gamutFile = caliContainerDetail.GamutFile;
                        }
                        // Keeps the last detail of any device type as the fallback.
                        genericCaliContainerDetail = caliContainerDetail;
                    }
                }

                //no spectro cali => use spectro csc, or if not existing, use gamut from other container
                if (gamutFile == cpSystemDefaults.DefaultGamutFile && genericCaliContainerDetail != null)
                {
                    // The check compares against the default by value, so a spectro detail whose
                    // gamut file equals the default is also replaced here.
                    gamutFile = genericCaliContainerDetail.GamutFile;
                    global::BasicTools.Logging.Logging.Log("internal message: no spectro csc found. other gamut used");
                }
            }

            if (gamutFile == cpSystemDefaults.DefaultGamutFile)
            {
                global::BasicTools.Logging.Logging.Log("internal message: default gamut used");
            }

            return gamutFile;
        }
    }
}
