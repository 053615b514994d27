using QUARORIO.Controls;

namespace QUARORIO.CP.Dialogs
{
    partial class SpotColorDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private QuarorioSpotColorGeneralCtrl _spotColorGeneralCtrl;
        private QuarorioMainSpotColorImport _mainSpotColorImport;
        private QuarorioSpotColorInfoCtrl _spotColorInfoCtrl;
        private CalibrationSetCtrl _calibrationSetCtrl;
        private QuarorioCalibrationSetImportViewCtrl _calibrationSetImportCtrl;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.MenuStrip mainMenu;
        private System.Windows.Forms.ToolStripMenuItem workflowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cancelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showHelpToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.Panel panel1;
        private ButtonTabPageCtrl _caliSetsBtn;
        private ButtonTabPageCtrl _infoBtn;
        private ButtonTabPageCtrl _propertiesBtn;
        private ButtonTabPageCtrl _importBtn;
        private ButtonTabCtrl btnTabControl;
        private ManualJobManagerErrorVisualizer _errorVisualizer;
        private QuarorioToolStripButton saveToolStripButton;
        private QuarorioToolStripButton cancelToolStripButton;
        private QuarorioToolStripButtonSeparator quarorioToolStripButtonSeparator1;
        private QuarorioToolStripButton helpToolStripButton;
        private QuarorioToolStripButtonSeparator quarorioToolStripButtonSeparator2;
        private QuarorioToolStripButton addCaliSetToolStripBtn;
        private QuarorioToolStripButton deleteCaliSetToolStripBtn;
        private QuarorioToolStripButton showDeactivatedCalisetsCaliSetToolStripBtn;
        private System.Windows.Forms.ToolStripMenuItem calibrationSetsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addCaliSetToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeCaliSetToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toggleDeactivatedToolStripMenuItem;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpotColorDialog));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this._caliSetsBtn = new QUARORIO.Controls.ButtonTabPageCtrl();
            this._infoBtn = new QUARORIO.Controls.ButtonTabPageCtrl();
            this._propertiesBtn = new QUARORIO.Controls.ButtonTabPageCtrl();
            this._importBtn = new QUARORIO.Controls.ButtonTabPageCtrl();
            this.btnTabControl = new QUARORIO.Controls.ButtonTabCtrl();
            this._errorVisualizer = new ManualJobManagerErrorVisualizer();
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.workflowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cancelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.calibrationSetsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addCaliSetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeCaliSetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toggleDeactivatedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.saveToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.cancelToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.quarorioToolStripButtonSeparator2 = new QUARORIO.Controls.QuarorioToolStripButtonSeparator(this.components);
            this.addCaliSetToolStripBtn = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.deleteCaliSetToolStripBtn = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.showDeactivatedCalisetsCaliSetToolStripBtn = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.quarorioToolStripButtonSeparator1 = new QUARORIO.Controls.QuarorioToolStripButtonSeparator(this.components);
            this.helpToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this._spotColorInfoCtrl = new QuarorioSpotColorInfoCtrl();
            this._mainSpotColorImport = new QuarorioMainSpotColorImport();
            this._spotColorGeneralCtrl = new QuarorioSpotColorGeneralCtrl();
            this._calibrationSetCtrl = new CalibrationSetCtrl();
            this._calibrationSetImportCtrl = new QuarorioCalibrationSetImportViewCtrl();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.mainMenu.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this._errorVisualizer, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.mainMenu, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.toolStrip1, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.CellPaint += new System.Windows.Forms.TableLayoutCellPaintEventHandler(this.tableLayoutPanel_CellPaint);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this._caliSetsBtn);
            this.panel1.Controls.Add(this._infoBtn);
            this.panel1.Controls.Add(this._propertiesBtn);
            this.panel1.Controls.Add(this._importBtn);
            this.panel1.Controls.Add(this.btnTabControl);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // _caliSetsBtn
            // 
            resources.ApplyResources(this._caliSetsBtn, "_caliSetsBtn");
            this._caliSetsBtn.Name = "_caliSetsBtn";
            this._caliSetsBtn.Picture = ((System.Drawing.Bitmap)(resources.GetObject("_caliSetsBtn.Picture")));
            // 
            // _infoBtn
            // 
            resources.ApplyResources(this._infoBtn, "_infoBtn");
            this._infoBtn.Name = "_infoBtn";
            this._infoBtn.Picture = ((System.Drawing.Bitmap)(resources.GetObject("_infoBtn.Picture")));
            // 
            // _propertiesBtn
            // 
            resources.ApplyResources(this._propertiesBtn, "_propertiesBtn");
            this._propertiesBtn.Name = "_propertiesBtn";
            this._propertiesBtn.Picture = ((System.Drawing.Bitmap)(resources.GetObject("_propertiesBtn.Picture")));
            // 
            // _importBtn
            // 
            resources.ApplyResources(this._importBtn, "_importBtn");
            this._importBtn.Name = "_importBtn";
            this._importBtn.Picture = ((System.Drawing.Bitmap)(resources.GetObject("_importBtn.Picture")));
            // 
            // btnTabControl
            // 
            this.btnTabControl.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnTabControl, "btnTabControl");
            this.btnTabControl.Name = "btnTabControl";
            this.btnTabControl.NavigationBarWidth = 172;
            // 
            // _errorVisualizer
            // 
            this._errorVisualizer.BackColor = System.Drawing.Color.Transparent;
            this._errorVisualizer.DefaultReadyMessage = "Ready.";
            resources.ApplyResources(this._errorVisualizer, "_errorVisualizer");
            this._errorVisualizer.ForeColor = System.Drawing.SystemColors.ControlText;
            this._errorVisualizer.Name = "_errorVisualizer";
            // 
            // mainMenu
            // 
            this.mainMenu.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.mainMenu, "mainMenu");
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.workflowToolStripMenuItem,
            this.calibrationSetsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.mainMenu.Name = "mainMenu";
            // 
            // workflowToolStripMenuItem
            // 
            this.workflowToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem,
            this.cancelToolStripMenuItem});
            this.workflowToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.workflowToolStripMenuItem.Name = "workflowToolStripMenuItem";
            this.workflowToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            resources.ApplyResources(this.workflowToolStripMenuItem, "workflowToolStripMenuItem");
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // cancelToolStripMenuItem
            // 
            this.cancelToolStripMenuItem.Name = "cancelToolStripMenuItem";
            resources.ApplyResources(this.cancelToolStripMenuItem, "cancelToolStripMenuItem");
            this.cancelToolStripMenuItem.Click += new System.EventHandler(this.cancelToolStripMenuItem_Click);
            // 
            // calibrationSetsToolStripMenuItem
            // 
            this.calibrationSetsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addCaliSetToolStripMenuItem,
            this.removeCaliSetToolStripMenuItem,
            this.toggleDeactivatedToolStripMenuItem});
            this.calibrationSetsToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.calibrationSetsToolStripMenuItem.Name = "calibrationSetsToolStripMenuItem";
            this.calibrationSetsToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            resources.ApplyResources(this.calibrationSetsToolStripMenuItem, "calibrationSetsToolStripMenuItem");
            // 
            // addCaliSetToolStripMenuItem
            // 
            this.addCaliSetToolStripMenuItem.Name = "addCaliSetToolStripMenuItem";
            resources.ApplyResources(this.addCaliSetToolStripMenuItem, "addCaliSetToolStripMenuItem");
            this.addCaliSetToolStripMenuItem.Click += new System.EventHandler(this.addCaliSetToolStripMenuItem_Click);
            // 
            // removeCaliSetToolStripMenuItem
            // 
            this.removeCaliSetToolStripMenuItem.Name = "removeCaliSetToolStripMenuItem";
            resources.ApplyResources(this.removeCaliSetToolStripMenuItem, "removeCaliSetToolStripMenuItem");
            this.removeCaliSetToolStripMenuItem.Click += new System.EventHandler(this.removeCaliSetToolStripMenuItem_Click);
            // 
            // toggleDeactivatedToolStripMenuItem
            // 
            this.toggleDeactivatedToolStripMenuItem.Name = "toggleDeactivatedToolStripMenuItem";
            resources.ApplyResources(this.toggleDeactivatedToolStripMenuItem, "toggleDeactivatedToolStripMenuItem");
            this.toggleDeactivatedToolStripMenuItem.Click += new System.EventHandler(this.toggleDeactivatedToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showHelpToolStripMenuItem});
            this.helpToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            // 
            // showHelpToolStripMenuItem
            // 
            this.showHelpToolStripMenuItem.Name = "showHelpToolStripMenuItem";
            resources.ApplyResources(this.showHelpToolStripMenuItem, "showHelpToolStripMenuItem");
            this.showHelpToolStripMenuItem.Click += new System.EventHandler(this.showHelpToolStripMenuItem_Click);
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.BackColor = System.Drawing.Color.FromArgb(223, 233, 242);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripButton,
            this.cancelToolStripButton,
            this.quarorioToolStripButtonSeparator2,
            this.addCaliSetToolStripBtn,
            this.deleteCaliSetToolStripBtn,
            this.showDeactivatedCalisetsCaliSetToolStripBtn,
            this.quarorioToolStripButtonSeparator1,
            this.helpToolStripButton});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // saveToolStripButton
            // 
            resources.ApplyResources(this.saveToolStripButton, "saveToolStripButton");
            this.saveToolStripButton.AutoToolTip = false;
            this.saveToolStripButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.saveToolStripButton.Image = QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_Save;
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Click += new System.EventHandler(this.saveToolStripButton_Click);
            // 
            // cancelToolStripButton
            // 
            resources.ApplyResources(this.cancelToolStripButton, "cancelToolStripButton");
            this.cancelToolStripButton.AutoToolTip = false;
            this.cancelToolStripButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cancelToolStripButton.Image = QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_Cancel;
            this.cancelToolStripButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.cancelToolStripButton.Name = "cancelToolStripButton";
            this.cancelToolStripButton.Click += new System.EventHandler(this.cancelToolStripButton_Click);
            // 
            // quarorioToolStripButtonSeparator2
            // 
            resources.ApplyResources(this.quarorioToolStripButtonSeparator2, "quarorioToolStripButtonSeparator2");
            this.quarorioToolStripButtonSeparator2.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.quarorioToolStripButtonSeparator2.Name = "quarorioToolStripButtonSeparator2";
            // 
            // addCaliSetToolStripBtn
            // 
            resources.ApplyResources(this.addCaliSetToolStripBtn, "addCaliSetToolStripBtn");
            this.addCaliSetToolStripBtn.AutoToolTip = false;
            this.addCaliSetToolStripBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.addCaliSetToolStripBtn.Image = QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_Add;
            this.addCaliSetToolStripBtn.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.addCaliSetToolStripBtn.Name = "addCaliSetToolStripBtn";
            this.addCaliSetToolStripBtn.Click += new System.EventHandler(this.addCaliSetToolStripBtn_Click);
            // 
            // deleteCaliSetToolStripBtn
            // 
            resources.ApplyResources(this.deleteCaliSetToolStripBtn, "deleteCaliSetToolStripBtn");
            this.deleteCaliSetToolStripBtn.AutoToolTip = false;
            this.deleteCaliSetToolStripBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.deleteCaliSetToolStripBtn.Image = QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_Delete;
            this.deleteCaliSetToolStripBtn.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.deleteCaliSetToolStripBtn.Name = "deleteCaliSetToolStripBtn";
            this.deleteCaliSetToolStripBtn.Click += new System.EventHandler(this.deleteCaliSetToolStripBtn_Click);
            // 
            // showDeactivatedCalisetsCaliSetToolStripBtn
            // 
            resources.ApplyResources(this.showDeactivatedCalisetsCaliSetToolStripBtn, "showDeactivatedCalisetsCaliSetToolStripBtn");
            this.showDeactivatedCalisetsCaliSetToolStripBtn.AutoToolTip = false;
            this.showDeactivatedCalisetsCaliSetToolStripBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.showDeactivatedCalisetsCaliSetToolStripBtn.Image = QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32_ToggleDeactivateCalisets;
            this.showDeactivatedCalisetsCaliSetToolStripBtn.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.showDeactivatedCalisetsCaliSetToolStripBtn.Name = "showDeactivatedCalisetsCaliSetToolStripBtn";
            this.showDeactivatedCalisetsCaliSetToolStripBtn.Click += new System.EventHandler(this.showDeactivatedCalisetsCaliSetToolStripBtn_Click);
            // 
            // quarorioToolStripButtonSeparator1
            // 
            resources.ApplyResources(this.quarorioToolStripButtonSeparator1, "quarorioToolStripButtonSeparator1");
            this.quarorioToolStripButtonSeparator1.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.quarorioToolStripButtonSeparator1.Name = "quarorioToolStripButtonSeparator1";
            // 
            // helpToolStripButton
            // 
            resources.ApplyResources(this.helpToolStripButton, "helpToolStripButton");
            this.helpToolStripButton.AutoToolTip = false;
            this.helpToolStripButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.helpToolStripButton.Image = QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_ShowHelp;
            this.helpToolStripButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.helpToolStripButton.Name = "helpToolStripButton";
            this.helpToolStripButton.Click += new System.EventHandler(this.helpToolStripButton_Click);
            // 
            // _spotColorInfoCtrl
            // 
            resources.ApplyResources(this._spotColorInfoCtrl, "_spotColorInfoCtrl");
            this._spotColorInfoCtrl.BackColor = System.Drawing.Color.Transparent;
            this._spotColorInfoCtrl.Name = "_spotColorInfoCtrl";
            // 
            // _mainSpotColorImport
            // 
            resources.ApplyResources(this._mainSpotColorImport, "_mainSpotColorImport");
            this._mainSpotColorImport.BackColor = System.Drawing.Color.Transparent;
            this._mainSpotColorImport.InnerBorderColor = System.Drawing.Color.FromArgb(174, 198, 222);
            this._mainSpotColorImport.InputPath = "";
            this._mainSpotColorImport.Name = "_mainSpotColorImport";
            this._mainSpotColorImport.SelectedSpotColor = "";
            // 
            // _spotColorGeneralCtrl
            // 
            resources.ApplyResources(this._spotColorGeneralCtrl, "_spotColorGeneralCtrl");
            this._spotColorGeneralCtrl.BackColor = System.Drawing.Color.Transparent;
            this._spotColorGeneralCtrl.Description = "";
            this._spotColorGeneralCtrl.Name = "_spotColorGeneralCtrl";
            // 
            // _calibrationSetCtrl
            // 
            this._calibrationSetCtrl.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._calibrationSetCtrl, "_calibrationSetCtrl");
            this._calibrationSetCtrl.Name = "_calibrationSetCtrl";
            this._calibrationSetCtrl.ShowToolBarButtons = false;
            // 
            // _calibrationSetImportCtrl
            // 
            this._calibrationSetImportCtrl.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this._calibrationSetImportCtrl, "_calibrationSetImportCtrl");
            this._calibrationSetImportCtrl.Name = "_calibrationSetImportCtrl";
            // 
            // SpotColorDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel1);
            this.MinimizeBox = false;
            this.Name = "SpotColorDialog";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SpotColorDialog_FormClosing);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
