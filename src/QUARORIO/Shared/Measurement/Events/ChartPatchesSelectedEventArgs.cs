/*
 * Holds the list of selected chart patches by reference, not a copy. Changes made to it by the
 * raiser or by handlers are seen on both sides, and the setter can swap the whole list.
 */
using System;
using System.Collections.Generic;

namespace QUARORIO.Shared.Measurement.Events
{
    public class ChartPatchesSelectedEventArgs : EventArgs
    {
        private List<IChartPatch> _selectedPatches;

        public ChartPatchesSelectedEventArgs(List<IChartPatch> selectedPatches)
        {
            _selectedPatches = selectedPatches;
        }

        ///<summary>
        ///Gets or Sets the selected patches
        ///</summary>
        public List<IChartPatch> SelectedPatches
        {
            set
            {
                _selectedPatches = value;
            }
            get
            {
                return _selectedPatches;
            }
        }
    }
}
