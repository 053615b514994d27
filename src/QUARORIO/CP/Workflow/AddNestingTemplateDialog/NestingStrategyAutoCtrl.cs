/*
 * Edits an automatic nesting strategy through check boxes, numeric edits and a rotation combo box.
 * UpdateData binds a strategy and fills the controls from it. Along the way it converts roll
 * length and frame distance into the control's Unit and writes them back into the strategy. Each
 * change handler then writes its value straight into the bound strategy. Handlers do nothing while
 * _inRefresh is true. That flag starts true and is cleared only at the end of UpdateData, so
 * nothing is written before a strategy is bound. Set Unit before calling UpdateData, because the
 * conversion reads it.
 */
#region using

using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

using QUARORIO.Controls;
using QUARORIO.Localized.Resources.Properties;

#endregion

namespace QUARORIO.CP.Workflow.AddNestingTemplateDialog
{
    public partial class NestingStrategyAutoCtrl : System.Windows.Forms.UserControl
    {
        #region Members

        /// <summary>
        /// The strategy being edited in place; it stays null until UpdateData receives a non-null
        /// argument, and every handler checks for that.
        /// </summary>
        private QUARORIO.Nesting.INestingStrategyAuto _nestingStrategyAuto = null;
        /// <summary>
        /// Target length unit; UpdateData converts the strategy's lengths into it.
        /// </summary>
        private QUARORIO.BasicTypes.Types.LengthUnit _unit;
        /// <summary>
        /// Starts true so that value-changed events raised before the first successful UpdateData
        /// are ignored rather than written anywhere.
        /// </summary>
        private bool _inRefresh = true;

        #endregion

        #region Properties

        /// <summary>
        /// Changing this has no effect on the displayed values until the next UpdateData call.
        /// </summary>
        public QUARORIO.BasicTypes.Types.LengthUnit Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }

        #endregion

        #region Constructor & destructor

        /// <summary>
        /// InitializeComponent must run first, because Init fills the combo box and sets images on
        /// controls it creates.
        /// </summary>
        public NestingStrategyAutoCtrl()
        {
            InitializeComponent();
            Init();
        }

        #endregion

        #region Public

        /// <summary>
        /// For StringEdit controls these forward to InnerBackColor; for check boxes and the combo
        /// box they forward to BackColor.
        /// </summary>
        public System.Drawing.Color RotationCheckBoxBackColor { get { return _rotationCheckBox.BackColor; } set { _rotationCheckBox.BackColor = value; } }
        public System.Drawing.Color RotationComboBoxBackColor { get { return _rotationComboBox.BackColor; } set { _rotationComboBox.BackColor = value; } }
        public System.Drawing.Color DistanceStringEditBackColor { get { return _distanceStringEdit.InnerBackColor; } set { _distanceStringEdit.InnerBackColor = value; } }
        public System.Drawing.Color MaximumImageAgeStringEditBackColor { get { return _maximumImageAgeStringEdit.InnerBackColor; } set { _maximumImageAgeStringEdit.InnerBackColor = value; } }
        public System.Drawing.Color MinimumPaperUsageCheckBoxBackColor { get { return _minimumPaperUsageCheckBox.BackColor; } set { _minimumPaperUsageCheckBox.BackColor = value; } }
        public System.Drawing.Color MinimumPaperUsageStringEditBackColor { get { return _minimumPaperUsageStringEdit.InnerBackColor; } set { _minimumPaperUsageStringEdit.InnerBackColor = value; } }
        public System.Drawing.Color RollMaximumPaperLengthStringEditBackColor { get { return _rollMaximumPaperLengthStringEdit.InnerBackColor; } set { _rollMaximumPaperLengthStringEdit.InnerBackColor = value; } }
        public System.Drawing.Color SheetMinimumPaperUsageCheckBoxBackColor { get { return _sheetMinimumPaperUsageCheckBox.BackColor; } set { _sheetMinimumPaperUsageCheckBox.BackColor = value; } }
        public System.Drawing.Color SheetMinimumPaperUsageStringEditBackColor { get { return _sheetMinimumPaperUsageStringEdit.InnerBackColor; } set { _sheetMinimumPaperUsageStringEdit.InnerBackColor = value; } }
        public void HidePictureAndLabelInfo()
        {
            this.pbAutomaticNesting.Visible = false;
            this.pbAutomaticNesting.Enabled = false;
            this.textBoxAutomaticNestingInfo.Enabled = false;
            this.textBoxAutomaticNestingInfo.Visible = false;
        }

