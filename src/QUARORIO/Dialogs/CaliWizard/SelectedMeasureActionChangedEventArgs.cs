using System;

using QUARORIO.Shared.Measurement;

namespace QUARORIO.Dialogs.CaliWizard
{
    /// <summary>
    /// EventArgs for OnSelectedMeasureActionChanged: the measure action now selected in the action grid.
    /// </summary>
    public class SelectedMeasureActionChangedEventArgs : EventArgs
    {
        private IMeasureAction _selectedMeasureAction;

        public SelectedMeasureActionChangedEventArgs(IMeasureAction selectedMeasureAction)
        {
            _selectedMeasureAction = selectedMeasureAction;
        }

        public IMeasureAction SelectedMeasureAction
        {
            get { return _selectedMeasureAction; }
        }
    }
}
