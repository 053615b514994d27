namespace QUARORIO.CP.JobImageDlg.ImageTools
{
    partial class CropControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CropControl));
            this._CropLabel = new System.Windows.Forms.Label();
            this._pictureBoxCutMode = new System.Windows.Forms.PictureBox();
            this._comboBoxMode = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this._buttonReset = new System.Windows.Forms.Button();
            this._buttonCropToSize = new System.Windows.Forms.Button();
            this._cropBoundingBox = new QUARORIO.CP.JobImageDlg.ImageTools.CropBoundingBoxControl();
            this._cropWidthHeightControl = new QUARORIO.CP.JobImageDlg.ImageTools.CropWidthHeightControl();
            this._cropBorderControl = new QUARORIO.CP.JobImageDlg.ImageTools.CropBorderControl();
            this._cropTwoPointsControl = new QUARORIO.CP.JobImageDlg.ImageTools.CropTwoPointsControl();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxCutMode)).BeginInit();
            this.SuspendLayout();
            // 
            // _CropLabel
            // 
            resources.ApplyResources(this._CropLabel, "_CropLabel");
            this._CropLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this._CropLabel.Name = "_CropLabel";
            // 
            // _pictureBoxCutMode
            // 
            this._pictureBoxCutMode.Image = global::QUARORIO.CP.Properties.Resources.Beschneiden_Zwei_Punkte;
            resources.ApplyResources(this._pictureBoxCutMode, "_pictureBoxCutMode");
            this._pictureBoxCutMode.Name = "_pictureBoxCutMode";
            this._pictureBoxCutMode.TabStop = false;
            // 
            // _comboBoxMode
            // 
            this._comboBoxMode.AutoAdjustItemHeight = false;
            this._comboBoxMode.AutoSizeDropDownWidth = true;
            this._comboBoxMode.BackColor = System.Drawing.Color.White;
            this._comboBoxMode.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this._comboBoxMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboBoxMode.ForeColor = System.Drawing.Color.Black;
            this._comboBoxMode.FormattingEnabled = true;
            resources.ApplyResources(this._comboBoxMode, "_comboBoxMode");
            this._comboBoxMode.Name = "_comboBoxMode";
            this._comboBoxMode.ParentDatagridViewRowIndex = 0;
            this._comboBoxMode.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this._comboBoxMode.SeparatorHeight = 1;
            this._comboBoxMode.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this._comboBoxMode.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this._comboBoxMode.ShowToolTip = true;
            this._comboBoxMode.UseBackColorForDisabledState = false;
            this._comboBoxMode.SelectedIndexChanged += new System.EventHandler(this._comboBoxMode_SelectedIndexChanged);
            // 
            // _buttonReset
            // 
            resources.ApplyResources(this._buttonReset, "_buttonReset");
            this._buttonReset.Name = "_buttonReset";
            this._buttonReset.UseVisualStyleBackColor = true;
            this._buttonReset.Click += new System.EventHandler(this._buttonReset_Click);
            // 
            // _buttonCropToSize
            // 
            resources.ApplyResources(this._buttonCropToSize, "_buttonCropToSize");
            this._buttonCropToSize.Name = "_buttonCropToSize";
            this._buttonCropToSize.UseVisualStyleBackColor = true;
            this._buttonCropToSize.Click += new System.EventHandler(this._buttonCropToSize_Click);
            // 
            // _cropBoundingBox
            // 
            resources.ApplyResources(this._cropBoundingBox, "_cropBoundingBox");
            this._cropBoundingBox.BackColor = System.Drawing.Color.Transparent;
            this._cropBoundingBox.Name = "_cropBoundingBox";
            // 
            // _cropWidthHeightControl
            // 
            resources.ApplyResources(this._cropWidthHeightControl, "_cropWidthHeightControl");
            this._cropWidthHeightControl.BackColor = System.Drawing.Color.Transparent;
            this._cropWidthHeightControl.Name = "_cropWidthHeightControl";
            this._cropWidthHeightControl.Unit = "mm";
            // 
            // _cropBorderControl
            // 
            resources.ApplyResources(this._cropBorderControl, "_cropBorderControl");
            this._cropBorderControl.BackColor = System.Drawing.Color.Transparent;
            this._cropBorderControl.Name = "_cropBorderControl";
            this._cropBorderControl.Unit = "mm";
            // 
            // _cropTwoPointsControl
            // 
            resources.ApplyResources(this._cropTwoPointsControl, "_cropTwoPointsControl");
            this._cropTwoPointsControl.BackColor = System.Drawing.Color.Transparent;
            this._cropTwoPointsControl.Name = "_cropTwoPointsControl";
            this._cropTwoPointsControl.Unit = "mm";
            // 
            // CropControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._buttonCropToSize);
            this.Controls.Add(this._buttonReset);
            this.Controls.Add(this._cropBoundingBox);
            this.Controls.Add(this._cropWidthHeightControl);
            this.Controls.Add(this._cropBorderControl);
            this.Controls.Add(this._cropTwoPointsControl);
            this.Controls.Add(this._pictureBoxCutMode);
            this.Controls.Add(this._CropLabel);
            this.Controls.Add(this._comboBoxMode);
            resources.ApplyResources(this, "$this");
            this.Name = "CropControl";
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxCutMode)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private QUARORIO.Controls.QuarorioSeparatorComboBox _comboBoxMode;
        private System.Windows.Forms.Label _CropLabel;
        private System.Windows.Forms.PictureBox _pictureBoxCutMode;
        private CropTwoPointsControl _cropTwoPointsControl;
        private CropBorderControl _cropBorderControl;
        private CropWidthHeightControl _cropWidthHeightControl;
        private CropBoundingBoxControl _cropBoundingBox;
        private System.Windows.Forms.Button _buttonReset;
        private System.Windows.Forms.Button _buttonCropToSize;
    }
}
