/*
 * Contract to start a color calibration for a given number and to report whether it has ended, so
 * callers can poll after starting one.
 */
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using QUARORIO.CP.Printer;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.Attributes;
using QUARORIO.Printers.HPZ_Series;

namespace QUARORIO.Printers.HPZ_Series
{
    interface IHPZ_AdvancedColorCalibration
    {
        void StartColorCalibration(int oidNumber);
        bool HasColorCalibrationEnded();
    }
}
