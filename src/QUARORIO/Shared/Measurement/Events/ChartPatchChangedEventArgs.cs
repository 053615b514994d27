using System;

namespace QUARORIO.Shared.Measurement.Events
{
    /// <summary>
    /// Raised by a patch when its measured state or measured colour changes.
    /// </summary>
    public class ChartPatchChangedEventArgs : EventArgs
    {
        private IChartPatch _changedPatch;

        public ChartPatchChangedEventArgs(IChartPatch changedPatch)
        {
            _changedPatch = changedPatch;
        }

        ///<summary>
        ///Gets the patch that changed
        ///</summary>
        public IChartPatch ChangedPatch
        {
            get
            {
                return _changedPatch;
            }
        }
    }
}
