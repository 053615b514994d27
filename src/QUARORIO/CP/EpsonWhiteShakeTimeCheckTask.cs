/*
 * Shows a reminder for printers that implement IWhiteInkShake whenever IsWhiteInkShakeRequired
 * returns true, both when the dialog is created and on each scheduled check. Confirming the dialog
 * stores the current time in LastWhiteInkShakeTimeByUser and passes the printer to
 * UpdatePrinterPool.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CP.Dialogs;
using System.Windows.Forms;
using BasicTools.Logging;
using QUARORIO.Printers;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Printer;
using System.Runtime.InteropServices;

namespace QUARORIO.CP
{
    [ComVisible(false)]
    public class EpsonWhiteShakeTimeCheckTask : PrinterMaintenanceTimeCheckTaskBase
    {

        public EpsonWhiteShakeTimeCheckTask(QUARORIO.CPTypes.System.ICPSystem cpSystem)
            : base(cpSystem)
        {
        }

        protected override NonModalDialog CreateDialog(PrinterBase printer, Control parent)
        {
            // Other printers get null, which keeps them out of the base class dictionary.
            if (printer is IWhiteInkShake)
            {
                NonModalDialog ui = new NonModalDialog();
                ui.RelatedControl = parent;
                ui.TitleEx = printer.PrinterName;
                ui.CustomTitle = printer.PrinterName + " " + QUARORIO.Localized.Resources.Properties.Resources.PrinterMaintenanceReminder;
                ui.CustomMessage = QUARORIO.Localized.Resources.Properties.Resources.EpsonWhite_InkShakeInstruction;
                ui.CustomCancelText = QUARORIO.Localized.Resources.Properties.Resources.Cancel;
                ui.CustomOKButtonText = QUARORIO.Localized.Resources.Properties.Resources.EpsonWhite_InkShakeDone;
                parent.Tag = ui;
                parent.Click += parent_Click;
                ui.ClosingDialog += ui_ClosingDialog;
                ui.Top = parent.Top;
                ui.Left = parent.Left;
                // Checking here shows the reminder without waiting for the first Execute.
                if ((printer as IWhiteInkShake).IsWhiteInkShakeRequired())
                {
                    this.UpdateUI(ui);
                }
                return ui;
            }
            return null;
        }

        protected override bool NeedsLogout(PrinterBase printer)
        {
            return printer is QUARORIO.CPTypes.Printer.IWhiteInkShake;
        }

        protected override void executeCheck(KeyValuePair<PrinterBase, NonModalDialog> cur)
        {
            IWhiteInkShake iwis = cur.Key as IWhiteInkShake;
            if (iwis != null)
            {
                // A false result does not hide the control again; it stays visible until the
                // dialog is closed.
                if (iwis.IsWhiteInkShakeRequired())
                {
                    UpdateUI(cur.Value);
                }
            }
        }

        protected override void actionOnClosingDialog(KeyValuePair<PrinterBase, NonModalDialog> cur)
        {
            IWhiteInkShake iwis = cur.Key as IWhiteInkShake;
            if (iwis != null)
            {
                // Local time is stored; the base class has already hidden the dialog and its
                // control before this runs.
                iwis.LastWhiteInkShakeTimeByUser = System.DateTime.Now;
                this._cpSystem.SystemPools.PrinterPool.UpdatePrinterPool(cur.Key);
            }
        }
    }
}
