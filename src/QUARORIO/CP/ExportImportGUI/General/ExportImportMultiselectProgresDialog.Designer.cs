namespace QUARORIO.CP.ExportImportGUI.General
{
    partial class ExportImportMultiselectProgresDialog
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportImportMultiselectProgresDialog));
            this._progressBar = new System.Windows.Forms.ProgressBar();
            this._richTextBoxImportInfo = new System.Windows.Forms.RichTextBox();
            this._buttonCancel = new System.Windows.Forms.Button();
            this._buttonOK = new System.Windows.Forms.Button();
            this._backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this._backgroundWorkerSaveInColorProof = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // _progressBar
            // 
            resources.ApplyResources(this._progressBar, "_progressBar");
            this._progressBar.Name = "_progressBar";
            // 
            // _richTextBoxImportInfo
            // 
            resources.ApplyResources(this._richTextBoxImportInfo, "_richTextBoxImportInfo");
            this._richTextBoxImportInfo.AutoWordSelection = true;
            this._richTextBoxImportInfo.BackColor = System.Drawing.Color.White;
            this._richTextBoxImportInfo.Name = "_richTextBoxImportInfo";
            this._richTextBoxImportInfo.ReadOnly = true;
            // 
            // _buttonCancel
            // 
            resources.ApplyResources(this._buttonCancel, "_buttonCancel");
            this._buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._buttonCancel.Image = global::QUARORIO.CP.Properties.Resources.False_Enabled;
            this._buttonCancel.Name = "_buttonCancel";
            this._buttonCancel.UseVisualStyleBackColor = true;
            this._buttonCancel.Click += new System.EventHandler(this._buttonCancel_Click);
            // 
            // _buttonOK
            // 
            resources.ApplyResources(this._buttonOK, "_buttonOK");
            this._buttonOK.Image = global::QUARORIO.CP.Properties.Resources.Right_Enabled;
            this._buttonOK.Name = "_buttonOK";
            this._buttonOK.UseVisualStyleBackColor = true;
            this._buttonOK.Click += new System.EventHandler(this._buttonOK_Click);
            // 
            // _backgroundWorker
            // 
            this._backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this._backgroundWorker_DoWork);
            // 
            // _backgroundWorkerSaveInColorProof
            // 
            this._backgroundWorkerSaveInColorProof.DoWork += new System.ComponentModel.DoWorkEventHandler(this._backgroundWorkerSaveInColorProof_DoWork);
            this._backgroundWorkerSaveInColorProof.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this._backgroundWorkerSaveInColorProof_RunWorkerCompleted);
            // 
            // ExportImportMultiselectProgresDialog
            // 
            this.AcceptButton = this._buttonOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this._buttonCancel;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this._buttonCancel);
            this.Controls.Add(this._buttonOK);
            this.Controls.Add(this._richTextBoxImportInfo);
            this.Controls.Add(this._progressBar);
            this.MaximizeBox = false;
            this.Name = "ExportImportMultiselectProgresDialog";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.ExportImportMultiselectProgresDialog_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ProgressBar _progressBar;
        private System.Windows.Forms.RichTextBox _richTextBoxImportInfo;
        private System.Windows.Forms.Button _buttonCancel;
        private System.Windows.Forms.Button _buttonOK;
        private System.ComponentModel.BackgroundWorker _backgroundWorker;
        private System.ComponentModel.BackgroundWorker _backgroundWorkerSaveInColorProof;
    }
}
