/*
 * Groups the shared pools as read-only properties on top of IUnits: measurement devices,
 * calibration containers, job templates, spot colors, the db3 connector, standards, strips, inks
 * and charts.
 */
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.Strip;
using QUARORIO.CPTypes.JobTemplate;
using QUARORIO.CPTypes.Layers;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CPTypes.System
{
    public interface IMainPools : IUnits
    {
        #region - Pools -
        IMeasurementDevicePool MeasurementDevicePool { get; }
        ICaliContainerPool CaliContainers { get; }
        IJobTemplatePool JobTemplatePool { get; }
        ISpotColorPool SpotColorPool { get; }
        IDb3Connector SpotDb3Connector { get; }
        IStandardPool StdPool { get; }
        IStripPool StripPool { get; }
        IInkPool InkPool { get; }
        IChartsRepository ChartsRepository { get; }
        #endregion
    }
}
