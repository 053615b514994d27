using System;

namespace QUARORIO.Shared.Measurement.Events
{
    /// <summary>
    /// EventArgs for a change of the state of a whole chart page, e.g. its measured state.
    /// </summary>
    public class ChartPageChangedEventArgs : EventArgs
    {
        private IChartPage _changedChartPage;

        public ChartPageChangedEventArgs(IChartPage changedChartPage)
        {
            _changedChartPage = changedChartPage;
        }

        public IChartPage ChangedChartPage
        {
            get { return _changedChartPage; }
        }
    }
}
