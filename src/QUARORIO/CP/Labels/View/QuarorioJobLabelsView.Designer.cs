using System;
using System.Collections.Generic;
using System.Windows.Forms;

using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes.Label.Mvc.Controllers;
using QUARORIO.Dialog;
using System.Drawing;
using QUARORIO.CP.Revulytics;
using QUARORIO.Caching.Interfaces;
using BasicTools.Help;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CP.Labels.View
{
    [QUARORIOContextHelp("5")]
    public class QuarorioJobLabelsView : UserControl, IControlExtender, IDialogControlInit<IJobElement>
    {
        #region Fields

        private readonly Guid _controlID;
        private readonly IQuarorioLabelController<IJobElement> _controller;
        private IDialogController<IJobElement> _dialogController;

        #endregion

        #region Constructors

        public QuarorioJobLabelsView(IQuarorioLabelController<IJobElement> labelController)
        {
            InitializeComponent();
            _controlID = Guid.NewGuid();
            _controller = labelController;           
        }

        #endregion

        #region Events

        public event EventHandler<EventArgs> ShowLabelTemplatesEdit;

        private void OnShowLabelTemplatesEdit()
        {
            if (ShowLabelTemplatesEdit != null)
                ShowLabelTemplatesEdit(this, EventArgs.Empty);
        }

        #endregion

        #region Properties

        public bool UICheckerEnable
        {
            get { return true; }
            set { throw new Exception("The method or operation is not implemented."); }
        }

        

        public Guid ControlID
        {
            get { return _controlID; }
        }

        public List<UpdateGroup> GroupIDList
        {
            get { return _controller.GroupIDList; }

            set { throw new Exception("The method or operation is not implemented."); }
        }

        #endregion

        #region Methods
        public void UpdateData(List<Guid> filter)
        {
            _controller.UpdateView();
        }

        #region IDialogControlMember Members

        public void Init(IDialogController<IJobElement> controller)
        {
            _dialogController = controller;

            _quarorioLabelsView.ShowLabelTemplatesEdit += _quarorioLabelsView_ShowLabelTemplatesEdit;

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

        void _quarorioLabelsView_ShowLabelTemplatesEdit(object sender, EventArgs e)
        {
            OnShowLabelTemplatesEdit();

            // _controller.UpdateModel can't update the model sometime since the dialog could be closed
            _quarorioLabelsView.UpdateModelFromOutside();

            // Update labels - in case some of the JobJobActualWIdth setting has changed.
            _controller.UpdateView();
        }

        #endregion
        #endregion

        #region Help Handling

        #region IControlExtender Members

        public void Activate()
        {
            _dialogController.GUIUpdater.LogIn(this);
            _dialogController.CPSystem.Revulytics.TrackEvent(EventGroup.ModelDisplayViewed, EventName.QuarorioJobLabelsView
            );
        }

        public void DeActivate()
        {
            _dialogController.GUIUpdater.LogOut(this);
        }

        #endregion

        #region Overrides
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(this, this);
                return true;
            }
            else
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
        }
        #endregion

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private QuarorioLabelsView _quarorioLabelsView;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioJobLabelsView));
            this._quarorioLabelsView = new QuarorioLabelsView();
            this.SuspendLayout();
            // 
            // _quarorioLabelsView
            // 
            this._quarorioLabelsView.BackColor = Color.White;
            resources.ApplyResources(this._quarorioLabelsView, "_quarorioLabelsView");
            this._quarorioLabelsView.Name = "_quarorioLabelsView";
            // 
            // QuarorioJobLabelsView
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this._quarorioLabelsView);
            this.Name = "QuarorioJobLabelsView";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }

        #endregion
    }
}
