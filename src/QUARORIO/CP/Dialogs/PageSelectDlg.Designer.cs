namespace QUARORIO.CP.Dialogs
{
    partial class PageSelectDlg
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposePrivate();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PageSelectDlg));
            this.checkboxApplyToAllMultiPageFiles = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblNumberOfPages = new System.Windows.Forms.Label();
            this.lblFileType = new System.Windows.Forms.Label();
            this.lblFileName = new System.Windows.Forms.Label();
            this.lblNumberOfPagesText = new System.Windows.Forms.Label();
            this.lblFileTypeText = new System.Windows.Forms.Label();
            this.lblFileNameText = new System.Windows.Forms.Label();
            this.lblFileInformation = new System.Windows.Forms.Label();
            this.lblPrintRange = new System.Windows.Forms.Label();
            this.rbtnAllPages = new System.Windows.Forms.RadioButton();
            this.rbtnPages = new System.Windows.Forms.RadioButton();
            this.tboxPages = new System.Windows.Forms.TextBox();
            this.lblSubset = new System.Windows.Forms.Label();
            this.cboxSubset = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.mCentrePanel = new System.Windows.Forms.Panel();
            this.mBluePanel = new QUARORIO.Controls.QUARORIOTabPage2();
            this.mInnerPanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.selectPagesErrorVisualizer = new ManualJobManagerErrorVisualizer();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.saveToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.cancelToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.cancelAllToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.quarorioToolStripButtonSeparator1 = new QUARORIO.Controls.QuarorioToolStripButtonSeparator(this.components);
            this.helpToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.selectPagesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cancelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cancelAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1.SuspendLayout();
            this.mCentrePanel.SuspendLayout();
            this.mBluePanel.SuspendLayout();
            this.mInnerPanel.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.mainMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkboxApplyToAllMultiPageFiles
            // 
            resources.ApplyResources(this.checkboxApplyToAllMultiPageFiles, "checkboxApplyToAllMultiPageFiles");
            this.checkboxApplyToAllMultiPageFiles.Name = "checkboxApplyToAllMultiPageFiles";
            this.checkboxApplyToAllMultiPageFiles.UseVisualStyleBackColor = true;
            this.checkboxApplyToAllMultiPageFiles.CheckedChanged += new System.EventHandler(this.checkboxApplyToAllMultiPageFiles_CheckedChanged);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.panel1.Controls.Add(this.lblNumberOfPages);
            this.panel1.Controls.Add(this.lblFileType);
            this.panel1.Controls.Add(this.lblFileName);
            this.panel1.Controls.Add(this.lblNumberOfPagesText);
            this.panel1.Controls.Add(this.lblFileTypeText);
            this.panel1.Controls.Add(this.lblFileNameText);
            this.panel1.Name = "panel1";
            // 
            // lblNumberOfPages
            // 
            this.lblNumberOfPages.AutoEllipsis = true;
            resources.ApplyResources(this.lblNumberOfPages, "lblNumberOfPages");
            this.lblNumberOfPages.Name = "lblNumberOfPages";
            // 
            // lblFileType
            // 
            this.lblFileType.AutoEllipsis = true;
            resources.ApplyResources(this.lblFileType, "lblFileType");
            this.lblFileType.Name = "lblFileType";
            // 
            // lblFileName
            // 
            this.lblFileName.AutoEllipsis = true;
            resources.ApplyResources(this.lblFileName, "lblFileName");
            this.lblFileName.Name = "lblFileName";
            // 
            // lblNumberOfPagesText
            // 
            this.lblNumberOfPagesText.AutoEllipsis = true;
            resources.ApplyResources(this.lblNumberOfPagesText, "lblNumberOfPagesText");
            this.lblNumberOfPagesText.Name = "lblNumberOfPagesText";
            // 
            // lblFileTypeText
            // 
            this.lblFileTypeText.AutoEllipsis = true;
            resources.ApplyResources(this.lblFileTypeText, "lblFileTypeText");
            this.lblFileTypeText.Name = "lblFileTypeText";
            // 
            // lblFileNameText
            // 
            this.lblFileNameText.AutoEllipsis = true;
            resources.ApplyResources(this.lblFileNameText, "lblFileNameText");
            this.lblFileNameText.Name = "lblFileNameText";
            // 
            // lblFileInformation
            // 
            resources.ApplyResources(this.lblFileInformation, "lblFileInformation");
            this.lblFileInformation.AutoEllipsis = true;
            this.lblFileInformation.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.lblFileInformation.Name = "lblFileInformation";
            // 
            // lblPrintRange
            // 
            resources.ApplyResources(this.lblPrintRange, "lblPrintRange");
            this.lblPrintRange.AutoEllipsis = true;
            this.lblPrintRange.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.lblPrintRange.Name = "lblPrintRange";
            // 
            // rbtnAllPages
            // 
            resources.ApplyResources(this.rbtnAllPages, "rbtnAllPages");
            this.rbtnAllPages.Checked = true;
            this.rbtnAllPages.Name = "rbtnAllPages";
            this.rbtnAllPages.TabStop = true;
            this.rbtnAllPages.UseVisualStyleBackColor = true;
            this.rbtnAllPages.CheckedChanged += new System.EventHandler(this.rbtnAllPages_CheckedChanged);
            // 
            // rbtnPages
            // 
            resources.ApplyResources(this.rbtnPages, "rbtnPages");
            this.rbtnPages.Name = "rbtnPages";
            this.rbtnPages.UseVisualStyleBackColor = true;
            this.rbtnPages.CheckedChanged += new System.EventHandler(this.rbtnPages_CheckedChanged);
            // 
            // tboxPages
            // 
            resources.ApplyResources(this.tboxPages, "tboxPages");
            this.tboxPages.Name = "tboxPages";
            this.tboxPages.TextChanged += new System.EventHandler(this.tboxPages_TextChanged);
            // 
            // lblSubset
            // 
            this.lblSubset.AutoEllipsis = true;
            resources.ApplyResources(this.lblSubset, "lblSubset");
            this.lblSubset.Name = "lblSubset";
            // 
            // cboxSubset
            // 
            resources.ApplyResources(this.cboxSubset, "cboxSubset");
            this.cboxSubset.AutoAdjustItemHeight = false;
            this.cboxSubset.AutoSizeDropDownWidth = true;
            this.cboxSubset.BackColor = System.Drawing.Color.White;
            this.cboxSubset.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cboxSubset.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboxSubset.ForeColor = System.Drawing.Color.Black;
            this.cboxSubset.FormattingEnabled = true;
            this.cboxSubset.Name = "cboxSubset";
            this.cboxSubset.ParentDatagridViewRowIndex = 0;
            this.cboxSubset.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.cboxSubset.SeparatorHeight = 1;
            this.cboxSubset.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.cboxSubset.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.cboxSubset.ShowToolTip = true;
            this.cboxSubset.UseBackColorForDisabledState = false;
            this.cboxSubset.SelectedIndexChanged += new System.EventHandler(this.cboxSubset_SelectedIndexChanged);
            // 
            // mCentrePanel
            // 
            resources.ApplyResources(this.mCentrePanel, "mCentrePanel");
            this.mCentrePanel.BackColor = System.Drawing.Color.White;
            this.mCentrePanel.Controls.Add(this.mBluePanel);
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
            this.mInnerPanel.Controls.Add(this.lblFileInformation);
            this.mInnerPanel.Controls.Add(this.panel1);
            this.mInnerPanel.Controls.Add(this.lblPrintRange);
            this.mInnerPanel.Controls.Add(this.checkboxApplyToAllMultiPageFiles);
            this.mInnerPanel.Controls.Add(this.cboxSubset);
            this.mInnerPanel.Controls.Add(this.rbtnAllPages);
            this.mInnerPanel.Controls.Add(this.lblSubset);
            this.mInnerPanel.Controls.Add(this.rbtnPages);
            this.mInnerPanel.Controls.Add(this.tboxPages);
            this.mInnerPanel.Name = "mInnerPanel";
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.selectPagesErrorVisualizer, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.toolStrip, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.mCentrePanel, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.mainMenu, 0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.CellPaint += new System.Windows.Forms.TableLayoutCellPaintEventHandler(this.tableLayoutPanel_CellPaint);
            // 
            // selectPagesErrorVisualizer
            // 
            this.selectPagesErrorVisualizer.BackColor = System.Drawing.Color.Transparent;
            this.selectPagesErrorVisualizer.DefaultReadyMessage = "Ready.";
            resources.ApplyResources(this.selectPagesErrorVisualizer, "selectPagesErrorVisualizer");
            this.selectPagesErrorVisualizer.Name = "selectPagesErrorVisualizer";
            // 
            // toolStrip
            // 
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.BackColor = System.Drawing.Color.FromArgb(223, 233, 242);
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripButton,
            this.cancelToolStripButton,
            this.cancelAllToolStripButton,
            this.quarorioToolStripButtonSeparator1,
            this.helpToolStripButton});
            this.toolStrip.Name = "toolStrip";
            // 
            // saveToolStripButton
            // 
            resources.ApplyResources(this.saveToolStripButton, "saveToolStripButton");
            this.saveToolStripButton.AutoToolTip = false;
            this.saveToolStripButton.Image = global::QUARORIO.CP.Properties.Resources.open26;
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // cancelToolStripButton
            // 
            resources.ApplyResources(this.cancelToolStripButton, "cancelToolStripButton");
            this.cancelToolStripButton.AutoToolTip = false;
            this.cancelToolStripButton.Image = global::QUARORIO.CP.Properties.Resources.mjm_cancel_job;
            this.cancelToolStripButton.Name = "cancelToolStripButton";
            this.cancelToolStripButton.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // cancelAllToolStripButton
            // 
            resources.ApplyResources(this.cancelAllToolStripButton, "cancelAllToolStripButton");
            this.cancelAllToolStripButton.AutoToolTip = false;
            this.cancelAllToolStripButton.Image = global::QUARORIO.CP.Properties.Resources.mjm_cancel_job;
            this.cancelAllToolStripButton.Name = "cancelAllToolStripButton";
            this.cancelAllToolStripButton.Click += new System.EventHandler(this.btnCancelAll_Click);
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
            this.helpToolStripButton.Image = global::QUARORIO.CP.Properties.Resources.mjm_show_help;
            this.helpToolStripButton.Name = "helpToolStripButton";
            this.helpToolStripButton.Click += new System.EventHandler(this.helpToolStripButton_Click);
            // 
            // mainMenu
            // 
            this.mainMenu.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.mainMenu, "mainMenu");
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectPagesToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.mainMenu.Name = "mainMenu";
            // 
            // selectPagesToolStripMenuItem
            // 
            this.selectPagesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem,
            this.cancelToolStripMenuItem,
            this.cancelAllToolStripMenuItem});
            this.selectPagesToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.selectPagesToolStripMenuItem.Name = "selectPagesToolStripMenuItem";
            this.selectPagesToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            resources.ApplyResources(this.selectPagesToolStripMenuItem, "selectPagesToolStripMenuItem");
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
            // cancelAllToolStripMenuItem
            // 
            this.cancelAllToolStripMenuItem.Name = "cancelAllToolStripMenuItem";
            resources.ApplyResources(this.cancelAllToolStripMenuItem, "cancelAllToolStripMenuItem");
            this.cancelAllToolStripMenuItem.Click += new System.EventHandler(this.btnCancelAll_Click);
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
            // PageSelectDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PageSelectDlg";
            this.ShowInTaskbar = false;
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.mCentrePanel.ResumeLayout(false);
            this.mBluePanel.ResumeLayout(false);
            this.mInnerPanel.ResumeLayout(false);
            this.mInnerPanel.PerformLayout();
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.CheckBox checkboxApplyToAllMultiPageFiles;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblFileInformation;
        private System.Windows.Forms.Label lblNumberOfPagesText;
        private System.Windows.Forms.Label lblFileTypeText;
        private System.Windows.Forms.Label lblFileNameText;
        private System.Windows.Forms.Label lblNumberOfPages;
        private System.Windows.Forms.Label lblFileType;
        private System.Windows.Forms.Label lblFileName;
        private System.Windows.Forms.Label lblPrintRange;
        private System.Windows.Forms.RadioButton rbtnAllPages;
        private System.Windows.Forms.RadioButton rbtnPages;
        private System.Windows.Forms.TextBox tboxPages;
        private System.Windows.Forms.Label lblSubset;
        private QUARORIO.Controls.QuarorioSeparatorComboBox cboxSubset;
        private System.Windows.Forms.Panel mCentrePanel;
        private QUARORIO.Controls.QUARORIOTabPage2 mBluePanel;
        private System.Windows.Forms.Panel mInnerPanel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.MenuStrip mainMenu;
        private System.Windows.Forms.ToolStripMenuItem selectPagesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cancelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showHelpToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStrip;
        private QUARORIO.Controls.QuarorioToolStripButton saveToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButton cancelToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButtonSeparator quarorioToolStripButtonSeparator1;
        private QUARORIO.Controls.QuarorioToolStripButton helpToolStripButton;
        private ManualJobManagerErrorVisualizer selectPagesErrorVisualizer;
        private QUARORIO.Controls.QuarorioToolStripButton cancelAllToolStripButton;
        private System.Windows.Forms.ToolStripMenuItem cancelAllToolStripMenuItem;
    }
}