        /// <summary>
        /// Returns false when Strategy is null, because the is test fails on null; a null template
        /// itself throws.
        /// </summary>
        public bool IsAppropriate(QUARORIO.Nesting.INestingTemplate nestingTemplate)
        {
            if (nestingTemplate.Strategy is QUARORIO.Nesting.INestingStrategyAuto)
            {
                return true;
            }

            return false;
        }

        public void UpdateData(QUARORIO.Nesting.INestingStrategyAuto nestingStrategyAuto)
        {
            // A null argument leaves the current binding and the _inRefresh state as they were.
            if (nestingStrategyAuto == null)
                return;

            // Suppresses the handlers so that filling the controls below does not write values
            // back into the strategy.
            _inRefresh = true;

            try
            {
                _nestingStrategyAuto = nestingStrategyAuto;

                _maximumImageAgeStringEdit.Value = nestingStrategyAuto.MaxImageAgeValue;
                SetMaximumImageAgeDisplayString(nestingStrategyAuto);

                _minimumPaperUsageCheckBox.Checked = nestingStrategyAuto.RollSettingsEnabled;
                // The cast truncates, so a stored usage of 55.7 is shown as 55.
                _minimumPaperUsageStringEdit.Value = (int)(nestingStrategyAuto.RollMinPaperUsage);

                _sheetMinimumPaperUsageCheckBox.Checked = nestingStrategyAuto.SheetSettingsEnable;
                _sheetMinimumPaperUsageStringEdit.Value = (int)(nestingStrategyAuto.SheetMinPaperUsage);

                // Undefined means rotation is off. Otherwise the item with the matching
                // orientation is selected; if no item matches, the previous selection stays.
                if (nestingStrategyAuto.ImageOrientation == QUARORIO.BasicTypes.Types.ImageOrientation.Undefined)
                {
                    _rotationCheckBox.Checked = false;
                    _rotationComboBox.SelectedIndex = -1;
                }
                else
                {
                    _rotationCheckBox.Checked = true;
                    // Items holds only the AutoRotationComboItem entries added in Init, so the
                    // cast in this loop holds.
                    foreach (AutoRotationComboItem item in _rotationComboBox.Items)
                    {
                        if (item.Orientation == nestingStrategyAuto.ImageOrientation)
                        {
                            _rotationComboBox.SelectedItem = item;
                            break;
                        }
                    }
                }

                // Binding changes the strategy itself: when its unit differs from Unit, both
                // lengths are converted and stored back. The strategy keeps these changes even if
                // the user edits nothing.
                if (_nestingStrategyAuto.Unit != _unit)
                {
                    // Both conversions run before the strategy's Unit is overwritten, because they
                    // need its original unit as the source.
                    double rollMaxLength = QUARORIO.CPTypes.StaticFct.UnitConverter.Convert(_nestingStrategyAuto.RollMaxLength, _nestingStrategyAuto.Unit, _unit);
                    double distance = QUARORIO.CPTypes.StaticFct.UnitConverter.Convert(_nestingStrategyAuto.FrameDistance, _nestingStrategyAuto.Unit, _unit);

                    _nestingStrategyAuto.Unit = _unit;


                    _nestingStrategyAuto.RollMaxLength = rollMaxLength;
                    _nestingStrategyAuto.FrameDistance = distance;
                }

                // In mm the frame distance shows three decimals; any other unit shows one.
                if (_nestingStrategyAuto.Unit.Equals(QUARORIO.BasicTypes.Types.LengthUnit.mm))
                {
                    _distanceStringEdit.DecimalPlaces = 3;
                }
                else
                {
                    _distanceStringEdit.DecimalPlaces = 1;
                }

                _rollMaximumPaperLengthStringEdit.Value = _nestingStrategyAuto.RollMaxLength;
                // The unit enum's name is used as the suffix text.
                _rollMaximumPaperLengthStringEdit.DisplayString = _nestingStrategyAuto.Unit.ToString();

                _distanceStringEdit.Value = _nestingStrategyAuto.FrameDistance;
                _distanceStringEdit.DisplayString = _nestingStrategyAuto.Unit.ToString();

                // The roll check box gates three controls and the sheet check box gates one; here
                // their enabled state is brought in line with the loaded flags.
                _minimumPaperUsageStringEdit.Enabled = _minimumPaperUsageCheckBox.Checked;
                _rollMaximumPaperLengthLabel.Enabled = _minimumPaperUsageCheckBox.Checked;
                _rollMaximumPaperLengthStringEdit.Enabled = _minimumPaperUsageCheckBox.Checked;

                _sheetMinimumPaperUsageStringEdit.Enabled = _sheetMinimumPaperUsageCheckBox.Checked;
                _rotationComboBox.Enabled = _rotationCheckBox.Checked;
            }

            catch (Exception ex)
            {
                // Any exception is only traced. The flag below is still cleared, so the controls
                // may be left partly filled but editable.
                Trace.WriteLine(ex.Message);
            }

            // From here on, user edits are written to the strategy.
            _inRefresh = false;
        }

