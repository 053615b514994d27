/*
 * Bundles the strip pool, db3 connector, printer calibration pool and calibration container pool,
 * plus a LengthUnit-to-Guid dictionary, as read-only properties.
 */
using System;
using System.Collections.Generic;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.Strip;
using QUARORIO.CPTypes.Layers;

namespace QUARORIO.CPTypes.System
{
    public interface IHfServicePools
    {
        IStripPool StripPool { get; }

        IDb3Connector SpotDb3Connector { get; }
        IPrinterCalibrationPool PrinterCalibrationPool { get; }
        /// <summary>
        /// Has the same ICaliContainerPool type that IMainPools.CaliContainers exposes.
        /// </summary>
        ICaliContainerPool CaliContainers { get; }

        /// <summary>
        /// Provides units dictionary for hf service
        /// </summary>
        Dictionary<LengthUnit, Guid> UnitsDictionary { get; }
    }
}
