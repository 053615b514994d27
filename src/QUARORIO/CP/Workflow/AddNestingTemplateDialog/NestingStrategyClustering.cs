/*
 * A Windows Forms user control that shows and edits the clustering settings of a nesting strategy.
 * UpdateData copies every setting from an INestingStrategyClustering into the edits, check boxes
 * and combo boxes, and keeps that object. Each change handler then writes the edited value
 * straight back to the same object. The _inRefresh flag stops the handlers from writing while
 * values are being loaded. Init must fill the two combo boxes before UpdateData runs, because
 * UpdateData selects items by matching their enum values.
 */
using System;
using System.Windows.Forms;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Controls;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Nesting;

namespace QUARORIO.CP.Workflow.AddNestingTemplateDialog
{
    public partial class NestingStrategyClustering : UserControl
    {
		/// <summary>
		/// The strategy being edited. It is null until UpdateData receives a non-null one, and
		/// while it is null every handler returns without doing anything.
		/// </summary>
		private INestingStrategyClustering _nestingStrategyClustering;

        /// <summary>
        /// Starts true so that change events raised before the first UpdateData are ignored. It is
        /// cleared at the end of UpdateData whether loading succeeded or threw.
        /// </summary>
        private bool _inRefresh = true;

        public NestingStrategyClustering()
        {
            // Must run before Init, because Init uses the controls that InitializeComponent
            // creates.
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// Returns true only when the template's strategy implements INestingStrategyClustering, so
        /// a null Strategy gives false. A null template throws when its Strategy is read.
        /// </summary>
        public bool IsAppropriate(INestingTemplate nestingTemplate)
        {
            if (nestingTemplate.Strategy is INestingStrategyClustering)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Updates data in the graphic user interface
        /// </summary>
        /// <param name="nestingStrategyClustering"></param>
        public void UpdateData(INestingStrategyClustering nestingStrategyClustering)
        {

            // A null argument leaves the controls, the kept strategy and _inRefresh unchanged.
            if (nestingStrategyClustering == null)
            {
                return;
            }

            // Without this, each assignment below would fire a handler and write the value it just
            // loaded back to the strategy, while the rest of the controls still hold old values.
            _inRefresh = true;

            try
            {
                // Stored before the controls are set, so any later handler call writes to this
                // object.
                _nestingStrategyClustering = nestingStrategyClustering;

                
                _widthStringEdit.Value = nestingStrategyClustering.Width;
                _heightStringEdit.Value = nestingStrategyClustering.Height;
                _distanceStringEdit.Value = nestingStrategyClustering.Distance;
                // All three length edits show the same unit text, which comes from the ToString of
                // CurrentLengthUnit.
                _distanceStringEdit.DisplayString = _heightStringEdit.DisplayString = _widthStringEdit.DisplayString = nestingStrategyClustering.CurrentLengthUnit.ToString();
				_maximumImageAgeCheckBox.Checked = nestingStrategyClustering.MaxImageAgeEnabled;
				_maximumImageAgeStringEdit.Value = nestingStrategyClustering.MaxImageAgeValue;
                SetMaximumImageAgeDisplayString(nestingStrategyClustering);
				_numberOfImagesCheckBox.Checked = nestingStrategyClustering.NumberOfImagesEnabled;
				_numberOfImagesStringEdit.Value = nestingStrategyClustering.NumberOfImages;
				_FilledRowsCheckBox.Checked = nestingStrategyClustering.NumberOfFilledRowsEnabled;
				_numberOfFilledRowsStringEdit.Value = nestingStrategyClustering.NumberOfFilledRows;
				_fitToClusterSizeCheckBox.Checked = nestingStrategyClustering.FitEnabled;

                // Selects the item whose FitMethod equals the strategy's. If no item matches, the
                // previous selection stays. The cast relies on Init having added only
                // FitToClusterMethodComboItem entries.
                foreach(object fitToClusterComboItem in _fitToClusterSizeComboBox.Items)
                {
                    if (((FitToClusterMethodComboItem)fitToClusterComboItem).FitMethod == nestingStrategyClustering.FitMethod)
                    {
                        _fitToClusterSizeComboBox.SelectedItem = fitToClusterComboItem;
                        break;
                    }
                }

                // Works like the loop above, matching the sampling method against the items Init
                // added.
                foreach (object fitToClusterSamplingComboItem in _fitToClusterSizeMethodComboBox.Items)
                {
                    if (((FitToClusterSamplingMethodComboItem)fitToClusterSamplingComboItem).FitSamplingMethod == nestingStrategyClustering.FitSamplingMethod)
                    {
                        _fitToClusterSizeMethodComboBox.SelectedItem = fitToClusterSamplingComboItem;
                        break;
                    }
                }

                // Each value edit is enabled only when its check box is checked. The fit check box
                // also controls the method label and both combo boxes. The handlers below only
                // write to the strategy, so these Enabled states change only when UpdateData runs.
                _maximumImageAgeStringEdit.Enabled = _maximumImageAgeCheckBox.Checked;
                _numberOfImagesStringEdit.Enabled = _numberOfImagesCheckBox.Checked;
                _numberOfFilledRowsStringEdit.Enabled = _FilledRowsCheckBox.Checked;
                _fitToClusterSizeMethodLabel.Enabled = _fitToClusterSizeComboBox.Enabled = _fitToClusterSizeMethodComboBox.Enabled = _fitToClusterSizeCheckBox.Checked;
            }
            catch (Exception ex)
            {
                // Any exception during loading is only traced. Controls set before the failure
                // keep their new values, and _inRefresh is still cleared below.
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            _inRefresh = false;

        }


        /// <summary>
        /// Adds three fit methods and two sampling methods, each pairing a localized caption with
        /// its enum value. The divider line takes its color from the product palette.
        /// </summary>
        private void Init()
        {
            _LinePanel.BackColor = ProductPalette.Current.GetColor(ProductColors.DividerLineColor);
            _fitToClusterSizeComboBox.Items.Add(new FitToClusterMethodComboItem(Resources.ScaleToFit, FitToClusterSize.ScaleToFit)); //Scale to fit
            _fitToClusterSizeComboBox.Items.Add(new FitToClusterMethodComboItem(Resources.ScaleToFitLongEdge, FitToClusterSize.ScaleToFitLongEdge)); //Scale to fit long edge
            _fitToClusterSizeComboBox.Items.Add(new FitToClusterMethodComboItem(Resources.ScaleToFitShortEdge, FitToClusterSize.ScaleToFitShortEdge)); //Scale to fit short edge

            _fitToClusterSizeMethodComboBox.Items.Add(new FitToClusterSamplingMethodComboItem(Resources.ScaleOption_Bicubic, FitToClusterSizeSampleMethod.Bicubic)); //Bicubic
            _fitToClusterSizeMethodComboBox.Items.Add(new FitToClusterSamplingMethodComboItem(Resources.ScaleOption_NearestNeighbour, FitToClusterSizeSampleMethod.NearestNeighbour)); //Nearest Neighbor
        }
		
        /// <summary>
        /// Maps the strategy's MaxImageAgeUnit to a localized unit label. Any value not listed gets
        /// an empty label.
        /// </summary>
        private void SetMaximumImageAgeDisplayString(INestingStrategyClustering nestingStrategyClustering)
        {
            switch (nestingStrategyClustering.MaxImageAgeUnit)
            {
                case TimeUnit.Days:
                    _maximumImageAgeStringEdit.DisplayString = Resources.Time_Days;
                    break;

                case TimeUnit.Hours:
                    _maximumImageAgeStringEdit.DisplayString = Resources.Time_Hours;
                    break;

                case TimeUnit.Minutes:
                    _maximumImageAgeStringEdit.DisplayString = Resources.Time_Minutes;
                    break;

                case TimeUnit.Months:
                    _maximumImageAgeStringEdit.DisplayString = Resources.Time_Months;
                    break;

                case TimeUnit.Seconds:
                    _maximumImageAgeStringEdit.DisplayString = Resources.Time_Seconds;
                    break;

                case TimeUnit.Weeks:
                    _maximumImageAgeStringEdit.DisplayString = Resources.Time_Weeks;
                    break;

                case TimeUnit.Year:
                    _maximumImageAgeStringEdit.DisplayString = Resources.Time_Year;
                    break;

                default:
                    _maximumImageAgeStringEdit.DisplayString = string.Empty;
                    break;
            }
                
        }

        /// <summary>
        /// Every handler below follows the same pattern: it skips while values are loading or when
        /// no strategy is kept, and otherwise copies the control's current value to the matching
        /// property.
        /// </summary>
        private void _widthStringEdit_DoubleChanged(object sender, EventArgsDoubleValue e)
        {
            if (_inRefresh || _nestingStrategyClustering == null)
                return;

            _nestingStrategyClustering.Width = _widthStringEdit.Value;
        }

        private void _heightStringEdit_DoubleChanged(object sender, EventArgsDoubleValue e)
        {
            if (_inRefresh || _nestingStrategyClustering == null)
                return;

            _nestingStrategyClustering.Height = _heightStringEdit.Value;
        }

        private void _distanceStringEdit_DoubleChanged(object sender, EventArgsDoubleValue e)
        {
            if (_inRefresh || _nestingStrategyClustering == null)
                return;

            _nestingStrategyClustering.Distance = _distanceStringEdit.Value;
        }

        private void _maximumImageAgeCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_inRefresh || _nestingStrategyClustering == null)
                return;

            _nestingStrategyClustering.MaxImageAgeEnabled = _maximumImageAgeCheckBox.Checked;
        }

        private void _maximumImageAgeStringEdit_DoubleChanged(object sender, EventArgsDoubleValue e)
        {
            if (_inRefresh || _nestingStrategyClustering == null)
                return;

            // The int cast truncates toward zero, so 2.7 becomes 2. The designer sets zero decimal
            // places for this edit.
            _nestingStrategyClustering.MaxImageAgeValue = (int)_maximumImageAgeStringEdit.Value;
        }

        private void _numberOfImagesCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_inRefresh || _nestingStrategyClustering == null)
                return;

