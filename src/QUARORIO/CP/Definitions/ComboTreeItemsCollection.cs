/*
 * Keeps each combo tree item's Parent in step with the collection it belongs to, and reports every
 * change through INotifyCollectionChanged. The Collection<T> hooks for insert, replace, remove and
 * clear set or clear Parent, then call OnCollectionChanged. Name lookups scan the items in order,
 * and duplicate names are allowed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using QUARORIO.CPTypes.Interfaces;

namespace QUARORIO.CP.Definitions
{
    /// <summary>
    /// The child items of a combo tree item (or of the tree's root when the owner is null). Items
    /// added here get the owner as their parent, and every change raises CollectionChanged.
    /// </summary>
    public class ComboTreeItemsCollection : Collection<IComboTreeItem>, INotifyCollectionChanged
    {
        /// <summary>
        /// Becomes the Parent of every item that is inserted or set here. A null owner gives those
        /// items a null Parent.
        /// </summary>
        private readonly IComboTreeItem _owner;

        public ComboTreeItemsCollection(IComboTreeItem owner)
        {
            _owner = owner;
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// The first child with the given name; KeyNotFoundException when there is none.
        /// </summary>
        public IComboTreeItem this[string name]
        {
            get
            {
                // A linear scan in index order, so when names repeat the lowest index wins.
                foreach (IComboTreeItem item in this)
                {
                    if (item.Name == name)
                    {
                        return item;
                    }
                }
                throw new KeyNotFoundException(string.Format("No item named '{0}'.", name));
            }
        }

        /// <summary>
        /// True when a child has the given name.
        /// </summary>
        public bool ContainsKey(string name)
        {
            foreach (IComboTreeItem item in this)
            {
                if (item.Name == name)
                {
                    return true;
                }
            }
            return false;
        }

        protected override void InsertItem(int index, IComboTreeItem item)
        {
            // Add on Collection<T> also comes here, with index equal to Count, so an append to
            // three items reports index 3.
            item.Parent = _owner;
            base.InsertItem(index, item);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }

        protected override void SetItem(int index, IComboTreeItem item)
        {
            // Read before the replace so the Replace event can carry both the new and the old
            // item.
            IComboTreeItem oldItem = this[index];
            item.Parent = _owner;
            base.SetItem(index, item);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, oldItem, index));
        }

        protected override void RemoveItem(int index)
        {
            // Read before base.RemoveItem shifts the later items down one place.
            IComboTreeItem item = this[index];
            base.RemoveItem(index);
            item.Parent = null;
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
        }

        protected override void ClearItems()
        {
            // Parents are cleared while the items can still be enumerated. Reset carries no item
            // list, so handlers must read the collection again.
            foreach (IComboTreeItem item in this)
            {
                item.Parent = null;
            }
            base.ClearItems();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Copying the handler to a local first means a subscriber removed after the null check
            // cannot cause a null call.
            NotifyCollectionChangedEventHandler handler = CollectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
