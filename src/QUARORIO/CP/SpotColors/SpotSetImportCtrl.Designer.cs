namespace QUARORIO.CP.SpotColors;

partial class SpotSetImportCtrl
{
	private string _customGradation = string.Empty;

	private string _customGradationUI = string.Empty;

	private string _customGradationForEntity = string.Empty;

	/// <summary> 
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components = null;

	/// <summary> 
	/// Clean up any resources being used.
	/// </summary>
	/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region Component Designer generated code

	/// <summary> 
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpotSetImportCtrl));
		this.lblImport = new System.Windows.Forms.Label();
		this.pnlSetSpotColor = new System.Windows.Forms.Panel();
		this.gbSetSpotColor = new System.Windows.Forms.GroupBox();
		this._useCustomGradationCheckBox = new System.Windows.Forms.CheckBox();
		this.labelSetSpotColor = new System.Windows.Forms.Label();
		this._customGradationOpenFileBox = new QUARORIO.Controls.OpenFileBox();
		this._ofbInputFile = new QUARORIO.Controls.OpenFileBox();
		this.pnlSetSpotColor.SuspendLayout();
		this.SuspendLayout();
		// 
		// lblImport
		// 
		resources.ApplyResources(this.lblImport, "lblImport");
		this.lblImport.Name = "lblImport";
		// 
		// pnlSetSpotColor
		// 
		resources.ApplyResources(this.pnlSetSpotColor, "pnlSetSpotColor");
		this.pnlSetSpotColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.pnlSetSpotColor.Controls.Add(this.gbSetSpotColor);
		this.pnlSetSpotColor.Name = "pnlSetSpotColor";
		// 
		// gbSetSpotColor
		// 
		resources.ApplyResources(this.gbSetSpotColor, "gbSetSpotColor");
		this.gbSetSpotColor.BackColor = System.Drawing.Color.White;
		this.gbSetSpotColor.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.gbSetSpotColor.Name = "gbSetSpotColor";
		this.gbSetSpotColor.TabStop = false;
		// 
		// _useCustomGradationCheckBox
		// 
		resources.ApplyResources(this._useCustomGradationCheckBox, "_useCustomGradationCheckBox");
		this._useCustomGradationCheckBox.Name = "_useCustomGradationCheckBox";
		this._useCustomGradationCheckBox.UseVisualStyleBackColor = true;
		this._useCustomGradationCheckBox.CheckedChanged += new System.EventHandler(this._useCustomGradationCheckBox_CheckedChanged);
		// 
		// labelSetSpotColor
		// 
		resources.ApplyResources(this.labelSetSpotColor, "labelSetSpotColor");
		this.labelSetSpotColor.Name = "labelSetSpotColor";
		// 
		// _customGradationOpenFileBox
		// 
		resources.ApplyResources(this._customGradationOpenFileBox, "_customGradationOpenFileBox");
		this._customGradationOpenFileBox.DefaultPathForOpenFileDlg = "";
		this._customGradationOpenFileBox.dialogDir = "";
		this._customGradationOpenFileBox.dialogFilename = "";
		this._customGradationOpenFileBox.dialogFilter = "Gradation (*.sfg)|*.sfg";
		this._customGradationOpenFileBox.dialogTitle = "";
		this._customGradationOpenFileBox.EnableTextBox = true;
		this._customGradationOpenFileBox.ExtraValidator = null;
		this._customGradationOpenFileBox.fileName = "";
		this._customGradationOpenFileBox.FireOnlyIfExist = false;
		this._customGradationOpenFileBox.FullPathToolTip = false;
		this._customGradationOpenFileBox.Multiselect = false;
		this._customGradationOpenFileBox.Name = "_customGradationOpenFileBox";
		this._customGradationOpenFileBox.onlyDialog = false;
		this._customGradationOpenFileBox.validateName = true;
		this._customGradationOpenFileBox.FileNameChanged += new QUARORIO.Controls.OpenFileBox.FileNameChangedEvent(this._customGradationOpenFileBox_FileNameChanged);
		// 
		// _ofbInputFile
		// 
		resources.ApplyResources(this._ofbInputFile, "_ofbInputFile");
		this._ofbInputFile.DefaultPathForOpenFileDlg = "";
		this._ofbInputFile.dialogDir = "";
		this._ofbInputFile.dialogFilename = "";
		this._ofbInputFile.dialogFilter = "db3 (*.db3)|*.db3|All files (*.*)|*.*";
		this._ofbInputFile.dialogTitle = "";
		this._ofbInputFile.EnableTextBox = true;
		this._ofbInputFile.ExtraValidator = null;
		this._ofbInputFile.fileName = "C:\\Users\\Public\\QUARORIO\\CP-5.5.1_\\SpotColors\\Epson\\x890\\GMGsemimatte250\\Epson_x890_720dpi8c_QUARORIO" +
    "semimatte250_Pantone-Solid-coated_V2.db3";
		this._ofbInputFile.FireOnlyIfExist = false;
		this._ofbInputFile.FullPathToolTip = false;
		this._ofbInputFile.Multiselect = false;
		this._ofbInputFile.Name = "_ofbInputFile";
		this._ofbInputFile.onlyDialog = false;
		this._ofbInputFile.RegistryEntry = "SpotColorImportPath";
		this._ofbInputFile.RegistryPath = "QUARORIO\\ColorProof05\\SpotColor";
		this._ofbInputFile.validateName = true;
		this._ofbInputFile.FileNameChanged += new QUARORIO.Controls.OpenFileBox.FileNameChangedEvent(this.OnChangeInputPath);
		// 
		// SpotSetImportCtrl
		// 
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
		this.BackColor = System.Drawing.Color.Transparent;
		this.Controls.Add(this._useCustomGradationCheckBox);
		this.Controls.Add(this._customGradationOpenFileBox);
		this.Controls.Add(this.labelSetSpotColor);
		this.Controls.Add(this.lblImport);
		this.Controls.Add(this._ofbInputFile);
		this.Controls.Add(this.pnlSetSpotColor);
		this.Name = "SpotSetImportCtrl";
		resources.ApplyResources(this, "$this");
		this.pnlSetSpotColor.ResumeLayout(false);
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	#endregion

	private QUARORIO.Controls.OpenFileBox _ofbInputFile;
	private System.Windows.Forms.Label lblImport;
	private System.Windows.Forms.Panel pnlSetSpotColor;
	private System.Windows.Forms.GroupBox gbSetSpotColor;
	private System.Windows.Forms.Label labelSetSpotColor;
	private System.Windows.Forms.CheckBox _useCustomGradationCheckBox;
	private QUARORIO.Controls.OpenFileBox _customGradationOpenFileBox;
}
