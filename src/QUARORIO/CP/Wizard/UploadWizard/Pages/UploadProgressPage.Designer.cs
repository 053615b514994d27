namespace QUARORIO.CP.Wizard.UploadWizard.Pages {
    partial class UploadProgressPage {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this._pbChecking = new System.Windows.Forms.ProgressBar();
            this._lblInfo = new System.Windows.Forms.Label();
            this._lblMessage = new System.Windows.Forms.Label();
            this._headerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _pbChecking
            // 
            this._pbChecking.Location = new System.Drawing.Point(130, 215);
            this._pbChecking.Name = "_pbChecking";
            this._pbChecking.Size = new System.Drawing.Size(376, 23);
            this._pbChecking.TabIndex = 1;
            // 
            // _lblInfo
            // 
            this._lblInfo.AutoSize = true;
            this._lblInfo.Font = new System.Drawing.Font("Verdana", 12.75F);
            this._lblInfo.Location = new System.Drawing.Point(126, 150);
            this._lblInfo.Name = "_lblInfo";
            this._lblInfo.Size = new System.Drawing.Size(61, 20);
            this._lblInfo.TabIndex = 2;
            this._lblInfo.Text = "label1";
            // 
            // _lblMessage
            // 
            this._lblMessage.AutoSize = true;
            this._lblMessage.Font = new System.Drawing.Font("Verdana", 9.75F);
            this._lblMessage.Location = new System.Drawing.Point(127, 254);
            this._lblMessage.Name = "_lblMessage";
            this._lblMessage.Size = new System.Drawing.Size(46, 16);
            this._lblMessage.TabIndex = 3;
            this._lblMessage.Text = "label2";
            // 
            // UploadProgressPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._lblMessage);
            this.Controls.Add(this._lblInfo);
            this.Controls.Add(this._pbChecking);
            this.Name = "UploadProgressPage";
            this.Size = new System.Drawing.Size(639, 370);
            this.Controls.SetChildIndex(this._headerPanel, 0);
            this.Controls.SetChildIndex(this._pbChecking, 0);
            this.Controls.SetChildIndex(this._lblInfo, 0);
            this.Controls.SetChildIndex(this._lblMessage, 0);
            this._headerPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ProgressBar _pbChecking;
        private System.Windows.Forms.Label _lblInfo;
        private System.Windows.Forms.Label _lblMessage;
    }
}
