/*
 * Holds a list entry that ties a standard ID to a property ID, a property value and a priority,
 * together with a collection of such entries that can be bound to controls. Each entry raises
 * ItemChanged with its IndexInList when one of its four main values really changes. The collection
 * subscribes to that event in Add and unsubscribes in RemoveAt. It passes adds, deletions and item
 * changes on to binding clients as ListChanged. Sorting, searching and AddNew are reported as
 * unsupported.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace QUARORIO.CPTypes.Workflow {
    public class WorkflowStandards {
        Guid _id = Guid.Empty;
        int _priority;
        Guid _propertyID = Guid.Empty;
        string _propertyValue = string.Empty;
        /// <summary>
        /// Stays -1 until a caller sets it; Add does not assign it, so change notifications report
        /// whatever index was set here.
        /// </summary>
        int _indexInList = -1;

        public event StandardItemChangedDelegate ItemChanged;

        public WorkflowStandards() { }

        /// <summary>
        /// The standard argument becomes ID, and the new entry's IndexInList is -1.
        /// </summary>
        public WorkflowStandards(
            int priority,
            Guid prop,
            Guid standard,
            string val
        ) {
            _id = standard;
            _priority = priority;
            _propertyID = prop;
            _propertyValue = val;
        }

        public Guid ID {
            get => _id;
            set {
                if (_id == value) return;
                _id = value;
                ItemChanged?.Invoke(this, _indexInList);
            }
        }

        public int Priority {
            get => _priority;
            set {
                if (_priority == value) return;
                _priority = value;
                ItemChanged?.Invoke(this, _indexInList);
            }
        }

        public Guid PropertyID {
            get => _propertyID;
            set {
                if (_propertyID == value) return;
                _propertyID = value;
                ItemChanged?.Invoke(this, _indexInList);
            }
        }

        public string PropertyValue {
            get => _propertyValue;
            set {
                if (_propertyValue == value) return;
                _propertyValue = value;
                ItemChanged?.Invoke(this, _indexInList);
            }
        }

        public int IndexInList {
            get => _indexInList;
            set => _indexInList = value;
        }

        public class CompareStandards : IComparer {
            int IComparer.Compare(object x, object y) {
                // Subtracts one priority from the other, so lower values sort first: priorities 3
                // and 5 give -2, placing 3 before 5.
                return ((WorkflowStandards) x).Priority - ((WorkflowStandards) y).Priority;
            }
        }
    }

    public class WorkflowStandardCollection : ArrayList, IBindingList {
        public WorkflowStandardCollection() { }

        public new WorkflowStandards this[int index] {
            get => (WorkflowStandards) base[index];
            set => base[index] = value;
        }

        /// <summary>
        /// Subscribes before adding, so an item can report changes as soon as it is in the list.
        /// The returned position is the index sent in the ItemAdded event.
        /// </summary>
        public new int Add(WorkflowStandards value) {
            value.ItemChanged += ItemChanged;
            var result = base.Add(value);

            var args = new ListChangedEventArgs(ListChangedType.ItemAdded, result);
            ListChanged?.Invoke(this, args);

            return result;
        }

        public override void RemoveAt(int index) {
            // An index at or beyond Count is ignored and no event is raised.
            if (Count <= index) return;
            ((WorkflowStandards) this[index]).ItemChanged -= ItemChanged;
            // The handler is removed first so the removed item no longer raises list events.
            base.RemoveAt(index);

            var args = new ListChangedEventArgs(ListChangedType.ItemDeleted, index);
            ListChanged?.Invoke(this, args);
        }

        #region IBindingList

        public event ListChangedEventHandler ListChanged;

        public void AddIndex(PropertyDescriptor property) { }

        public bool AllowNew => false;

        public void ApplySort(PropertyDescriptor property, ListSortDirection direction) { }

        public PropertyDescriptor SortProperty => null;

        public int Find(PropertyDescriptor property, object key) {
            return 0;
        }

        public bool SupportsSorting => false;

        public bool IsSorted => false;

        public bool AllowRemove => false;

        public bool SupportsSearching => false;

        public ListSortDirection SortDirection => ListSortDirection.Ascending;

        public bool SupportsChangeNotification => true;

        public void RemoveSort() { }

        public object AddNew() => null;

        public bool AllowEdit => true;

        public void RemoveIndex(PropertyDescriptor property) { }

        #endregion

        /// <summary>
        /// Reports the sender's own IndexInList and not its current position in the list.
        /// </summary>
        private void ItemChanged(object sender, int index) {
            var args = new ListChangedEventArgs(ListChangedType.ItemChanged, index);
            ListChanged?.Invoke(this, args);
        }
    }
}
