namespace QUARORIO.Dialogs.CaliWizard
{
	partial class QuarorioCaliWizardSettingsStepGeneralSettingsControl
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

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioCaliWizardSettingsStepGeneralSettingsControl));
			this.pnlSettingsForActCalibr = new System.Windows.Forms.Panel();
			this.cmbAvlblSoftFilter = new QUARORIO.Controls.QuarorioSeparatorComboBox();
			this.lblUndercoat = new System.Windows.Forms.Label();
			this.txtUndercoatIntensity = new System.Windows.Forms.TextBox();
			this.cmbUndercoat = new QUARORIO.Controls.QuarorioSeparatorComboBox();
			this.lblAvailMeasurInstr = new System.Windows.Forms.Label();
			this.lblUseTolerance = new System.Windows.Forms.Label();
			this.txtAverageEColor = new System.Windows.Forms.TextBox();
			this.txtMaxEColor = new System.Windows.Forms.TextBox();
			this.txtMaxPreLin = new System.Windows.Forms.TextBox();
			this.txtMaxLBlack = new System.Windows.Forms.TextBox();
			this.lblMaxE = new System.Windows.Forms.Label();
			this.txtAveragePreLin = new System.Windows.Forms.TextBox();
			this.txtAverageLBlack = new System.Windows.Forms.TextBox();
			this.lblPreLin = new System.Windows.Forms.Label();
			this.lblBlack = new System.Windows.Forms.Label();
			this.picInfo = new System.Windows.Forms.PictureBox();
			this.lblColor = new System.Windows.Forms.Label();
			this.btnFindInstr = new System.Windows.Forms.Button();
			this.lblAveragePreLin = new System.Windows.Forms.Label();
			this.lblAverageL = new System.Windows.Forms.Label();
			this.lblInfo = new System.Windows.Forms.Label();
			this.lblAverageE = new System.Windows.Forms.Label();
			this.cmbAvlblMeasurInstr = new QUARORIO.Controls.QuarorioSeparatorComboBox();
			this.lblMaxPreLin = new System.Windows.Forms.Label();
			this.lblMaxL = new System.Windows.Forms.Label();
			this.chbUseTolerance = new System.Windows.Forms.CheckBox();
			this.pnlSettingsForActCalibr.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picInfo)).BeginInit();
			this.SuspendLayout();
			// 
			// pnlSettingsForActCalibr
			// 
			this.pnlSettingsForActCalibr.BackColor = System.Drawing.Color.White;
			this.pnlSettingsForActCalibr.Controls.Add(this.cmbAvlblSoftFilter);
			this.pnlSettingsForActCalibr.Controls.Add(this.lblUndercoat);
			this.pnlSettingsForActCalibr.Controls.Add(this.txtUndercoatIntensity);
			this.pnlSettingsForActCalibr.Controls.Add(this.cmbUndercoat);
			this.pnlSettingsForActCalibr.Controls.Add(this.lblAvailMeasurInstr);
			this.pnlSettingsForActCalibr.Controls.Add(this.lblUseTolerance);
			this.pnlSettingsForActCalibr.Controls.Add(this.txtAverageEColor);
			this.pnlSettingsForActCalibr.Controls.Add(this.txtMaxEColor);
			this.pnlSettingsForActCalibr.Controls.Add(this.txtMaxPreLin);
			this.pnlSettingsForActCalibr.Controls.Add(this.txtMaxLBlack);
			this.pnlSettingsForActCalibr.Controls.Add(this.lblMaxE);
			this.pnlSettingsForActCalibr.Controls.Add(this.txtAveragePreLin);
			this.pnlSettingsForActCalibr.Controls.Add(this.txtAverageLBlack);
			this.pnlSettingsForActCalibr.Controls.Add(this.lblPreLin);
			this.pnlSettingsForActCalibr.Controls.Add(this.lblBlack);
			this.pnlSettingsForActCalibr.Controls.Add(this.picInfo);
			this.pnlSettingsForActCalibr.Controls.Add(this.lblColor);
			this.pnlSettingsForActCalibr.Controls.Add(this.btnFindInstr);
			this.pnlSettingsForActCalibr.Controls.Add(this.lblAveragePreLin);
			this.pnlSettingsForActCalibr.Controls.Add(this.lblAverageL);
			this.pnlSettingsForActCalibr.Controls.Add(this.lblInfo);
			this.pnlSettingsForActCalibr.Controls.Add(this.lblAverageE);
			this.pnlSettingsForActCalibr.Controls.Add(this.cmbAvlblMeasurInstr);
			this.pnlSettingsForActCalibr.Controls.Add(this.lblMaxPreLin);
			this.pnlSettingsForActCalibr.Controls.Add(this.lblMaxL);
			this.pnlSettingsForActCalibr.Controls.Add(this.chbUseTolerance);
			this.pnlSettingsForActCalibr.ForeColor = System.Drawing.Color.Black;
			resources.ApplyResources(this.pnlSettingsForActCalibr, "pnlSettingsForActCalibr");
			this.pnlSettingsForActCalibr.Name = "pnlSettingsForActCalibr";
			// 
			// cmbAvlblSoftFilter
			// 
			this.cmbAvlblSoftFilter.AutoAdjustItemHeight = false;
			this.cmbAvlblSoftFilter.AutoSizeDropDownWidth = true;
			this.cmbAvlblSoftFilter.BackColor = System.Drawing.Color.White;
			this.cmbAvlblSoftFilter.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.cmbAvlblSoftFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cmbAvlblSoftFilter, "cmbAvlblSoftFilter");
			this.cmbAvlblSoftFilter.ForeColor = System.Drawing.Color.Black;
			this.cmbAvlblSoftFilter.FormattingEnabled = true;
			this.cmbAvlblSoftFilter.Items.AddRange(new object[] {
			resources.GetString("cmbAvlblSoftFilter.Items"),
			resources.GetString("cmbAvlblSoftFilter.Items1"),
			resources.GetString("cmbAvlblSoftFilter.Items2")});
			this.cmbAvlblSoftFilter.Name = "cmbAvlblSoftFilter";
			this.cmbAvlblSoftFilter.ParentDatagridViewRowIndex = 0;
			this.cmbAvlblSoftFilter.SeparatorColor = System.Drawing.SystemColors.ControlDark;
			this.cmbAvlblSoftFilter.SeparatorHeight = 1;
			this.cmbAvlblSoftFilter.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
			this.cmbAvlblSoftFilter.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			this.cmbAvlblSoftFilter.ShowToolTip = true;
			this.cmbAvlblSoftFilter.UseBackColorForDisabledState = false;
			// 
			// lblUndercoat
			// 
			resources.ApplyResources(this.lblUndercoat, "lblUndercoat");
			this.lblUndercoat.ForeColor = System.Drawing.Color.Black;
			this.lblUndercoat.Name = "lblUndercoat";
			// 
			// txtUndercoatIntensity
			// 
			resources.ApplyResources(this.txtUndercoatIntensity, "txtUndercoatIntensity");
			this.txtUndercoatIntensity.Name = "txtUndercoatIntensity";
			// 
			// cmbUndercoat
			// 
			this.cmbUndercoat.AutoAdjustItemHeight = false;
			this.cmbUndercoat.AutoSizeDropDownWidth = true;
			this.cmbUndercoat.BackColor = System.Drawing.Color.White;
			this.cmbUndercoat.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.cmbUndercoat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cmbUndercoat, "cmbUndercoat");
			this.cmbUndercoat.ForeColor = System.Drawing.Color.Black;
			this.cmbUndercoat.FormattingEnabled = true;
			this.cmbUndercoat.Name = "cmbUndercoat";
			this.cmbUndercoat.ParentDatagridViewRowIndex = 0;
			this.cmbUndercoat.SeparatorColor = System.Drawing.SystemColors.ControlDark;
			this.cmbUndercoat.SeparatorHeight = 1;
			this.cmbUndercoat.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
			this.cmbUndercoat.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			this.cmbUndercoat.ShowToolTip = true;
			this.cmbUndercoat.UseBackColorForDisabledState = false;
			// 
			// lblAvailMeasurInstr
			// 
			resources.ApplyResources(this.lblAvailMeasurInstr, "lblAvailMeasurInstr");
			this.lblAvailMeasurInstr.ForeColor = System.Drawing.Color.Black;
			this.lblAvailMeasurInstr.Name = "lblAvailMeasurInstr";
			// 
			// lblUseTolerance
			// 
			resources.ApplyResources(this.lblUseTolerance, "lblUseTolerance");
			this.lblUseTolerance.BackColor = System.Drawing.Color.White;
			this.lblUseTolerance.ForeColor = System.Drawing.Color.Black;
			this.lblUseTolerance.Name = "lblUseTolerance";
			this.lblUseTolerance.UseCompatibleTextRendering = true;
			// 
			// txtAverageEColor
			// 
			resources.ApplyResources(this.txtAverageEColor, "txtAverageEColor");
			this.txtAverageEColor.Name = "txtAverageEColor";
			this.txtAverageEColor.Tag = "";
			// 
			// txtMaxEColor
			// 
			resources.ApplyResources(this.txtMaxEColor, "txtMaxEColor");
			this.txtMaxEColor.Name = "txtMaxEColor";
			// 
			// txtMaxPreLin
			// 
			resources.ApplyResources(this.txtMaxPreLin, "txtMaxPreLin");
			this.txtMaxPreLin.Name = "txtMaxPreLin";
			// 
			// txtMaxLBlack
			// 
			resources.ApplyResources(this.txtMaxLBlack, "txtMaxLBlack");
			this.txtMaxLBlack.Name = "txtMaxLBlack";
			// 
			// lblMaxE
			// 
			resources.ApplyResources(this.lblMaxE, "lblMaxE");
			this.lblMaxE.ForeColor = System.Drawing.Color.Black;
			this.lblMaxE.Name = "lblMaxE";
			// 
			// txtAveragePreLin
			// 
			resources.ApplyResources(this.txtAveragePreLin, "txtAveragePreLin");
			this.txtAveragePreLin.Name = "txtAveragePreLin";
			// 
			// txtAverageLBlack
			// 
			resources.ApplyResources(this.txtAverageLBlack, "txtAverageLBlack");
			this.txtAverageLBlack.Name = "txtAverageLBlack";
			// 
			// lblPreLin
			// 
			resources.ApplyResources(this.lblPreLin, "lblPreLin");
			this.lblPreLin.ForeColor = System.Drawing.Color.Black;
			this.lblPreLin.Name = "lblPreLin";
			// 
			// lblBlack
			// 
			resources.ApplyResources(this.lblBlack, "lblBlack");
			this.lblBlack.ForeColor = System.Drawing.Color.Black;
			this.lblBlack.Name = "lblBlack";
			// 
			// picInfo
			// 
			this.picInfo.Image = QuarorioCaliWizardResources.Information_Enabled;
			resources.ApplyResources(this.picInfo, "picInfo");
			this.picInfo.Name = "picInfo";
			this.picInfo.TabStop = false;
			// 
			// lblColor
			// 
			resources.ApplyResources(this.lblColor, "lblColor");
			this.lblColor.ForeColor = System.Drawing.Color.Black;
			this.lblColor.Name = "lblColor";
			// 
			// btnFindInstr
			// 
			resources.ApplyResources(this.btnFindInstr, "btnFindInstr");
			this.btnFindInstr.Name = "btnFindInstr";
			this.btnFindInstr.UseVisualStyleBackColor = true;
			// 
			// lblAveragePreLin
			// 
			resources.ApplyResources(this.lblAveragePreLin, "lblAveragePreLin");
			this.lblAveragePreLin.ForeColor = System.Drawing.Color.Black;
			this.lblAveragePreLin.Name = "lblAveragePreLin";
			// 
			// lblAverageL
			// 
			resources.ApplyResources(this.lblAverageL, "lblAverageL");
			this.lblAverageL.ForeColor = System.Drawing.Color.Black;
			this.lblAverageL.Name = "lblAverageL";
			// 
			// lblInfo
			// 
			resources.ApplyResources(this.lblInfo, "lblInfo");
			this.lblInfo.ForeColor = System.Drawing.Color.Black;
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.UseCompatibleTextRendering = true;
			// 
			// lblAverageE
			// 
			resources.ApplyResources(this.lblAverageE, "lblAverageE");
			this.lblAverageE.ForeColor = System.Drawing.Color.Black;
			this.lblAverageE.Name = "lblAverageE";
			// 
			// cmbAvlblMeasurInstr
			// 
			this.cmbAvlblMeasurInstr.AutoAdjustItemHeight = false;
			this.cmbAvlblMeasurInstr.AutoSizeDropDownWidth = true;
			this.cmbAvlblMeasurInstr.BackColor = System.Drawing.Color.White;
			this.cmbAvlblMeasurInstr.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			resources.ApplyResources(this.cmbAvlblMeasurInstr, "cmbAvlblMeasurInstr");
			this.cmbAvlblMeasurInstr.ForeColor = System.Drawing.Color.Black;
			this.cmbAvlblMeasurInstr.FormattingEnabled = true;
			this.cmbAvlblMeasurInstr.Name = "cmbAvlblMeasurInstr";
			this.cmbAvlblMeasurInstr.ParentDatagridViewRowIndex = 0;
			this.cmbAvlblMeasurInstr.SeparatorColor = System.Drawing.SystemColors.ControlDark;
			this.cmbAvlblMeasurInstr.SeparatorHeight = 1;
			this.cmbAvlblMeasurInstr.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
			this.cmbAvlblMeasurInstr.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			this.cmbAvlblMeasurInstr.ShowToolTip = true;
			this.cmbAvlblMeasurInstr.UseBackColorForDisabledState = false;
			// 
			// lblMaxPreLin
			// 
			resources.ApplyResources(this.lblMaxPreLin, "lblMaxPreLin");
			this.lblMaxPreLin.ForeColor = System.Drawing.Color.Black;
			this.lblMaxPreLin.Name = "lblMaxPreLin";
			// 
			// lblMaxL
			// 
			resources.ApplyResources(this.lblMaxL, "lblMaxL");
			this.lblMaxL.ForeColor = System.Drawing.Color.Black;
			this.lblMaxL.Name = "lblMaxL";
			// 
			// chbUseTolerance
			// 
			resources.ApplyResources(this.chbUseTolerance, "chbUseTolerance");
			this.chbUseTolerance.Checked = true;
			this.chbUseTolerance.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chbUseTolerance.Name = "chbUseTolerance";
			this.chbUseTolerance.UseVisualStyleBackColor = true;
			// 
			// QuarorioCaliWizardSettingsStepGeneralSettingsControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.pnlSettingsForActCalibr);
			resources.ApplyResources(this, "$this");
			this.MinimumSize = new System.Drawing.Size(633, 252);
			this.Name = "QuarorioCaliWizardSettingsStepGeneralSettingsControl";
			this.pnlSettingsForActCalibr.ResumeLayout(false);
			this.pnlSettingsForActCalibr.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picInfo)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Panel pnlSettingsForActCalibr;
		private System.Windows.Forms.Label lblAvailMeasurInstr;
		private System.Windows.Forms.TextBox txtAverageEColor;
		private System.Windows.Forms.TextBox txtMaxEColor;
		private System.Windows.Forms.TextBox txtMaxLBlack;
		private System.Windows.Forms.Label lblMaxE;
		private System.Windows.Forms.TextBox txtAverageLBlack;
		private System.Windows.Forms.Label lblBlack;
		private System.Windows.Forms.PictureBox picInfo;
		private System.Windows.Forms.Label lblColor;
		private System.Windows.Forms.Button btnFindInstr;
		private System.Windows.Forms.Label lblAverageL;
		private System.Windows.Forms.Label lblInfo;
		private System.Windows.Forms.Label lblAverageE;
		private QUARORIO.Controls.QuarorioSeparatorComboBox cmbAvlblMeasurInstr;
		private System.Windows.Forms.Label lblMaxL;
		private System.Windows.Forms.Label lblUseTolerance;
		private System.Windows.Forms.CheckBox chbUseTolerance;
		private QUARORIO.Controls.QuarorioSeparatorComboBox cmbUndercoat;
		private System.Windows.Forms.TextBox txtUndercoatIntensity;
		private System.Windows.Forms.Label lblUndercoat;
		private System.Windows.Forms.TextBox txtMaxPreLin;
		private System.Windows.Forms.TextBox txtAveragePreLin;
		private System.Windows.Forms.Label lblAveragePreLin;
		private System.Windows.Forms.Label lblMaxPreLin;
		private System.Windows.Forms.Label lblPreLin;
		private QUARORIO.Controls.QuarorioSeparatorComboBox cmbAvlblSoftFilter;
	}
}
