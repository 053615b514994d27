/*
 * Job list source holding the sort column and direction; it fills list items through a ref string
 * and maps an int status to an icon.
 */
using System.Drawing;

namespace QUARORIO.CPTypes.Interfaces
{
    public interface IListSource
    {
        string Column4Sort { get; set; }
        bool AscendingSort { get; set; }
        bool GetJobListViewMainItems(string sortedCol, bool sortAscending, ref string items);

        global::System.Drawing.Image GetStatusIcon(int status);
    }
}
