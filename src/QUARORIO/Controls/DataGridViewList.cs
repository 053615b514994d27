using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Binding list for a data grid. Besides ListChanged it raises <see cref="ListChangedEx"/>,
    /// which carries the item concerned (also the removed one). Items implementing
    /// <see cref="IDataGridItemChanged"/> are watched: their changes are reported as
    /// ItemChanged.
    /// </summary>
    public class DataGridViewList<T> : BindingList<T>
    {
        /// <summary>
        /// The item being removed while its ItemDeleted change is reported.
        /// </summary>
        private object _removedItem;

        /// <summary>
        /// Raised after every list change, with the item concerned.
        /// </summary>
        public event EventHandler<ListChangedEventArgsEx> ListChangedEx;

        /// <summary>
        /// Sorts the items in place and reports a reset.
        /// </summary>
        public void Sort(IComparer<T> comparer)
        {
            List<T> sorted = new List<T>(Items);
            sorted.Sort(comparer);
            for (int i = 0; i < sorted.Count; i++)
                Items[i] = sorted[i];
            ResetBindings();
        }

        protected override void InsertItem(int index, T item)
        {
            Watch(item, true);
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, T item)
        {
            Watch(this[index], false);
            Watch(item, true);
            base.SetItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            T item = this[index];
            Watch(item, false);
            _removedItem = item;
            try
            {
                base.RemoveItem(index);
            }
            finally
            {
                _removedItem = null;
            }
        }

        protected override void ClearItems()
        {
            foreach (T item in Items)
                Watch(item, false);
            base.ClearItems();
        }

        protected override void OnListChanged(ListChangedEventArgs e)
        {
            base.OnListChanged(e);
            if (ListChangedEx == null)
                return;

            object tag = null;
            if (e.ListChangedType == ListChangedType.ItemDeleted)
                tag = _removedItem;
            else if (e.ListChangedType != ListChangedType.Reset && e.NewIndex >= 0 && e.NewIndex < Count)
                tag = this[e.NewIndex];
            ListChangedEx(this, new ListChangedEventArgsEx(e.ListChangedType, e.NewIndex, tag));
        }

        private void Watch(T item, bool attach)
        {
            IDataGridItemChanged notifier = item as IDataGridItemChanged;
            if (notifier == null)
                return;
            notifier.ItemChanged -= ItemChanged;
            if (attach)
                notifier.ItemChanged += ItemChanged;
        }

        private void ItemChanged(object sender, int index)
        {
            int position = IndexOf((T)sender);
            if (position >= 0)
                ResetItem(position);
        }
    }
}
