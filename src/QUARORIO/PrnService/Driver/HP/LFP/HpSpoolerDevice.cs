/*
 * Adapts the generic spooler device to the HP device interface. Print jobs are HpHwPrintJob, job
 * streams are spooler streams wrapped in MeasurementStream, status comes from a fresh
 * HpStatusServer, and the printer's name and type are the runtime type name of the installed
 * printer object.
 */
using System;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.HP.Status;
using QUARORIO.PrnService.Driver.Spooler;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.HP;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Uitls;

namespace QUARORIO.PrnService.Driver.HP.LFP
{
    internal class HpSpoolerDevice : SpoolerDevice, IHpDevice
    {
        /// <summary>
        /// Both request flags are ignored; every job stream is wrapped the same way.
        /// </summary>
        public MeasurementStream AllocJobStream(
            ExecutionContextDual ctx,
            bool measurementRequested, bool labelRequested)
        {
            return new MeasurementStream(AllocJobStream(ctx), ctx);
        }

        /// <summary>
        /// Maintenance writes use the plain spooler stream with no measurement wrapper.
        /// </summary>
        public IDualStream AllocMaintenanceJobStream(ExecutionContextDual ctx)
        {
            return AllocJobStream(ctx);
        }

        public void DepositJobStreamForReuse(MeasurementStream s)
        {
            throw new NotImplementedException();
        }

        public virtual String GetInstalledPrinterType()
        {
            return _printer.GetType().Name;
        }

        /// <summary>
        /// Returns the type name and leaves machineWidthLimitInches unchanged, so the caller's
        /// default width stands.
        /// </summary>
        public String GetInstalledHpName(String quarorioName, ref int machineWidthLimitInches)
        {
            return _printer.GetType().Name;
        }

        /// <summary>
        /// Creates a new status server on every call, as does the explicit interface version below.
        /// </summary>
        public IHpStatusServer GetStatusServer(ExecutionContextDual ctx)
        {
            return new HpStatusServer();
        }

        public MeasurementStream ReuseJobStream()
        {
            throw new NotImplementedException();
        }

        protected override IExecutorFactory CreateExecutorFactory()
        {
            return new HPZExecutorFactory();
        }

        protected override IHwPrintJob DoCreateHwPrintJob()
        {
            return new HpHwPrintJob();
        }

        protected override IHwStatusRequest DoCreateHwStatusRequest(IcpStatusRequest job)
        {
            // Only PrinterRequestStatus is handled; any other request yields null.
            if (job is PrinterRequestStatus)
            {
                return new SpoolerPrintStatus();
            }

            return null;
        }

        protected override IHwControlJob DoCreateHwControlJob()
        {
            return new SpoolerControlJob();
        }

        IHpStatusServer IHpDevice.GetStatusServer(
            ExecutionContextDual ctx)
        {
            return new HpStatusServer();
        }
    }
}
