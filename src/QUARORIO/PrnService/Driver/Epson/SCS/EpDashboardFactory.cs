/*
 * Keeps one process-wide dashboard tied to a single printer IP. GetDashboard reuses it for the
 * same IP, and disposes and rebuilds it when the IP changes. ResetDashboard disposes it and
 * empties the slot. If construction fails, the error is logged and the slot is left null, so every
 * caller must handle a null result.
 */
using System;
using QUARORIO.PrnService.Driver.Epson.SCSMixed;
using QUARORIO.PrnShared.Epson.EMX;
using QUARORIO.PrnShared.Uitls;

namespace QUARORIO.PrnService.Driver.Epson.SCS
{
    class EpDashboardFactory
    {
        private static EpDashboard sDashboard = null;

        public static EpDashboard GetDashboard(string printerIp, EventHandler cb)
        {
            try
            {
                if (sDashboard == null)
                    sDashboard = new EpDashboard(printerIp);
                else if (!sDashboard.PrinterIp.Equals(printerIp))
                {
                    sDashboard.Dispose();
                    sDashboard = new EpDashboard(printerIp);
                }
                else
                    return sDashboard;

                // The callback is attached only to a newly built dashboard, because a reused one
                // is returned at the else branch above.
                if (cb != null)
                    sDashboard.LocalDataChanged += cb;
            }
            catch (Exception e)
            {
                Logger.LogException(e, "EpDashboardFactory");
                sDashboard = null;
            }

            return sDashboard;
        }

        public static void ResetDashboard()
        {
            if (sDashboard != null)
            {
                sDashboard.Dispose();
                sDashboard = null;
            }
        }

    }
}
