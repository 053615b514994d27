using System.Collections.ObjectModel;
using QUARORIO.Shared.Measurement;

namespace QUARORIO.Dialogs.CaliWizard
{
    /// <summary>
    /// This interface is used for the gridControl
    /// </summary>
    public interface IActionGrid
    {
        /// <summary>
        /// The actions have to be initialized from outside
        /// </summary>
        Collection<IMeasureAction> MeasureActions { get; set; }

        /// <summary>
        /// gets/sets the Selected Action
        /// </summary>
        IMeasureAction SelectedMeasureAction { get; set; }

        /// <summary>
        /// Eventhandler is called when the SelectedMeasureAction is changed by the grid 
        /// </summary>
        event System.EventHandler<SelectedMeasureActionChangedEventArgs> OnSelectedMeasureActionChanged;
    }

}
