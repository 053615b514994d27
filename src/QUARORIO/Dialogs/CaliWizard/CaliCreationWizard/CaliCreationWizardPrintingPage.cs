/*
 * Provides the printing step of the calibration creation wizard: the user starts or cancels a
 * chart print, watches its progress and gets a status line once it ends. A click on the one button
 * goes through StartPrinting to the controller's VisualValidation, which reports back through its
 * OnPrinting and OnPrinted events. The _inPrinting and _printed flags decide what the button and
 * status label show, and every handler updates them before calling SetButtonText. Each control
 * update goes through a helper that re-enters itself through Invoke when called off the control's
 * thread. After a successful print the page starts the controller's ink drying counter.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using QUARORIO.Controls;
using QUARORIO.CPTypes;
using QUARORIO.Dialogs.CaliWizard.Properties;
using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Measurement.Controls;
using QUARORIO.Shared.Measurement.Events;
using System.Drawing.Imaging;
using BasicTools.Help;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.Dialogs.CaliWizard.CaliCreationWizard
{
    [QUARORIOContextHelp("50")]
    public partial class CaliCreationWizardPrintingPage : UserControl
    {
        #region Events

        /// <summary>
        /// Raised once per print run, either from StartPrinting or from the first progress event of
        /// a run started elsewhere, guarded by _inPrinting.
        /// </summary>
        public event EventHandler<EventArgs> PrintingStarted;
        /// <summary>
        /// Raised from CaliWizard_OnPrinted with the controller's own event args, after the page
        /// has updated its button and status.
        /// </summary>
        public event EventHandler<MeasureStepPrintedEventArgs> PrintingFinished;

        #endregion

        #region fields

        /// <summary>
        /// Supplies the simulator settings, the VisualValidation object that prints and reports
        /// progress, the advanced drying settings and the ink drying counter.
        /// </summary>
        private ICaliCreationWizardController _caliWizard;
        /// <summary>
        /// True from the start of a print until OnPrinted arrives; while set, the button acts as
        /// Cancel instead of Start.
        /// </summary>
        private bool _inPrinting;
        /// <summary>
        /// Set once any print has finished, whatever its outcome, so that the idle button offers a
        /// reprint; ResetStatus clears it.
        /// </summary>
        private bool _printed;
        /// <summary>
        /// When true, CheckMeasureStepHasPrint disables the start button.
        /// </summary>
        private bool _hasPrintmodeCalibrationMismatch;
        /// <summary>
        /// Set by double-clicking the progress bar (wired in the designer code); it lets
        /// StartDryingCounter offer the drying skip prompt even when the simulator is off.
        /// </summary>
        private bool _dryEasterEgg = false;

        #endregion

        #region constructor

        public CaliCreationWizardPrintingPage(ICaliCreationWizardController caliWizard)
        {
            _caliWizard = caliWizard;
            // The controls have to exist before InitData styles them and before InitCaliWizard
            // makes the simulator checkbox visible.
            InitializeComponent();

            InitData();
            InitCaliWizard();

            // Reads _caliWizard.VisualValidation.Image directly, so it needs a controller even
            // though InitCaliWizard checks it for null.
            SetChartPageImage();
        }
        #endregion
        #region init

        private void InitCaliWizard()
        {
            if (_caliWizard != null)
            {
                // The checkbox only appears in simulator mode; StartPrinting reads it only in that
                // mode too.
                if (_caliWizard.SimulatorEnabled)
                {
                    _simulatePrintingCB.Visible = true;
                }
                // These subscriptions are never removed in this class, so the controller's
                // VisualValidation keeps referencing the page.
                _caliWizard.VisualValidation.OnPrinting += CaliWizard_OnPrinting;
                _caliWizard.VisualValidation.OnPrinted += CaliWizard_OnPrinted;
            }
        }

        private void InitData()
        {
            _hasPrintmodeCalibrationMismatch = false;
            _inPrinting = false;
            _printed = false;

            // Double buffering with all painting in WM_PAINT keeps the repositioned controls from
            // flickering during resizes.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            BackColor = Color.White;

            lblInfo.Font = QuarorioCaliWizardConstants.InfoFont;
            lblInfo.ForeColor = QuarorioCaliWizardConstants.InfoFontColor;
            lblInfo.Text = QuarorioCaliWizardResources.QuarorioCaliWizardVisualValidationPrintingStep_lblInfo_Text;

            lblStatus.Font = QuarorioCaliWizardConstants.StatusFont;
            lblStatus.ForeColor = QuarorioCaliWizardConstants.StatusFontColor;
            lblStatus.Text = QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_lblStatus_Text;

            btnStartPrinting.Padding = QuarorioCaliWizardConstants.QuarorioCaliWizardPrintingStepBtnStartPrintingPadding;
            btnStartPrinting.Image = ((Image)(QuarorioCaliWizardResources.Forward_Enabled));
            btnStartPrinting.Text = QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_btnStartPrinting_Text;

            picBoxCalibrationChart.BackColor = QuarorioCaliWizardConstants.LineColor;
            picBoxCalibrationChart.SizeMode = PictureBoxSizeMode.StretchImage;
            // Places the bottom row from the designer size; after that, the Resize handler keeps
            // it in place.
            SetLocations();
        }

        #endregion
        private void CheckMeasureStepHasPrint()
        {
            // Enables the start button exactly when there is no print mode calibration mismatch.
            if (_hasPrintmodeCalibrationMismatch)
                btnStartPrinting.Enabled = false;
            else
                btnStartPrinting.Enabled = true;

        }


        #region event handlers

        private void btnStartPrinting_Click(object sender, EventArgs e)
        {
            StartPrinting();
        }

        private void CaliWizard_OnPrinted(object sender, MeasureStepPrintedEventArgs e)
        {
            // Called before this handler reads any localized resource string.
            LanguageUtil.SetThreadLanguage();

            string txtStatus = string.Empty;
            Color txtColor = Color.Black;
            if (e.Success)
            {
                txtStatus = QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_lblStatusSuccessful_Text;
                // The drying counter starts only on success; a cancelled or failed print leaves it
                // untouched.
                StartDryingCounter();
            }
            else if (e.Cancelled)
            {
                txtStatus = QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_lblStatusCanceled_Text;
            }
            else
            {
                // A failed print shows the controller's message inside the localized template, in
                // red.
                txtStatus = string.Format(QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_lblStatusNotSuccessfulyPrinted_Text, e.Message);
                txtColor = Color.Red;
            }              
            SetProgressbarValue(progressBarPrinting, 0);            
            // Both flags must change before SetButtonText so that it picks the RePrint text and
            // image. That call also resets lblStatus to its default text, so the outcome message
            // has to be written after it, as on the next line.
            _inPrinting = false;
            _printed = true;
            SetButtonText(string.Empty);
            SetMessageWithColor(lblStatus, txtStatus, txtColor);     
            if (PrintingFinished != null)
            {
                PrintingFinished(this, e);
            }
        }

        private void CaliWizard_OnPrinting(object sender, MeasureStepPrintingEventArgs e)
        {
            // A print started from StartPrinting has already set _inPrinting and raised
            // PrintingStarted, so only a run started elsewhere raises it here.
            if (!_inPrinting)
            {
                if (PrintingStarted != null)
                {
                    PrintingStarted(this, EventArgs.Empty);
                }
                _inPrinting = true;
            }
            // An empty printer message shows the normal printing status and turns the button into
            // Cancel.
            SetButtonText("");
            SetProgressbarValue(progressBarPrinting, e.Progress);
        }

        void CaliCreationWizardPrintingPage_Resize(object sender, EventArgs e)
        {
            // Layout is suspended so that moving the bottom row and resizing the chart trigger a
            // single layout pass.
            SuspendLayout();
            SetLocations();
            SetPictureBoxSize();
            ResumeLayout();
        }

        #endregion

        public void ResetStatus()
        {
            // Only clears the flags; the button and status keep their look until the next
            // SetButtonText call.
            _inPrinting = false;
            _printed = false;
        }

        #region private methods

        /// <summary>
        /// Picks the button text, button image and status line from the flags. Printing gives
        /// Cancel, finished gives RePrint, otherwise Start. A non-empty printerMessage always
        /// replaces the status with the red error text.
        /// </summary>
        private void SetButtonText(string printerMessage)
        {
            string txtStatus = QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_lblStatus_Text;
            Color txtColor = Color.Black;

            if (_inPrinting)
            {
                if (string.IsNullOrEmpty(printerMessage))
                {
                    txtStatus = QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_lblInfoPrinting_Text;
                }
                else
                {
                    txtStatus = string.Format(Properties.Resources.ProcessingPrinterErrorMsg, printerMessage);
                    txtColor = Color.Red;    
                }

                SetButtonText(btnStartPrinting, QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_btnStartPrinting_Cancel_Text);
                SetButtonImage(btnStartPrinting, QuarorioCaliWizardResources.Cancel_Enabled);
            }
            else
            {
                if (_printed)
                {
                    SetButtonText(btnStartPrinting, QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_btnStartPrinting_RePrint_Text);
                    SetButtonImage(btnStartPrinting, QuarorioCaliWizardResources.Return_Enabled);
                }
                else
                {
                    SetButtonText(btnStartPrinting, QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_btnStartPrinting_Text);
                    SetButtonImage(btnStartPrinting, _hasPrintmodeCalibrationMismatch ? QuarorioCaliWizardResources.Forward_Enabled : QuarorioCaliWizardResources.Forward_Enabled);
                }

                if (!string.IsNullOrEmpty(printerMessage))
                {
                    txtStatus = string.Format(Properties.Resources.ProcessingPrinterErrorMsg, printerMessage);
                    txtColor = Color.Red;        
                }
            }

            SetMessageWithColor(lblStatus, txtStatus, txtColor);

            // The positions of the bottom row depend on btnStartPrinting.Width, so they are
            // computed again after the button's text or image changes.
            SetLocations();
        }

        private void StartPrinting()
        {
            // Outside simulator mode, SimulatePrinting is passed to Print as it already stands on
            // the controller.
            if (_caliWizard.SimulatorEnabled)
            {
                _caliWizard.SimulatePrinting = _simulatePrintingCB.Checked;
            }
            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            // The same button starts a print or cancels the running one, depending on _inPrinting.
            if (_inPrinting)
            {
                _caliWizard.VisualValidation.CancelPrint();
            }
            else
            {
                if (PrintingStarted != null)
                {
                    PrintingStarted(this, EventArgs.Empty);
                }
                progressBarPrinting.Value = 0;
                // Set before SetButtonText so that the button switches to Cancel before Print is
                // called.
                _inPrinting = true;
                SetButtonText(string.Empty);

                _caliWizard.VisualValidation.Print(_caliWizard.SimulatePrinting);
            }

            // The wait cursor lasts only until this method returns.
            Cursor.Current = currentCursor;
        }

        /// <summary>
        /// Lays out the bottom rows from the current size. For example, with Width 500 and a 120 px
        /// button, the button sits at x 361, and the progress bar starts at x 19 with width 334,
        /// ending 8 px before the button. The status label and the simulator checkbox share the row
        /// at Height - 63.
        /// </summary>
        private void SetLocations()
        {
            SetControlLocation(lblStatus, new Size(15, Height - 63));
            SetControlLocation(btnStartPrinting, new Size(Width - 19 - btnStartPrinting.Width, Height - 46));
            SetControlLocation(_simulatePrintingCB, new Size(Width - 19 - _simulatePrintingCB.Width, Height - 63));
            SetControlLocation(progressBarPrinting, new Size(19, Height - 45));
            SetControlSize(progressBarPrinting, new Size(Width - 19 - btnStartPrinting.Width - 8 - 19, 22));

            // Stretches the status label from its x of 15 to the button's right edge, so that
            // AutoEllipsis trims long messages at that point.
            lblStatus.Width = btnStartPrinting.Right - 15;
        }

        /// <summary>
        /// The Size argument only carries coordinates: new Point(size) uses Width as X and Height
        /// as Y.
        /// </summary>
        private void SetControlLocation(Control control, Size size)
        {
            // Like the other setters here, it re-invokes itself through the page's Invoke with a
            // delegate of its own signature when called off the control's thread. Unlike the
            // button, image and label setters, it does not catch InvalidOperationException.
            if (control.InvokeRequired)
            {
                SetControlPropertyCallback d = SetControlLocation;
                Invoke(d, new object[] { control, size });
                return;
            }
            control.Location = new Point(size);
        }

        private void SetControlSize(Control control, Size size)
        {
            if (control.InvokeRequired)
            {
                SetControlPropertyCallback d = SetControlSize;
                Invoke(d, new object[] { control, size });
                return;
            }
            control.Size = new Size(size.Width, size.Height);
        }

        /// <summary>
        /// Fits the chart to the height left between lblInfo and the bottom rows, keeping the
        /// image's aspect ratio. If that is too wide, it fits the width and derives the height
        /// instead.
        /// </summary>
        private void SetPictureBoxSize()
        {
            if (picBoxCalibrationChart.InvokeRequired)
            {
                SetPictureBoxSizeCallback d = SetPictureBoxSize;
                Invoke(d);
                return;
            }
            // Without an image the picture box keeps its current size and location.
            if (picBoxCalibrationChart.Image != null)
            {
                // Example: Height 400 and lblInfo.Bottom 40 give 400 - 40 - 8 - 80 = 272. An
                // 800x600 image then gets width 800 * 272 / 600 = 362, using integer division.
                int height = Height - lblInfo.Bottom - 8 - 80;
                int width = (picBoxCalibrationChart.Image.Width * height) / picBoxCalibrationChart.Image.Height;
                picBoxCalibrationChart.Location = new Point(19, lblInfo.Bottom + 8);
                SetPictureBoxSize(picBoxCalibrationChart, new Size(width, height));
                // With Width 300, 362 + 38 exceeds 300, so the width becomes 262 and the height
                // 600 * 262 / 800 = 196.
                if (picBoxCalibrationChart.Width + 19 + 19 > Width)
                {
                    width = Width - 19 - 19;
                    height = (picBoxCalibrationChart.Image.Height * width) / picBoxCalibrationChart.Image.Width;
                    SetPictureBoxSize(picBoxCalibrationChart, new Size(width, height));
                }
            }
        }

        private void SetChartPageImage()
        {
            SetImage(picBoxCalibrationChart, _caliWizard.VisualValidation.Image);
            SetPictureBoxSize();
        }

        private void StartDryingCounter()
        {         
           bool dryPaper = _caliWizard.AdvancedSettings.UsePaperDry;
            // The skip prompt appears only with the simulator on or after the progress bar
            // double-click. The && also means that no prompt is shown when drying is already off.
            if (_caliWizard.SimulatorEnabled || _dryEasterEgg)
            { 
                if (dryPaper && DialogResult.Yes == MessageBox.Show(this, "Do you want to skip paper drying ?",
                       "Paper Drying Skip [DEBUG MODE ONLY]", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    dryPaper = false;
                }
            }

                if (dryPaper)
            {
                _caliWizard.InkDryingCounter.StartCounter(_caliWizard.AdvancedSettings.InkDryingTime);
            }
            else
            {
                // Starting the counter with 0 instead of skipping the call keeps the counter in
                // use even when there is no drying time.
                _caliWizard.InkDryingCounter.StartCounter(0);
            }
        }
    
        /// <summary>
        /// The button, image, picture box, progress bar and label setters share one shape: they
        /// marshal through Invoke when needed and pass any InvalidOperationException to
        /// ExceptionHandler instead of throwing.
        /// </summary>
        private void SetButtonText(Button btn, string text)
        {
            try
            {
                if (btn.InvokeRequired)
                {
                    SetButtonMessageCallback d = SetButtonText;
                    Invoke(d, new object[] { btn, text });
                }
                else
                {
                    btn.Text = text;
                }
            }
            catch (InvalidOperationException ex)
            {
                ExceptionHandler.HandleException(ex);

            }
        }

        private void SetPictureBoxSize(PictureBox pictureBox, Size size)
        {
            try
            {
                if (pictureBox.InvokeRequired)
                {
                    SetPictureBoxWidthCallback d = SetPictureBoxSize;
                    Invoke(d, new object[] { pictureBox, size });
                }
                else
                {
                    pictureBox.Size = size;
                }
            }
            catch (InvalidOperationException ex)
            {
                ExceptionHandler.HandleException(ex);

            }
        }

        private void SetImage(PictureBox pictureBox, Bitmap image)
        {
            try
            {
                if (pictureBox.InvokeRequired)
                {
                    SetImageCallback d = SetImage;
                    Invoke(d, new object[] { pictureBox, image });
                }
                else
                {
                    pictureBox.Image = image;
                }
            }
            catch (InvalidOperationException ex)
            {
                ExceptionHandler.HandleException(ex);

            }
        }

        /// <summary>
        /// Draws src through a ColorMatrix that gives each output channel 0.3 R + 0.59 G + 0.11 B,
        /// producing a gray copy with alpha kept. On any exception it returns src itself instead of
        /// a copy.
        /// </summary>
        private static Bitmap MakeLuminanceRGBImage(Bitmap src)
        {
            try
            {
                Bitmap newBitmap = new Bitmap(src.Width, src.Height);
                Graphics g = Graphics.FromImage(newBitmap);

                // Create the grayscale ColorMatrix
                ColorMatrix colorMatrix = new ColorMatrix(
                    new float[][]
                    {
                        new float[] {.3f, .3f, .3f, 0, 0},
                        new float[] {.59f, .59f, .59f, 0, 0},
                        new float[] {.11f, .11f, .11f, 0, 0},
                        new float[] {0, 0, 0, 1, 0},
                        new float[] {0, 0, 0, 0, 1}
                    });

                ImageAttributes attributes = new ImageAttributes();

                // Set the ColorMatrix
                attributes.SetColorMatrix(colorMatrix);

                // Draw the image onto the new bitmap while applying
                // the new ColorMatrix.
                Rectangle rect = new Rectangle(0, 0, src.Width, src.Height);

                g.DrawImage(src, rect, 0, 0, src.Width, src.Height,
                    GraphicsUnit.Pixel, attributes);

                // The Graphics is released only on the success path; the new bitmap belongs to the
                // caller.
                g.Dispose();
                return newBitmap;
            }
            catch
            {
                return src;
            }
        }

        private void SetProgressbarValue(QuarorioProgressBarControl control, int value)
        {
            try
            {
                if (control.InvokeRequired)
                {
                    SetProgressbarValueCallback d = SetProgressbarValue;
                    Invoke(d, new object[] { control, value });
                }
                else
                {
                    control.Value = value;
                }
            }
            catch (InvalidOperationException ex)
            {
                ExceptionHandler.HandleException(ex);

            }


        }

        private void SetButtonImage(Button btn, Image image)
        {
            try
            {
                if (btn.InvokeRequired)
                {
                    SetButtonImageCallback d = SetButtonImage;
                    Invoke(d, new object[] { btn, image });
                }
                else
                {
                    btn.Image = image;
                }
            }
            catch (InvalidOperationException ex)
            {
                ExceptionHandler.HandleException(ex);

            }
        }

        /// <summary>
        /// Same marshalling as SetMessageWithColor, but the label's colour is left as it is.
        /// </summary>
        private void SetMessage(Label ctrl, string message)
        {
            try
            {
                if (ctrl.InvokeRequired)
                {
                    SetMessageCallback d = SetMessage;
                    Invoke(d, new object[] { ctrl, message });
                }

                else
                {
                    ctrl.Text = message;
                }
            }
            catch (InvalidOperationException ex)
            {
                ExceptionHandler.HandleException(ex);

            }
        }

        private void SetMessageWithColor(Label ctrl, string message, Color color)
        {
            try
            {
                if (ctrl.InvokeRequired)
                {
                    SetMessageWithColorCallback d = SetMessageWithColor;
                    Invoke(d, new object[] { ctrl, message, color });
                }

                else
                {
                    ctrl.Text = message;
                    ctrl.ForeColor = color;
                }
            }
            catch (InvalidOperationException ex)
            {
                ExceptionHandler.HandleException(ex);

            }
        }

        #endregion      

        #region delegates

        /// <summary>
        /// Each delegate matches the signature of the setter that it lets Invoke call back on the
        /// control's thread.
        /// </summary>
        private delegate void SetControlPropertyCallback(Control control, Size size);

        private delegate void SetPictureBoxWidthCallback(PictureBox ctrl, Size size);

        private delegate void SetImageCallback(PictureBox pictureBox, Bitmap image);

        private delegate void SetPictureBoxSizeCallback();

        private delegate void SetProgressbarValueCallback(QuarorioProgressBarControl control, int value);

        private delegate void SetButtonImageCallback(Button btn, Image image);

        private delegate void SetButtonMessageCallback(Button btn, string message);

        private delegate void SetMessageCallback(Label ctrl, string message);

        private delegate void SetMessageWithColorCallback(Label ctrl, string message, Color color);

        #endregion

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F1 opens the context help for this page and is reported as handled; every other key
            // goes to the base handling.
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Wired to the progress bar's DoubleClick in the designer code, despite its name. It shows
        /// a message box and then sets _dryEasterEgg for the rest of the page's life.
        /// </summary>
        private void progressBarPrinting_Load(object sender, EventArgs e)
        {
            MessageBox.Show("XXX");
            _dryEasterEgg = true;
        }
    }

}
