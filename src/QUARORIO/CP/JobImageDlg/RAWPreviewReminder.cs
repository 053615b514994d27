/*
 * Collects the IDs of frames that a job dialog should treat as updated, for callers to read from
 * UpdatedRAWs. The object registers with the dialog's GUI updater twice. It registers itself for
 * child added, removed and moved notifications, whose ID filters are merged into the list without
 * duplicates. It also registers a separate extender for final size changes, which rescans the job
 * for frames not yet known. Init must run before those notifications so that frames already in the
 * job count as known; DoLogIn and DoLogOut register and unregister both listeners together.
 */
using System.Collections.Generic;
using System;
using QUARORIO.CP.Validation;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Dialog;

namespace QUARORIO.CP.JobImageDlg
{
    internal class RAWPreviewReminder : IControlExtender
    {
        #region Members

        Boundaries.IDialogController<IJobElement> _dialogController;
        List<UpdateGroup> _groupIDList = new List<UpdateGroup>();
        List<Guid> _updatedRAWs = new List<Guid>();
        /// <summary>
        /// The setter replaces the list outright, so a caller can swap in an empty list to start a
        /// new collection round.
        /// </summary>
        public List<Guid> UpdatedRAWs
        {
            get { return _updatedRAWs; }
            set { _updatedRAWs = value; }
        }
        ControlExtender _jobExtender = new ControlExtender(UIControlID.NonUIClient);
        /// <summary>
        /// IDs of frames already seen by Init or by the size-change scan; a frame enters this list
        /// once, so the scan reports it at most once.
        /// </summary>
        List<Guid> _existingChilds = new List<Guid>();

        #endregion

        public RAWPreviewReminder(Boundaries.IDialogController<IJobElement> dialogController)
        {
            _groupIDList.Add(UpdateGroup.ChildWasAdded);
            _groupIDList.Add(UpdateGroup.ChildWasRemoved);
            _groupIDList.Add(UpdateGroup.ChildWasMoved);

            _jobExtender.GroupIDList.Add(UpdateGroup.FinalSizeChanged);
            _jobExtender.OnUpdateData += new EventHandler<EventArgsControlExtender>(_jobExtender_OnUpdateData);

            _dialogController = dialogController;
        }

        public void Init()
        {
            // Init records nothing when the data root is missing or is not a job.
            if (_dialogController.SelectionProvider.DataRoot == null)
            {
                return;
            }

            IJob job = _dialogController.SelectionProvider.DataRoot as IJob;
            if (job == null)
            {
                return;
            }

            // Only frames count as known; other child elements are ignored here and in the
            // size-change scan.
            IList<IJobElement> childs = ((IChilds)job).ReadOnlyChildsList;

            foreach (IJobElement element in childs)
            {
                if (element is IFrame)
                {
                    _existingChilds.Add(element.ID);
                }
            }
        }

        public void DoLogIn()
        {
            _dialogController.GUIUpdater.LogIn(this);
            _dialogController.GUIUpdater.LogIn(_jobExtender);
        }

        public void DoLogOut()
        {
            _dialogController.GUIUpdater.LogOut(this);
            _dialogController.GUIUpdater.LogOut(_jobExtender);
        }

        #region IControlExtender Members

        public Guid ControlID
        {
            get
            {
                return UIControlID.NonUIClient;
            }
        }

        /// <summary>
        /// The setter ignores its value, so the update groups stay the three fixed in the
        /// constructor.
        /// </summary>
        public List<UpdateGroup> GroupIDList
        {
            get
            {
                return _groupIDList;
            }
            set
            {
            }
        }

        public bool UICheckerEnable
        {
            get
            {
                // Always false, and the setter discards assignments.
                return false;
            }
            set
            {
            }
        }

        public void UpdateData(List<Guid> filter)
        {
            // A null or empty filter leaves the list unchanged.
            if (filter == null || filter.Count == 0)
            {
                return;
            }
            foreach (Guid id in filter)
            {
                if (!_updatedRAWs.Contains(id))
                {
                    _updatedRAWs.Add(id);
                }
            }
        }

        #region ISHandle proxy methods

        /// <summary>
        /// This extender has no window, so it reports a handle as already created and discards
        /// HandleCreated subscriptions.
        /// </summary>
        public bool IsHandleCreated
        {
            get { return true; }
        }


        public event EventHandler HandleCreated
        {
            add { }
            remove { }
        }

        #endregion

        #endregion

        #region private methods

        void _jobExtender_OnUpdateData(object sender, EventArgsControlExtender e)
        {
            if (_dialogController.SelectionProvider.DataRoot == null)
            {
                return;
            }

            IJob job = _dialogController.SelectionProvider.DataRoot as IJob;
            if (job == null)
            {
                return;
            }

            IList<IJobElement> childs = ((IChilds)job).ReadOnlyChildsList;

            foreach (IJobElement element in childs)
            {
                // Only frames missing from the known list are added. For example, if the job had
                // frames A and B at Init and later gains C, only C is reported.
                if ((element is IFrame) && (!_existingChilds.Contains(element.ID)))
                {
                    _updatedRAWs.Add(element.ID);
                    _existingChilds.Add(element.ID);
                }
            }
        }

        #endregion
    }
}
