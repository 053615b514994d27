#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Controls;

using QUARORIO.Shared.Measurement;

#endregion

namespace QUARORIO.Dialogs.CaliWizard
{
	/// <summary>
	/// User control for the measuring instrument step in CaliWizard.
	/// </summary>
	public partial class QuarorioCaliWizardSettingsStepGeneralSettingsControl : QuarorioPersistentUserControl
	{
		/// <summary>
		/// These flags are set only by the parameterized constructor and never change afterwards,
		/// so the layout they select is fixed at construction. The default constructor leaves all
		/// three false.
		/// </summary>
		private bool _isWhiteLinearization;
		private bool _isCaliWhite;
		private bool _isWhiteLicenceAvailable;

		/// <summary>
		/// Returns T if undercoating is available.
		/// </summary>
		public bool IsUndercoat
		{
			// Undercoating needs both a white calibration and the white licence. If either is
			// false, the undercoat label, combobox and intensity box stay hidden and the combobox
			// stays empty.
			get { return _isCaliWhite && _isWhiteLicenceAvailable; }
		}

		private bool _prelin;

		/// <summary>
		/// Gets or sets whether the prelinearization options are visible.
		/// </summary>
		public bool IsPrelin
		{
			get { return _prelin; }
			set
			{
				// The setter only acts on a change. This relies on InitControls hiding the
				// prelinearization controls to match the initial false, otherwise setting false
				// would leave them visible.
				if (_prelin != value)
				{
					lblPreLin.Visible = value;
					txtAveragePreLin.Visible = value;
					txtMaxPreLin.Visible = value;
					lblMaxPreLin.Visible = value;
					lblAveragePreLin.Visible = value;


					_prelin = value;
				}
			}
		}

		/// <summary>
		/// Return the undercoating method combobox.
		/// </summary>
		public ComboBox CmbUndercoat
		{
			get { return cmbUndercoat; }
		}


		/// <summary>
		/// Return the lable that contains 'Use tolerance' text.
		/// </summary>
		public Label LblUseTolerance
		{
			get { return lblUseTolerance; }
		}

		/// <summary>
		/// Gets or sets the info text.
		/// </summary>
		public string InfoText
		{
			get { return lblInfo.Text; }
			set
			{
				lblInfo.Text = value;
                // A null or empty text hides the info icon, so the icon only appears next to an
                // actual hint.
                picInfo.Visible = !String.IsNullOrEmpty(value); 
			}
		}

		/// <summary>
		/// Gets the average label value textbox.
		/// </summary>
		public TextBox TxtAverageLBlack
		{
			get { return txtAverageLBlack; }
		}

		/// <summary>
		/// Gets the max label value textbox.
		/// </summary>
		public TextBox TxtMaxLBlack
		{
			get { return txtMaxLBlack; }
		}

		/// <summary>
		/// Gets the max prelinearization value textbox.
		/// </summary>
		public TextBox TxtMaxPreLin
		{
			get { return txtMaxPreLin; }
		}

		/// <summary>
		/// Gets the average prelinearization value textbox.
		/// </summary>
		public TextBox TxtAveragePreLin
		{
			get { return txtAveragePreLin; }
		}

		/// <summary>
		/// Gets the max color value textbox.
		/// </summary>
		public TextBox TxtMaxEColor
		{
			get { return txtMaxEColor; }
		}

		/// <summary>
		/// Gets the average color value textbox.
		/// </summary>
		public TextBox TxtAverageEColor
		{
			get { return txtAverageEColor; }
		}

		/// <summary>
		/// Gets the available measuing instruments combobox.
		/// </summary>
		public ComboBox CmbAvlblMeasurInstr
		{
			get { return cmbAvlblMeasurInstr; }
		}

		/// <summary>
		/// The software filter combobox, whose three items come from the designer resources.
		/// </summary>
		public ComboBox CmbSoftwareFilter
		{
			get => cmbAvlblSoftFilter;
		}

		/// <summary>
		/// Gets the "use tollerance" checkbox.
		/// </summary>
		public CheckBox ChbUseTolerance
		{
			get { return chbUseTolerance; }
		}

