namespace QUARORIO.CP.Dialogs
{
	partial class ButtonTabControlDialog
	{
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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QUARORIO.CP.Dialogs.ButtonTabControlDialog));
            this.mButtonTabControl = new QUARORIO.Controls.ButtonTabControl();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.printerPropertiesErrorVisualizer = new QUARORIO.CP.Dialogs.ManualJobManagerErrorVisualizer();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.saveToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.cancelToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.quarorioToolStripButtonSeparator1 = new QUARORIO.Controls.QuarorioToolStripButtonSeparator(this.components);
            this.resetToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.quarorioToolStripButtonSeparator2 = new QUARORIO.Controls.QuarorioToolStripButtonSeparator(this.components);
            this.helpToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.printerPropertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cancelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.jobDefaultsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tableLayoutPanel.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.mainMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // mButtonTabControl
            // 
            this.mButtonTabControl.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.mButtonTabControl, "mButtonTabControl");
            this.mButtonTabControl.Name = "mButtonTabControl";
            this.mButtonTabControl.NavigationBarWidth = 172;
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.printerPropertiesErrorVisualizer, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.toolStrip, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.mainMenu, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.mButtonTabControl, 0, 3);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.CellPaint += new System.Windows.Forms.TableLayoutCellPaintEventHandler(this.tableLayoutPanel_CellPaint);
            // 
            // printerPropertiesErrorVisualizer
            // 
            this.printerPropertiesErrorVisualizer.BackColor = System.Drawing.Color.Transparent;
            this.printerPropertiesErrorVisualizer.DefaultReadyMessage = "Ready.";
            resources.ApplyResources(this.printerPropertiesErrorVisualizer, "printerPropertiesErrorVisualizer");
            this.printerPropertiesErrorVisualizer.Name = "printerPropertiesErrorVisualizer";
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
            this.resetToolStripButton,
            this.quarorioToolStripButtonSeparator2,
            this.helpToolStripButton});
            this.toolStrip.Name = "toolStrip";
            // 
            // saveToolStripButton
            // 
            resources.ApplyResources(this.saveToolStripButton, "saveToolStripButton");
            this.saveToolStripButton.AutoToolTip = false;
            this.saveToolStripButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_Save;
            this.saveToolStripButton.Name = "saveToolStripButton";
            // 
            // cancelToolStripButton
            // 
            resources.ApplyResources(this.cancelToolStripButton, "cancelToolStripButton");
            this.cancelToolStripButton.AutoToolTip = false;
            this.cancelToolStripButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_Cancel;
            this.cancelToolStripButton.Name = "cancelToolStripButton";
            // 
            // quarorioToolStripButtonSeparator1
            // 
            resources.ApplyResources(this.quarorioToolStripButtonSeparator1, "quarorioToolStripButtonSeparator1");
            this.quarorioToolStripButtonSeparator1.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.quarorioToolStripButtonSeparator1.Name = "quarorioToolStripButtonSeparator1";
            // 
            // resetToolStripButton
            // 
            resources.ApplyResources(this.resetToolStripButton, "resetToolStripButton");
            this.resetToolStripButton.AutoToolTip = false;
            this.resetToolStripButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.OpenColorRefresh;
            this.resetToolStripButton.Name = "resetToolStripButton";
            // 
            // quarorioToolStripButtonSeparator2
            // 
            resources.ApplyResources(this.quarorioToolStripButtonSeparator2, "quarorioToolStripButtonSeparator2");
            this.quarorioToolStripButtonSeparator2.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.quarorioToolStripButtonSeparator2.Name = "quarorioToolStripButtonSeparator2";
            // 
            // helpToolStripButton
            // 
            resources.ApplyResources(this.helpToolStripButton, "helpToolStripButton");
            this.helpToolStripButton.AutoToolTip = false;
            this.helpToolStripButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_ShowHelp;
            this.helpToolStripButton.Name = "helpToolStripButton";
            // 
            // mainMenu
            // 
            this.mainMenu.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.mainMenu, "mainMenu");
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.printerPropertiesToolStripMenuItem,
            this.jobDefaultsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.mainMenu.Name = "mainMenu";
            // 
            // printerPropertiesToolStripMenuItem
            // 
            this.printerPropertiesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem,
            this.cancelToolStripMenuItem});
            this.printerPropertiesToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.printerPropertiesToolStripMenuItem.Name = "printerPropertiesToolStripMenuItem";
            this.printerPropertiesToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            resources.ApplyResources(this.printerPropertiesToolStripMenuItem, "printerPropertiesToolStripMenuItem");
            // 
            // saveToolStripMenuItem
            // 
            resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            // 
            // cancelToolStripMenuItem
            // 
            this.cancelToolStripMenuItem.Name = "cancelToolStripMenuItem";
            resources.ApplyResources(this.cancelToolStripMenuItem, "cancelToolStripMenuItem");
            // 
            // jobDefaultsToolStripMenuItem
            // 
            this.jobDefaultsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.resetToolStripMenuItem});
            this.jobDefaultsToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.jobDefaultsToolStripMenuItem.Name = "jobDefaultsToolStripMenuItem";
            this.jobDefaultsToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            resources.ApplyResources(this.jobDefaultsToolStripMenuItem, "jobDefaultsToolStripMenuItem");
            // 
            // resetToolStripMenuItem
            // 
            this.resetToolStripMenuItem.Name = "resetToolStripMenuItem";
            resources.ApplyResources(this.resetToolStripMenuItem, "resetToolStripMenuItem");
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
            // 
            // ButtonTabControlDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "ButtonTabControlDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.ResumeLayout(false);

		}

		#endregion

        protected QUARORIO.Controls.ButtonTabControl mButtonTabControl;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.MenuStrip mainMenu;
        private System.Windows.Forms.ToolStripMenuItem printerPropertiesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cancelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showHelpToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStrip;
        private QUARORIO.Controls.QuarorioToolStripButton saveToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButton cancelToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButtonSeparator quarorioToolStripButtonSeparator1;
        private QUARORIO.Controls.QuarorioToolStripButton helpToolStripButton;
        private ManualJobManagerErrorVisualizer printerPropertiesErrorVisualizer;
        private QUARORIO.Controls.QuarorioToolStripButton resetToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButtonSeparator quarorioToolStripButtonSeparator2;
        private System.Windows.Forms.ToolStripMenuItem jobDefaultsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem resetToolStripMenuItem;
	}
}
