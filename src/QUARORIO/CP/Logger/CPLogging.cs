/*
 * Builds a block of system facts and hands it to Logging as the pre-header message. The facts are
 * the product caption, database version and license serial, each printer with its count of current
 * calibrations, the workflow count, and the cloud stage and authorization. Init runs four helpers
 * in a fixed order, and each appends "# "-prefixed lines to one shared StringBuilder. If any
 * helper throws, everything gathered so far is discarded and replaced by a single error line.
 */
using BasicTools.Logging;
using QUARORIO.CPTypes.System;
using System;
using System.Diagnostics;
using System.Text;

namespace QUARORIO.CP.Logger
{
    public static class CPLogging
    {
        private const string PREFIX = "# ";

        public static void Init(ICPSystem system)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                GetProductInfo(sb, system);
                GetPrinterInfo(sb, system);
                GetWorkflowInfo(sb, system);
                GetAmazonInfo(sb, system);
            } catch (Exception e)
            {
                // Clearing drops the lines already appended, so the header holds either the full
                // set of facts or only the error note, never a mix.
                sb.Clear();
                sb.AppendFormat("# <Error retrieving information: {0}>", e.Message);
            }

            // The pre-header is set on both paths, so a failure while gathering still leaves a
            // visible note in the log.
            Logging.SetPreHeaderMessage(sb.ToString());
        }

        private static void GetProductInfo(StringBuilder sb, ICPSystem system)
        {
            using (Process process = Process.GetCurrentProcess())
            {
                sb.Append(PREFIX).Append("Product: ").AppendLine(system.ProductInfo.ProductCaption);
                sb.Append(PREFIX).Append("Database: ").AppendLine(system.SystemDB.Entities.DbInfo.DbVersion.ToString());
                sb.Append(PREFIX).Append("License: ").AppendLine(system.ProductInfo.SerialNumber);
            }
        }

        private static void GetPrinterInfo(StringBuilder sb, ICPSystem system)
        {
            var printers = system.SystemPools.PrinterPool.GetAllPrinters();
            // The calibration list is fetched once and rescanned for each printer; when it is
            // null, printers are listed without calibration lines.
            var calibrations = system.SystemPools.PrinterCalibrationPool.Get();
            foreach (var printer in printers)
            {
                sb.Append(PREFIX).Append("Printer: ").Append(printer.PrinterName).Append(" ").AppendLine(printer.PrinterTypeName);

                if (calibrations != null)
                {
                    int stdCount = 0;
                    int customCount = 0;
                    foreach (var calibration in calibrations)
                    {
                        // A calibration counts only if it belongs to this printer and is not
                        // outdated; it then adds to either the custom or the standard tally.
                        if (calibration.Printer == printer.PrinterID && !calibration.CalibrationOutdated)
                        {
                            if (calibration.IsCustom)
                            {
                                customCount++;
                            }
                            else
                            {
                                stdCount++;
                            }
                        }
                    }

                    // The line is skipped when both counts are zero; for example, 2 standard and 1
                    // custom calibration give "#   Calibrations: 2 / 1".
                    if (stdCount > 0 || customCount > 0)
                    {
                        sb.Append(PREFIX).Append("  Calibrations: ").Append(stdCount).Append(" / ").Append(customCount).AppendLine();
                    }
                }
            }
        }

        private static void GetWorkflowInfo(StringBuilder sb, ICPSystem system)
        {
            var wfs = system.SystemPools.WorkflowPool.GetAllWorkflows();

            sb.Append(PREFIX).Append("Workflows: ").Append(wfs.Length).AppendLine();
        }

        private static void GetAmazonInfo(StringBuilder sb, ICPSystem system)
        {
            var amazon = system.AmazonService;
            sb.Append(PREFIX).Append("Cloud: ");
            // Stage and authorization share one line, for example "# Cloud: Environment: <stage>,
            // Authorized".
            sb.Append("Environment: ").Append(amazon.Settings.Stage);
            sb.Append(", ").Append(amazon.IsAuthorized ? "Authorized" : "NotAuthorized");
            sb.AppendLine();
        }
    }
}
