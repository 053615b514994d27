/*
 * Puts the shared label editor view on a workflow dialog page and hands it, with the dialog's
 * system objects, to the workflow image label controller passed in. Init wires the editor's
 * template event and initializes the controller, which then updates the view; UpdateData and the
 * return from template editing both call the controller's UpdateView. Activate and DeActivate log
 * the page in and out of the dialog's GUI updater, and F1 opens the context help.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BasicTools.Help;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Revulytics;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes.Label.Mvc.Controllers;
using QUARORIO.Dialog;
using QUARORIO.Tools.Attributes;
using QUARORIO.Types;

namespace QUARORIO.CP.Labels.View
{
    /// <summary>
    /// Workflow dialog page with the label editor for the images of a workflow: the workflow
    /// counterpart of QuarorioImageLabelsView, driven by the workflow image label controller.
    /// </summary>
    [QUARORIOContextHelp("81")]
    public class QuarorioWfImageLabelsView : UserControl, IControlExtender, IDialogControlInit<IWorkflowElement>
    {
        private readonly Guid _controlID;
        /// <summary>
        /// Supplied by the caller; it provides the update groups and does all loading and updating
        /// of the editor.
        /// </summary>
        private readonly IQuarorioLabelController<IWorkflowElement> _controller;
        private IDialogController<IWorkflowElement> _dialogController;
        private QuarorioLabelsView _quarorioLabelsView;

        public QuarorioWfImageLabelsView(IQuarorioLabelController<IWorkflowElement> labelController)
        {
            _quarorioLabelsView = new QuarorioLabelsView { BackColor = Color.White, Dock = DockStyle.Fill, Name = "_quarorioLabelsView" };
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.Transparent;
            Controls.Add(_quarorioLabelsView);
            Name = "QuarorioWfImageLabelsView";

            _controlID = Guid.NewGuid();
            _controller = labelController;
        }

        public Guid ControlID
        {
            get { return _controlID; }
        }

        public List<UpdateGroup> GroupIDList
        {
            // The update groups come from the controller; the page keeps no list of its own, and
            // assigning one throws.
            get { return _controller.GroupIDList; }
            set { throw new Exception("The method or operation is not implemented."); }
        }

        public bool UICheckerEnable
        {
            // Always true; assigning a value throws.
            get { return true; }
            set { throw new Exception("The method or operation is not implemented."); }
        }

        /// <summary>
        /// Raised when the inner label view asks to edit the label templates.
        /// </summary>
        public event EventHandler<EventArgs> ShowLabelTemplatesEdit;

        private void OnShowLabelTemplatesEdit()
        {
            if (ShowLabelTemplatesEdit != null)
                ShowLabelTemplatesEdit(this, EventArgs.Empty);
        }

        public void UpdateData(List<Guid> filter)
        {
            // The filter is not used; the controller refreshes the whole editor.
            _controller.UpdateView();
        }

        public void Init(IDialogController<IWorkflowElement> controller)
        {
            // Activate and DeActivate use this controller without a null check, so Init must run
            // first.
            _dialogController = controller;

            _quarorioLabelsView.ShowLabelTemplatesEdit += QuarorioLabelsViewShowLabelTemplatesEdit;

            // The controller gets the label templates, system defaults, job manager, units, the
            // data root, the editor view, the selection provider, the bundler and the label
            // version override.
            _controller.Init(
                controller.CPSystem.SystemDB.Entities.LabelTemplates,
                controller.CPSystem.SystemDefaults,
                controller.CPSystem.JobManager,
                controller.CPSystem.SystemPools.Units,
                controller.SelectionProvider.DataRoot,
                _quarorioLabelsView,
                controller.SelectionProvider,
                controller.Bundler,
                controller.OverrideLabelVersion);
        }

        private void QuarorioLabelsViewShowLabelTemplatesEdit(object sender, EventArgs e)
        {
            // The handlers of this page's event run first, so the model and view are updated only
            // once they return.
            OnShowLabelTemplatesEdit();

            // The templates may have changed while the editor was open.
            _quarorioLabelsView.UpdateModelFromOutside();
            _controller.UpdateView();
        }

        public void Activate()
        {
            _dialogController.GUIUpdater.LogIn(this);
            // Besides logging in, every activation records a view event for this page.
            _dialogController.CPSystem.Revulytics.TrackEvent(EventGroup.ModelDisplayViewed, EventName.QuarorioImageLabelsView);
        }

        public void DeActivate()
        {
            _dialogController.GUIUpdater.LogOut(this);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F1 is handled here so the context help opens wherever the focus is inside the page;
            // returning true stops further processing of the key.
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(this, this);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
