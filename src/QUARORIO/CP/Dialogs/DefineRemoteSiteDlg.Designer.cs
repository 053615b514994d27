namespace QUARORIO.CP.Dialogs
{
    partial class DefineRemoteSiteDlg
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefineRemoteSiteDlg));
            this.lblRemoteSiteName = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.propertyEditor1 = new QUARORIO.Controls.PropertyControls.PropertyEditor();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.defineRemoteSiteErrorVisualizer = new ManualJobManagerErrorVisualizer();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.saveToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.cancelToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.quarorioToolStripButtonSeparator1 = new QUARORIO.Controls.QuarorioToolStripButtonSeparator(this.components);
            this.helpToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.defineRemoteSiteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cancelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.mainMenu.SuspendLayout();
            this.contentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblRemoteSiteName
            // 
            resources.ApplyResources(this.lblRemoteSiteName, "lblRemoteSiteName");
            this.lblRemoteSiteName.Name = "lblRemoteSiteName";
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Controls.Add(this.propertyEditor1);
            this.panel2.Name = "panel2";
            // 
            // propertyEditor1
            // 
            this.propertyEditor1.AlternatingRowBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.propertyEditor1, "propertyEditor1");
            this.propertyEditor1.BackColor = System.Drawing.Color.White;
            this.propertyEditor1.BrowseFileFilter = null;
            this.propertyEditor1.BrowseIcon = null;
            this.propertyEditor1.CategoryBackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.propertyEditor1.CheckBoxOnLeft = false;
            this.propertyEditor1.ComboBoxIcon = null;
            this.propertyEditor1.CPSystem = null;
            this.propertyEditor1.DescriptionBackColor = System.Drawing.Color.White;
            this.propertyEditor1.DescriptionPanelMinSize = 60;
            this.propertyEditor1.DescriptionSplitterPosition = 15;
            this.propertyEditor1.DontBoldValueText = true;
            this.propertyEditor1.DoubleRowColor = false;
            this.propertyEditor1.EditableLists = false;
            this.propertyEditor1.FileFolderEditable = false;
            this.propertyEditor1.FilterNumberTypes = false;
            this.propertyEditor1.FixedDescriptionText = "Description";
            this.propertyEditor1.FrameBackColor = System.Drawing.Color.White;
            this.propertyEditor1.Grouped = true;
            this.propertyEditor1.GroupRowHeight = 0;
            this.propertyEditor1.Name = "propertyEditor1";
            this.propertyEditor1.PropertyDefaultGroupValue = false;
            this.propertyEditor1.PropertyDefaultValue = false;
            this.propertyEditor1.PropertyDescriptionBackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.propertyEditor1.PropertyDescriptionFont = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.propertyEditor1.PropertyDescriptionTitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.propertyEditor1.PropertyDescriptionTitleFont = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.propertyEditor1.PropertyNameFont = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.propertyEditor1.PropertyObject = null;
            this.propertyEditor1.PropertyRowsReadOnly = false;
            this.propertyEditor1.PropertyValueFont = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.propertyEditor1.QuestionType = default(QUARORIO.Controls.PropertyControls.PropertyEditorConstants.BoolDisplayType);
            this.propertyEditor1.ResetButton = null;
            this.propertyEditor1.RowHeight = 0;
            this.propertyEditor1.RowsBackColor = System.Drawing.Color.White;
            this.propertyEditor1.ShowAlterEditControl = false;
            this.propertyEditor1.ShowDescription = true;
            this.propertyEditor1.ShowDescriptionBorder = true;
            this.propertyEditor1.ShowEditBorder = true;
            this.propertyEditor1.ShowEditorSign = false;
            this.propertyEditor1.ShowFixedDescription = false;
            this.propertyEditor1.ShowPropertyEditorGroup = false;
            this.propertyEditor1.ShowPropertyGridBorder = true;
            this.propertyEditor1.SortByPriority = false;
            this.propertyEditor1.ValidateFileFolderPath = false;
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.defineRemoteSiteErrorVisualizer, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.toolStrip, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.mainMenu, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.contentPanel, 0, 3);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.CellPaint += new System.Windows.Forms.TableLayoutCellPaintEventHandler(this.tableLayoutPanel_CellPaint);
            // 
            // defineRemoteSiteErrorVisualizer
            // 
            this.defineRemoteSiteErrorVisualizer.BackColor = System.Drawing.Color.Transparent;
            this.defineRemoteSiteErrorVisualizer.DefaultReadyMessage = "Ready.";
            resources.ApplyResources(this.defineRemoteSiteErrorVisualizer, "defineRemoteSiteErrorVisualizer");
            this.defineRemoteSiteErrorVisualizer.Name = "defineRemoteSiteErrorVisualizer";
            // 
            // toolStrip
            // 
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.BackColor = System.Drawing.Color.FromArgb(223, 233, 242);
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripButton,
            this.cancelToolStripButton,
            this.quarorioToolStripButtonSeparator1,
            this.helpToolStripButton});
            this.toolStrip.Name = "toolStrip";
            // 
            // saveToolStripButton
            // 
            resources.ApplyResources(this.saveToolStripButton, "saveToolStripButton");
            this.saveToolStripButton.AutoToolTip = false;
            this.saveToolStripButton.Image = QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_Save;
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // cancelToolStripButton
            // 
            resources.ApplyResources(this.cancelToolStripButton, "cancelToolStripButton");
            this.cancelToolStripButton.AutoToolTip = false;
            this.cancelToolStripButton.Image = QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_Cancel;
            this.cancelToolStripButton.Name = "cancelToolStripButton";
            this.cancelToolStripButton.Click += new System.EventHandler(this.btnCancel_Click);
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
            this.helpToolStripButton.Image = QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_ShowHelp;
            this.helpToolStripButton.Name = "helpToolStripButton";
            this.helpToolStripButton.Click += new System.EventHandler(this.helpToolStripButton_Click);
            // 
            // mainMenu
            // 
            this.mainMenu.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.mainMenu, "mainMenu");
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.defineRemoteSiteToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.mainMenu.Name = "mainMenu";
            // 
            // defineRemoteSiteToolStripMenuItem
            // 
            this.defineRemoteSiteToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem,
            this.cancelToolStripMenuItem});
            this.defineRemoteSiteToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.defineRemoteSiteToolStripMenuItem.Name = "defineRemoteSiteToolStripMenuItem";
            this.defineRemoteSiteToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            resources.ApplyResources(this.defineRemoteSiteToolStripMenuItem, "defineRemoteSiteToolStripMenuItem");
            // 
            // saveToolStripMenuItem
            // 
            resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // cancelToolStripMenuItem
            // 
            this.cancelToolStripMenuItem.Name = "cancelToolStripMenuItem";
            resources.ApplyResources(this.cancelToolStripMenuItem, "cancelToolStripMenuItem");
            this.cancelToolStripMenuItem.Click += new System.EventHandler(this.btnCancel_Click);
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
            // contentPanel
            // 
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Controls.Add(this.lblRemoteSiteName);
            this.contentPanel.Controls.Add(this.textBox1);
            this.contentPanel.Controls.Add(this.panel1);
            this.contentPanel.Name = "contentPanel";
            // 
            // DefineRemoteSiteDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DefineRemoteSiteDlg";
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblRemoteSiteName;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private QUARORIO.Controls.PropertyControls.PropertyEditor propertyEditor1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.MenuStrip mainMenu;
        private System.Windows.Forms.ToolStripMenuItem defineRemoteSiteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cancelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showHelpToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStrip;
        private QUARORIO.Controls.QuarorioToolStripButton saveToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButton cancelToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButtonSeparator quarorioToolStripButtonSeparator1;
        private QUARORIO.Controls.QuarorioToolStripButton helpToolStripButton;
        private ManualJobManagerErrorVisualizer defineRemoteSiteErrorVisualizer;
        private System.Windows.Forms.Panel contentPanel;
    }
}
