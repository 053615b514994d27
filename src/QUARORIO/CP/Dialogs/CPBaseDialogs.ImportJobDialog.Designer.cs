namespace QUARORIO.CP.Dialogs
{
    partial class ImportJobDialog
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportJobDialog));
            this.cbPrintDirectly = new System.Windows.Forms.CheckBox();
            this._workflowComboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // cbPrintDirectly
            // 
            resources.ApplyResources(this.cbPrintDirectly, "cbPrintDirectly");
            this.cbPrintDirectly.Name = "cbPrintDirectly";
            this.cbPrintDirectly.UseVisualStyleBackColor = true;
            // 
            // _workflowComboBox
            // 
            resources.ApplyResources(this._workflowComboBox, "_workflowComboBox");
            this._workflowComboBox.BackColor = System.Drawing.Color.White;
            this._workflowComboBox.DataSource = null;
            this._workflowComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._workflowComboBox.ForeColor = System.Drawing.Color.Black;
            this._workflowComboBox.Location = new System.Drawing.Point(148, 6);
            this._workflowComboBox.Size = new System.Drawing.Size(196, 21);
            //
            // ImportJobControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this._workflowComboBox);
            this.Controls.Add(this.cbPrintDirectly);
            this.MinimumSize = new System.Drawing.Size(0, 29);
            this.Name = "ImportJobControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Windows Form Designer generated code

        private System.Windows.Forms.CheckBox cbPrintDirectly;
        private System.Windows.Forms.ComboBox _workflowComboBox;
    }
}
