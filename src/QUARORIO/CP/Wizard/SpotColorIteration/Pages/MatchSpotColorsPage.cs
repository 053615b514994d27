/*
 * A wizard step page where the user sets the spot color match tolerance, the color difference
 * formula, manual or automatic optimization and, for automatic mode only, a maximum cycle count.
 * Each control change is pushed at once into the ISpotColorIterationController handed to
 * Initialise. PersistenceData must be set before Initialise, because Initialise fills the formula
 * combo and then restores saved options or applies defaults. Every handler dereferences the
 * controller, so Initialise must run before any control value is changed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using BasicTools.Logging;

using QUARORIO.CP.Wizard.SpotColorIteration.Persistence;

using QUARORIO.BasicTypes.Definitions;

using QUARORIO.SDK.Controls;
using QUARORIO.CP.Definitions;
using QUARORIO.CPTools.Controls.Properties;
using QUARORIO.CPTypes.ProductInfo;
using CPTools.ProductInfo.Boundaries;

namespace QUARORIO.CP.Wizard.SpotColorIteration.Pages
{
    public partial class MatchSpotColorsPage : StepPage
    {
        #region Declarations
        /// <summary>
        /// Bounds used by the two validators; they equal the Minimum and Maximum the designer gives
        /// both NumericUpDown controls (0.1 to 10 and 1 to 10).
        /// </summary>
        private const double MinimalColorTolerance = 0.1;
        private const double MaximumColorTolerance = 10;
        private const int MinimalNumberOfCycles = 1;
        private const int MaximumNumberOfCycles = 10;
        /// <summary>
        /// Readable labels that replace the enum member names for the two CMC metrics in the
        /// formula combo.
        /// </summary>
        private const string _deltaCMC_11 = "DeltaE CMC(1:1)";
        private const string _deltaCMC_21 = "DeltaE CMC(2:1)";
        private ISpotColorIterationController _controller;
        private SpotColorIterationPersistenceData _persistenceData;
        #endregion
        #region Properties
        /// <summary>
        /// Write-only; it is read only inside Initialise via CheckPersistence, so setting it later
        /// has no effect on the shown values.
        /// </summary>
        public SpotColorIterationPersistenceData PersistenceData
        {
            set { _persistenceData = value; }
        }

        public bool IsManualOptimizationMode
        {
            get { return _rbManualOptimization.Checked; }
        }
        #endregion
        #region Constructors
        public MatchSpotColorsPage()
        {
            InitializeComponent();
            // The header is forced to white; with flat buttons the gradient end is white too, so
            // the header shows no gradient.
            _headerPanel.BackColor = ProductPalette.Current.GetColor(ProductColors.White);

            if (ProductPalette.Current.UseFlatButtons)
            {
                _headerPanel.GradientColor = ProductPalette.Current.GetColor(ProductColors.White);
            }
        }
        #endregion
        #region Public API
        public void Initialise(ISpotColorIterationController controller)
        {
            // Assigned first because the Checked assignments below raise CheckedChanged, whose
            // handler writes to the controller.
            _controller = controller;
            _titleLabel.Text = Resources.MatchSpotColorTitle;
            _descriptionLabel.Text = Resources.MatchSpotColorDescription;
            _lblMatchSpotColorInfo.Text = Resources.MatchSpotColorPageInfo;
            _lblColorTolerance.Text = Resources.MatchSpotColorPageColorTolerance;
            _lblOptimizationMode.Text = Resources.MatchSpotColorPageOptimizationMode;
            _rbManualOptimization.Text = Resources.MatchSpotColorPageManualOptimizationRadioButton;
            _lblManualOptimizationInfo.Text = Resources.MatchSpotColorPageManualOptimizationInfo;
            _rbAutomaticOptimization.Text = Resources.MatchSpotColorPageAutomaticOptimizationRadioButton;
            _lblMaximumNumberOfCycles.Text = Resources.MatchSpotColorPageMaximumNumberOfCycles;
            _lblAutomaticOptimizationInfo.Text = Resources.MatchSpotColorPageAutomaticOptimizationInfo;
            _lblColorDiffFormula.Text = Resources.MatchSpotColorIterationPageColorDiffFormula;
            _pbManualOptimization.Image = Resources.CP05_icon_i_Information_Enabled;
            _pbAutomaticOptimization.Image = Resources.CP05_icon_i_Information_Enabled;
            // Manual mode is the starting state, but CheckPersistence below always ends by
            // checking one button again, from saved data or defaults.
            _rbManualOptimization.Checked = true;
            _rbAutomaticOptimization.Checked = false;
            _nudNumberOfCycles.Enabled = false;
            _pictureLabel.Image = Resources.wizard_icon;

            FillFormulaCombo();
            CheckPersistence();
        }
        #endregion
        #region Private API
        /// <summary>
        /// Only the button that became checked acts: it sets the controller mode, toggles the cycle
        /// box and unchecks the other button, whose own handler then sees Checked false and does
        /// nothing.
        /// </summary>
        private void _rbManualOptimization_CheckedChanged(object sender, EventArgs e)
        {
            if (_rbManualOptimization.Checked)
            {
                _controller.IsManualIterationMode = true;
                EnableDisableAutomaticOptimization(false);
                _rbAutomaticOptimization.Checked = false;
            }
        }

        private void _rbAutomaticOptimization_CheckedChanged(object sender, EventArgs e)
        {
            if (_rbAutomaticOptimization.Checked)
            {
                _controller.IsManualIterationMode = false;
                EnableDisableAutomaticOptimization(true);
                _rbManualOptimization.Checked = false;
            }
        }

        private void _nudColorTolerance_ValueChanged(object sender, EventArgs e)
        {
            ValidateColorTolerance();
            // Runs after clamping, so the controller gets a value inside 0.1 to 10.
            _controller.IterationTolerance = (double)_nudColorTolerance.Value;
        }

        private void _nudMaximumNumberOfCycles_ValueChanged(object sender, EventArgs e)
        {
            ValidateNumberOfCycles();
            _controller.IterationCycles = (int)_nudNumberOfCycles.Value;
        }

        private void _cbDelta_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected item's ID is the enum value cast to int in FillFormulaCombo, so it
            // converts straight back to the metric.
            ColorDifferenceMetric colorDiffMetric = (ColorDifferenceMetric)((ComboItem<int>)_cbDelta.SelectedItem).ID;

            // Only DE2000 forces the CIE_LAB calculation space; other metrics leave the
            // controller's current space as it is.
            if(colorDiffMetric == ColorDifferenceMetric.DE2000)
            {
                _controller.DifferenceCalculationSpace = ColorDifferenceCalculationSpace.CIE_LAB;
            }

            _controller.SelectedDifferenceMethod = colorDiffMetric;
        }

        private void FillFormulaCombo()
        {
            _cbDelta.Items.Clear();

            var bindingSource = new BindingSource();
            bindingSource.DataSource = typeof(ComboItem<int>);

            // One item per metric in the order Enum.GetValues returns; the display text is the
            // member name except for the two CMC members.
            foreach (ColorDifferenceMetric val in Enum.GetValues(typeof(ColorDifferenceMetric)))
            {
                string name = val.ToString();

                if (val == ColorDifferenceMetric.DE_CMC_11)
                {
                    name = _deltaCMC_11;
                }
                else if (val == ColorDifferenceMetric.DE_CMC_21)
                {
                    name = _deltaCMC_21;
                }

                bindingSource.Add(new ComboItem<int>((int)val, name));
            }

            _cbDelta.DataSource = bindingSource;
        }

        private void EnableDisableAutomaticOptimization(bool state)
        {
            _nudNumberOfCycles.Enabled = state;
        }

        private void CheckPersistence()
        {
            try
            {
                // With no saved dictionary the page falls back to defaults.
                if (_persistenceData != null && _persistenceData.IterationWizardPersistenceData != null)
                {
                    SetPersistentData(_persistenceData.IterationWizardPersistenceData);
                }
                else
                {
                    SetDefaultData();
                }
            }
            catch (Exception exc)
            {
                Logging.Log(exc);

                SetDefaultData();
            }
        }

        private void SetPersistentData(Dictionary<string, string> optionsFromConfigDictionary)
        {

            decimal savedColorTolerance = default(decimal);
            if (!decimal.TryParse(optionsFromConfigDictionary["ColorTolerance"], out savedColorTolerance) ||
                savedColorTolerance == decimal.Zero)
            {
                // new decimal(30, 0, 0, false, 1) is 30 scaled by 10^-1, which is 3.0; it is used
                // when the text doesn't parse or is zero.
                savedColorTolerance = new decimal(30, 0, 0, false, 1);
            }

            _nudColorTolerance.Value = savedColorTolerance;
            _controller.IterationTolerance = (double)savedColorTolerance;

            int savedColorDifferenceFormula = -1;
            // On a failed parse TryParse leaves 0, so for example "abc" looks for an item with ID
            // 0, while "2" selects ID 2; only a parsed -1 skips the search and keeps the current
            // selection.
            if (!int.TryParse(optionsFromConfigDictionary["ColorDifferenceFormula"], out savedColorDifferenceFormula) ||
                savedColorDifferenceFormula != -1)
            {
                foreach (ComboItem<int> item in _cbDelta.Items)
                {
                    if (item.ID == savedColorDifferenceFormula)
                    {
                        _cbDelta.SelectedItem = item;
                        break;
                    }
                }
            }

            bool isManualOptimizationMode = false;
            // Unparsable text leaves false, so anything but a valid "true" restores automatic
            // mode.
            bool.TryParse(optionsFromConfigDictionary["IsManualOptimizationMode"], out isManualOptimizationMode);

            if (isManualOptimizationMode)
            {
                // Checking a button raises its handler, which also updates the controller mode and
                // the cycle box's enabled state.
                _rbManualOptimization.Checked = true;
            }
            else
            {
                _rbAutomaticOptimization.Checked = true;
            }

            int savedMaximumNumberOfCycles = 0;
            if (!int.TryParse(optionsFromConfigDictionary["MaximumNumberOfCycles"], out savedMaximumNumberOfCycles) ||
                savedMaximumNumberOfCycles == 0)
            {
                // Zero or unparsable text falls back to 3 cycles.
                savedMaximumNumberOfCycles = 3;
            }

            _nudNumberOfCycles.Value = savedMaximumNumberOfCycles;
            _controller.IterationCycles = savedMaximumNumberOfCycles;
        }

        private void SetDefaultData()
        {
            _nudColorTolerance.Value = new decimal(30, 0, 0, false, 1);
            // Set explicitly because ValueChanged is raised only when the value actually changes,
            // so a control already at 3.0 would not update the controller.
            _controller.IterationTolerance = 3;

            _nudNumberOfCycles.Value = 3;
            _controller.IterationCycles = 3;

            // Defaults use automatic mode; the handler enables the cycle box and sets the
            // controller mode.
            _rbAutomaticOptimization.Checked = true;
        }

        /// <summary>
        /// Clamps the tolerance into 0.1 to 10 and returns false when it had to change it; the new
        /// value raises ValueChanged again.
        /// </summary>
        private bool ValidateColorTolerance()
        {
            if ((double)_nudColorTolerance.Value < MinimalColorTolerance)
            {
                _nudColorTolerance.Value = new decimal(1, 0, 0, false, 1);
                return false;
            }

            if ((double)_nudColorTolerance.Value > MaximumColorTolerance)
            {
                _nudColorTolerance.Value = MaximumNumberOfCycles;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same clamping for cycles, to 1 to 10, returning false when the value was moved.
        /// </summary>
        private bool ValidateNumberOfCycles()
        {
            if ((int)_nudNumberOfCycles.Value < MinimalNumberOfCycles)
            {
                _nudNumberOfCycles.Value = 1;
                return false;
            }

            if ((int)_nudNumberOfCycles.Value > MaximumNumberOfCycles)
            {
                _nudNumberOfCycles.Value = MaximumNumberOfCycles;
                return false;
            }

            return true;
        }
        #endregion
    }
}
