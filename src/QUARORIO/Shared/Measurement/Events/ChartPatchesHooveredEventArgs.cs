/*
 * Carries a single hovered chart patch. Unlike most event data here, a handler can replace the
 * patch through the public setter, and null is accepted.
 */
using System;

namespace QUARORIO.Shared.Measurement.Events
{
    public class ChartPatchesHooveredEventArgs : EventArgs
    {
        private IChartPatch _selectedPatch;

        public ChartPatchesHooveredEventArgs(IChartPatch selectedPatch)
        {
            _selectedPatch = selectedPatch;
        }

        ///<summary>
        ///Gets or Sets the selected patch
        ///</summary>
        public IChartPatch SelectedPatch
        {
            set
            {
                _selectedPatch = value;
            }
            get
            {
                return _selectedPatch;
            }
        }
    }
}
