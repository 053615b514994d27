/*
 * Shows a wizard step for calibration results: two pictures and five labels for the average and
 * maximum values under a patches heading. Each public property stores its value in a backing
 * field, then passes it to its control through the base helper SetImage or SetMessage. Getters
 * return the stored field, not what the control shows. The constructor builds the controls, then
 * restyles the labels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Dialogs.CaliWizard
{
	public partial class QuarorioCaliWizardCalibrationResults : BaseCaliWizardStep
	{
		#region private fields

		private Bitmap _averagePicture;
		private Bitmap _maxPicture;
        private string _averageText;
        private string _maxText;
        private string _averageValue;
        private string _maxValue;
        private string _patchesText;

		#endregion

        #region public properties

        public Bitmap AveragePicture { get { return _averagePicture; } set { _averagePicture = value; SetImage(picAverage, _averagePicture); } }

        public Bitmap MaxPicture { get { return _maxPicture; } set { _maxPicture = value; SetImage(picMax, _maxPicture); } }

        public String AverageText { get { return _averageText; } set { _averageText = value; SetMessage(lblAverage, _averageText); } }

        public String MaxText { get { return _maxText; } set { _maxText = value; SetMessage(lblMax, _maxText); } }

        public String AverageValue { get { return _averageValue; } set { _averageValue = value; SetMessage(lblAverageValue, _averageValue); } }

        public String MaxValue { get { return _maxValue; } set { _maxValue = value; SetMessage(lblMaxValue, _maxValue); } }

        public String PatchesText { get { return _patchesText; } set { _patchesText = value; SetMessage(lblPatches, _patchesText); } }

        #endregion

        public QuarorioCaliWizardCalibrationResults()
		{
			InitializeComponent();
			// InitData must follow InitializeComponent, because the labels only exist after it and
			// the designer sets their ForeColor to black.
			InitData();
		}

        #region methods

        /// <summary>
        /// Name labels share one font and colour, and value labels share another, so the average
        /// and max rows match.
        /// </summary>
        private void InitData()
        {
            lblPatches.Font = QuarorioCaliWizardConstants.VariableGroupFont;
            lblPatches.ForeColor = QuarorioCaliWizardConstants.VariableGroupFontColor;
            lblAverage.Font = QuarorioCaliWizardConstants.VariableNameFont;
            lblAverage.ForeColor = QuarorioCaliWizardConstants.VariableNameFontColor;
            lblMax.Font = QuarorioCaliWizardConstants.VariableNameFont;
            lblMax.ForeColor = QuarorioCaliWizardConstants.VariableNameFontColor;
            lblAverageValue.Font = QuarorioCaliWizardConstants.VariableChangeableFont;
            lblAverageValue.ForeColor = QuarorioCaliWizardConstants.VariableChangeableFontColor;
            lblMaxValue.Font = QuarorioCaliWizardConstants.VariableChangeableFont;
            lblMaxValue.ForeColor = QuarorioCaliWizardConstants.VariableChangeableFontColor;
        }

        /// <summary>
        /// Visibility goes through the base helper SetVisible rather than being set on the picture
        /// box directly.
        /// </summary>
        public void SetAveragePictureVisible(Boolean visible)
        {
            SetVisible(picAverage, visible);
        }

        public void SetMaxPictureVisible(Boolean visible)
        {
            SetVisible(picMax, visible);
        }
        #endregion
    }
}
