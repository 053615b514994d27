/*
 * Passes batches of changed items on to registered controls. LogIn and LogOut keep a list of
 * IControlExtender instances under a lock, and LogIn gives each new control one immediate
 * UpdateData call. DoUpdates copies that list and skips the controls that made the change. For
 * each other control it gathers the IDs of IElement items in the groups that control listens to,
 * then calls UpdateData.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Dialog;

namespace QUARORIO.CP.Boundaries
{
    /// <summary>
    /// Passes the bundler's updates on to the logged-in controls: a control gets UpdateData with
    /// the IDs of the changed elements when one of its groups changed, unless it made the change
    /// itself.
    /// </summary>
    public class GUIUpdater<ItemType> : IGUIUpdater<ItemType> where ItemType : class
    {
        private readonly object _lock = new object();
        /// <summary>
        /// Guarded by _lock; LogIn keeps each control in it only once.
        /// </summary>
        private readonly List<IControlExtender> _controls = new List<IControlExtender>();

        public IQuarorioResult LogIn(IControlExtender control)
        {
            if (control == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("control"));
            }

            lock (_lock)
            {
                if (_controls.Contains(control))
                {
                    // A control that is already logged in gets success without a second initial
                    // update.
                    return QuarorioResultFactory.GetSuccess();
                }
                _controls.Add(control);
            }

            // A page that logs in shows the data as it is now (pages that fill only on updates).
            try
            {
                // Called outside the lock, so other threads can log in or out while the control
                // runs its update.
                control.UpdateData(new List<Guid>());
            }
            catch (Exception ex)
            {
                Trace.TraceError("{0}: {1}: {2}", GetType().Name, "LogIn", ex.Message);
            }
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult LogOut(IControlExtender control)
        {
            lock (_lock)
            {
                // Removing a control that is not logged in changes nothing.
                _controls.Remove(control);
            }
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult DoUpdates(Dictionary<UpdateGroup, List<ItemType>> updateList, List<Guid> sourceControlIDs)
        {
            if (updateList == null || updateList.Count == 0)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            List<IControlExtender> controls;
            lock (_lock)
            {
                // The loop works on a copy, so a LogIn or LogOut during an UpdateData call does
                // not change the list being enumerated.
                controls = new List<IControlExtender>(_controls);
            }

            foreach (IControlExtender control in controls)
            {
                // Controls whose ControlID is among the source IDs made the change themselves and
                // are skipped.
                if (sourceControlIDs != null && sourceControlIDs.Contains(control.ControlID))
                {
                    continue;
                }

                List<Guid> changedIds = new List<Guid>();
                bool concerned = false;
                List<UpdateGroup> groups = control.GroupIDList;
                if (groups == null)
                {
                    continue;
                }

                foreach (UpdateGroup group in groups)
                {
                    List<ItemType> items;
                    if (!updateList.TryGetValue(group, out items))
                    {
                        continue;
                    }

                    // A group present in updateList counts even when its list is null or empty.
                    // Example: a control in groups A and B with updateList {A: null} gets
                    // UpdateData with an empty list.
                    concerned = true;
                    if (items == null)
                    {
                        continue;
                    }

                    foreach (ItemType item in items)
                    {
                        QUARORIO.Caching.Interfaces.IElement element = item as QUARORIO.Caching.Interfaces.IElement;
                        // Items that are not IElement are skipped, and an ID found in several
                        // groups is added only once.
                        if (element != null && !changedIds.Contains(element.ID))
                        {
                            changedIds.Add(element.ID);
                        }
                    }
                }

                if (!concerned)
                {
                    continue;
                }

                try
                {
                    // Each control's exception is caught, so the remaining controls are still
                    // updated and the method still returns success.
                    control.UpdateData(changedIds);
                }
                catch (Exception ex)
                {
                    // One failing page must not keep the others from being updated.
                    Trace.TraceError("{0}: {1}: {2}", GetType().Name, "DoUpdates", ex.Message);
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }
    }
}
