/*
 * Tracks which items of type T are selected and notifies a general subscriber event plus per-item
 * handlers when the selection changes. While the delay timer is disabled, each SetSelection or
 * DeselectAll call updates m_SelectedItemsList at once and raises one notification for the items
 * that actually changed. While it is enabled, calls only record pending changes in two sorted
 * lists. The Elapsed handler, or turning the timer off, then applies those changes and notifies in
 * one batch. The interface members, public properties and Elapsed handler are marked Synchronized,
 * so they lock on this instance and do not interleave.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Timers;

using QUARORIO.Tools;

namespace QUARORIO.Selection
{
    public class Selector<T> : ISelectionSubscribe<T>, ISelectionSubscribeItem<T>, ISelectionPublish<T>, ISelectionQuery<T>
    {
        private EventHandler<SelectionEventArgs<T>> m_SelectionEvent;

        private const double m_NotificationTimerDelay = 500d;
        /// <summary>
        /// A System.Timers.Timer starts disabled, so batching stays off until
        /// NotificationTimerEnabled is set to true.
        /// </summary>
        private Timer m_UpdateDelayTimer = new Timer(m_NotificationTimerDelay);

        /// <summary>
        /// Per-item handler chains; an entry exists only while at least one handler is registered
        /// for that item.
        /// </summary>
        private Dictionary<T, EventHandler<SelectionEventArgs<T>>> m_Items2ObserverMap = new Dictionary<T, EventHandler<SelectionEventArgs<T>>>();
        private List<T> m_SelectedItemsList = new List<T>();

        /// <summary>
        /// Pending batched changes. As SortedList keys, each item appears once and in T's default
        /// order, so batched events list items sorted rather than in call order; the values are
        /// always null.
        /// </summary>
        private SortedList<T, object> m_MergedDeselectionList = new SortedList<T, object>();
        private SortedList<T, object> m_MergedSelectionList = new SortedList<T, object>();

        public Selector()
        {
            m_UpdateDelayTimer.AutoReset = true;
            m_UpdateDelayTimer.Elapsed += new ElapsedEventHandler(m_UpdateDelayTimer_Elapsed);
        }

        event EventHandler<SelectionEventArgs<T>> ISelectionSubscribe<T>.SelectionEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_SelectionEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_SelectionEvent -= value;
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        void ISelectionSubscribeItem<T>.RegisterItemSelectionHandler(T item, EventHandler<SelectionEventArgs<T>> handler)
        {
            if (!m_Items2ObserverMap.ContainsKey(item))
            {
                // The null entry lets the following += combine onto it, because combining null
                // with a handler yields that handler.
                m_Items2ObserverMap.Add(item, null);
            }

            m_Items2ObserverMap[item] += handler;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        void ISelectionSubscribeItem<T>.UnregisterItemSelectionHandler(T item, EventHandler<SelectionEventArgs<T>> handler)
        {
            if (m_Items2ObserverMap.ContainsKey(item))
            {
                EventHandler<SelectionEventArgs<T>> handlers = m_Items2ObserverMap[item];
                handlers -= handler;

                // Removing the last handler leaves null, and the item's entry is dropped.
                if (handlers == null)
                {
                    m_Items2ObserverMap.Remove(item);
                }
                else
                {
                    m_Items2ObserverMap[item] = handlers;
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        void ISelectionPublish<T>.SetSelection(IList<T> itemList, bool isSelected, bool deselectPrevious)
        {
            if (m_UpdateDelayTimer.Enabled)
            {
                if (deselectPrevious)
                {
                    // With deselectPrevious, everything selected or pending selection becomes
                    // pending deselection. A deselect request then has nothing left to do, so
                    // itemList is ignored.
                    MergeDeselectPrevious();
                    if (!isSelected)
                    {
                        return;
                    }
                }

                foreach (T item in itemList)
                {
                    MergeItem(item, isSelected);
                }
                return;
            }

            if (deselectPrevious)
            {
                // When selecting, the old selection is cleared silently and the later event
                // carries DeselectPrevious true. When deselecting, subscribers get one event for
                // the cleared items and the call ends. Example: with {A,B} selected,
                // SetSelection([C], true, true) clears A and B without an event, then raises one
                // event selecting C.
                DeselectAll(!isSelected);
                if (!isSelected)
                {
                    return;
                }
            }

            List<T> changedItems = new List<T>(itemList.Count);

            foreach (T item in itemList)
            {
                if (UpdateSelection(item, isSelected))
                {
                    changedItems.Add(item);
                }
            }

            // Only items whose state actually changed are reported; if none changed, no event
            // fires.
            if (changedItems.Count > 0)
            {
                SelectionEventArgs<T> args = new SelectionEventArgs<T>(isSelected, deselectPrevious, (IList<T>)changedItems);
                NotifySubscribers(args);
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        void ISelectionPublish<T>.SetSelection(T item, bool isSelected, bool deselectPrevious)
        {
            // Follows the same branching as the list overload, for a single item.
            if (m_UpdateDelayTimer.Enabled)
            {
                if (deselectPrevious)
                {
                    MergeDeselectPrevious();
                    if (!isSelected)
                    {
                        return;
                    }
                }

                MergeItem(item, isSelected);
                return;
            }

            if (deselectPrevious)
            {
                DeselectAll(!isSelected);
                if (!isSelected)
                {
                    return;
                }
            }

            if (UpdateSelection(item, isSelected))
            {
                SelectionEventArgs<T> args = new SelectionEventArgs<T>(isSelected, deselectPrevious, item);
                NotifySubscribers(args);
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        void ISelectionPublish<T>.DeselectAll()
        {
            if (m_UpdateDelayTimer.Enabled)
            {
                MergeDeselectPrevious();
                return;
            }

            DeselectAll(true);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        bool ISelectionQuery<T>.GetSelection(T item)
        {
            bool isSelected = false;

            // Queries see only applied changes; pending batched selections are not visible until
            // flushed.
            if (m_SelectedItemsList.Contains(item))
            {
                isSelected = true;
            }

            return isSelected;
        }

        IEnumerable<T> ISelectionQuery<T>.SelectedItems
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                // Returns a copy taken under the lock, so a caller looping over this does not see
                // the list change.
                return new List<T>(m_SelectedItemsList);
            }
        }

        bool ISelectionQuery<T>.IsEmpty
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return m_SelectedItemsList.Count == 0;
            }
        }

        public double NotificationTimerDelay
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return m_UpdateDelayTimer.Interval;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // If the timer is running, setting Interval restarts its countdown.
                m_UpdateDelayTimer.Interval = value;
            }
        }

        public bool NotificationTimerEnabled
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return m_UpdateDelayTimer.Enabled;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (m_UpdateDelayTimer.Enabled != value)
                {
                    m_UpdateDelayTimer.Enabled = value;

                    // Turning batching off flushes pending changes immediately.
                    if (!m_UpdateDelayTimer.Enabled)
                    {
                        MergedNotify();
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private void m_UpdateDelayTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // An Elapsed call can already be queued when the setter disables the timer and
            // flushes; this check keeps it from flushing again.
            if (!m_UpdateDelayTimer.Enabled)
            {
                return;
            }

            // Disabling around the flush and re-enabling afterwards restarts the interval, so the
            // next batch is timed from after this notification.
            m_UpdateDelayTimer.Enabled = false;
            MergedNotify();
            m_UpdateDelayTimer.Enabled = true;
        }

        private void MergedNotify()
        {
            // Deselections are sent before selections.
            if (m_MergedDeselectionList.Count > 0)
            {
                MergedNotifySubscribers(new List<T>(m_MergedDeselectionList.Keys), false);
                m_MergedDeselectionList.Clear();
            }

            if (m_MergedSelectionList.Count > 0)
            {
                MergedNotifySubscribers(new List<T>(m_MergedSelectionList.Keys), true);
                m_MergedSelectionList.Clear();
            }
        }

        private void MergeDeselectPrevious()
        {
            // Selected items and items only pending selection both become pending deselection, and
            // the pending selection list is emptied.
            foreach (T item in m_SelectedItemsList)
            {
                AddItemToList(m_MergedDeselectionList, item);
            }

            foreach (T item in m_MergedSelectionList.Keys)
            {
                AddItemToList(m_MergedDeselectionList, item);
            }

            m_MergedSelectionList.Clear();
        }

        private void MergeItem(T item, bool isSelected)
        {
            if (isSelected)
            {
                // A pending deselection is cancelled and replaced by a pending selection even if
                // the item is still selected; the flush then reports it as selected without
                // changing the list.
                if (m_MergedDeselectionList.ContainsKey(item))
                {
                    m_MergedDeselectionList.Remove(item);
                    AddItemToList(m_MergedSelectionList, item);
                    return;
                }

                if (!m_SelectedItemsList.Contains(item))
                {
                    AddItemToList(m_MergedSelectionList, item);
                    return;
                }
            }
            else
            {
                // Deselecting records the item only if it is selected or pending selection, and
                // any pending selection for it is dropped.
                if (m_SelectedItemsList.Contains(item) || m_MergedSelectionList.ContainsKey(item))
                {
                    AddItemToList(m_MergedDeselectionList, item);
                }

                if (m_MergedSelectionList.ContainsKey(item))
                {
                    m_MergedSelectionList.Remove(item);
                }
            }
        }

        private void AddItemToList(SortedList<T, object> list, T item)
        {
            if (!list.ContainsKey(item))
            {
                list.Add(item, null);
            }
        }

        private void MergedNotifySubscribers(IList<T> itemList, bool isSelected)
        {
            foreach (T item in itemList)
            {
                // State is applied item by item, but the event lists every merged item, including
                // ones whose state did not change, and DeselectPrevious is always false.
                UpdateSelection(item, isSelected);
            }

            SelectionEventArgs<T> args = new SelectionEventArgs<T>(isSelected, false, itemList);
            NotifySubscribers(args);
        }

        private void NotifySubscribers(SelectionEventArgs<T> args)
        {
            // The general event receives the whole list, then each item with its own handlers
            // receives a separate single-item event.
            EventsHelper.FireAsync<SelectionEventArgs<T>>(m_SelectionEvent, this, args);

            foreach (T item in args.ItemList)
            {
                if (m_Items2ObserverMap.ContainsKey(item))
                {
                    SelectionEventArgs<T> itemArgs = new SelectionEventArgs<T>(args.IsSelected, args.DeselectPrevious, item);
                    EventsHelper.FireAsync<SelectionEventArgs<T>>(m_Items2ObserverMap[item], this, itemArgs);
                }
            }
        }

        private bool UpdateSelection(T item, bool isSelected)
        {
            // Returns true only when the list was modified; selecting a selected item or
            // deselecting an unselected one returns false.
            bool changed = true;

            if (isSelected)
            {
                if (!m_SelectedItemsList.Contains(item))
                {
                    m_SelectedItemsList.Add(item);
                }
                else
                {
                    changed = false;
                }
            }
            else if (m_SelectedItemsList.Contains(item))
            {
                m_SelectedItemsList.Remove(item);
            }
            else
            {
                changed = false;
            }

            return changed;
        }

        private void DeselectAll(bool notifySubscribers)
        {
            // An empty selection means no event, even when notification was requested.
            if (m_SelectedItemsList.Count == 0)
            {
                return;
            }

            if (notifySubscribers)
            {
                // Passes a copy of the list, which is cleared right after this call returns, so
                // handlers reading ItemList later still see the deselected items.
                SelectionEventArgs<T> args = new SelectionEventArgs<T>(false, true, (IList<T>)new List<T>(m_SelectedItemsList));
                NotifySubscribers(args);
            }

            m_SelectedItemsList.Clear();
        }
    }
}
