/*
 * Shared scheduler task that keeps one reminder dialog per printer, while subclasses decide which
 * printers take part and when the reminder shows. AddClient registers a printer with its indicator
 * control through Login and CreateDialog. Each scheduled Execute calls executeCheck on every
 * registered pair, and subclasses call UpdateUI to make the indicator visible. Clicking the
 * indicator opens the dialog stored in its Tag, and the dialog's ClosingDialog event hides both
 * and calls actionOnClosingDialog. All dictionary access is guarded by lock(this), which is
 * re-entered when AddClient calls Login.
 */
using System;
using System.Collections.Generic;
using BasicTools.Logging;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.Printer;
using System.Windows.Forms;

namespace QUARORIO.CP
{
    public abstract class PrinterMaintenanceTimeCheckTaskBase : QUARORIO.CPTypes.Scheduler.ITask, QUARORIO.CPTypes.Scheduler.ITaskDynamicClientSupport
    {
        protected QUARORIO.CPTypes.System.ICPSystem _cpSystem;
        /// <summary>
        /// Holds only printers for which CreateDialog returned a dialog, with at most one entry per
        /// printer key.
        /// </summary>
        private Dictionary<PrinterBase, NonModalDialog> _printersUI = new Dictionary<PrinterBase, NonModalDialog>();

        public PrinterMaintenanceTimeCheckTaskBase(QUARORIO.CPTypes.System.ICPSystem cpSystem)
        {
            this._cpSystem = cpSystem;
        }

        #region ITaskDynamicClientSupport

        public void AddClient(object entity, object ui)
        {
            lock (this)
            {
                if (entity is PrinterBase && ui is Control)
                {
                    this.Login(entity as PrinterBase, ui as Control);
                }
            }
        }

        public void RemoveClient(object entity, object ui)
        {
            lock (this)
            {
                if (entity is PrinterBase && ui is Control)
                {
                    this.Logout(entity as PrinterBase, ui as Control);
                    return;
                }
                // A Guid entity is matched to a registered printer by PrinterID through a linear
                // search; an unknown ID does nothing.
                if (entity is Guid && ui is Control)
                {
                    PrinterBase printer = null;
                    foreach (KeyValuePair<PrinterBase, NonModalDialog> cur in _printersUI)
                    {
                        if (cur.Key.PrinterID == (Guid)entity)
                        {
                            printer = cur.Key;
                            break;
                        }
                    }
                    if (printer != null)
                    {
                        this.Logout(printer, ui as Control);
                    }
                }
            }
        }
        #endregion 

        #region implementation

        protected abstract NonModalDialog CreateDialog(PrinterBase printer, Control parent);
        protected abstract bool NeedsLogout(PrinterBase printer);

        // called for every printer in the dictionary
        protected abstract void executeCheck(KeyValuePair<PrinterBase, NonModalDialog> cur);
        // called if dialog was visible and user clicked on OK
        protected abstract void actionOnClosingDialog(KeyValuePair<PrinterBase, NonModalDialog> cur);

        protected void Login(PrinterBase printer, Control parent)
        {
            lock (this)
            {
                // A printer that is already registered is left as is, so a second AddClient
                // neither creates another dialog nor attaches another Click handler.
                if (!this._printersUI.ContainsKey(printer))
                {
                    NonModalDialog ui = CreateDialog(printer, parent);
                    if (ui != null)
                    {
                        this._printersUI.Add(printer, ui);
                    }
                }
            }
        }

        protected void Logout(PrinterBase printer, Control parent)
        {
            lock (this)
            {
                // Both subclasses return true from NeedsLogout for the same printer types they
                // accept in CreateDialog; the indicator control is hidden before the dialog fades
                // out.
                if (NeedsLogout(printer) && this._printersUI.ContainsKey(printer))
                {
                    parent.Visible = false;
                    this._printersUI[printer].HideFade();
                    this._printersUI.Remove(printer);
                }
            }
        }
        #endregion

        #region ITask

        public IQuarorioResult Execute(ISchedulerEventArgs ea)
        {
            lock (this)
            {
                // The lock is held for the whole pass, so AddClient and RemoveClient wait until
                // every executeCheck returns; Execute reports success whatever the checks find.
                foreach (KeyValuePair<PrinterBase, NonModalDialog> cur in this._printersUI)
                {
                    executeCheck(cur);
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        #endregion ITask

        #region handlers

        /// <summary>
        /// Finds the dialog through the clicked control's Tag, which CreateDialog sets; a control
        /// with no NonModalDialog in its Tag is ignored.
        /// </summary>
        protected void parent_Click(object sender, EventArgs e)
        {
            if (sender is Control)
            {
                NonModalDialog ui = null;
                if ((sender as Control).Tag != null)
                {
                    ui = (sender as Control).Tag as NonModalDialog;
                }
                if (ui == null)
                {
                    return;
                }
                ui.ShowFade();
                ui.BringToFront();
                ui.Activate();
                ui.Update();
            }
        }

        protected void ui_ClosingDialog(object sender, EventArgs e)
        {
            lock (this)
            {
                // The dialog that raised the event is found by reference; its entry is hidden and
                // then passed to actionOnClosingDialog while the lock is held.
                foreach (KeyValuePair<PrinterBase, NonModalDialog> cur in this._printersUI)
                {
                    if (cur.Value == sender)
                    {
                        cur.Value.HideFade();
                        cur.Value.RelatedControl.Visible = false;
                        actionOnClosingDialog(cur);
                    }
                }
            }
        }

        #endregion

        #region visualization of dialog
        /// <summary>
        /// Runs on the UI thread and only shows the related indicator control; the dialog itself
        /// opens when that control is clicked.
        /// </summary>
        protected void UpdateUIInvoke(object sender, EventArgs ea)
        {
            if (sender is NonModalDialog)
            {
                NonModalDialog ui = sender as NonModalDialog;
                ui.RelatedControl.Visible = true;
            }
        }

        protected void UpdateUI(NonModalDialog ui)
        {
            // UpdateUI is called from scheduler and thread pool threads, so the change is posted
            // with BeginInvoke to the thread that owns the dialog. BeginInvoke returns at once, so
            // the control becomes visible slightly later.
            bool needInvoke = ui.InvokeRequired;
            if (needInvoke)
            {
                ui.BeginInvoke(new EventHandler(UpdateUIInvoke), new object[] { ui, new EventArgs() }); 
            }
            else
            {
                UpdateUIInvoke(ui, new EventArgs());
            }
        }

        #endregion
    }
}
