namespace QUARORIO.CP.ExportImportGUI.MediaSize
{
    partial class QuarorioMediaSizeImportViewDialog
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioMediaSizeImportViewDialog));
            this._buttonOK = new System.Windows.Forms.Button();
            this._tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this._editPaperSizeCtrlExisting = new QUARORIO.CP.SystemSettings.EditPaperSizeCtrl();
            this._labelImportedData = new System.Windows.Forms.Label();
            this._labelExistingData = new System.Windows.Forms.Label();
            this._editPaperSizeCtrlImported = new QUARORIO.CP.SystemSettings.EditPaperSizeCtrl();
            this._tableLayoutPanelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // _buttonOK
            // 
            resources.ApplyResources(this._buttonOK, "_buttonOK");
            this._buttonOK.Image = global::QUARORIO.CP.Properties.Resources.Right_Enabled;
            this._buttonOK.Name = "_buttonOK";
            this._buttonOK.UseVisualStyleBackColor = true;
            this._buttonOK.Click += new System.EventHandler(this._buttonOK_Click);
            // 
            // _tableLayoutPanelMain
            // 
            resources.ApplyResources(this._tableLayoutPanelMain, "_tableLayoutPanelMain");
            this._tableLayoutPanelMain.Controls.Add(this._editPaperSizeCtrlExisting, 0, 1);
            this._tableLayoutPanelMain.Controls.Add(this._labelImportedData, 1, 0);
            this._tableLayoutPanelMain.Controls.Add(this._labelExistingData, 0, 0);
            this._tableLayoutPanelMain.Controls.Add(this._editPaperSizeCtrlImported, 1, 1);
            this._tableLayoutPanelMain.Name = "_tableLayoutPanelMain";
            // 
            // _editPaperSizeCtrlExisting
            // 
            this._editPaperSizeCtrlExisting.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._editPaperSizeCtrlExisting, "_editPaperSizeCtrlExisting");
            this._editPaperSizeCtrlExisting.Name = "_editPaperSizeCtrlExisting";
            this._editPaperSizeCtrlExisting.ReadOnly = true;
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
            // _editPaperSizeCtrlImported
            // 
            this._editPaperSizeCtrlImported.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._editPaperSizeCtrlImported, "_editPaperSizeCtrlImported");
            this._editPaperSizeCtrlImported.Name = "_editPaperSizeCtrlImported";
            this._editPaperSizeCtrlImported.ReadOnly = true;
            // 
            // QuarorioMediaSizeImportViewDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this._tableLayoutPanelMain);
            this.Controls.Add(this._buttonOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QuarorioMediaSizeImportViewDialog";
            this.Load += new System.EventHandler(this.QuarorioMediaSizeImportViewDialog_Load);
            this._tableLayoutPanelMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button _buttonOK;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanelMain;
        private System.Windows.Forms.Label _labelExistingData;
        private System.Windows.Forms.Label _labelImportedData;
        private QUARORIO.CP.SystemSettings.EditPaperSizeCtrl _editPaperSizeCtrlImported;
        private QUARORIO.CP.SystemSettings.EditPaperSizeCtrl _editPaperSizeCtrlExisting;
    }
}
