/*
 * Describes one chart patch: its position and size, the color computed for the device, and the
 * colors measured so far as raw colors, a spectrum and a Lab value. MeasuredColor has no setter,
 * so new readings go in through AddColor rather than by assignment.
 */
using System;

using QUARORIO.Shared.Colors;
using QUARORIO.Shared.Measurement.Events;

namespace QUARORIO.Shared.Measurement
{
    public interface IChartPatch
    {
        #region Properties

        Double X { get; set; }

        Double Y { get; set; }

        /// <summary>
        /// The calculated position color for the device.
        /// </summary>
        IColor PositionColor { get; set; }

        IColor[] MeasuredColor { get; }

        BraraNexSpectrum MeasuredSpectrumColor { get; }

        BraraNexLab MeasuredLabColor { get; }

        Boolean Measured { get; set; }

        Double Width { get; set; }

        Double Height { get; set; }

        #endregion
        #region Methods

        Int32 AddColor(IColor value);

        void Reset();

        #endregion

        #region Events

        event EventHandler<ChartPatchChangedEventArgs> OnMeasureColorChanged;
        
        /// <summary>
        /// Fires for the Measured flag, while OnMeasureColorChanged covers the measured colors.
        /// </summary>
        event EventHandler<ChartPatchChangedEventArgs> OnMeasuredChanged;
        
        #endregion
    }
}
