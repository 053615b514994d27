/*
 * Forwards maintenance commands (head cleaning, nozzle check, feed adjustment, calibration and the
 * head alignment modes) to the status server of the CnHwDevice the job runs on. A nozzle check
 * also changes how completion is judged. Instead of using the base IsCompleted, the job waits
 * until it has seen the printer ready and busy, and afterwards ready and idle. The hardware status
 * request used for this check is created on first use and then reused.
 */
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Canon.Api;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Canon.Ipf;
using QUARORIO.PrnShared.Canon.Api;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    public class CnHwMaintenanceJob : HwMaintenanceBase, ICnHwMaintenance
    {
        enum TrackingStrategy
        {
            None,
            IdleAfterPrinting,
        }

        /// <summary>
        /// Starts as None, the first enum value. Only NozzleCheck sets IdleAfterPrinting.
        /// </summary>
        TrackingStrategy _trackingMode;
        /// <summary>
        /// Latches once the printer has been seen busy and is never cleared, so an idle printer
        /// before the check starts does not count as done.
        /// </summary>
        bool _haveSeenExecution = false;
        IHwPrinterStatusRequest _hwStatusRequest = null;

        #region overriden members

        public override void HeadClean()
        {
            ((ExecutingOn as CnHwDevice).GetStatusServer(ExecutionContext)).HeadClean(ExecutionContext);
        }

        public override void HeadAlign()
        {
        }

        public override void NozzleCheck()
        {
            ((ExecutingOn as CnHwDevice).GetStatusServer(ExecutionContext)).NozzleCheck(ExecutionContext);
            // The status-server call returns before the printer is done, so completion is tracked
            // through printer state.
            _trackingMode = TrackingStrategy.IdleAfterPrinting;
        }

        public override void MediaFeedAmountAdjustment()
        {
            ((ExecutingOn as CnHwDevice).GetStatusServer(ExecutionContext)).MediaFeedAmountAdjustment(ExecutionContext);
        }

        public void Calibration()
        {
            ((ExecutingOn as CnHwDevice).GetStatusServer(ExecutionContext)).Calibration(ExecutionContext);
        }

        #endregion overriden members

        #region non overriden non shared memebers
        public override bool IsCompleted
        {
            get
            {
                bool result = base.IsCompleted;

                // Without a status request, the base result is used even in the nozzle-check mode.
                if (_trackingMode == TrackingStrategy.IdleAfterPrinting && HwStatus != null)
                {
                    // For example, polls reporting idle, then busy, then idle give false, false,
                    // true.
                    result = false; // override base implementation, if the maintenance job isn't completed
                    if (HwStatus.IsReadyAndNotIdle)
                    {
                        _haveSeenExecution = true;
                    }
                    if (_haveSeenExecution && HwStatus.IsReadyAndIdle)
                    {
                        result = true;
                    }
                }

                return result;
            }
        }

        public void HeadAlign(HeadAlignType mode)
        {
            // Each mode maps to its own status-server call. Any value not listed falls back to the
            // standard alignment.
            switch (mode)
            {
                case HeadAlignType.Advanced:
                    ((ExecutingOn as CnHwDevice).GetStatusServer(ExecutionContext)).HeadAlignAdvanced(ExecutionContext);
                    break;
                case HeadAlignType.Expansion:
                    ((ExecutingOn as CnHwDevice).GetStatusServer(ExecutionContext)).HeadAlignExpansion(ExecutionContext);
                    break;
                case HeadAlignType.Standard:
                    ((ExecutingOn as CnHwDevice).GetStatusServer(ExecutionContext)).HeadAlignStandard(ExecutionContext);
                    break;
                case HeadAlignType.Simple :
                    ((ExecutingOn as CnHwDevice).GetStatusServer(ExecutionContext)).HeadAlignSimple(ExecutionContext);
                    break;
                case HeadAlignType.StandardNewModels:
                    ((ExecutingOn as CnHwDevice).GetStatusServer(ExecutionContext)).HeadAlignStandardX400(ExecutionContext);
                    break;
                case HeadAlignType.InitialAdjustment:
                    ((ExecutingOn as CnHwDevice).GetStatusServer(ExecutionContext)).HeadAlignInitial(ExecutionContext);
                    break;
                default:
                    ((ExecutingOn as CnHwDevice).GetStatusServer(ExecutionContext)).HeadAlignStandard(ExecutionContext);
                    break;
            }
        }

        protected IHwPrinterStatusRequest HwStatus
        {
            get
            {
                if (_hwStatusRequest == null)
                {
                    // Created on the first read and reused on every later IsCompleted poll.
                    _hwStatusRequest = ExecutingOn.CreateHwPrinterStatusRequest(ExecutingOn.DeviceExecutionContext);
                }
                return _hwStatusRequest;
            }
        }
        #endregion non overriden members
    }
}
