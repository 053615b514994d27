/*
 * Keeps one dashboard for the whole process, tied to a printer IP. GetDashboard reuses it for the
 * same IP and replaces it for a different IP. ResetDashboard disposes it. Creation failures are
 * logged and leave no dashboard, so the caller gets null.
 */
using System;
using QUARORIO.PrnService.Driver.Epson.SCSMixed;
using QUARORIO.PrnShared.Epson.EMX;
using QUARORIO.PrnShared.Uitls;

namespace QUARORIO.PrnService.Driver.Epson.SCP5300
{
    internal class EpDashboardFactory
    {
        /// <summary>
        /// Static, so every device in the process shares this single instance.
        /// </summary>
        private static EpDashboard sDashboard;

        public static EpDashboard GetDashboard(string printerIp, EventHandler cb)
        {
            try
            {
                if (sDashboard == null)
                {
                    sDashboard = new EpDashboard(printerIp);
                }
                else if (!sDashboard.PrinterIp.Equals(printerIp))
                {
                    sDashboard.Dispose();
                    sDashboard = new EpDashboard(printerIp);
                }
                else
                {
                    // The callback is attached only when a dashboard is created, so a caller that
                    // reuses the dashboard for the same IP adds no handler.
                    return sDashboard;
                }

                if (cb != null)
                {
                    sDashboard.LocalDataChanged += cb;
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e,"EpDashboardFactory");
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
