/*
 * Polls an HP printer's status server to decide whether a watched print job finished, failed or
 * was cancelled, reading at most about once per second. Watching and cancelling jobs go through an
 * HpControlToPrintLink, so an HP-cancelable job is cancelled before the base logic runs. Setting
 * AffectedPrintJob stores that job's converted name and ID. SetCancelStatus arms a one-shot flag
 * that IsCompleted and IsCancelling report once the status matches that job.
 */
namespace QUARORIO.PrnService.Driver.HP
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    using QUARORIO.PrnService.Driver.Common;
    using QUARORIO.PrnShared.Api;
    using QUARORIO.PrnShared.Api.CpAction;
    using QUARORIO.PrnService.Driver.HP.LFP;
    using QUARORIO.PrnShared.Uitls;
    using QUARORIO.PrnService.Driver.HP.Status;

    class HpHwControlJob : HwControlJobBase
    {
        /// <summary>
        /// Holds -1 until the first status read. A value of 0 makes IsCompleted throw a printer
        /// error.
        /// </summary>
        private int _printerState = -1;
        private int _printerError = -1;
        private string _affectedJobName;
        private Guid _affectedJobId;
        /// <summary>
        /// Set by SetCancelStatus and cleared once IsCancellingMyJob reports true, so each cancel
        /// is reported only once.
        /// </summary>
        private bool _cancelling = false;
        private string _jobNameReportedByPrinter;
        private Guid _jobIdReportedByPrinter;

        // avoid busy polling too tightly
        private readonly TimeSpan _minUpdateInterval = new TimeSpan(hours: 0, minutes: 0, seconds: 1);
        /// <summary>
        /// Defaults to DateTime.MinValue, so the first UpdateJobStatus call always reads from the
        /// server.
        /// </summary>
        private DateTime _statusTimestamp;

        public override  void WatchPrintJobs(IEnumerable<QUARORIO.PrnShared.Api.IHwJob> hwJobs)
        {
            this._link.WatchPrintJobs(hwJobs, base.WatchPrintJobs);
        }

        public override void CancelJob()
        {
            this._link.CancelJob(base.CancelJob);
        }

        

        /// <summary>
        /// Returns true unless it throws, and the base result is not used. Cancellation is checked
        /// before the printer state, so a cancelled job raises CancellationException even when the
        /// state is 0.
        /// </summary>
        public override bool  IsCompleted()
        {
            base.IsCompleted();
            
            UpdateJobStatus();

            if (IsCancellingMyJob())
            {
                throw new CancellationException();
            }
            else if (this._printerState == 0)
            {
                Logger.LogError("HpHwControlJob discovered printer error {0:X}, throwing",this._printerError);
                throw new PrinterErrorException(global::QUARORIO.PrnShared.Properties.Resources.PrinterFailure);
            }

            return true;
        }

        public void SetCancelStatus(bool status)
        {
            this._cancelling = status;
        }

        public override bool IsCancelling()
        {
            UpdateJobStatus();
            return IsCancellingMyJob();
        }

        private bool IsCancellingMyJob()
        {
            if (this._cancelling)
            {
                if (this._jobIdReportedByPrinter == this._affectedJobId)
                {
                    Logger.LogWarning("HpHwControlJob: Reporting cancelling of observed job Name={0} ID={1}", this._affectedJobName, this.AffectedPrintJob.Ticket.Current.ID);

                    // remember that we reported the cancelling
                    this._cancelling = false;
                    return true;
                }
                else
                {
                    Logger.LogDetail("HpHwControlJob: ignoring cancelling for observed job Name={0} ID={1}, printer working on Name={2}", this._affectedJobName, this.AffectedPrintJob.Ticket.Current.ID, this._jobNameReportedByPrinter);
                }
            }

            return false;
        }

        protected virtual void UpdateJobStatus()
        {
            // The test is strictly greater than one second. For example, after a read, calls 0.4 s
            // and 0.9 s later reuse the cached values, and a call 1.2 s later reads again.
            if (DateTime.UtcNow - this._statusTimestamp > this._minUpdateInterval)
            {
                IHpStatusServer server = ((IHpDevice)this.ExecutingOn).GetStatusServer(ExecutionContext);

                server.ReadStatus();

                this._jobNameReportedByPrinter = server.CurrentJobName;
                this._jobIdReportedByPrinter = this._affectedJobId;

                this._printerState = server.PrinterState;
                this._printerError = server.PrinterError;

                this._statusTimestamp = DateTime.UtcNow;
            }
        }

        public override IcpAction AffectedPrintJob
        {
            get
            {
                return base.AffectedPrintJob;
            }

            set
            {
                base.AffectedPrintJob = value;
                
                // remember name and ID for later comparison
                byte[] affectedJobName = HpJobIdManaged.ConvertJobName((value as QUARORIO.PrnShared.Api.CpAction.IcpPrintJob)?.JobName);
                this._affectedJobName = Encoding.ASCII.GetString(affectedJobName);
                // The value must be a CpPrintJobBase; any other action type makes this cast throw.
                this._affectedJobId = ((QUARORIO.PrnShared.Common.CpAction.CpPrintJobBase)value).JobId;
            }
        }
        
        /// <summary>
        /// Shared by WatchPrintJobs and CancelJob, so the job recorded while watching is the one
        /// cancelled.
        /// </summary>
        readonly HpControlToPrintLink _link = new HpControlToPrintLink();

    }
}
