#region Namespaces

using System.ComponentModel;
using System.Windows.Forms;
using QUARORIO.CP.Dialogs;

#endregion

namespace QUARORIO.CP.Workflow
{
    partial class InputDialog
    {
        private IContainer components;

        private Label _labelLeft;
        private Panel _panelCenter;
        private TableLayoutPanel tableLayoutPanel;
        private ManualJobManagerErrorVisualizer hotfolderSettingsErrorVisualizer;

        private MenuStrip mainMenu;
        private ToolStripMenuItem settingsToolStripMenuItem;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripMenuItem cancelToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem editToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem activateDeactivateToolStripMenuItem;
        private ToolStripMenuItem holdToolStripMenuItem;
        private ToolStripMenuItem continueToolStripMenuItem;

        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem showHelpToolStripMenuItem;

        private ToolStrip toolStrip;
        private QUARORIO.Controls.QuarorioToolStripButton saveToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButton cancelToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButtonSeparator quarorioToolStripButtonSeparator1;
        private QUARORIO.Controls.QuarorioToolStripButton activateDeactivateToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButton continueToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButtonSeparator quarorioToolStripButtonSeparator2;
        private QUARORIO.Controls.QuarorioToolStripButton helpToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButton editToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButtonSeparator quarorioToolStripButtonSeparator3;
        private QUARORIO.Controls.QuarorioToolStripButton holdToolStripButton;

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputDialog));
            this._labelLeft = new System.Windows.Forms.Label();
            this._panelCenter = new System.Windows.Forms.Panel();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.hotfolderSettingsErrorVisualizer = new QUARORIO.CP.Dialogs.ManualJobManagerErrorVisualizer();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.saveToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.cancelToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.quarorioToolStripButtonSeparator1 = new QUARORIO.Controls.QuarorioToolStripButtonSeparator(this.components);
            this.editToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.quarorioToolStripButtonSeparator2 = new QUARORIO.Controls.QuarorioToolStripButtonSeparator(this.components);
            this.activateDeactivateToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.holdToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.continueToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.quarorioToolStripButtonSeparator3 = new QUARORIO.Controls.QuarorioToolStripButtonSeparator(this.components);
            this.helpToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cancelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.activateDeactivateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.holdToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.continueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tableLayoutPanel.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.mainMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // _labelLeft
            // 
            this._labelLeft.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            resources.ApplyResources(this._labelLeft, "_labelLeft");
            this._labelLeft.Name = "_labelLeft";
            // 
            // _panelCenter
            // 
            this._panelCenter.Name = "_panelCenter";
            resources.ApplyResources(this._panelCenter, "_panelCenter");
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.Controls.Add(this.hotfolderSettingsErrorVisualizer, 0, 2);
            this.tableLayoutPanel.Controls.Add(this._panelCenter, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.toolStrip, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.mainMenu, 0, 0);
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.CellPaint += new TableLayoutCellPaintEventHandler(tableLayoutPanel_CellPaint);
            // 
            // hotfolderSettingsErrorVisualizer
            // 
            this.hotfolderSettingsErrorVisualizer.BackColor = System.Drawing.Color.Transparent;
            this.hotfolderSettingsErrorVisualizer.DefaultReadyMessage = "Ready.";
            resources.ApplyResources(this.hotfolderSettingsErrorVisualizer, "hotfolderSettingsErrorVisualizer");
            this.hotfolderSettingsErrorVisualizer.Name = "hotfolderSettingsErrorVisualizer";
            // 
            // toolStrip
            // 
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(233)))), ((int)(((byte)(242)))));
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripButton,
            this.cancelToolStripButton,
            this.quarorioToolStripButtonSeparator1,
            this.editToolStripButton,
            this.quarorioToolStripButtonSeparator2,
            this.activateDeactivateToolStripButton,
            this.holdToolStripButton,
            this.continueToolStripButton,
            this.quarorioToolStripButtonSeparator3,
            this.helpToolStripButton});
            this.toolStrip.Name = "toolStrip";
            // 
            // saveToolStripButton
            // 
            resources.ApplyResources(this.saveToolStripButton, "saveToolStripButton");
            this.saveToolStripButton.AutoToolTip = false;
            this.saveToolStripButton.Image = global::QUARORIO.CP.Properties.Resources.mjm_save;
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Click += new System.EventHandler(this._okButton_Click);
            // 
            // cancelToolStripButton
            // 
            resources.ApplyResources(this.cancelToolStripButton, "cancelToolStripButton");
            this.cancelToolStripButton.AutoToolTip = false;
            this.cancelToolStripButton.Image = global::QUARORIO.CP.Properties.Resources.mjm_cancel_job;
            this.cancelToolStripButton.Name = "cancelToolStripButton";
            this.cancelToolStripButton.Click += new System.EventHandler(this._cancelButton_Click);
            // 
            // quarorioToolStripButtonSeparator1
            // 
            resources.ApplyResources(this.quarorioToolStripButtonSeparator1, "quarorioToolStripButtonSeparator1");
            this.quarorioToolStripButtonSeparator1.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.quarorioToolStripButtonSeparator1.Name = "quarorioToolStripButtonSeparator1";
            // 
            // editToolStripButton
            // 
            resources.ApplyResources(this.editToolStripButton, "editToolStripButton");
            this.editToolStripButton.AutoToolTip = false;
            this.editToolStripButton.Image = global::QUARORIO.CP.Properties.Resources.tb_32x32px_Edit;
            this.editToolStripButton.Name = "editToolStripButton";
            this.editToolStripButton.Click += new System.EventHandler(this.editToolStripButton_Click);
            // 
            // quarorioToolStripButtonSeparator2
            // 
            resources.ApplyResources(this.quarorioToolStripButtonSeparator2, "quarorioToolStripButtonSeparator2");
            this.quarorioToolStripButtonSeparator2.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.quarorioToolStripButtonSeparator2.Name = "quarorioToolStripButtonSeparator2";
            // 
            // activateDeactivateToolStripButton
            // 
            resources.ApplyResources(this.activateDeactivateToolStripButton, "activateDeactivateToolStripButton");
            this.activateDeactivateToolStripButton.AutoToolTip = false;
            this.activateDeactivateToolStripButton.Image = global::QUARORIO.CP.Properties.Resources.tb_32x32px_ActivateDeactivate;
            this.activateDeactivateToolStripButton.Name = "activateDeactivateToolStripButton";
            this.activateDeactivateToolStripButton.Click += new System.EventHandler(this.activateDeactivateToolStripButton_Click);
            // 
            // holdToolStripButton
            // 
            resources.ApplyResources(this.holdToolStripButton, "holdToolStripButton");
            this.holdToolStripButton.AutoToolTip = false;
            this.holdToolStripButton.Image = global::QUARORIO.CP.Properties.Resources.Infostatus_hold;
            this.holdToolStripButton.Name = "holdToolStripButton";
            this.holdToolStripButton.Click += new System.EventHandler(this.holdToolStripButton_Click);
            // 
            // continueToolStripButton
            // 
            resources.ApplyResources(this.continueToolStripButton, "continueToolStripButton");
            this.continueToolStripButton.AutoToolTip = false;
            this.continueToolStripButton.Image = global::QUARORIO.CP.Properties.Resources.tb_32x32px_Continue;
            this.continueToolStripButton.Name = "continueToolStripButton";
            this.continueToolStripButton.Click += new System.EventHandler(this.continueToolStripButton_Click);
            // 
            // quarorioToolStripButtonSeparator3
            // 
            resources.ApplyResources(this.quarorioToolStripButtonSeparator3, "quarorioToolStripButtonSeparator3");
            this.quarorioToolStripButtonSeparator3.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.quarorioToolStripButtonSeparator3.Name = "quarorioToolStripButtonSeparator3";
            // 
            // helpToolStripButton
            // 
            resources.ApplyResources(this.helpToolStripButton, "helpToolStripButton");
            this.helpToolStripButton.AutoToolTip = false;
            this.helpToolStripButton.Image = global::QUARORIO.CP.Properties.Resources.mjm_show_help;
            this.helpToolStripButton.Name = "helpToolStripButton";
            this.helpToolStripButton.Click += new System.EventHandler(this.helpToolStripButton_Click);
            // 
            // mainMenu
            // 
            this.mainMenu.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.mainMenu, "mainMenu");
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.settingsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.mainMenu.Name = "mainMenu";
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem,
            this.cancelToolStripMenuItem,
            this.toolStripSeparator1,
            this.editToolStripMenuItem,
            this.toolStripSeparator2,
            this.activateDeactivateToolStripMenuItem,
            this.holdToolStripMenuItem,
            this.continueToolStripMenuItem});
            this.settingsToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            resources.ApplyResources(this.settingsToolStripMenuItem, "settingsToolStripMenuItem");
            // 
            // saveToolStripMenuItem
            // 
            resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this._okButton_Click);
            // 
            // cancelToolStripMenuItem
            // 
            this.cancelToolStripMenuItem.Name = "cancelToolStripMenuItem";
            resources.ApplyResources(this.cancelToolStripMenuItem, "cancelToolStripMenuItem");
            this.cancelToolStripMenuItem.Click += new System.EventHandler(this._cancelButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // editToolStripMenuItem
            // 
            resources.ApplyResources(this.editToolStripMenuItem, "editToolStripMenuItem");
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Click += new System.EventHandler(this.editToolStripButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // activateDeactivateToolStripMenuItem
            // 
            resources.ApplyResources(this.activateDeactivateToolStripMenuItem, "activateDeactivateToolStripMenuItem");
            this.activateDeactivateToolStripMenuItem.Name = "activateDeactivateToolStripMenuItem";
            this.activateDeactivateToolStripMenuItem.Click += new System.EventHandler(this.activateDeactivateToolStripButton_Click);
            // 
            // holdToolStripMenuItem
            // 
            resources.ApplyResources(this.holdToolStripMenuItem, "holdToolStripMenuItem");
            this.holdToolStripMenuItem.Name = "holdToolStripMenuItem";
            this.holdToolStripMenuItem.Click += new System.EventHandler(this.holdToolStripButton_Click);
            // 
            // continueToolStripMenuItem
            // 
            resources.ApplyResources(this.continueToolStripMenuItem, "continueToolStripMenuItem");
            this.continueToolStripMenuItem.Name = "continueToolStripMenuItem";
            this.continueToolStripMenuItem.Click += new System.EventHandler(this.continueToolStripButton_Click);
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
            this.showHelpToolStripMenuItem.Click += new System.EventHandler(this.helpToolStripButton_Click);
            // 
            // InputDialog
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "InputDialog";
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
