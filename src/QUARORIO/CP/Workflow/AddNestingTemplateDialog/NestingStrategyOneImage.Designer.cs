namespace QUARORIO.CP.Workflow.AddNestingTemplateDialog
{
    partial class NestingStrategyOneImage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NestingStrategyOneImage));
            this._centerImageCheckBox = new System.Windows.Forms.CheckBox();
            this._rotationCheckBox = new System.Windows.Forms.CheckBox();
            this._rotationMethodComboBox = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.SuspendLayout();
            //
            // _centerImageCheckBox
            //
            resources.ApplyResources(this._centerImageCheckBox, "_centerImageCheckBox");
            this._centerImageCheckBox.Name = "_centerImageCheckBox";
            this._centerImageCheckBox.UseVisualStyleBackColor = true;
            this._centerImageCheckBox.CheckedChanged += new System.EventHandler(this._centerImageCheckBox_CheckedChanged);
            //
            // _rotationCheckBox
            //
            resources.ApplyResources(this._rotationCheckBox, "_rotationCheckBox");
            this._rotationCheckBox.Name = "_rotationCheckBox";
            this._rotationCheckBox.UseVisualStyleBackColor = true;
            this._rotationCheckBox.CheckedChanged += new System.EventHandler(this._rotationCheckBox_CheckedChanged);
            //
            // _rotationMethodComboBox
            //
            this._rotationMethodComboBox.AutoAdjustItemHeight = false;
            this._rotationMethodComboBox.AutoSizeDropDownWidth = true;
            this._rotationMethodComboBox.BackColor = System.Drawing.Color.White;
            this._rotationMethodComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this._rotationMethodComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._rotationMethodComboBox.DropDownWidth = 150;
            this._rotationMethodComboBox.ForeColor = System.Drawing.Color.Black;
            this._rotationMethodComboBox.FormattingEnabled = true;
            resources.ApplyResources(this._rotationMethodComboBox, "_rotationMethodComboBox");
            this._rotationMethodComboBox.Name = "_rotationMethodComboBox";
            this._rotationMethodComboBox.ParentDatagridViewRowIndex = 0;
            this._rotationMethodComboBox.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this._rotationMethodComboBox.SeparatorHeight = 1;
            this._rotationMethodComboBox.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this._rotationMethodComboBox.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this._rotationMethodComboBox.ShowToolTip = true;
            this._rotationMethodComboBox.SelectedIndexChanged += new System.EventHandler(this._rotationMethodComboBox_SelectedIndexChanged);
            //
            // NestingStrategyOneImage
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this._rotationMethodComboBox);
            this.Controls.Add(this._rotationCheckBox);
            this.Controls.Add(this._centerImageCheckBox);
            resources.ApplyResources(this, "$this");
            this.Name = "NestingStrategyOneImage";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.CheckBox _centerImageCheckBox;
        private System.Windows.Forms.CheckBox _rotationCheckBox;
        private QUARORIO.Controls.QuarorioSeparatorComboBox _rotationMethodComboBox;
     

    }
}
