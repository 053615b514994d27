/*
 * Lets the user pick an alignment, X/Y spacing and horizontal/vertical cutting optimisation, then
 * runs automatic placement over the whole job. Init must run first: it stores the dialog
 * controller, fills the orientation combo, takes a Clone of the system's ImagePlacement and seeds
 * the spacing fields and their unit label from the system. Activate and DeActivate log the control
 * in and out of the controller's GUIUpdater. Clicking Optimize copies the spacing into the cloned
 * placement, opens a progress dialog, subscribes Bundler_OnEndUpdate and queues
 * AutoPlacementOperation on the job. The bundler update then runs it, and the handler closes the
 * dialog and unsubscribes. A non-null _progressDialog marks a run in progress.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BasicTools.Help;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Controls;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.Revulytics;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.Dialog;
using QUARORIO.Tools.Attributes;
using QUARORIO.Types.Enums;

namespace QUARORIO.CP.JobImageDlg.ImageTools
{
    [QUARORIOContextHelp("18")]
    public partial class AutoPlacementControl : UserControl, IControlExtender, IDialogControlInit<IJobElement>
    {
        #region Nested Types
        
        protected class PlaceInfo
        {
            public string CuttingMode;
            public string AutoplacementMode;
            public double DistanceX, DistanceY, Step;
        }
        #endregion
        #region members

        private IDialogController<IJobElement> _dialogController;
        private readonly List<UpdateGroup> _groupIDList = new List<UpdateGroup>();
        /// <summary>
        /// Fixed identity returned by ControlID.
        /// </summary>
        private Guid _controlID = new Guid("{3379760E-F017-4b4b-A287-4B0D8D3FD034}");
        private ProgressDialog _progressDialog;
        private IList<IJobElement> _selectedImages = new List<IJobElement>();
        /// <summary>
        /// Set in Init from a Clone of the system ImagePlacement; Optimize writes the spacing into
        /// it and passes it to the placement operation.
        /// </summary>
        private QUARORIO.CPTypes.ImagePlacement.ImagePlacement _imagePlacement;
        /// <summary>
        /// Derived from the orientation combo in _comboOrientation_SelectedIndexChanged; the
        /// initial value matches the TopLeft entry that Init selects.
        /// </summary>
        private AutoPlacementMode _autoPlacementMode = AutoPlacementMode.AlignToUpperLeftCorner;

        private IContainer components;
        private Button _buttonOptimize;
        private Label _labelAutoPlacement;
        private StringEdit _stringEditDistY;
        private StringEdit _stringEditDistX;
        private Label _labelDistY;
        private Label _labelDistX;
        private QuarorioSeparatorComboBox _comboOrientation;
        private CheckBox _checkBoxHorizontalCuttingOptimization;
        private CheckBox _checkBoxVerticalCuttingOptimization;
        private Label _labelMethod;
        private Label label1;

        #endregion

        #region constructor
        public AutoPlacementControl()
        {
            InitializeComponent();
        }
        #endregion

        #region IControlExtender Member

        /// <see cref="IControlExtender.ControlID"/>
        public Guid ControlID
        {
            get { return _controlID; }
        }

        /// <see cref="IControlExtender.GroupIDList"/>
        public List<UpdateGroup> GroupIDList
        {
            get { return _groupIDList; }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        /// <see cref="IControlExtender.UICheckerEnable"/>
        public bool UICheckerEnable
        {
            get { return true; }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public void UpdateData(List<Guid> filter) { }

        #endregion

        #region IDialogControlInit

        /// <summary>
        /// Sets the dialogcontroller in the dialog
        /// </summary>
        /// <param name="controller">
        /// IDialogController(GeneralJobDialogController) generically
        /// </param>
        public void Init(IDialogController<IJobElement> controller)
        {
            _dialogController = controller;

            // The items are the enum values in declared order, and the next line selects by
            // casting the enum to int, so each value must equal its position in the list.
            _comboOrientation.DataSource = Enum.GetValues(typeof (AutoPlacementOrientation));
            // If this changes the index, SelectedIndexChanged fires and sets _autoPlacementMode;
            // otherwise the field keeps its upper-left default.
            _comboOrientation.SelectedIndex = (int) AutoPlacementOrientation.TopLeft;
            _imagePlacement = (QUARORIO.CPTypes.ImagePlacement.ImagePlacement)_dialogController.CPSystem.ImagePlacement.Clone();
            // Spacing fields start from the system placement, which holds the same values the
            // clone was made from.
            _stringEditDistX.Value = _dialogController.CPSystem.ImagePlacement.DistanceX;
            _stringEditDistY.Value = _dialogController.CPSystem.ImagePlacement.DistanceY;
            // Shows the system default unit in place of the "mm" text set in InitializeComponent.
            _stringEditDistX.DisplayString = _dialogController.CPSystem.SystemDefaults.DefaultUnit.ToString();
            _stringEditDistY.DisplayString = _dialogController.CPSystem.SystemDefaults.DefaultUnit.ToString();

        }

        #endregion

        #region IControlExtender Members

        /// <see cref="IControlExtender.Activate"/>
        public void Activate()
        {
            // Registers for GUI updates while the tool is shown; DeActivate must undo it with
            // LogOut.
            _dialogController.GUIUpdater.LogIn(this);
            _dialogController.CPSystem.Revulytics.TrackEvent(EventGroup.JobDialog, EventName.DialogActiveImageTool);
        }

        /// <see cref="IControlExtender.DeActivate"/>
        public void DeActivate()
        {
            _dialogController.GUIUpdater.LogOut(this);
        }
        #endregion

        #region Support methods

        /// <summary>
        /// Disposing happens here
        /// </summary>
        private void PrivateDispose()
        {
            // A progress dialog still exists if the control is disposed while a placement run is
            // open.
            if (_progressDialog != null)
            {
                _progressDialog.Dispose();

            }

        }

        /// <summary>
        /// Returns the selection which is present in the dialog controller
        /// </summary>
        /// <returns></returns>
        private IList<IJobElement> GetSelection()
        {
            // The result is either a non-empty list or null: null for no controller, a failed
            // query or an empty selection.
            if (_dialogController == null)
            {
                return null;
            }

            IList<IJobElement> selection = new List<IJobElement>();

            // The provider fills the list through the ref parameter and reports success in the
            // result.
            var result = _dialogController.SelectionProvider.GetSelection(ref selection);

            if (!result.Succeeded || selection.Count <= 0)
            {
                return null;
            }

            return selection;
        }

        #endregion

        #region events

        /// <summary>
        /// Raised by the bundler after each update pass; attached only between an Optimize click
        /// and the end of its run.
        /// </summary>
        private void Bundler_OnEndUpdate(Dictionary<UpdateGroup, List<IJobElement>> updateList,bool hasMoreUpdates)

        {
            if (_progressDialog != null)
            {
                // On abort the dialog is finished and the handler detached at once, whatever
                // updates remain.
                if (_progressDialog.Aborted)
                {
                    _dialogController.Bundler.OnEndUpdate -= Bundler_OnEndUpdate;
                    _progressDialog.Finish(1000);
                    // Clearing the field lets a later Optimize click start a new run.
                    _progressDialog = null;
                    return;
                }

                // Only the final pass, a non-null update list with no further updates pending,
                // ends the run; earlier passes leave the dialog open.
                if (updateList != null && !hasMoreUpdates )
                {
                    _progressDialog.Finish(1000);
                    _progressDialog = null;
                    _dialogController.Bundler.OnEndUpdate -= Bundler_OnEndUpdate;
                }

            }

        }

        /// <summary>
        /// Places the job's frames again with the chosen orientation, spacing and cutting
        /// optimisation. The placement runs as the job's pending operation when the bundler
        /// processes the JobElementOperation group; the progress dialog closes in
        /// Bundler_OnEndUpdate.
        /// </summary>
        private void _buttonOptimize_Click(object sender, EventArgs e)
        {
            // A pending progress dialog means a run is in progress, so repeated clicks are
            // ignored.
            if (_dialogController == null || _progressDialog != null)
            {
                return;
            }

            // Placement works on the data root job, not on the current selection.
            IJob job = _dialogController.SelectionProvider.DataRoot as IJob;
            if (job == null)
            {
                return;
            }

            // Both boxes checked gives BothCut, one box its own direction, none gives None.
            CuttingOptimization cuttingOptimization = CuttingOptimization.None;
            if (_checkBoxHorizontalCuttingOptimization.Checked && _checkBoxVerticalCuttingOptimization.Checked)
            {
                cuttingOptimization = CuttingOptimization.BothCut;
            }
            else if (_checkBoxHorizontalCuttingOptimization.Checked)
            {
                cuttingOptimization = CuttingOptimization.HorizontalCut;
            }
            else if (_checkBoxVerticalCuttingOptimization.Checked)
            {
                cuttingOptimization = CuttingOptimization.VerticalCut;
            }

            // Read at click time, so edits made after Init are used.
            _imagePlacement.DistanceX = _stringEditDistX.Value;
            _imagePlacement.DistanceY = _stringEditDistY.Value;

            // The dialog must exist before SetOperation, because its ShowProgress is passed as the
            // operation's progress callback.
            _progressDialog = new ProgressDialog();
            _progressDialog.SetupAndShow(FindForm(), QUARORIO.Localized.Resources.Properties.Resources.StartAutoPlacement, true);
            // Attached before ParameterChange so the handler is in place when the bundler reports
            // the end of the update.
            _dialogController.Bundler.OnEndUpdate += Bundler_OnEndUpdate;

            ((QUARORIO.Caching.JobElements.IJobElementOperation)job).SetOperation(
                new QUARORIO.Caching.JobElements.JobElementOperationDelegate(_dialogController.CPSystem.JobManager.AutoPlacementOperation),
                _progressDialog.ShowProgress, new List<UpdateGroup>(), job, cuttingOptimization, _autoPlacementMode, _imagePlacement);
            // Reports a change in the JobElementOperation group for the job, which starts the
            // bundler update that runs the queued operation.
            _dialogController.Bundler.ParameterChange(this, new QUARORIO.CP.Proxy.ProxyArgs(job, UpdateGroup.JobElementOperation, 0));
        }

        #endregion
        #region _comboOrientation


        /// <summary>
        /// Maps the selected orientation to a placement mode, for example MidCenter gives
        /// AlignToCenter; any unmapped index, such as -1 with nothing selected, falls back to the
        /// upper-left corner.
        /// </summary>
        private void _comboOrientation_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch ((AutoPlacementOrientation)_comboOrientation.SelectedIndex)
            {
                
                case AutoPlacementOrientation.TopLeft:
                   _autoPlacementMode = AutoPlacementMode.AlignToUpperLeftCorner;
                    break;

                case AutoPlacementOrientation.TopCenter:
                    _autoPlacementMode = AutoPlacementMode.AlignToUpperCenter;
                    break;

                case AutoPlacementOrientation.MidCenter:
                    _autoPlacementMode = AutoPlacementMode.AlignToCenter;
                    break;

                case AutoPlacementOrientation.BottomCenter:
                    _autoPlacementMode = AutoPlacementMode.AlignToLowerCenter;
                    break;

                case AutoPlacementOrientation.BottomRight:
                    _autoPlacementMode = AutoPlacementMode.AlignToLowerRightCorner;
                    break;

                default:
                    _autoPlacementMode = AutoPlacementMode.AlignToUpperLeftCorner;
                    break;
            }

        }
        #endregion

        #region RaiseHelp
        /// <summary>
        /// F1 opens context help for this control, and returning true stops further handling of the
        /// key; other keys take the base path.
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

        #region Designer

        /// <summary>
        /// With disposing true, the progress dialog and designer components are released before the
        /// base cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PrivateDispose();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AutoPlacementControl));
            _buttonOptimize = new Button();
            _labelAutoPlacement = new Label();
            _stringEditDistY = new StringEdit();
            _stringEditDistX = new StringEdit();
            _labelDistY = new Label();
            _labelDistX = new Label();
            _comboOrientation = new QuarorioSeparatorComboBox();
            _checkBoxHorizontalCuttingOptimization = new CheckBox();
            _checkBoxVerticalCuttingOptimization = new CheckBox();
            _labelMethod = new Label();
            label1 = new Label();
            SuspendLayout();
            // 
            // _buttonOptimize
            // 
            _buttonOptimize.Image = QUARORIO.CP.Properties.Resources.Right_Enabled;
            resources.ApplyResources(_buttonOptimize, "_buttonOptimize");
            _buttonOptimize.Name = "_buttonOptimize";
            _buttonOptimize.UseVisualStyleBackColor = true;
            _buttonOptimize.Click += _buttonOptimize_Click;
            // 
            // _labelAutoPlacement
            // 
            resources.ApplyResources(_labelAutoPlacement, "_labelAutoPlacement");
            _labelAutoPlacement.ForeColor = Color.FromArgb(0, 70, 185);
            _labelAutoPlacement.Name = "_labelAutoPlacement";
            // 
            // _stringEditDistY
            // 
            _stringEditDistY.BackColor = Color.White;
            _stringEditDistY.DisplayString = "mm";
            _stringEditDistY.ForeColor = Color.Black;
            _stringEditDistY.InnerBackColor = Color.White;
            resources.ApplyResources(_stringEditDistY, "_stringEditDistY");
            _stringEditDistY.Name = "_stringEditDistY";
            _stringEditDistY.ReadOnly = false;
            _stringEditDistY.TextAlign = HorizontalAlignment.Right;
            // 
            // _stringEditDistX
            // 
            _stringEditDistX.BackColor = Color.White;
            _stringEditDistX.DisplayString = "mm";
            _stringEditDistX.ForeColor = Color.Black;
            _stringEditDistX.InnerBackColor = Color.White;
            resources.ApplyResources(_stringEditDistX, "_stringEditDistX");
            _stringEditDistX.Name = "_stringEditDistX";
            _stringEditDistX.ReadOnly = false;
            _stringEditDistX.TextAlign = HorizontalAlignment.Right;
            // 
            // _labelDistY
            // 
            resources.ApplyResources(_labelDistY, "_labelDistY");
            _labelDistY.Name = "_labelDistY";
            // 
            // _labelDistX
            // 
            resources.ApplyResources(_labelDistX, "_labelDistX");
            _labelDistX.Name = "_labelDistX";
            // 
            // _comboOrientation
            // 
            _comboOrientation.AutoAdjustItemHeight = false;
            _comboOrientation.AutoSizeDropDownWidth = true;
            _comboOrientation.BackColor = Color.White;
            _comboOrientation.DrawMode = DrawMode.OwnerDrawVariable;
            _comboOrientation.DropDownStyle = ComboBoxStyle.DropDownList;
            _comboOrientation.ForeColor = Color.Black;
            _comboOrientation.FormattingEnabled = true;
            resources.ApplyResources(_comboOrientation, "_comboOrientation");
            _comboOrientation.Name = "_comboOrientation";
            _comboOrientation.ParentDatagridViewRowIndex = 0;
            _comboOrientation.SeparatorColor = SystemColors.ControlDark;
            _comboOrientation.SeparatorHeight = 1;
            _comboOrientation.SeparatorMargin = new Padding(1, 0, 1, 0);
            _comboOrientation.SeparatorStyle = DashStyle.Solid;
            _comboOrientation.ShowToolTip = true;
            _comboOrientation.UseBackColorForDisabledState = false;
            _comboOrientation.SelectedIndexChanged += _comboOrientation_SelectedIndexChanged;
            // 
            // _checkBoxHorizontalCuttingOptimization
            // 
            resources.ApplyResources(_checkBoxHorizontalCuttingOptimization, "_checkBoxHorizontalCuttingOptimization");
            _checkBoxHorizontalCuttingOptimization.Name = "_checkBoxHorizontalCuttingOptimization";
            _checkBoxHorizontalCuttingOptimization.UseVisualStyleBackColor = true;
            // 
            // _checkBoxVerticalCuttingOptimization
            // 
            resources.ApplyResources(_checkBoxVerticalCuttingOptimization, "_checkBoxVerticalCuttingOptimization");
            _checkBoxVerticalCuttingOptimization.Name = "_checkBoxVerticalCuttingOptimization";
            _checkBoxVerticalCuttingOptimization.UseVisualStyleBackColor = true;
            // 
            // _labelMethod
            // 
            resources.ApplyResources(_labelMethod, "_labelMethod");
            _labelMethod.Name = "_labelMethod";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.ForeColor = Color.FromArgb(0, 70, 185);
            label1.Name = "label1";
            // 
            // AutoPlacementControl
            // 
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.Transparent;
            Controls.Add(label1);
            Controls.Add(_labelMethod);
            Controls.Add(_checkBoxVerticalCuttingOptimization);
            Controls.Add(_checkBoxHorizontalCuttingOptimization);
            Controls.Add(_comboOrientation);
            Controls.Add(_stringEditDistY);
            Controls.Add(_stringEditDistX);
            Controls.Add(_labelDistY);
            Controls.Add(_labelDistX);
            Controls.Add(_buttonOptimize);
            Controls.Add(_labelAutoPlacement);
            resources.ApplyResources(this, "$this");
            Name = "AutoPlacementControl";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

    }
}
