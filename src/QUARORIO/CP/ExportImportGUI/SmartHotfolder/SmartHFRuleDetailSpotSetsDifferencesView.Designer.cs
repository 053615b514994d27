namespace QUARORIO.CP.ExportImportGUI.SmartHotfolder
{
    partial class SmartHFRuleDetailSpotSetsDifferencesView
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
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._importedDataPanel = new System.Windows.Forms.Panel();
            this._dgvImportedSpotColorSets = new QUARORIO.Controls.QUARORIOCustomTable();
            this._importedlabel = new System.Windows.Forms.Label();
            this._existingDataPanel = new System.Windows.Forms.Panel();
            this._dgvExistingSpotColorSets = new QUARORIO.Controls.QUARORIOCustomTable();
            this._existingLabel = new System.Windows.Forms.Label();
            this._borderPanel = new System.Windows.Forms.Panel();
            this._buttonOK = new System.Windows.Forms.Button();
            this._tableLayoutPanel.SuspendLayout();
            this._importedDataPanel.SuspendLayout();
            this._existingDataPanel.SuspendLayout();
            this._borderPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._tableLayoutPanel.BackColor = System.Drawing.Color.White;
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._tableLayoutPanel.Controls.Add(this._importedDataPanel, 1, 0);
            this._tableLayoutPanel.Controls.Add(this._existingDataPanel, 0, 0);
            this._tableLayoutPanel.Location = new System.Drawing.Point(2, 2);
            this._tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 1;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(700, 325);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _importedDataPanel
            // 
            this._importedDataPanel.Controls.Add(this._dgvImportedSpotColorSets);
            this._importedDataPanel.Controls.Add(this._importedlabel);
            this._importedDataPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._importedDataPanel.Location = new System.Drawing.Point(353, 3);
            this._importedDataPanel.Name = "_importedDataPanel";
            this._importedDataPanel.Size = new System.Drawing.Size(344, 319);
            this._importedDataPanel.TabIndex = 0;
            // 
            // _dgvImportedSpotColorSets
            // 
            this._dgvImportedSpotColorSets.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._dgvImportedSpotColorSets.AutoGenerateColumns = false;
            this._dgvImportedSpotColorSets.AutoScroll = true;
            this._dgvImportedSpotColorSets.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.ColumnHeader;
            this._dgvImportedSpotColorSets.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._dgvImportedSpotColorSets.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(96)))), ((int)(((byte)(144)))), ((int)(((byte)(190)))));
            this._dgvImportedSpotColorSets.BackgroundColor = System.Drawing.Color.White;
            this._dgvImportedSpotColorSets.ColumnHeadersHeight = 18;
            this._dgvImportedSpotColorSets.EdgeColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this._dgvImportedSpotColorSets.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this._dgvImportedSpotColorSets.ForeColor = System.Drawing.Color.Black;
            this._dgvImportedSpotColorSets.Location = new System.Drawing.Point(0, 28);
            this._dgvImportedSpotColorSets.Margin = new System.Windows.Forms.Padding(0);
            this._dgvImportedSpotColorSets.Name = "_dgvImportedSpotColorSets";
            this._dgvImportedSpotColorSets.OwnerSortable = false;
            this._dgvImportedSpotColorSets.ResizeLastColumnBeyondRightEdge = false;
            this._dgvImportedSpotColorSets.ShowCellToolTips = true;
            this._dgvImportedSpotColorSets.ShowSortBar = true;
            this._dgvImportedSpotColorSets.Size = new System.Drawing.Size(344, 291);
            this._dgvImportedSpotColorSets.TabIndex = 29;
            // 
            // _importedlabel
            // 
            this._importedlabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._importedlabel.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this._importedlabel.Location = new System.Drawing.Point(3, 6);
            this._importedlabel.Name = "_importedlabel";
            this._importedlabel.Size = new System.Drawing.Size(338, 22);
            this._importedlabel.TabIndex = 1;
            this._importedlabel.Text = "Imported Data";
            // 
            // _existingDataPanel
            // 
            this._existingDataPanel.Controls.Add(this._dgvExistingSpotColorSets);
            this._existingDataPanel.Controls.Add(this._existingLabel);
            this._existingDataPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._existingDataPanel.Location = new System.Drawing.Point(3, 3);
            this._existingDataPanel.Name = "_existingDataPanel";
            this._existingDataPanel.Size = new System.Drawing.Size(344, 319);
            this._existingDataPanel.TabIndex = 1;
            // 
            // _dgvExistingSpotColorSets
            // 
            this._dgvExistingSpotColorSets.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._dgvExistingSpotColorSets.AutoGenerateColumns = false;
            this._dgvExistingSpotColorSets.AutoScroll = true;
            this._dgvExistingSpotColorSets.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.ColumnHeader;
            this._dgvExistingSpotColorSets.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._dgvExistingSpotColorSets.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(96)))), ((int)(((byte)(144)))), ((int)(((byte)(190)))));
            this._dgvExistingSpotColorSets.BackgroundColor = System.Drawing.Color.White;
            this._dgvExistingSpotColorSets.ColumnHeadersHeight = 18;
            this._dgvExistingSpotColorSets.EdgeColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this._dgvExistingSpotColorSets.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this._dgvExistingSpotColorSets.ForeColor = System.Drawing.Color.Black;
            this._dgvExistingSpotColorSets.Location = new System.Drawing.Point(0, 28);
            this._dgvExistingSpotColorSets.Margin = new System.Windows.Forms.Padding(0);
            this._dgvExistingSpotColorSets.Name = "_dgvExistingSpotColorSets";
            this._dgvExistingSpotColorSets.OwnerSortable = false;
            this._dgvExistingSpotColorSets.ResizeLastColumnBeyondRightEdge = false;
            this._dgvExistingSpotColorSets.ShowCellToolTips = true;
            this._dgvExistingSpotColorSets.ShowSortBar = true;
            this._dgvExistingSpotColorSets.Size = new System.Drawing.Size(344, 291);
            this._dgvExistingSpotColorSets.TabIndex = 28;
            // 
            // _existingLabel
            // 
            this._existingLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._existingLabel.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this._existingLabel.Location = new System.Drawing.Point(3, 6);
            this._existingLabel.Name = "_existingLabel";
            this._existingLabel.Size = new System.Drawing.Size(338, 22);
            this._existingLabel.TabIndex = 0;
            this._existingLabel.Text = "Existing Data";
            // 
            // _borderPanel
            // 
            this._borderPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._borderPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(175)))), ((int)(((byte)(199)))), ((int)(((byte)(222)))));
            this._borderPanel.Controls.Add(this._tableLayoutPanel);
            this._borderPanel.Location = new System.Drawing.Point(18, 18);
            this._borderPanel.Name = "_borderPanel";
            this._borderPanel.Size = new System.Drawing.Size(704, 329);
            this._borderPanel.TabIndex = 1;
            // 
            // _buttonOK
            // 
            this._buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._buttonOK.Font = new System.Drawing.Font("Verdana", 8F);
            this._buttonOK.Image = global::QUARORIO.CP.Properties.Resources.Right_Enabled;
            this._buttonOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._buttonOK.Location = new System.Drawing.Point(622, 360);
            this._buttonOK.Name = "_buttonOK";
            this._buttonOK.Size = new System.Drawing.Size(100, 24);
            this._buttonOK.TabIndex = 2;
            this._buttonOK.Text = "OK";
            this._buttonOK.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._buttonOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._buttonOK.UseVisualStyleBackColor = true;
            this._buttonOK.Click += new System.EventHandler(this._buttonOK_Click);
            // 
            // SmartHFRuleDetailSpotSetsDifferencesView
            // 
            this.AcceptButton = this._buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(741, 396);
            this.Controls.Add(this._buttonOK);
            this.Controls.Add(this._borderPanel);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(700, 400);
            this.Name = "SmartHFRuleDetailSpotSetsDifferencesView";
            this.Text = "Spot Color Set Differences";
            this.Load += new System.EventHandler(this.SmartHFRuleDetailSpotSetsDifferencesView_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SmartHFRuleDetailSpotSetsDifferencesView_KeyDown);
            this._tableLayoutPanel.ResumeLayout(false);
            this._importedDataPanel.ResumeLayout(false);
            this._existingDataPanel.ResumeLayout(false);
            this._borderPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.Panel _importedDataPanel;
        private QUARORIO.Controls.QUARORIOCustomTable _dgvImportedSpotColorSets;
        private System.Windows.Forms.Panel _existingDataPanel;
        private System.Windows.Forms.Label _existingLabel;
        private System.Windows.Forms.Panel _borderPanel;
        private System.Windows.Forms.Label _importedlabel;
        private System.Windows.Forms.Button _buttonOK;
        private QUARORIO.Controls.QUARORIOCustomTable _dgvExistingSpotColorSets;
    }
}
