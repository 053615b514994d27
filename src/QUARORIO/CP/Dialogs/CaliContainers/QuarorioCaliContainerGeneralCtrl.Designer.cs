namespace QUARORIO.CP.Dialogs.CaliContainers
{
    partial class QuarorioCaliContainerGeneralCtrl
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioCaliContainerGeneralCtrl));
            this._tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this._labelImportedData = new System.Windows.Forms.Label();
            this._labelExistingData = new System.Windows.Forms.Label();
            this._labelImportedComment = new System.Windows.Forms.Label();
            this._richTextBoxImportedComment = new System.Windows.Forms.TextBox();
            this._openFileImportedPrinterIccProfile = new QUARORIO.Controls.OpenFileBox();
            this._labelImportedPrinterIccProfile = new System.Windows.Forms.Label();
            this._textBoxImportedVersion = new System.Windows.Forms.TextBox();
            this._labelImportedVersion = new System.Windows.Forms.Label();
            this._textBoxImportedName = new System.Windows.Forms.TextBox();
            this._labelImportedName = new System.Windows.Forms.Label();
            this._richTextBoxComment = new System.Windows.Forms.TextBox();
            this._labelComment = new System.Windows.Forms.Label();
            this._openFilePrinterIccProfile = new QUARORIO.Controls.OpenFileBox();
            this._labelPrinterIccProfile = new System.Windows.Forms.Label();
            this._textBoxVersion = new System.Windows.Forms.TextBox();
            this._labelName = new System.Windows.Forms.Label();
            this._textBoxName = new System.Windows.Forms.TextBox();
            this._labelVersion = new System.Windows.Forms.Label();
            this.quarorioTabControl = new QUARORIO.Controls.QuarorioTabControl();
            this._tableLayoutPanelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanelMain
            // 
            resources.ApplyResources(this._tableLayoutPanelMain, "_tableLayoutPanelMain");
            this._tableLayoutPanelMain.Controls.Add(this._labelImportedData, 2, 0);
            this._tableLayoutPanelMain.Controls.Add(this._labelExistingData, 0, 0);
            this._tableLayoutPanelMain.Controls.Add(this._labelImportedComment, 2, 7);
            this._tableLayoutPanelMain.Controls.Add(this._richTextBoxImportedComment, 2, 8);
            this._tableLayoutPanelMain.Controls.Add(this._openFileImportedPrinterIccProfile, 2, 6);
            this._tableLayoutPanelMain.Controls.Add(this._labelImportedPrinterIccProfile, 2, 5);
            this._tableLayoutPanelMain.Controls.Add(this._textBoxImportedVersion, 2, 4);
            this._tableLayoutPanelMain.Controls.Add(this._labelImportedVersion, 2, 3);
            this._tableLayoutPanelMain.Controls.Add(this._textBoxImportedName, 2, 2);
            this._tableLayoutPanelMain.Controls.Add(this._labelImportedName, 2, 1);
            this._tableLayoutPanelMain.Controls.Add(this._richTextBoxComment, 0, 8);
            this._tableLayoutPanelMain.Controls.Add(this._labelComment, 0, 7);
            this._tableLayoutPanelMain.Controls.Add(this._openFilePrinterIccProfile, 0, 6);
            this._tableLayoutPanelMain.Controls.Add(this._labelPrinterIccProfile, 0, 5);
            this._tableLayoutPanelMain.Controls.Add(this._textBoxVersion, 0, 4);
            this._tableLayoutPanelMain.Controls.Add(this._labelName, 0, 1);
            this._tableLayoutPanelMain.Controls.Add(this._textBoxName, 0, 2);
            this._tableLayoutPanelMain.Controls.Add(this._labelVersion, 0, 3);
            this._tableLayoutPanelMain.Name = "_tableLayoutPanelMain";
            // 
            // _labelImportedData
            // 
            resources.ApplyResources(this._labelImportedData, "_labelImportedData");
            this._labelImportedData.Name = "_labelImportedData";
            // 
            // _labelExistingData
            // 
            resources.ApplyResources(this._labelExistingData, "_labelExistingData");
            this._labelExistingData.Name = "_labelExistingData";
            // 
            // _labelImportedComment
            // 
            resources.ApplyResources(this._labelImportedComment, "_labelImportedComment");
            this._labelImportedComment.Name = "_labelImportedComment";
            // 
            // _richTextBoxImportedComment
            // 
            resources.ApplyResources(this._richTextBoxImportedComment, "_richTextBoxImportedComment");
            this._richTextBoxImportedComment.Name = "_richTextBoxImportedComment";
            // 
            // _openFileImportedPrinterIccProfile
            // 
            this._openFileImportedPrinterIccProfile.DefaultPathForOpenFileDlg = "";
            this._openFileImportedPrinterIccProfile.dialogDir = "";
            this._openFileImportedPrinterIccProfile.dialogFilename = "";
            this._openFileImportedPrinterIccProfile.dialogFilter = "";
            this._openFileImportedPrinterIccProfile.dialogTitle = "";
            resources.ApplyResources(this._openFileImportedPrinterIccProfile, "_openFileImportedPrinterIccProfile");
            this._openFileImportedPrinterIccProfile.EnableTextBox = true;
            this._openFileImportedPrinterIccProfile.ExtraValidator = null;
            this._openFileImportedPrinterIccProfile.fileName = "";
            this._openFileImportedPrinterIccProfile.FireOnlyIfExist = false;
            this._openFileImportedPrinterIccProfile.FullPathToolTip = false;
            this._openFileImportedPrinterIccProfile.Multiselect = false;
            this._openFileImportedPrinterIccProfile.Name = "_openFileImportedPrinterIccProfile";
            this._openFileImportedPrinterIccProfile.onlyDialog = false;
            this._openFileImportedPrinterIccProfile.validateName = true;
            // 
            // _labelImportedPrinterIccProfile
            // 
            resources.ApplyResources(this._labelImportedPrinterIccProfile, "_labelImportedPrinterIccProfile");
            this._labelImportedPrinterIccProfile.Name = "_labelImportedPrinterIccProfile";
            // 
            // _textBoxImportedVersion
            // 
            resources.ApplyResources(this._textBoxImportedVersion, "_textBoxImportedVersion");
            this._textBoxImportedVersion.Name = "_textBoxImportedVersion";
            // 
            // _labelImportedVersion
            // 
            resources.ApplyResources(this._labelImportedVersion, "_labelImportedVersion");
            this._labelImportedVersion.Name = "_labelImportedVersion";
            // 
            // _textBoxImportedName
            // 
            resources.ApplyResources(this._textBoxImportedName, "_textBoxImportedName");
            this._textBoxImportedName.Name = "_textBoxImportedName";
            // 
            // _labelImportedName
            // 
            resources.ApplyResources(this._labelImportedName, "_labelImportedName");
            this._labelImportedName.Name = "_labelImportedName";
            // 
            // _richTextBoxComment
            // 
            resources.ApplyResources(this._richTextBoxComment, "_richTextBoxComment");
            this._richTextBoxComment.Name = "_richTextBoxComment";
            this._richTextBoxComment.TextChanged += new System.EventHandler(this.tbComment_TextChanged);
            // 
            // _labelComment
            // 
            resources.ApplyResources(this._labelComment, "_labelComment");
            this._labelComment.Name = "_labelComment";
            // 
            // _openFilePrinterIccProfile
            // 
            this._openFilePrinterIccProfile.DefaultPathForOpenFileDlg = "";
            this._openFilePrinterIccProfile.dialogDir = "";
            this._openFilePrinterIccProfile.dialogFilename = "";
            this._openFilePrinterIccProfile.dialogFilter = "";
            this._openFilePrinterIccProfile.dialogTitle = "";
            resources.ApplyResources(this._openFilePrinterIccProfile, "_openFilePrinterIccProfile");
            this._openFilePrinterIccProfile.EnableTextBox = true;
            this._openFilePrinterIccProfile.ExtraValidator = null;
            this._openFilePrinterIccProfile.fileName = "";
            this._openFilePrinterIccProfile.FireOnlyIfExist = false;
            this._openFilePrinterIccProfile.FullPathToolTip = false;
            this._openFilePrinterIccProfile.Multiselect = false;
            this._openFilePrinterIccProfile.Name = "_openFilePrinterIccProfile";
            this._openFilePrinterIccProfile.onlyDialog = false;
            this._openFilePrinterIccProfile.validateName = true;
            this._openFilePrinterIccProfile.FileNameChanged += new QUARORIO.Controls.OpenFileBox.FileNameChangedEvent(this.tbPrinterIccProfile_FileNameChanged);
            // 
            // _labelPrinterIccProfile
            // 
            resources.ApplyResources(this._labelPrinterIccProfile, "_labelPrinterIccProfile");
            this._labelPrinterIccProfile.Name = "_labelPrinterIccProfile";
            // 
            // _textBoxVersion
            // 
            resources.ApplyResources(this._textBoxVersion, "_textBoxVersion");
            this._textBoxVersion.Name = "_textBoxVersion";
            this._textBoxVersion.TextChanged += new System.EventHandler(this.tbVersion_TextChanged);
            // 
            // _labelName
            // 
            resources.ApplyResources(this._labelName, "_labelName");
            this._labelName.Name = "_labelName";
            // 
            // _textBoxName
            // 
            resources.ApplyResources(this._textBoxName, "_textBoxName");
            this._textBoxName.Name = "_textBoxName";
            this._textBoxName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
            // 
            // _labelVersion
            // 
            resources.ApplyResources(this._labelVersion, "_labelVersion");
            this._labelVersion.Name = "_labelVersion";
            // 
            // quarorioTabControl
            // 
            resources.ApplyResources(this.quarorioTabControl, "quarorioTabControl");
            this.quarorioTabControl.BackColor = System.Drawing.Color.Transparent;
            this.quarorioTabControl.BorderColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.quarorioTabControl.BorderDisabledColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this.quarorioTabControl.HeaderColor = System.Drawing.Color.FromArgb(206, 225, 242);
            this.quarorioTabControl.HeaderDisabledColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.quarorioTabControl.HeaderDisabledTextColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this.quarorioTabControl.HeaderHoverColor = System.Drawing.Color.FromArgb(237, 244, 251);
            this.quarorioTabControl.HeaderItemHeight = 34;
            this.quarorioTabControl.HeaderSelectedColor = System.Drawing.Color.White;
            this.quarorioTabControl.HeaderSelectedTextColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.quarorioTabControl.HeaderTextColor = System.Drawing.Color.FromArgb(96, 144, 192);
            this.quarorioTabControl.Name = "quarorioTabControl";
            this.quarorioTabControl.TabStop = false;
            // 
            // QuarorioCaliContainerGeneralCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._tableLayoutPanelMain);
            this.Controls.Add(this.quarorioTabControl);
            this.Name = "QuarorioCaliContainerGeneralCtrl";
            resources.ApplyResources(this, "$this");
            this._tableLayoutPanelMain.ResumeLayout(false);
            this._tableLayoutPanelMain.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private QUARORIO.Controls.QuarorioTabControl quarorioTabControl;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanelMain;
        private System.Windows.Forms.Label _labelName;
        private System.Windows.Forms.TextBox _textBoxName;
        private System.Windows.Forms.Label _labelVersion;
        private System.Windows.Forms.TextBox _textBoxVersion;
        private System.Windows.Forms.Label _labelPrinterIccProfile;
        private System.Windows.Forms.Label _labelComment;
        private QUARORIO.Controls.OpenFileBox _openFilePrinterIccProfile;
        private System.Windows.Forms.TextBox _richTextBoxComment;
        private System.Windows.Forms.Label _labelImportedComment;
        private System.Windows.Forms.TextBox _richTextBoxImportedComment;
        private QUARORIO.Controls.OpenFileBox _openFileImportedPrinterIccProfile;
        private System.Windows.Forms.Label _labelImportedPrinterIccProfile;
        private System.Windows.Forms.TextBox _textBoxImportedVersion;
        private System.Windows.Forms.Label _labelImportedVersion;
        private System.Windows.Forms.TextBox _textBoxImportedName;
        private System.Windows.Forms.Label _labelImportedName;
        private System.Windows.Forms.Label _labelExistingData;
        private System.Windows.Forms.Label _labelImportedData;
    }
}
