namespace QUARORIO.CP.Dialogs
{
    partial class SmartHotfolderRuleEditDlg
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SmartHotfolderRuleEditDlg));
            this.tbRuleSetName = new System.Windows.Forms.TextBox();
            this.lblRuleSetName = new System.Windows.Forms.Label();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.panelTop = new System.Windows.Forms.Panel();
            this._textBoxSearch = new System.Windows.Forms.TextBox();
            this._pictureBoxSearch = new System.Windows.Forms.PictureBox();
            this.chBoxPutJobInError = new System.Windows.Forms.CheckBox();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rtbProof = new System.Windows.Forms.RichTextBox();
            this.rtbImageName = new System.Windows.Forms.RichTextBox();
            this.lblProofControlTemplate = new System.Windows.Forms.Label();
            this.lblPriority = new System.Windows.Forms.Label();
            this.lblProofControl = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblImageName = new System.Windows.Forms.Label();
            this.lblProofStandard = new System.Windows.Forms.Label();
            this.lblRadioGroup = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panelFileFolder2 = new System.Windows.Forms.Panel();
            this.ffcImageName = new QUARORIO.Controls.OpenFileBox();
            this.lblTest = new System.Windows.Forms.Label();
            this.panelFielFolder = new System.Windows.Forms.Panel();
            this.ffcCustomProfileFolder = new QUARORIO.Controls.OpenDirBox();
            this.rbtSearchProfile = new System.Windows.Forms.RadioButton();
            this.rbtSearchProofStandard = new System.Windows.Forms.RadioButton();
            this.dgvRuleDetails = new QUARORIO.Controls.QUARORIOCustomTable();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.smartHotfolderRuleSetsErrorVisualizer = new ManualJobManagerErrorVisualizer();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.saveToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.cancelToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.quarorioToolStripButtonSeparator1 = new QUARORIO.Controls.QuarorioToolStripButtonSeparator(this.components);
            this.addToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.addMultipleRuleDetailsToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.deleteToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.quarorioToolStripButtonSeparator2 = new QUARORIO.Controls.QuarorioToolStripButtonSeparator(this.components);
            this.helpToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.shfrsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cancelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.addToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addMultipleRuleDetailsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panelBottom.SuspendLayout();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxSearch)).BeginInit();
            this.panel1.SuspendLayout();
            this.panelFileFolder2.SuspendLayout();
            this.panelFielFolder.SuspendLayout();
            this.contentPanel.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.mainMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbRuleSetName
            // 
            resources.ApplyResources(this.tbRuleSetName, "tbRuleSetName");
            this.tbRuleSetName.Name = "tbRuleSetName";
            this.tbRuleSetName.TextChanged += new System.EventHandler(this.tbRuleSetName_TextChanged);
            // 
            // lblRuleSetName
            // 
            resources.ApplyResources(this.lblRuleSetName, "lblRuleSetName");
            this.lblRuleSetName.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.lblRuleSetName.Name = "lblRuleSetName";
            // 
            // panelBottom
            // 
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.BackColor = System.Drawing.Color.FromArgb(174, 198, 222);
            this.panelBottom.Controls.Add(this.panelTop);
            this.panelBottom.Name = "panelBottom";
            // 
            // panelTop
            // 
            this.panelTop.BackColor = System.Drawing.Color.White;
            this.panelTop.Controls.Add(this._textBoxSearch);
            this.panelTop.Controls.Add(this._pictureBoxSearch);
            this.panelTop.Controls.Add(this.chBoxPutJobInError);
            this.panelTop.Controls.Add(this.btnRefresh);
            this.panelTop.Controls.Add(this.panel1);
            this.panelTop.Controls.Add(this.lblRadioGroup);
            this.panelTop.Controls.Add(this.label1);
            this.panelTop.Controls.Add(this.panelFileFolder2);
            this.panelTop.Controls.Add(this.lblTest);
            this.panelTop.Controls.Add(this.panelFielFolder);
            this.panelTop.Controls.Add(this.rbtSearchProfile);
            this.panelTop.Controls.Add(this.rbtSearchProofStandard);
            this.panelTop.Controls.Add(this.dgvRuleDetails);
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Name = "panelTop";
            // 
            // _textBoxSearch
            // 
            resources.ApplyResources(this._textBoxSearch, "_textBoxSearch");
            this._textBoxSearch.Name = "_textBoxSearch";
            this._textBoxSearch.TextChanged += new System.EventHandler(this._textBoxSearch_TextChanged);
            // 
            // _pictureBoxSearch
            // 
            this._pictureBoxSearch.Image = global::QUARORIO.CP.Properties.Resources.search_display_search;
            resources.ApplyResources(this._pictureBoxSearch, "_pictureBoxSearch");
            this._pictureBoxSearch.InitialImage = global::QUARORIO.CP.Properties.Resources.search_display_search;
            this._pictureBoxSearch.Name = "_pictureBoxSearch";
            this._pictureBoxSearch.TabStop = false;
            // 
            // chBoxPutJobInError
            // 
            resources.ApplyResources(this.chBoxPutJobInError, "chBoxPutJobInError");
            this.chBoxPutJobInError.Name = "chBoxPutJobInError";
            this.chBoxPutJobInError.UseVisualStyleBackColor = true;
            this.chBoxPutJobInError.CheckedChanged += new System.EventHandler(this.chBoxPutJobInError_CheckedChanged);
            // 
            // btnRefresh
            // 
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Image = global::QUARORIO.CP.Properties.Resources.tb_16x16px_Refresh;
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.panel1.Controls.Add(this.rtbProof);
            this.panel1.Controls.Add(this.rtbImageName);
            this.panel1.Controls.Add(this.lblProofControlTemplate);
            this.panel1.Controls.Add(this.lblPriority);
            this.panel1.Controls.Add(this.lblProofControl);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.lblImageName);
            this.panel1.Controls.Add(this.lblProofStandard);
            this.panel1.Name = "panel1";
            // 
            // rtbProof
            // 
            this.rtbProof.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.rtbProof.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.rtbProof, "rtbProof");
            this.rtbProof.Name = "rtbProof";
            this.rtbProof.ReadOnly = true;
            // 
            // rtbImageName
            // 
            this.rtbImageName.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.rtbImageName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.rtbImageName, "rtbImageName");
            this.rtbImageName.Name = "rtbImageName";
            this.rtbImageName.ReadOnly = true;
            // 
            // lblProofControlTemplate
            // 
            resources.ApplyResources(this.lblProofControlTemplate, "lblProofControlTemplate");
            this.lblProofControlTemplate.AutoEllipsis = true;
            this.lblProofControlTemplate.ForeColor = System.Drawing.Color.Black;
            this.lblProofControlTemplate.Name = "lblProofControlTemplate";
            // 
            // lblPriority
            // 
            resources.ApplyResources(this.lblPriority, "lblPriority");
            this.lblPriority.AutoEllipsis = true;
            this.lblPriority.ForeColor = System.Drawing.Color.Black;
            this.lblPriority.Name = "lblPriority";
            // 
            // lblProofControl
            // 
            resources.ApplyResources(this.lblProofControl, "lblProofControl");
            this.lblProofControl.AutoEllipsis = true;
            this.lblProofControl.ForeColor = System.Drawing.Color.Black;
            this.lblProofControl.Name = "lblProofControl";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.AutoEllipsis = true;
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Name = "label3";
            // 
            // lblImageName
            // 
            resources.ApplyResources(this.lblImageName, "lblImageName");
            this.lblImageName.AutoEllipsis = true;
            this.lblImageName.ForeColor = System.Drawing.Color.Black;
            this.lblImageName.Name = "lblImageName";
            // 
            // lblProofStandard
            // 
            resources.ApplyResources(this.lblProofStandard, "lblProofStandard");
            this.lblProofStandard.AutoEllipsis = true;
            this.lblProofStandard.ForeColor = System.Drawing.Color.Black;
            this.lblProofStandard.Name = "lblProofStandard";
            // 
            // lblRadioGroup
            // 
            resources.ApplyResources(this.lblRadioGroup, "lblRadioGroup");
            this.lblRadioGroup.Name = "lblRadioGroup";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Name = "label1";
            // 
            // panelFileFolder2
            // 
            resources.ApplyResources(this.panelFileFolder2, "panelFileFolder2");
            this.panelFileFolder2.Controls.Add(this.ffcImageName);
            this.panelFileFolder2.Name = "panelFileFolder2";
            // 
            // ffcImageName
            // 
            this.ffcImageName.DefaultPathForOpenFileDlg = "";
            this.ffcImageName.dialogDir = "";
            this.ffcImageName.dialogFilename = "";
            this.ffcImageName.dialogFilter = "";
            this.ffcImageName.dialogTitle = "";
            resources.ApplyResources(this.ffcImageName, "ffcImageName");
            this.ffcImageName.EnableTextBox = true;
            this.ffcImageName.ExtraValidator = null;
            this.ffcImageName.fileName = "";
            this.ffcImageName.FireOnlyIfExist = false;
            this.ffcImageName.FullPathToolTip = false;
            this.ffcImageName.Multiselect = false;
            this.ffcImageName.Name = "ffcImageName";
            this.ffcImageName.onlyDialog = false;
            this.ffcImageName.validateName = false;
            this.ffcImageName.Enter += new System.EventHandler(this.ffcImageName_Enter);
            this.ffcImageName.Leave += new System.EventHandler(this.ffcImageName_Leave);
            // 
            // lblTest
            // 
            resources.ApplyResources(this.lblTest, "lblTest");
            this.lblTest.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.lblTest.Name = "lblTest";
            // 
            // panelFielFolder
            // 
            resources.ApplyResources(this.panelFielFolder, "panelFielFolder");
            this.panelFielFolder.Controls.Add(this.ffcCustomProfileFolder);
            this.panelFielFolder.Name = "panelFielFolder";
            // 
            // ffcCustomProfileFolder
            // 
            this.ffcCustomProfileFolder.BackColor = System.Drawing.Color.White;
            this.ffcCustomProfileFolder.dialogDescription = "";
            this.ffcCustomProfileFolder.dialogStart = "";
            resources.ApplyResources(this.ffcCustomProfileFolder, "ffcCustomProfileFolder");
            this.ffcCustomProfileFolder.folderName = "";
            this.ffcCustomProfileFolder.Name = "ffcCustomProfileFolder";
            this.ffcCustomProfileFolder.onlyDialog = false;
            this.ffcCustomProfileFolder.ReadOnly = false;
            this.ffcCustomProfileFolder.validateName = true;
            this.ffcCustomProfileFolder.FolderNameChanged += new QUARORIO.Controls.OpenDirBox.FolderNameChangedEvent(this.ffcCustomProfileFolder_FolderNameChanged);
            // 
            // rbtSearchProfile
            // 
            resources.ApplyResources(this.rbtSearchProfile, "rbtSearchProfile");
            this.rbtSearchProfile.Name = "rbtSearchProfile";
            this.rbtSearchProfile.UseVisualStyleBackColor = true;
            this.rbtSearchProfile.CheckedChanged += new System.EventHandler(this.rbtSearchProfile_CheckedChanged);
            // 
            // rbtSearchProofStandard
            // 
            resources.ApplyResources(this.rbtSearchProofStandard, "rbtSearchProofStandard");
            this.rbtSearchProofStandard.Checked = true;
            this.rbtSearchProofStandard.Name = "rbtSearchProofStandard";
            this.rbtSearchProofStandard.TabStop = true;
            this.rbtSearchProofStandard.UseVisualStyleBackColor = true;
            this.rbtSearchProofStandard.CheckedChanged += new System.EventHandler(this.rbtSearchProofStandard_CheckedChanged);
            // 
            // dgvRuleDetails
            // 
            resources.ApplyResources(this.dgvRuleDetails, "dgvRuleDetails");
            this.dgvRuleDetails.AutoGenerateColumns = false;
            this.dgvRuleDetails.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvRuleDetails.BackColor = System.Drawing.Color.FromArgb(96, 144, 190);
            this.dgvRuleDetails.BackgroundColor = System.Drawing.Color.White;
            this.dgvRuleDetails.ColumnHeadersHeight = 24;
            this.dgvRuleDetails.EdgeColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.dgvRuleDetails.ForeColor = System.Drawing.Color.Black;
            this.dgvRuleDetails.Name = "dgvRuleDetails";
            this.dgvRuleDetails.OwnerSortable = true;
            this.dgvRuleDetails.ResizeLastColumnBeyondRightEdge = false;
            this.dgvRuleDetails.ShowCellToolTips = true;
            this.dgvRuleDetails.ShowSortBar = true;
            this.dgvRuleDetails.TrimTextBoxCellText = true;
            this.dgvRuleDetails.OrderPositionButtonPressedEvent += new System.EventHandler<QUARORIO.Controls.QUARORIOCustomTablePosButtonEventArgs>(this.dgvRuleDetails_OrderPositionButtonPressedEvent);
            this.dgvRuleDetails.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvRuleDetails_CellValueChanged);
            // 
            // contentPanel
            // 
            this.contentPanel.Controls.Add(this.panelBottom);
            this.contentPanel.Controls.Add(this.lblRuleSetName);
            this.contentPanel.Controls.Add(this.tbRuleSetName);
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.smartHotfolderRuleSetsErrorVisualizer, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.contentPanel, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.toolStrip, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.mainMenu, 0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.CellPaint += new System.Windows.Forms.TableLayoutCellPaintEventHandler(this.tableLayoutPanel_CellPaint);
            // 
            // smartHotfolderRuleSetsErrorVisualizer
            // 
            this.smartHotfolderRuleSetsErrorVisualizer.BackColor = System.Drawing.Color.Transparent;
            this.smartHotfolderRuleSetsErrorVisualizer.DefaultReadyMessage = "Ready.";
            resources.ApplyResources(this.smartHotfolderRuleSetsErrorVisualizer, "smartHotfolderRuleSetsErrorVisualizer");
            this.smartHotfolderRuleSetsErrorVisualizer.Name = "smartHotfolderRuleSetsErrorVisualizer";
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
            this.addToolStripButton,
            this.addMultipleRuleDetailsToolStripButton,
            this.deleteToolStripButton,
            this.quarorioToolStripButtonSeparator2,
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
            // addToolStripButton
            // 
            resources.ApplyResources(this.addToolStripButton, "addToolStripButton");
            this.addToolStripButton.AutoToolTip = false;
            this.addToolStripButton.Image = global::QUARORIO.CP.Properties.Resources.tb_32x32px_Add;
            this.addToolStripButton.Name = "addToolStripButton";
            this.addToolStripButton.Click += new System.EventHandler(this.btnAddRuleDetail_Click);
            // 
            // addMultipleRuleDetailsToolStripButton
            // 
            resources.ApplyResources(this.addMultipleRuleDetailsToolStripButton, "addMultipleRuleDetailsToolStripButton");
            this.addMultipleRuleDetailsToolStripButton.AutoToolTip = false;
            this.addMultipleRuleDetailsToolStripButton.Image = global::QUARORIO.CP.Properties.Resources.tb_32x32px_AddMultiple;
            this.addMultipleRuleDetailsToolStripButton.Name = "addMultipleRuleDetailsToolStripButton";
            this.addMultipleRuleDetailsToolStripButton.Click += new System.EventHandler(this.btnAddMultipleRuleDetails_Click);
            // 
            // deleteToolStripButton
            // 
            resources.ApplyResources(this.deleteToolStripButton, "deleteToolStripButton");
            this.deleteToolStripButton.AutoToolTip = false;
            this.deleteToolStripButton.Image = global::QUARORIO.CP.Properties.Resources.tb_32x32px_Delete;
            this.deleteToolStripButton.Name = "deleteToolStripButton";
            this.deleteToolStripButton.Click += new System.EventHandler(this.btnDeleteRuleDetail_Click);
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
            this.helpToolStripButton.Image = global::QUARORIO.CP.Properties.Resources.mjm_show_help;
            this.helpToolStripButton.Name = "helpToolStripButton";
            this.helpToolStripButton.Click += new System.EventHandler(this.helpToolStripButton_Click);
            // 
            // mainMenu
            // 
            this.mainMenu.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.mainMenu, "mainMenu");
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.shfrsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.mainMenu.Name = "mainMenu";
            // 
            // shfrsToolStripMenuItem
            // 
            this.shfrsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem,
            this.cancelToolStripMenuItem,
            this.toolStripSeparator1,
            this.addToolStripMenuItem,
            this.addMultipleRuleDetailsToolStripMenuItem,
            this.deleteToolStripMenuItem});
            this.shfrsToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.shfrsToolStripMenuItem.Name = "shfrsToolStripMenuItem";
            this.shfrsToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            resources.ApplyResources(this.shfrsToolStripMenuItem, "shfrsToolStripMenuItem");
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
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // addToolStripMenuItem
            // 
            this.addToolStripMenuItem.Name = "addToolStripMenuItem";
            resources.ApplyResources(this.addToolStripMenuItem, "addToolStripMenuItem");
            this.addToolStripMenuItem.Click += new System.EventHandler(this.btnAddRuleDetail_Click);
            // 
            // addMultipleRuleDetailsToolStripMenuItem
            // 
            this.addMultipleRuleDetailsToolStripMenuItem.Name = "addMultipleRuleDetailsToolStripMenuItem";
            resources.ApplyResources(this.addMultipleRuleDetailsToolStripMenuItem, "addMultipleRuleDetailsToolStripMenuItem");
            this.addMultipleRuleDetailsToolStripMenuItem.Click += new System.EventHandler(this.btnAddMultipleRuleDetails_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.btnDeleteRuleDetail_Click);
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
            // SmartHotfolderRuleEditDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "SmartHotfolderRuleEditDlg";
            this.Load += new System.EventHandler(this.SmartHotfolderRuleEditDlg_Load);
            this.panelBottom.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxSearch)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panelFileFolder2.ResumeLayout(false);
            this.panelFielFolder.ResumeLayout(false);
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

        private System.Windows.Forms.TextBox tbRuleSetName;
        private System.Windows.Forms.Label lblRuleSetName;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.RadioButton rbtSearchProfile;
        private System.Windows.Forms.RadioButton rbtSearchProofStandard;
        private QUARORIO.Controls.QUARORIOCustomTable dgvRuleDetails;
        private QUARORIO.Controls.OpenDirBox ffcCustomProfileFolder;
        private System.Windows.Forms.Panel panelFielFolder;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panelFileFolder2;
        private System.Windows.Forms.Label lblTest;
        private System.Windows.Forms.Label lblProofStandard;
        private System.Windows.Forms.Label lblImageName;
        private System.Windows.Forms.Label lblRadioGroup;
        private QUARORIO.Controls.OpenFileBox ffcImageName;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblProofControl;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Label lblProofControlTemplate;
        private System.Windows.Forms.Label lblPriority;
        private System.Windows.Forms.RichTextBox rtbProof;
        private System.Windows.Forms.RichTextBox rtbImageName;
        private System.Windows.Forms.TextBox _textBoxSearch;
        private System.Windows.Forms.PictureBox _pictureBoxSearch;
        private System.Windows.Forms.CheckBox chBoxPutJobInError;
        private System.Windows.Forms.Panel contentPanel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.MenuStrip mainMenu;
        private System.Windows.Forms.ToolStripMenuItem shfrsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cancelToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem addToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showHelpToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStrip;
        private QUARORIO.Controls.QuarorioToolStripButton saveToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButton cancelToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButtonSeparator quarorioToolStripButtonSeparator1;
        private QUARORIO.Controls.QuarorioToolStripButton addToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButton deleteToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButtonSeparator quarorioToolStripButtonSeparator2;
        private QUARORIO.Controls.QuarorioToolStripButton helpToolStripButton;
        private ManualJobManagerErrorVisualizer smartHotfolderRuleSetsErrorVisualizer;
        private QUARORIO.Controls.QuarorioToolStripButton addMultipleRuleDetailsToolStripButton;
        private System.Windows.Forms.ToolStripMenuItem addMultipleRuleDetailsToolStripMenuItem;
    }
}
