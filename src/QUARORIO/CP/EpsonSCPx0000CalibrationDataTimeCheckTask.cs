/*
 * Raises a maintenance reminder for printers that implement IESCPx0000CalibrationData.
 * CreateDialog builds a NonModalDialog tied to a parent control. A check then shows that control
 * when IsCalibrationDataMissing returns true for the system path and the printer's TCP/IP address.
 * The check runs once when the dialog is created, on each scheduler pass through executeCheck, and
 * again 300 seconds after the user confirms the dialog. Printers that are not ESCPx0000Base or not
 * connected over PrinterTcpipConnection are never flagged.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CP.Dialogs;
using System.Windows.Forms;
using BasicTools.Logging;
using QUARORIO.Printers;
using QUARORIO.CP.Printer;
using System.Threading;
using System.Runtime.InteropServices;

namespace QUARORIO.CP
{
    [ComVisible(false)]
    public class EpsonSCPx0000CalibrationDataTimeCheckTask : PrinterMaintenanceTimeCheckTaskBase
    {

        public EpsonSCPx0000CalibrationDataTimeCheckTask(QUARORIO.CPTypes.System.ICPSystem cpSystem)
            : base(cpSystem)
        {
        }

        protected override NonModalDialog CreateDialog(PrinterBase printer, Control parent)
        {
            // Returning null for other printers makes Login skip them, so they never enter the
            // base class dictionary.
            if (printer is QUARORIO.CPTypes.Printer.IESCPx0000CalibrationData)
            {
                NonModalDialog ui = new NonModalDialog();
                ui.RelatedControl = parent;
                ui.TitleEx = printer.PrinterName;
                ui.CustomTitle = printer.PrinterName + " " + QUARORIO.Localized.Resources.Properties.Resources.PrinterMaintenanceReminder;
                ui.CustomMessage = QUARORIO.Localized.Resources.Properties.Resources.EpsonSCPx0000_CalibarationDataInstruction;
                ui.CustomCancelText = QUARORIO.Localized.Resources.Properties.Resources.Cancel;
                ui.CustomOKButtonText = QUARORIO.Localized.Resources.Properties.Resources.EpsonSCPx0000_CalibaratePrinterHeads;
                // The Tag lets the shared parent_Click handler find this dialog from the clicked
                // control.
                parent.Tag = ui;
                parent.Click += parent_Click;
                ui.ClosingDialog += ui_ClosingDialog;
                ui.Top = parent.Top;
                ui.Left = parent.Left;
                // Checking immediately lets the reminder appear before the first scheduled
                // Execute.
                detectCalibData(printer, ui);
                return ui;
            }
            return null;
        }

        protected override bool NeedsLogout(PrinterBase printer)
        {
            return printer is QUARORIO.CPTypes.Printer.IESCPx0000CalibrationData;
        }

        #region implementation

        protected override void executeCheck(KeyValuePair<PrinterBase, NonModalDialog> cur)
        {
            this.detectCalibData(cur.Key, cur.Value);
        }

        protected override void actionOnClosingDialog(KeyValuePair<PrinterBase, NonModalDialog> cur)
        {
            ESCPx0000Base epProp = cur.Key as ESCPx0000Base;
            if (epProp != null)
            {
                // Only the first ESCPx0000Maintenance in MaintenanceList is used; when none
                // exists, nothing is set and no recheck is queued.
                ESCPx0000Maintenance pmCali = epProp.MaintenanceList.Find(m => m is ESCPx0000Maintenance) as ESCPx0000Maintenance;
                if (pmCali != null)
                {
                    pmCali.CalibrateHeads = "CalibrateHeads";
                    int delaySeconds = 300;
                    // The recheck runs on a pool thread because it first sleeps 300 seconds, and
                    // this method is reached from ui_ClosingDialog while the base class lock is
                    // held; exceptions are logged so they do not escape the pool thread.
                    ThreadPool.QueueUserWorkItem(data =>
                    {
                        try
                        {
                            detectCalibData(cur.Key, cur.Value, delaySeconds);
                        }
                        catch (Exception e)
                        {
                            global::BasicTools.Logging.Logging.LogException(e);
                        }
                    });
                }
            }
        }

        #endregion
        /// <summary>
        /// Blocks the calling thread for delay seconds before checking; delay 300 gives
        /// Thread.Sleep(300000).
        /// </summary>
        private void detectCalibData(PrinterBase printer, NonModalDialog ui, int delay)
        {
            Thread.Sleep(1000 * delay);
            detectCalibData(printer, ui);
        }

        private void detectCalibData(PrinterBase printer, NonModalDialog ui)
        {
            String sysPath = this._cpSystem.PathTranslator.SystemPath;
            ESCPx0000Base epProp = printer as ESCPx0000Base;
            if (epProp == null)
            {
                return;
            }
            // Only a TCP/IP connection supplies the address the missing-data test needs; any other
            // connection type leaves the reminder hidden.
            PrinterTcpipConnection prHotConn = epProp.CurrentConnection as PrinterTcpipConnection;
            if (prHotConn != null)
            {
                String tcpIpAddress = prHotConn.TcpIpAddress;
                QUARORIO.CPTypes.Printer.IESCPx0000CalibrationData caliFile2 = printer as QUARORIO.CPTypes.Printer.IESCPx0000CalibrationData;
                if (caliFile2 != null && caliFile2.IsCalibrationDataMissing(sysPath, tcpIpAddress))
                {
                    // UpdateUI only makes the control visible; hiding it again happens in the base
                    // class when the dialog closes.
                    this.UpdateUI(ui);
                }
            }
        }

    }
}