            _nestingStrategyClustering.NumberOfImagesEnabled = _numberOfImagesCheckBox.Checked;
        }

        private void _numberOfImagesStringEdit_DoubleChanged(object sender, EventArgsDoubleValue e)
        {
            if (_inRefresh || _nestingStrategyClustering == null)
                return;

            // Truncated to int in the same way as the image age.
            _nestingStrategyClustering.NumberOfImages = (int)_numberOfImagesStringEdit.Value;
        }

        /// <summary>
        /// Handles the filled-rows check box, despite its name.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (_inRefresh || _nestingStrategyClustering == null)
                return;

            _nestingStrategyClustering.NumberOfFilledRowsEnabled = _FilledRowsCheckBox.Checked;
        }

        private void _numberOfFilledRowsStringEdit_DoubleChanged(object sender, EventArgsDoubleValue e)
        {
            if (_inRefresh || _nestingStrategyClustering == null)
                return;

            // Truncated to int in the same way as the image age.
            _nestingStrategyClustering.NumberOfFilledRows = (int)_numberOfFilledRowsStringEdit.Value;
        }

        private void _fitToClusterSizeCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_inRefresh || _nestingStrategyClustering == null)
                return;

            _nestingStrategyClustering.FitEnabled = _fitToClusterSizeCheckBox.Checked;
		}

        private void _fitToClusterSizeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_inRefresh || _nestingStrategyClustering == null)
                return;

            // SelectedItem is cast directly, so this assumes an item is selected. With the
            // DropDownList style, the user can only pick one of the items Init added.
            _nestingStrategyClustering.FitMethod = ((FitToClusterMethodComboItem)_fitToClusterSizeComboBox.SelectedItem).FitMethod;
		}

        private void _fitToClusterSizeMethodComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_inRefresh || _nestingStrategyClustering == null)
                return;

            // The cast relies on the same assumption as the fit method handler above.
            _nestingStrategyClustering.FitSamplingMethod = ((FitToClusterSamplingMethodComboItem)_fitToClusterSizeMethodComboBox.SelectedItem).FitSamplingMethod;
        }
    }
}
