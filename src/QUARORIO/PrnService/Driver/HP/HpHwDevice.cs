/*
 * Base for HP hardware devices that hands out job streams, chooses a status server, and forwards
 * maintenance actions to the output stream's execution queue. AllocJobStream returns a
 * MeasurementStream wrapping either a measurement manager or a plain base job stream. One stream
 * can be parked in a single slot with DepositJobStreamForReuse and taken back once with
 * ReuseJobStream. The slot is swapped with Interlocked.Exchange, and a parked stream is disposed
 * when it is replaced. Status-server creation runs under a lock.
 */
using System.Threading;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.PrnShared.Utils;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.HP.LFP;
using QUARORIO.PrnService.Driver.HP.Status;
using QUARORIO.PrnShared.Common;
using System.Net;

namespace QUARORIO.PrnService.Driver.HP
{
    internal abstract class HpHwDevice : HwServerDeviceBase, IHpDevice
    {
        protected readonly object _statusServerCreationLock = new object();
        protected readonly FifoLockQueue _measurementQueue = new FifoLockQueue();
        private MeasurementStream _depositedStream;

        public override void Disconnect()
        {
            base.Disconnect();
            var connSetting = _printer.ConnectionSettings;
        }

        /// <summary>
        /// Maintenance actions are also queued on the output stream after the base queueing.
        /// DequeueExecution mirrors this with the same type test, so the enqueue and dequeue calls
        /// stay paired.
        /// </summary>
        public override void EnqueueExecution(ExecutionContextDual ctx, IcpAction action)
        {
            base.EnqueueExecution(ctx, action);
            if (action is IcpMaintenance)
                this.GetOutputStream().EnqueueExecution(ctx);
        }

        public override void DequeueExecution(ExecutionContextDual ctx, IcpAction action)
        {
            base.DequeueExecution(ctx, action);
            if (action is IcpMaintenance)
                this.GetOutputStream().DequeueExecution(ctx);
        }

        public IHpStatusServer GetStatusServer(ExecutionContextDual ctx)
        {
            lock (_statusServerCreationLock)
            {
                TcpConnectionSettings tcpSettings = _printer.ConnectionSettings as TcpConnectionSettings;
                return GetStatusServer(tcpSettings, ctx);
            }
        }

        public virtual string GetInstalledPrinterType()
        {
            return _printer.GetType().Name;
        }

        /// <summary>
        /// Measurement is used only when it is requested and CreateMeasurement returns a manager
        /// that reports it available; a null manager counts as unavailable. Any stream still parked
        /// is disposed before the new stream is built.
        /// </summary>
        public MeasurementStream AllocJobStream(ExecutionContextDual ctx, bool measurementRequested, bool labelRequested)
        {
            bool measurementAvailable = false;
            HpMeasurementManaged hpm = null;
            if (measurementRequested)
            {
                Logger.LogDetail("AllocJobStream: checking measurement capabilities");
                hpm = CreateMeasurement();
                measurementAvailable = hpm?.IsMeasurementAvailable() ?? false;
            }

            AssertEmptyAndDeposit(null);

            return measurementAvailable
                ? new MeasurementStream(hpm, ctx, _measurementQueue, labelRequested)
                : new MeasurementStream(base.AllocJobStream(ctx), ctx);
        }

        /// <summary>
        /// Maintenance jobs never use the measurement protocol, so they get a plain job stream.
        /// </summary>
        public IDualStream AllocMaintenanceJobStream(ExecutionContextDual ctx)
        {
            return base.AllocJobStream(ctx);
        }

        public void DepositJobStreamForReuse(MeasurementStream s)
        {
            AssertEmptyAndDeposit(s);
        }

        public MeasurementStream ReuseJobStream()
        {
            // Takes the parked stream and empties the slot in one atomic step, so at most one
            // caller receives it. Returns null, with an error logged, when nothing is parked.
            var s = Interlocked.Exchange(ref _depositedStream, null);
            if (s == null)
                Logger.LogError("ReuseJobStream: No stream available for reuse");
            return s;
        }

        /// <summary>
        /// Stores s in the slot and disposes whatever was there before, logging a warning. Passing
        /// null just empties the slot.
        /// </summary>
        private void AssertEmptyAndDeposit(MeasurementStream s)
        {
            var ds = Interlocked.Exchange(ref _depositedStream, s);
            if (ds != null)
            {
                ds.Dispose();
                Logger.LogWarning("AssertEmptyAndDeposit: Deposited stream was not reused");
            }
        }

        protected IHpStatusServer GetStatusServer(TcpConnectionSettings tcpSettings, ExecutionContextDual ctx)
        {
            // Uses the local status server when the context is cancelled, the settings are not
            // TCP, the device is not connected, or the IP is loopback. Only a remote address gets
            // a server connected on port 161, with the settings' SNMPv3 properties and
            // credentials.
            bool isLocalhost = ctx.IsCancelled() || tcpSettings == null || !IsConnected || IPAddress.IsLoopback(tcpSettings.IP);
            if (isLocalhost)
                return HpStatusServerFactory.GetStatusServer(typeof(HpStatusServerLocal));

            IHpStatusServer serverConn =
                HpStatusServerFactory.GetStatusServer(typeof(HpStatusServer));
                serverConn.EstablishStatusRequestConnection(tcpSettings.SnmpV3Prop, tcpSettings.IP.ToString(), 161, ctx, tcpSettings.Username.ToString(), tcpSettings.Password.ToString());
            return serverConn;
        }

        public string GetInstalledHpName(string quarorioName, ref int machineWidthLimitInches)
        {
            // Maps the two known type names to display names and sets the width limit. Any other
            // name is returned unchanged, and the ref argument keeps the value it came in with.
            switch (quarorioName)
            {
                case "HPLFPZ9_24InstalledPrinter": machineWidthLimitInches = 24; return "HP DesignJet Z9 24in";
                case "HPLFPZ9_44InstalledPrinter": machineWidthLimitInches = 44; return "HP DesignJet Z9 44in";
                default: return quarorioName;
            }
        }

        protected virtual HpMeasurementManaged CreateMeasurement()
        {
            TcpConnectionSettings tcpSettings = _printer.ConnectionSettings as TcpConnectionSettings;

            // 24 is the preset passed by ref. GetInstalledHpName overwrites it only for the two
            // mapped types, and only the IP and the name reach the measurement manager.
            int machineWidthLimitInches = 24;
            return new HpMeasurementManaged(tcpSettings.IP.ToString(), GetInstalledHpName(GetInstalledPrinterType(), ref machineWidthLimitInches));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _measurementQueue.Dispose();
        }
    }
}
