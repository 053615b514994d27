using BasicTools.Logging;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.CP.Wizard.UpdateCenter.Pages
{
    partial class ContainerServerPage
    {
        #region Fields

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox _cbAutoInstall;
        private System.Windows.Forms.Label _labelDatabaseLocation;
        private System.Windows.Forms.TextBox _textBoxContainerServerAddress;

        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this._cbAutoInstall = new System.Windows.Forms.CheckBox();
            this._labelDatabaseLocation = new System.Windows.Forms.Label();
            this._textBoxContainerServerAddress = new System.Windows.Forms.TextBox();
            this._headerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _headerPanel
            // 
            this._headerPanel.Size = new System.Drawing.Size(560, 95);
            // 
            // _descriptionLabel
            // 
            this._descriptionLabel.Font = new System.Drawing.Font("Verdana", 9.75F);
            this._descriptionLabel.Size = new System.Drawing.Size(424, 47);
            // 
            // _titleLabel
            // 
            this._titleLabel.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold);
            this._titleLabel.Size = new System.Drawing.Size(440, 40);
            // 
            // _pictureLabel
            // 
            this._pictureLabel.Location = new System.Drawing.Point(457, 3);
            // 
            // _cbAutoInstall
            // 
            this._cbAutoInstall.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._cbAutoInstall.AutoSize = true;
            this._cbAutoInstall.Font = new System.Drawing.Font("Verdana", 9.75F);
            this._cbAutoInstall.Location = new System.Drawing.Point(16, 190);
            this._cbAutoInstall.Name = "_cbAutoInstall";
            this._cbAutoInstall.Size = new System.Drawing.Size(217, 20);
            this._cbAutoInstall.TabIndex = 3;
            this._cbAutoInstall.Text = "Automatically install updates";
            this._cbAutoInstall.UseVisualStyleBackColor = true;
            this._cbAutoInstall.CheckedChanged += new System.EventHandler(this._cbAutoInstall_CheckedChanged);
            // 
            // _labelDatabaseLocation
            // 
            this._labelDatabaseLocation.AutoSize = true;
            this._labelDatabaseLocation.Font = new System.Drawing.Font("Verdana", 9.75F);
            this._labelDatabaseLocation.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._labelDatabaseLocation.Location = new System.Drawing.Point(13, 142);
            this._labelDatabaseLocation.Name = "_labelDatabaseLocation";
            this._labelDatabaseLocation.Size = new System.Drawing.Size(176, 16);
            this._labelDatabaseLocation.TabIndex = 40;
            this._labelDatabaseLocation.Text = "Container Server Address";
            this._labelDatabaseLocation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _textBoxContainerServerAddress
            // 
            this._textBoxContainerServerAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._textBoxContainerServerAddress.Enabled = false;
            this._textBoxContainerServerAddress.Location = new System.Drawing.Point(14, 162);
            this._textBoxContainerServerAddress.Name = "_textBoxContainerServerAddress";
            this._textBoxContainerServerAddress.Size = new System.Drawing.Size(522, 21);
            this._textBoxContainerServerAddress.TabIndex = 41;
            // 
            // ContainerServerPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this._textBoxContainerServerAddress);
            this.Controls.Add(this._labelDatabaseLocation);
            this.Controls.Add(this._cbAutoInstall);
            this.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Name = "ContainerServerPage";
            this.Size = new System.Drawing.Size(560, 400);
            this.Controls.SetChildIndex(this._headerPanel, 0);
            this.Controls.SetChildIndex(this._cbAutoInstall, 0);
            this.Controls.SetChildIndex(this._labelDatabaseLocation, 0);
            this.Controls.SetChildIndex(this._textBoxContainerServerAddress, 0);
            this._headerPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
