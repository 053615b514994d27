namespace QUARORIO.CP.ExportImportGUI.Media
{
    partial class QuarorioMediaImportViewDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioMediaImportViewDialog));
            this._tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this._labelImportedData = new System.Windows.Forms.Label();
            this._labelExistingData = new System.Windows.Forms.Label();
            this._paperPropertiesCtrlImported = new QuarorioMediaImportViewControl();
            this._paperPropertiesCtrlExisting = new QuarorioMediaImportViewControl();
            this._buttonOK = new System.Windows.Forms.Button();
            this._tableLayoutPanelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanelMain
            // 
            resources.ApplyResources(this._tableLayoutPanelMain, "_tableLayoutPanelMain");
            this._tableLayoutPanelMain.Controls.Add(this._labelImportedData, 1, 0);
            this._tableLayoutPanelMain.Controls.Add(this._labelExistingData, 0, 0);
            this._tableLayoutPanelMain.Controls.Add(this._paperPropertiesCtrlImported, 1, 1);
            this._tableLayoutPanelMain.Controls.Add(this._paperPropertiesCtrlExisting, 0, 1);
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
            // _paperPropertiesCtrlImported
            // 
            this._paperPropertiesCtrlImported.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._paperPropertiesCtrlImported, "_paperPropertiesCtrlImported");
            this._paperPropertiesCtrlImported.Name = "_paperPropertiesCtrlImported";
            // 
            // _paperPropertiesCtrlExisting
            // 
            this._paperPropertiesCtrlExisting.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._paperPropertiesCtrlExisting, "_paperPropertiesCtrlExisting");
            this._paperPropertiesCtrlExisting.Name = "_paperPropertiesCtrlExisting";
            // 
            // _buttonOK
            // 
            resources.ApplyResources(this._buttonOK, "_buttonOK");
            this._buttonOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._buttonOK.Image = global::QUARORIO.CP.Properties.Resources.Right_Enabled;
            this._buttonOK.Name = "_buttonOK";
            this._buttonOK.UseVisualStyleBackColor = true;
            this._buttonOK.Click += new System.EventHandler(this._buttonOK_Click);
            // 
            // QuarorioMediaImportViewDialog
            // 
            this.AcceptButton = this._buttonOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this._buttonOK;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this._buttonOK);
            this.Controls.Add(this._tableLayoutPanelMain);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QuarorioMediaImportViewDialog";
            this.Load += new System.EventHandler(this.QuarorioMediaImportViewDialog_Load);
            this._tableLayoutPanelMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanelMain;
        private System.Windows.Forms.Button _buttonOK;
        private System.Windows.Forms.Label _labelExistingData;
        private System.Windows.Forms.Label _labelImportedData;
        private QuarorioMediaImportViewControl _paperPropertiesCtrlImported;
        private QuarorioMediaImportViewControl _paperPropertiesCtrlExisting;
    }
}
