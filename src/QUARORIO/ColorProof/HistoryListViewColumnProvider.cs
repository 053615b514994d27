/*
 * Supplies the column set for the history list view: nine columns with default widths and
 * alignments. They are kept under the "HistoryListView" ID, so each column's width, visibility and
 * position are read from and written to that registry section. It also sets which of the columns
 * can be sorted.
 */
using System.Windows.Forms;

namespace QUARORIO.ColorProof
{
    public class HistoryListViewColumnProvider : ListViewColumnsProvider
    {
        public HistoryListViewColumnProvider()
            : base("HistoryListView")
        {
            // The order of the Add calls is the default display order, which Init may change from
            // a saved order. Each width given here is used only when no width is stored.
            this.m_AllColumns.Add(new JobListViewColumn(m_PersistanceID, "JobID", 70, HorizontalAlignment.Left));

            this.m_AllColumns.Add(new JobListViewColumn(m_PersistanceID, "JobName", 200, HorizontalAlignment.Left));
            this.m_AllColumns.Add(new JobListViewColumn(m_PersistanceID, "AutoPlacement", 100, HorizontalAlignment.Center));
            this.m_AllColumns.Add(new JobListViewColumn(m_PersistanceID, "Printer", 100, HorizontalAlignment.Center));
            this.m_AllColumns.Add(new JobListViewColumn(m_PersistanceID, "Width", 80, HorizontalAlignment.Right));
            this.m_AllColumns.Add(new JobListViewColumn(m_PersistanceID, "Height", 80, HorizontalAlignment.Right));
            this.m_AllColumns.Add(new JobListViewColumn(m_PersistanceID, "Created", 140, HorizontalAlignment.Right));
            this.m_AllColumns.Add(new JobListViewColumn(m_PersistanceID, "Priority", 80, HorizontalAlignment.Right));
            this.m_AllColumns.Add(new JobListViewColumn(m_PersistanceID, "Copies", 80, HorizontalAlignment.Right));
            // Must come after every Add, since Init reorders and hooks up only the columns already
            // in the list.
            this.Init();
        }

        public override bool IsSortable(string columnID)
        {
            if (string.IsNullOrEmpty(columnID))
            {
                return false;
            }

            // Tags must match exactly, case included. Only these five sort, so Width, Height,
            // Priority and Copies return false.
            if (   columnID == "JobID"
                || columnID == "JobName"
                || columnID == "AutoPlacement"
                || columnID == "Printer"
                || columnID == "Created")
            {
                return true;
            }

            return false;
        }
    }
}
