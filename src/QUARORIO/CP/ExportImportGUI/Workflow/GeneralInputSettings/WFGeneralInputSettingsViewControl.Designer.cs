namespace QUARORIO.CP.ExportImportGUI.Workflow.GeneralInputSettings
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using global::BasicTools.Help;

    [QUARORIO.Tools.Attributes.QUARORIOContextHelp("26")]
    public class WFGeneralInputSettingsViewControl : UserControl
    {
        #region Fields

        private IContainer components;

        private Label mWorkflowNameLabel;
        private TextBox mWorkflowNameTextBox;
        private Label mHighPriorityLabel;
        private Label mLowPriorityLabel;
        private TrackBar mPriorityTrackBar;
        private Label mPriorityLabel;
        private Label mCopiesLabel;
        private NumericUpDown mCopiesSpin;
        private TextBox mPriorityValueTextBox;

        private QUARORIO.Controls.QuarorioSeparatorComboBox cboxSubset;
        private Label lblSubset;
        #endregion

        #region Constructors

        public WFGeneralInputSettingsViewControl(QUARORIO.Types.IWorkflow workflow)
        {
            InitializeComponent();

            mWorkflowNameTextBox.BackColor = System.Drawing.Color.White;
            mWorkflowNameTextBox.ForeColor = System.Drawing.Color.Black;

            mCopiesSpin.BackColor = System.Drawing.Color.White;
            mCopiesSpin.ForeColor = System.Drawing.Color.Black;

            cboxSubset.Items.Add(QUARORIO.Localized.Resources.Properties.Resources.Dialog_PageSelection_Subset_AllPages);
            cboxSubset.Items.Add(QUARORIO.Localized.Resources.Properties.Resources.Dialog_PageSelection_Subset_EvenPagesOnly);
            cboxSubset.Items.Add(QUARORIO.Localized.Resources.Properties.Resources.Dialog_PageSelection_Subset_OddPagesOnly);

            FillControlFromEntity(workflow);
        }

        private void FillControlFromEntity(QUARORIO.Types.IWorkflow workflow)
        {
            mWorkflowNameTextBox.Text = workflow.Name;
            cboxSubset.SelectedIndex = (int)workflow.Subset;
            mPriorityTrackBar.Value = workflow.Priority;
            mPriorityValueTextBox.Text = workflow.Priority.ToString();
            mCopiesSpin.Value = (decimal)workflow.Copies;

            _useJobCopyForNesting.Checked = workflow.JobCopiesForNesting;

            mWorkflowNameTextBox.ReadOnly = true;
            cboxSubset.Enabled = false;
            mPriorityTrackBar.Enabled = false;
            mPriorityValueTextBox.ReadOnly = true;
            mCopiesSpin.Enabled = false;
            _useJobCopyForNesting.Enabled = false;
        }

        /// <summary>
        /// Highlights workflow name text box
        /// </summary>
        /// <param name="color">Color</param>
        public void HighlightWorkflowName(System.Drawing.Color color)
        {
            mWorkflowNameTextBox.BackColor = color;
        }

        /// <summary>
        /// Highlights subset dropdown
        /// </summary>
        /// <param name="color">Color</param>
        public void HightlightSubset(System.Drawing.Color color)
        {
            cboxSubset.BackColor = color;
        }

        /// <summary>
        /// Highlights priority trackbar
        /// </summary>
        /// <param name="color">Color</param>
        public void HighlightPriority(System.Drawing.Color color)
        {
            mPriorityTrackBar.BackColor = color;
            mPriorityValueTextBox.BackColor = color;
        }

        /// <summary>
        /// Highlights copies numeric control
        /// </summary>
        /// <param name="color">Color</param>
        public void HighlightNumberOfCopies(System.Drawing.Color color)
        {
            mCopiesSpin.BackColor = color;
        }
        /// <summary>
        /// Highlights Copy Job For Nesting checkbox
        /// </summary>
        /// <param name="color">Color</param>
        public void HightlightCopyJobForNesting(System.Drawing.Color color)
        {
            _useJobCopyForNesting.BackColor = color;
        }

        #endregion

        #region Methods

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override bool ProcessTabKey(bool forward)
        {
            return base.ProcessTabKey(forward);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                cboxSubset.DataSource = null;
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion
        #region added Export-import Version 2: 

        private CheckBox _useJobCopyForNesting;

        #endregion

        #region Initialize Components

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WFGeneralInputSettingsViewControl));
            this.mWorkflowNameLabel = new System.Windows.Forms.Label();
            this.mWorkflowNameTextBox = new System.Windows.Forms.TextBox();
            this.mHighPriorityLabel = new System.Windows.Forms.Label();
            this.mLowPriorityLabel = new System.Windows.Forms.Label();
            this.mPriorityTrackBar = new System.Windows.Forms.TrackBar();
            this.mPriorityLabel = new System.Windows.Forms.Label();
            this.mCopiesLabel = new System.Windows.Forms.Label();
            this.mCopiesSpin = new System.Windows.Forms.NumericUpDown();
            this.mPriorityValueTextBox = new System.Windows.Forms.TextBox();
            this.cboxSubset = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.lblSubset = new System.Windows.Forms.Label();
            this._useJobCopyForNesting = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.mPriorityTrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mCopiesSpin)).BeginInit();
            this.SuspendLayout();
            // 
            // mWorkflowNameLabel
            // 
            resources.ApplyResources(this.mWorkflowNameLabel, "mWorkflowNameLabel");
            this.mWorkflowNameLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.mWorkflowNameLabel.Name = "mWorkflowNameLabel";
            // 
            // mWorkflowNameTextBox
            // 
            resources.ApplyResources(this.mWorkflowNameTextBox, "mWorkflowNameTextBox");
            this.mWorkflowNameTextBox.Name = "mWorkflowNameTextBox";
            // 
            // mHighPriorityLabel
            // 
            resources.ApplyResources(this.mHighPriorityLabel, "mHighPriorityLabel");
            this.mHighPriorityLabel.Name = "mHighPriorityLabel";
            // 
            // mLowPriorityLabel
            // 
            resources.ApplyResources(this.mLowPriorityLabel, "mLowPriorityLabel");
            this.mLowPriorityLabel.Name = "mLowPriorityLabel";
            // 
            // mPriorityTrackBar
            // 
            resources.ApplyResources(this.mPriorityTrackBar, "mPriorityTrackBar");
            this.mPriorityTrackBar.LargeChange = 1;
            this.mPriorityTrackBar.Minimum = 1;
            this.mPriorityTrackBar.Name = "mPriorityTrackBar";
            this.mPriorityTrackBar.Value = 5;
            // 
            // mPriorityLabel
            // 
            resources.ApplyResources(this.mPriorityLabel, "mPriorityLabel");
            this.mPriorityLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.mPriorityLabel.Name = "mPriorityLabel";
            // 
            // mCopiesLabel
            // 
            resources.ApplyResources(this.mCopiesLabel, "mCopiesLabel");
            this.mCopiesLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.mCopiesLabel.Name = "mCopiesLabel";
            // 
            // mCopiesSpin
            // 
            resources.ApplyResources(this.mCopiesSpin, "mCopiesSpin");
            this.mCopiesSpin.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.mCopiesSpin.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.mCopiesSpin.Name = "mCopiesSpin";
            this.mCopiesSpin.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // mPriorityValueTextBox
            // 
            this.mPriorityValueTextBox.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.mPriorityValueTextBox, "mPriorityValueTextBox");
            this.mPriorityValueTextBox.Name = "mPriorityValueTextBox";
            // 
            // cboxSubset
            // 
            this.cboxSubset.AutoAdjustItemHeight = false;
            this.cboxSubset.AutoSizeDropDownWidth = true;
            this.cboxSubset.BackColor = System.Drawing.Color.White;
            this.cboxSubset.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cboxSubset.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboxSubset.ForeColor = System.Drawing.Color.Black;
            this.cboxSubset.FormattingEnabled = true;
            resources.ApplyResources(this.cboxSubset, "cboxSubset");
            this.cboxSubset.Name = "cboxSubset";
            this.cboxSubset.ParentDatagridViewRowIndex = 0;
            this.cboxSubset.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.cboxSubset.SeparatorHeight = 1;
            this.cboxSubset.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.cboxSubset.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.cboxSubset.ShowToolTip = true;
            this.cboxSubset.UseBackColorForDisabledState = false;
            // 
            // lblSubset
            // 
            resources.ApplyResources(this.lblSubset, "lblSubset");
            this.lblSubset.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.lblSubset.Name = "lblSubset";
            // 
            // _useJobCopyForNesting
            // 
            resources.ApplyResources(this._useJobCopyForNesting, "_useJobCopyForNesting");
            this._useJobCopyForNesting.Name = "_useJobCopyForNesting";
            this._useJobCopyForNesting.UseVisualStyleBackColor = true;
            // 
            // WFGeneralInputSettingsViewControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this._useJobCopyForNesting);
            this.Controls.Add(this.lblSubset);
            this.Controls.Add(this.cboxSubset);
            this.Controls.Add(this.mPriorityValueTextBox);
            this.Controls.Add(this.mCopiesSpin);
            this.Controls.Add(this.mCopiesLabel);
            this.Controls.Add(this.mPriorityLabel);
            this.Controls.Add(this.mHighPriorityLabel);
            this.Controls.Add(this.mLowPriorityLabel);
            this.Controls.Add(this.mPriorityTrackBar);
            this.Controls.Add(this.mWorkflowNameTextBox);
            this.Controls.Add(this.mWorkflowNameLabel);
            this.Name = "WFGeneralInputSettingsViewControl";
            ((System.ComponentModel.ISupportInitialize)(this.mPriorityTrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mCopiesSpin)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
