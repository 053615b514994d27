/*
 * A fixed-height header strip for a calibration wizard that shows four caption and value label
 * pairs (calibration set, printer, instrument, media) plus a loading spinner. The constructor
 * builds the controls through the designer method, then InitData restyles them from shared
 * constants, clears the stored values and resets the spinner. Each string property stores its
 * value in a backing field and copies it straight to its value label. MeasurementSearch turns the
 * spinner on or off and temporarily swaps the instrument value text for a search message, putting
 * the stored instrument back when cleared. IsCustomCali picks which caption the calibration-set
 * label shows.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;

using QUARORIO.CPTypes.ProductInfo;

using CPTools.ProductInfo.Boundaries;

namespace QUARORIO.Dialogs.CaliWizard
{
    /// <summary>
    /// Header control placed at the top of the calibration wizard; it holds display state only and
    /// raises no events of its own.
    /// </summary>
    public class QuarorioCaliWizardTitle : System.Windows.Forms.UserControl
    {
        #region Properties
        /// <summary>
        /// Backing values for the four value labels; InitData sets each to String.Empty, so the
        /// getters return empty text until a setter runs.
        /// </summary>
        private string _calibrationSet;
        private string _printer;
        private string _instrument;
        private string _media;
        /// <summary>
        /// Mirrors the last value given to MeasurementSearch; the spinner's Active flag is set from
        /// it on every assignment.
        /// </summary>
        private bool _measurementSearch;
        /// <summary>
        /// Defaults to false, so the standard calibration-set caption is shown until IsCustomCali
        /// is set to true.
        /// </summary>
        private bool _isCustomCali;
        /// <summary>
        /// Kept in step with loadingCircle1.Visible by the ShowLoadingCircle setter.
        /// </summary>
        private bool _showCircle;

        #endregion
        #region component Init

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblCalibrationSet;
        private System.Windows.Forms.Label lblInstrument;
        private System.Windows.Forms.Label lblMedia;
        private System.Windows.Forms.Label lblPrinter;
        private System.Windows.Forms.Label lblCalSetValue;
        private System.Windows.Forms.Label lblPrinterValue;
        private System.Windows.Forms.Label lblIntrumentValue;
        private System.Windows.Forms.Label lblMediaValue;
        private QUARORIO.Controls.LoadingCircle loadingCircle1;

        #endregion

        public QuarorioCaliWizardTitle()
        {
            // Must run first, because InitData and every property setter dereference the labels
            // and the spinner created here.
            InitializeComponent();

            // InitData runs next and assigns BackColor again, so the colour from
            // QuarorioCaliWizardConstants is the one the control ends up with.
            this.BackColor = ProductPalette.Current.GetColor(ProductColors.DarkModeBackground);

            InitData();
        }
        #region Functions

        private void InitData()
        {
            // Set label's default text and initial value
            this.BackColor = QuarorioCaliWizardConstants.QuarorioCaliWizardTitleBackgroundColor;
            // Height is locked at 87 by matching minimum and maximum sizes, while width may grow
            // from 692 up to Int32.MaxValue, replacing the designer's MaximumSize of (0, 87).
            this.Size = new Size(692, 87);
            this.MinimumSize = new Size(692, 87);
            this.MaximumSize = new Size(Int32.MaxValue, 87);
            // Cleared before the value labels are filled, so all four value labels start out
            // blank.
            this._calibrationSet = String.Empty;
            this._instrument = String.Empty;
            this._media = String.Empty;
            this._printer = String.Empty;
            // Caption labels use the label font and value labels use the value font; both share
            // the same fore colour.
            this.lblCalibrationSet.Font = QuarorioCaliWizardConstants.QuarorioCaliWizardTitleFontMeasureDataLabel;
            this.lblCalibrationSet.ForeColor = QuarorioCaliWizardConstants.QuarorioCaliWizardTitleLabelsColor;
            this.lblCalibrationSet.Text = QuarorioCaliWizardResources.QuarorioCaliWizardTitle_lblCalibrationSet_Text;
            this.lblInstrument.Font = QuarorioCaliWizardConstants.QuarorioCaliWizardTitleFontMeasureDataLabel;
            this.lblInstrument.ForeColor = QuarorioCaliWizardConstants.QuarorioCaliWizardTitleLabelsColor;
            this.lblInstrument.Text = QuarorioCaliWizardResources.QuarorioCaliWizardTitle_lblInstrument_Text;
            this.lblMedia.Font = QuarorioCaliWizardConstants.QuarorioCaliWizardTitleFontMeasureDataLabel;
            this.lblMedia.ForeColor = QuarorioCaliWizardConstants.QuarorioCaliWizardTitleLabelsColor;
            this.lblMedia.Text = QuarorioCaliWizardResources.QuarorioCaliWizardTitle_lblMedia_Text;
            this.lblPrinter.Font = QuarorioCaliWizardConstants.QuarorioCaliWizardTitleFontMeasureDataLabel;
            this.lblPrinter.ForeColor = QuarorioCaliWizardConstants.QuarorioCaliWizardTitleLabelsColor;
            this.lblPrinter.Text = QuarorioCaliWizardResources.QuarorioCaliWizardTitle_lblPrinter_Text;
            this.lblCalSetValue.Font = QuarorioCaliWizardConstants.QuarorioCaliWizardTitleFontMeasureDataValue;
            this.lblCalSetValue.ForeColor = QuarorioCaliWizardConstants.QuarorioCaliWizardTitleLabelsColor;
            this.lblIntrumentValue.Font = QuarorioCaliWizardConstants.QuarorioCaliWizardTitleFontMeasureDataValue;
            this.lblIntrumentValue.ForeColor = QuarorioCaliWizardConstants.QuarorioCaliWizardTitleLabelsColor;
            this.lblMediaValue.Font = QuarorioCaliWizardConstants.QuarorioCaliWizardTitleFontMeasureDataValue;
            this.lblMediaValue.ForeColor = QuarorioCaliWizardConstants.QuarorioCaliWizardTitleLabelsColor;
            this.lblPrinterValue.Font = QuarorioCaliWizardConstants.QuarorioCaliWizardTitleFontMeasureDataValue;
            this.lblPrinterValue.ForeColor = QuarorioCaliWizardConstants.QuarorioCaliWizardTitleLabelsColor;
            // These positions replace whatever the resource file applied in InitializeComponent,
            // so layout changes belong in the constants.
            this.lblCalibrationSet.Location = QuarorioCaliWizardConstants.QuarorioCaliWizardTitlelblCalibrationSetLocation;
            this.lblPrinter.Location = QuarorioCaliWizardConstants.QuarorioCaliWizardTitlelblPrinterLocation;
            this.lblInstrument.Location = QuarorioCaliWizardConstants.QuarorioCaliWizardTitlelblInstrumentLocation;
            this.lblMedia.Location = QuarorioCaliWizardConstants.QuarorioCaliWizardTitlelblMediaLocation;
            this.lblCalSetValue.Location = QuarorioCaliWizardConstants.QuarorioCaliWizardTitlelblCalibrationSetValueLocation;
            this.lblPrinterValue.Location = QuarorioCaliWizardConstants.QuarorioCaliWizardTitlelblPrinterValueLocation;
            this.lblIntrumentValue.Location = QuarorioCaliWizardConstants.QuarorioCaliWizardTitlelblIntrumentValueLocation;
            this.lblMediaValue.Location = QuarorioCaliWizardConstants.QuarorioCaliWizardTitlelblMediaValueLocation;
            this.lblCalSetValue.Text = this._calibrationSet;
            this.lblIntrumentValue.Text = this._instrument;
            this.lblMediaValue.Text = this._media;
            this.lblPrinterValue.Text = this._printer;
            // Overwrites the caption text assigned to lblCalibrationSet above, choosing the
            // resource text that matches _isCustomCali, which is false at this point.
            SetCalibrationLabel();
            // Goes through the setter, which deactivates and hides the spinner and writes
            // _instrument (empty here) into the instrument value label.
            MeasurementSearch = false;
        }

        #endregion
        #region Properties Getter / Setter

        /// <summary>
        /// Gets or sets the calibration set value and assigns iit to the label..
        /// </summary>
        [Category("Calibration Information"), Description("Calibration Set.")]
        public string CalibrationSet
        {
            get
            {
                return this._calibrationSet;
            }

            set
            {
                this._calibrationSet = value;
                this.lblCalSetValue.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the printer value and assigns it to the label.
        /// </summary>
        [Category("Calibration Information"), Description("Printer.")]
        public string Printer
        {
            get
            {
                return this._printer;
            }

            set
            {
                // The label is updated at once; there is no null check, so the value is stored as
                // given.
                this._printer = value;
                this.lblPrinterValue.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the instrument value and assigns it to the label.
        /// </summary>
        [Category("Calibration Information"), Description("Instrument.")]
        public string Instrument
        {
            get
            {
                return this._instrument;
            }

            set
            {
                // If a measurement search is running, this replaces the search message on the
                // label while the spinner keeps turning; the stored value is shown again when
                // MeasurementSearch is set to false.
                this._instrument = value;
                this.lblIntrumentValue.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the media value and assigns it to the label.
        /// </summary>
        [Category("Calibration Information"), Description("Media.")]
        public string Media
        {
            get
            {
                return this._media;
            }

            set
            {
                this._media = value;
                this.lblMediaValue.Text = value;
            }
        }

        [Category("Calibration Information"), Description("MeasurementSearch")]
        public bool MeasurementSearch
        {
            get
            {
                return _measurementSearch;
            }

            set
            {
                _measurementSearch = value;

                // The branch below reads Active back from the spinner, so the spinner's state
                // decides what is shown.
                this.loadingCircle1.Active = _measurementSearch;

                // Example: setting true activates and shows the spinner and shows the
                // MeaurementSearch resource text as the instrument value; setting false hides the
                // spinner and restores the stored _instrument text.
                if (this.loadingCircle1.Active)
                {
                    this.ShowLoadingCircle = true;                   
                    this.lblIntrumentValue.Text = QUARORIO.Dialogs.CaliWizard.Properties.Resources.MeaurementSearch;
                }
                else
                {
                    this.ShowLoadingCircle = false;
                    this.lblIntrumentValue.Text = _instrument;
                }
            }
        }

        /// <summary>
        /// Only toggles visibility; it does not start or stop the animation, so setting it alone
        /// leaves Active unchanged.
        /// </summary>
        public bool ShowLoadingCircle
        {
            get
            {
                return this._showCircle;
            }

            set
            {
                this._showCircle = value;
                this.loadingCircle1.Visible = value;
            }
        }

        [Category("Calibration Information"), Description("IsCustomCali")]
        public bool IsCustomCali
        {
            get
            {
                return _isCustomCali;
            }

            set
            {
                _isCustomCali = value;

                // Refreshes the caption right away so the label always matches the flag.
                SetCalibrationLabel();
            }
        }

        /// <summary>
        /// Shared by InitData and the IsCustomCali setter: true selects the custom-calibration
        /// caption, false the standard calibration-set caption.
        /// </summary>
        private void SetCalibrationLabel()
        {
            if (_isCustomCali)
            {
                lblCalibrationSet.Text = QUARORIO.Dialogs.CaliWizard.Properties.Resources.CustomCalibration;
            }
            else
            {
                lblCalibrationSet.Text = QUARORIO.Dialogs.CaliWizard.Properties.Resources.CalibrationSet;
            }
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Guarded because the container may not have been created.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base call disposes the child controls held in the Controls collection, including
            // the labels and the spinner.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioCaliWizardTitle));
            this.lblCalibrationSet = new System.Windows.Forms.Label();
            this.lblPrinter = new System.Windows.Forms.Label();
            this.lblInstrument = new System.Windows.Forms.Label();
            this.lblMedia = new System.Windows.Forms.Label();
            this.lblCalSetValue = new System.Windows.Forms.Label();
            this.lblPrinterValue = new System.Windows.Forms.Label();
            this.lblIntrumentValue = new System.Windows.Forms.Label();
            this.lblMediaValue = new System.Windows.Forms.Label();
            this.loadingCircle1 = new QUARORIO.Controls.LoadingCircle();
            this.SuspendLayout();
            // 
            // lblCalibrationSet
            // 
            resources.ApplyResources(this.lblCalibrationSet, "lblCalibrationSet");
            this.lblCalibrationSet.Name = "lblCalibrationSet";
            // 
            // lblPrinter
            // 
            resources.ApplyResources(this.lblPrinter, "lblPrinter");
            this.lblPrinter.Name = "lblPrinter";
            // 
            // lblInstrument
            // 
            resources.ApplyResources(this.lblInstrument, "lblInstrument");
            this.lblInstrument.Name = "lblInstrument";
            // 
            // lblMedia
            // 
            resources.ApplyResources(this.lblMedia, "lblMedia");
            this.lblMedia.Name = "lblMedia";
            // 
            // lblCalSetValue
            // 
            resources.ApplyResources(this.lblCalSetValue, "lblCalSetValue");
            this.lblCalSetValue.AutoEllipsis = true;
            this.lblCalSetValue.Name = "lblCalSetValue";
            // 
            // lblPrinterValue
            // 
            resources.ApplyResources(this.lblPrinterValue, "lblPrinterValue");
            this.lblPrinterValue.AutoEllipsis = true;
            this.lblPrinterValue.Name = "lblPrinterValue";
            // 
            // lblIntrumentValue
            // 
            resources.ApplyResources(this.lblIntrumentValue, "lblIntrumentValue");
            this.lblIntrumentValue.AutoEllipsis = true;
            this.lblIntrumentValue.Name = "lblIntrumentValue";
            // 
            // lblMediaValue
            // 
            resources.ApplyResources(this.lblMediaValue, "lblMediaValue");
            this.lblMediaValue.AutoEllipsis = true;
            this.lblMediaValue.Name = "lblMediaValue";
            // 
            // loadingCircle1
            // 
            this.loadingCircle1.Active = false;
            resources.ApplyResources(this.loadingCircle1, "loadingCircle1");
            this.loadingCircle1.Color = System.Drawing.Color.DarkGray;
            this.loadingCircle1.InnerCircleRadius = 8;
            this.loadingCircle1.Name = "loadingCircle1";
            this.loadingCircle1.NumberSpoke = 10;
            this.loadingCircle1.OuterCircleRadius = 10;
            this.loadingCircle1.RotationSpeed = 100;
            this.loadingCircle1.SpokeThickness = 4;
            this.loadingCircle1.TabStop = false;
            // 
            // QuarorioCaliWizardTitle
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(227)))), ((int)(((byte)(227)))));
            this.Controls.Add(this.loadingCircle1);
            this.Controls.Add(this.lblMediaValue);
            this.Controls.Add(this.lblIntrumentValue);
            this.Controls.Add(this.lblPrinterValue);
            this.Controls.Add(this.lblCalSetValue);
            this.Controls.Add(this.lblCalibrationSet);
            this.Controls.Add(this.lblPrinter);
            this.Controls.Add(this.lblInstrument);
            this.Controls.Add(this.lblMedia);
            this.MaximumSize = new System.Drawing.Size(0, 87);
            this.MinimumSize = new System.Drawing.Size(692, 87);
            this.Name = "QuarorioCaliWizardTitle";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
