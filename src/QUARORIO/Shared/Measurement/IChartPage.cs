using System;
using System.Collections;
using System.Collections.Generic;

using QUARORIO.ColorDomain;
using QUARORIO.Shared.Measurement.Events;

namespace QUARORIO.Shared.Measurement
{
    /// <summary>
    /// One printed chart page: patch layout, template data, the measuring conditions used and
    /// measurement events.
    /// </summary>
    public interface IChartPage : IChartPageBase
    {
        #region Properties

        #region Template property

        /// <summary>
        /// Template properties for this chart page.
        /// </summary>
        Hashtable TemplateProperties { get; set; }

        /// <summary>
        /// List of measured and position values.
        /// </summary>
        List<IChartPatch> Patches { get; set; }

        /// <summary>
        /// Is this chart page currently in the measurement process?
        /// </summary>
        Boolean InMeasurement { get; set; }

        #endregion
        #endregion

        #region Methods

        /// <summary>
        /// Init and Reset are separate calls; both act on this page only.
        /// </summary>
        void Init();

        void Reset();

        #endregion

        #region Measure info

        /// <summary>
        /// The illuminant, observer, filter and device fields record the conditions under which the
        /// patches were measured.
        /// </summary>
        MeasurementConstants.Illumination Illumination { get; set; }

        MeasurementConstants.Observer Observer { get; set; }

        /// <summary>
        /// A plain integer code, not an enum like Illumination and Observer.
        /// </summary>
        Int32 Filter { get; set; }

        DeviceType MeasurementDeviceType { get; set; }

        String DeviceName { get; set; }

        #endregion

        #region Events

        /// <summary>
        /// Raised per patch, whereas OnMeasuredChanged reports the state of the whole page.
        /// </summary>
        event EventHandler<ChartPagePatchChangedEventArgs> OnPatchMeasured;
        
        event EventHandler<ChartPageChangedEventArgs> OnMeasuredChanged;

        #endregion
    }
}
