/*
 * Runs an HP measurement job: it creates a hardware measure job, wraps it in a host measurement
 * executor and a hardware control job, and polls until the host measurement signals completion.
 * Each pass drives the control job, reacts to the start-measurement signal and copies the host
 * state into the response progress. On cancellation it stops host processing and the measure job,
 * waits for the host measurement, clears the cancel flag and rethrows.
 */
using System;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Common.HostMeasurement;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnService.Driver.HP
{
    internal class HpExecutorMeasurementJob : ExecutorMeasurementJobBase
    {
        public HpExecutorMeasurementJob(IcpPrintJob action, ExecutionContextDual context)
            : base(action, context)
        {
        }

        protected override void ConsolidateStates()
        {
            ProgressManaged<CpResponsePhases> currentState = new ProgressManaged<CpResponsePhases>();
            // Prepairing reports Measuring without progress, MeasuringDone pins Measuring at 100,
            // and Drying is reported as Printing with the host progress.
            switch (_hostMeasurement.State)
            {
                case States.Waiting:
                    currentState.Set(CpResponsePhases.Pending);
                    break;
                case States.Prepairing:
                    currentState.Set(CpResponsePhases.Measuring);
                    break;
                case States.Measuring:
                    currentState.Set(CpResponsePhases.Measuring, _hostMeasurement.Progress);
                    break;
                case States.MeasuringDone:
                    currentState.Set(CpResponsePhases.Measuring, 100);
                    break;
                case States.Drying:
                    currentState.Set(CpResponsePhases.Printing, _hostMeasurement.Progress);
                    break;
            }

            // The response is assigned only on change, so repeated polls with the same phase and
            // progress leave it untouched.
            if (!(currentState).Equals(_action.Response.Current.Progress))
            {
                _action.Response.Current.Progress = currentState;
            }
        }

        /// <summary>
        /// does the actual measureJob
        /// </summary>
        protected override void DoMeasureJob()
        {
            try
            {
                // A printer connected to a spooler device gets no measurement; the method returns
                // before any job is created.
                if (_action.Printer.ConnectedTo is Spooler.SpoolerDevice)
                {
                    return;
                }

                _hwMeasure = _action.Printer.ConnectedTo.CreateHwMeasureJob(_context, _action);

                _hostMeasurement = new HostMeasurementExecutor(_action, _context, _hwMeasure);
                _hostMeasurement.Start();


                CreateHwControlJob(new[] { _hwMeasure });
                int waitIdx = 0;

                int timeout = 1000;

                // Order matters: WaitAny index 0 is the host measurement's completion handle and
                // index 1 its start-measurement signal.
                var handles = new[] { _hostMeasurement.AsyncWaitHandle, _hostMeasurement.StartMeasurementHandle };

                do
                {
                    if (_hwControl != null)
                    {
                        _hwControl.IsCompleted();
                    }

                    // A result of 0 ends the loop after one more state update; any positive
                    // result, such as 1, keeps polling with the 1000 timeout.
                    waitIdx = WaitAny(handles, timeout);

                    //is start measurment?
                    if (waitIdx == 1)
                    {
                        _hwMeasure?.StartWaitingForResult();
                        ResumeMeasurement();
                    }

                    ConsolidateStates();
                } while (waitIdx > 0);
                ConsolidateStates();
                //wait a moment to give the driver the possibility to display the result
                Sleep(1000);
            }
            catch (CancellationException)
            {
                // These steps run in this order before rethrowing, so the host measurement has
                // been waited for before the cancel flag is reset.
                CancelHostProcessing();
                CancelMeasureJob();
                WaitForHostMeasurement();
                ExecutionContext.ResetCancel();
                throw;
            }
        }
    }
}