		/// <summary>
		/// Gets the find instruments button.
		/// </summary>
		public Button BtnFindInstr
		{
			get { return btnFindInstr; }
		}

		/// <summary>
		/// Gets the undercoat value textbox.
		/// </summary>
		public TextBox TxtUndercoat
		{
			get { return txtUndercoatIntensity; }
		}		

		/// <summary>
		/// Default constructor.
		/// </summary>
		public QuarorioCaliWizardSettingsStepGeneralSettingsControl()
		{
			InitializeComponent();

			InitControls();
		}

		/// <summary>
		/// Constructor with parameters, for linearize settings step only.
		/// </summary>
		/// <param name="isWhiteLinearization"></param>
		/// <param name="isCaliWhite"></param>
		/// <param name="isWhiteLicenceAvailable"></param>
		public QuarorioCaliWizardSettingsStepGeneralSettingsControl(bool isWhiteLinearization, bool isCaliWhite, bool isWhiteLicenceAvailable)
		{
			_prelin = false;
			// The flags must be set before InitializeComponent and InitControls, because
			// InitControls reads IsUndercoat and _isWhiteLinearization to decide which controls
			// are visible.
			_isWhiteLinearization = isWhiteLinearization;
			_isCaliWhite = isCaliWhite;
			_isWhiteLicenceAvailable = isWhiteLicenceAvailable;
			InitializeComponent();
			InitControls();
			
			// Undercoat items and fonts are only set up when undercoating is available. Otherwise
			// the combobox remains empty and hidden.
			if (IsUndercoat)
			{
				InitUnderCoat();
			}

			if (_isWhiteLinearization)
			{
				InitWhiteLinControls();
			}
			else
			{
				InitNonWhilteLinControls();
			}
		}

