/*
 * Watches a running Epson print job and turns what the printer reports into exceptions. Status is
 * polled from the device's status server at most once per second, and the cached cancel flag,
 * current job name, state and error drive both IsCompleted and IsCancelling. A cancel reported by
 * the printer counts only when its current job name equals the name derived from AffectedPrintJob,
 * so that property must be set before polling.
 */
using System;
using System.Collections.Generic;
using System.Text;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Epson.Status;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Uitls;

namespace QUARORIO.PrnService.Driver.Epson
{
    class EpHwControlJob : HwControlJobBase
    {
        // Observation of Printer status

        public override void WatchPrintJobs(IEnumerable<IHwJob> hwJobs)
        {
            _link.WatchPrintJobs(hwJobs, base.WatchPrintJobs);
        }

        public override void CancelJob()
        {
            _link.CancelJob(base.CancelJob);
        }

        public override bool IsCompleted()
        {
            // The base result is discarded: this method either throws or returns true.
            base.IsCompleted();
            UpdateJobStatus();
            // Cancellation is checked before the printer state, so a cancelled job throws
            // CancellationException even when the state is also zero. Only state zero counts as an
            // error; the initial -1 passes.
            if (IsCancellingMyJob())
            {
                throw new CancellationException();
            }
            //Printer Error
            if (_printerState == 0) //error
            {
                Logger.LogError("EpHwControlJob discovered printer error {0:X}, throwing", _printerError);
                throw new PrinterErrorException(PrnShared.Properties.Resources.PrinterFailure);
            }
            return true;
        }

        public override bool IsCancelling()
        {
            UpdateJobStatus();
            return IsCancellingMyJob();
        }

        bool IsCancellingMyJob()
        {
            if (_cancelling)
            {
                if (_jobNameReportedByPrinter == _affectedJobName)
                {
                    Logger.LogWarning("EpHwControlJob: Reporting cancelling of observed job Name={0} ID={1}", _affectedJobName, AffectedPrintJob.Ticket.Current.ID);
                    return true; // trigger cancel of current job
                }
                else
                {
                    Logger.LogDetail("EpHwControlJob: ignoring cancelling for observed job Name={0} ID={1}, printer working on Name={2}", _affectedJobName, AffectedPrintJob.Ticket.Current.ID, _jobNameReportedByPrinter);
                }
            }
            return false;
        }
        protected virtual void UpdateJobStatus()
        {
            // If less than one second has passed since the last read, the values cached by that
            // read are reused. The timestamp starts at its default value, so the first call always
            // reads.
            if (DateTime.UtcNow - _statusTimestamp > _minUpdateInterval)
            {
                IEpStatusServer s = ((IEpDevice)ExecutingOn).GetStatusServer(ExecutionContext);
                s.ReadStatus();
                _cancelling = s.IsCanceled;
                _jobNameReportedByPrinter = s.CurrentJobName;
                _printerState = s.PrinterState;
                _printerError = s.PrinterError;
                _statusTimestamp = DateTime.UtcNow;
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
                // The name is converted to the bytes the printer reports and decoded as ASCII, so
                // it can be compared directly with CurrentJobName. A value that is not a print job
                // passes null to the converter.
                byte[] jname = EpsonJobIdManaged.ConvertJobName((value as IcpPrintJob)?.JobName);
                _affectedJobName = Encoding.ASCII.GetString(jname);
            }
        }

        private string _affectedJobName;
        private bool _cancelling;
        private string _jobNameReportedByPrinter;
        int _printerState = -1;
        int _printerError = -1;

        DateTime _statusTimestamp;
        readonly TimeSpan _minUpdateInterval = new TimeSpan(0, 0, 1/*sec*/);

        readonly EpControlToPrintLink _link = new EpControlToPrintLink();
    }
}
