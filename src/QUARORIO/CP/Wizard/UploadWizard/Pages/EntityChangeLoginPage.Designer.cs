using System;

namespace QUARORIO.CP.Wizard.UploadWizard.Pages
{
    partial class EntityChangeLoginPage
    {
        #region Fields

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox _passwordTextBox;
        private System.Windows.Forms.TextBox _userNameTextBox;
        private System.Windows.Forms.Label _lblPassword;
        private System.Windows.Forms.Label _lblUserName;
        private System.Windows.Forms.CheckBox _saveCredentialsChb;

        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this._saveCredentialsChb = new System.Windows.Forms.CheckBox();
            this._passwordTextBox = new System.Windows.Forms.TextBox();
            this._userNameTextBox = new System.Windows.Forms.TextBox();
            this._lblPassword = new System.Windows.Forms.Label();
            this._lblUserName = new System.Windows.Forms.Label();
            this._headerPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this._saveCredentialsChb);
            this.panel1.Controls.Add(this._passwordTextBox);
            this.panel1.Controls.Add(this._userNameTextBox);
            this.panel1.Controls.Add(this._lblPassword);
            this.panel1.Controls.Add(this._lblUserName);
            this.panel1.Location = new System.Drawing.Point(0, 93);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(639, 284);
            this.panel1.TabIndex = 1;
            // 
            // _saveCredentialsChb
            // 
            this._saveCredentialsChb.AutoSize = true;
            this._saveCredentialsChb.Font = new System.Drawing.Font("Verdana", 9.75F);
            this._saveCredentialsChb.Location = new System.Drawing.Point(14, 148);
            this._saveCredentialsChb.Name = "_saveCredentialsChb";
            this._saveCredentialsChb.Size = new System.Drawing.Size(89, 20);
            this._saveCredentialsChb.TabIndex = 5;
            this._saveCredentialsChb.Text = "checkBox";
            this._saveCredentialsChb.UseVisualStyleBackColor = true;
            this._saveCredentialsChb.CheckedChanged += new System.EventHandler(this._saveCredentialsChb_CheckedChanged);
            // 
            // _passwordTextBox
            // 
            this._passwordTextBox.Location = new System.Drawing.Point(14, 104);
            this._passwordTextBox.Name = "_passwordTextBox";
            this._passwordTextBox.PasswordChar = '*';
            this._passwordTextBox.Size = new System.Drawing.Size(606, 20);
            this._passwordTextBox.TabIndex = 4;
            this._passwordTextBox.TextChanged += new System.EventHandler(this._passwordTextBox_TextChanged);
            // 
            // _userNameTextBox
            // 
            this._userNameTextBox.Location = new System.Drawing.Point(14, 42);
            this._userNameTextBox.Name = "_userNameTextBox";
            this._userNameTextBox.Size = new System.Drawing.Size(606, 20);
            this._userNameTextBox.TabIndex = 3;
            this._userNameTextBox.TextChanged += new System.EventHandler(this._userNameTextBox_TextChanged);
            // 
            // _lblPassword
            // 
            this._lblPassword.AutoSize = true;
            this._lblPassword.Font = new System.Drawing.Font("Verdana", 9.75F);
            this._lblPassword.Location = new System.Drawing.Point(11, 80);
            this._lblPassword.Name = "_lblPassword";
            this._lblPassword.Size = new System.Drawing.Size(46, 16);
            this._lblPassword.TabIndex = 2;
            this._lblPassword.Text = "label3";
            // 
            // _lblUserName
            // 
            this._lblUserName.AutoSize = true;
            this._lblUserName.Font = new System.Drawing.Font("Verdana", 9.75F);
            this._lblUserName.Location = new System.Drawing.Point(11, 18);
            this._lblUserName.Name = "_lblUserName";
            this._lblUserName.Size = new System.Drawing.Size(46, 16);
            this._lblUserName.TabIndex = 1;
            this._lblUserName.Text = "label2";
            // 
            // UploadLoginPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "UploadLoginPage";
            this.Size = new System.Drawing.Size(639, 380);
            this.Controls.SetChildIndex(this._headerPanel, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this._headerPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
