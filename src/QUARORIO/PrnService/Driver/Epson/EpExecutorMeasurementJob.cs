/*
 * Epson measurement-job executor that runs a host measurement alongside a hardware measure job and
 * keeps the job's response progress in step with it. DoMeasureJob creates the hardware job and
 * starts the host executor. It then polls two wait handles about once a second, resuming
 * measurement when asked and refreshing progress after every wait. On cancellation it stops host
 * and hardware work before rethrowing.
 */
namespace QUARORIO.PrnService.Driver.Epson
{
    using System;
    using System.Threading;
    using QUARORIO.PrnService.Driver.Common;
    using QUARORIO.PrnService.Driver.Common.HostMeasurement;
    using QUARORIO.PrnShared.Api;
    using QUARORIO.PrnShared.Api.CpAction;
    using QUARORIO.PrnService.Driver.Spooler;

    internal class EpExecutorMeasurementJob : ExecutorMeasurementJobBase
    {
        public EpExecutorMeasurementJob(IcpPrintJob action, ExecutionContextDual context)
            : base(action, context)
        {
        }

        /// <summary>
        /// Consolidate all possible sources of active states to one result.
        /// </summary>
        protected override void ConsolidateStates()
        {
            // States not listed below leave this progress unset. Ready and Waiting report
            // measuring without a percentage, and MeasuringDone pins it at 100.
            ProgressManaged<CpResponsePhases> progress = new ProgressManaged<CpResponsePhases>();

            switch (_hostMeasurement.State)
            {
                case States.Ready:
                    progress.Set(CpResponsePhases.Measuring);
                    break;
                case States.Waiting:
                    progress.Set(CpResponsePhases.Measuring);
                    break;
                case States.Measuring:
                    progress.Set(CpResponsePhases.Measuring, _hostMeasurement.Progress);
                    break;
                case States.MeasuringDone:
                    progress.Set(CpResponsePhases.Measuring, 100);
                    break;
                case States.Drying:
                    progress.Set(CpResponsePhases.Drying, _hostMeasurement.Progress);
                    break;
            }

            // Only a changed value is written back, so an unchanged state does not reassign the
            // response progress.
            if (!progress.Equals(_action.Response.Current.Progress))
            {
                _action.Response.Current.Progress = progress;
            }
        }

        protected override void DoMeasureJob()
        {
            try
            {
                // No measurement runs when output goes to an enabled file or through a spooler
                // device.
                if (_action.FileOut != null && _action.FileOut.Enabled)
                {
                    return;
                }

                if (_action.Printer.ConnectedTo is SpoolerDevice) { return; }

                _hwMeasure = _action.Printer.ConnectedTo.CreateHwMeasureJob(_context, _action);
                _hostMeasurement = new HostMeasurementExecutor(_action, _context, _hwMeasure);
                _hostMeasurement.Start();

                CreateHwControlJob(new IHwMeasureJob[] { _hwMeasure });

                int index = 0;
                // Index 0 is the host measurement's completion handle, and index 1 is its
                // start-measurement handle.
                WaitHandle[] h = new WaitHandle[] { _hostMeasurement.AsyncWaitHandle, _hostMeasurement.StartMeasurementHandle };
                do
                {
                    if (_hwControl != null)
                    {
                        _hwControl.IsCompleted();
                    }

                    // A result of zero ends the loop, and any larger index, such as 1, keeps it
                    // polling.
                    index = WaitAny(h, 1000);

                    if (index == 1)
                    {
                        _hwMeasure?.StartWaitingForResult();
                        ResumeMeasurement();
                    }

                    ConsolidateStates();

                } while (index > 0);

                // This final refresh records the state after the host measurement has completed.
                ConsolidateStates();
                Sleep(1000);
            }
            catch (CancellationException)
            {
                // Cleanup runs in order: stop host processing, cancel the hardware job, wait for
                // the host measurement, then reset the cancel state before rethrowing.
                CancelHostProcessing();
                CancelMeasureJob();
                WaitForHostMeasurement();
                ExecutionContext.ResetCancel();
                throw;
            }
        }
    }
}