        #endregion

        #region Private

        /// <summary>
        /// Items are added in the order Portrait, Landscape, Auto, so index 0 is Portrait; the
        /// rotation check box handler relies on that default.
        /// </summary>
        private void Init()
        {
            _LinePanel.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.SeparatorLine);
            _rotationComboBox.Items.Add(new AutoRotationComboItem(Resources.Portrait, QUARORIO.BasicTypes.Types.ImageOrientation.ioPortrait));
            _rotationComboBox.Items.Add(new AutoRotationComboItem(Resources.Landscape, QUARORIO.BasicTypes.Types.ImageOrientation.ioLandscape));
            _rotationComboBox.Items.Add(new AutoRotationComboItem(Resources.Auto, QUARORIO.BasicTypes.Types.ImageOrientation.ioAuto));

            pbAutomaticNesting.Image = global::QUARORIO.CP.Properties.Resources.CP05_Nesting_Automatic_Icon;
            textBoxAutomaticNestingInfo.Text = Resources.LabelAutomaticNestingInfo;
        }

        /// <summary>
        /// Maps the strategy's time unit to a localized suffix; an unlisted unit gets an empty
        /// suffix.
        /// </summary>
        private void SetMaximumImageAgeDisplayString(QUARORIO.Nesting.INestingStrategyAuto nestingStrategyAuto)
        {
            switch (nestingStrategyAuto.MaxImageAgeUnit)
            {
                case QUARORIO.BasicTypes.Types.TimeUnit.Days:
                    _maximumImageAgeStringEdit.DisplayString = Resources.Time_Days;
                    break;
                case QUARORIO.BasicTypes.Types.TimeUnit.Hours:
                    _maximumImageAgeStringEdit.DisplayString = Resources.Time_Hours;
                    break;
                case QUARORIO.BasicTypes.Types.TimeUnit.Minutes:
                    _maximumImageAgeStringEdit.DisplayString = Resources.Time_Minutes;
                    break;
                case QUARORIO.BasicTypes.Types.TimeUnit.Monthes:
                    _maximumImageAgeStringEdit.DisplayString = Resources.Time_Months;
                    break;
                case QUARORIO.BasicTypes.Types.TimeUnit.Seconds:
                    _maximumImageAgeStringEdit.DisplayString = Resources.Time_Seconds;
                    break;
                case QUARORIO.BasicTypes.Types.TimeUnit.Weeks:
                    _maximumImageAgeStringEdit.DisplayString = Resources.Time_Weeks;
                    break;
                case QUARORIO.BasicTypes.Types.TimeUnit.Years:
                    _maximumImageAgeStringEdit.DisplayString = Resources.Time_Year;
                    break;
                default:
                    _maximumImageAgeStringEdit.DisplayString = string.Empty;
                    break;
            }
        }

        private void _maximumImageAgeStringEdit_DoubleChanged(object sender, QUARORIO.Controls.EventArgsDoubleValue e)
        {
            if (_inRefresh)
                return;

            if (_nestingStrategyAuto == null)
                return;

            // The cast truncates the edited value, so 90.9 is stored as 90.
            _nestingStrategyAuto.MaxImageAgeValue = (int)_maximumImageAgeStringEdit.Value;

        }

        private void _minimumPaperUsageCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_inRefresh)
                return;

            if (_nestingStrategyAuto == null)
                return;

            _nestingStrategyAuto.RollSettingsEnabled = _minimumPaperUsageCheckBox.Checked;
        }

        private void _minimumPaperUsageStringEdit_DoubleChanged(object sender, QUARORIO.Controls.EventArgsDoubleValue e)
        {
            if (_inRefresh)
                return;

            if (_nestingStrategyAuto == null)
                return;

            // Stored as a truncated integer, the same way UpdateData displays it.
            _nestingStrategyAuto.RollMinPaperUsage = (int)_minimumPaperUsageStringEdit.Value;

        }

        private void _rollMaximumPaperLengthStringEdit_DoubleChanged(object sender, QUARORIO.Controls.EventArgsDoubleValue e)
        {
            if (_inRefresh)
                return;

            if (_nestingStrategyAuto == null)
                return;


            // The value is truncated before storing, so 1500.9 becomes 1500, even though
            // UpdateData may have loaded a fractional converted length.
            _nestingStrategyAuto.RollMaxLength = (int)_rollMaximumPaperLengthStringEdit.Value;
        }

        private void _sheetMinimumPaperUsageCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_inRefresh)
                return;

            if (_nestingStrategyAuto == null)
                return;

            // Unlike the rotation handler, this does not change the enabled state of the sheet
            // usage edit.
            _nestingStrategyAuto.SheetSettingsEnable = _sheetMinimumPaperUsageCheckBox.Checked;
        }

        private void _sheetMinimumPaperUsageStringEdit_DoubleChanged(object sender, QUARORIO.Controls.EventArgsDoubleValue e)
        {
            if (_inRefresh)
                return;

            if (_nestingStrategyAuto == null)
                return;

            _nestingStrategyAuto.SheetMinPaperUsage = (int)_sheetMinimumPaperUsageStringEdit.Value;

        }

        /// <summary>
        /// Unchecking stores Undefined. Checking with nothing selected selects Portrait; otherwise
        /// the current selection's orientation is stored directly.
        /// </summary>
        private void _rotationCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_inRefresh)
                return;

            if (_nestingStrategyAuto == null)
                return;

            // The combo box follows the check box so that an orientation can only be picked while
            // rotation is on.
            _rotationComboBox.Enabled = _rotationCheckBox.Checked;

            if (!_rotationCheckBox.Checked)
                _nestingStrategyAuto.ImageOrientation = QUARORIO.BasicTypes.Types.ImageOrientation.Undefined;

            // Setting SelectedIndex to 0 raises SelectedIndexChanged. Because _inRefresh is false,
            // that handler stores Portrait, so this branch needs no write of its own.
            if (_rotationCheckBox.Checked && _rotationComboBox.SelectedIndex == -1)
                _rotationComboBox.SelectedIndex = 0;
            else if (_rotationCheckBox.Checked)
                _nestingStrategyAuto.ImageOrientation = ((AutoRotationComboItem)_rotationComboBox.SelectedItem).Orientation;
        }

        /// <summary>
        /// In UpdateData the index is reset to -1 only while _inRefresh is set, so this cast is not
        /// reached with a null SelectedItem from there.
        /// </summary>
        private void _rotationComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_inRefresh)
                return;

            if (_nestingStrategyAuto == null)
                return;

            _nestingStrategyAuto.ImageOrientation = ((AutoRotationComboItem)_rotationComboBox.SelectedItem).Orientation;
        }

        private void _distanceStringEdit_DoubleChanged(object sender, QUARORIO.Controls.EventArgsDoubleValue e)
        {
            if (_inRefresh)
                return;

            if (_nestingStrategyAuto == null)
                return;

            // Frame distance is stored without truncation, keeping its decimals, in the unit the
            // strategy was converted to during binding.
            _nestingStrategyAuto.FrameDistance = _distanceStringEdit.Value;
        }

        #endregion
    }
}
