namespace QUARORIO.CP.Dialogs
{
    partial class SystemActivationDialog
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SystemActivationDialog));
            this.quarorioTabControl = new QUARORIO.Controls.QuarorioTabControl();
            this.cbPrinter = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.lblPrinter = new System.Windows.Forms.Label();
            this.lblMedia = new System.Windows.Forms.Label();
            this.lblCaliSet = new System.Windows.Forms.Label();
            this.lblDetails = new System.Windows.Forms.Label();
            this.cbCaliSet = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.lstDetails = new System.Windows.Forms.ListView();
            this.lcStandards = new System.Windows.Forms.ColumnHeader();
            this._lblNumberOfSelectedItems = new System.Windows.Forms.Label();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.cbMedia = new QUARORIO.Controls.QuarorioComboBoxTree();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.systemActivationErrorVisualizer = new ManualJobManagerErrorVisualizer();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.saveToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.cancelToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.quarorioToolStripButtonSeparator1 = new QUARORIO.Controls.QuarorioToolStripButtonSeparator(this.components);
            this.editToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.selectAllToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.deselectAllToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.systemActivationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cancelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deselectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.quarorioTabControl.SuspendLayout();
            this.contentPanel.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.mainMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // quarorioTabControl
            // 
            resources.ApplyResources(this.quarorioTabControl, "quarorioTabControl");
            this.quarorioTabControl.BackColor = System.Drawing.Color.Transparent;
            this.quarorioTabControl.BorderColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.quarorioTabControl.BorderDisabledColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this.quarorioTabControl.Controls.Add(this.cbPrinter);
            this.quarorioTabControl.HeaderColor = System.Drawing.Color.FromArgb(206, 225, 242);
            this.quarorioTabControl.HeaderDisabledColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.quarorioTabControl.HeaderDisabledTextColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this.quarorioTabControl.HeaderHoverColor = System.Drawing.Color.FromArgb(237, 244, 251);
            this.quarorioTabControl.HeaderItemHeight = 34;
            this.quarorioTabControl.HeaderSelectedColor = System.Drawing.Color.White;
            this.quarorioTabControl.HeaderSelectedTextColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.quarorioTabControl.HeaderTextColor = System.Drawing.Color.FromArgb(96, 144, 192);
            this.quarorioTabControl.Name = "quarorioTabControl";
            this.quarorioTabControl.TabStop = false;
            // 
            // cbPrinter
            // 
            resources.ApplyResources(this.cbPrinter, "cbPrinter");
            this.cbPrinter.AutoAdjustItemHeight = false;
            this.cbPrinter.AutoSizeDropDownWidth = true;
            this.cbPrinter.BackColor = System.Drawing.Color.White;
            this.cbPrinter.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cbPrinter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPrinter.ForeColor = System.Drawing.Color.Black;
            this.cbPrinter.FormattingEnabled = true;
            this.cbPrinter.Name = "cbPrinter";
            this.cbPrinter.ParentDatagridViewRowIndex = 0;
            this.cbPrinter.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.cbPrinter.SeparatorHeight = 1;
            this.cbPrinter.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.cbPrinter.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.cbPrinter.ShowToolTip = true;
            this.cbPrinter.UseBackColorForDisabledState = false;
            // 
            // lblPrinter
            // 
            resources.ApplyResources(this.lblPrinter, "lblPrinter");
            this.lblPrinter.Name = "lblPrinter";
            // 
            // lblMedia
            // 
            resources.ApplyResources(this.lblMedia, "lblMedia");
            this.lblMedia.Name = "lblMedia";
            // 
            // lblCaliSet
            // 
            resources.ApplyResources(this.lblCaliSet, "lblCaliSet");
            this.lblCaliSet.Name = "lblCaliSet";
            // 
            // lblDetails
            // 
            resources.ApplyResources(this.lblDetails, "lblDetails");
            this.lblDetails.Name = "lblDetails";
            // 
            // cbCaliSet
            // 
            resources.ApplyResources(this.cbCaliSet, "cbCaliSet");
            this.cbCaliSet.AutoAdjustItemHeight = false;
            this.cbCaliSet.AutoSizeDropDownWidth = true;
            this.cbCaliSet.BackColor = System.Drawing.Color.White;
            this.cbCaliSet.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cbCaliSet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCaliSet.ForeColor = System.Drawing.Color.Black;
            this.cbCaliSet.FormattingEnabled = true;
            this.cbCaliSet.Name = "cbCaliSet";
            this.cbCaliSet.ParentDatagridViewRowIndex = 0;
            this.cbCaliSet.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.cbCaliSet.SeparatorHeight = 1;
            this.cbCaliSet.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.cbCaliSet.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.cbCaliSet.ShowToolTip = true;
            this.cbCaliSet.UseBackColorForDisabledState = false;
            // 
            // lstDetails
            // 
            this.lstDetails.Activation = System.Windows.Forms.ItemActivation.OneClick;
            resources.ApplyResources(this.lstDetails, "lstDetails");
            this.lstDetails.BackColor = System.Drawing.Color.White;
            this.lstDetails.CheckBoxes = true;
            this.lstDetails.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lcStandards});
            this.lstDetails.FullRowSelect = true;
            this.lstDetails.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            new System.Windows.Forms.ListViewGroup(resources.GetString("lstDetails.Groups"), System.Windows.Forms.HorizontalAlignment.Left),
            new System.Windows.Forms.ListViewGroup(resources.GetString("lstDetails.Groups1"), System.Windows.Forms.HorizontalAlignment.Left),
            new System.Windows.Forms.ListViewGroup(resources.GetString("lstDetails.Groups2"), System.Windows.Forms.HorizontalAlignment.Left)});
            this.lstDetails.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lstDetails.HideSelection = false;
            this.lstDetails.Name = "lstDetails";
            this.lstDetails.ShowGroups = false;
            this.lstDetails.UseCompatibleStateImageBehavior = false;
            this.lstDetails.View = System.Windows.Forms.View.Details;
            this.lstDetails.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lstDetails_ItemChecked);
            // 
            // lcStandards
            // 
            resources.ApplyResources(this.lcStandards, "lcStandards");
            // 
            // _lblNumberOfSelectedItems
            // 
            resources.ApplyResources(this._lblNumberOfSelectedItems, "_lblNumberOfSelectedItems");
            this._lblNumberOfSelectedItems.Name = "_lblNumberOfSelectedItems";
            // 
            // contentPanel
            // 
            this.contentPanel.Controls.Add(this._lblNumberOfSelectedItems);
            this.contentPanel.Controls.Add(this.lblDetails);
            this.contentPanel.Controls.Add(this.lblCaliSet);
            this.contentPanel.Controls.Add(this.lstDetails);
            this.contentPanel.Controls.Add(this.lblMedia);
            this.contentPanel.Controls.Add(this.lblPrinter);
            this.contentPanel.Controls.Add(this.cbCaliSet);
            this.contentPanel.Controls.Add(this.cbMedia);
            this.contentPanel.Controls.Add(this.quarorioTabControl);
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";
            // 
            // cbMedia
            // 
            resources.ApplyResources(this.cbMedia, "cbMedia");
            this.cbMedia.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cbMedia.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMedia.ExpandOnClick = true;
            this.cbMedia.FormattingEnabled = true;
            this.cbMedia.Name = "cbMedia";
            this.cbMedia.PathDefault = "";
            this.cbMedia.PathSeparator = " ";
            this.cbMedia.SelectedItem = null;
            this.cbMedia.ShowPath = true;
            this.cbMedia.ShowToolTip = true;
            this.cbMedia.UseNodeNamesForPath = true;
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.systemActivationErrorVisualizer, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.contentPanel, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.toolStrip, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.mainMenu, 0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.CellPaint += new System.Windows.Forms.TableLayoutCellPaintEventHandler(this.tableLayoutPanel_CellPaint);
            // 
            // systemActivationErrorVisualizer
            // 
            this.systemActivationErrorVisualizer.BackColor = System.Drawing.Color.Transparent;
            this.systemActivationErrorVisualizer.DefaultReadyMessage = "Ready.";
            resources.ApplyResources(this.systemActivationErrorVisualizer, "systemActivationErrorVisualizer");
            this.systemActivationErrorVisualizer.Name = "systemActivationErrorVisualizer";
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
            this.editToolStripButton,
            this.selectAllToolStripButton,
            this.deselectAllToolStripButton});
            this.toolStrip.Name = "toolStrip";
            // 
            // saveToolStripButton
            // 
            resources.ApplyResources(this.saveToolStripButton, "saveToolStripButton");
            this.saveToolStripButton.AutoToolTip = false;
            this.saveToolStripButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_Save;
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // cancelToolStripButton
            // 
            resources.ApplyResources(this.cancelToolStripButton, "cancelToolStripButton");
            this.cancelToolStripButton.AutoToolTip = false;
            this.cancelToolStripButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cancelToolStripButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_Cancel;
            this.cancelToolStripButton.Name = "cancelToolStripButton";
            this.cancelToolStripButton.Click += new System.EventHandler(this.btnCancel_Click);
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
            this.editToolStripButton.BackColor = System.Drawing.Color.Transparent;
            this.editToolStripButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.editToolStripButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_Edit;
            this.editToolStripButton.Name = "editToolStripButton";
            this.editToolStripButton.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // selectAllToolStripButton
            // 
            resources.ApplyResources(this.selectAllToolStripButton, "selectAllToolStripButton");
            this.selectAllToolStripButton.AutoToolTip = false;
            this.selectAllToolStripButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.activate_all;
            this.selectAllToolStripButton.Name = "selectAllToolStripButton";
            this.selectAllToolStripButton.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // deselectAllToolStripButton
            // 
            resources.ApplyResources(this.deselectAllToolStripButton, "deselectAllToolStripButton");
            this.deselectAllToolStripButton.AutoToolTip = false;
            this.deselectAllToolStripButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.deactivate_all;
            this.deselectAllToolStripButton.Name = "deselectAllToolStripButton";
            this.deselectAllToolStripButton.Click += new System.EventHandler(this.btnDeselectAll_Click);
            // 
            // mainMenu
            // 
            this.mainMenu.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.mainMenu, "mainMenu");
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.systemActivationToolStripMenuItem});
            this.mainMenu.Name = "mainMenu";
            // 
            // systemActivationToolStripMenuItem
            // 
            this.systemActivationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem,
            this.cancelToolStripMenuItem,
            this.toolStripSeparator1,
            this.editToolStripMenuItem,
            this.selectAllToolStripMenuItem,
            this.deselectAllToolStripMenuItem});
            this.systemActivationToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.systemActivationToolStripMenuItem.Name = "systemActivationToolStripMenuItem";
            this.systemActivationToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            resources.ApplyResources(this.systemActivationToolStripMenuItem, "systemActivationToolStripMenuItem");
            // 
            // saveToolStripMenuItem
            // 
            resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // cancelToolStripMenuItem
            // 
            this.cancelToolStripMenuItem.Name = "cancelToolStripMenuItem";
            resources.ApplyResources(this.cancelToolStripMenuItem, "cancelToolStripMenuItem");
            this.cancelToolStripMenuItem.Click += new System.EventHandler(this.btnCancel_Click);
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
            this.editToolStripMenuItem.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // selectAllToolStripMenuItem
            // 
            this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            resources.ApplyResources(this.selectAllToolStripMenuItem, "selectAllToolStripMenuItem");
            this.selectAllToolStripMenuItem.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // deselectAllToolStripMenuItem
            // 
            this.deselectAllToolStripMenuItem.Name = "deselectAllToolStripMenuItem";
            resources.ApplyResources(this.deselectAllToolStripMenuItem, "deselectAllToolStripMenuItem");
            this.deselectAllToolStripMenuItem.Click += new System.EventHandler(this.btnDeselectAll_Click);
            // 
            // SystemActivationDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SystemActivationDialog";
            this.quarorioTabControl.ResumeLayout(false);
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

        private QUARORIO.Controls.QuarorioTabControl quarorioTabControl;
        private System.Windows.Forms.Label lblPrinter;
        private QUARORIO.Controls.QuarorioSeparatorComboBox cbPrinter;
        private System.Windows.Forms.Label lblMedia;
        private QUARORIO.Controls.QuarorioSeparatorComboBox cbCaliSet;
        private System.Windows.Forms.Label lblCaliSet;
        private System.Windows.Forms.Label lblDetails;
        private System.Windows.Forms.ListView lstDetails;
        private System.Windows.Forms.ColumnHeader lcStandards;
        private QUARORIO.Controls.QuarorioComboBoxTree cbMedia;
        private System.Windows.Forms.Label _lblNumberOfSelectedItems;
        private System.Windows.Forms.Panel contentPanel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.MenuStrip mainMenu;
        private System.Windows.Forms.ToolStripMenuItem systemActivationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cancelToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deselectAllToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStrip;
        private QUARORIO.Controls.QuarorioToolStripButton saveToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButton cancelToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButtonSeparator quarorioToolStripButtonSeparator1;
        private QUARORIO.Controls.QuarorioToolStripButton editToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButton selectAllToolStripButton;
        private ManualJobManagerErrorVisualizer systemActivationErrorVisualizer;
        private QUARORIO.Controls.QuarorioToolStripButton deselectAllToolStripButton;
    }
}
