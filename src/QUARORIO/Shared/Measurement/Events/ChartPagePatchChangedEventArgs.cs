using System;

namespace QUARORIO.Shared.Measurement.Events
{
    /// <summary>
    /// EventArgs for a change of a single patch of a chart page, e.g. the patch has been measured.
    /// </summary>
    public class ChartPagePatchChangedEventArgs : EventArgs
    {
        private IChartPage _changedChartPage;
        private IChartPatch _changedPatch;

        public ChartPagePatchChangedEventArgs(IChartPage changedChartPage, IChartPatch changedPatch)
        {
            _changedChartPage = changedChartPage;
            _changedPatch = changedPatch;
        }

        public IChartPage ChangedChartPage
        {
            get { return _changedChartPage; }
        }

        public IChartPatch ChangedPatch
        {
            get { return _changedPatch; }
        }
    }
}
