using System;
using System.Drawing;
using System.Windows.Forms;

using QUARORIO.CP.Wizard.UploadWizard.Pages;

namespace QUARORIO.CP.Wizard.UploadWizard
{
    partial class EntityChangeWizard
    {
        #region Fields

        private System.ComponentModel.IContainer components;
        private Panel _validatorPanel;
        private Panel _wizardPagePanel;
        private QUARORIO.Controls.QuarorioWarningControl _quarorioWarningControl;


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
            this._quarorioWarningControl = new QUARORIO.Controls.QuarorioWarningControl();
            this._validatorPanel = new System.Windows.Forms.Panel();
            this._wizardPagePanel = new System.Windows.Forms.Panel();
            this._contentPanel.SuspendLayout();
            this._validatorPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _previousButton
            // 
            this._previousButton.Font = new System.Drawing.Font("Verdana", 9.75F);
            this._previousButton.Location = new System.Drawing.Point(306, 15);
            this._previousButton.Size = new System.Drawing.Size(100, 24);
            this._previousButton.Visible = false;
            this._previousButton.Click += new System.EventHandler(this._previousButton_Click);
            // 
            // _nextButton
            // 
            this._nextButton.Font = new System.Drawing.Font("Verdana", 9.75F);
            this._nextButton.Location = new System.Drawing.Point(423, 15);
            this._nextButton.Size = new System.Drawing.Size(100, 24);
            this._nextButton.Text = "Ok";
            this._nextButton.Click += new System.EventHandler(this._nextButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Font = new System.Drawing.Font("Verdana", 9.75F);
            this._cancelButton.Location = new System.Drawing.Point(526, 15);
            this._cancelButton.Size = new System.Drawing.Size(100, 24);
            this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
            // 
            // _contentPanel
            // 
            this._contentPanel.Controls.Add(this._wizardPagePanel);
            this._contentPanel.Controls.Add(this._validatorPanel);
            this._contentPanel.Size = new System.Drawing.Size(641, 604);
            // 
            // _dividerPanel
            // 
            this._dividerPanel.Size = new System.Drawing.Size(671, 3);
            // 
            // _quarorioWarningControl
            // 
            this._quarorioWarningControl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._quarorioWarningControl.BackColor = System.Drawing.Color.Transparent;
            this._quarorioWarningControl.ButtonAreaWidth = 90;
            this._quarorioWarningControl.ButtonColor = System.Drawing.Color.Transparent;
            this._quarorioWarningControl.LeftAreaColor = System.Drawing.Color.White;
            this._quarorioWarningControl.Location = new System.Drawing.Point(40, 3);
            this._quarorioWarningControl.MessageTextColor = System.Drawing.SystemColors.ControlText;
            this._quarorioWarningControl.Name = "_quarorioWarningControl";
            this._quarorioWarningControl.ShowButton = true;
            this._quarorioWarningControl.Size = new System.Drawing.Size(576, 50);
            this._quarorioWarningControl.TabIndex = 0;
            this._quarorioWarningControl.UpDownButtonsIndent = 0;
            this._quarorioWarningControl.Visible = false;
            this._quarorioWarningControl.WarningButtonColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            // 
            // _validatorPanel
            // 
            this._validatorPanel.Controls.Add(this._quarorioWarningControl);
            this._validatorPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._validatorPanel.Font = new System.Drawing.Font("Verdana", 9.75F);
            this._validatorPanel.Location = new System.Drawing.Point(0, 548);
            this._validatorPanel.Name = "_validatorPanel";
            this._validatorPanel.Size = new System.Drawing.Size(641, 56);
            this._validatorPanel.TabIndex = 1;
            // 
            // _wizardPagePanel
            // 
            this._wizardPagePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._wizardPagePanel.Location = new System.Drawing.Point(0, 0);
            this._wizardPagePanel.Name = "_wizardPagePanel";
            this._wizardPagePanel.Size = new System.Drawing.Size(641, 548);
            this._wizardPagePanel.TabIndex = 2;
            // 
            // EntityChangeWizard
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(641, 654);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "EntityChangeWizard";
            this.Text = "UploadContainerWizard";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UploadContainerWizard_FormClosing);
            this._contentPanel.ResumeLayout(false);
            this._validatorPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
