namespace QUARORIO.CP.Dialogs
{
    partial class DontShowAgainNonModalDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DontShowAgainNonModalDialog));
            this._OKButton = new System.Windows.Forms.Button();
            this._dontShowAgainCheckBox = new System.Windows.Forms.CheckBox();
            this._messageTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // _OKButton
            // 
            this._OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._OKButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.Accept_Enabled;
            resources.ApplyResources(this._OKButton, "_OKButton");
            this._OKButton.Name = "_OKButton";
            this._OKButton.UseVisualStyleBackColor = true;
            this._OKButton.Click += new System.EventHandler(this._OKButton_Click);
            // 
            // _dontShowAgainCheckBox
            // 
            resources.ApplyResources(this._dontShowAgainCheckBox, "_dontShowAgainCheckBox");
            this._dontShowAgainCheckBox.Name = "_dontShowAgainCheckBox";
            this._dontShowAgainCheckBox.UseVisualStyleBackColor = true;
            // 
            // _messageTextBox
            // 
            this._messageTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this._messageTextBox, "_messageTextBox");
            this._messageTextBox.Name = "_messageTextBox";
            this._messageTextBox.ReadOnly = true;
            // 
            // DontShowAgainNonModalDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this._messageTextBox);
            this.Controls.Add(this._dontShowAgainCheckBox);
            this.Controls.Add(this._OKButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DontShowAgainNonModalDialog";
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DontShowAgainNonModalDialog_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button _OKButton;
        private System.Windows.Forms.CheckBox _dontShowAgainCheckBox;
        private System.Windows.Forms.TextBox _messageTextBox;
    }
}
