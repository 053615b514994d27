namespace QUARORIO.CP.Wizard.SpotColorIteration.Pages
{
    partial class SelectProofStandardPage
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectProofStandardPage));
            this._lblMainInfo = new System.Windows.Forms.Label();
            this._infoPanel = new System.Windows.Forms.Panel();
            this._lblInformation = new System.Windows.Forms.Label();
            this._lblMxn45File = new System.Windows.Forms.Label();
            this._lblPaperTint = new System.Windows.Forms.Label();
            this._lblStandardInfo = new System.Windows.Forms.Label();
            this._pbTint = new System.Windows.Forms.PictureBox();
            this._linkedLblFurtherInformation = new System.Windows.Forms.LinkLabel();
            this._btnLoadMxProfile = new System.Windows.Forms.Button();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._cbStandards = new global::QUARORIO.Controls.QuarorioSeparatorComboBox();
            this._headerPanel.SuspendLayout();
            this._infoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pbTint)).BeginInit();
            this.SuspendLayout();
            // 
            // _headerPanel
            // 
            resources.ApplyResources(this._headerPanel, "_headerPanel");
            // 
            // _descriptionLabel
            // 
            resources.ApplyResources(this._descriptionLabel, "_descriptionLabel");
            // 
            // _titleLabel
            // 
            resources.ApplyResources(this._titleLabel, "_titleLabel");
            // 
            // _pictureLabel
            // 
            resources.ApplyResources(this._pictureLabel, "_pictureLabel");
            // 
            // _lblMainInfo
            // 
            resources.ApplyResources(this._lblMainInfo, "_lblMainInfo");
            this._lblMainInfo.Name = "_lblMainInfo";
            // 
            // _infoPanel
            // 
            resources.ApplyResources(this._infoPanel, "_infoPanel");
            this._infoPanel.BackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this._infoPanel.Controls.Add(this._lblInformation);
            this._infoPanel.Controls.Add(this._lblMxn45File);
            this._infoPanel.Controls.Add(this._lblPaperTint);
            this._infoPanel.Name = "_infoPanel";
            // 
            // _lblInformation
            // 
            resources.ApplyResources(this._lblInformation, "_lblInformation");
            this._lblInformation.Name = "_lblInformation";
            // 
            // _lblMxn45File
            // 
            resources.ApplyResources(this._lblMxn45File, "_lblMxn45File");
            this._lblMxn45File.Name = "_lblMxn45File";
            // 
            // _lblPaperTint
            // 
            resources.ApplyResources(this._lblPaperTint, "_lblPaperTint");
            this._lblPaperTint.Name = "_lblPaperTint";
            // 
            // _lblStandardInfo
            // 
            resources.ApplyResources(this._lblStandardInfo, "_lblStandardInfo");
            this._lblStandardInfo.Name = "_lblStandardInfo";
            // 
            // _pbTint
            // 
            resources.ApplyResources(this._pbTint, "_pbTint");
            this._pbTint.Name = "_pbTint";
            this._pbTint.TabStop = false;
            // 
            // _linkedLblFurtherInformation
            // 
            this._linkedLblFurtherInformation.ActiveLinkColor = System.Drawing.Color.Blue;
            resources.ApplyResources(this._linkedLblFurtherInformation, "_linkedLblFurtherInformation");
            this._linkedLblFurtherInformation.Name = "_linkedLblFurtherInformation";
            this._linkedLblFurtherInformation.TabStop = true;
            this._linkedLblFurtherInformation.VisitedLinkColor = System.Drawing.Color.Blue;
            // 
            // _btnLoadMxProfile
            // 
            resources.ApplyResources(this._btnLoadMxProfile, "_btnLoadMxProfile");
            this._btnLoadMxProfile.Name = "_btnLoadMxProfile";
            this._btnLoadMxProfile.UseVisualStyleBackColor = true;
            this._btnLoadMxProfile.Click += new System.EventHandler(this._btnLoadMxProfile_Click);
            // 
            // _cbStandards
            // 
            resources.ApplyResources(this._cbStandards, "_cbStandards");
            this._cbStandards.AutoAdjustItemHeight = false;
            this._cbStandards.AutoSizeDropDownWidth = true;
            this._cbStandards.BackColor = System.Drawing.Color.White;
            this._cbStandards.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this._cbStandards.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cbStandards.ForeColor = System.Drawing.Color.Black;
            this._cbStandards.FormattingEnabled = true;
            this._cbStandards.Name = "_cbStandards";
            this._cbStandards.ParentDatagridViewRowIndex = 0;
            this._cbStandards.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this._cbStandards.SeparatorHeight = 1;
            this._cbStandards.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this._cbStandards.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this._cbStandards.ShowToolTip = true;
            this._cbStandards.UseBackColorForDisabledState = false;
            this._cbStandards.SelectedIndexChanged += new System.EventHandler(this._cbStandards_SelectedIndexChanged);
            // 
            // SelectProofStandardPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this._lblMainInfo);
            this.Controls.Add(this._btnLoadMxProfile);
            this.Controls.Add(this._cbStandards);
            this.Controls.Add(this._linkedLblFurtherInformation);
            this.Controls.Add(this._pbTint);
            this.Controls.Add(this._infoPanel);
            this.Controls.Add(this._lblStandardInfo);
            resources.ApplyResources(this, "$this");
            this.Name = "SelectProofStandardPage";
            this.Controls.SetChildIndex(this._lblStandardInfo, 0);
            this.Controls.SetChildIndex(this._infoPanel, 0);
            this.Controls.SetChildIndex(this._pbTint, 0);
            this.Controls.SetChildIndex(this._linkedLblFurtherInformation, 0);
            this.Controls.SetChildIndex(this._cbStandards, 0);
            this.Controls.SetChildIndex(this._btnLoadMxProfile, 0);
            this.Controls.SetChildIndex(this._lblMainInfo, 0);
            this.Controls.SetChildIndex(this._headerPanel, 0);
            this._headerPanel.ResumeLayout(false);
            this._infoPanel.ResumeLayout(false);
            this._infoPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pbTint)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label _lblMainInfo;
        private System.Windows.Forms.Panel _infoPanel;
        private System.Windows.Forms.Label _lblStandardInfo;
        private System.Windows.Forms.PictureBox _pbTint;
        private System.Windows.Forms.Label _lblInformation;
        private System.Windows.Forms.Label _lblMxn45File;
        private System.Windows.Forms.Label _lblPaperTint;
        private System.Windows.Forms.LinkLabel _linkedLblFurtherInformation;
        private global::QUARORIO.Controls.QuarorioSeparatorComboBox _cbStandards;
        private System.Windows.Forms.Button _btnLoadMxProfile;
        private System.Windows.Forms.ToolTip _toolTip;
    }
}
