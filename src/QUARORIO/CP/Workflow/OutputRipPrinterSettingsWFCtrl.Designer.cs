namespace QUARORIO.CP.Workflow
{
    partial class OutputRipPrinterSettingsWFCtrl
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutputRipPrinterSettingsWFCtrl));
            this.mRipOutputLabel = new System.Windows.Forms.Label();
            this.mRipOutputComboBox = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.mScreenSetLabel = new System.Windows.Forms.Label();
            this.mScreenSetComboBox = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.mScreenSetParametersLabel = new System.Windows.Forms.Label();
            this.mAddScreenSetParameterButton = new QUARORIO.Controls.ButtonXP();
            this.mRemoveScreenSetParameterButton = new QUARORIO.Controls.ButtonXP();
            this.mScreenSetParameterListView = new QUARORIO.Controls.QuarorioScreenSetListView();
            this.mIgnorePostscriptScreeningFromFileCheckBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // mRipOutputLabel
            // 
            resources.ApplyResources(this.mRipOutputLabel, "mRipOutputLabel");
            this.mRipOutputLabel.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mRipOutputLabel.Name = "mRipOutputLabel";
            // 
            // mRipOutputComboBox
            // 
            resources.ApplyResources(this.mRipOutputComboBox, "mRipOutputComboBox");
            this.mRipOutputComboBox.AutoAdjustItemHeight = false;
            this.mRipOutputComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.mRipOutputComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mRipOutputComboBox.FormattingEnabled = true;
            this.mRipOutputComboBox.Name = "mRipOutputComboBox";
            this.mRipOutputComboBox.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.mRipOutputComboBox.SeparatorHeight = 1;
            this.mRipOutputComboBox.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.mRipOutputComboBox.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.mRipOutputComboBox.SelectedIndexChanged += new System.EventHandler(this.RipOutputComboBoxSelectedIndexChanged);
            // 
            // mScreenSetLabel
            // 
            resources.ApplyResources(this.mScreenSetLabel, "mScreenSetLabel");
            this.mScreenSetLabel.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mScreenSetLabel.Name = "mScreenSetLabel";
            // 
            // mScreenSetComboBox
            // 
            resources.ApplyResources(this.mScreenSetComboBox, "mScreenSetComboBox");
            this.mScreenSetComboBox.AutoAdjustItemHeight = false;
            this.mScreenSetComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.mScreenSetComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mScreenSetComboBox.FormattingEnabled = true;
            this.mScreenSetComboBox.Name = "mScreenSetComboBox";
            this.mScreenSetComboBox.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.mScreenSetComboBox.SeparatorHeight = 1;
            this.mScreenSetComboBox.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.mScreenSetComboBox.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.mScreenSetComboBox.SelectedIndexChanged += new System.EventHandler(this.ScreenSetComboBoxSelectedIndexChanged);
            // 
            // mScreenSetParametersLabel
            // 
            resources.ApplyResources(this.mScreenSetParametersLabel, "mScreenSetParametersLabel");
            this.mScreenSetParametersLabel.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mScreenSetParametersLabel.Name = "mScreenSetParametersLabel";
            // 
            // mAddScreenSetParameterButton
            // 
            resources.ApplyResources(this.mAddScreenSetParameterButton, "mAddScreenSetParameterButton");
            this.mAddScreenSetParameterButton.BackColor = System.Drawing.Color.FromArgb(0, 236, 233, 216);
            this.mAddScreenSetParameterButton.ControlText = "";
            this.mAddScreenSetParameterButton.DefaultScheme = true;
            this.mAddScreenSetParameterButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.mAddScreenSetParameterButton.DrawDisabledImage = true;
            this.mAddScreenSetParameterButton.Hint = "Add Screen Set Parameter";
            this.mAddScreenSetParameterButton.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_add;
            this.mAddScreenSetParameterButton.InfoSize = new System.Drawing.Point(0, 0);
            this.mAddScreenSetParameterButton.InfoText = "";
            this.mAddScreenSetParameterButton.Name = "mAddScreenSetParameterButton";
            this.mAddScreenSetParameterButton.RoundButtonForm = false;
            this.mAddScreenSetParameterButton.Scheme = global::BasicTypes.XPStyle.WinXPScheme.Default;
            this.mAddScreenSetParameterButton.TextCentered = false;
            this.mAddScreenSetParameterButton.Click += new System.EventHandler(this.AddScreenSetParameterButtonClick);
            // 
            // mRemoveScreenSetParameterButton
            // 
            resources.ApplyResources(this.mRemoveScreenSetParameterButton, "mRemoveScreenSetParameterButton");
            this.mRemoveScreenSetParameterButton.BackColor = System.Drawing.Color.FromArgb(0, 236, 233, 216);
            this.mRemoveScreenSetParameterButton.ControlText = "";
            this.mRemoveScreenSetParameterButton.DefaultScheme = true;
            this.mRemoveScreenSetParameterButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.mRemoveScreenSetParameterButton.DrawDisabledImage = true;
            this.mRemoveScreenSetParameterButton.Hint = "Remove Screen Set Parameter";
            this.mRemoveScreenSetParameterButton.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_delete;
            this.mRemoveScreenSetParameterButton.ImageDisabled = global::QUARORIO.CP.Properties.Resources.RemoveDisabled;
            this.mRemoveScreenSetParameterButton.InfoSize = new System.Drawing.Point(0, 0);
            this.mRemoveScreenSetParameterButton.InfoText = "";
            this.mRemoveScreenSetParameterButton.Name = "mRemoveScreenSetParameterButton";
            this.mRemoveScreenSetParameterButton.RoundButtonForm = false;
            this.mRemoveScreenSetParameterButton.Scheme = global::BasicTypes.XPStyle.WinXPScheme.Default;
            this.mRemoveScreenSetParameterButton.TextCentered = false;
            this.mRemoveScreenSetParameterButton.Click += new System.EventHandler(this.RemoveScreenSetParameterButtonClick);
            // 
            // mScreenSetParameterListView
            // 
            this.mScreenSetParameterListView.AlternateItemBackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            resources.ApplyResources(this.mScreenSetParameterListView, "mScreenSetParameterListView");
            this.mScreenSetParameterListView.AngleReadOnly = false;
            this.mScreenSetParameterListView.DividerColor = System.Drawing.Color.FromArgb(243, 246, 251);
            this.mScreenSetParameterListView.DividerWidth = 1;
            this.mScreenSetParameterListView.FormatReadOnly = false;
            this.mScreenSetParameterListView.HeaderColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mScreenSetParameterListView.HeaderHeight = 25;
            this.mScreenSetParameterListView.HeaderTextColor = System.Drawing.Color.Black;
            this.mScreenSetParameterListView.ItemBackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.mScreenSetParameterListView.MaxScreenSize = double.MaxValue;
            this.mScreenSetParameterListView.MinScreenSize = double.Epsilon;
            this.mScreenSetParameterListView.Name = "mScreenSetParameterListView";
            this.mScreenSetParameterListView.TabStop = false;
            this.mScreenSetParameterListView.OnFormatChanged += new QUARORIO.Controls.ScreenSetParameterItem.ScreenSetParameterHandler(this.ScreenSetParameterItemFormatChanged);
            this.mScreenSetParameterListView.OnItemDeselected += new QUARORIO.Controls.ScreenSetParameterItem.ScreenSetParameterHandler(this.ScreenSetParameterSelectionChanged);
            this.mScreenSetParameterListView.OnAngleChanged += new QUARORIO.Controls.ScreenSetParameterItem.ScreenSetParameterHandler(this.ScreenSetParameterItemAngleChanged);
            this.mScreenSetParameterListView.OnItemSelected += new QUARORIO.Controls.ScreenSetParameterItem.ScreenSetParameterHandler(this.ScreenSetParameterSelectionChanged);
            // 
            // mIgnorePostscriptScreeningFromFileCheckBox
            // 
            resources.ApplyResources(this.mIgnorePostscriptScreeningFromFileCheckBox, "mIgnorePostscriptScreeningFromFileCheckBox");
            this.mIgnorePostscriptScreeningFromFileCheckBox.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mIgnorePostscriptScreeningFromFileCheckBox.Name = "mIgnorePostscriptScreeningFromFileCheckBox";
            this.mIgnorePostscriptScreeningFromFileCheckBox.UseVisualStyleBackColor = true;
            this.mIgnorePostscriptScreeningFromFileCheckBox.CheckedChanged += new System.EventHandler(this.IgnorePostscriptScreeningFromFileCheckBoxCheckedChanged);
            // 
            // OutputRipPrinterSettingsWFCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.mIgnorePostscriptScreeningFromFileCheckBox);
            this.Controls.Add(this.mScreenSetParameterListView);
            this.Controls.Add(this.mRemoveScreenSetParameterButton);
            this.Controls.Add(this.mAddScreenSetParameterButton);
            this.Controls.Add(this.mScreenSetParametersLabel);
            this.Controls.Add(this.mScreenSetComboBox);
            this.Controls.Add(this.mScreenSetLabel);
            this.Controls.Add(this.mRipOutputComboBox);
            this.Controls.Add(this.mRipOutputLabel);
            resources.ApplyResources(this, "$this");
            this.Name = "OutputRipPrinterSettingsWFCtrl";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label mRipOutputLabel;
        private QUARORIO.Controls.QuarorioSeparatorComboBox mRipOutputComboBox;
        private System.Windows.Forms.Label mScreenSetLabel;
        private QUARORIO.Controls.QuarorioSeparatorComboBox mScreenSetComboBox;
        private System.Windows.Forms.Label mScreenSetParametersLabel;
        private QUARORIO.Controls.ButtonXP mAddScreenSetParameterButton;
        private QUARORIO.Controls.ButtonXP mRemoveScreenSetParameterButton;
        private QUARORIO.Controls.QuarorioScreenSetListView mScreenSetParameterListView;
        private System.Windows.Forms.CheckBox mIgnorePostscriptScreeningFromFileCheckBox;
    }
}
