namespace QUARORIO.PrnService.Driver.Common
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices.ComTypes;
    using QUARORIO.PrnService.Driver.Common;
    using PrnShared.Api.Capabilities;
    using PrnShared.Api;


    public class SetupIRaster4Cali
    {

        /// <summary>
        /// Negative HRESULTs are failures, so they become a COMException that keeps the code.
        /// </summary>
        private static void HandleComException(int hr)
        {
            if (hr < 0)
            {
                throw new COMException("COM failure in SetupIRaster4Cali", hr);
            }
        }

        /// <summary>
        /// Turns a failed native check into a managed exception.
        /// </summary>
        private static void HandleAssertIsTrue([MarshalAs(UnmanagedType.U1)] bool ok)
        {
            if (!ok)
            {
                throw new ApplicationException("Assertion failure in SetupIRaster4Cali");
            }
        }

        // The linearization curves and dot-proof thresholds are handed to the rasterizer through
        // the calibration interface of the RIP engine's raster object. That engine is not present
        // here, so its stand-in raster object offers no such interface.

        /// <summary>
        /// Reports that no linearization was set up, so the caller runs the raster without a
        /// linearization curve.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool DoSetupIRasterLinearization(object raster, string calibrationFileName, string channelMap)
        {
            return false;
        }

        /// <summary>
        /// The thresholds cannot be handed on; the raster keeps its own.
        /// </summary>
        public static void DoSetupThresholds(object raster, int[] thresholds)
        {
        }
    }
}
