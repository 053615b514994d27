/*
 * A WinForms user control that edits a one-input-file-per-job nesting strategy. It covers rotation
 * on or off, an orientation of Portrait, Landscape or Auto, and a frame distance shown in the
 * control's Unit. UpdateData binds a strategy, converts its frame distance into Unit and stores
 * the converted value and unit back into that strategy, then fills the controls. The handlers
 * write user edits back, and _inRefresh stops them from echoing the events that UpdateData raises.
 * Unit therefore needs to be set before UpdateData is called.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Controls;
using QUARORIO.CPTypes;
using QUARORIO.BasicTypes;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Nesting;
using Object = System.Object;
using LengthUnit = QUARORIO.BasicTypes.Types.LengthUnit;
using System.Diagnostics;

namespace QUARORIO.CP.Workflow.AddNestingTemplateDialog
{
    public partial class NestingStrategyOneInputFilePerJobControl : UserControl
    {
        #region Properties
        private LengthUnit _unit;
        /// <summary>
        /// The unit in which the frame distance is shown and edited. Changing it after binding does
        /// nothing until the next UpdateData.
        /// </summary>
        public LengthUnit Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }
        #endregion

        #region Fields
        private bool _inRefresh = true;
        private INestingStrategyOneInputFilePerJob _nestingStrategyOneInputFilePerJob = null;
        #endregion

        #region ctor

        public NestingStrategyOneInputFilePerJobControl()
        {
            InitializeComponent();
            Init();
        }
        #endregion

        #region Public Properties
        public Color FrameDistanceBackColor
        {
            get { return this._distanceStringEdit.InnerBackColor; }
            set { this._distanceStringEdit.InnerBackColor = value; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Disables and hides the read-only information text that Init fills.
        /// </summary>
        public void HideLabelInfo()
        {
            textBoxSingleLineNestingInfo.Enabled = false;
            textBoxSingleLineNestingInfo.Visible = false;
        }

        public void UpdateData(INestingStrategyOneInputFilePerJob nestingStrategySingleLine)
        {
            // A null argument returns at once, leaving the previous binding and the _inRefresh
            // value unchanged.
            if (nestingStrategySingleLine == null) return;
            _inRefresh = true;
            try
            {
                _nestingStrategyOneInputFilePerJob = nestingStrategySingleLine;

                if (nestingStrategySingleLine.ImageOrientation == ImageOrientation.AlreadyLandscape)
                {
                    _rotationCheckBox.Checked = false;

                    //Set The ComboBox to a Blank Item
                    _rotationComboBox.SelectedIndex = -1;
                }
                else
                {
                    this._rotationCheckBox.Checked = true;

                    // Runs only for orientations other than AlreadyLandscape, which the three
                    // combo items cover. If nothing matches, the current selection stays.
                    foreach (object rotationItem in _rotationComboBox.Items)
                    {
                        if ((rotationItem as AutoRotationComboItem).Orientation == nestingStrategySingleLine.ImageOrientation)
                        {
                            _rotationComboBox.SelectedItem = rotationItem;
                            break;
                        }
                    }
                }

                // Converts the stored distance and overwrites the strategy's own Unit and
                // FrameDistance, so binding changes the object itself. For example, if the two
                // units were inch and millimetre, 1 would become 25.4, and a second UpdateData
                // would find the units equal and skip the conversion.
                if (_nestingStrategyOneInputFilePerJob.Unit != _unit)
                {
                    double conVal = QUARORIO.CPTypes.StaticFct.UnitConverter.Convert(_nestingStrategyOneInputFilePerJob.FrameDistance,
                        _nestingStrategyOneInputFilePerJob.Unit, _unit);
                    _nestingStrategyOneInputFilePerJob.Unit = _unit;
                    _nestingStrategyOneInputFilePerJob.FrameDistance = conVal;
                }

                this._distanceStringEdit.Value = _nestingStrategyOneInputFilePerJob.FrameDistance;
                // The suffix shown is the unit enum's ToString text, which replaces the designer's
                // "mm".
                this._distanceStringEdit.DisplayString = _nestingStrategyOneInputFilePerJob.Unit.ToString();

                // Unlike the other control, the rotation handler here returns before updating
                // Enabled during refresh. This line is therefore the only place where UpdateData
                // syncs the combo's enabled state.
                this._rotationComboBox.Enabled = this._rotationCheckBox.Checked ? true : false;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            _inRefresh = false;
        }
        #endregion

        #region Private Methods
        private void Init()
        {
            // Replaces the designer's fixed colour with the current product palette's border
            // colour.
            this._LinePanel.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.EditAttributesBorderOutside);

            // Item order matters: index 0 is Portrait, which the rotation handler selects when the
            // combo is blank.
            this._rotationComboBox.Items.Add(
                                    new AutoRotationComboItem(QUARORIO.Localized.Resources.Properties.Resources.Portrait,
                                    ImageOrientation.ioPortrait));

            this._rotationComboBox.Items.Add(
                                    new AutoRotationComboItem(QUARORIO.Localized.Resources.Properties.Resources.Landscape,
                                    ImageOrientation.ioLandscape));

            this._rotationComboBox.Items.Add(
                                    new AutoRotationComboItem(QUARORIO.Localized.Resources.Properties.Resources.Auto,
                                    ImageOrientation.ioAuto));

            this.textBoxSingleLineNestingInfo.Text = QUARORIO.Localized.Resources.Properties.
                            Resources.LabelOneInputFilePerJobNestingInfo; 
        }

        #endregion

        #region Event Handling

        private void _rotationCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_inRefresh || _nestingStrategyOneInputFilePerJob == null) return;
            _rotationComboBox.Enabled = _rotationCheckBox.Checked;
            if (!_rotationCheckBox.Checked)
            {
                _nestingStrategyOneInputFilePerJob.ImageOrientation = ImageOrientation.AlreadyLandscape;
            }
            // After UpdateData blanks the combo for AlreadyLandscape, re-checking rotation selects
            // index 0. That raises SelectedIndexChanged, and its handler stores Portrait, so this
            // branch makes no direct write.
            if (_rotationCheckBox.Checked && _rotationComboBox.SelectedIndex == -1)
            {
                _rotationComboBox.SelectedIndex = 0;
            }
            else if (_rotationCheckBox.Checked)
            {
                _nestingStrategyOneInputFilePerJob.ImageOrientation =
                      ((AutoRotationComboItem)_rotationComboBox.SelectedItem).Orientation;
            }
        }

        private void _rotationComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_inRefresh || _nestingStrategyOneInputFilePerJob == null) return;

            _nestingStrategyOneInputFilePerJob.ImageOrientation =
                  ((AutoRotationComboItem)_rotationComboBox.SelectedItem).Orientation;
        }

        /// <summary>
        /// Stores the edited value in the strategy's Unit, which UpdateData aligned with this
        /// control's Unit when it bound the strategy.
        /// </summary>
        private void _distanceStringEdit_DoubleChanged(object sender, QUARORIO.Controls.EventArgsDoubleValue e)
        {
            if (_inRefresh || _nestingStrategyOneInputFilePerJob == null) return;

            this._nestingStrategyOneInputFilePerJob.FrameDistance = this._distanceStringEdit.Value;
        }
        #endregion
    }
}
