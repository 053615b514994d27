/*
 * Wraps one QuarorioLabelsV3View in a transparent user control for job labels and connects it to
 * the label controller given at construction. Init stores the dialog controller, which Activate
 * and DeActivate need, so Init must come first. Init also passes the label controller the system's
 * label templates, defaults, job manager, unit pool, selection and bundler, with the inner view as
 * the view to drive. A template-edit request from the inner view is forwarded to outside
 * subscribers, and then the model and view are refreshed. F1 shows context help.
 */
using QUARORIO.CP.Boundaries;
using QUARORIO.Dialog;
using QUARORIO.CP.Revulytics;
using QUARORIO.CP.Validation;
using QUARORIO.Tools.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BasicTools.Help;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Label.Mvc.Controllers;

namespace QUARORIO.CP.Labels.View
{
    [QUARORIOContextHelp("5")]
    public class QuarorioJobLabelsV3View : UserControl, IControlExtender, IDialogControlInit<IJobElement>
    {
        /// <summary>
        /// A new Guid per instance keeps each control's ID distinct.
        /// </summary>
        private readonly Guid _controlID;
        private readonly IQuarorioLabelController<IJobElement> _controller;
        /// <summary>
        /// Assigned only in Init; Activate and DeActivate use it unchecked, so they need Init to
        /// have run.
        /// </summary>
        private IDialogController<IJobElement> _dialogController;
        private IContainer components;
        private QuarorioLabelsV3View _quarorioLabelsView;

        public QuarorioJobLabelsV3View(IQuarorioLabelController<IJobElement> labelController)
        {
            InitializeComponent();
            _controlID = Guid.NewGuid();
            _controller = labelController;
        }

        public event EventHandler<EventArgs> ShowLabelTemplatesEdit;
        private void OnShowLabelTemplatesEdit()
        {
            // The null check skips raising when nothing is subscribed.
            if (ShowLabelTemplatesEdit != null) {
                ShowLabelTemplatesEdit(this, EventArgs.Empty);
            }
        }

        #region IDialogControlInit Members

        public Guid ControlID
        {
            get { return _controlID; }
        }

        public List<UpdateGroup> GroupIDList {
            // The groups come straight from the label controller.
            get { return _controller.GroupIDList; }
            set { throw new Exception("The method or operation is not implemented."); }
        }

        public bool UICheckerEnable {
            get { return true; }
            set { throw new Exception("The method or operation is not implemented."); }
        }

        public void UpdateData(List<Guid> filter) {
            _controller.UpdateView();
        }

        public void Init(IDialogController<IJobElement> controller) {
            _dialogController = controller;

            // The handler is added on every Init call, so a repeated Init doubles the forwarded
            // notifications.
            _quarorioLabelsView.ShowLabelTemplatesEdit += _quarorioLabelsView_ShowLabelTemplatesEdit;
           
            _controller.Init(controller.CPSystem.SystemDB.Entities.LabelTemplates, controller.CPSystem.SystemDefaults, controller.CPSystem.JobManager,
                controller.CPSystem.SystemPools.Units, controller.SelectionProvider.DataRoot, _quarorioLabelsView, controller.SelectionProvider, 
                controller.Bundler, controller.OverrideLabelVersion); 
        }

        private void _quarorioLabelsView_ShowLabelTemplatesEdit(object sender, EventArgs e)
        {
            // Forwarding comes before the refresh, so edits made by subscribers during the event
            // are picked up by UpdateModelFromOutside and then drawn by UpdateView.
            OnShowLabelTemplatesEdit();
            _quarorioLabelsView.UpdateModelFromOutside();
            _controller.UpdateView();
        }

        public void Activate()
        {
            // LogIn is undone by LogOut in DeActivate; each activation also records a usage event.
            _dialogController.GUIUpdater.LogIn(this);
            _dialogController.CPSystem.Revulytics.TrackEvent(EventGroup.QUARORIOControl, EventName.QuarorioLabelsV3View);
        }

        public void DeActivate()
        {
            _dialogController.GUIUpdater.LogOut(this);
        }
        #endregion

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(this, this);
                // True stops further handling of F1; other keys fall through to the base
                // implementation.
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            // components stays null here, so only base.Dispose runs, which also disposes the child
            // controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while resources are applied and resumed without forcing an immediate
        /// layout.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(QuarorioJobLabelsV3View));
            _quarorioLabelsView = new QuarorioLabelsV3View();
            SuspendLayout();
            _quarorioLabelsView.BackColor = Color.White;
            resources.ApplyResources(_quarorioLabelsView, "_quarorioLabelsView");
            _quarorioLabelsView.Name = "_quarorioLabelsView";
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.Transparent;
            Controls.Add(_quarorioLabelsView);
            Name = "QuarorioJobLabelsView";
            resources.ApplyResources(this, "$this");
            ResumeLayout(false);
        }

        #region IControlExtender Members

        /// <summary>
        /// Explicit implementations route IControlExtender to the inherited handle state and
        /// HandleCreated event.
        /// </summary>
        bool IControlExtender.IsHandleCreated {
            get { return IsHandleCreated; }
        }

        event EventHandler IControlExtender.HandleCreated {
            add { HandleCreated += value; }
            remove { HandleCreated -= value; }
        }

        #endregion
    }
}
