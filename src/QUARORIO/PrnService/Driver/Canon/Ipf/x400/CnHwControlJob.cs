/*
 * A control job for x400 printers that targets the measurement job's ID when there is one. When
 * the affected print job has a measurement job, it counts as complete only once the printer
 * reports kPrintActive or kWaitUserOutputLoop. Printer state is polled through the status server
 * and refreshed at most every 10 seconds.
 */
using System;
using QUARORIO.PrnService.Driver.CanoniPF;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnService.Driver.Canon.Ipf;

namespace QUARORIO.PrnService.Driver.Canon.Ipf.x400
{
    class CnHwControlJob : Ipf.CnHwControlJob
    {
        private DateTime _statusTimestamp = DateTime.Now;
        /// <summary>
        /// Ten seconds is the least time between two calls to ReadPrinterState.
        /// </summary>
        private TimeSpan _minUpdateInterval = new TimeSpan(0, 0, 10);

        private CanonPrinterState _printerState;
        public override bool IsCompleted()
        {
            // Without a measurement job, the base result alone decides completion.
            return base.IsCompleted() && (!HasMeasureJob || IsReady());
        }

        public override bool IsReady()
        {
            UpdatePrinterStatus();
            return _printerState == CanonPrinterState.kPrintActive || _printerState == CanonPrinterState.kWaitUserOutputLoop;
        }

        protected override Guid AffectedJobId
        {
            get
            {
                var measureJob = (AffectedPrintJob as IcpPrintJob).MeasurementJob;
                // It falls back to the base ID when there is no measurement job or its ID is still
                // Guid.Empty.
                return measureJob == null || measureJob.MeasureJobID == Guid.Empty ? base.AffectedJobId : measureJob.MeasureJobID;
            }
        }
        protected bool HasMeasureJob
        {
            get
            {
                var printJob = AffectedPrintJob as IcpPrintJob;
                return printJob != null && printJob.HasMeasureJob;
            }
        }

        private void UpdatePrinterStatus()
        {
            var _statusServer = GetStatusServer();
            // The cached state is read before any refresh, so IsReady can see the state from the
            // last refresh, up to about 10 seconds old.
            _printerState = _statusServer.State;
            if (DateTime.Now - _statusTimestamp > _minUpdateInterval)
            {
                _statusServer.ReadPrinterState(ExecutionContext);
                _statusTimestamp = DateTime.Now;
            }
        }
    }
}
