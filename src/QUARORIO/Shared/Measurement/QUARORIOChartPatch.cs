/*
 * Holds one patch of a chart page: its place and size, the colour used to locate it, and every
 * colour measured for it, in the order added. Adding colours or clearing them raises
 * OnMeasureColorChanged, and a change of the Measured flag raises OnMeasuredChanged, so views can
 * follow a measurement as it runs. Reset empties the list and clears the flag, raising both events
 * where they apply.
 */
using System;
using System.Collections.Generic;

using QUARORIO.Shared.Colors;
using QUARORIO.Shared.Measurement.Events;

namespace QUARORIO.Shared.Measurement
{
    /// <summary>
    /// A chart patch: its position and size on the page, its target colour and the colours
    /// measured for it.
    /// </summary>
    public class QUARORIOChartPatch : IChartPatch
    {
        /// <summary>
        /// Keeps every colour added, so a patch measured twice holds both readings; the Measured...
        /// getters return the newest of each kind.
        /// </summary>
        private readonly List<IColor> _measuredColors = new List<IColor>();
        private bool _measured;

        /// <summary>
        /// Sets the Measured flag directly, so no event is raised for the starting value.
        /// </summary>
        public QUARORIOChartPatch(IColor positionColor, Boolean measured, Double x, Double y, Double width, Double height)
        {
            PositionColor = positionColor;
            _measured = measured;
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public Double X { get; set; }

        public Double Y { get; set; }

        public Double Width { get; set; }

        public Double Height { get; set; }

        public IColor PositionColor { get; set; }

        public IColor[] MeasuredColor
        {
            // Returns a new array on each get, so changing it does not change the patch.
            get { return _measuredColors.ToArray(); }
        }

        /// <summary>
        /// The last spectrum added, or null.
        /// </summary>
        public BraraNexSpectrum MeasuredSpectrumColor
        {
            // FindLast searches from the end, so the newest spectrum wins; with none added the
            // result is null.
            get { return _measuredColors.FindLast(c => c is BraraNexSpectrum) as BraraNexSpectrum; }
        }

        /// <summary>
        /// The last Lab colour added, or null.
        /// </summary>
        public BraraNexLab MeasuredLabColor
        {
            get { return _measuredColors.FindLast(c => c is BraraNexLab) as BraraNexLab; }
        }

        public Boolean Measured
        {
            get { return _measured; }
            set
            {
                // The event is raised only on a real change; setting the same value twice raises
                // it once at most.
                if (_measured != value)
                {
                    _measured = value;
                    if (OnMeasuredChanged != null)
                    {
                        OnMeasuredChanged(this, new ChartPatchChangedEventArgs(this));
                    }
                }
            }
        }

        public Int32 AddColor(IColor value)
        {
            _measuredColors.Add(value);
            if (OnMeasureColorChanged != null)
            {
                OnMeasureColorChanged(this, new ChartPatchChangedEventArgs(this));
            }
            // The index of the colour just added, for example 0 for the first colour and 1 for the
            // second.
            return _measuredColors.Count - 1;
        }

        /// <summary>
        /// Drops the measured colours and marks the patch as not measured.
        /// </summary>
        public void Reset()
        {
            _measuredColors.Clear();
            // Raised even when the list was already empty.
            if (OnMeasureColorChanged != null)
            {
                OnMeasureColorChanged(this, new ChartPatchChangedEventArgs(this));
            }
            // Cleared after the colours, so OnMeasuredChanged handlers see an empty list; it is
            // raised only if the patch was measured before.
            Measured = false;
        }

        public event EventHandler<ChartPatchChangedEventArgs> OnMeasureColorChanged;

        public event EventHandler<ChartPatchChangedEventArgs> OnMeasuredChanged;
    }
}
