/*
 * Displays channels inside a dialog by handing the work to a controller that a factory builds for
 * this control. Init stores the dialog controller and builds a first controller. UpdateData builds
 * a new controller on every call, then either asks it to refresh the view or clears the child
 * controls if the factory returned null. Activate and DeActivate register and unregister the
 * control with the dialog's GUI updater, so Init must run before them.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BasicTools.Help;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Channels.Controllers;
using QUARORIO.CP.Channels.Interfaces;
using QUARORIO.CP.Revulytics;
using QUARORIO.CP.Validation;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Dialog;
using QUARORIO.Tools.Attributes;
using QUARORIO.CP.Channels.View;

namespace QUARORIO.CP.Channels
{
    [QUARORIOContextHelp("14")]
    public class ChannelsView : UserControl, IControlExtender, IDialogControlInit<IJobElement>
    {
        /// <summary>
        /// Fixed identity returned through ControlID for the IControlExtender contract.
        /// </summary>
        private readonly Guid _controlID = new Guid("{CF0F2265-1C26-4DBA-BA86-C8AC8BB0746D}");
        /// <summary>
        /// Created on the first CreateController call and reused afterwards.
        /// </summary>
        private IChannelsViewControllerFactory _controllerFactory;
        private IChannelsController _controller;
        private IDialogController<IJobElement> _dialogController;
        private IContainer components;

        #region ctor
        public ChannelsView()
        {
            InitializeComponent();
        }
        #endregion ctor

        #region IControlExtender Members

        public Guid ControlID => _controlID;

        bool IControlExtender.IsHandleCreated => IsHandleCreated;

        event EventHandler IControlExtender.HandleCreated
        {
            add { HandleCreated += value; }
            remove { HandleCreated -= value; }
        }

        /// <summary>
        /// Returns null until a controller exists; assigned values are discarded.
        /// </summary>
        public System.Collections.Generic.List<UpdateGroup> GroupIDList
        {
            get { return _controller?.GroupIDList; }
            set {}
        }

        /// <summary>
        /// Always reports true, and the setter ignores its value.
        /// </summary>
        public bool UICheckerEnable
        {
            get { return true; }
            set {}
        }

        public void UpdateData(System.Collections.Generic.List<Guid> filter)
        {
            // Any controller from an earlier call is replaced before the refresh.
            CreateController();

            if (_controller != null)
            {
                _controller.UpdateView();
            }
            else
            {
                // When the factory yields no controller, child controls are removed.
                Controls.Clear();
            }
        }

        private void CreateController()
        {
            if (_controllerFactory == null)
            {
                _controllerFactory = new ChannelsViewControllerFactory();
            }

            // Passes _dialogController, which is still null if Init has not run yet.
            _controller = _controllerFactory.CreateChannelsViewController(_dialogController, this);
        }

        #endregion

        #region IDialogControl Members

        public void Init(IDialogController<IJobElement> controller)
        {
            _dialogController = controller;

            CreateController();
        }

        public void Activate()
        {
            // Init must have run first, because _dialogController is used here without a null
            // check.
            _dialogController.GUIUpdater.LogIn(this);

            _dialogController.CPSystem.Revulytics.TrackEvent(EventGroup.GuiInteraction, EventName.ChannelsView);
        }

        public void DeActivate()
        {
            _dialogController.GUIUpdater.LogOut(this);
        }

        #endregion

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F1 is consumed to show this control's context help, and other keys get default
            // handling.
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(this, this);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            AutoScaleMode = AutoScaleMode.None;
        }
    }
}
