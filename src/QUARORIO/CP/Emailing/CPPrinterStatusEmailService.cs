/*
 * Printer pool error-state events are handed to the thread pool. There, each event rereads the
 * printer, decides from its error messages which alert types apply, and starts mails through
 * short-lived CPPrinterStatusEmailSender objects. The record of sent alerts and the list of
 * in-flight senders are both guarded by _syncObject. When the first read shows no errors, the
 * worker waits five seconds and rereads the printer under the lock before clearing that printer's
 * records. Each sender is disposed once it raises ProcessingFinished or fails to start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using QUARORIO.Shared.Tools.Net.Email;
using QUARORIO.CP.Printer;
using QUARORIO.Localized.Resources;
using QUARORIO.CPTypes;
using BasicTools.Logging;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.Emailing
{
    /// <summary>
    /// Sends one alert mail per printer, error status and alert type when a printer reports media-out or
    /// ink-empty. A sent status is forgotten only after the printer reports no errors on two reads
    /// five seconds apart, so the same error can alert again after a recovery.
    /// </summary>
    public class CPPrinterStatusEmailService : IDisposable
    {
        /// <summary>
        /// Senders whose mail is in flight; each is added in SendEmail and removed when it raises
        /// ProcessingFinished or fails to start.
        /// </summary>
        private List<CPPrinterStatusEmailSender> _statusEmailSenders = new List<CPPrinterStatusEmailSender>();
        private object _syncObject = new object();
        private ICPSystem _cpSystem;
        /// <summary>
        /// Alerts already sent, each keyed by printer name, alert type and the error status at send time. Read
        /// and changed only under _syncObject.
        /// </summary>
        private List<PrinterState> _sentPrinterStates = new List<PrinterState>();

        public CPPrinterStatusEmailService(ICPSystem cpSystem)
        {
            if (cpSystem == null)
            {
                throw new ArgumentNullException("cpSystem");
            }
            _cpSystem = cpSystem;
            // Subscribed for the service's lifetime and removed only on an explicit Dispose.
            _cpSystem.SystemPools.PrinterPool.PrinterErrorStateChanged += new EventHandler<PrinterErrorMessageEventArgs>(PrinterPool_PrinterErrorStateChanged);
        }

        ~CPPrinterStatusEmailService()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // A new delegate over the same method and target compares equal, so this removes
                // the subscription added in the constructor.
                _cpSystem.SystemPools.PrinterPool.PrinterErrorStateChanged -= new EventHandler<PrinterErrorMessageEventArgs>(PrinterPool_PrinterErrorStateChanged);
            }
            if (_statusEmailSenders.Count > 0)
            {
                foreach (CPPrinterStatusEmailSender sender in _statusEmailSenders)
                {
                    sender.ProcessingFinished -= new EventHandler(newStatusEmailSender_ProcessingFinished);
                    sender.Dispose();
                }
                _statusEmailSenders.Clear();
            }
        }

        private void newStatusEmailSender_ProcessingFinished(object sender, EventArgs e)
        {
            FinishAnEmailProcessing(sender);
        }

        void PrinterPool_PrinterErrorStateChanged(object sender, PrinterErrorMessageEventArgs e)
        {
            // Returns at once, and the work, including a possible five-second wait, runs on a pool
            // thread. Several events for the same printer can therefore be processed at the same
            // time.
            ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessPrinterErrorStateChanged), e);
        }

        private void ProcessPrinterErrorStateChanged(object e)
        {
            try
            {
                PrinterErrorMessageEventArgs printerEvent = e as PrinterErrorMessageEventArgs;

                if (printerEvent == null)
                    return;

                // The printer is fetched from the pool by id, so the checks below see its state
                // when the work runs, not when the event was raised.
                PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(printerEvent.PrinterId);

                if (printer == null)
                {
                    //Method GetPrinter returned null, this may be due to a synchronization problem(not thread save PrinterPool).
                    return;
                }

                // Either of the two localized texts counts, and each must equal the resource text
                // exactly.
                bool hasMediaOutError =
                    !string.IsNullOrEmpty(printer.GetFirstMatchingPrinterErrorMessage(m =>
                        m == QUARORIO.CPTypes.Properties.Resources.PrinterError_MediaOut)) ||
                    !string.IsNullOrEmpty(printer.GetFirstMatchingPrinterErrorMessage(m =>
                        m == QUARORIO.CPTypes.Properties.Resources.Paper_Out));

                bool hasInkEmpty =
                    !string.IsNullOrEmpty(printer.GetFirstMatchingPrinterErrorMessage(m =>
                        m == QUARORIO.CPTypes.Properties.Resources.PrinterError_InkEmpty)) ||
                    !string.IsNullOrEmpty(printer.GetFirstMatchingPrinterErrorMessage(m =>
                        m == QUARORIO.CPTypes.Properties.Resources.PrinterError_InkMissing));

                // Read before any mail is sent; a printer that currently shows errors skips the
                // clearing step below.
                bool firstPrinterStatusOK = printer.PrinterErrorCount == 0;

                // The media and ink checks are independent, so a printer with both conditions can
                // start two mails, one per alert type.
                if (hasMediaOutError)
                {
                    if (_cpSystem.SystemAlertEmail.PrinterInStatusMediaOut)
                    {
                        SendAlertOnce(printer, PrinterStatusErrorType.PrinterInStatusMediaOut);
                    }
                }

                if (hasInkEmpty)
                {
                    if (_cpSystem.SystemAlertEmail.PrinterInStatusInkCartridgeEmpty)
                    {
                        SendAlertOnce(printer, PrinterStatusErrorType.PrinterInStatusInkCartridgeEmpty);
                    }
                }

                if (firstPrinterStatusOK)
                {
                    // The wait happens outside the lock, so sends for other events can go ahead in
                    // the meantime.
                    Thread.Sleep(5000); //Wait 5 sec
                    lock (_syncObject)
                    {
                        PrinterBase printerAfterWait = _cpSystem.SystemPools.PrinterPool.GetPrinter(printerEvent.PrinterId);
                        if (printerAfterWait != null)
                        {
                            bool secondPrinterStatusOK = printerAfterWait.PrinterErrorCount == 0;
                            // This branch runs only when the first read showed no errors, so the
                            // test comes down to the second read also showing zero errors.
                            if (firstPrinterStatusOK == secondPrinterStatusOK && secondPrinterStatusOK)
                            {
                                // Removes every record that matches the name of the printer object
                                // read when the event was handled, since the printer now reports
                                // no errors.
                                _sentPrinterStates.RemoveAll(s => s.PrinterName.Equals(printer.PrinterName) && s.EmailSent);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged with the product thread tag and swallowed, so it does
                // not escape the pool thread.
                Logging.Log(ex, ColorProofProductThread.ConsoleApp1, "This is probably due to not thread safe printer object from the pool.");
            }
        }

        /// <summary>
        /// Sends the alert mail unless a record with the same name, alert type and error status
        /// shows it was already sent. A different error status on the same printer does not
        /// match, so it sends a new mail.
        /// </summary>
        private void SendAlertOnce(PrinterBase printer, PrinterStatusErrorType alertType)
        {
            // The check, the send start and the record step all run under one lock, so two workers
            // for the same printer cannot both pass the check. SendEmail takes the same lock
            // again, which a monitor allows on the thread that already holds it.
            lock (_syncObject)
            {
                if (_sentPrinterStates.Exists(s => s.PrinterName.Equals(printer.PrinterName)
                    && s.ErrorStatus.Equals(printer.PrinterError) && s.EmailSent && s.AlertType == alertType))
                {
                    return;
                }

                PrinterState printerState = new PrinterState();

                printerState.PrinterName = printer.PrinterName;
                printerState.ErrorStatus = printer.PrinterError;
                printerState.AlertType = alertType;

                // SendEmail catches and logs its own errors, so the record below is added even
                // when the send failed to start, and that status is not retried.
                SendEmail(printer.PrinterTypeName, printer.PrinterName, alertType);

                printerState.EmailSent = true;

                _sentPrinterStates.Add(printerState);
            }
        }

        /// <summary>
        /// Runs when a sender raises ProcessingFinished, on whatever thread raised it. It detaches
        /// the handler, removes the sender under the lock and disposes it.
        /// </summary>
        private void FinishAnEmailProcessing(object sender)
        {
            CPPrinterStatusEmailSender senderUser = sender as CPPrinterStatusEmailSender;

            if (senderUser != null)
            {
                senderUser.ProcessingFinished -= new EventHandler(newStatusEmailSender_ProcessingFinished);
                lock (_syncObject)
                {
                    if (_statusEmailSenders.Contains(senderUser))
                    {
                        _statusEmailSenders.Remove(senderUser);
                    }
                }
                senderUser.Dispose();
            }
        }

        /// <summary>
        /// Creates a sender and registers it before StartProcessing, so a finish event raised
        /// during that call can find and remove it. On any exception it logs the error, then
        /// detaches, unlists and disposes the sender without rethrowing.
        /// </summary>
        void SendEmail(string printerType, string printerName, PrinterStatusErrorType printerStatusErrorType)
        {
            LanguageUtil.SetThreadLanguage();

            CPPrinterStatusEmailSender newStatusEmailSender = null;
            try
            {
                newStatusEmailSender = new CPPrinterStatusEmailSender(_cpSystem);

                newStatusEmailSender.ProcessingFinished += new EventHandler(newStatusEmailSender_ProcessingFinished);

                lock (_syncObject)
                {
                    _statusEmailSenders.Add(newStatusEmailSender);
                }

                newStatusEmailSender.StartProcessing(printerType, printerName, printerStatusErrorType);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);

                if (newStatusEmailSender != null)
                {
                    try
                    {
                        newStatusEmailSender.ProcessingFinished -= new EventHandler(newStatusEmailSender_ProcessingFinished);

                        lock (_syncObject)
                        {
                            if (_statusEmailSenders.Contains(newStatusEmailSender))
                            {
                                _statusEmailSenders.Remove(newStatusEmailSender);
                            }
                        }

                        newStatusEmailSender.Dispose();
                    }
                    catch (Exception exc)
                    {
                        Logging.LogException(exc);
                    }
                }
            }
        }
    }

    /// <summary>
    /// One sent alert for a printer name, alert type and error status. Every record that is added has EmailSent
    /// set to true.
    /// </summary>
    class PrinterState
    {
        private string _printerName;
        /// <summary>
        /// Compared with Equals against the printer's current PrinterError in SendAlertOnce, so the
        /// same printer and alert type with a different status counts as a new alert.
        /// </summary>
        private PrinterErrorStatus _errorStatus;
        private PrinterStatusErrorType _alertType;
        private bool _emailSent;

        public PrinterState()
        {
        }

        public string PrinterName
        {
            get { return _printerName; }
            set { _printerName = value; }
        }

        public PrinterErrorStatus ErrorStatus
        {
            get { return _errorStatus; }
            set { _errorStatus = value; }
        }

        public bool EmailSent
        {
            get { return _emailSent; }
            set { _emailSent = value; }
        }

        public PrinterStatusErrorType AlertType
        {
            get { return _alertType; }
            set { _alertType = value; }
        }

    }
}
