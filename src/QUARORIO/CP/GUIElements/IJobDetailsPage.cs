/*
 * A job details page exposes its selected item for reading and writing.
 */
using QUARORIO.Selection;

namespace QUARORIO.CP.GUIElements
{
    public interface IJobDetailsPage
    {
        SelectionItem SelectedItem
        {
            get;
            set;
        }
    }
}