		/// <summary>
		/// Initializes fonts, colors, texts and visibility of the controls.
		/// </summary>
		void InitControls()
		{
			// The icon stays hidden until InfoText receives a non-empty value.
			picInfo.Visible = false;

			//init txtAverageEColor 
			txtAverageEColor.BackColor = Color.White;
			txtAverageEColor.ForeColor = Color.Black;

			//init txtMaxEColor 
			txtMaxEColor.BackColor = Color.White;
			txtMaxEColor.ForeColor = Color.Black;

			//init txtMaxLBlack
			txtMaxLBlack.BackColor = Color.White;
			txtMaxLBlack.ForeColor = Color.Black;

			//init txtAverageLBlack
			txtAverageLBlack.BackColor = Color.White;
			txtAverageLBlack.ForeColor = Color.Black;

			//init lblAvailMeasurInstr
			lblAvailMeasurInstr.Font = QuarorioCaliWizardConstants.TitleFont;
			lblAvailMeasurInstr.Text = QuarorioCaliWizardResources.QuarorioCaliWizardSettingsStep_lblAvailMeasurInstr_Text;

			//init cmbAvlblMeasuringInstr 
			cmbAvlblMeasurInstr.Font = QuarorioCaliWizardConstants.VariableNameFont;
			// DropDownList restricts the choice to instruments placed in the list, so no free text
			// can be entered.
			cmbAvlblMeasurInstr.DropDownStyle = ComboBoxStyle.DropDownList;

			//init lblBlack
			lblBlack.Font = QuarorioCaliWizardConstants.VariableGroupFont;
			lblBlack.ForeColor = QuarorioCaliWizardConstants.VariableGroupFontColor;

			//init lblAverageL
			lblAverageL.Font = QuarorioCaliWizardConstants.VariableNameFont;
			lblAverageL.ForeColor = QuarorioCaliWizardConstants.VariableNameFontColor;
			lblAverageL.Text = StringHelper.GetUnicodeString(QuarorioCaliWizardResources.DeltaErrorBlackPatch_Average);

			//init lblMaxL
			lblMaxL.Font = QuarorioCaliWizardConstants.VariableNameFont;
			lblMaxL.ForeColor = QuarorioCaliWizardConstants.VariableNameFontColor;
			lblMaxL.Text = StringHelper.GetUnicodeString(QuarorioCaliWizardResources.DeltaErrorBlackPatch_Max);

			//init txtAverageLBlack
			txtAverageLBlack.Font = QuarorioCaliWizardConstants.VariableChangeableFont;
			txtAverageLBlack.ForeColor = QuarorioCaliWizardConstants.VariableChangeableFontColor;

			//init txtMaxLBlack
			txtMaxLBlack.Font = QuarorioCaliWizardConstants.VariableChangeableFont;
			txtMaxLBlack.ForeColor = QuarorioCaliWizardConstants.VariableChangeableFontColor;

			//init btnFindInstr
			btnFindInstr.Font = QuarorioCaliWizardConstants.ButtonEnabledFont;
			btnFindInstr.Text = QuarorioCaliWizardResources.QuarorioCaliWizardSettingsStep_btnFindInstr_Text;
			btnFindInstr.ForeColor = QuarorioCaliWizardConstants.ButtonEnabledFontColor;

			//init lblColor
			lblColor.Font = QuarorioCaliWizardConstants.VariableGroupFont;
			lblColor.ForeColor = QuarorioCaliWizardConstants.VariableGroupFontColor;

			//init lblUseTolerance
			lblUseTolerance.Font = QuarorioCaliWizardConstants.VariableNameFont;
			lblUseTolerance.Text = QuarorioCaliWizardResources.QuarorioCaliWizardSettingsStep_lblUseTolerance_Text;
			lblUseTolerance.ForeColor = QuarorioCaliWizardConstants.VariableNameFontColor;

			



			//init lblPreLin
			lblPreLin.Text = QuarorioCaliWizardResources.QuarorioCaliWizardSettingsStep_lblPreLin_Text;
			lblPreLin.Font = QuarorioCaliWizardConstants.VariableGroupFont;
			lblPreLin.ForeColor = QuarorioCaliWizardConstants.VariableGroupFontColor;
			// All prelinearization controls start hidden to match _prelin being false. IsPrelin
			// toggles them together.
			lblPreLin.Visible = false;

			//init lblAveragePreLin
			lblAveragePreLin.Text = StringHelper.GetUnicodeString(QuarorioCaliWizardResources.DeltaErrorColorPatch_Average);
			lblAveragePreLin.Font = QuarorioCaliWizardConstants.VariableNameFont;
			lblAveragePreLin.ForeColor = QuarorioCaliWizardConstants.VariableNameFontColor;
			lblAveragePreLin.Visible = false;

			//init lblMaxPreLin
			lblMaxPreLin.Text = StringHelper.GetUnicodeString(QuarorioCaliWizardResources.DeltaErrorColorPatch_Max);
			lblMaxPreLin.Font = QuarorioCaliWizardConstants.VariableNameFont;
			lblMaxPreLin.ForeColor = QuarorioCaliWizardConstants.VariableNameFontColor;
			lblMaxPreLin.Visible = false;

			//init txtAveragePreLin
			txtAveragePreLin.BackColor = Color.White;
			txtAveragePreLin.Font = QuarorioCaliWizardConstants.VariableChangeableFont;
			txtAveragePreLin.ForeColor = QuarorioCaliWizardConstants.VariableChangeableFontColor;
			txtAveragePreLin.Visible = false;

			//init txtMaxPreLin
			txtMaxPreLin.BackColor = Color.White;
			txtMaxPreLin.Font = QuarorioCaliWizardConstants.VariableChangeableFont;
			txtMaxPreLin.ForeColor = QuarorioCaliWizardConstants.VariableChangeableFontColor;
			txtMaxPreLin.Visible = false;

			//init undercoating controls
			lblUndercoat.Visible = IsUndercoat;
			cmbUndercoat.Visible = IsUndercoat;
			txtUndercoatIntensity.Visible = IsUndercoat;

			// The colour delta-E row is shown only outside white linearization. Its positions are
			// reused by InitWhiteLinControls.
			lblAverageE.Visible = !_isWhiteLinearization;
			lblMaxE.Visible = !_isWhiteLinearization;
			txtAverageEColor.Visible = !_isWhiteLinearization;
			txtMaxEColor.Visible = !_isWhiteLinearization;
			// The designer fills this combobox with three resource items, so index 0 exists. An
			// empty item list would make this assignment throw.
			cmbAvlblSoftFilter.SelectedIndex = 0;
		}
		/// <summary>
		/// Init Undercoat controls.
		/// </summary>
		private void InitUnderCoat()
		{
			lblUndercoat.Font = QuarorioCaliWizardConstants.VariableNameFont;
			lblUndercoat.Text = QuarorioCaliWizardResources.QuarorioCaliWizardSettingsStep_Undercoat;

			cmbUndercoat.Font = QuarorioCaliWizardConstants.VariableNameFont;
			cmbUndercoat.DropDownStyle = ComboBoxStyle.DropDownList;
			// Callers reading SelectedIndex depend on this order: 0 uses the undercoat from the
			// calibration, 1 is custom and 2 is none. This runs once per constructor, so items are
			// not duplicated.
			cmbUndercoat.Items.Add(QuarorioCaliWizardResources.QuarorioCaliWizardSettingsStep_UseUndercoatFromCali);
			cmbUndercoat.Items.Add(QuarorioCaliWizardResources.Custom);
			cmbUndercoat.Items.Add(QuarorioCaliWizardResources.None);
			txtUndercoatIntensity.Font = QuarorioCaliWizardConstants.VariableChangeableFont;
			txtUndercoatIntensity.ForeColor = QuarorioCaliWizardConstants.VariableChangeableFontColor;
		}

	
		/// <summary>
		/// Inits the controls for white linearization specific controls.
		/// </summary>
		private void InitWhiteLinControls()
		{
			// This text replaces the colour heading for white linearization, whereas
			// InitNonWhilteLinControls sets the regular colour and black headings.
			lblColor.Text = QuarorioCaliWizardResources.QuarorioWhiteLinWizard_White;
			// The black heading is blanked because lblColor now heads the white values.
			lblBlack.Text = string.Empty;

			// The colour delta-E controls are hidden in white linearization, so the black L
			// controls take over their positions and the white values appear in the colour row.
			lblAverageL.Location = lblAverageE.Location;
			lblMaxL.Location = lblMaxE.Location;
				
			txtAverageLBlack.Location = txtAverageEColor.Location;
			txtMaxLBlack.Location = txtMaxEColor.Location;
		}

