namespace QUARORIO.CP.Wizard.UploadWizard.Pages
{
    partial class UploadResultPage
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
            this._lblResult = new System.Windows.Forms.Label();
            this._lblMessage = new System.Windows.Forms.Label();
            this._uploadResultTable = new QUARORIO.Controls.QUARORIOCustomTable();
            this._headerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _lblResult
            // 
            this._lblResult.AutoSize = true;
            this._lblResult.Font = new System.Drawing.Font("Verdana", 12.75F);
            this._lblResult.Location = new System.Drawing.Point(127, 150);
            this._lblResult.Name = "_lblResult";
            this._lblResult.Size = new System.Drawing.Size(61, 20);
            this._lblResult.TabIndex = 1;
            this._lblResult.Text = "label1";
            // 
            // _lblMessage
            // 
            this._lblMessage.AutoSize = true;
            this._lblMessage.Font = new System.Drawing.Font("Verdana", 9.75F);
            this._lblMessage.Location = new System.Drawing.Point(128, 444);
            this._lblMessage.Name = "_lblMessage";
            this._lblMessage.Size = new System.Drawing.Size(46, 16);
            this._lblMessage.TabIndex = 2;
            this._lblMessage.Text = "label2";
            // 
            // _uploadResultTable
            // 
            this._uploadResultTable.AutoGenerateColumns = false;
            this._uploadResultTable.AutoScroll = true;
            this._uploadResultTable.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.ColumnHeader;
            this._uploadResultTable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._uploadResultTable.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(96)))), ((int)(((byte)(144)))), ((int)(((byte)(190)))));
            this._uploadResultTable.BackgroundColor = System.Drawing.Color.White;
            this._uploadResultTable.ColumnHeadersHeight = 18;
            this._uploadResultTable.EdgeColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this._uploadResultTable.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this._uploadResultTable.ForeColor = System.Drawing.Color.Black;
            this._uploadResultTable.Location = new System.Drawing.Point(131, 187);
            this._uploadResultTable.Name = "_uploadResultTable";
            this._uploadResultTable.OwnerSortable = false;
            this._uploadResultTable.ResizeLastColumnBeyondRightEdge = false;
            this._uploadResultTable.ShowCellToolTips = false;
            this._uploadResultTable.ShowSortBar = false;
            this._uploadResultTable.Size = new System.Drawing.Size(377, 245);
            this._uploadResultTable.TabIndex = 3;
            // 
            // UploadResultPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._uploadResultTable);
            this.Controls.Add(this._lblMessage);
            this.Controls.Add(this._lblResult);
            this.Name = "UploadResultPage";
            this.Size = new System.Drawing.Size(639, 517);
            this.Controls.SetChildIndex(this._lblResult, 0);
            this.Controls.SetChildIndex(this._lblMessage, 0);
            this.Controls.SetChildIndex(this._uploadResultTable, 0);
            this.Controls.SetChildIndex(this._headerPanel, 0);
            this._headerPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label _lblResult;
        private System.Windows.Forms.Label _lblMessage;
        private QUARORIO.Controls.QUARORIOCustomTable _uploadResultTable;
    }
}
