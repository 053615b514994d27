namespace QUARORIO.CP.Dialogs
{
    public partial class QuarorioDeleteJobImageDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioDeleteJobImageDialog));
            this.labelQuarorioDeleteJobImagedialog = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.checkBoxQuarorioDeleteJobImageDialog = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelQuarorioDeleteJobImagedialog
            // 
            resources.ApplyResources(this.labelQuarorioDeleteJobImagedialog, "labelQuarorioDeleteJobImagedialog");
            this.labelQuarorioDeleteJobImagedialog.Name = "labelQuarorioDeleteJobImagedialog";
            this.labelQuarorioDeleteJobImagedialog.SizeChanged += new System.EventHandler(this.labelQuarorioDeleteJobImagedialog_SizeChanged);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Image = global::QUARORIO.CP.Properties.Resources.False_Enabled;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Image = global::QUARORIO.CP.Properties.Resources.Right_Enabled;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // checkBoxQuarorioDeleteJobImageDialog
            // 
            resources.ApplyResources(this.checkBoxQuarorioDeleteJobImageDialog, "checkBoxQuarorioDeleteJobImageDialog");
            this.checkBoxQuarorioDeleteJobImageDialog.Name = "checkBoxQuarorioDeleteJobImageDialog";
            this.checkBoxQuarorioDeleteJobImageDialog.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel1.Controls.Add(this.buttonOk);
            this.panel1.Controls.Add(this.buttonCancel);
            this.panel1.Name = "panel1";
            // 
            // QuarorioDeleteJobImageDialog
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.checkBoxQuarorioDeleteJobImageDialog);
            this.Controls.Add(this.labelQuarorioDeleteJobImagedialog);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QuarorioDeleteJobImageDialog";
            this.ShowIcon = false;
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.Label labelQuarorioDeleteJobImagedialog;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.CheckBox checkBoxQuarorioDeleteJobImageDialog;
        private System.Windows.Forms.Panel panel1;
    }
}