		/// <summary>
		/// Inits the controls for any calibration mode controls.
		/// </summary>
		private void InitNonWhilteLinControls()
		{
			lblColor.Text = QuarorioCaliWizardResources.QuarorioCaliWizardSettingsStep_lblColor_Text;
			lblBlack.Text = QuarorioCaliWizardResources.QuarorioCaliWizardSettingsStep_lblBlack_Text;
			//init lblAverageE 
			lblAverageE.Font = QuarorioCaliWizardConstants.VariableNameFont;
			lblAverageE.ForeColor = QuarorioCaliWizardConstants.VariableNameFontColor;
			lblAverageE.Text = StringHelper.GetUnicodeString(QuarorioCaliWizardResources.DeltaErrorColorPatch_Average);

			//init lblMaxE 
			lblMaxE.Font = QuarorioCaliWizardConstants.VariableNameFont;
			lblMaxE.ForeColor = QuarorioCaliWizardConstants.VariableNameFontColor;
			lblMaxE.Text = StringHelper.GetUnicodeString(QuarorioCaliWizardResources.DeltaErrorColorPatch_Max);

			//init txtAverageEColor 
			txtAverageEColor.Font = QuarorioCaliWizardConstants.VariableChangeableFont;
			txtAverageEColor.ForeColor = QuarorioCaliWizardConstants.VariableChangeableFontColor;

			//init txtMaxEColor 
			txtMaxEColor.Font = QuarorioCaliWizardConstants.VariableChangeableFont;
			txtMaxEColor.ForeColor = QuarorioCaliWizardConstants.VariableChangeableFontColor; 
		}
	}
}
