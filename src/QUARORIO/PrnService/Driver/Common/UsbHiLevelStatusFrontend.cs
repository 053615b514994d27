/*
 * Holds a USB transmission status, one of four codes from expected progress to slow transmission,
 * together with a TimeSpan named Since. A new object starts at ExpectedProgress.
 */
namespace QUARORIO.PrnService.Driver.Common
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices.ComTypes;
    using QUARORIO.PrnService.Driver.Common;
    using Api = QUARORIO.PrnShared.Api;

    public class UsbHiLevelStatusFrontend
    {
        public StatusType Status;

        public TimeSpan Since;

        public enum StatusType : int
        {

            ExpectedProgress = 0,

            NeverConnected = 1,

            NeverTransmitted = 2,

            SlowTransmission = 3
        }

        public UsbHiLevelStatusFrontend()
        {
            Status = StatusType.ExpectedProgress;
        }
    }
}
