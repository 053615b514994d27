namespace QUARORIO.CP.Workflow
{
	partial class SeparationPatterns
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        private global::System.Windows.Forms.Label _separationPatternLabel;
        private QUARORIO.Controls.OptionGroupBox.OptionGroupBoxCtrl _availableSeparationPatternsOptionGroupBox;
        private System.Windows.Forms.FlowLayoutPanel _contentPanel;
        private System.Windows.Forms.Panel _availablePatternsPanel;
        private System.Windows.Forms.Panel mFilterPanel;
        private QUARORIO.Controls.ButtonXP _exportPatternButtonXP;
        private QUARORIO.Controls.ButtonXP _importPatternButtonXP;
        private QUARORIO.Controls.ButtonXP _addPatternButtonXP;
        private QUARORIO.Controls.ButtonXP _removePatternButtonXP;
        private System.Windows.Forms.Panel _countSeparationsPanel;
        private System.Windows.Forms.Panel _deadSpacePanel;
        private System.Windows.Forms.Label _patternDescriptionLabel;
        private System.Windows.Forms.TextBox _patternDescriptionTextBox;
        private System.Windows.Forms.CheckBox _countSeparationCheckBox;
        private QUARORIO.Controls.StringEdit _countSeparationsStringEdit;
            private QUARORIO.Controls.StringEdit _waitingTimeStringEdit;
            private System.Windows.Forms.Label _waitingTimeLabel;
            private System.Windows.Forms.Panel panel1;
            private QUARORIO.Controls.ButtonXP _editPatternButtonXP;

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

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SeparationPatterns));
            this._separationPatternLabel = new System.Windows.Forms.Label();
            this._contentPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._availablePatternsPanel = new System.Windows.Forms.Panel();
            this._editPatternButtonXP = new QUARORIO.Controls.ButtonXP();
            this._exportPatternButtonXP = new QUARORIO.Controls.ButtonXP();
            this._importPatternButtonXP = new QUARORIO.Controls.ButtonXP();
            this._addPatternButtonXP = new QUARORIO.Controls.ButtonXP();
            this._removePatternButtonXP = new QUARORIO.Controls.ButtonXP();
            this._availableSeparationPatternsOptionGroupBox = new QUARORIO.Controls.OptionGroupBox.OptionGroupBoxCtrl();
            this.panel1 = new System.Windows.Forms.Panel();
            this._countSeparationsPanel = new System.Windows.Forms.Panel();
            this._waitingTimeLabel = new System.Windows.Forms.Label();
            this._waitingTimeStringEdit = new QUARORIO.Controls.StringEdit();
            this._countSeparationsStringEdit = new QUARORIO.Controls.StringEdit();
            this._countSeparationCheckBox = new System.Windows.Forms.CheckBox();
            this._deadSpacePanel = new System.Windows.Forms.Panel();
            this._patternDescriptionLabel = new System.Windows.Forms.Label();
            this._patternDescriptionTextBox = new System.Windows.Forms.TextBox();
            this.mFilterPanel = new System.Windows.Forms.Panel();
            this._contentPanel.SuspendLayout();
            this._availablePatternsPanel.SuspendLayout();
            this._countSeparationsPanel.SuspendLayout();
            this.mFilterPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _separationPatternLabel
            // 
            resources.ApplyResources(this._separationPatternLabel, "_separationPatternLabel");
            this._separationPatternLabel.ForeColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this._separationPatternLabel.Name = "_separationPatternLabel";
            // 
            // _contentPanel
            // 
            resources.ApplyResources(this._contentPanel, "_contentPanel");
            this._contentPanel.Controls.Add(this._availablePatternsPanel);
            this._contentPanel.Controls.Add(this.panel1);
            this._contentPanel.Controls.Add(this._countSeparationsPanel);
            this._contentPanel.Controls.Add(this._deadSpacePanel);
            this._contentPanel.Controls.Add(this._patternDescriptionLabel);
            this._contentPanel.Controls.Add(this._patternDescriptionTextBox);
            this._contentPanel.Name = "_contentPanel";
            this._contentPanel.Layout += new System.Windows.Forms.LayoutEventHandler(this.FilterFlowLayoutPanelResize);
            // 
            // _availablePatternsPanel
            // 
            resources.ApplyResources(this._availablePatternsPanel, "_availablePatternsPanel");
            this._availablePatternsPanel.Controls.Add(this._editPatternButtonXP);
            this._availablePatternsPanel.Controls.Add(this._exportPatternButtonXP);
            this._availablePatternsPanel.Controls.Add(this._importPatternButtonXP);
            this._availablePatternsPanel.Controls.Add(this._addPatternButtonXP);
            this._availablePatternsPanel.Controls.Add(this._removePatternButtonXP);
            this._availablePatternsPanel.Controls.Add(this._availableSeparationPatternsOptionGroupBox);
            this._availablePatternsPanel.Name = "_availablePatternsPanel";
            // 
            // _editPatternButtonXP
            // 
            resources.ApplyResources(this._editPatternButtonXP, "_editPatternButtonXP");
            this._editPatternButtonXP.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this._editPatternButtonXP.ControlText = "";
            this._editPatternButtonXP.DefaultScheme = true;
            this._editPatternButtonXP.DialogResult = global::System.Windows.Forms.DialogResult.None;
            this._editPatternButtonXP.DrawDisabledImage = false;
            this._editPatternButtonXP.Hint = "Edit Pattern...";
            this._editPatternButtonXP.Image = global::QUARORIO.CP.Properties.Resources.hotfolder_edit;
            this._editPatternButtonXP.InfoSize = new global::System.Drawing.Point(0, 0);
            this._editPatternButtonXP.InfoText = "";
            this._editPatternButtonXP.Name = "_editPatternButtonXP";
            this._editPatternButtonXP.RoundButtonForm = false;
            this._editPatternButtonXP.Scheme = global::BasicTypes.XPStyle.WinXPScheme.Blue;
            this._editPatternButtonXP.TextCentered = false;
            this._editPatternButtonXP.Click += new global::System.EventHandler(this.OnEditPatternButtonXPClicked);
            // 
            // _exportPatternButtonXP
            // 
            resources.ApplyResources(this._exportPatternButtonXP, "_exportPatternButtonXP");
            this._exportPatternButtonXP.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this._exportPatternButtonXP.ControlText = "";
            this._exportPatternButtonXP.DefaultScheme = true;
            this._exportPatternButtonXP.DialogResult = global::System.Windows.Forms.DialogResult.None;
            this._exportPatternButtonXP.DrawDisabledImage = true;
            this._exportPatternButtonXP.Hint = "Export Pattern";
            this._exportPatternButtonXP.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_export;
            this._exportPatternButtonXP.ImageDisabled = global::QUARORIO.CP.Properties.Resources.ExportDisabled;
            this._exportPatternButtonXP.InfoSize = new global::System.Drawing.Point(0, 0);
            this._exportPatternButtonXP.InfoText = "";
            this._exportPatternButtonXP.Name = "_exportPatternButtonXP";
            this._exportPatternButtonXP.RoundButtonForm = false;
            this._exportPatternButtonXP.Scheme = global::BasicTypes.XPStyle.WinXPScheme.Blue;
            this._exportPatternButtonXP.TextCentered = false;
            this._exportPatternButtonXP.Click += new global::System.EventHandler(this._exportPatternButtonXP_Click);
            // 
            // _importPatternButtonXP
            // 
            resources.ApplyResources(this._importPatternButtonXP, "_importPatternButtonXP");
            this._importPatternButtonXP.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this._importPatternButtonXP.ControlText = "";
            this._importPatternButtonXP.DefaultScheme = true;
            this._importPatternButtonXP.DialogResult = global::System.Windows.Forms.DialogResult.None;
            this._importPatternButtonXP.DrawDisabledImage = false;
            this._importPatternButtonXP.Hint = "Import Pattern";
            this._importPatternButtonXP.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_import;
            this._importPatternButtonXP.InfoSize = new global::System.Drawing.Point(0, 0);
            this._importPatternButtonXP.InfoText = "";
            this._importPatternButtonXP.Name = "_importPatternButtonXP";
            this._importPatternButtonXP.RoundButtonForm = false;
            this._importPatternButtonXP.Scheme = global::BasicTypes.XPStyle.WinXPScheme.Blue;
            this._importPatternButtonXP.TextCentered = false;
            this._importPatternButtonXP.Click += new global::System.EventHandler(this._importPatternButtonXP_Click);
            // 
            // _addPatternButtonXP
            // 
            resources.ApplyResources(this._addPatternButtonXP, "_addPatternButtonXP");
            this._addPatternButtonXP.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this._addPatternButtonXP.ControlText = "";
            this._addPatternButtonXP.DefaultScheme = true;
            this._addPatternButtonXP.DialogResult = global::System.Windows.Forms.DialogResult.None;
            this._addPatternButtonXP.DrawDisabledImage = false;
            this._addPatternButtonXP.Hint = "Add Separation Pattern Filter...";
            this._addPatternButtonXP.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_add;
            this._addPatternButtonXP.InfoSize = new global::System.Drawing.Point(0, 0);
            this._addPatternButtonXP.InfoText = "";
            this._addPatternButtonXP.Name = "_addPatternButtonXP";
            this._addPatternButtonXP.RoundButtonForm = false;
            this._addPatternButtonXP.Scheme = global::BasicTypes.XPStyle.WinXPScheme.Blue;
            this._addPatternButtonXP.TextCentered = false;
            this._addPatternButtonXP.Click += new global::System.EventHandler(this.AddPatternButtonClick);
            // 
            // _removePatternButtonXP
            // 
            resources.ApplyResources(this._removePatternButtonXP, "_removePatternButtonXP");
            this._removePatternButtonXP.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this._removePatternButtonXP.ControlText = "";
            this._removePatternButtonXP.DefaultScheme = true;
            this._removePatternButtonXP.DialogResult = global::System.Windows.Forms.DialogResult.None;
            this._removePatternButtonXP.DrawDisabledImage = true;
            this._removePatternButtonXP.Hint = "Remove Separation Pattern Filter";
            this._removePatternButtonXP.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_delete;
            this._removePatternButtonXP.ImageDisabled = global::QUARORIO.CP.Properties.Resources.RemoveDisabled;
            this._removePatternButtonXP.InfoSize = new global::System.Drawing.Point(0, 0);
            this._removePatternButtonXP.InfoText = "";
            this._removePatternButtonXP.Name = "_removePatternButtonXP";
            this._removePatternButtonXP.RoundButtonForm = false;
            this._removePatternButtonXP.Scheme = global::BasicTypes.XPStyle.WinXPScheme.Blue;
            this._removePatternButtonXP.TextCentered = false;
            this._removePatternButtonXP.Click += new global::System.EventHandler(this.RemovePatternButtonXPClick);
            // 
            // _availableSeparationPatternsOptionGroupBox
            // 
            resources.ApplyResources(this._availableSeparationPatternsOptionGroupBox, "_availableSeparationPatternsOptionGroupBox");
            this._availableSeparationPatternsOptionGroupBox.BorderColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this._availableSeparationPatternsOptionGroupBox.BorderWidth = 2;
            this._availableSeparationPatternsOptionGroupBox.Expanded = true;
            this._availableSeparationPatternsOptionGroupBox.HeaderBackgroundColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this._availableSeparationPatternsOptionGroupBox.HeaderHeight = 21;
            this._availableSeparationPatternsOptionGroupBox.HeaderImage = global::QUARORIO.CP.Properties.Resources._0320_070612_filter_seperation_pattern;
            this._availableSeparationPatternsOptionGroupBox.HeaderShowNumberSelected = true;
            this._availableSeparationPatternsOptionGroupBox.HeaderText = "Available Pattern Recognitions";
            this._availableSeparationPatternsOptionGroupBox.HeaderTextColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this._availableSeparationPatternsOptionGroupBox.HeaderTextColorOfNumberSelected = global::System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(97)))), ((int)(((byte)(193)))));
            this._availableSeparationPatternsOptionGroupBox.HeaderTextFont = new global::System.Drawing.Font("Verdana", 11F, ((global::System.Drawing.FontStyle)((global::System.Drawing.FontStyle.Bold | global::System.Drawing.FontStyle.Regular))), global::System.Drawing.GraphicsUnit.Pixel);
            this._availableSeparationPatternsOptionGroupBox.HeaderTextFontOfNemberSelected = new global::System.Drawing.Font("Verdana", 11F, ((global::System.Drawing.FontStyle)((global::System.Drawing.FontStyle.Bold | global::System.Drawing.FontStyle.Regular))), global::System.Drawing.GraphicsUnit.Pixel);
            this._availableSeparationPatternsOptionGroupBox.LocationOfCheckBoxInCell = 5;
            this._availableSeparationPatternsOptionGroupBox.LocationOfTextCell = 20;
            this._availableSeparationPatternsOptionGroupBox.Name = "_availableSeparationPatternsOptionGroupBox";
            this._availableSeparationPatternsOptionGroupBox.NumberOfColumns = 2;
            this._availableSeparationPatternsOptionGroupBox.NumberOfRows = 8;
            this._availableSeparationPatternsOptionGroupBox.RowAlternateColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this._availableSeparationPatternsOptionGroupBox.RowHeight = 21;
            this._availableSeparationPatternsOptionGroupBox.RowRegularColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(239)))), ((int)(((byte)(239)))));
            this._availableSeparationPatternsOptionGroupBox.SelectedBackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(246)))), ((int)(((byte)(249)))));
            this._availableSeparationPatternsOptionGroupBox.ShowBoxes = true;
            this._availableSeparationPatternsOptionGroupBox.TabStop = false;
            this._availableSeparationPatternsOptionGroupBox.OnSelectionChanged += new System.EventHandler<System.EventArgs>(this.OnAvailableSeparationPatternsOptionGroupBoxSelectionChanged);
            this._availableSeparationPatternsOptionGroupBox.SizeChanged += new System.EventHandler(this.AvailablePatternsGroupBoxSizeChanged);
            // 
            // panel1
            // 
            this._contentPanel.SetFlowBreak(this.panel1, true);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // _countSeparationsPanel
            // 
            resources.ApplyResources(this._countSeparationsPanel, "_countSeparationsPanel");
            this._countSeparationsPanel.Controls.Add(this._waitingTimeLabel);
            this._countSeparationsPanel.Controls.Add(this._waitingTimeStringEdit);
            this._countSeparationsPanel.Controls.Add(this._countSeparationsStringEdit);
            this._countSeparationsPanel.Controls.Add(this._countSeparationCheckBox);
            this._countSeparationsPanel.Name = "_countSeparationsPanel";
            // 
            // _waitingTimeLabel
            // 
            resources.ApplyResources(this._waitingTimeLabel, "_waitingTimeLabel");
            this._waitingTimeLabel.Name = "_waitingTimeLabel";
            // 
            // _waitingTimeStringEdit
            // 
            this._waitingTimeStringEdit.BackColor = global::System.Drawing.Color.White;
            this._waitingTimeStringEdit.DecimalPlaces = 0;
            this._waitingTimeStringEdit.DisplayString = "min";
            this._waitingTimeStringEdit.ForeColor = global::System.Drawing.Color.Black;
            this._waitingTimeStringEdit.InnerBackColor = global::System.Drawing.Color.White;
            resources.ApplyResources(this._waitingTimeStringEdit, "_waitingTimeStringEdit");
            this._waitingTimeStringEdit.MaxVal = 60D;
            this._waitingTimeStringEdit.MinVal = 1;
            this._waitingTimeStringEdit.Name = "_waitingTimeStringEdit";
            this._waitingTimeStringEdit.ReadOnly = false;
            this._waitingTimeStringEdit.Value = 1;
            this._waitingTimeStringEdit.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this.OnWaitingTimeStringEdit_DoubleChanged);
            // 
            // _countSeparationsStringEdit
            // 
            this._countSeparationsStringEdit.BackColor = global::System.Drawing.Color.White;
            this._countSeparationsStringEdit.DecimalPlaces = 0;
            this._countSeparationsStringEdit.DisplayString = "";
            this._countSeparationsStringEdit.ForeColor = global::System.Drawing.Color.Black;
            this._countSeparationsStringEdit.InnerBackColor = global::System.Drawing.Color.White;
            resources.ApplyResources(this._countSeparationsStringEdit, "_countSeparationsStringEdit");
            this._countSeparationsStringEdit.MaxVal = 255D;
            this._countSeparationsStringEdit.MinVal = 1;
            this._countSeparationsStringEdit.Name = "_countSeparationsStringEdit";
            this._countSeparationsStringEdit.ReadOnly = false;
            this._countSeparationsStringEdit.Value = 4;
            this._countSeparationsStringEdit.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this.OnCountSeparationsStringEdit_DoubleChanged);
            // 
            // _countSeparationCheckBox
            // 
            resources.ApplyResources(this._countSeparationCheckBox, "_countSeparationCheckBox");
            this._countSeparationCheckBox.Name = "_countSeparationCheckBox";
            this._countSeparationCheckBox.UseVisualStyleBackColor = true;
            this._countSeparationCheckBox.CheckedChanged += new System.EventHandler(this._countSeparationCheckBox_CheckedChanged);
            // 
            // _deadSpacePanel
            // 
            this._contentPanel.SetFlowBreak(this._deadSpacePanel, true);
            resources.ApplyResources(this._deadSpacePanel, "_deadSpacePanel");
            this._deadSpacePanel.Name = "_deadSpacePanel";
            // 
            // _patternDescriptionLabel
            // 
            resources.ApplyResources(this._patternDescriptionLabel, "_patternDescriptionLabel");
            this._patternDescriptionLabel.ForeColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this._patternDescriptionLabel.Name = "_patternDescriptionLabel";
            // 
            // _patternDescriptionTextBox
            // 
            resources.ApplyResources(this._patternDescriptionTextBox, "_patternDescriptionTextBox");
            this._patternDescriptionTextBox.BackColor = global::System.Drawing.Color.WhiteSmoke;
            this._patternDescriptionTextBox.BorderStyle = global::System.Windows.Forms.BorderStyle.None;
            this._patternDescriptionTextBox.Cursor = global::System.Windows.Forms.Cursors.Arrow;
            this._patternDescriptionTextBox.Name = "_patternDescriptionTextBox";
            this._patternDescriptionTextBox.ReadOnly = true;
            this._patternDescriptionTextBox.TabStop = false;
            // 
            // mFilterPanel
            // 
            resources.ApplyResources(this.mFilterPanel, "mFilterPanel");
            this.mFilterPanel.Controls.Add(this._contentPanel);
            this.mFilterPanel.Name = "mFilterPanel";
            // 
            // SeparationPatterns
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = global::System.Drawing.Color.White;
            this.Controls.Add(this.mFilterPanel);
            this.Controls.Add(this._separationPatternLabel);
            this.Name = "SeparationPatterns";
            this.Load += new System.EventHandler(this.FiltersInputSettingsWFCtrlLoad);
            this._contentPanel.ResumeLayout(false);
            this._contentPanel.PerformLayout();
            this._availablePatternsPanel.ResumeLayout(false);
            this._countSeparationsPanel.ResumeLayout(false);
            this.mFilterPanel.ResumeLayout(false);
            this.mFilterPanel.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
