namespace QUARORIO.CP.ImageProperties
{
    partial class BackgroundChannelControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackgroundChannelControl));
            this._backgroundChannelOnCheckBox = new System.Windows.Forms.CheckBox();
            this._modeComboBox = new System.Windows.Forms.ComboBox();
            this._backgroundModeLabel = new System.Windows.Forms.Label();
            this._colorComboBox = new System.Windows.Forms.ComboBox();
            this._gradationComboBox = new System.Windows.Forms.ComboBox();
            this._colorLabel = new System.Windows.Forms.Label();
            this._gradationLabel = new System.Windows.Forms.Label();
            this._intensityLabel = new System.Windows.Forms.Label();
            this._intensityNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this._intensityNumericUpDown)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _backgroundChannelOnCheckBox
            // 
            resources.ApplyResources(this._backgroundChannelOnCheckBox, "_backgroundChannelOnCheckBox");
            this._backgroundChannelOnCheckBox.ForeColor = System.Drawing.Color.Black;
            this._backgroundChannelOnCheckBox.Name = "_backgroundChannelOnCheckBox";
            this._backgroundChannelOnCheckBox.UseVisualStyleBackColor = true;
            this._backgroundChannelOnCheckBox.CheckedChanged += new System.EventHandler(this._backgroundChannelOnCheckBox_CheckedChanged);
            // 
            // _modeComboBox
            // 
            this._modeComboBox.BackColor = System.Drawing.SystemColors.Window;
            this._modeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._modeComboBox, "_modeComboBox");
            this._modeComboBox.FormattingEnabled = true;
            this._modeComboBox.Items.AddRange(new object[] {
            resources.GetString("_modeComboBox.Items"),
            resources.GetString("_modeComboBox.Items1")});
            this._modeComboBox.Name = "_modeComboBox";
            this._modeComboBox.SelectedIndexChanged += new System.EventHandler(this._modeComboBox_SelectedIndexChanged);
            this._modeComboBox.DropDown += new System.EventHandler(this._modeComboBox_DropDown);
            // 
            // _backgroundModeLabel
            // 
            this._backgroundModeLabel.AutoEllipsis = true;
            resources.ApplyResources(this._backgroundModeLabel, "_backgroundModeLabel");
            this._backgroundModeLabel.Name = "_backgroundModeLabel";
            // 
            // _colorComboBox
            // 
            resources.ApplyResources(this._colorComboBox, "_colorComboBox");
            this._colorComboBox.BackColor = System.Drawing.SystemColors.Window;
            this._colorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._colorComboBox.FormattingEnabled = true;
            this._colorComboBox.Items.AddRange(new object[] {
            resources.GetString("_colorComboBox.Items"),
            resources.GetString("_colorComboBox.Items1"),
            resources.GetString("_colorComboBox.Items2")});
            this._colorComboBox.Name = "_colorComboBox";
            this._colorComboBox.SelectedIndexChanged += new System.EventHandler(this._colorComboBox_SelectedIndexChanged);
            this._colorComboBox.DropDownClosed += new System.EventHandler(this._colorComboBox_DropDownClosed);
            this._colorComboBox.DropDown += new System.EventHandler(this._colorComboBox_DropDown);
            // 
            // _gradationComboBox
            // 
            this._gradationComboBox.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this._gradationComboBox, "_gradationComboBox");
            this._gradationComboBox.FormattingEnabled = true;
            this._gradationComboBox.Items.AddRange(new object[] {
            resources.GetString("_gradationComboBox.Items"),
            resources.GetString("_gradationComboBox.Items1")});
            this._gradationComboBox.Name = "_gradationComboBox";
            this._gradationComboBox.SelectedIndexChanged += new System.EventHandler(this._gradationComboBox_SelectedIndexChanged);
            // 
            // _colorLabel
            // 
            this._colorLabel.AutoEllipsis = true;
            resources.ApplyResources(this._colorLabel, "_colorLabel");
            this._colorLabel.Name = "_colorLabel";
            // 
            // _gradationLabel
            // 
            this._gradationLabel.AutoEllipsis = true;
            resources.ApplyResources(this._gradationLabel, "_gradationLabel");
            this._gradationLabel.Name = "_gradationLabel";
            // 
            // _intensityLabel
            // 
            this._intensityLabel.AutoEllipsis = true;
            resources.ApplyResources(this._intensityLabel, "_intensityLabel");
            this._intensityLabel.Name = "_intensityLabel";
            // 
            // _intensityNumericUpDown
            // 
            this._intensityNumericUpDown.BackColor = System.Drawing.Color.White;
            this._intensityNumericUpDown.DecimalPlaces = 2;
            resources.ApplyResources(this._intensityNumericUpDown, "_intensityNumericUpDown");
            this._intensityNumericUpDown.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this._intensityNumericUpDown.Name = "_intensityNumericUpDown";
            this._intensityNumericUpDown.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this._intensityNumericUpDown.ValueChanged += new System.EventHandler(this._intensityNumericUpDown_ValueChanged);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this._backgroundModeLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._gradationComboBox, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this._gradationLabel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this._intensityNumericUpDown, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this._intensityLabel, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this._colorComboBox, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this._colorLabel, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this._modeComboBox, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // BackgroundChannelControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this._backgroundChannelOnCheckBox);
            this.Name = "BackgroundChannelControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this._intensityNumericUpDown)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.CheckBox _backgroundChannelOnCheckBox;
        private System.Windows.Forms.ComboBox _modeComboBox;
        private System.Windows.Forms.Label _backgroundModeLabel;
        private System.Windows.Forms.ComboBox _colorComboBox;
        private System.Windows.Forms.ComboBox _gradationComboBox;
        private System.Windows.Forms.Label _colorLabel;
        private System.Windows.Forms.Label _gradationLabel;
        private System.Windows.Forms.Label _intensityLabel;
        private System.Windows.Forms.NumericUpDown _intensityNumericUpDown;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
