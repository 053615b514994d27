/*
 * Switches the printer's spectro mode, or only waits for the printer to be ready, through one-shot
 * CnHwSwitch objects that take their cancel event from the execution context. Switch waits for the
 * printer to be ready, then calls ChangeSpectroMode every 10 seconds until it reports normal
 * completion or CanSwitch turns false. Cancellation ends a wait quietly, and other exceptions are
 * logged and swallowed, so callers go on whether or not the mode changed. The on variant targets
 * SPECTRO_ON. The off variant targets SPECTRO_READY, skips the readiness wait and always attempts
 * the change.
 */
using System;
using QUARORIO.PrnService.Driver.CanoniPF;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Uitls;

namespace QUARORIO.PrnService.Driver.Canon.Ipf.x400
{
    class CnHwExclusiveMode
    {

        public static void SwitchOn(ExecutionContextDual ctx, ICanonStatusServer statusServer)
        {
            var switchOnRequest = new CnHwSwitchOn(ctx, statusServer);
            switchOnRequest.Switch();
        }

        public static void SwitchOff(ExecutionContextDual ctx, ICanonStatusServer statusServer)
        {
            var switchOffRequest = new CnHwSwitchOff(ctx, statusServer);
            switchOffRequest.Switch();
        }

        public static void WaitForPrinterReady(ExecutionContextDual ctx, ICanonStatusServer statusServer)
        {
            var switchRequest = new CnHwSwitch(ctx, statusServer);
            switchRequest.WaitForPrinterReady();
        }
        private class CnHwSwitch : CancelableWaits
        {
            /// <summary>
            /// These are result codes from ChangeSpectroMode; only SpectroNormalCompletion counts
            /// as success, and the other codes are logged and then retried.
            /// </summary>
            private const int SpectroNormalCompletion = 1;
            private const int SpectroIosError = 3;
            private const int SpectroInUse = 17;

            private SpectroMode _spectroMode;
            protected ICanonStatusServer _statusServer;
            protected ExecutionContextDual _ctx;

            public CnHwSwitch(ExecutionContextDual ctx, ICanonStatusServer statusServer)
            {
                _ctx = ctx;
                _statusServer = statusServer;
            }
            public void WaitForPrinterReady()
            {
                try
                {
                    // The printer is polled every 6 seconds, with no limit, until it is ready or
                    // the cancel event ends the wait.
                    while (!IsPrinterReady())
                        Sleep(6000); // wait 6 sec
                }
                catch (CancellationException) { }
                catch (Exception exception)
                {
                    Logger.LogException(exception, "CnHwSwitch.WaitForPrinterReady()");
                }
            }

            public void Switch()
            {
                WaitForPrinterReady();
                // Execute runs even when the wait ended by cancellation or an exception, because
                // WaitForPrinterReady swallows both.
                Execute();
            }

            protected override System.Threading.ManualResetEvent CancelRequestEvent
            {
                // Waits in this class are tied to the cancel event of the job's execution context.
                get { return _ctx.CancelEvent; }
            }

            protected void Execute()
            {
                try
                {
                    // The mode is read once before the loop so that CanSwitch has a value on the
                    // first pass.
                    UpdateSpectroMode();
                    while (true)
                    {
                        // The mode is reread each round; a printer already in the target mode
                        // needs no change and ends the loop.
                        if (!CanSwitch || TryChangeSpectroMode(Mode))
                            break;
                        // Each failed attempt waits 10 seconds before the mode is read again and
                        // the change is retried.
                        Sleep(10 * 1000); // 10 sec
                        UpdateSpectroMode();
                    }
                }
                catch (CancellationException)
                {
                }
                catch (Exception exception)
                {
                    Logger.LogException(exception, "CnHwSwitch.WaitForPrinterReady()");
                }
            }

            protected virtual SpectroMode Mode
            {
                // The base class is only created by the static WaitForPrinterReady, which never
                // calls Execute.
                get { return SpectroMode.SPECTRO_OFF; }
            }
            protected virtual bool CanSwitch
            {
                // It compares the last mode read with the target; for example, SPECTRO_ON read
                // while switching on stops the loop without a change call.
                get { return _spectroMode != Mode; }
            }
            protected virtual bool IsPrinterReady()
            {
                // The state is read from the status server's State property, which this class does
                // not refresh.
                return _statusServer.State == CanonPrinterState.kPrintActive || _statusServer.State == CanonPrinterState.kWaitUserOutputLoop;
            }

            protected void UpdateSpectroMode()
            {
                _spectroMode = _statusServer.GetSpectroServer().GetSpectroMode();
            }

            protected bool TryChangeSpectroMode(SpectroMode mode)
            {
                // The return value is an int that is matched against the result constants above.
                var ret = _statusServer.GetSpectroServer().ChangeSpectroMode(mode);
                switch (ret)
                {
                    case SpectroNormalCompletion:
                        Logger.LogMessage("CnHwExclusiveMode. SpectroMode switched {0}. ", mode);
                        return true;
                    case SpectroIosError:
                        Logger.LogError("CnHwExclusiveMode. SpectroMode IOS Error.");
                        break;
                    case SpectroInUse:
                        Logger.LogError("CnHwExclusiveMode. SpectroMode is in used.");
                        break;
                    default:
                        Logger.LogWarning("CnHwExclusiveMode. Cannot switch SpectroMode {0}.");
                        break;
                }
                // Every code except normal completion returns false, which leads Execute to retry.
                return false;
            }
        }

        private class CnHwSwitchOn : CnHwSwitch
        {
            public CnHwSwitchOn(ExecutionContextDual ctx, ICanonStatusServer statusServer)
                : base(ctx, statusServer)
            { }
            protected override SpectroMode Mode
            {
                get { return SpectroMode.SPECTRO_ON; }
            }

        }
        private class CnHwSwitchOff : CnHwSwitch
        {
            public CnHwSwitchOff(ExecutionContextDual ctx, ICanonStatusServer statusServer)
                : base(ctx, statusServer)
            { }

            protected override SpectroMode Mode
            {
                get { return SpectroMode.SPECTRO_READY; }
            }
            protected override bool IsPrinterReady()
            {
                // Switching off does not wait for a ready state.
                return true;
            }
            protected override bool CanSwitch
            {
                // This always allows the change, so the off loop ends only on success,
                // cancellation or an exception, even if the spectro is already in SPECTRO_READY.
                get { return true; }
            }
        }
    }
}
