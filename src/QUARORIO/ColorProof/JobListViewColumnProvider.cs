/*
 * Supplies the column set for the job list view under the "JobListView" ID: ten columns with
 * default widths and alignments, including a Nesting column, and the rule for which of them can be
 * sorted.
 */
using System.Windows.Forms;

namespace QUARORIO.ColorProof
{
    public class JobListViewColumnProvider : ListViewColumnsProvider
    {
        public JobListViewColumnProvider()
            : base("JobListView")
        {
            // Each column reads its stored width and visibility from the registry as it is built;
            // the numbers here are only fallbacks.
            m_AllColumns.Add(new JobListViewColumn(m_PersistanceID, "JobID", 70, HorizontalAlignment.Left));

            m_AllColumns.Add(new JobListViewColumn(m_PersistanceID, "JobName", 200, HorizontalAlignment.Left));
            m_AllColumns.Add(new JobListViewColumn(m_PersistanceID, "AutoPlacement", 100, HorizontalAlignment.Center));
            m_AllColumns.Add(new JobListViewColumn(m_PersistanceID, "Nesting", 100, HorizontalAlignment.Center));
            m_AllColumns.Add(new JobListViewColumn(m_PersistanceID, "Printer", 100, HorizontalAlignment.Center));
            m_AllColumns.Add(new JobListViewColumn(m_PersistanceID, "Width", 80, HorizontalAlignment.Right));
            m_AllColumns.Add(new JobListViewColumn(m_PersistanceID, "Height", 80, HorizontalAlignment.Right));
            m_AllColumns.Add(new JobListViewColumn(m_PersistanceID, "Created", 140, HorizontalAlignment.Right));
            m_AllColumns.Add(new JobListViewColumn(m_PersistanceID, "Priority", 80, HorizontalAlignment.Right));
            m_AllColumns.Add(new JobListViewColumn(m_PersistanceID, "Copies", 80, HorizontalAlignment.Right));
            // Runs last, so the saved column order covers all ten columns and each one gets a
            // visibility handler.
            Init();
        }

        public override bool IsSortable(string columnID)
        {
            if (string.IsNullOrEmpty(columnID))
            {
                return false;
            }

            // Six tags sort, Priority among them. The match is exact, so "jobid" or an unknown tag
            // returns false.
            if (columnID == "JobID"
                || columnID == "JobName"
                || columnID == "AutoPlacement"
                || columnID == "Printer"
                || columnID == "Created"
                || columnID == "Priority")
            {
                return true;
            }

            return false;
        }
    }
}
