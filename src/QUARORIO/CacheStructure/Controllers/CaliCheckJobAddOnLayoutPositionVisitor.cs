using System.Diagnostics;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.System;
using QUARORIO.Printers.IntegratedMeasurementDevices;

namespace QUARORIO.CacheStructure.Controllers
{
    /// <summary>
    /// Visitor for evaluating the space required for a caliCheck <see cref="JobAddOnLayoutPositionVisitor"/>.
    /// </summary>
    internal class CaliCheckJobAddOnLayoutPositionVisitor : JobAddOnLayoutPositionVisitor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaliCheckJobAddOnLayoutPositionVisitor"/> class.
        /// </summary>
        /// <param name="mainPools">The printer manager instance required for obtaining <see cref="mainPools"/> reference.</param>
        /// <param name="printerPaperPools">The printer paper pool instance, required  for obtaining <see cref="printerPaperPools"/> reference.</param>
        /// <param name="printerPool">The printer pool instance, required for obtaining <see cref="printerPool"/> reference.</param>
        /// <param name="defaultLengthUnit">The default unit of length to be used.</param>
        public CaliCheckJobAddOnLayoutPositionVisitor(IMainPools mainPools, IPrinterPaperPools printerPaperPools, IPrinterPool printerPool, LengthUnit defaultLengthUnit) : base(((IUnits)mainPools).Units, printerPaperPools.PaperPool, printerPool)
        {
        }

        /// <summary>
        /// Returns the offset from the top directly under the CaliCheck strip.
        /// </summary>
        /// <param name="internalMeasureStripConstraints">The device constraints.</param>
        /// <param name="offsetX">The returned offset from the left.</param>
        /// <param name="offsetY">The returned offset from the top.</param>
        /// <param name="unit">The desired unit.</param>
        protected override void GetMinJobStripOffsets(IPrinterInternalMeasurementDeviceConstraints internalMeasureStripConstraints, out double offsetX, out double offsetY, LengthUnit unit)
        {
            // Only a trace message is written when the requested unit differs from the default;
            // conversion below still honours the requested unit, so a mismatch never stops
            // placement.
            Trace.WriteLineIf(_defaultLengthUnit != unit, "Found inconsistent units!");

            // Without device constraints both offsets stay zero, letting the job start at the
            // sheet's top-left corner.
            offsetX = 0;
            offsetY = 0;

            if (internalMeasureStripConstraints != null)
            {
                // The limits are stored in their own unit and converted into the caller's unit, so
                // a device reporting millimetres still yields correct values for a caller working
                // in another unit.
                offsetX = UnitConverter.Convert(internalMeasureStripConstraints.CaliCheckJobLimits.MinLeft, internalMeasureStripConstraints.CaliCheckJobLimits.Unit, unit);
                // The top offset is the strip's minimum top limit, placing the job directly below
                // the CaliCheck strip.
                offsetY = UnitConverter.Convert(internalMeasureStripConstraints.CaliCheckJobLimits.MinTop, internalMeasureStripConstraints.CaliCheckJobLimits.Unit, unit);
            }
        }
    }
}
