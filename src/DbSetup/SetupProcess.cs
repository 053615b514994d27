/*
 * Runs loaded setup settings on a BackgroundWorker, or synchronously on the caller's thread, and
 * logs into a shared SetupStatus. Both paths go through the same DoWork and completion handlers.
 * DoWork starts the status, executes all scripts and stores the return value; completion stops the
 * status and raises EndProcessEvent. Only one asynchronous run can be active at a time.
 */
using System.ComponentModel;
using System;
using DbSetup.ScriptEngine;
using System.Data.SqlClient;
using QUARORIO.Common;

namespace DbSetup
{
    public class SetupProcess
    {
        #region fields
        public delegate void EndProcess();
        public event EndProcess EndProcessEvent;

        private BackgroundWorker _backgroundWorker = new BackgroundWorker();
        private SetupStatus _status;

        #endregion
        #region construstors
        public SetupProcess(SetupStatus status)
        {
            _status = status;
            InitializeBackgroundWorker();
        }
        #endregion
        #region public methodes

        public bool RunAsync(SetupSettings setupSettings)
        {
            // A second run while one is active is refused with false instead of letting
            // RunWorkerAsync throw.
            if (_backgroundWorker.IsBusy) return false;
            try
            {
                _backgroundWorker.RunWorkerAsync(setupSettings);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        public CommandLineReturnValue RunSync(SetupSettings setupSettings)
        {
            // Calls the handlers directly, so the scripts run on the caller's thread and
            // EndProcessEvent fires before this method returns; the completion handler never reads
            // the null event args.
            DoWorkEventArgs args = new DoWorkEventArgs(setupSettings);
            this.backgroundWorker_DoWork(this, args);
            this.backgroundWorker_RunWorkerCompleted(this, null);
            return (CommandLineReturnValue)args.Result;
        }
        public bool Cancel()
        {
            // Cancellation is cooperative: CancelAsync only sets CancellationPending, and the work
            // stops only if code running inside ExecuteAllScripts checks it.
            if (!this._backgroundWorker.IsBusy)
            {
                return false;
            }
            this._backgroundWorker.CancelAsync();
            return true;
        }
        public bool IsBusy()
        {
            return this._backgroundWorker.IsBusy;
        }
        #endregion
        #region private methodes
        private void InitializeBackgroundWorker()
        {
            _backgroundWorker.WorkerSupportsCancellation = true;
            _backgroundWorker.DoWork +=
                new DoWorkEventHandler(backgroundWorker_DoWork);
            _backgroundWorker.RunWorkerCompleted +=
                new RunWorkerCompletedEventHandler(
            backgroundWorker_RunWorkerCompleted);
        }
        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            _status.Stop();
            if (EndProcessEvent != null)
                EndProcessEvent();
        }
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                SetupSettings settings = (SetupSettings)e.Argument;
                settings.BackgroundWorker = this._backgroundWorker;
                _status.Start();
                e.Result = settings.ExecuteAllScripts(_status);
            }
            catch (Exception ex)
            {
                // Failure details are appended to the last status line: first the exception type,
                // then the message of each exception in the inner chain. If the failure happens
                // before Start, the status is not started and nothing is logged.
                _status.ExtendLastInfo("failed: " + ex.GetType().ToString());
                Exception ex2 = ex;
                while (ex2 != null)
                {
                    _status.ExtendLastInfo("Inner exception: " + ex2.Message);
                    ex2 = ex2.InnerException;
                }
                e.Result = new CommandLineErrorCode();
            }
            finally
            {
                // Stopping here and again in the completion handler causes no second stop line,
                // because Stop returns false once the status is no longer started.
                _status.Stop();
            }
        }
        #endregion
    }
}
