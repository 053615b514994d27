namespace QUARORIO.CP.Strip.StripTD
{
    partial class StripsDialogTD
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StripsDialogTD));
            this.panelCenter = new System.Windows.Forms.Panel();
            this.panelBorder = new System.Windows.Forms.Panel();
            this.panelMain = new System.Windows.Forms.Panel();
            this.panelChartData = new System.Windows.Forms.Panel();
            this.openDirBoxTPLDestination = new QUARORIO.Controls.OpenDirBox();
            this.label1 = new System.Windows.Forms.Label();
            this.radioButtonManufacturer = new System.Windows.Forms.RadioButton();
            this.comboBoxManufacturers = new System.Windows.Forms.ComboBox();
            this.radioButtonNewManufacturer = new System.Windows.Forms.RadioButton();
            this.textBoxManufacturer = new System.Windows.Forms.TextBox();
            this.labelTplFileDestination = new System.Windows.Forms.Label();
            this.labelChartDataEntryName = new System.Windows.Forms.Label();
            this.textBoxChardDataEntryName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.labelDevice = new System.Windows.Forms.Label();
            this.comboBoxType = new System.Windows.Forms.ComboBox();
            this.comboBoxDevice = new System.Windows.Forms.ComboBox();
            this.labelImportFolder = new System.Windows.Forms.Label();
            this.openDirBoxImportFolder = new QUARORIO.Controls.OpenDirBox();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.addQUARORIOStripToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cancelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addQUARORIOStripErrorVisualizer = new QUARORIO.CP.Dialogs.ManualJobManagerErrorVisualizer();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.saveToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.cancelToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.panelCenter.SuspendLayout();
            this.panelBorder.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.panelChartData.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            this.mainMenu.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCenter
            // 
            this.panelCenter.BackColor = System.Drawing.Color.White;
            this.panelCenter.Controls.Add(this.panelBorder);
            resources.ApplyResources(this.panelCenter, "panelCenter");
            this.panelCenter.ForeColor = System.Drawing.Color.Black;
            this.panelCenter.Name = "panelCenter";
            this.panelCenter.TabStop = true;
            // 
            // panelBorder
            // 
            resources.ApplyResources(this.panelBorder, "panelBorder");
            this.panelBorder.BackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.panelBorder.Controls.Add(this.panelMain);
            this.panelBorder.Name = "panelBorder";
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.BackColor = System.Drawing.Color.White;
            this.panelMain.Controls.Add(this.panelChartData);
            this.panelMain.Controls.Add(this.label2);
            this.panelMain.Controls.Add(this.labelDevice);
            this.panelMain.Controls.Add(this.comboBoxType);
            this.panelMain.Controls.Add(this.comboBoxDevice);
            this.panelMain.Controls.Add(this.labelImportFolder);
            this.panelMain.Controls.Add(this.openDirBoxImportFolder);
            this.panelMain.Controls.Add(this.labelName);
            this.panelMain.Controls.Add(this.textBoxName);
            this.panelMain.Name = "panelMain";
            // 
            // panelChartData
            // 
            this.panelChartData.Controls.Add(this.openDirBoxTPLDestination);
            this.panelChartData.Controls.Add(this.label1);
            this.panelChartData.Controls.Add(this.radioButtonManufacturer);
            this.panelChartData.Controls.Add(this.comboBoxManufacturers);
            this.panelChartData.Controls.Add(this.radioButtonNewManufacturer);
            this.panelChartData.Controls.Add(this.textBoxManufacturer);
            this.panelChartData.Controls.Add(this.labelTplFileDestination);
            this.panelChartData.Controls.Add(this.labelChartDataEntryName);
            this.panelChartData.Controls.Add(this.textBoxChardDataEntryName);
            resources.ApplyResources(this.panelChartData, "panelChartData");
            this.panelChartData.Name = "panelChartData";
            // 
            // openDirBoxTPLDestination
            // 
            this.openDirBoxTPLDestination.dialogDescription = "";
            this.openDirBoxTPLDestination.dialogStart = "";
            this.openDirBoxTPLDestination.folderName = "";
            resources.ApplyResources(this.openDirBoxTPLDestination, "openDirBoxTPLDestination");
            this.openDirBoxTPLDestination.Name = "openDirBoxTPLDestination";
            this.openDirBoxTPLDestination.onlyDialog = false;
            this.openDirBoxTPLDestination.ReadOnly = false;
            this.openDirBoxTPLDestination.validateName = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // radioButtonManufacturer
            // 
            resources.ApplyResources(this.radioButtonManufacturer, "radioButtonManufacturer");
            this.radioButtonManufacturer.Checked = true;
            this.radioButtonManufacturer.Name = "radioButtonManufacturer";
            this.radioButtonManufacturer.TabStop = true;
            this.radioButtonManufacturer.UseVisualStyleBackColor = true;
            // 
            // comboBoxManufacturers
            // 
            this.comboBoxManufacturers.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxManufacturers, "comboBoxManufacturers");
            this.comboBoxManufacturers.Name = "comboBoxManufacturers";
            // 
            // radioButtonNewManufacturer
            // 
            resources.ApplyResources(this.radioButtonNewManufacturer, "radioButtonNewManufacturer");
            this.radioButtonNewManufacturer.Name = "radioButtonNewManufacturer";
            this.radioButtonNewManufacturer.UseVisualStyleBackColor = true;
            // 
            // textBoxManufacturer
            // 
            resources.ApplyResources(this.textBoxManufacturer, "textBoxManufacturer");
            this.textBoxManufacturer.Name = "textBoxManufacturer";
            // 
            // labelTplFileDestination
            // 
            resources.ApplyResources(this.labelTplFileDestination, "labelTplFileDestination");
            this.labelTplFileDestination.Name = "labelTplFileDestination";
            // 
            // labelChartDataEntryName
            // 
            resources.ApplyResources(this.labelChartDataEntryName, "labelChartDataEntryName");
            this.labelChartDataEntryName.Name = "labelChartDataEntryName";
            // 
            // textBoxChardDataEntryName
            // 
            resources.ApplyResources(this.textBoxChardDataEntryName, "textBoxChardDataEntryName");
            this.textBoxChardDataEntryName.Name = "textBoxChardDataEntryName";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // labelDevice
            // 
            resources.ApplyResources(this.labelDevice, "labelDevice");
            this.labelDevice.Name = "labelDevice";
            // 
            // comboBoxType
            // 
            this.comboBoxType.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxType, "comboBoxType");
            this.comboBoxType.Name = "comboBoxType";
            // 
            // comboBoxDevice
            // 
            this.comboBoxDevice.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxDevice, "comboBoxDevice");
            this.comboBoxDevice.Name = "comboBoxDevice";
            // 
            // labelImportFolder
            // 
            resources.ApplyResources(this.labelImportFolder, "labelImportFolder");
            this.labelImportFolder.Name = "labelImportFolder";
            // 
            // openDirBoxImportFolder
            // 
            this.openDirBoxImportFolder.dialogDescription = "";
            this.openDirBoxImportFolder.dialogStart = "";
            this.openDirBoxImportFolder.folderName = "";
            resources.ApplyResources(this.openDirBoxImportFolder, "openDirBoxImportFolder");
            this.openDirBoxImportFolder.Name = "openDirBoxImportFolder";
            this.openDirBoxImportFolder.onlyDialog = false;
            this.openDirBoxImportFolder.ReadOnly = false;
            this.openDirBoxImportFolder.validateName = true;
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.mainMenu, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.panelCenter, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.addQUARORIOStripErrorVisualizer, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.toolStrip, 0, 1);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.CellPaint += new System.Windows.Forms.TableLayoutCellPaintEventHandler(this.tableLayoutPanel_CellPaint);
            // 
            // mainMenu
            // 
            this.mainMenu.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.mainMenu, "mainMenu");
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addQUARORIOStripToolStripMenuItem});
            this.mainMenu.Name = "mainMenu";
            // 
            // addQUARORIOStripToolStripMenuItem
            // 
            this.addQUARORIOStripToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem,
            this.cancelToolStripMenuItem});
            this.addQUARORIOStripToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.addQUARORIOStripToolStripMenuItem.Name = "addQUARORIOStripToolStripMenuItem";
            this.addQUARORIOStripToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            resources.ApplyResources(this.addQUARORIOStripToolStripMenuItem, "addQUARORIOStripToolStripMenuItem");
            // 
            // saveToolStripMenuItem
            // 
            resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // cancelToolStripMenuItem
            // 
            this.cancelToolStripMenuItem.Name = "cancelToolStripMenuItem";
            resources.ApplyResources(this.cancelToolStripMenuItem, "cancelToolStripMenuItem");
            this.cancelToolStripMenuItem.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // addQUARORIOStripErrorVisualizer
            // 
            this.addQUARORIOStripErrorVisualizer.BackColor = System.Drawing.Color.Transparent;
            this.addQUARORIOStripErrorVisualizer.DefaultReadyMessage = "Ready.";
            resources.ApplyResources(this.addQUARORIOStripErrorVisualizer, "addQUARORIOStripErrorVisualizer");
            this.addQUARORIOStripErrorVisualizer.Name = "addQUARORIOStripErrorVisualizer";
            // 
            // toolStrip
            // 
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.BackColor = System.Drawing.Color.FromArgb(223, 233, 242);
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripButton,
            this.cancelToolStripButton});
            this.toolStrip.Name = "toolStrip";
            // 
            // saveToolStripButton
            // 
            resources.ApplyResources(this.saveToolStripButton, "saveToolStripButton");
            this.saveToolStripButton.AutoToolTip = false;
            this.saveToolStripButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.saveToolStripButton.Image = global::QUARORIO.CP.Properties.Resources.mjm_save;
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // cancelToolStripButton
            // 
            resources.ApplyResources(this.cancelToolStripButton, "cancelToolStripButton");
            this.cancelToolStripButton.AutoToolTip = false;
            this.cancelToolStripButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cancelToolStripButton.Image = global::QUARORIO.CP.Properties.Resources.mjm_cancel_job;
            this.cancelToolStripButton.Name = "cancelToolStripButton";
            this.cancelToolStripButton.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // StripsDialogTD
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Name = "StripsDialogTD";
            this.Load += new System.EventHandler(this.StripsDialogTD_Load);
            this.panelCenter.ResumeLayout(false);
            this.panelBorder.ResumeLayout(false);
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.panelChartData.ResumeLayout(false);
            this.panelChartData.PerformLayout();
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panelCenter;
        private System.Windows.Forms.Panel panelBorder;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labelDevice;
        private System.Windows.Forms.ComboBox comboBoxType;
        private System.Windows.Forms.ComboBox comboBoxDevice;
        private System.Windows.Forms.Label labelImportFolder;
        private QUARORIO.Controls.OpenDirBox openDirBoxImportFolder;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.ComboBox comboBoxManufacturers;
        private System.Windows.Forms.Label labelTplFileDestination;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxChardDataEntryName;
        private System.Windows.Forms.Label labelChartDataEntryName;
        private System.Windows.Forms.TextBox textBoxManufacturer;
        private System.Windows.Forms.RadioButton radioButtonManufacturer;
        private System.Windows.Forms.RadioButton radioButtonNewManufacturer;
        private System.Windows.Forms.Panel panelChartData;
        private QUARORIO.Controls.OpenDirBox openDirBoxTPLDestination;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.MenuStrip mainMenu;
        private System.Windows.Forms.ToolStripMenuItem addQUARORIOStripToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cancelToolStripMenuItem;
        private QUARORIO.CP.Dialogs.ManualJobManagerErrorVisualizer addQUARORIOStripErrorVisualizer;
        private System.Windows.Forms.ToolStrip toolStrip;
        private QUARORIO.Controls.QuarorioToolStripButton saveToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButton cancelToolStripButton;
    }
}
