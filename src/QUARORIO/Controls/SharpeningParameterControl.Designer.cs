namespace QUARORIO.Controls
{
    partial class SharpeningParameterControl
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
            if (disposing)
            {
                DisposePrivate();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SharpeningParameterControl));
            this._sharpnessMethodTypeComboBox = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.trackBarRGB = new System.Windows.Forms.TrackBar();
            this._RGBAmountLabel = new System.Windows.Forms.Label();
            this._RGBPixelLabel = new System.Windows.Forms.Label();
            this._RGBThresholdLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this._CMYKAmountLabel = new System.Windows.Forms.Label();
            this._RGBUnsharpMaskLabel = new System.Windows.Forms.Label();
            this._CMYKUnsharpMaskLabel = new System.Windows.Forms.Label();
            this._UnsharpMaskPanel = new System.Windows.Forms.Panel();
            this._3DSharpnessPanel = new System.Windows.Forms.Panel();
            this.textBoxCMYK3D = new System.Windows.Forms.TextBox();
            this.textBoxRGB3D = new System.Windows.Forms.TextBox();
            this.trackBarCMYK = new System.Windows.Forms.TrackBar();
            this._CMYKThresholdStringEdit = new QUARORIO.Controls.StringEdit();
            this._CMYKPixelStringEdit = new QUARORIO.Controls.StringEdit();
            this._CMYKAmountStringEdit = new QUARORIO.Controls.StringEdit();
            this._RGBThresholdStringEdit = new QUARORIO.Controls.StringEdit();
            this._RGBPixelStringEdit = new QUARORIO.Controls.StringEdit();
            this._RGBAmountStringEdit = new QUARORIO.Controls.StringEdit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarRGB)).BeginInit();
            this._UnsharpMaskPanel.SuspendLayout();
            this._3DSharpnessPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarCMYK)).BeginInit();
            this.SuspendLayout();
            // 
            // _sharpnessMethodTypeComboBox
            // 
            this._sharpnessMethodTypeComboBox.AutoAdjustItemHeight = false;
            this._sharpnessMethodTypeComboBox.AutoSizeDropDownWidth = true;
            this._sharpnessMethodTypeComboBox.BackColor = System.Drawing.Color.White;
            this._sharpnessMethodTypeComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this._sharpnessMethodTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._sharpnessMethodTypeComboBox, "_sharpnessMethodTypeComboBox");
            this._sharpnessMethodTypeComboBox.ForeColor = System.Drawing.Color.Black;
            this._sharpnessMethodTypeComboBox.FormattingEnabled = true;
            this._sharpnessMethodTypeComboBox.Name = "_sharpnessMethodTypeComboBox";
            this._sharpnessMethodTypeComboBox.ParentDatagridViewRowIndex = 0;
            this._sharpnessMethodTypeComboBox.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this._sharpnessMethodTypeComboBox.SeparatorHeight = 1;
            this._sharpnessMethodTypeComboBox.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this._sharpnessMethodTypeComboBox.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this._sharpnessMethodTypeComboBox.ShowToolTip = true;
            this._sharpnessMethodTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.OnSharpnessMethodTypeComboBoxSelectedIndexChanged);
            // 
            // trackBarRGB
            // 
            this.trackBarRGB.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.trackBarRGB, "trackBarRGB");
            this.trackBarRGB.Maximum = 20;
            this.trackBarRGB.Name = "trackBarRGB";
            this.trackBarRGB.Scroll += new System.EventHandler(this.OnTrackBarRGBScroll);
            // 
            // _RGBAmountLabel
            // 
            resources.ApplyResources(this._RGBAmountLabel, "_RGBAmountLabel");
            this._RGBAmountLabel.Name = "_RGBAmountLabel";
            // 
            // _RGBPixelLabel
            // 
            resources.ApplyResources(this._RGBPixelLabel, "_RGBPixelLabel");
            this._RGBPixelLabel.Name = "_RGBPixelLabel";
            // 
            // _RGBThresholdLabel
            // 
            resources.ApplyResources(this._RGBThresholdLabel, "_RGBThresholdLabel");
            this._RGBThresholdLabel.Name = "_RGBThresholdLabel";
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
            // _CMYKAmountLabel
            // 
            resources.ApplyResources(this._CMYKAmountLabel, "_CMYKAmountLabel");
            this._CMYKAmountLabel.Name = "_CMYKAmountLabel";
            // 
            // _RGBUnsharpMaskLabel
            // 
            resources.ApplyResources(this._RGBUnsharpMaskLabel, "_RGBUnsharpMaskLabel");
            this._RGBUnsharpMaskLabel.Name = "_RGBUnsharpMaskLabel";
            // 
            // _CMYKUnsharpMaskLabel
            // 
            resources.ApplyResources(this._CMYKUnsharpMaskLabel, "_CMYKUnsharpMaskLabel");
            this._CMYKUnsharpMaskLabel.Name = "_CMYKUnsharpMaskLabel";
            // 
            // _UnsharpMaskPanel
            // 
            this._UnsharpMaskPanel.Controls.Add(this.label1);
            this._UnsharpMaskPanel.Controls.Add(this.label2);
            this._UnsharpMaskPanel.Controls.Add(this._CMYKAmountLabel);
            this._UnsharpMaskPanel.Controls.Add(this._CMYKThresholdStringEdit);
            this._UnsharpMaskPanel.Controls.Add(this._CMYKPixelStringEdit);
            this._UnsharpMaskPanel.Controls.Add(this._CMYKAmountStringEdit);
            this._UnsharpMaskPanel.Controls.Add(this._RGBThresholdLabel);
            this._UnsharpMaskPanel.Controls.Add(this._RGBPixelLabel);
            this._UnsharpMaskPanel.Controls.Add(this._RGBAmountLabel);
            this._UnsharpMaskPanel.Controls.Add(this._RGBThresholdStringEdit);
            this._UnsharpMaskPanel.Controls.Add(this._RGBPixelStringEdit);
            this._UnsharpMaskPanel.Controls.Add(this._RGBAmountStringEdit);
            resources.ApplyResources(this._UnsharpMaskPanel, "_UnsharpMaskPanel");
            this._UnsharpMaskPanel.Name = "_UnsharpMaskPanel";
            // 
            // _3DSharpnessPanel
            // 
            this._3DSharpnessPanel.Controls.Add(this.textBoxCMYK3D);
            this._3DSharpnessPanel.Controls.Add(this.textBoxRGB3D);
            this._3DSharpnessPanel.Controls.Add(this.trackBarCMYK);
            this._3DSharpnessPanel.Controls.Add(this.trackBarRGB);
            resources.ApplyResources(this._3DSharpnessPanel, "_3DSharpnessPanel");
            this._3DSharpnessPanel.Name = "_3DSharpnessPanel";
            // 
            // textBoxCMYK3D
            // 
            this.textBoxCMYK3D.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.textBoxCMYK3D, "textBoxCMYK3D");
            this.textBoxCMYK3D.Name = "textBoxCMYK3D";
            this.textBoxCMYK3D.TextChanged += new System.EventHandler(this.textBoxCMYK3D_TextChanged);
            this.textBoxCMYK3D.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxKeyDown);
            this.textBoxCMYK3D.Leave += new System.EventHandler(this.textBoxCMYK3D_Leave);
            // 
            // textBoxRGB3D
            // 
            this.textBoxRGB3D.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.textBoxRGB3D, "textBoxRGB3D");
            this.textBoxRGB3D.Name = "textBoxRGB3D";
            this.textBoxRGB3D.TextChanged += new System.EventHandler(this.textBoxRGB3D_TextChanged);
            this.textBoxRGB3D.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxKeyDown);
            this.textBoxRGB3D.Leave += new System.EventHandler(this.textBoxRGB3D_Leave);
            // 
            // trackBarCMYK
            // 
            this.trackBarCMYK.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.trackBarCMYK, "trackBarCMYK");
            this.trackBarCMYK.Maximum = 20;
            this.trackBarCMYK.Name = "trackBarCMYK";
            this.trackBarCMYK.Scroll += new System.EventHandler(this.OnTrackBarCMYKScroll);
            // 
            // _CMYKThresholdStringEdit
            // 
            this._CMYKThresholdStringEdit.BackColor = System.Drawing.Color.White;
            this._CMYKThresholdStringEdit.DecimalPlaces = 0;
            this._CMYKThresholdStringEdit.DisplayString = "";
            this._CMYKThresholdStringEdit.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this._CMYKThresholdStringEdit, "_CMYKThresholdStringEdit");
            this._CMYKThresholdStringEdit.MaxVal = 255D;
            this._CMYKThresholdStringEdit.Name = "_CMYKThresholdStringEdit";
            this._CMYKThresholdStringEdit.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this._CMYKThresholdStringEdit_DoubleChanged);
            // 
            // _CMYKPixelStringEdit
            // 
            this._CMYKPixelStringEdit.BackColor = System.Drawing.Color.White;
            this._CMYKPixelStringEdit.DisplayString = "";
            this._CMYKPixelStringEdit.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this._CMYKPixelStringEdit, "_CMYKPixelStringEdit");
            this._CMYKPixelStringEdit.MaxVal = 250D;
            this._CMYKPixelStringEdit.Name = "_CMYKPixelStringEdit";
            this._CMYKPixelStringEdit.Value = 1D;
            this._CMYKPixelStringEdit.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this._CMYKPixelStringEdit_DoubleChanged);
            // 
            // _CMYKAmountStringEdit
            // 
            this._CMYKAmountStringEdit.BackColor = System.Drawing.Color.White;
            this._CMYKAmountStringEdit.DecimalPlaces = 0;
            this._CMYKAmountStringEdit.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this._CMYKAmountStringEdit, "_CMYKAmountStringEdit");
            this._CMYKAmountStringEdit.MaxVal = 500D;
            this._CMYKAmountStringEdit.Name = "_CMYKAmountStringEdit";
            this._CMYKAmountStringEdit.Value = 50D;
            this._CMYKAmountStringEdit.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this._CMYKAmountStringEdit_DoubleChanged);
            // 
            // _RGBThresholdStringEdit
            // 
            this._RGBThresholdStringEdit.BackColor = System.Drawing.Color.White;
            this._RGBThresholdStringEdit.DecimalPlaces = 0;
            this._RGBThresholdStringEdit.DisplayString = "";
            this._RGBThresholdStringEdit.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this._RGBThresholdStringEdit, "_RGBThresholdStringEdit");
            this._RGBThresholdStringEdit.MaxVal = 255D;
            this._RGBThresholdStringEdit.Name = "_RGBThresholdStringEdit";
            this._RGBThresholdStringEdit.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this._RGBThresholdStringEdit_DoubleChanged);
            // 
            // _RGBPixelStringEdit
            // 
            this._RGBPixelStringEdit.BackColor = System.Drawing.Color.White;
            this._RGBPixelStringEdit.DisplayString = "";
            this._RGBPixelStringEdit.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this._RGBPixelStringEdit, "_RGBPixelStringEdit");
            this._RGBPixelStringEdit.MaxVal = 250D;
            this._RGBPixelStringEdit.Name = "_RGBPixelStringEdit";
            this._RGBPixelStringEdit.Value = 1D;
            this._RGBPixelStringEdit.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this._RGBPixelStringEdit_DoubleChanged);
            // 
            // _RGBAmountStringEdit
            // 
            this._RGBAmountStringEdit.BackColor = System.Drawing.Color.White;
            this._RGBAmountStringEdit.DecimalPlaces = 0;
            this._RGBAmountStringEdit.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this._RGBAmountStringEdit, "_RGBAmountStringEdit");
            this._RGBAmountStringEdit.MaxVal = 500D;
            this._RGBAmountStringEdit.Name = "_RGBAmountStringEdit";
            this._RGBAmountStringEdit.Value = 50D;
            this._RGBAmountStringEdit.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this._RGBAmountStringEdit_DoubleChanged);
            // 
            // SharpeningParameterControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this._CMYKUnsharpMaskLabel);
            this.Controls.Add(this._3DSharpnessPanel);
            this.Controls.Add(this._RGBUnsharpMaskLabel);
            this.Controls.Add(this._UnsharpMaskPanel);
            this.Controls.Add(this._sharpnessMethodTypeComboBox);
            resources.ApplyResources(this, "$this");
            this.Name = "SharpeningParameterControl";
            ((System.ComponentModel.ISupportInitialize)(this.trackBarRGB)).EndInit();
            this._UnsharpMaskPanel.ResumeLayout(false);
            this._UnsharpMaskPanel.PerformLayout();
            this._3DSharpnessPanel.ResumeLayout(false);
            this._3DSharpnessPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarCMYK)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private QUARORIO.Controls.QuarorioSeparatorComboBox _sharpnessMethodTypeComboBox;
        private System.Windows.Forms.TrackBar trackBarRGB;
        private StringEdit _RGBAmountStringEdit;
        private StringEdit _RGBPixelStringEdit;
        private StringEdit _RGBThresholdStringEdit;
        private System.Windows.Forms.Label _RGBAmountLabel;
        private System.Windows.Forms.Label _RGBPixelLabel;
        private System.Windows.Forms.Label _RGBThresholdLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label _CMYKAmountLabel;
        private StringEdit _CMYKThresholdStringEdit;
        private StringEdit _CMYKPixelStringEdit;
        private StringEdit _CMYKAmountStringEdit;
        private System.Windows.Forms.Label _RGBUnsharpMaskLabel;
        private System.Windows.Forms.Label _CMYKUnsharpMaskLabel;
        private System.Windows.Forms.Panel _UnsharpMaskPanel;
        private System.Windows.Forms.Panel _3DSharpnessPanel;
        private System.Windows.Forms.TrackBar trackBarCMYK;
        private System.Windows.Forms.TextBox textBoxCMYK3D;
        private System.Windows.Forms.TextBox textBoxRGB3D;

        private System.Drawing.Point _upperLocation = new System.Drawing.Point(0,0);
        private System.Drawing.Point _lowerLocation = new System.Drawing.Point(0,0);
        private System.Collections.Generic.IList<QUARORIO.Types.ISharpening> _sharpeningParameterCollection = new System.Collections.Generic.List<QUARORIO.Types.ISharpening>();
    }
}
