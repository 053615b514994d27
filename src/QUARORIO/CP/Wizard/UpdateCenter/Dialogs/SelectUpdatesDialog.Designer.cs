namespace QUARORIO.CP.Wizard.UpdateCenter.Dialogs
{
    partial class SelectUpdatesDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectUpdatesDialog));
            this._splitContainer = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this._tbSearchList = new System.Windows.Forms.TextBox();
            this._btnDeselectAll = new System.Windows.Forms.Button();
            this._btnSelectAll = new System.Windows.Forms.Button();
            this._picBoxSearch = new System.Windows.Forms.PictureBox();
            this._picboxCollapseExpandRightPanel = new System.Windows.Forms.PictureBox();
            this._lvUpdateItems = new System.Windows.Forms.ListView();
            this.sourceHeader = new System.Windows.Forms.ColumnHeader();
            this.updateTypeHeader = new System.Windows.Forms.ColumnHeader();
            this.nameHeader = new System.Windows.Forms.ColumnHeader();
            this.versionHeader = new System.Windows.Forms.ColumnHeader();
            this.dateHeader = new System.Windows.Forms.ColumnHeader();
            this.scrollingPanel = new System.Windows.Forms.Panel();
            this.quarorioGroupBoxName = new QUARORIO.Controls.QUARORIOGroupBox();
            this.labelName = new System.Windows.Forms.Label();
            this.quarorioGroupBoxVersion = new QUARORIO.Controls.QUARORIOGroupBox();
            this.labelVersion = new System.Windows.Forms.Label();
            this.quarorioGroupBoxErrorUpdateType = new QUARORIO.Controls.QUARORIOGroupBox();
            this.labelUpdateType = new System.Windows.Forms.Label();
            this.panelErrorMessage = new System.Windows.Forms.Panel();
            this.btnRepository = new System.Windows.Forms.Button();
            this.quarorioGroupBoxSize = new QUARORIO.Controls.QUARORIOGroupBox();
            this.labelSize = new System.Windows.Forms.Label();
            this.quarorioGroupBoxDate = new QUARORIO.Controls.QUARORIOGroupBox();
            this.labelDate = new System.Windows.Forms.Label();
            this.quarorioGroupBoxOwner = new QUARORIO.Controls.QUARORIOGroupBox();
            this.labelOwner = new System.Windows.Forms.Label();
            this.quarorioGroupBoxDependencies = new QUARORIO.Controls.QUARORIOGroupBox();
            this.panelLabels = new System.Windows.Forms.Panel();
            this._btnCancel = new System.Windows.Forms.Button();
            this._lblUpdateInfo = new System.Windows.Forms.Label();
            this.toolTipShortDescription = new System.Windows.Forms.ToolTip(this.components);
            this._btnOk = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer)).BeginInit();
            this._splitContainer.Panel1.SuspendLayout();
            this._splitContainer.Panel2.SuspendLayout();
            this._splitContainer.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._picBoxSearch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._picboxCollapseExpandRightPanel)).BeginInit();
            this.scrollingPanel.SuspendLayout();
            this.quarorioGroupBoxName.SuspendLayout();
            this.quarorioGroupBoxVersion.SuspendLayout();
            this.quarorioGroupBoxErrorUpdateType.SuspendLayout();
            this.quarorioGroupBoxSize.SuspendLayout();
            this.quarorioGroupBoxDate.SuspendLayout();
            this.quarorioGroupBoxOwner.SuspendLayout();
            this.quarorioGroupBoxDependencies.SuspendLayout();
            this.SuspendLayout();
            // 
            // _splitContainer
            // 
            resources.ApplyResources(this._splitContainer, "_splitContainer");
            this._splitContainer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(184)))), ((int)(((byte)(203)))), ((int)(((byte)(225)))));
            this._splitContainer.Name = "_splitContainer";
            // 
            // _splitContainer.Panel1
            // 
            this._splitContainer.Panel1.Controls.Add(this.tableLayoutPanel1);
            // 
            // _splitContainer.Panel2
            // 
            this._splitContainer.Panel2.BackColor = System.Drawing.Color.White;
            this._splitContainer.Panel2.Controls.Add(this.scrollingPanel);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.White;
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._lvUpdateItems, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.BackColor = System.Drawing.Color.White;
            this.tableLayoutPanel2.Controls.Add(this._tbSearchList, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this._btnDeselectAll, 3, 0);
            this.tableLayoutPanel2.Controls.Add(this._btnSelectAll, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this._picBoxSearch, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this._picboxCollapseExpandRightPanel, 5, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // _tbSearchList
            // 
            resources.ApplyResources(this._tbSearchList, "_tbSearchList");
            this._tbSearchList.Name = "_tbSearchList";
            this._tbSearchList.TextChanged += new System.EventHandler(this._tbSearchList_TextChanged);
            // 
            // _btnDeselectAll
            // 
            resources.ApplyResources(this._btnDeselectAll, "_btnDeselectAll");
            this._btnDeselectAll.Name = "_btnDeselectAll";
            this._btnDeselectAll.UseVisualStyleBackColor = true;
            this._btnDeselectAll.Click += new System.EventHandler(this._btnDeselectAll_Click);
            // 
            // _btnSelectAll
            // 
            resources.ApplyResources(this._btnSelectAll, "_btnSelectAll");
            this._btnSelectAll.Name = "_btnSelectAll";
            this._btnSelectAll.UseVisualStyleBackColor = true;
            this._btnSelectAll.Click += new System.EventHandler(this._btnSelectAll_Click);
            // 
            // _picBoxSearch
            // 
            this._picBoxSearch.Image = QUARORIO.CPTools.Controls.Properties.Resources.search_display_search;
            resources.ApplyResources(this._picBoxSearch, "_picBoxSearch");
            this._picBoxSearch.Name = "_picBoxSearch";
            this._picBoxSearch.TabStop = false;
            this._picBoxSearch.Click += new System.EventHandler(this._picBoxSearch_Click);
            // 
            // _picboxCollapseExpandRightPanel
            // 
            this._picboxCollapseExpandRightPanel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._picboxCollapseExpandRightPanel, "_picboxCollapseExpandRightPanel");
            this._picboxCollapseExpandRightPanel.Image = QUARORIO.CPTools.Controls.Properties.Resources.info_expand;
            this._picboxCollapseExpandRightPanel.Name = "_picboxCollapseExpandRightPanel";
            this._picboxCollapseExpandRightPanel.TabStop = false;
            this._picboxCollapseExpandRightPanel.Click += new System.EventHandler(this._picboxCollapseExpandRightPanel_Click);
            // 
            // _lvUpdateItems
            // 
            this._lvUpdateItems.CheckBoxes = true;
            this._lvUpdateItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.sourceHeader,
            this.updateTypeHeader,
            this.nameHeader,
            this.versionHeader,
            this.dateHeader});
            resources.ApplyResources(this._lvUpdateItems, "_lvUpdateItems");
            this._lvUpdateItems.HideSelection = false;
            this._lvUpdateItems.Name = "_lvUpdateItems";
            this._lvUpdateItems.UseCompatibleStateImageBehavior = false;
            this._lvUpdateItems.View = System.Windows.Forms.View.Details;
            this._lvUpdateItems.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this._lvUpdateItems_ItemSelectionChanged);
            // 
            // sourceHeader
            // 
            resources.ApplyResources(this.sourceHeader, "sourceHeader");
            // 
            // updateTypeHeader
            // 
            resources.ApplyResources(this.updateTypeHeader, "updateTypeHeader");
            // 
            // nameHeader
            // 
            resources.ApplyResources(this.nameHeader, "nameHeader");
            // 
            // versionHeader
            // 
            resources.ApplyResources(this.versionHeader, "versionHeader");
            // 
            // dateHeader
            // 
            resources.ApplyResources(this.dateHeader, "dateHeader");
            // 
            // scrollingPanel
            // 
            resources.ApplyResources(this.scrollingPanel, "scrollingPanel");
            this.scrollingPanel.Controls.Add(this.quarorioGroupBoxName);
            this.scrollingPanel.Controls.Add(this.quarorioGroupBoxVersion);
            this.scrollingPanel.Controls.Add(this.quarorioGroupBoxErrorUpdateType);
            this.scrollingPanel.Controls.Add(this.quarorioGroupBoxSize);
            this.scrollingPanel.Controls.Add(this.quarorioGroupBoxDate);
            this.scrollingPanel.Controls.Add(this.quarorioGroupBoxOwner);
            this.scrollingPanel.Controls.Add(this.quarorioGroupBoxDependencies);
            this.scrollingPanel.Name = "scrollingPanel";
            // 
            // quarorioGroupBoxName
            // 
            resources.ApplyResources(this.quarorioGroupBoxName, "quarorioGroupBoxName");
            this.quarorioGroupBoxName.Controls.Add(this.labelName);
            this.quarorioGroupBoxName.FullHeight = 60;
            this.quarorioGroupBoxName.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.quarorioGroupBoxName.Name = "quarorioGroupBoxName";
            this.quarorioGroupBoxName.Open = true;
            this.quarorioGroupBoxName.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.quarorioGroupBoxName.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.quarorioGroupBoxName_ShowHideChanged);
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.AutoEllipsis = true;
            this.labelName.Name = "labelName";
            // 
            // quarorioGroupBoxVersion
            // 
            resources.ApplyResources(this.quarorioGroupBoxVersion, "quarorioGroupBoxVersion");
            this.quarorioGroupBoxVersion.Controls.Add(this.labelVersion);
            this.quarorioGroupBoxVersion.FullHeight = 60;
            this.quarorioGroupBoxVersion.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.quarorioGroupBoxVersion.Name = "quarorioGroupBoxVersion";
            this.quarorioGroupBoxVersion.Open = true;
            this.quarorioGroupBoxVersion.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.quarorioGroupBoxVersion.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.quarorioGroupBoxVersion_ShowHideChanged);
            // 
            // labelVersion
            // 
            resources.ApplyResources(this.labelVersion, "labelVersion");
            this.labelVersion.AutoEllipsis = true;
            this.labelVersion.Name = "labelVersion";
            // 
            // quarorioGroupBoxErrorUpdateType
            // 
            resources.ApplyResources(this.quarorioGroupBoxErrorUpdateType, "quarorioGroupBoxErrorUpdateType");
            this.quarorioGroupBoxErrorUpdateType.Controls.Add(this.btnRepository);
            this.quarorioGroupBoxErrorUpdateType.Controls.Add(this.labelUpdateType);
            this.quarorioGroupBoxErrorUpdateType.Controls.Add(this.panelErrorMessage);
            this.quarorioGroupBoxErrorUpdateType.FullHeight = 100;
            this.quarorioGroupBoxErrorUpdateType.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.quarorioGroupBoxErrorUpdateType.Name = "quarorioGroupBoxErrorUpdateType";
            this.quarorioGroupBoxErrorUpdateType.Open = true;
            this.quarorioGroupBoxErrorUpdateType.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.quarorioGroupBoxErrorUpdateType.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.quarorioGroupBoxErrorUpdateType_ShowHideChanged);
            // 
            // labelUpdateType
            // 
            resources.ApplyResources(this.labelUpdateType, "labelUpdateType");
            this.labelUpdateType.AutoEllipsis = true;
            this.labelUpdateType.Name = "labelUpdateType";
            // 
            // panelErrorMessage
            // 
            resources.ApplyResources(this.panelErrorMessage, "panelErrorMessage");
            this.panelErrorMessage.Name = "panelErrorMessage";
            // 
            // btnRepository
            // 
            resources.ApplyResources(this.btnRepository, "btnRepository");
            this.btnRepository.Name = "btnRepository";
            this.btnRepository.UseVisualStyleBackColor = true;
            this.btnRepository.Click += new System.EventHandler(this.btnRepository_Click);
            // 
            // quarorioGroupBoxSize
            // 
            resources.ApplyResources(this.quarorioGroupBoxSize, "quarorioGroupBoxSize");
            this.quarorioGroupBoxSize.Controls.Add(this.labelSize);
            this.quarorioGroupBoxSize.FullHeight = 60;
            this.quarorioGroupBoxSize.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.quarorioGroupBoxSize.Name = "quarorioGroupBoxSize";
            this.quarorioGroupBoxSize.Open = true;
            this.quarorioGroupBoxSize.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.quarorioGroupBoxSize.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.quarorioGroupBoxSize_ShowHideChanged);
            // 
            // labelSize
            // 
            resources.ApplyResources(this.labelSize, "labelSize");
            this.labelSize.AutoEllipsis = true;
            this.labelSize.Name = "labelSize";
            // 
            // quarorioGroupBoxDate
            // 
            resources.ApplyResources(this.quarorioGroupBoxDate, "quarorioGroupBoxDate");
            this.quarorioGroupBoxDate.Controls.Add(this.labelDate);
            this.quarorioGroupBoxDate.FullHeight = 60;
            this.quarorioGroupBoxDate.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.quarorioGroupBoxDate.Name = "quarorioGroupBoxDate";
            this.quarorioGroupBoxDate.Open = true;
            this.quarorioGroupBoxDate.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.quarorioGroupBoxDate.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.quarorioGroupBoxDate_ShowHideChanged);
            // 
            // labelDate
            // 
            resources.ApplyResources(this.labelDate, "labelDate");
            this.labelDate.AutoEllipsis = true;
            this.labelDate.Name = "labelDate";
            // 
            // quarorioGroupBoxOwner
            // 
            resources.ApplyResources(this.quarorioGroupBoxOwner, "quarorioGroupBoxOwner");
            this.quarorioGroupBoxOwner.Controls.Add(this.labelOwner);
            this.quarorioGroupBoxOwner.FullHeight = 60;
            this.quarorioGroupBoxOwner.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.quarorioGroupBoxOwner.Name = "quarorioGroupBoxOwner";
            this.quarorioGroupBoxOwner.Open = true;
            this.quarorioGroupBoxOwner.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.quarorioGroupBoxOwner.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.quarorioGroupBoxOwner_ShowHideChanged);
            // 
            // labelOwner
            // 
            resources.ApplyResources(this.labelOwner, "labelOwner");
            this.labelOwner.AutoEllipsis = true;
            this.labelOwner.Name = "labelOwner";
            // 
            // quarorioGroupBoxDependencies
            // 
            resources.ApplyResources(this.quarorioGroupBoxDependencies, "quarorioGroupBoxDependencies");
            this.quarorioGroupBoxDependencies.Controls.Add(this.panelLabels);
            this.quarorioGroupBoxDependencies.FullHeight = 200;
            this.quarorioGroupBoxDependencies.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.quarorioGroupBoxDependencies.Name = "quarorioGroupBoxDependencies";
            this.quarorioGroupBoxDependencies.Open = true;
            this.quarorioGroupBoxDependencies.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.quarorioGroupBoxDependencies.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.quarorioGroupBoxDependencies_ShowHideChanged);
            // 
            // panelLabels
            // 
            resources.ApplyResources(this.panelLabels, "panelLabels");
            this.panelLabels.Name = "panelLabels";
            // 
            // _btnCancel
            // 
            resources.ApplyResources(this._btnCancel, "_btnCancel");
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.UseVisualStyleBackColor = true;
            this._btnCancel.Click += new System.EventHandler(this._btnCancel_Click);
            // 
            // _lblUpdateInfo
            // 
            resources.ApplyResources(this._lblUpdateInfo, "_lblUpdateInfo");
            this._lblUpdateInfo.Name = "_lblUpdateInfo";
            // 
            // _btnOk
            // 
            resources.ApplyResources(this._btnOk, "_btnOk");
            this._btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btnOk.Name = "_btnOk";
            this._btnOk.UseVisualStyleBackColor = true;
            this._btnOk.Click += new System.EventHandler(this._btnOk_Click);
            // 
            // SelectUpdatesDialog
            // 
            this.AcceptButton = this._btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this._btnCancel;
            this.Controls.Add(this._btnOk);
            this.Controls.Add(this._lblUpdateInfo);
            this.Controls.Add(this._btnCancel);
            this.Controls.Add(this._splitContainer);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectUpdatesDialog";
            this._splitContainer.Panel1.ResumeLayout(false);
            this._splitContainer.Panel2.ResumeLayout(false);
            this._splitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer)).EndInit();
            this._splitContainer.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._picBoxSearch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._picboxCollapseExpandRightPanel)).EndInit();
            this.scrollingPanel.ResumeLayout(false);
            this.quarorioGroupBoxName.ResumeLayout(false);
            this.quarorioGroupBoxVersion.ResumeLayout(false);
            this.quarorioGroupBoxErrorUpdateType.ResumeLayout(false);
            this.quarorioGroupBoxSize.ResumeLayout(false);
            this.quarorioGroupBoxDate.ResumeLayout(false);
            this.quarorioGroupBoxOwner.ResumeLayout(false);
            this.quarorioGroupBoxDependencies.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.SplitContainer _splitContainer;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ListView _lvUpdateItems;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TextBox _tbSearchList;
        private System.Windows.Forms.Button _btnDeselectAll;
        private System.Windows.Forms.Button _btnSelectAll;
        private System.Windows.Forms.PictureBox _picBoxSearch;
        private System.Windows.Forms.PictureBox _picboxCollapseExpandRightPanel;
        private System.Windows.Forms.ColumnHeader sourceHeader;
        private System.Windows.Forms.ColumnHeader updateTypeHeader;
        private System.Windows.Forms.ColumnHeader nameHeader;
        private System.Windows.Forms.ColumnHeader versionHeader;
        private System.Windows.Forms.ColumnHeader dateHeader;
        private System.Windows.Forms.Button _btnCancel;
        private System.Windows.Forms.Label _lblUpdateInfo;
        private QUARORIO.Controls.QUARORIOGroupBox quarorioGroupBoxDependencies;
        private QUARORIO.Controls.QUARORIOGroupBox quarorioGroupBoxOwner;
        private System.Windows.Forms.Label labelOwner;
        private QUARORIO.Controls.QUARORIOGroupBox quarorioGroupBoxDate;
        private System.Windows.Forms.Label labelDate;
        private QUARORIO.Controls.QUARORIOGroupBox quarorioGroupBoxSize;
        private System.Windows.Forms.Label labelSize;
        private QUARORIO.Controls.QUARORIOGroupBox quarorioGroupBoxErrorUpdateType;
        private System.Windows.Forms.Label labelUpdateType;
        private QUARORIO.Controls.QUARORIOGroupBox quarorioGroupBoxVersion;
        private System.Windows.Forms.Label labelVersion;
        private QUARORIO.Controls.QUARORIOGroupBox quarorioGroupBoxName;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.ToolTip toolTipShortDescription;
        private System.Windows.Forms.Button _btnOk;
        private System.Windows.Forms.Panel scrollingPanel;
        private System.Windows.Forms.Panel panelLabels;
        private System.Windows.Forms.Panel panelErrorMessage;
        private System.Windows.Forms.Button btnRepository;
    }
}
