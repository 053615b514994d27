namespace QUARORIO.CP.ValidationResultsView
{
    partial class ValidationResultsViewDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValidationResultsViewDialog));
            this._tableLabel = new System.Windows.Forms.Label();
            this._disappearButton = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.customBorderPanel1 = new QUARORIO.Controls.CustomBorderPanel();
            this._validationResultsViewCtrl = new QUARORIO.CP.ValidationResultsView.ValidationResultsViewCtrl();
            this.panel1.SuspendLayout();
            this.customBorderPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLabel
            // 
            resources.ApplyResources(this._tableLabel, "_tableLabel");
            this._tableLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this._tableLabel.Name = "_tableLabel";
            // 
            // _disappearButton
            // 
            resources.ApplyResources(this._disappearButton, "_disappearButton");
            this._disappearButton.Name = "_disappearButton";
            this._disappearButton.UseVisualStyleBackColor = true;
            this._disappearButton.Click += new System.EventHandler(this._disappearButton_Click);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this._disappearButton);
            this.panel1.Controls.Add(this.customBorderPanel1);
            this.panel1.Name = "panel1";
            // 
            // customBorderPanel1
            // 
            resources.ApplyResources(this.customBorderPanel1, "customBorderPanel1");
            this.customBorderPanel1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(174)))), ((int)(((byte)(198)))), ((int)(((byte)(222)))));
            this.customBorderPanel1.Borders = ((QUARORIO.Controls.Borders)(((QUARORIO.Controls.Borders.Left | QUARORIO.Controls.Borders.Right) 
            | (QUARORIO.Controls.Borders.Top | QUARORIO.Controls.Borders.Bottom))));
            this.customBorderPanel1.BorderWidth = 2;
            this.customBorderPanel1.Controls.Add(this._validationResultsViewCtrl);
            this.customBorderPanel1.Name = "customBorderPanel1";
            // 
            // _validationResultsViewCtrl
            // 
            resources.ApplyResources(this._validationResultsViewCtrl, "_validationResultsViewCtrl");
            this._validationResultsViewCtrl.BackColor = System.Drawing.Color.White;
            this._validationResultsViewCtrl.ForeColor = System.Drawing.Color.Black;
            this._validationResultsViewCtrl.Name = "_validationResultsViewCtrl";
            // 
            // ValidationResultsViewDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this._tableLabel);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ValidationResultsViewDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Deactivate += new System.EventHandler(this.ValidationResultsViewDialog_Deactivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ValidationResultsViewDialog_FormClosing);
            this.panel1.ResumeLayout(false);
            this.customBorderPanel1.ResumeLayout(false);
            this.customBorderPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ValidationResultsViewCtrl _validationResultsViewCtrl;
        private System.Windows.Forms.Label _tableLabel;
        private System.Windows.Forms.Button _disappearButton;
        private System.Windows.Forms.Panel panel1;
        private QUARORIO.Controls.CustomBorderPanel customBorderPanel1;
    }
}
