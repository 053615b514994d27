/*
 * Adds sorting to BindingList<T> so a bound grid can sort it by any property. ApplySortCore
 * reorders the items in place by the property's values and then reports a single reset. The Core
 * properties report the current sort back to the binding machinery. RemoveSortCore clears that
 * sort state but leaves the items in sorted order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace BasicTypes.Binding
{
    /// <summary>
    /// A binding list that a bound grid can sort by a column (a property of T): values are
    /// compared as IComparable, else by their text; nulls sort first.
    /// </summary>
    public class SortableBindingList<T> : BindingList<T>
    {
        private bool _isSorted;
        private ListSortDirection _sortDirection;
        private PropertyDescriptor _sortProperty;

        public SortableBindingList()
        {
        }

        public SortableBindingList(IList<T> list)
            : base(list)
        {
        }

        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        protected override bool IsSortedCore
        {
            get { return _isSorted; }
        }

        protected override ListSortDirection SortDirectionCore
        {
            get { return _sortDirection; }
        }

        protected override PropertyDescriptor SortPropertyCore
        {
            get { return _sortProperty; }
        }

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            List<T> items = new List<T>(Items);
            Comparison<T> compare = (x, y) => CompareValues(prop.GetValue(x), prop.GetValue(y));
            // List.Sort is not stable: equal values keep their order by their former position.
            List<int> positions = new List<int>();
            for (int i = 0; i < items.Count; i++)
                positions.Add(i);
            // Sorting positions with the former position as the last key keeps equal values in
            // their old order in both directions, because only the value comparison is negated for
            // Descending.
            positions.Sort((a, b) =>
            {
                int result = compare(items[a], items[b]);
                if (direction == ListSortDirection.Descending)
                    result = -result;
                return result != 0 ? result : a.CompareTo(b);
            });

            bool raise = RaiseListChangedEvents;
            // Writing the items back raises no per-item events; one Reset follows, so the grid
            // redraws once.
            RaiseListChangedEvents = false;
            try
            {
                for (int i = 0; i < positions.Count; i++)
                    Items[i] = items[positions[i]];
            }
            finally
            {
                RaiseListChangedEvents = raise;
            }

            _sortProperty = prop;
            _sortDirection = direction;
            _isSorted = true;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            _isSorted = false;
            _sortProperty = null;
        }

        private static int CompareValues(object x, object y)
        {
            // Null counts as least, so nulls come first when ascending and last when descending.
            if (x == null)
                return y == null ? 0 : -1;
            if (y == null)
                return 1;
            IComparable comparable = x as IComparable;
            // Values of the same type use their own comparison; mixed types fall back to text, so
            // int 2 against long 10 compares "2" with "10" and puts 10 first.
            if (comparable != null && x.GetType() == y.GetType())
                return comparable.CompareTo(y);
            return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCulture);
        }
    }
}
