/*
 * A user control for the frames selected in a job dialog. It edits one frame's X/Y offset, rotates
 * the images inside the selected frames, and queues a move of the frames to the job's left or
 * right edge. Mirroring is not done here; the mirror buttons only raise events for the owner to
 * handle. Init must run before Activate. Activate registers the control with the GUI updater,
 * which then calls UpdateData. That refresh caches the selected frames, and every handler works on
 * a copy of that cache.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using QUARORIO.CP.Boundaries;
using QUARORIO.CPTypes.System;

using BasicTools.Help;
using QUARORIO.Tools.Attributes;
using QUARORIO.CP.Validation;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP;
using QUARORIO.Dialog;
using QUARORIO.Controls;
using QUARORIO.Localized.Resources;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.InvokeCheck;

namespace QUARORIO.CP.JobImageDlg.ImageTools
{
    [QUARORIOContextHelp("18")]
    public partial class PositionRotateMirrorControl : UserControl, IControlExtender, IDialogControlInit<IJobElement>
    {
        /// <summary>
        /// Set only by Init. GetFrameSelection checks it for null, but Activate, DeActivate,
        /// RefreshControls and MoveFrames assume Init has already run.
        /// </summary>
        private IDialogController<IJobElement> _dialogController;

        /// <summary>
        /// Update groups reported through GroupIDList. The constructor fills it with
        /// ObjectFligtHorizontal and ObjectFligtVertical.
        /// </summary>
        private List<UpdateGroup> _groupIDList;
        private Guid _controlID;
        /// <summary>
        /// Frames captured by the last RefreshControls. Handlers read it only through
        /// GetFrameSelectionCopy, so they never loop over the live field.
        /// </summary>
        private IList<IJobElement> _selectedFrames;

        /// <summary>
        /// Raised by the mirror buttons with a localized caption and an empty string. Nothing is
        /// raised when no handler is attached.
        /// </summary>
        public event TabActionHandler OnMirrorHorizontal;
        public event TabActionHandler OnMirrorVertical;

        #region ctor
        public PositionRotateMirrorControl()
        {
            this.InitializeComponent();

            // Stays disabled until RefreshControls finds at least one selected frame.
            this.Enabled = false;

            this._groupIDList = new List<UpdateGroup>();
            // Fixed identity that ControlID returns to the GUI updater.
            this._controlID = new Guid("{69193252-9F71-443a-9A55-2B256F2C12F5}");
            this._selectedFrames = new List<IJobElement>();

            this._groupIDList.Add(UpdateGroup.ObjectFligtHorizontal);
            this._groupIDList.Add(UpdateGroup.ObjectFligtVertical);
        }
        #endregion

        #region IControlExtender / IUIChecker Members
        public Guid ControlID
        {
            get { return this._controlID; }
        }

        public List<UpdateGroup> GroupIDList
        {
            get
            {
                return this._groupIDList;
            }
            // The list cannot be replaced, because this setter always throws. It can only be
            // changed through the reference the getter returns.
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }
        public bool UICheckerEnable
        {
            get
            {
                return true;
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        /// <summary>
        /// The filter is ignored. Every update does a full refresh from the current selection.
        /// </summary>
        public void UpdateData(List<Guid> filter)
        {
            this.RefreshControls(this, new EventArgs());
        }

        #endregion

        #region IDialogDialogControl Members
        /// <summary>
        /// Both position fields start in the system default unit. RefreshControls replaces that
        /// with the frame's own layout unit once exactly one frame is selected.
        /// </summary>
        public void Init(IDialogController<IJobElement> controller)
        {
            this._dialogController = controller;
            this._positionY.DisplayString = this._dialogController.CPSystem.SystemDefaults.DefaultUnit.ToString();
            this._positionX.DisplayString = this._dialogController.CPSystem.SystemDefaults.DefaultUnit.ToString();
        }

        /// <summary>
        /// Logging in makes the GUI updater call UpdateData on later changes. DeActivate must log
        /// out again to stop those calls.
        /// </summary>
        public void Activate()
        {
            this._dialogController.GUIUpdater.LogIn(this);

            //Track page view
            this._dialogController.CPSystem.Revulytics.TrackEvent(Revulytics.EventGroup.JobImageDlg, Revulytics.EventName.JobImageDlg_PositionRotateMirrorControl_Activated);
        }
        public void DeActivate()
        {
            this._dialogController.GUIUpdater.LogOut(this);
        }
        #endregion

        #region private functions
        /// <summary>
        /// Queries the selection provider and keeps only IFrame elements. Returns an empty list
        /// before Init, when the query fails, or when nothing is selected.
        /// </summary>
        private IList<IJobElement> GetFrameSelection()
        {
            List<IJobElement> frameSel = new List<IJobElement>();

            if (this._dialogController == null)
            {
                return frameSel;
            }

            IList<IJobElement> sel = new List<IJobElement>();

            var result = this._dialogController.SelectionProvider.GetSelection(ref sel);
            if (result.Succeeded && sel.Count > 0)
            {
                foreach (IJobElement jobElement in sel)
                {
                    if (jobElement is IFrame)
                    {
                        frameSel.Add(jobElement);
                    }
                }
            }
            return frameSel;
        }

        /// <summary>
        /// Copies the list under the lock, so a handler can loop over it while RefreshControls
        /// swaps in a new one.
        /// </summary>
        private IList<IJobElement> GetFrameSelectionCopy()
        {
            List<IJobElement> frameSel;
            lock (this._selectedFrames)
                frameSel = new List<IJobElement>(_selectedFrames);
            return frameSel;
        }

        private void RefreshControls(object sender, EventArgs e)
        {
            // A null result defers the refresh: HandleCreated is hooked, and OnHandleCreated runs
            // the refresh once and then unhooks itself.
            bool? invokeRequired = QUARORIO.Tools.InvokeCheck.InvokeCheck.InvokeRequiredShort(this);
            if (invokeRequired == null)
            {
                this.HandleCreated += this.OnHandleCreated;
                return;
            }

            if (invokeRequired == true)
            {
                // Posts the same call, with the same arguments, to the control's thread without
                // waiting for it.
                this.BeginInvoke(new EventHandler(RefreshControls), new [] { sender, e });
                return;
            }

            IList<IJobElement> selection = this.GetFrameSelection();
            var frameCount = 0;
            ILayout firstFrameLayout = null;

            // The list is replaced rather than cleared, so copies already handed out by
            // GetFrameSelectionCopy stay unchanged.
            lock (this._selectedFrames)
            {
                this._selectedFrames = new List<IJobElement>(selection);
                frameCount = this._selectedFrames.Count;

                if (frameCount > 0)
                {
                    firstFrameLayout = this._selectedFrames[0].Layout;
                }
            }

            // Zero frames disables the whole control. Three frames enable it but disable the
            // position panel, since one X/Y pair cannot show several offsets. Exactly one frame
            // shows its unit and offsets.
            if (frameCount == 0)
            {
                this.Enabled = false;
                return;
            }

            this.Enabled = true;

            if (frameCount > 1)
            {
                this._positionPanel.Enabled = false;
                return;
            }

            this._positionPanel.Enabled = true;

            // The unit comes from the frame's layout, resolved against the system unit pool, so
            // the displayed offsets match that frame.
            string frameUnit = firstFrameLayout.GetLayoutUnit(
                this._dialogController.CPSystem.SystemPools.Units.GetPoolDic()).ToString();

            this._positionY.DisplayString = frameUnit;
            this._positionX.DisplayString = frameUnit;

            double posX = firstFrameLayout.OffsetX;
            double posY = firstFrameLayout.OffsetY;

            this._positionX.Value = posX;
            this._positionY.Value = posY;
        }

        private void OnHandleCreated(object sender, EventArgs e)
        {
            this.HandleCreated -= this.OnHandleCreated;

            this.RefreshControls(sender, e);
        }
        #endregion

        #region event handler
        /// <summary>
        /// Writes the edited Y offset to every cached frame. The position panel is enabled only
        /// when exactly one frame is cached.
        /// </summary>
        private void _positionY_ValueChanged(object sender, EventArgsDoubleValue e)
        {
            IList<IJobElement> frameSel = this.GetFrameSelectionCopy();

            foreach (IJobElement jobElement in frameSel)
            {
                jobElement.Layout.OffsetY = this._positionY.Value;
            }
        }

        /// <summary>
        /// Writes the edited X offset to every cached frame, in the same way as the Y handler.
        /// </summary>
        private void _positionX_ValueChanged(object sender, EventArgsDoubleValue e)
        {
            IList<IJobElement> frameSel = this.GetFrameSelectionCopy();

            foreach (IJobElement jobElement in frameSel)
            {
                jobElement.Layout.OffsetX = this._positionX.Value;
            }
        }

        /// <summary>
        /// Rotates each IImage child of every cached frame to the left. The frame's own layout and
        /// any non-image children are left untouched.
        /// </summary>
        private void _rotateLeftButton_Click(object sender, EventArgs e)
        {
            IList<IJobElement> frameSel = this.GetFrameSelectionCopy();

            foreach (IJobElement frameJobElement in frameSel)
            {
                foreach (IJobElement imageJobElement in ((IChilds)frameJobElement).ReadOnlyChildsList)
                {
                    if (imageJobElement is IImage)
                    {
                        imageJobElement.Layout.RotateLeft();
                    }
                }
            }
        }

        /// <summary>
        /// Walks the frames the same way as the rotate-left handler, but turns the images to the
        /// right.
        /// </summary>
        private void _rotateRightButton_Click(object sender, EventArgs e)
        {
            IList<IJobElement> frameSel = this.GetFrameSelectionCopy();

            foreach (IJobElement frameJobElement in frameSel)
            {
                foreach (IJobElement imageJobElement in ((IChilds)frameJobElement).ReadOnlyChildsList)
                {
                    if (imageJobElement is IImage)
                    {
                        imageJobElement.Layout.RotateRight();
                    }
                }
            }
        }

        /// <summary>
        /// Both move buttons share MoveFrames and differ only in the alignment mode they pass.
        /// </summary>
        private void _moveLeftButton_Click(object sender, EventArgs e)
        {
            MoveFrames(QUARORIO.CPTypes.Enums.AlignmentMode.Left);
        }

        private void _moveRightButton_Click(object sender, EventArgs e)
        {
            MoveFrames(QUARORIO.CPTypes.Enums.AlignmentMode.Right);
        }

        /// <summary>
        /// Moves the selected frames to the left or right edge of the job; the move runs as the
        /// job's pending operation when the bundler processes the JobElementOperation group.
        /// </summary>
        private void MoveFrames(QUARORIO.CPTypes.Enums.AlignmentMode mode)
        {
            IList<IJobElement> frameSel = this.GetFrameSelectionCopy();
            // No operation is queued when the data root is not a job or when no frames are cached.
            IJob job = this._dialogController.SelectionProvider.DataRoot as IJob;
            if (job == null || frameSel.Count == 0)
            {
                return;
            }

            ((QUARORIO.Caching.JobElements.IJobElementOperation)job).SetOperation(
                new QUARORIO.Caching.JobElements.JobElementOperationDelegate(this._dialogController.CPSystem.JobManager.MoveLefRightOperation),
                null, new List<UpdateGroup>(), job, mode, frameSel);
            this._dialogController.Bundler.ParameterChange(this, new QUARORIO.CP.Proxy.ProxyArgs(job, UpdateGroup.JobElementOperation, 0));
        }

        /// <summary>
        /// The control does not mirror anything itself; it only raises OnMirrorVertical for the
        /// owner to handle.
        /// </summary>
        private void _mirrorButtonVertical_Click(object sender, EventArgs e)
        {
            if (this.OnMirrorVertical != null)
            {
                this.OnMirrorVertical(this, Resources.MirrorVertical, string.Empty);
            }
        }

        private void _mirrorButtonHorizontal_Click(object sender, EventArgs e)
        {
            if (this.OnMirrorHorizontal != null)
            {
                this.OnMirrorHorizontal(this, Resources.MirrorHorizontal, string.Empty);
            }
        }
        #endregion

        #region Help handling
        /// <summary>
        /// F1 is consumed here and opens context help for this control. Every other key falls
        /// through to the base handler.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(this, this);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion
    }
}
