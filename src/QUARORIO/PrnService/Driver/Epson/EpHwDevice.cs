/*
 * An Epson device that adds status-server access, measurement-aware job streams and a one-slot
 * deposit for handing a job stream to a later user. Maintenance actions also hold the output
 * stream's queue between enqueue and dequeue. The deposit slot is swapped atomically, so a stream
 * left unclaimed is disposed when another is deposited or a new job stream is allocated.
 */
using System.Net;
using System.Threading;

using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Epson.Status;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Epson
{
    abstract class EpHwDevice : HwServerDeviceBase, IEpDevice
    {
        protected readonly object _statusServerCreationLock = new object();
        protected readonly FifoLockQueue _measurementQueue = new FifoLockQueue();

        public override void Disconnect()
        {
            base.Disconnect();
            _ = _printer.ConnectionSettings;
        }

        
        public override void EnqueueExecution(ExecutionContextDual ctx, IcpAction action)
        {
            base.EnqueueExecution(ctx, action);

            // get stream SWC, resolving conflict between automatic cleaning and maintenance request Prep Blow Nozzle
            if (action is IcpMaintenance)
                GetOutputStream().EnqueueExecution(ctx);
        }

        public override void DequeueExecution(ExecutionContextDual ctx, IcpAction action)
        {
            base.DequeueExecution(ctx, action);

            // release stream SWC
            if (action is IcpMaintenance)
                GetOutputStream().DequeueExecution(ctx);
        }

        /// <summary>
        /// The lock serializes status-server creation. The settings are cast with as, so a
        /// connection type other than TCP gives null and falls back to the local status server.
        /// </summary>
        public IEpStatusServer GetStatusServer(ExecutionContextDual ctx)
        {
            lock (_statusServerCreationLock)
            {
                return GetStatusServer(_printer.ConnectionSettings as TcpConnectionSettings, ctx);
            }
        }

        public virtual string GetInstalledPrinterType()
        {
            var status = _printer;

            return status.GetType().Name;
        }

        // job specific data: creates MeasurementStream
        public MeasurementStream AllocJobStream(ExecutionContextDual ctx, bool measurementRequested, bool labelRequested)
        {
            bool measurementAvailable = false;
            EpsonMeasurementManaged measurement = null;

            if (measurementRequested)
            {
                Logger.LogDetail("AllocJobStream: checking measurement capabilities");
                measurement = CreateMeasurement();
                // A null measurement, which is what the base CreateMeasurement returns, counts as
                // unavailable.
                measurementAvailable = measurement?.IsMeasurementAvailable() ?? false;
            }

            AssertEmptyAndDeposit(null); // make sure there's no stream waiting to be reused

            // Only the measurement stream joins the shared FIFO queue and carries the label flag;
            // the plain stream does not receive labelRequested.
            if (measurementAvailable)
                return new MeasurementStream(measurement, ctx, _measurementQueue, labelRequested);

            return new MeasurementStream(base.AllocJobStream(ctx), ctx);
        }

        /// <summary>
        /// Maintenance jobs never use the measurement protocol, so they get a plain job stream.
        /// </summary>
        public IDualStream AllocMaintenanceJobStream(ExecutionContextDual ctx)
        {
            return base.AllocJobStream(ctx);
        }

        private MeasurementStream _depositedStream;

        public void DepositJobStreamForReuse(MeasurementStream s)
        {
            AssertEmptyAndDeposit(s);
        }

        public MeasurementStream ReuseJobStream()
        {
            // The exchange takes the deposited stream and empties the slot in one step, so two
            // callers can never receive the same stream.
            var ret = Interlocked.Exchange(ref _depositedStream, null);
            if (ret == null)
            {
                Logger.LogError("ReuseJobStream: No stream available for reuse");
            }
            return ret;
        }

        void AssertEmptyAndDeposit(MeasurementStream s)
        {
            // Passing null just empties the slot, and any stream taken out of it is disposed.
            var already = Interlocked.Exchange(ref _depositedStream, s);
            if (already != null)
            {
                already.Dispose();
                Logger.LogWarning("AssertEmptyAndDeposit: Deposited stream was not reused");
            }
        }

        protected IEpStatusServer GetStatusServer(TcpConnectionSettings tcpSettings, ExecutionContextDual ctx)
        {
            // In any of these cases the local status server is returned and no network status
            // connection is attempted.
            if (ctx.IsCancelled()
                || tcpSettings == null
                || !IsConnected
                || IPAddress.IsLoopback(tcpSettings.IP))
            {
                // dummy to not block action executor
                return EpStatusServerFactory.GetStatusServer(typeof(EpStatusServerLocal));
            }
            var ret = EpStatusServerFactory.GetStatusServer(typeof(EpStatusServer));
            // Port 161 is the standard SNMP port, and the SNMPv3 properties come from the TCP
            // settings.
            ret.EstablishStatusRequestConnection(tcpSettings.SnmpV3Prop, tcpSettings.IP.ToString(), 161, ctx);
            return ret;
        }

        protected virtual EpsonMeasurementManaged CreateMeasurement()
        {
            return null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The measurement queue is disposed only on an explicit dispose, not from a
                // finalizer.
                _measurementQueue.Dispose();
            }
        }
    }
}
