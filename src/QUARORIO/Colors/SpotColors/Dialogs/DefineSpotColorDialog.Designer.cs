namespace QUARORIO.Colors.SpotColors.Dialogs
{
    partial class DefineSpotColorDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefineSpotColorDialog));
            this._buttonOK = new System.Windows.Forms.Button();
            this._buttonCancel = new System.Windows.Forms.Button();
            this._colorLabel = new System.Windows.Forms.Label();
            this._labelLine = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this._trackBarOpacity = new System.Windows.Forms.TrackBar();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.labelTriangle = new System.Windows.Forms.Label();
            this._cbWithProfile = new System.Windows.Forms.CheckBox();
            this._cbWithCali = new System.Windows.Forms.CheckBox();
            this._cbMultiply = new System.Windows.Forms.CheckBox();
            this._cbColorSystem = new QUARORIO.CP.ComboBoxWithImages.ImgComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this._lblTitleCombo = new System.Windows.Forms.Label();
            this.numeric_Cyan = new QUARORIO.Controls.StringEdit();
            this.numeric_Magenta = new QUARORIO.Controls.StringEdit();
            this.numeric_Yellow = new QUARORIO.Controls.StringEdit();
            this.numeric_Black = new QUARORIO.Controls.StringEdit();
            this._nudL = new QUARORIO.Controls.StringEdit();
            this._nudA = new QUARORIO.Controls.StringEdit();
            this._nudB = new QUARORIO.Controls.StringEdit();
            ((System.ComponentModel.ISupportInitialize)(this._trackBarOpacity)).BeginInit();
            this.SuspendLayout();
            // 
            // _buttonOK
            // 
            resources.ApplyResources(this._buttonOK, "_buttonOK");
            this._buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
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
            // _colorLabel
            // 
            this._colorLabel.BackColor = System.Drawing.Color.White;
            this._colorLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this._colorLabel, "_colorLabel");
            this._colorLabel.Name = "_colorLabel";
            this._colorLabel.Paint += new System.Windows.Forms.PaintEventHandler(this._colorLabel_Paint);
            // 
            // _labelLine
            // 
            resources.ApplyResources(this._labelLine, "_labelLine");
            this._labelLine.BackColor = System.Drawing.Color.FromArgb(127, 157, 185);
            this._labelLine.Name = "_labelLine";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // _trackBarOpacity
            // 
            resources.ApplyResources(this._trackBarOpacity, "_trackBarOpacity");
            this._trackBarOpacity.Maximum = 100;
            this._trackBarOpacity.Name = "_trackBarOpacity";
            this._trackBarOpacity.Value = 100;
            this._trackBarOpacity.ValueChanged += new System.EventHandler(this._trackBarOpacity_ValueChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // labelTriangle
            // 
            resources.ApplyResources(this.labelTriangle, "labelTriangle");
            this.labelTriangle.Name = "labelTriangle";
            this.labelTriangle.Paint += new System.Windows.Forms.PaintEventHandler(this.labelTriangle_Paint);
            // 
            // _cbWithProfile
            // 
            resources.ApplyResources(this._cbWithProfile, "_cbWithProfile");
            this._cbWithProfile.Name = "_cbWithProfile";
            this._cbWithProfile.UseVisualStyleBackColor = true;
            // 
            // _cbWithCali
            // 
            resources.ApplyResources(this._cbWithCali, "_cbWithCali");
            this._cbWithCali.Name = "_cbWithCali";
            this._cbWithCali.UseVisualStyleBackColor = true;
            // 
            // _cbMultiply
            // 
            resources.ApplyResources(this._cbMultiply, "_cbMultiply");
            this._cbMultiply.Name = "_cbMultiply";
            this._cbMultiply.UseVisualStyleBackColor = true;
            this._cbMultiply.CheckedChanged += new System.EventHandler(this._cbMultiply_CheckedChanged);
            // 
            // _cbColorSystem
            // 
            this._cbColorSystem.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this._cbColorSystem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cbColorSystem.FormattingEnabled = true;
            resources.ApplyResources(this._cbColorSystem, "_cbColorSystem");
            this._cbColorSystem.Name = "_cbColorSystem";
            this._cbColorSystem.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // _lblTitleCombo
            // 
            resources.ApplyResources(this._lblTitleCombo, "_lblTitleCombo");
            this._lblTitleCombo.Name = "_lblTitleCombo";
            // 
            // numeric_Cyan
            // 
            this.numeric_Cyan.BackColor = System.Drawing.Color.White;
            this.numeric_Cyan.ForeColor = System.Drawing.Color.Black;
            this.numeric_Cyan.InnerBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.numeric_Cyan, "numeric_Cyan");
            this.numeric_Cyan.MaxVal = 100.001D;
            this.numeric_Cyan.Name = "numeric_Cyan";
            this.numeric_Cyan.ReadOnly = false;
            this.numeric_Cyan.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numeric_Cyan.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this.CMYKValue_DoubleChanged);
            // 
            // numeric_Magenta
            // 
            this.numeric_Magenta.BackColor = System.Drawing.Color.White;
            this.numeric_Magenta.ForeColor = System.Drawing.Color.Black;
            this.numeric_Magenta.InnerBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.numeric_Magenta, "numeric_Magenta");
            this.numeric_Magenta.MaxVal = 100.001D;
            this.numeric_Magenta.Name = "numeric_Magenta";
            this.numeric_Magenta.ReadOnly = false;
            this.numeric_Magenta.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numeric_Magenta.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this.CMYKValue_DoubleChanged);
            // 
            // numeric_Yellow
            // 
            this.numeric_Yellow.BackColor = System.Drawing.Color.White;
            this.numeric_Yellow.ForeColor = System.Drawing.Color.Black;
            this.numeric_Yellow.InnerBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.numeric_Yellow, "numeric_Yellow");
            this.numeric_Yellow.MaxVal = 100.001D;
            this.numeric_Yellow.Name = "numeric_Yellow";
            this.numeric_Yellow.ReadOnly = false;
            this.numeric_Yellow.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numeric_Yellow.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this.CMYKValue_DoubleChanged);
            // 
            // numeric_Black
            // 
            this.numeric_Black.BackColor = System.Drawing.Color.White;
            this.numeric_Black.ForeColor = System.Drawing.Color.Black;
            this.numeric_Black.InnerBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.numeric_Black, "numeric_Black");
            this.numeric_Black.MaxVal = 100.001D;
            this.numeric_Black.Name = "numeric_Black";
            this.numeric_Black.ReadOnly = false;
            this.numeric_Black.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numeric_Black.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this.CMYKValue_DoubleChanged);
            // 
            // _nudL
            // 
            this._nudL.BackColor = System.Drawing.Color.White;
            this._nudL.DisplayString = "";
            this._nudL.ForeColor = System.Drawing.Color.Black;
            this._nudL.InnerBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this._nudL, "_nudL");
            this._nudL.MaxVal = 100.001D;
            this._nudL.Name = "_nudL";
            this._nudL.ReadOnly = false;
            this._nudL.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this._nudL.Value = 50D;
            this._nudL.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this.LABValue_DoubleChanged);
            // 
            // _nudA
            // 
            this._nudA.BackColor = System.Drawing.Color.White;
            this._nudA.DisplayString = "";
            this._nudA.ForeColor = System.Drawing.Color.Black;
            this._nudA.InnerBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this._nudA, "_nudA");
            this._nudA.MaxVal = 127.001D;
            this._nudA.MinVal = -128D;
            this._nudA.Name = "_nudA";
            this._nudA.ReadOnly = false;
            this._nudA.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this._nudA.Value = 70D;
            this._nudA.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this.LABValue_DoubleChanged);
            // 
            // _nudB
            // 
            this._nudB.BackColor = System.Drawing.Color.White;
            this._nudB.DisplayString = "";
            this._nudB.ForeColor = System.Drawing.Color.Black;
            this._nudB.InnerBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this._nudB, "_nudB");
            this._nudB.MaxVal = 127.001D;
            this._nudB.MinVal = -128D;
            this._nudB.Name = "_nudB";
            this._nudB.ReadOnly = false;
            this._nudB.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this._nudB.Value = 50D;
            this._nudB.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this.LABValue_DoubleChanged);
            // 
            // DefineSpotColorDialog
            // 
            this.AcceptButton = this._buttonOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.CancelButton = this._buttonCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this._nudB);
            this.Controls.Add(this._nudA);
            this.Controls.Add(this._nudL);
            this.Controls.Add(this.numeric_Black);
            this.Controls.Add(this.numeric_Yellow);
            this.Controls.Add(this.numeric_Magenta);
            this.Controls.Add(this.numeric_Cyan);
            this.Controls.Add(this._lblTitleCombo);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label12);
            this.Controls.Add(this._cbColorSystem);
            this.Controls.Add(this._cbMultiply);
            this.Controls.Add(this._cbWithCali);
            this.Controls.Add(this._cbWithProfile);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.labelTriangle);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this._trackBarOpacity);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._labelLine);
            this.Controls.Add(this._colorLabel);
            this.Controls.Add(this._buttonCancel);
            this.Controls.Add(this._buttonOK);
            this.Name = "DefineSpotColorDialog";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DefineSpotColorDialog_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this._trackBarOpacity)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button _buttonOK;
        private System.Windows.Forms.Button _buttonCancel;
        private System.Windows.Forms.Label _colorLabel;
        private System.Windows.Forms.Label _labelLine;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TrackBar _trackBarOpacity;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label labelTriangle;
        private System.Windows.Forms.CheckBox _cbWithProfile;
        private System.Windows.Forms.CheckBox _cbWithCali;
        private System.Windows.Forms.CheckBox _cbMultiply;
        private QUARORIO.CP.ComboBoxWithImages.ImgComboBox _cbColorSystem;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label _lblTitleCombo;
        private QUARORIO.Controls.StringEdit numeric_Cyan;
        private QUARORIO.Controls.StringEdit numeric_Magenta;
        private QUARORIO.Controls.StringEdit numeric_Yellow;
        private QUARORIO.Controls.StringEdit numeric_Black;
        private QUARORIO.Controls.StringEdit _nudL;
        private QUARORIO.Controls.StringEdit _nudA;
        private QUARORIO.Controls.StringEdit _nudB;
    }
}
