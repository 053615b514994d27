/*
 * A WinForms user control that shows and edits one single-line nesting strategy object. UpdateData
 * binds the control to a strategy and copies its values into the editors. Each change handler then
 * writes the edited value straight back into that same strategy. The _inRefresh flag blocks those
 * handlers while UpdateData is copying, so loading never writes back. Unit has to be set before
 * UpdateData is called, because that call converts the strategy's frame distance into it.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.Nesting;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.Workflow.AddNestingTemplateDialog
{
    public partial class NestingStrategySingleLineCtrl : System.Windows.Forms.UserControl
    {
        private LengthUnit _unit;
        private INestingStrategySingleLine _nestingStrategySingleLine;
        /// <summary>
        /// Starts true so that value-change events raised while the designer sets initial editor
        /// values are ignored until the first UpdateData finishes.
        /// </summary>
        private bool _inRefresh = true;
        /// <summary>
        /// Only stored here; it takes effect at the next UpdateData call, and setting it later does
        /// not refresh the distance editor.
        /// </summary>
        public LengthUnit Unit
        {
            get
            {
                return _unit;
            }
            set
            {
                _unit = value;

            }
        }
        public NestingStrategySingleLineCtrl()
        {
            InitializeComponent();
            Init();
        }
        public Color RotateEnabledBackColor
        {
            get { return _rotationCheckBox.BackColor; }
            set { _rotationCheckBox.BackColor = value; }
        }
        public Color RotateMenuBackColor
        {
            get { return _rotationComboBox.BackColor; }
            set { _rotationComboBox.BackColor = value; }
        }
        public Color FrameDistanceBackColor
        {
            get { return _distanceStringEdit.InnerBackColor; }
            set { _distanceStringEdit.InnerBackColor = value; }
        }
        public Color PaperWidthFillDegreeBackColor
        {
            get { return _paperWidthFillDegreeStringEdit.InnerBackColor; }
            set { _paperWidthFillDegreeStringEdit.InnerBackColor = value; }
        }
        public Color MaximumImageAgeBackColor
        {
            get { return _maximumImageAgeStringEdit.InnerBackColor; }
            set { _maximumImageAgeStringEdit.InnerBackColor = value; }
        }
        public void HidePictureAndLabelInfo()
        {
            pbSingleLineNesting.Visible = false;
            pbSingleLineNesting.Enabled = false;

            textBoxSingleLineNestingInfo.Enabled = false;
            textBoxSingleLineNestingInfo.Visible = false;
        }
        /// <summary>
        /// True only when the template's strategy implements INestingStrategySingleLine; a null
        /// template throws a NullReferenceException.
        /// </summary>
        public bool IsAppropriate( INestingTemplate nestingTemplate )
        {
            if (nestingTemplate.Strategy is INestingStrategySingleLine)
            {
                return true;
            }
            return false;
        }
		/// <summary>
		/// A null argument is ignored and leaves any earlier binding in place. Any exception is
		/// traced and swallowed, which can leave some editors showing old values.
		/// </summary>
		public void UpdateData( INestingStrategySingleLine nestingStrategySingleLine )
		{
			if( nestingStrategySingleLine == null )
				return;
			_inRefresh = true;
			try
			{
				_nestingStrategySingleLine = nestingStrategySingleLine;
				_maximumImageAgeStringEdit.Value = nestingStrategySingleLine.MaxImageAgeValue;
				SetMaximumImageAgeDisplayString( nestingStrategySingleLine );
				// NoRotate maps to an unchecked box with no selection. Any other orientation
				// checks the box and selects the item with the same orientation; if no item
				// matches, the previous selection stays.
				if( nestingStrategySingleLine.ImageOrientation == ImageOrientation.ioNoRotate )
				{
					_rotationCheckBox.Checked = false;
					_rotationComboBox.SelectedIndex = -1;
				}
				else
				{
					_rotationCheckBox.Checked = true;
					foreach( var item in _rotationComboBox.Items )
					{
						if( ( item as AutoRotationComboItem ).Orientation == nestingStrategySingleLine.ImageOrientation )
						{
							_rotationComboBox.SelectedItem = item;
							break;
						}
					}
				}
				/* Trigger unit change if needed */
				if( _nestingStrategySingleLine.Unit != _unit )
				{
					double dblValue = UnitConverter.Convert( _nestingStrategySingleLine.FrameDistance, _nestingStrategySingleLine.Unit, _unit );
					_nestingStrategySingleLine.Unit = _unit;
					_nestingStrategySingleLine.FrameDistance = dblValue;
				}
				_distanceStringEdit.Value = _nestingStrategySingleLine.FrameDistance;
				_distanceStringEdit.DisplayString = _nestingStrategySingleLine.Unit.ToString();
				// Set here because the CheckedChanged handler, which normally keeps the combo in
				// step with the box, returns early during refresh.
				_rotationComboBox.Enabled = _rotationCheckBox.Checked;
				_paperWidthFillDegreeStringEdit.Value = nestingStrategySingleLine.RelativePaperWidthUsageThreshold;
			}
			catch( Exception ex )
			{
				Trace.WriteLine( ex.Message );
			}
			// Placed after the catch so the handlers are re-enabled even when loading fails.
			_inRefresh = false;

		}
        /// <summary>
        /// Item order matters: index 0 is Portrait, which the rotation check box picks when nothing
        /// is selected.
        /// </summary>
        private void Init()
        {
            _LinePanel.BackColor = ProductPalette.Current.GetColor(ProductColors.PrimaryLightColor);
            _rotationComboBox.Items.Add(new AutoRotationComboItem(Resources.Portrait, ImageOrientation.ioPortrait));
            _rotationComboBox.Items.Add(new AutoRotationComboItem(Resources.Landscape, ImageOrientation.ioLandscape));
            _rotationComboBox.Items.Add(new AutoRotationComboItem(Resources.Auto, ImageOrientation.ioAuto));

            pbSingleLineNesting.Image = global::QUARORIO.CP.Properties.Resources.CP05_Nesting_SingleLine_Icon;

            textBoxSingleLineNestingInfo.Text = QUARORIO.Localized.Resources.Properties.Resources.LabelSingleLineNestingInfo;
        }
        /// <summary>
        /// Any time unit not listed leaves the suffix empty.
        /// </summary>
        private void SetMaximumImageAgeDisplayString( INestingStrategySingleLine nestingStrategySingleLine )
        {
            switch( nestingStrategySingleLine.MaxImageAgeUnit )
            {
                case TimeUnit.TU_Days:
                    _maximumImageAgeStringEdit.DisplayString = Resources.Time_Days;
                    break;
                case TimeUnit.TU_Hours:
                    _maximumImageAgeStringEdit.DisplayString = Resources.Time_Hours;
                    break;
                case TimeUnit.TU_Minutes:
                    _maximumImageAgeStringEdit.DisplayString = Resources.Time_Minutes;
                    break;
                case TimeUnit.TU_Months:
                    _maximumImageAgeStringEdit.DisplayString = Resources.Time_Months;
                    break;
                case TimeUnit.TU_Seconds:
                    _maximumImageAgeStringEdit.DisplayString = Resources.Time_Seconds;
                    break;
                case TimeUnit.TU_Weeks:
                    _maximumImageAgeStringEdit.DisplayString = Resources.Time_Weeks;
                    break;
                case TimeUnit.TU_Year:
                    _maximumImageAgeStringEdit.DisplayString = Resources.Time_Year;
                    break;
                default:
                    _maximumImageAgeStringEdit.DisplayString = string.Empty;
                    break;
            }
        }
        /// <summary>
        /// The cast truncates toward zero; the designer sets 0 decimal places and a range of 1 to
        /// 720, so the editor value is whole in the normal case.
        /// </summary>
        private void _maximumImageAgeStringEdit_DoubleChanged( object sender, QUARORIO.Controls.EventArgsDoubleValue e )
        {
            if( _inRefresh || _nestingStrategySingleLine == null)
                return;
            _nestingStrategySingleLine.MaxImageAgeValue = (int)_maximumImageAgeStringEdit.Value;
        }
        /// <summary>
        /// Unchecking writes NoRotate but keeps the combo selection, so checking again restores the
        /// earlier orientation. Checking with nothing selected sets index 0; that raises
        /// SelectedIndexChanged, whose handler writes Portrait to the strategy.
        /// </summary>
        private void _rotationCheckBox_CheckedChanged( object sender, EventArgs e )
        {
            if( _inRefresh || _nestingStrategySingleLine == null)
                return;
            _rotationComboBox.Enabled = _rotationCheckBox.Checked;
            if( !_rotationCheckBox.Checked )
            {
                _nestingStrategySingleLine.ImageOrientation = ImageOrientation.ioNoRotate;
            }
            if( _rotationCheckBox.Checked && _rotationComboBox.SelectedIndex == -1 )
            {
                _rotationComboBox.SelectedIndex = 0;
            }
            else if( _rotationCheckBox.Checked )
            {
                _nestingStrategySingleLine.ImageOrientation = ( _rotationComboBox.SelectedItem as AutoRotationComboItem ).Orientation;
            }
        }
        /// <summary>
        /// Writes the chosen orientation directly; the combo is only enabled while the rotation box
        /// is checked.
        /// </summary>
        private void _rotationComboBox_SelectedIndexChanged( object sender, EventArgs e )
        {
            if( _inRefresh || _nestingStrategySingleLine == null)
                return;            
            _nestingStrategySingleLine.ImageOrientation = ( _rotationComboBox.SelectedItem as AutoRotationComboItem ).Orientation;
        }
        /// <summary>
        /// Stored in the strategy's current unit, which UpdateData has already aligned with Unit.
        /// </summary>
        private void _distanceStringEdit_DoubleChanged( object sender, QUARORIO.Controls.EventArgsDoubleValue e )
        {
            if( _inRefresh || _nestingStrategySingleLine == null)
                return;
            _nestingStrategySingleLine.FrameDistance = _distanceStringEdit.Value;
        }
        /// <summary>
        /// Truncated to an int; the designer sets a range of 1 to 100 with no decimals, e.g. 80
        /// stays 80.
        /// </summary>
        private void _paperWidthFillDegreeStringEdit_DoubleChanged( object sender, QUARORIO.Controls.EventArgsDoubleValue e )
        {
            if( _inRefresh || _nestingStrategySingleLine == null)
                return;
            _nestingStrategySingleLine.RelativePaperWidthUsageThreshold = (int)_paperWidthFillDegreeStringEdit.Value;
        }
    }

    /// <summary>
    /// Pairs a localized display name with an orientation. ToString returns the name, so the combo
    /// box shows that name. UpdateData and the change handlers read Orientation to match or store
    /// the choice.
    /// </summary>
    class AutoRotationComboItem
    {
        private ImageOrientation _orientation;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public ImageOrientation Orientation
        {
            get { return _orientation; }
            set { _orientation = value; }
        }
        private string _name = string.Empty;
        public AutoRotationComboItem( String strName, ImageOrientation orientation )
        {
            _name = strName;
            _orientation = orientation;
        }
        public override string ToString()
        {
            return _name;
        }
    }
}
