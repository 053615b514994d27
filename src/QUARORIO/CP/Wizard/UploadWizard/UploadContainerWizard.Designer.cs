namespace QUARORIO.CP.Wizard.UploadWizard
{
    partial class UploadContainerWizard
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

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
            // The buttons are placed for the wizard's own width: kept there when the button bar takes it.
            this._previousButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            this._previousButton.Font = new System.Drawing.Font("Verdana", 9.75F);
            this._previousButton.Location = new System.Drawing.Point(314, 15);
            this._previousButton.Size = new System.Drawing.Size(100, 24);
            this._previousButton.Click += new System.EventHandler(this._previousButton_Click);
            // 
            // _nextButton
            // 
            this._nextButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            this._nextButton.Font = new System.Drawing.Font("Verdana", 9.75F);
            this._nextButton.Location = new System.Drawing.Point(420, 15);
            this._nextButton.Size = new System.Drawing.Size(100, 24);
            this._nextButton.Click += new System.EventHandler(this._nextButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            this._cancelButton.Font = new System.Drawing.Font("Verdana", 9.75F);
            this._cancelButton.Location = new System.Drawing.Point(536, 15);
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
            this._dividerPanel.Size = new System.Drawing.Size(661, 3);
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
            this._quarorioWarningControl.WarningButtonColor = System.Drawing.Color.FromArgb(181, 203, 224);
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
            // UploadContainerWizard
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(641, 654);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "UploadContainerWizard";
            this.Text = "UploadContainerWizard";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UploadContainerWizard_FormClosing);
            this._contentPanel.ResumeLayout(false);
            this._validatorPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private QUARORIO.Controls.QuarorioWarningControl _quarorioWarningControl;
        private System.Windows.Forms.Panel _validatorPanel;
        private System.Windows.Forms.Panel _wizardPagePanel;
    }
}
