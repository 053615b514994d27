namespace QUARORIO.CP.Dialogs.CaliContainers
{
    partial class QuarorioNewCaliContainerDialog
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioNewCaliContainerDialog));
            this.btcMainTabControl = new QUARORIO.Controls.ButtonTabControl();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.calibrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cancelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeImportCaliSetDlgToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addCalibrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteCalibrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.duplicateCalibrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setAsReferenceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.measurementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addMeasurementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteMeasuremenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.calibrationErrorVisualizer = new ManualJobManagerErrorVisualizer();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.saveToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.cancelToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.closeImportCaliSetDlgToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.quarorioToolStripButtonSeparator1 = new QUARORIO.Controls.QuarorioToolStripButtonSeparator(this.components);
            this.addToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.deleteToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.duplicateToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.setAsReferenceToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.quarorioToolStripButtonSeparator2 = new QUARORIO.Controls.QuarorioToolStripButtonSeparator(this.components);
            this.addMeasurementToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.deleteMeasurementToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.quarorioToolStripButtonSeparator3 = new QUARORIO.Controls.QuarorioToolStripButtonSeparator(this.components);
            this.helpToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.tableLayoutPanel.SuspendLayout();
            this.mainMenu.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // btcMainTabControl
            // 
            this.btcMainTabControl.BackColor = System.Drawing.Color.White;
            this.btcMainTabControl.ButtonListTop = 13;
            this.btcMainTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btcMainTabControl.Location = new System.Drawing.Point(0, 140);
            this.btcMainTabControl.Margin = new System.Windows.Forms.Padding(0);
            this.btcMainTabControl.Name = "btcMainTabControl";
            this.btcMainTabControl.NavigationBarWidth = 172;
            this.btcMainTabControl.Size = new System.Drawing.Size(919, 383);
            this.btcMainTabControl.TabIndex = 0;
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 1;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.Controls.Add(this.mainMenu, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.calibrationErrorVisualizer, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.btcMainTabControl, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.toolStrip, 0, 1);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 4;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 64F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 52F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(919, 523);
            this.tableLayoutPanel.TabIndex = 4;
            this.tableLayoutPanel.CellPaint += new System.Windows.Forms.TableLayoutCellPaintEventHandler(this.tableLayoutPanel_CellPaint);
            // 
            // mainMenu
            // 
            this.mainMenu.BackColor = System.Drawing.Color.LightGray;
            this.mainMenu.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainMenu.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mainMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.calibrationToolStripMenuItem,
            this.printSettingsToolStripMenuItem,
            this.measurementToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.mainMenu.Location = new System.Drawing.Point(0, 0);
            this.mainMenu.Name = "mainMenu";
            this.mainMenu.Size = new System.Drawing.Size(919, 24);
            this.mainMenu.TabIndex = 10;
            this.mainMenu.Text = "menuStrip1";
            // 
            // calibrationToolStripMenuItem
            // 
            this.calibrationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem,
            this.cancelToolStripMenuItem,
            this.closeImportCaliSetDlgToolStripMenuItem});
            this.calibrationToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.calibrationToolStripMenuItem.Name = "calibrationToolStripMenuItem";
            this.calibrationToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.calibrationToolStripMenuItem.Size = new System.Drawing.Size(73, 20);
            this.calibrationToolStripMenuItem.Text = "Calibration";
            this.calibrationToolStripMenuItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Enabled = false;
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(113, 22);
            this.saveToolStripMenuItem.Text = "Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripButton_Click);
            // 
            // cancelToolStripMenuItem
            // 
            this.cancelToolStripMenuItem.Name = "cancelToolStripMenuItem";
            this.cancelToolStripMenuItem.Size = new System.Drawing.Size(113, 22);
            this.cancelToolStripMenuItem.Text = "Cancel";
            this.cancelToolStripMenuItem.Click += new System.EventHandler(this.cancelToolStripButton_Click);
            // 
            // closeImportCaliSetDlgToolStripMenuItem
            // 
            this.closeImportCaliSetDlgToolStripMenuItem.Name = "closeImportCaliSetDlgToolStripMenuItem";
            this.closeImportCaliSetDlgToolStripMenuItem.Size = new System.Drawing.Size(113, 22);
            this.closeImportCaliSetDlgToolStripMenuItem.Text = "Close";
            this.closeImportCaliSetDlgToolStripMenuItem.Visible = false;
            this.closeImportCaliSetDlgToolStripMenuItem.Click += new System.EventHandler(this.closeImportCaliSetDlgToolStripButton_Click);
            // 
            // printSettingsToolStripMenuItem
            // 
            this.printSettingsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addCalibrationToolStripMenuItem,
            this.deleteCalibrationToolStripMenuItem,
            this.duplicateCalibrationToolStripMenuItem,
            this.setAsReferenceToolStripMenuItem});
            this.printSettingsToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.printSettingsToolStripMenuItem.Name = "printSettingsToolStripMenuItem";
            this.printSettingsToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.printSettingsToolStripMenuItem.Size = new System.Drawing.Size(87, 20);
            this.printSettingsToolStripMenuItem.Text = "Print Settings";
            this.printSettingsToolStripMenuItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.printSettingsToolStripMenuItem.Visible = false;
            // 
            // addCalibrationToolStripMenuItem
            // 
            this.addCalibrationToolStripMenuItem.Enabled = false;
            this.addCalibrationToolStripMenuItem.Name = "addCalibrationToolStripMenuItem";
            this.addCalibrationToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.addCalibrationToolStripMenuItem.Text = "Add";
            this.addCalibrationToolStripMenuItem.Click += new System.EventHandler(this.addToolStripButton_Click);
            // 
            // deleteCalibrationToolStripMenuItem
            // 
            this.deleteCalibrationToolStripMenuItem.Enabled = false;
            this.deleteCalibrationToolStripMenuItem.Name = "deleteCalibrationToolStripMenuItem";
            this.deleteCalibrationToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.deleteCalibrationToolStripMenuItem.Text = "Delete";
            this.deleteCalibrationToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripButton_Click);
            // 
            // duplicateCalibrationToolStripMenuItem
            // 
            this.duplicateCalibrationToolStripMenuItem.Enabled = false;
            this.duplicateCalibrationToolStripMenuItem.Name = "duplicateCalibrationToolStripMenuItem";
            this.duplicateCalibrationToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.duplicateCalibrationToolStripMenuItem.Text = "Duplicate";
            this.duplicateCalibrationToolStripMenuItem.Click += new System.EventHandler(this.duplicateToolStripButton_Click);
            // 
            // setAsReferenceToolStripMenuItem
            // 
            this.setAsReferenceToolStripMenuItem.Enabled = false;
            this.setAsReferenceToolStripMenuItem.Name = "setAsReferenceToolStripMenuItem";
            this.setAsReferenceToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.setAsReferenceToolStripMenuItem.Text = "Set As Reference";
            this.setAsReferenceToolStripMenuItem.Click += new System.EventHandler(this.setAsReferenceToolStripButton_Click);
            // 
            // measurementToolStripMenuItem
            // 
            this.measurementToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addMeasurementToolStripMenuItem,
            this.deleteMeasuremenToolStripMenuItem});
            this.measurementToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.measurementToolStripMenuItem.Name = "measurementToolStripMenuItem";
            this.measurementToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.measurementToolStripMenuItem.Size = new System.Drawing.Size(88, 20);
            this.measurementToolStripMenuItem.Text = "Measurement";
            this.measurementToolStripMenuItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.measurementToolStripMenuItem.Visible = false;
            // 
            // addMeasurementToolStripMenuItem
            // 
            this.addMeasurementToolStripMenuItem.Enabled = false;
            this.addMeasurementToolStripMenuItem.Name = "addMeasurementToolStripMenuItem";
            this.addMeasurementToolStripMenuItem.Size = new System.Drawing.Size(111, 22);
            this.addMeasurementToolStripMenuItem.Text = "Add";
            this.addMeasurementToolStripMenuItem.Click += new System.EventHandler(this.addMeasurementToolStripButton_Click);
            // 
            // deleteMeasuremenToolStripMenuItem
            // 
            this.deleteMeasuremenToolStripMenuItem.Enabled = false;
            this.deleteMeasuremenToolStripMenuItem.Name = "deleteMeasuremenToolStripMenuItem";
            this.deleteMeasuremenToolStripMenuItem.Size = new System.Drawing.Size(111, 22);
            this.deleteMeasuremenToolStripMenuItem.Text = "Delete";
            this.deleteMeasuremenToolStripMenuItem.Click += new System.EventHandler(this.deleteMeasurementToolStripButton_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showHelpToolStripMenuItem});
            this.helpToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(36, 20);
            this.helpToolStripMenuItem.Text = "Help";
            this.helpToolStripMenuItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // showHelpToolStripMenuItem
            // 
            this.showHelpToolStripMenuItem.Name = "showHelpToolStripMenuItem";
            this.showHelpToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.showHelpToolStripMenuItem.Text = "Show Help";
            this.showHelpToolStripMenuItem.Click += new System.EventHandler(this.helpToolStripButton_Click);
            // 
            // calibrationErrorVisualizer
            // 
            this.calibrationErrorVisualizer.BackColor = System.Drawing.Color.Transparent;
            this.calibrationErrorVisualizer.DefaultReadyMessage = "Ready.";
            this.calibrationErrorVisualizer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.calibrationErrorVisualizer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.calibrationErrorVisualizer.Location = new System.Drawing.Point(0, 88);
            this.calibrationErrorVisualizer.Margin = new System.Windows.Forms.Padding(0);
            this.calibrationErrorVisualizer.Name = "calibrationErrorVisualizer";
            this.calibrationErrorVisualizer.Size = new System.Drawing.Size(919, 52);
            this.calibrationErrorVisualizer.TabIndex = 11;
            // 
            // toolStrip
            // 
            this.toolStrip.AutoSize = false;
            this.toolStrip.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(233)))), ((int)(((byte)(242)))));
            this.toolStrip.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripButton,
            this.cancelToolStripButton,
            this.closeImportCaliSetDlgToolStripButton,
            this.quarorioToolStripButtonSeparator1,
            this.addToolStripButton,
            this.deleteToolStripButton,
            this.duplicateToolStripButton,
            this.setAsReferenceToolStripButton,
            this.quarorioToolStripButtonSeparator2,
            this.addMeasurementToolStripButton,
            this.deleteMeasurementToolStripButton,
            this.quarorioToolStripButtonSeparator3,
            this.helpToolStripButton});
            this.toolStrip.Location = new System.Drawing.Point(0, 24);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(919, 64);
            this.toolStrip.TabIndex = 12;
            // 
            // saveToolStripButton
            // 
            this.saveToolStripButton.AutoSize = false;
            this.saveToolStripButton.AutoToolTip = false;
            this.saveToolStripButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_Save;
            this.saveToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Size = new System.Drawing.Size(87, 62);
            this.saveToolStripButton.Text = "Save & Close";
            this.saveToolStripButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.saveToolStripButton.ToolTipText = "Save and Close";
            this.saveToolStripButton.Click += new System.EventHandler(this.saveToolStripButton_Click);
            // 
            // cancelToolStripButton
            // 
            this.cancelToolStripButton.AutoSize = false;
            this.cancelToolStripButton.AutoToolTip = false;
            this.cancelToolStripButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_Cancel;
            this.cancelToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cancelToolStripButton.Name = "cancelToolStripButton";
            this.cancelToolStripButton.Size = new System.Drawing.Size(52, 62);
            this.cancelToolStripButton.Text = "Cancel";
            this.cancelToolStripButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cancelToolStripButton.ToolTipText = "Cancel";
            this.cancelToolStripButton.Click += new System.EventHandler(this.cancelToolStripButton_Click);
            // 
            // closeImportCaliSetDlgToolStripButton
            // 
            this.closeImportCaliSetDlgToolStripButton.AutoSize = false;
            this.closeImportCaliSetDlgToolStripButton.AutoToolTip = false;
            this.closeImportCaliSetDlgToolStripButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.ready_icon;
            this.closeImportCaliSetDlgToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.closeImportCaliSetDlgToolStripButton.Name = "closeImportCaliSetDlgToolStripButton";
            this.closeImportCaliSetDlgToolStripButton.Size = new System.Drawing.Size(46, 62);
            this.closeImportCaliSetDlgToolStripButton.Text = "Close";
            this.closeImportCaliSetDlgToolStripButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.closeImportCaliSetDlgToolStripButton.ToolTipText = "Close";
            this.closeImportCaliSetDlgToolStripButton.Visible = false;
            this.closeImportCaliSetDlgToolStripButton.Click += new System.EventHandler(this.closeImportCaliSetDlgToolStripButton_Click);
            // 
            // quarorioToolStripButtonSeparator1
            // 
            this.quarorioToolStripButtonSeparator1.AutoSize = false;
            this.quarorioToolStripButtonSeparator1.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.quarorioToolStripButtonSeparator1.Name = "quarorioToolStripButtonSeparator1";
            this.quarorioToolStripButtonSeparator1.Size = new System.Drawing.Size(2, 64);
            // 
            // addToolStripButton
            // 
            this.addToolStripButton.AutoSize = false;
            this.addToolStripButton.AutoToolTip = false;
            this.addToolStripButton.Enabled = false;
            this.addToolStripButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_Add;
            this.addToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addToolStripButton.Name = "addToolStripButton";
            this.addToolStripButton.Size = new System.Drawing.Size(42, 62);
            this.addToolStripButton.Text = "Add";
            this.addToolStripButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.addToolStripButton.ToolTipText = "Add";
            this.addToolStripButton.Visible = false;
            this.addToolStripButton.Click += new System.EventHandler(this.addToolStripButton_Click);
            // 
            // deleteToolStripButton
            // 
            this.deleteToolStripButton.AutoSize = false;
            this.deleteToolStripButton.AutoToolTip = false;
            this.deleteToolStripButton.Enabled = false;
            this.deleteToolStripButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_Delete;
            this.deleteToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteToolStripButton.Name = "deleteToolStripButton";
            this.deleteToolStripButton.Size = new System.Drawing.Size(51, 62);
            this.deleteToolStripButton.Text = "Delete";
            this.deleteToolStripButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.deleteToolStripButton.ToolTipText = "Delete";
            this.deleteToolStripButton.Visible = false;
            this.deleteToolStripButton.Click += new System.EventHandler(this.deleteToolStripButton_Click);
            // 
            // duplicateToolStripButton
            // 
            this.duplicateToolStripButton.AutoSize = false;
            this.duplicateToolStripButton.AutoToolTip = false;
            this.duplicateToolStripButton.Enabled = false;
            this.duplicateToolStripButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_Duplicate;
            this.duplicateToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.duplicateToolStripButton.Name = "duplicateToolStripButton";
            this.duplicateToolStripButton.Size = new System.Drawing.Size(68, 62);
            this.duplicateToolStripButton.Text = "Duplicate";
            this.duplicateToolStripButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.duplicateToolStripButton.ToolTipText = "Duplicate";
            this.duplicateToolStripButton.Visible = false;
            this.duplicateToolStripButton.Click += new System.EventHandler(this.duplicateToolStripButton_Click);
            // 
            // setAsReferenceToolStripButton
            // 
            this.setAsReferenceToolStripButton.AutoSize = false;
            this.setAsReferenceToolStripButton.AutoToolTip = false;
            this.setAsReferenceToolStripButton.Enabled = false;
            this.setAsReferenceToolStripButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_ReferencePrintSetting;
            this.setAsReferenceToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.setAsReferenceToolStripButton.Name = "setAsReferenceToolStripButton";
            this.setAsReferenceToolStripButton.Size = new System.Drawing.Size(107, 62);
            this.setAsReferenceToolStripButton.Text = "Set As Reference";
            this.setAsReferenceToolStripButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.setAsReferenceToolStripButton.ToolTipText = "Set As Reference Print Settings";
            this.setAsReferenceToolStripButton.Visible = false;
            this.setAsReferenceToolStripButton.Click += new System.EventHandler(this.setAsReferenceToolStripButton_Click);
            // 
            // quarorioToolStripButtonSeparator2
            // 
            this.quarorioToolStripButtonSeparator2.AutoSize = false;
            this.quarorioToolStripButtonSeparator2.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.quarorioToolStripButtonSeparator2.Name = "quarorioToolStripButtonSeparator2";
            this.quarorioToolStripButtonSeparator2.Size = new System.Drawing.Size(2, 64);
            this.quarorioToolStripButtonSeparator2.Visible = false;
            // 
            // addMeasurementToolStripButton
            // 
            this.addMeasurementToolStripButton.AutoSize = false;
            this.addMeasurementToolStripButton.AutoToolTip = false;
            this.addMeasurementToolStripButton.Enabled = false;
            this.addMeasurementToolStripButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_Add;
            this.addMeasurementToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addMeasurementToolStripButton.Name = "addMeasurementToolStripButton";
            this.addMeasurementToolStripButton.Size = new System.Drawing.Size(42, 62);
            this.addMeasurementToolStripButton.Text = "Add";
            this.addMeasurementToolStripButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.addMeasurementToolStripButton.ToolTipText = "Add";
            this.addMeasurementToolStripButton.Visible = false;
            this.addMeasurementToolStripButton.Click += new System.EventHandler(this.addMeasurementToolStripButton_Click);
            // 
            // deleteMeasurementToolStripButton
            // 
            this.deleteMeasurementToolStripButton.AutoSize = false;
            this.deleteMeasurementToolStripButton.AutoToolTip = false;
            this.deleteMeasurementToolStripButton.Enabled = false;
            this.deleteMeasurementToolStripButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_Delete;
            this.deleteMeasurementToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteMeasurementToolStripButton.Name = "deleteMeasurementToolStripButton";
            this.deleteMeasurementToolStripButton.Size = new System.Drawing.Size(51, 62);
            this.deleteMeasurementToolStripButton.Text = "Delete";
            this.deleteMeasurementToolStripButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.deleteMeasurementToolStripButton.ToolTipText = "Delete";
            this.deleteMeasurementToolStripButton.Visible = false;
            this.deleteMeasurementToolStripButton.Click += new System.EventHandler(this.deleteMeasurementToolStripButton_Click);
            // 
            // quarorioToolStripButtonSeparator3
            // 
            this.quarorioToolStripButtonSeparator3.AutoSize = false;
            this.quarorioToolStripButtonSeparator3.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.quarorioToolStripButtonSeparator3.Name = "quarorioToolStripButtonSeparator3";
            this.quarorioToolStripButtonSeparator3.Size = new System.Drawing.Size(2, 64);
            this.quarorioToolStripButtonSeparator3.Visible = false;
            // 
            // helpToolStripButton
            // 
            this.helpToolStripButton.AutoSize = false;
            this.helpToolStripButton.AutoToolTip = false;
            this.helpToolStripButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.tb_32x32px_ShowHelp;
            this.helpToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.helpToolStripButton.Name = "helpToolStripButton";
            this.helpToolStripButton.Size = new System.Drawing.Size(42, 62);
            this.helpToolStripButton.Text = "Help";
            this.helpToolStripButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.helpToolStripButton.ToolTipText = "Help";
            this.helpToolStripButton.Click += new System.EventHandler(this.helpToolStripButton_Click);
            // 
            // QuarorioNewCaliContainerDialog
            // 
            this.AccessibleName = "quarorioNewCaliContainerDialog";
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(919, 523);
            this.Controls.Add(this.tableLayoutPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(935, 561);
            this.Name = "QuarorioNewCaliContainerDialog";
            this.ShowInTaskbar = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.QuarorioNewCaliContainerDialog_Load);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private QUARORIO.Controls.ButtonTabControl btcMainTabControl;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.MenuStrip mainMenu;
        private System.Windows.Forms.ToolStripMenuItem calibrationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cancelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showHelpToolStripMenuItem;
        private ManualJobManagerErrorVisualizer calibrationErrorVisualizer;
        private System.Windows.Forms.ToolStrip toolStrip;
        private QUARORIO.Controls.QuarorioToolStripButton cancelToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButton saveToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButtonSeparator quarorioToolStripButtonSeparator3;
        private QUARORIO.Controls.QuarorioToolStripButton helpToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButtonSeparator quarorioToolStripButtonSeparator1;
        private QUARORIO.Controls.QuarorioToolStripButton addToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButton deleteToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButton duplicateToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButton setAsReferenceToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButtonSeparator quarorioToolStripButtonSeparator2;
        private QUARORIO.Controls.QuarorioToolStripButton addMeasurementToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButton deleteMeasurementToolStripButton;
        private System.Windows.Forms.ToolStripMenuItem printSettingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addCalibrationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteCalibrationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem duplicateCalibrationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setAsReferenceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem measurementToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addMeasurementToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteMeasuremenToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripButton closeImportCaliSetDlgToolStripButton;
        private System.Windows.Forms.ToolStripMenuItem closeImportCaliSetDlgToolStripMenuItem;
    }
}
