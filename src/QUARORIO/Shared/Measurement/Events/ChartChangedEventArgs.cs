using System;

namespace QUARORIO.Shared.Measurement.Events
{
    /// <summary>
    /// EventArgs for a change of a chart, e.g. one of its pages has been measured.
    /// </summary>
    public class ChartChangedEventArgs : EventArgs
    {
        private IChart _changedChart;

        public ChartChangedEventArgs(IChart changedChart)
        {
            _changedChart = changedChart;
        }

        public IChart ChangedChart
        {
            get { return _changedChart; }
        }
    }
}
