/*
 * Cancels the current spot colour iteration when the selected printer reports an error status.
 * Start creates the synchronizer and subscribes to the system's printer update events, and Stop
 * unsubscribes. The handler first moves itself onto the synchronizer's thread. It then looks only
 * at status updates for the manager's printer and passes the printer's first relevant error
 * message to the manager's Cancel.
 */
namespace QUARORIO.CP.Controller.SpotColorIteration
{
    using global::BasicTools.Logging;
    using Localized.Resources;
    using Printer;
    using Synchronizer;
    using global::QUARORIO.BasicTypes.States;
    using global::QUARORIO.CP.Wizard.SpotColorIteration;
    using global::QUARORIO.CPTypes;
    using global::QUARORIO.CPTypes.System;

    [Log("SpotColorIteration")]
    internal class SpotColorIterationPrinterController : SpotColorIterationBase
    {
        #region Fields

        /// <summary>
        /// Supplies the printer being watched and the Cancel method called when that printer
        /// reports an error.
        /// </summary>
        private SpotColorIterationManager _controller;
        private QUARORIO.Synchronizer.Synchronizer _printerSync;

        #endregion

        public SpotColorIterationPrinterController(SpotColorIterationManager controller)
            : base(controller.Controller)
        {
            _controller = controller;
        }

        /// <summary>
        /// Must run before any update arrives, because the handler uses _printerSync. Removing the
        /// handler before each add means a handler attached by an earlier Start is not attached a
        /// second time.
        /// </summary>
        internal void Start()
        {
            _printerSync = new Synchronizer();
            CPSystem.UpdatesCollector.UpdatesPrinterEvent -= this.UpdatesCollector_UpdatesPrinterEvent;
            CPSystem.UpdatesCollector.UpdatesPrinterEvent += this.UpdatesCollector_UpdatesPrinterEvent;
            CPSystem.UpdatesCollector.UpdatesPrinterEvent -= this.UpdatesCollector_UpdatesPrinterEvent;
            CPSystem.UpdatesCollector.UpdatesPrinterEvent += this.UpdatesCollector_UpdatesPrinterEvent;
        }

        internal void Stop()
        {
            // Removing a handler that is not attached does nothing, so the second removal is
            // harmless when only one was attached.
            CPSystem.UpdatesCollector.UpdatesPrinterEvent -= this.UpdatesCollector_UpdatesPrinterEvent;
            CPSystem.UpdatesCollector.UpdatesPrinterEvent -= this.UpdatesCollector_UpdatesPrinterEvent;
        }

        private void UpdatesCollector_UpdatesPrinterEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            // When the event arrives on another thread, the same handler is queued with the same
            // arguments through BeginInvoke and this call returns at once. The queued call then
            // does the work on the synchronizer's thread.
            if (_printerSync.InvokeRequired)
            {
                _printerSync.BeginInvoke(new UpdatesDelegate(UpdatesCollector_UpdatesPrinterEvent), new object[] { updateIDs, fullRefresh });
                return;
            }

            foreach (UpdateItem ui in updateIDs)
            {
                // Updates for other printers, and updates that are not status changes, are
                // ignored.
                if (ui.ID == _controller.Printer.PrinterID)
                {
                    if (ui.IsActionUpdateStatus)
                    {
                        Trace(TraceLevels.Info, "UpdatesCollector_UpdatesPrinterEvent PrinterStatus: " + _controller.Printer.PrinterStatus);
                        // Only the Error status leads to cancelling; every other status is just
                        // traced.
                        if (_controller.Printer.PrinterStatus == QueueStatus.Error)
                        {
                            _controller.Cancel(GetPrinterErrorMessage(_controller.Printer));
                        }
                    }
                }
            }
        }

        private string GetPrinterErrorMessage(PrinterBase printer)
        {
            // Returns the first printer error message that differs from the "needs calibration"
            // resource text, so that message is never used as the cancel reason.
            return printer.GetFirstMatchingPrinterErrorMessage(delegate(string m)
            {
                return m != QUARORIO.Localized.Resources.Properties.Resources.Printer_NeedsCalibration;
            });
        }

    }
}
