namespace QUARORIO.Colors.SpotColors.Dialogs
{
    partial class SpotColorBrowser
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button _buttonOK;
        private System.Windows.Forms.Button _buttonCancel;
        private System.Windows.Forms.Label _labelLine;
        private QUARORIO.Controls.QueueJobInfo _progressBar;
        private System.Windows.Forms.Label _statusLabel;
        public SpotColorBrowserCtrl _spotColorBrowserCtrl;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpotColorBrowser));
            this._buttonOK = new System.Windows.Forms.Button();
            this._buttonCancel = new System.Windows.Forms.Button();
            this._labelLine = new System.Windows.Forms.Label();
            this._statusLabel = new System.Windows.Forms.Label();
            this._spotColorBrowserCtrl = new SpotColorBrowserCtrl();
            this._progressBar = new QUARORIO.Controls.QueueJobInfo();
            this.SuspendLayout();
            // 
            // _buttonOK
            // 
            resources.ApplyResources(this._buttonOK, "_buttonOK");
            this._buttonOK.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.Right_Enabled;
            this._buttonOK.Name = "_buttonOK";
            this._buttonOK.UseVisualStyleBackColor = true;
            this._buttonOK.Click += new System.EventHandler(this._buttonOK_Click);
            // 
            // _buttonCancel
            // 
            resources.ApplyResources(this._buttonCancel, "_buttonCancel");
            this._buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._buttonCancel.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.False_Enabled;
            this._buttonCancel.Name = "_buttonCancel";
            this._buttonCancel.UseVisualStyleBackColor = true;
            this._buttonCancel.Click += new System.EventHandler(this._buttonCancel_Click);
            // 
            // _labelLine
            // 
            resources.ApplyResources(this._labelLine, "_labelLine");
            this._labelLine.BackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this._labelLine.Name = "_labelLine";
            // 
            // _statusLabel
            // 
            resources.ApplyResources(this._statusLabel, "_statusLabel");
            this._statusLabel.ForeColor = System.Drawing.Color.FromArgb(45, 80, 111);
            this._statusLabel.Name = "_statusLabel";
            // 
            // _spotColorBrowserCtrl
            // 
            resources.ApplyResources(this._spotColorBrowserCtrl, "_spotColorBrowserCtrl");
            this._spotColorBrowserCtrl.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this._spotColorBrowserCtrl.Name = "_spotColorBrowserCtrl";
            // 
            // _progressBar
            // 
            resources.ApplyResources(this._progressBar, "_progressBar");
            this._progressBar.BackColor = System.Drawing.Color.Transparent;
            this._progressBar.BorderColor = System.Drawing.Color.Black;
            this._progressBar.GradientColor1 = System.Drawing.Color.LightGreen;
            this._progressBar.GradientColor2 = System.Drawing.Color.Green;
            this._progressBar.InfoText = "";
            this._progressBar.Name = "_progressBar";
            this._progressBar.ShowInfo = false;
            this._progressBar.ShowPercent = false;
            // 
            // SpotColorBrowser
            // 
            this.AcceptButton = this._buttonOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.CancelButton = this._buttonCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this._spotColorBrowserCtrl);
            this.Controls.Add(this._statusLabel);
            this.Controls.Add(this._progressBar);
            this.Controls.Add(this._labelLine);
            this.Controls.Add(this._buttonCancel);
            this.Controls.Add(this._buttonOK);
            this.Name = "SpotColorBrowser";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SpotColorBrowser_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
