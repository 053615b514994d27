namespace QUARORIO.CP.Dialogs
{
    partial class LabelTemplateEditDlg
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LabelTemplateEditDlg));
            this.lblLabelTemplateName = new System.Windows.Forms.Label();
            this.tbLabelTemplateName = new System.Windows.Forms.TextBox();
            this._labelTemplateTree = new QUARORIO.Controls.QUARORIOTreeViewProperty();
            this.lblLabelCategoryType = new System.Windows.Forms.Label();
            this.cmbLabelCategoryTypes = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.lblDesignerFilepath = new System.Windows.Forms.Label();
            this.ofbDesignerFilepath = new QUARORIO.Controls.OpenFileBox();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.editLabelTemplateErrorVisualizer = new ManualJobManagerErrorVisualizer();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.saveToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.cancelToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.quarorioToolStripButtonSeparator1 = new QUARORIO.Controls.QuarorioToolStripButtonSeparator(this.components);
            this.helpToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.editLabelTemplateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cancelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contentPanel.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.mainMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblLabelTemplateName
            //
            resources.ApplyResources(this.lblLabelTemplateName, "lblLabelTemplateName");
            this.lblLabelTemplateName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.lblLabelTemplateName.Name = "lblLabelTemplateName";
            // 
            // tbLabelTemplateName
            // 
            resources.ApplyResources(this.tbLabelTemplateName, "tbLabelTemplateName");
            this.tbLabelTemplateName.Name = "tbLabelTemplateName";
            this.tbLabelTemplateName.TextChanged += new System.EventHandler(this.tbLabelTemplateName_TextChanged);
            // 
            // _labelTemplateTree
            // 
            resources.ApplyResources(this._labelTemplateTree, "_labelTemplateTree");
            this._labelTemplateTree.BackColor = System.Drawing.Color.White;
            this._labelTemplateTree.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._labelTemplateTree.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this._labelTemplateTree.GroupBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this._labelTemplateTree.GroupFont = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this._labelTemplateTree.GroupForeColor = System.Drawing.Color.Black;
            this._labelTemplateTree.GroupSelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this._labelTemplateTree.GroupSelectionForeColor = System.Drawing.Color.Black;
            this._labelTemplateTree.ItemBackColor = System.Drawing.Color.White;
            this._labelTemplateTree.ItemFont = new System.Drawing.Font("Verdana", 8F);
            this._labelTemplateTree.ItemForeColor = System.Drawing.Color.Black;
            this._labelTemplateTree.ItemSelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(94)))), ((int)(((byte)(168)))));
            this._labelTemplateTree.ItemSelectionForeColor = System.Drawing.Color.Black;
            this._labelTemplateTree.Name = "_labelTemplateTree";
            this._labelTemplateTree.ReadOnly = false;
            this._labelTemplateTree.SortAlphabetically = false;
            this._labelTemplateTree.TabStop = false;
            this._labelTemplateTree.CheckedEvent += new QUARORIO.Controls.QUARORIOTreeViewProperty.CheckedEventHandler(this._labelTemplateTree_CheckedEvent);
            this._labelTemplateTree.ChangedEvent += new QUARORIO.Controls.QUARORIOTreeViewProperty.ChangedEventHandler(this._labelTemplateTree_ChangedEvent);
            // 
            // lblLabelCategoryType
            // 
            resources.ApplyResources(this.lblLabelCategoryType, "lblLabelCategoryType");
            this.lblLabelCategoryType.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.lblLabelCategoryType.Name = "lblLabelCategoryType";
            // 
            // cmbLabelCategoryTypes
            // 
            this.cmbLabelCategoryTypes.AutoAdjustItemHeight = false;
            this.cmbLabelCategoryTypes.AutoSizeDropDownWidth = true;
            this.cmbLabelCategoryTypes.BackColor = System.Drawing.Color.White;
            this.cmbLabelCategoryTypes.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cmbLabelCategoryTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLabelCategoryTypes.ForeColor = System.Drawing.Color.Black;
            this.cmbLabelCategoryTypes.FormattingEnabled = true;
            resources.ApplyResources(this.cmbLabelCategoryTypes, "cmbLabelCategoryTypes");
            this.cmbLabelCategoryTypes.Name = "cmbLabelCategoryTypes";
            this.cmbLabelCategoryTypes.ParentDatagridViewRowIndex = 0;
            this.cmbLabelCategoryTypes.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.cmbLabelCategoryTypes.SeparatorHeight = 1;
            this.cmbLabelCategoryTypes.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.cmbLabelCategoryTypes.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.cmbLabelCategoryTypes.ShowToolTip = true;
            this.cmbLabelCategoryTypes.UseBackColorForDisabledState = false;
            // 
            // lblDesignerFilepath
            // 
            resources.ApplyResources(this.lblDesignerFilepath, "lblDesignerFilepath");
            this.lblDesignerFilepath.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.lblDesignerFilepath.Name = "lblDesignerFilepath";
            // 
            // ofbDesignerFilepath
            // 
            resources.ApplyResources(this.ofbDesignerFilepath, "ofbDesignerFilepath");
            this.ofbDesignerFilepath.DefaultPathForOpenFileDlg = "";
            this.ofbDesignerFilepath.dialogDir = "";
            this.ofbDesignerFilepath.dialogFilename = "";
            this.ofbDesignerFilepath.dialogFilter = "HTML (*.html)|*.html";
            this.ofbDesignerFilepath.dialogTitle = "";
            this.ofbDesignerFilepath.EnableTextBox = true;
            this.ofbDesignerFilepath.ExtraValidator = null;
            this.ofbDesignerFilepath.fileName = "";
            this.ofbDesignerFilepath.FireOnlyIfExist = false;
            this.ofbDesignerFilepath.FullPathToolTip = false;
            this.ofbDesignerFilepath.Multiselect = false;
            this.ofbDesignerFilepath.Name = "ofbDesignerFilepath";
            this.ofbDesignerFilepath.onlyDialog = false;
            this.ofbDesignerFilepath.validateName = true;
            this.ofbDesignerFilepath.FileNameChanged += new QUARORIO.Controls.OpenFileBox.FileNameChangedEvent(this.ofbDesignerFilepath_FileNameChanged);
            // 
            // contentPanel
            // 
            this.contentPanel.Controls.Add(this.cmbLabelCategoryTypes);
            this.contentPanel.Controls.Add(this.lblLabelCategoryType);
            this.contentPanel.Controls.Add(this._labelTemplateTree);
            this.contentPanel.Controls.Add(this.lblDesignerFilepath);
            this.contentPanel.Controls.Add(this.ofbDesignerFilepath);
            this.contentPanel.Controls.Add(this.lblLabelTemplateName);
            this.contentPanel.Controls.Add(this.tbLabelTemplateName);
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.editLabelTemplateErrorVisualizer, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.contentPanel, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.toolStrip, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.mainMenu, 0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.CellPaint += new System.Windows.Forms.TableLayoutCellPaintEventHandler(this.tableLayoutPanel_CellPaint);
            // 
            // editLabelTemplateErrorVisualizer
            // 
            this.editLabelTemplateErrorVisualizer.BackColor = System.Drawing.Color.Transparent;
            this.editLabelTemplateErrorVisualizer.DefaultReadyMessage = "Ready.";
            resources.ApplyResources(this.editLabelTemplateErrorVisualizer, "editLabelTemplateErrorVisualizer");
            this.editLabelTemplateErrorVisualizer.Name = "editLabelTemplateErrorVisualizer";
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
            this.helpToolStripButton});
            this.toolStrip.Name = "toolStrip";
            // 
            // saveToolStripButton
            //
            resources.ApplyResources(this.saveToolStripButton, "saveToolStripButton");
            this.saveToolStripButton.AutoToolTip = false;
            this.saveToolStripButton.Image = global::QUARORIO.CP.Properties.Resources.mjm_save;
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // cancelToolStripButton
            // 
            resources.ApplyResources(this.cancelToolStripButton, "cancelToolStripButton");
            this.cancelToolStripButton.AutoToolTip = false;
            this.cancelToolStripButton.Image = global::QUARORIO.CP.Properties.Resources.mjm_cancel_job;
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
            this.helpToolStripButton.Image = global::QUARORIO.CP.Properties.Resources.mjm_show_help;
            this.helpToolStripButton.Name = "helpToolStripButton";
            this.helpToolStripButton.Click += new System.EventHandler(this.helpToolStripButton_Click);
            // 
            // mainMenu
            // 
            this.mainMenu.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.mainMenu, "mainMenu");
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editLabelTemplateToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.mainMenu.Name = "mainMenu";
            // 
            // editLabelTemplateToolStripMenuItem
            //
            this.editLabelTemplateToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem,
            this.cancelToolStripMenuItem});
            this.editLabelTemplateToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.editLabelTemplateToolStripMenuItem.Name = "editLabelTemplateToolStripMenuItem";
            this.editLabelTemplateToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            resources.ApplyResources(this.editLabelTemplateToolStripMenuItem, "editLabelTemplateToolStripMenuItem");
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
            // LabelTemplateEditDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "LabelTemplateEditDlg";
            this.ShowInTaskbar = false;
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Label lblLabelTemplateName;
        private System.Windows.Forms.TextBox tbLabelTemplateName;
        private QUARORIO.Controls.QUARORIOTreeViewProperty _labelTemplateTree;
        private System.Windows.Forms.Label lblLabelCategoryType;
        private QUARORIO.Controls.QuarorioSeparatorComboBox cmbLabelCategoryTypes;
        private System.Windows.Forms.Label lblDesignerFilepath;
        private QUARORIO.Controls.OpenFileBox ofbDesignerFilepath;
        private System.Windows.Forms.Panel contentPanel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.MenuStrip mainMenu;
        private System.Windows.Forms.ToolStripMenuItem editLabelTemplateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cancelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showHelpToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStrip;
        private QUARORIO.Controls.QuarorioToolStripButton saveToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButton cancelToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButtonSeparator quarorioToolStripButtonSeparator1;
        private QUARORIO.Controls.QuarorioToolStripButton helpToolStripButton;
        private ManualJobManagerErrorVisualizer editLabelTemplateErrorVisualizer;

    }
}
