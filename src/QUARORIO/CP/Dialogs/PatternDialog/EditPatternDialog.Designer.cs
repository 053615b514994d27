namespace QUARORIO.CP.Dialogs.PatternDialog
{
    partial class EditPatternDialog
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel mBottomPanel;
        private System.Windows.Forms.Button mOkButton;
        private System.Windows.Forms.Button mCancelButton;
        private System.Windows.Forms.Panel mCentrePanel;
        private QUARORIO.Controls.QUARORIOTabPage2 mBluePanel;
        private System.Windows.Forms.Panel mInnerPanel;
        private System.Windows.Forms.Label mNameLabel;
        private System.Windows.Forms.TextBox mNameTestBox;
        private System.Windows.Forms.Label mPatternLabel;
        private QUARORIO.Controls.QuarorioSeparatorComboBox mPatternSeparatorComboBox;
        private System.Windows.Forms.Label mTestAreaLabel;
        private System.Windows.Forms.RadioButton mRemoveButton;
        private System.Windows.Forms.RadioButton mSelectFilesButton;
        private System.Windows.Forms.Panel mTestPanel;
        private System.Windows.Forms.ToolTip mToolTips;
        private System.Windows.Forms.TreeView mTestResultsTreeView;
        private System.Windows.Forms.ImageList mTestTreeViewImageList;
        private QUARORIO.CP.Dialogs.Common.PatternMenuButton _patternMenuButton;
        private System.Windows.Forms.Panel _infoPanel;
        private System.Windows.Forms.Label _lblInfo;
        private ErrorVisualizer mErrorVisualizer;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditPatternDialog));
            this.mBottomPanel = new System.Windows.Forms.Panel();
            this.mErrorVisualizer = new ErrorVisualizer();
            this.mOkButton = new System.Windows.Forms.Button();
            this.mCancelButton = new System.Windows.Forms.Button();
            this.mCentrePanel = new System.Windows.Forms.Panel();
            this.mBluePanel = new QUARORIO.Controls.QUARORIOTabPage2();
            this.mInnerPanel = new System.Windows.Forms.Panel();
            this._infoPanel = new System.Windows.Forms.Panel();
            this._lblInfo = new System.Windows.Forms.Label();
            this._patternMenuButton = new QUARORIO.CP.Dialogs.Common.PatternMenuButton();
            this.mTestPanel = new System.Windows.Forms.Panel();
            this.mTestResultsTreeView = new System.Windows.Forms.TreeView();
            this.mTestTreeViewImageList = new System.Windows.Forms.ImageList(this.components);
            this.mRemoveButton = new System.Windows.Forms.RadioButton();
            this.mSelectFilesButton = new System.Windows.Forms.RadioButton();
            this.mTestAreaLabel = new System.Windows.Forms.Label();
            this.mPatternSeparatorComboBox = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.mPatternLabel = new System.Windows.Forms.Label();
            this.mNameTestBox = new System.Windows.Forms.TextBox();
            this.mNameLabel = new System.Windows.Forms.Label();
            this.mToolTips = new System.Windows.Forms.ToolTip(this.components);
            this.mBottomPanel.SuspendLayout();
            this.mCentrePanel.SuspendLayout();
            this.mBluePanel.SuspendLayout();
            this.mInnerPanel.SuspendLayout();
            this._infoPanel.SuspendLayout();
            this.mTestPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mBottomPanel
            // 
            this.mBottomPanel.BackColor = System.Drawing.Color.White;
            this.mBottomPanel.Controls.Add(this.mErrorVisualizer);
            this.mBottomPanel.Controls.Add(this.mOkButton);
            this.mBottomPanel.Controls.Add(this.mCancelButton);
            resources.ApplyResources(this.mBottomPanel, "mBottomPanel");
            this.mBottomPanel.Name = "mBottomPanel";
            // 
            // mErrorVisualizer
            // 
            resources.ApplyResources(this.mErrorVisualizer, "mErrorVisualizer");
            this.mErrorVisualizer.BackColor = System.Drawing.Color.Transparent;
            this.mErrorVisualizer.MessageLabelAutoEllipsis = false;
            this.mErrorVisualizer.MessageStartString = "Message {0}/{1}";
            this.mErrorVisualizer.Name = "mErrorVisualizer";
            this.mErrorVisualizer.ProductColor = System.Drawing.Color.FromArgb(181, 203, 224);
            // 
            // mOkButton
            // 
            resources.ApplyResources(this.mOkButton, "mOkButton");
            this.mOkButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.Right_Enabled;
            this.mOkButton.Name = "mOkButton";
            this.mOkButton.UseVisualStyleBackColor = true;
            this.mOkButton.Click += new System.EventHandler(this.OkButtonClick);
            // 
            // mCancelButton
            // 
            resources.ApplyResources(this.mCancelButton, "mCancelButton");
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.False_Enabled;
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.UseVisualStyleBackColor = true;
            this.mCancelButton.Click += new System.EventHandler(this.CancelButtonClick);
            // 
            // mCentrePanel
            // 
            this.mCentrePanel.Controls.Add(this.mBluePanel);
            resources.ApplyResources(this.mCentrePanel, "mCentrePanel");
            this.mCentrePanel.Name = "mCentrePanel";
            // 
            // mBluePanel
            // 
            resources.ApplyResources(this.mBluePanel, "mBluePanel");
            this.mBluePanel.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.mBluePanel.Controls.Add(this.mInnerPanel);
            this.mBluePanel.FrameColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mBluePanel.FrameMargin = 5;
            this.mBluePanel.FuncPanel = null;
            this.mBluePanel.Name = "mBluePanel";
            this.mBluePanel.PageMargin = 5;
            // 
            // mInnerPanel
            // 
            resources.ApplyResources(this.mInnerPanel, "mInnerPanel");
            this.mInnerPanel.BackColor = System.Drawing.Color.White;
            this.mInnerPanel.Controls.Add(this._infoPanel);
            this.mInnerPanel.Controls.Add(this._patternMenuButton);
            this.mInnerPanel.Controls.Add(this.mTestPanel);
            this.mInnerPanel.Controls.Add(this.mRemoveButton);
            this.mInnerPanel.Controls.Add(this.mSelectFilesButton);
            this.mInnerPanel.Controls.Add(this.mTestAreaLabel);
            this.mInnerPanel.Controls.Add(this.mPatternSeparatorComboBox);
            this.mInnerPanel.Controls.Add(this.mPatternLabel);
            this.mInnerPanel.Controls.Add(this.mNameTestBox);
            this.mInnerPanel.Controls.Add(this.mNameLabel);
            this.mInnerPanel.Name = "mInnerPanel";
            // 
            // _infoPanel
            // 
            resources.ApplyResources(this._infoPanel, "_infoPanel");
            this._infoPanel.BackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this._infoPanel.Controls.Add(this._lblInfo);
            this._infoPanel.Name = "_infoPanel";
            // 
            // _lblInfo
            // 
            resources.ApplyResources(this._lblInfo, "_lblInfo");
            this._lblInfo.Name = "_lblInfo";
            // 
            // _patternMenuButton
            // 
            resources.ApplyResources(this._patternMenuButton, "_patternMenuButton");
            this._patternMenuButton.BackColor = System.Drawing.Color.Transparent;
            this._patternMenuButton.Name = "_patternMenuButton";
            // 
            // mTestPanel
            // 
            resources.ApplyResources(this.mTestPanel, "mTestPanel");
            this.mTestPanel.BackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mTestPanel.Controls.Add(this.mTestResultsTreeView);
            this.mTestPanel.Name = "mTestPanel";
            // 
            // mTestResultsTreeView
            // 
            this.mTestResultsTreeView.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.mTestResultsTreeView, "mTestResultsTreeView");
            this.mTestResultsTreeView.ImageList = this.mTestTreeViewImageList;
            this.mTestResultsTreeView.Name = "mTestResultsTreeView";
            this.mTestResultsTreeView.TabStop = false;
            this.mTestResultsTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.mTestResultsTreeView_AfterSelect);
            // 
            // mTestTreeViewImageList
            // 
            this.mTestTreeViewImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("mTestTreeViewImageList.ImageStream")));
            this.mTestTreeViewImageList.TransparentColor = System.Drawing.Color.White;
            this.mTestTreeViewImageList.Images.SetKeyName(0, "PatternIconEmpty.ico");
            this.mTestTreeViewImageList.Images.SetKeyName(1, "PatternIconReady.ico");
            this.mTestTreeViewImageList.Images.SetKeyName(2, "PatternIconError.ico");
            // 
            // mRemoveButton
            // 
            resources.ApplyResources(this.mRemoveButton, "mRemoveButton");
            this.mRemoveButton.AutoCheck = false;
            this.mRemoveButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources._0296_Bild_Entfernen;
            this.mRemoveButton.Name = "mRemoveButton";
            this.mRemoveButton.TabStop = true;
            this.mToolTips.SetToolTip(this.mRemoveButton, resources.GetString("mRemoveButton.ToolTip"));
            this.mRemoveButton.UseVisualStyleBackColor = true;
            this.mRemoveButton.Click += new System.EventHandler(this.RemoveButtonClick);
            // 
            // mSelectFilesButton
            // 
            resources.ApplyResources(this.mSelectFilesButton, "mSelectFilesButton");
            this.mSelectFilesButton.AutoCheck = false;
            this.mSelectFilesButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources._0320_070612_add;
            this.mSelectFilesButton.Name = "mSelectFilesButton";
            this.mSelectFilesButton.TabStop = true;
            this.mToolTips.SetToolTip(this.mSelectFilesButton, resources.GetString("mSelectFilesButton.ToolTip"));
            this.mSelectFilesButton.UseVisualStyleBackColor = true;
            this.mSelectFilesButton.Click += new System.EventHandler(this.SelectFilesButtonClick);
            // 
            // mTestAreaLabel
            // 
            resources.ApplyResources(this.mTestAreaLabel, "mTestAreaLabel");
            this.mTestAreaLabel.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mTestAreaLabel.Name = "mTestAreaLabel";
            // 
            // mPatternSeparatorComboBox
            // 
            resources.ApplyResources(this.mPatternSeparatorComboBox, "mPatternSeparatorComboBox");
            this.mPatternSeparatorComboBox.AutoAdjustItemHeight = false;
            this.mPatternSeparatorComboBox.AutoSizeDropDownWidth = true;
            this.mPatternSeparatorComboBox.BackColor = System.Drawing.Color.White;
            this.mPatternSeparatorComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.mPatternSeparatorComboBox.ForeColor = System.Drawing.Color.Black;
            this.mPatternSeparatorComboBox.FormattingEnabled = true;
            this.mPatternSeparatorComboBox.Name = "mPatternSeparatorComboBox";
            this.mPatternSeparatorComboBox.ParentDatagridViewRowIndex = 0;
            this.mPatternSeparatorComboBox.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.mPatternSeparatorComboBox.SeparatorHeight = 1;
            this.mPatternSeparatorComboBox.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.mPatternSeparatorComboBox.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.mPatternSeparatorComboBox.ShowToolTip = true;
            this.mPatternSeparatorComboBox.UseBackColorForDisabledState = false;
            this.mPatternSeparatorComboBox.TextChanged += new System.EventHandler(this.mPatternSeparatorComboBox_TextChanged);
            // 
            // mPatternLabel
            // 
            resources.ApplyResources(this.mPatternLabel, "mPatternLabel");
            this.mPatternLabel.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mPatternLabel.Name = "mPatternLabel";
            // 
            // mNameTestBox
            // 
            resources.ApplyResources(this.mNameTestBox, "mNameTestBox");
            this.mNameTestBox.Name = "mNameTestBox";
            this.mNameTestBox.TextChanged += new System.EventHandler(this.NameTestBoxTextChanged);
            // 
            // mNameLabel
            // 
            resources.ApplyResources(this.mNameLabel, "mNameLabel");
            this.mNameLabel.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mNameLabel.Name = "mNameLabel";
            // 
            // mToolTips
            // 
            this.mToolTips.AutoPopDelay = 0;
            this.mToolTips.InitialDelay = 500;
            this.mToolTips.ReshowDelay = 0;
            this.mToolTips.ShowAlways = true;
            // 
            // EditPatternDialog
            // 
            this.AcceptButton = this.mOkButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.mCancelButton;
            this.Controls.Add(this.mCentrePanel);
            this.Controls.Add(this.mBottomPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditPatternDialog";
            this.ShowInTaskbar = false;
            this.mBottomPanel.ResumeLayout(false);
            this.mCentrePanel.ResumeLayout(false);
            this.mBluePanel.ResumeLayout(false);
            this.mInnerPanel.ResumeLayout(false);
            this.mInnerPanel.PerformLayout();
            this._infoPanel.ResumeLayout(false);
            this.mTestPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
