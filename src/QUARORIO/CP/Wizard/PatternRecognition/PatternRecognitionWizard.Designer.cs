namespace QUARORIO.CP.Wizard.PatternRecognition
{
    partial class PatternRecognitionWizard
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
            _wizardPagePanel = new System.Windows.Forms.Panel();
            _validatorPanel = new System.Windows.Forms.Panel();
            _quarorioWarningControl = new QUARORIO.Controls.QuarorioWarningControl();
            _contentPanel.SuspendLayout();
            _validatorPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _previousButton
            // 
            _previousButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            _previousButton.Font = new System.Drawing.Font("Verdana", 9.75F);
            _previousButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            _previousButton.Location = new System.Drawing.Point(286, 15);
            _previousButton.Size = new System.Drawing.Size(100, 24);
            _previousButton.Text = "Back";
            _previousButton.Click += new System.EventHandler(_previousButton_Click);
            // 
            // _nextButton
            // 
            _nextButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            _nextButton.Font = new System.Drawing.Font("Verdana", 9.75F);
            _nextButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            _nextButton.Location = new System.Drawing.Point(402, 15);
            _nextButton.Margin = new System.Windows.Forms.Padding(3, 3, 15, 3);
            _nextButton.Size = new System.Drawing.Size(100, 24);
            _nextButton.Text = "Next";
            _nextButton.Click += new System.EventHandler(_nextButton_Click);
            // 
            // _cancelButton
            // 
            _cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            _cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            _cancelButton.Font = new System.Drawing.Font("Verdana", 9.75F);
            _cancelButton.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.False_Enabled;
            _cancelButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            _cancelButton.Location = new System.Drawing.Point(518, 15);
            _cancelButton.Size = new System.Drawing.Size(100, 24);
            _cancelButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            _cancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            _cancelButton.Click += new System.EventHandler(_cancelButton_Click);
            // 
            // _contentPanel
            // 
            _contentPanel.Controls.Add(_validatorPanel);
            _contentPanel.Controls.Add(_wizardPagePanel);
            _contentPanel.Size = new System.Drawing.Size(631, 522);
            // 
            // _wizardPagePanel
            // 
            _wizardPagePanel.Dock = System.Windows.Forms.DockStyle.Top;
            _wizardPagePanel.Location = new System.Drawing.Point(0, 0);
            _wizardPagePanel.Name = "_wizardPagePanel";
            _wizardPagePanel.Size = new System.Drawing.Size(631, 466);
            _wizardPagePanel.TabIndex = 0;
            // 
            // _validatorPanel
            // 
            _validatorPanel.Controls.Add(_quarorioWarningControl);
            _validatorPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _validatorPanel.Location = new System.Drawing.Point(0, 466);
            _validatorPanel.Name = "_validatorPanel";
            _validatorPanel.Size = new System.Drawing.Size(631, 56);
            _validatorPanel.TabIndex = 1;
            // 
            // _quarorioWarningControl
            // 
            _quarorioWarningControl.BackColor = System.Drawing.Color.Transparent;
            _quarorioWarningControl.ButtonAreaWidth = 90;
            _quarorioWarningControl.ButtonColor = System.Drawing.Color.Transparent;
            _quarorioWarningControl.LeftAreaColor = System.Drawing.Color.White;
            _quarorioWarningControl.Location = new System.Drawing.Point(27, 0);
            _quarorioWarningControl.MessageTextColor = System.Drawing.SystemColors.ControlText;
            _quarorioWarningControl.Name = "_quarorioWarningControl";
            _quarorioWarningControl.ShowButton = true;
            _quarorioWarningControl.Size = new System.Drawing.Size(576, 50);
            _quarorioWarningControl.TabIndex = 0;
            _quarorioWarningControl.UpDownButtonsIndent = 0;
            _quarorioWarningControl.Visible = false;
            _quarorioWarningControl.WarningButtonColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            // 
            // PatternRecognitionWizard
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = _cancelButton;
            this.ClientSize = new System.Drawing.Size(631, 572);
            this.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "PatternRecognitionWizard";
            this.ShowInTaskbar = false;
            this.Text = "PatternRecognitionWizard";
            _contentPanel.ResumeLayout(false);
            _validatorPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel _validatorPanel;
        private System.Windows.Forms.Panel _wizardPagePanel;
        private QUARORIO.Controls.QuarorioWarningControl _quarorioWarningControl;
    }
}
