
namespace QUARORIO.CP.ExportImportGUI.Workflow.ColorManagement
{
    /// <summary>
    /// A control that shows information about channel mapping activation. Options to select / reset / edit a channel mapping rule set
    /// are also given ciling this control
    /// </summary>
    partial class WFChannelMappingRulesViewControl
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

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._cbActivate = new System.Windows.Forms.CheckBox();
            this._tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this._tableLayoutPanelBody = new System.Windows.Forms.TableLayoutPanel();
            this._quarorioSeparatorComboBoxRuleSetId = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this._btnEditRules = new System.Windows.Forms.Button();
            this._lblPreview = new System.Windows.Forms.Label();
            this._quarorioChannelMappingRuleView = new QUARORIO.CP.Dialogs.ChannelMapping.QuarorioChannelMappingRuleView();
            this._tableLayoutPanelInfo = new System.Windows.Forms.TableLayoutPanel();
            this._lblInfo = new System.Windows.Forms.Label();
            this._pbInfo = new System.Windows.Forms.PictureBox();
            this._printOrderCb = new System.Windows.Forms.CheckBox();
            this._printOrderMethodComboBox = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this._tableLayoutPanelMain.SuspendLayout();
            this._tableLayoutPanelBody.SuspendLayout();
            this._tableLayoutPanelInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pbInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // _cbActivate
            // 
            this._cbActivate.AutoSize = true;
            this._cbActivate.Location = new System.Drawing.Point(3, 61);
            this._cbActivate.Name = "_cbActivate";
            this._cbActivate.Size = new System.Drawing.Size(15, 14);
            this._cbActivate.TabIndex = 0;
            this._cbActivate.UseVisualStyleBackColor = true;
            // 
            // _tableLayoutPanelMain
            // 
            this._tableLayoutPanelMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._tableLayoutPanelMain.BackColor = System.Drawing.Color.Transparent;
            this._tableLayoutPanelMain.ColumnCount = 1;
            this._tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanelMain.Controls.Add(this._tableLayoutPanelBody, 0, 3);
            this._tableLayoutPanelMain.Controls.Add(this._cbActivate, 0, 2);
            this._tableLayoutPanelMain.Controls.Add(this._printOrderCb, 0, 0);
            this._tableLayoutPanelMain.Controls.Add(this._printOrderMethodComboBox, 0, 1);
            this._tableLayoutPanelMain.Location = new System.Drawing.Point(13, 13);
            this._tableLayoutPanelMain.Name = "_tableLayoutPanelMain";
            this._tableLayoutPanelMain.RowCount = 4;
            this._tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this._tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 33F));
            this._tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this._tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanelMain.Size = new System.Drawing.Size(544, 470);
            this._tableLayoutPanelMain.TabIndex = 6;
            // 
            // _tableLayoutPanelBody
            // 
            this._tableLayoutPanelBody.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._tableLayoutPanelBody.ColumnCount = 3;
            this._tableLayoutPanelBody.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this._tableLayoutPanelBody.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanelBody.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this._tableLayoutPanelBody.Controls.Add(this._quarorioSeparatorComboBoxRuleSetId, 1, 0);
            this._tableLayoutPanelBody.Controls.Add(this._btnEditRules, 2, 0);
            this._tableLayoutPanelBody.Controls.Add(this._lblPreview, 1, 1);
            this._tableLayoutPanelBody.Controls.Add(this._quarorioChannelMappingRuleView, 1, 2);
            this._tableLayoutPanelBody.Controls.Add(this._tableLayoutPanelInfo, 1, 3);
            this._tableLayoutPanelBody.Location = new System.Drawing.Point(3, 86);
            this._tableLayoutPanelBody.Name = "_tableLayoutPanelBody";
            this._tableLayoutPanelBody.RowCount = 4;
            this._tableLayoutPanelBody.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this._tableLayoutPanelBody.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this._tableLayoutPanelBody.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 80F));
            this._tableLayoutPanelBody.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this._tableLayoutPanelBody.Size = new System.Drawing.Size(538, 381);
            this._tableLayoutPanelBody.TabIndex = 0;
            // 
            // _quarorioSeparatorComboBoxRuleSetId
            // 
            this._quarorioSeparatorComboBoxRuleSetId.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._quarorioSeparatorComboBoxRuleSetId.AutoAdjustItemHeight = false;
            this._quarorioSeparatorComboBoxRuleSetId.AutoSizeDropDownWidth = true;
            this._quarorioSeparatorComboBoxRuleSetId.BackColor = System.Drawing.Color.White;
            this._quarorioSeparatorComboBoxRuleSetId.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this._quarorioSeparatorComboBoxRuleSetId.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._quarorioSeparatorComboBoxRuleSetId.ForeColor = System.Drawing.Color.Black;
            this._quarorioSeparatorComboBoxRuleSetId.FormattingEnabled = true;
            this._quarorioSeparatorComboBoxRuleSetId.Location = new System.Drawing.Point(18, 3);
            this._quarorioSeparatorComboBoxRuleSetId.Name = "_quarorioSeparatorComboBoxRuleSetId";
            this._quarorioSeparatorComboBoxRuleSetId.ParentDatagridViewRowIndex = 0;
            this._quarorioSeparatorComboBoxRuleSetId.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this._quarorioSeparatorComboBoxRuleSetId.SeparatorHeight = 1;
            this._quarorioSeparatorComboBoxRuleSetId.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this._quarorioSeparatorComboBoxRuleSetId.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this._quarorioSeparatorComboBoxRuleSetId.ShowToolTip = true;
            this._quarorioSeparatorComboBoxRuleSetId.Size = new System.Drawing.Size(485, 22);
            this._quarorioSeparatorComboBoxRuleSetId.TabIndex = 1;
            this._quarorioSeparatorComboBoxRuleSetId.TabStop = false;
            this._quarorioSeparatorComboBoxRuleSetId.UseBackColorForDisabledState = true;
            // 
            // _btnEditRules
            // 
            this._btnEditRules.Image = global::QUARORIO.CP.Properties.Resources.channel_mapping_edit;
            this._btnEditRules.Location = new System.Drawing.Point(509, 3);
            this._btnEditRules.Name = "_btnEditRules";
            this._btnEditRules.Size = new System.Drawing.Size(26, 24);
            this._btnEditRules.TabIndex = 2;
            this._btnEditRules.UseVisualStyleBackColor = true;
            // 
            // _lblPreview
            // 
            this._lblPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._lblPreview.AutoSize = true;
            this._lblPreview.Location = new System.Drawing.Point(18, 47);
            this._lblPreview.Name = "_lblPreview";
            this._lblPreview.Size = new System.Drawing.Size(52, 13);
            this._lblPreview.TabIndex = 8;
            this._lblPreview.Text = "Preview";
            // 
            // _quarorioChannelMappingRuleView
            // 
            this._quarorioChannelMappingRuleView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._quarorioChannelMappingRuleView.BackColor = System.Drawing.Color.Transparent;
            this._quarorioChannelMappingRuleView.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this._quarorioChannelMappingRuleView.Location = new System.Drawing.Point(18, 63);
            this._quarorioChannelMappingRuleView.Name = "_quarorioChannelMappingRuleView";
            this._quarorioChannelMappingRuleView.Size = new System.Drawing.Size(485, 250);
            this._quarorioChannelMappingRuleView.TabIndex = 3;
            // 
            // _tableLayoutPanelInfo
            // 
            this._tableLayoutPanelInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._tableLayoutPanelInfo.ColumnCount = 2;
            this._tableLayoutPanelInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this._tableLayoutPanelInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanelInfo.Controls.Add(this._lblInfo, 1, 0);
            this._tableLayoutPanelInfo.Controls.Add(this._pbInfo, 0, 0);
            this._tableLayoutPanelInfo.Location = new System.Drawing.Point(18, 319);
            this._tableLayoutPanelInfo.Name = "_tableLayoutPanelInfo";
            this._tableLayoutPanelInfo.RowCount = 1;
            this._tableLayoutPanelInfo.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanelInfo.Size = new System.Drawing.Size(485, 59);
            this._tableLayoutPanelInfo.TabIndex = 10;
            // 
            // _lblInfo
            // 
            this._lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._lblInfo.AutoSize = true;
            this._lblInfo.Location = new System.Drawing.Point(53, 23);
            this._lblInfo.Name = "_lblInfo";
            this._lblInfo.Size = new System.Drawing.Size(429, 13);
            this._lblInfo.TabIndex = 0;
            this._lblInfo.Text = "Info Message";
            // 
            // _pbInfo
            // 
            this._pbInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._pbInfo.Image = global::QUARORIO.CP.Properties.Resources.CP05_icon_i_Information_Enabled;
            this._pbInfo.Location = new System.Drawing.Point(3, 3);
            this._pbInfo.Name = "_pbInfo";
            this._pbInfo.Size = new System.Drawing.Size(44, 53);
            this._pbInfo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this._pbInfo.TabIndex = 1;
            this._pbInfo.TabStop = false;
            // 
            // _printOrderCb
            // 
            this._printOrderCb.AutoSize = true;
            this._printOrderCb.Location = new System.Drawing.Point(3, 3);
            this._printOrderCb.Name = "_printOrderCb";
            this._printOrderCb.Size = new System.Drawing.Size(89, 17);
            this._printOrderCb.TabIndex = 1;
            this._printOrderCb.Text = "Print Order and CxF";
            this._printOrderCb.UseVisualStyleBackColor = true;
            // 
            // _printOrderMethodComboBox
            // 
            this._printOrderMethodComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._printOrderMethodComboBox.AutoAdjustItemHeight = false;
            this._printOrderMethodComboBox.AutoSizeDropDownWidth = true;
            this._printOrderMethodComboBox.BackColor = System.Drawing.Color.White;
            this._printOrderMethodComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this._printOrderMethodComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._printOrderMethodComboBox.ForeColor = System.Drawing.Color.Black;
            this._printOrderMethodComboBox.FormattingEnabled = true;
            this._printOrderMethodComboBox.Location = new System.Drawing.Point(21, 28);
            this._printOrderMethodComboBox.Margin = new System.Windows.Forms.Padding(21, 3, 38, 3);
            this._printOrderMethodComboBox.Name = "_printOrderMethodComboBox";
            this._printOrderMethodComboBox.ParentDatagridViewRowIndex = 0;
            this._printOrderMethodComboBox.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this._printOrderMethodComboBox.SeparatorHeight = 1;
            this._printOrderMethodComboBox.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this._printOrderMethodComboBox.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this._printOrderMethodComboBox.ShowToolTip = true;
            this._printOrderMethodComboBox.Size = new System.Drawing.Size(485, 22);
            this._printOrderMethodComboBox.TabIndex = 2;
            this._printOrderMethodComboBox.UseBackColorForDisabledState = true;
            // 
            // WFChannelMappingRulesViewControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._tableLayoutPanelMain);
            this.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Name = "WFChannelMappingRulesViewControl";
            this.Size = new System.Drawing.Size(570, 496);
            this._tableLayoutPanelMain.ResumeLayout(false);
            this._tableLayoutPanelMain.PerformLayout();
            this._tableLayoutPanelBody.ResumeLayout(false);
            this._tableLayoutPanelBody.PerformLayout();
            this._tableLayoutPanelInfo.ResumeLayout(false);
            this._tableLayoutPanelInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pbInfo)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.CheckBox _cbActivate;
        private QUARORIO.Controls.QuarorioSeparatorComboBox _quarorioSeparatorComboBoxRuleSetId;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanelMain;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanelBody;
        private System.Windows.Forms.Button _btnEditRules;
        private System.Windows.Forms.Label _lblPreview;
        private QUARORIO.CP.Dialogs.ChannelMapping.QuarorioChannelMappingRuleView _quarorioChannelMappingRuleView;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanelInfo;
        private System.Windows.Forms.Label _lblInfo;
        private System.Windows.Forms.PictureBox _pbInfo;
        private System.Windows.Forms.CheckBox _printOrderCb;
        private QUARORIO.Controls.QuarorioSeparatorComboBox _printOrderMethodComboBox;
    }
}
