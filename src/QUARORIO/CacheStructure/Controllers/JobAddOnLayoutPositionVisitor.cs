using System;
using System.Collections.Generic;
using System.Diagnostics;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Printers.IntegratedMeasurementDevices;

namespace QUARORIO.CacheStructure.Controllers
{
    /// <summary>
    /// Places the job add-ons (calibration strip, proof strips and label) of a job around its
    /// images with JobAddonPlacement. On a printer with an internal measurement device the job
    /// strips measured by that device are then kept at or beyond the device's minimum offsets.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class JobAddOnLayoutPositionVisitor : IVisitorLauncher<IJob>
    {
        #region protected member
        protected readonly IUnitPool _unitPool;
        protected readonly IPaperPool _paperPool;
        protected readonly IPrinterPool _printerPool;
        protected readonly LengthUnit _defaultLengthUnit;
        #endregion

        #region construction
        public JobAddOnLayoutPositionVisitor(IUnitPool units, IPaperPool paperPool, IPrinterPool printerPool)
        {
            _unitPool = units;
            _paperPool = paperPool;
            _printerPool = printerPool;
            _defaultLengthUnit = units.DefaultLengthUnit;
        }
        #endregion

        #region IVisitorLauncher<IJob> Members
        public IQuarorioResult Start(IJob job)
        {
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, this + ".Start()");

            if (job == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("job"));

            if (job.Layout == null || job.Layout.UnitID == Guid.Empty)
                return QuarorioResultFactory.GetCustomError("Empty Unit ID in Job Layout");

            Dictionary<LengthUnit, Guid> unitList = _unitPool.GetPoolDic();
            LengthUnit unit = job.Layout.GetLayoutUnit(unitList);

            JobAddonPlacement placement = new JobAddonPlacement(job, unit);
            if (!placement.SetJobAddOnsAndGetRestrictedAreas(job.Layout.Width, job.Layout.Height))
                return QuarorioResultFactory.GetCustomError("Job add-ons could not be placed.");

            PrinterBase printer = _printerPool != null ? _printerPool.GetPrinter(job.Printer) : null;
            IPrinterInternalMeasurementDeviceConstraints constraints = printer != null && printer.Model != null ? printer.Model.MeasureDeviceConstraints : null;
            if (constraints == null)
                return QuarorioResultFactory.GetSuccess();

            double minOffsetX;
            double minOffsetY;
            GetMinJobStripOffsets(constraints, out minOffsetX, out minOffsetY, unit);

            foreach (IJobElement element in job.ReadOnlyChildsList)
            {
                IFrame frame = element as IFrame;
                if (frame == null || frame.Layout == null || FrameUtil.GetFrameType(frame) != FrameType.JobStripFrame)
                    continue;

                if (frame.ReadOnlyChildsList.Count == 0)
                    continue;

                IJobStrip jobStrip = frame.ReadOnlyChildsList[0] as IJobStrip;
                if (jobStrip == null || !jobStrip.MeasureInternal)
                    continue;

                LengthUnit frameUnit = frame.Layout.GetLayoutUnit(unitList);
                double frameMinX = UnitConverter.Convert(minOffsetX, unit, frameUnit);
                double frameMinY = UnitConverter.Convert(minOffsetY, unit, frameUnit);
                if (frame.Layout.OffsetX < frameMinX)
                    frame.Layout.OffsetX = frameMinX;
                if (frame.Layout.OffsetY < frameMinY)
                    frame.Layout.OffsetY = frameMinY;
            }

            return QuarorioResultFactory.GetSuccess();
        }
        #endregion

        #region protected methods
        /// <summary>
        /// Returns the smallest offsets from the left and from the top at which the device of the
        /// printer can measure a proof job strip, converted into the given unit.
        /// </summary>
        protected virtual void GetMinJobStripOffsets(IPrinterInternalMeasurementDeviceConstraints internalMeasureStripConstraints, out double offsetX, out double offsetY, LengthUnit unit)
        {
            offsetX = 0;
            offsetY = 0;

            if (internalMeasureStripConstraints != null && internalMeasureStripConstraints.ProofJobLimits != null)
            {
                offsetX = UnitConverter.Convert(internalMeasureStripConstraints.ProofJobLimits.MinLeft, internalMeasureStripConstraints.ProofJobLimits.Unit, unit);
                offsetY = UnitConverter.Convert(internalMeasureStripConstraints.ProofJobLimits.MinTop, internalMeasureStripConstraints.ProofJobLimits.Unit, unit);
            }
        }
        #endregion
    }
}
