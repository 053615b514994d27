/*
 * Follows a print job already handed to the printer, using the status server of the CnHwDevice it
 * runs on. Pause and completion queries fetch the job status by the ticket's ID on first use, then
 * refresh it only when more than five seconds have passed. IsCompleted turns an error or a
 * cancellation reported by the printer into PrinterErrorException or CancellationException.
 * Assigning AffectedPrintJob drops the cached status, so the next query fetches the status of the
 * new job.
 */
using System;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.CanoniPF;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Properties;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    public class CnHwControlJob : HwControlJobBase
    {
        /// <summary>
        /// Hours, minutes, seconds: five seconds.
        /// </summary>
        private TimeSpan _minUpdateInterval = new TimeSpan(0, 0, 5); // On 5 seconds

        private ICanonJobStatus _jobStatus;
        private DateTime _statusTimestamp;

        #region overridden members

        public override IcpAction AffectedPrintJob
        {
            set
            {
                base.AffectedPrintJob = value;
                // Clearing the cache prevents queries from reporting the status of the previous
                // job.
                _jobStatus = null;
            }
        }

        public override void CancelJob()
        {
            // can't cancel before job was sent
            base.CancelJob();

            // Cancels on the printer by the job's ticket ID after the base handling has run.
            GetStatusServer().CancelJob(AffectedJobId, ExecutionContext);
        }

        public override bool IsPaused()
        {
            base.IsCompleted(); // According with the AFE the paused flag it only sense when the job has been submitted

            UpdateJobStatus();

            return _jobStatus.IsPaused;

        }

        public override bool IsCompleted()
        {
            base.IsCompleted(); // According with the AFE the completion flag it only sense when the job has been submitted

            UpdateJobStatus();

            // The error is checked before cancellation, so a job that reports both raises
            // PrinterErrorException.
            CheckForJobError();
            CheckForJobCancelation();

            return _jobStatus.Finished;
        }
        #endregion overridden members


        #region virtual members

        protected virtual System.Guid AffectedJobId
        {
            get
            {
                return AffectedPrintJob.Ticket.Current.ID;
            }
        }

        #endregion virtual members

        /// <summary>
        /// Gets the status server.
        /// </summary>
        protected ICanonStatusServer GetStatusServer()
        {
            // ExecutingOn must be a CnHwDevice; otherwise the cast gives null and the call throws
            // NullReferenceException.
            return ((ExecutingOn as CnHwDevice).GetStatusServer(ExecutionContext));
        }

        void UpdateJobStatus()
        {
            ICanonStatusServer statusServer = GetStatusServer();
            
            if (_jobStatus == null)
            {
                _jobStatus = statusServer.GetJobStatus(AffectedJobId, ExecutionContext);
                _statusTimestamp = DateTime.Now;
            }
            else
            {
                // on intervals, perform at least an update every 5 seconds
                if ((DateTime.Now - _statusTimestamp) > _minUpdateInterval)
                {
                    _jobStatus.UpdateInformation(ExecutionContext);
                    _statusTimestamp = DateTime.Now;
                }
            }
        }

        void CheckForJobCancelation()
        {
            if (_jobStatus.Canceled)
            {
                throw new CancellationException();
            }
        }

        void CheckForJobError()
        {
            if (_jobStatus.HasError)
            {
                throw new PrinterErrorException(Resources.PrinterFailure);
            }
        }
    }
}
