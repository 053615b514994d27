using System.ComponentModel;
using System.Windows.Forms;

namespace QUARORIO.Tools.UI
{
    /// <summary>
    /// Binding source whose list can be refilled with list change events switched off
    /// (RaiseListChangedEvents = false) and then announced to the bound controls in one go:
    /// FireListResetEvent tells them that the whole list has changed.
    /// </summary>
    public class BindingSourceResetable : BindingSource
    {
        public void FireListResetEvent()
        {
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }
    }
}
