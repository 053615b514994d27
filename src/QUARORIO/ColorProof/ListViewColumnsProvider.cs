/*
 * Holds the columns of one list view and keeps their width, visibility and order in the current
 * user's registry, under the window section of a persistence ID. Each JobListViewColumn reads its
 * own width and visibility when built and writes a value back whenever it changes; the provider
 * stores the order as one delimited string. A derived class adds its columns and then calls Init,
 * which applies the saved order and subscribes to every column's VisibilityChanged. Hiding a
 * column then moves it to the end, and showing it moves it just behind the leading visible ones.
 * This keeps visible columns in front of hidden ones, which the first/last checks rely on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace QUARORIO.ColorProof
{
    public abstract class ListViewColumnsProvider : CPTypes.Interfaces.IColumnProvider
    {
        public class JobListViewColumn : CPTypes.Interfaces.IColumn
        {
            private readonly String m_PersistanceID;

            private readonly String m_Tag;

            private readonly HorizontalAlignment m_TextAlign;

            private int m_Width;

            private bool m_Visible;

            /// <summary>
            /// Both events fire only when a value really changes, after the new value has been
            /// saved.
            /// </summary>
            public event EventHandler WidthChanged;

            public event EventHandler VisibilityChanged;

            /// <summary>
            /// Tag to identify column
            /// </summary>
            public String Tag
            {
                get
                {
                    return m_Tag;
                }
            }

            /// <summary>
            /// Looks up a localized string by key, e.g. "JobListView_HistoryListView_JobID" for the
            /// JobID column of the history view.
            /// </summary>
            public String Name
            {
                get
                {
                    return Localized.Resources.LocalizedResources.GetViaReflection(
                        String.Concat("JobListView_", m_PersistanceID, "_", m_Tag));
                }
            }


            public HorizontalAlignment TextAlign
            {
                get
                {
                    return m_TextAlign;
                }
            }

            public int Width
            {
                get
                {
                    return m_Width;
                }
                set
                {
                    //share registry persistance
                    bool bNeed2Save = false;
                    // An unchanged value returns early, with no registry write and no event.
                    if (m_Width != value)
                        bNeed2Save = true;

                    if (!bNeed2Save)
                        return;


                    m_Width = value;
                    Save("Width", m_Width);
                    if (WidthChanged != null)
                        WidthChanged(this, new EventArgs());
                }
            }
            public bool Visible
            {
                get
                {
                    return m_Visible;
                }
                set
                {
                    bool bNeed2Save = false;
                    if (m_Visible != value)
                        bNeed2Save = true;

                    if (!bNeed2Save)
                        return;

                    m_Visible = value;
                    // Stored as 1 or 0 because Load reads integers.
                    Save("Visible", m_Visible ? 1 : 0);

                    // The provider's OnVisibiltyChanged listens here and reorders the list after
                    // the new value is saved.
                    if (VisibilityChanged != null)
                        VisibilityChanged(this, new EventArgs());
                }
            }
            public JobListViewColumn(String persistanceID, String tag, int width, HorizontalAlignment alignment)
            {
                m_PersistanceID = persistanceID;
                m_Tag = tag;
                m_TextAlign = alignment;
                // Stored values win over the passed defaults. Any stored visibility other than 1
                // counts as hidden.
                m_Width = Load("Width", width);
                m_Visible = (Load("Visible", 1) == 1);
            }
            protected void Save(String id, int value)
            {
                // The key is the tag plus the setting, e.g. "JobIDWidth" or "JobIDVisible", so the
                // columns of one view share a section without clashing.
                Tools.Registry.RegTool.WriteRegistryStringCurrentUser(Tools.Registry.RegistryStructure.GetWindowSection(m_PersistanceID), this.m_Tag + id, value.ToString());
            }
            protected int Load(String id, int defValue)
            {
                try
                {
                    String v = Tools.Registry.RegTool.ReadRegistryStringCurrentUser(Tools.Registry.RegistryStructure.GetWindowSection(m_PersistanceID), this.m_Tag + id, defValue.ToString());
                    // read and convert
                    return System.Convert.ToInt32(v);
                }
                catch (Exception)
                {
                    // Text that does not parse falls back to the default instead of throwing, e.g.
                    // "abc" stored for Width yields the constructor width.
                    return defValue;
                }
            }

            public override String ToString()
            {
                return m_Tag;
            }
        }

        /// <summary>
        /// The full column list in display order, hidden columns included; this order is what gets
        /// saved.
        /// </summary>
        protected List<JobListViewColumn> m_AllColumns;
        protected readonly String m_PersistanceID;

        public abstract bool IsSortable(string columnID);

        public ListViewColumnsProvider(String persistanceID)
        {
            m_PersistanceID = persistanceID;
            m_AllColumns = new List<JobListViewColumn>();
        }

        public IEnumerable<CPTypes.Interfaces.IColumn> VisibleColumns
        {
            get
            {
                foreach (var iter in m_AllColumns)
                {
                    if (!iter.Visible)
                        continue;

                    yield return iter;
                }
            }
        }

        public IEnumerable<CPTypes.Interfaces.IColumn> AllColumns
        {
            get
            {
                foreach (var iter in this.m_AllColumns)
                {
                    yield return iter;
                }

                yield break;
            }
        }

        public void ReorderColumn(int oldIndex, int newIndex)
        {
            // newIndex counts positions after the removal, so moving to Count-1 appends at the
            // end. Every real move is saved at once.
            if (oldIndex == newIndex) return;

            var tempCol = m_AllColumns[oldIndex];
            m_AllColumns.RemoveAt(oldIndex);
            m_AllColumns.Insert(newIndex, tempCol);

            SaveColumnOrder();
        }

        public bool IsFirstVisibleColumn(CPTypes.Interfaces.IColumn column)
        {
            var jc = column as JobListViewColumn;
            // Checks position 0 of the full list, which holds a visible column as long as visible
            // ones lead. A column of another type becomes null, IndexOf gives -1, and the result
            // is false.
            return m_AllColumns.IndexOf(jc) == 0;
        }

        public bool IsLastVisibleColumn(CPTypes.Interfaces.IColumn column)
        {
            var jc = column as JobListViewColumn;
            // With no column excluded, the helper returns the number of leading visible columns.
            // For example, 7 visible out of 10 gives 7, so the column at index 6 counts as last.
            return m_AllColumns.IndexOf(jc) == (IndexOfLastVisibleColumn(null)-1);
        }

        public void OnVisibiltyChanged(object sender, EventArgs e)
        {
            var col = sender as JobListViewColumn;
            if (col == null) return;

            // Hidden columns go to the end, keeping the visible ones in front.
            if (!col.Visible)
            {
                var oldIndex = m_AllColumns.IndexOf(col);
                ReorderColumn(oldIndex, m_AllColumns.Count - 1);
            }
            else
            {
                int oldIndex = m_AllColumns.IndexOf(col);
                // Example: A, B and C are visible, D and E hidden. Showing E gives newIndex 3
                // because the count stops at D, so E is removed from index 4 and inserted at 3,
                // giving A, B, C, E, D.
                int newIndex = IndexOfLastVisibleColumn(col);
                ReorderColumn(oldIndex, newIndex);
            }
        }

        /// <summary>
        /// Populates the column order from registry!
        /// Needs to be called at end of derived class constructor!
        /// </summary>
        protected void Init()
        {
            LoadColumnOrder();
            // Handlers are attached only after the order is loaded, so rebuilding the list in
            // LoadColumnOrder fires nothing.
            foreach (JobListViewColumn col in m_AllColumns)
            {
                col.VisibilityChanged += OnVisibiltyChanged;
            }
        }

        /// <summary>
        /// Counts visible columns from the front until the first hidden column or the excluded one,
        /// and returns that count as the insert position. If the loop never stops early, it returns
        /// the count, e.g. 10 for 10 visible columns.
        /// </summary>
        private int IndexOfLastVisibleColumn(JobListViewColumn columnJustMadeVisible)
        {
            int count = 0;
            foreach (var iter in m_AllColumns)
            {
                if (iter.Visible && iter != columnJustMadeVisible)
                {
                    count++;
                }
                else
                {
                    return count;
                }
            }
            return count;
        }


        private void SaveColumnOrder()
        {
            var order = new StringBuilder();
            foreach (var col in m_AllColumns)
            {
                order.Append(col.Tag);
                //delimter
                order.Append("|");
            }

            // Written as each tag followed by "|", e.g. "JobID|JobName|" for two columns. On
            // reading, the trailing empty token matches none of the tags used here.
            Tools.Registry.RegTool.WriteRegistryStringCurrentUser(Tools.Registry.RegistryStructure.GetWindowSection(m_PersistanceID), "ColOrder", order.ToString());
        }

        /// <summary>
        /// Linear exact-match search by tag; returns null when no column in the given list has that
        /// tag.
        /// </summary>
        private JobListViewColumn Find(string tag, List<JobListViewColumn> temp)
        {
            foreach (var col in temp)
            {
                if (col.Tag == tag)
                {
                    return col;
                }
            }
            return null;
        }

        private void LoadColumnOrder()
        {
            String order = Tools.Registry.RegTool.ReadRegistryStringCurrentUser(Tools.Registry.RegistryStructure.GetWindowSection(m_PersistanceID), "ColOrder", null);

            // If nothing is saved, the columns keep the order in which the derived class added
            // them.
            if (order == null)
            {
                return;
            }

            // Working copy: each column is removed from it once placed, so repeated tags and
            // unknown tags are skipped.
            var tempColumns = new List<JobListViewColumn>(m_AllColumns);
            m_AllColumns.Clear();

            String[] tokens = order.Split('|');

            // Add column in current order
            foreach (String token in tokens)
            {
                var col = Find(token, tempColumns);
                if (col != null)
                {
                    // Remove from temp list and insert into
                    tempColumns.Remove(col);
                    m_AllColumns.Add(col);
                }
            }

            // Add new columns
            foreach (var col in tempColumns)
            {
                // Columns missing from the saved string go after the saved ones, visible before
                // hidden, so hidden columns stay at the end.
                if (col.Visible)
                {
                    m_AllColumns.Add(col);
                }
            }

            // Add hidden
            foreach (var col in tempColumns)
            {
                if (!col.Visible)
                {
                    m_AllColumns.Add(col);
                }
            }
        }
    }
}
