/*
 * Compares ListView rows in two ways. ListViewItemEqualtyComparer treats rows as equal when their
 * text, check state and tag all match. ListViewItemComparer orders rows by one column's sub-item
 * text and breaks ties on the first column. Its three-argument constructor also sets the header
 * images, so a comparer built for a column marks that column and its direction in the header row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace QUARORIO.CPTypes.Comparers
{
    public class ListViewItemEqualtyComparer : IEqualityComparer<ListViewItem>
    {
        #region Methods (3)

        /// <summary>
        /// A null argument gives false, even when both are null. Otherwise the same reference
        /// returns true at once, and different items must match on Text, Checked and Tag, with Tag
        /// compared through object.Equals.
        /// </summary>
        public bool Equals(ListViewItem x, ListViewItem y)
        {
            if (x == null)
                return false;
            if (y == null)
                return false;

            if (x == y)
                return true;

            if (x.Text.Equals(y.Text))
            {
                if (x.Checked.Equals(y.Checked))
                {
                    return object.Equals(x.Tag, y.Tag);
                }
            }

            return false;
        }

        /// <summary>
        /// Hashes Text only. This stays consistent with Equals because equal items always share the
        /// same Text. A null item or null Text hashes to 0.
        /// </summary>
        public int GetHashCode(ListViewItem obj)
        {
            if (obj == null || obj.Text == null)
                return 0;
            return obj.Text.GetHashCode();
        }
        #endregion
    }

    public class ListViewItemComparer : IComparer, IComparer<ListViewItem>
    {
        #region Fields (3)
        private ListView _listView;
        /// <summary>
        /// Index into SubItems. It is 0 when the parameterless or one-argument constructor is used.
        /// </summary>
        int col;
        private bool sortAscending = true;
        #endregion

        #region Constructors (3)

        public ListViewItemComparer()
        { }

        public ListViewItemComparer(ListView listView)
        {
            _listView = listView;
        }

        /// <summary>
        /// Walks the columns by position. The sorted column's header gets image index 2 when
        /// ascending or 1 when descending, and every other header gets -1. listView must not be
        /// null.
        /// </summary>
        public ListViewItemComparer(ListView listView, int column, bool ascending)
        {
            col = column;
            sortAscending = ascending;
            _listView = listView;
            int counter = 0;
            foreach(ColumnHeader head in _listView.Columns)
            {
                if (counter == col)
                {
                    head.ImageIndex = ascending ? 2 : 1;
                }
                else
                {
                    head.ImageIndex = -1;
                }
                counter++;
            }
        }
        #endregion

        #region Methods (3)

        /// <summary>
        /// Descending only swaps the operands. A tie in a non-zero column falls back to the first
        /// column, in the same direction. Example: with col 2 ascending, rows ("B","x","5") and
        /// ("A","y","5") tie on "5", so "A" sorts before "B". Both items need at least col+1
        /// sub-items.
        /// </summary>
        public int Compare(object x, object y)
        {
            int result = 0;
            if (sortAscending)
            {
                result = string.Compare(((ListViewItem)x).SubItems[col].Text,
                                        ((ListViewItem)y).SubItems[col].Text);
            }
            else
            {
                result = string.Compare(((ListViewItem)y).SubItems[col].Text,
                                         ((ListViewItem)x).SubItems[col].Text);
            }

            if (result == 0 && this.Column != 0)
            {
                if (sortAscending)
                {
                    result = string.Compare(((ListViewItem)x).SubItems[0].Text,
                                            ((ListViewItem)y).SubItems[0].Text);
                }
                else
                {
                    result = string.Compare(((ListViewItem)y).SubItems[0].Text,
                                             ((ListViewItem)x).SubItems[0].Text);
                }
            }

            return result;
        }

        /// <summary>
        /// This typed overload ignores Column and SortAscending. It orders by item Text, then by
        /// the second sub-item, which must exist whenever the Texts tie.
        /// </summary>
        public int Compare(ListViewItem x, ListViewItem y)
        {
            int result = string.Compare(x.Text, y.Text);
            if (result == 0)
            {
                result = string.Compare(x.SubItems[1].Text, y.SubItems[1].Text);
            }
            return result;
        }

     #endregion

        #region Properties (2)

        public int Column
        {
            get { return col; }
            set { col = value; }
        }

        public bool SortAscending
        {
            get { return sortAscending; }
            set { sortAscending = value; }
        }
        #endregion
    }
}
