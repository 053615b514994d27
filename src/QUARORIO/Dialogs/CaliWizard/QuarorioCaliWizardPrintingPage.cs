/*
 * Drives the printing step of a calibration wizard: it shows a preview of the test chart, starts
 * or cancels printing through the wizard controller, and reports progress and results on its
 * labels and buttons. The controller's OnPrinting and OnPrinted events, which may arrive on
 * another thread, update the view through small marshalling helpers that Invoke onto the UI thread
 * when needed. The flags _inPrinting and _printed form a small state machine that decides whether
 * the buttons read start, cancel or reprint. A print-mode mismatch check, run at startup and
 * whenever printer settings are saved, combines with HasPrint to enable the buttons. Setting
 * ChartPage rebuilds the preview on a BackgroundWorker and resizes it to fit the page.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CPTypes;
using QUARORIO.Dialogs.CaliWizard.Properties;
using QUARORIO.Shared.Measurement;

namespace QUARORIO.Dialogs.CaliWizard
{
    /// <summary>
    /// Context help id used by the F1 handling in ProcessCmdKey.
    /// </summary>
    [QUARORIO.Tools.Attributes.QUARORIOContextHelp("50")]
    public class QuarorioCaliWizardPrintingPage : UserControl
    {
        /// <summary>
        /// Page whose test chart is previewed and printed by the single-page button; events for
        /// other pages are filtered out through HasChartPageRelationForCurrentPrinting.
        /// </summary>
        private IChartPage _chartPage;
        /// <summary>
        /// The same object as _chartPage cast to IChartPageRelation, or null when the page does not
        /// implement it; refreshed in InitChartPage.
        /// </summary>
        private IChartPageRelation _chartPageRelation;
        private ICaliWizardBaseController _caliWizard;
        /// <summary>
        /// True from the first matching OnPrinting event until the matching OnPrinted event; while
        /// set, both buttons act as cancel buttons.
        /// </summary>
        private bool _inPrinting;
        /// <summary>
        /// Set after a print job finishes in any way, so the buttons switch to their reprint text
        /// until ResetStatus clears it.
        /// </summary>
        private bool _printed;
        /// <summary>
        /// Supplied from outside through HasPrint; the single-page button can only be enabled when
        /// this is true.
        /// </summary>
        private bool _hasPrint;
        /// <summary>
        /// True while the controller reports that the saved printer settings do not suit this
        /// measure step; disables both print buttons.
        /// </summary>
        private bool _hasPrintmodeCalibrationMismatch;
        private BaseCaliWizardForm _caliWizardForm;
        private bool _isWhiteLinearization;

        #region Delegates

        /// <summary>
        /// Delegate types used with Invoke so each Set helper can call itself again on the UI
        /// thread with the same arguments.
        /// </summary>
        private delegate void SetButtonImageCallback(Button btn, Image image);
        private delegate void SetButtonMessageCallback(Button btn, string message);
        private delegate void SetImageCallback(PictureBox pictureBox, Bitmap image);
        private delegate void SetMessageCallback(Label ctrl, string message);
        private delegate void SetMessageWithColorCallback(Label ctrl, string message, Color color);
        private delegate void SetPictureBoxWidthCallback(PictureBox ctrl, Size size);
        private delegate void SetPictureBoxSizeCallback();
        private delegate void SetProgressbarValueCallback(QUARORIO.Controls.QuarorioProgressBarControl control, int value);

        #endregion

        #region Properties

        /// <summary>
        /// Assigning a page immediately starts a background rebuild of the preview image and
        /// recaches the relation cast.
        /// </summary>
        public IChartPage ChartPage
        {
            get { return _chartPage; }
            set
            {
                _chartPage = value;
                InitChartPage();
            }
        }

        /// <summary>
        /// Changing this re-evaluates which print buttons are enabled.
        /// </summary>
        public bool HasPrint
        {
            get { return _hasPrint; }
            set
            {
                _hasPrint = value;
                CheckMeasureStepHasPrint();
            }
        }

        public bool IsWhiteLinearization
        {
            get { return _isWhiteLinearization; }
            set { _isWhiteLinearization = value; }
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Raised once per print run, on the first matching OnPrinting event, carrying the current
        /// _chartPage.
        /// </summary>
        public event System.EventHandler<QUARORIO.Shared.Measurement.Events.QuarorioCaliWizardPrintingStartedEventArgs> OnQuarorioCaliWizardPrintingStarted;

        #endregion

        #region Constructors

        /// <summary>
        /// caliWizard must not be null, because InitData reads its MeasureStep before
        /// InitCaliWizard runs its own null check. InitializeComponent has to come first so the
        /// controls exist when InitData styles them.
        /// </summary>
        public QuarorioCaliWizardPrintingPage(BaseCaliWizardForm caliWizardForm, ICaliWizardBaseController caliWizard, bool isWhiteLinearization)
        {
            _caliWizard = caliWizard;
            _isWhiteLinearization = isWhiteLinearization;
            _caliWizardForm = caliWizardForm;

            InitializeComponent();
            InitData();
            InitCaliWizard();
        }

        #endregion

        #region Cleaning
        /// <summary>
        /// Drops the reference to the owning wizard form; called from Dispose.
        /// </summary>
        protected void CleanUp()
        {
            _caliWizardForm = null;
        }
        #endregion

        #region Controls

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Button btnStartPrinting;
        private System.Windows.Forms.PictureBox picInfo;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.PictureBox picBoxCalibrationChart;
        private QUARORIO.Controls.QuarorioProgressBarControl progressBarPrinting;
        private CheckBox _simulatePrintingCB;
        private Button btnPrintAll;
        #endregion

        #region Startup routines

        /// <summary>
        /// Hooks this page to the controller's printing events and performs the initial print-mode
        /// check. Removing the handlers before adding them keeps each handler attached only once
        /// even if this method runs again.
        /// </summary>
        private void InitCaliWizard()
        {
            if (_caliWizard != null)
            {
                if (_caliWizard.SimulatorEnabled)
                {
                    _simulatePrintingCB.Visible = true;
                }
                _caliWizard.OnPrinting -= CaliWizard_OnPrinting;
                _caliWizard.OnPrinted -= CaliWizard_OnPrinted;
                _caliWizard.OnPrinting += CaliWizard_OnPrinting;
                _caliWizard.OnPrinted += CaliWizard_OnPrinted;
                // The first element of the settings' Base array is what the measure step
                // validates; a failed check shows a mismatch sentence and disables the buttons
                // through CheckMeasureStepHasPrint.
                if (_caliWizard.PrinterSettingsPropertyObject != null)
                {
                    if (_caliWizard.MeasureStep.CheckPrinterSettings(((object[]) _caliWizard.PrinterSettingsPropertyObject.Base)
                        [0]) == false)
                    {
                        SetMessage(lblStatus, string.Format(QuarorioCaliWizardResources.SentenceFormat,
                            QuarorioCaliWizardResources.CalibrationPrintModeMismatch,
                            QuarorioCaliWizardResources.SelectAnotherPrintMode));
                        _hasPrintmodeCalibrationMismatch = true;
                        CheckMeasureStepHasPrint();
                    }
                }
                
                _caliWizard.OnPrinterSettingsSaved += OnPrinterSettingsSaved;
            }
        }

        /// <summary>
        /// Resets every state flag to false and applies fonts, colors and texts from constants and
        /// resources. The info text depends on whether this is a white-linearization run, and the
        /// print-all button is hidden for pre-linearization steps.
        /// </summary>
        private void InitData()
        {
            _hasPrintmodeCalibrationMismatch = false;
            _inPrinting = false;
            _printed = false;
            _hasPrint = false;
            
            // Set the parameter
            picBoxCalibrationChart.BackColor = QuarorioCaliWizardConstants.LineColor;

            // Double-buffered user painting reduces flicker while the preview and progress bar
            // update.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            BackColor = Color.White;

            // Info label
            lblInfo.Font = QuarorioCaliWizardConstants.InfoFont;
            lblInfo.ForeColor = QuarorioCaliWizardConstants.InfoFontColor;
            if (_isWhiteLinearization)
            {
                lblInfo.Text = QuarorioCaliWizardResources.QuarorioWhiteLinWizardPrintingStep_lblInfo_Text;
            }
            else
            {
                lblInfo.Text = QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_lblInfo_Text;
            }

            // Status label
            lblStatus.Font = QuarorioCaliWizardConstants.StatusFont;
            lblStatus.ForeColor = QuarorioCaliWizardConstants.StatusFontColor;
            lblStatus.Text = QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_lblStatus_Text;

            // Start printing button
            btnStartPrinting.Padding = QuarorioCaliWizardConstants.QuarorioCaliWizardPrintingStepBtnStartPrintingPadding;
            btnStartPrinting.Image = QuarorioCaliWizardResources.Forward_Enabled;
            btnStartPrinting.Text = QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_btnStartPrinting_Text;
            if (_caliWizard.MeasureStep.IsPreLinStep)
            {
                btnPrintAll.Visible = false;
            }

            // pictureBoxCalibrationChart
            picBoxCalibrationChart.Location = QuarorioCaliWizardConstants.QuarorioCaliWizardPrintingStepPicBoxCalibrationChartLocation;
            picBoxCalibrationChart.SizeMode = PictureBoxSizeMode.Zoom;
        }

        /// <summary>
        /// Check is measure step has prints or not
        /// </summary>
        private void CheckMeasureStepHasPrint()
        {
            // The single-page button needs both HasPrint and no mismatch; the print-all button
            // below only needs no mismatch, so it can stay enabled while the single-page button is
            // disabled.
            if (_hasPrint && _hasPrintmodeCalibrationMismatch == false)
            {
                btnStartPrinting.Enabled = true;
            }
            else
            {
                btnStartPrinting.Enabled = false;
            }
            btnPrintAll.Enabled = _hasPrintmodeCalibrationMismatch == false;
        }

        /// <summary>
        /// Called from the ChartPage setter and from ResetStatus. The image load runs
        /// asynchronously, so the relation cast below is already updated before the new preview
        /// appears.
        /// </summary>
        private void InitChartPage()
        {
            SetChartPageImage();
            if (_chartPage != null)
            {
                _chartPageRelation = (_chartPage as IChartPageRelation);
            }
        }

        #endregion

        #region Private
        /// <summary>
        /// Repeats the startup print-mode check after the user saves printer settings and restores
        /// the default status text when the check passes, so the buttons follow the latest
        /// settings.
        /// </summary>
        private void OnPrinterSettingsSaved(object sender, EventArgs e)
        {
            if (_caliWizard.MeasureStep.CheckPrinterSettings(((object[])_caliWizard.PrinterSettingsPropertyObject.Base)[0]) == false)
            {
                SetMessage(lblStatus, string.Format(QuarorioCaliWizardResources.SentenceFormat,QuarorioCaliWizardResources.CalibrationPrintModeMismatch,
            QuarorioCaliWizardResources.SelectAnotherPrintMode));
                _hasPrintmodeCalibrationMismatch = true;
            }
            else
            {
                SetMessage(lblStatus, QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_lblStatus_Text);
                _hasPrintmodeCalibrationMismatch = false;
            }
            CheckMeasureStepHasPrint();
        }
        #endregion

        #region GUI Events

        private void btnStartPrinting_Click(object sender, EventArgs e)
        {
            StartPrinting(_chartPage);
        }

        /// <summary>
        /// A null page asks the controller to print, or cancel, all pages rather than only
        /// _chartPage.
        /// </summary>
        private void btnPrintAll_Click(object sender, EventArgs e)
        {
            StartPrinting(null);
        }

        /// <summary>
        /// Handles the end of a print job for this page or a related page. Success also starts the
        /// ink-drying counter, cancellation shows a neutral message, and any other outcome shows
        /// the controller's message in red.
        /// </summary>
        private void CaliWizard_OnPrinted(object sender, QUARORIO.Shared.Measurement.Events.CaliWizardPrintedEventArgs e)
        {
            QUARORIO.CPTypes.LanguageUtil.SetThreadLanguage();
            
            string messageStr = "";
            Color messageColor = Color.Black;

            if (HasChartPageRelationForCurrentPrinting(e.ChartPage))
            {
                if (e.Success)
                {
                    messageStr = QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_lblStatusSuccessful_Text;

                    // Start drying counter if ink drying time is set
                    StartDryingCounter();
                }
                else if (e.Cancelled)
                {
                    messageStr = QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_lblStatusCanceled_Text;
                }
                else
                {
                    messageStr = string.Format(QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_lblStatusNotSuccessfulyPrinted_Text,
                                               e.Message);
                    messageColor = Color.Red;
                }
                SetMessage(lblInfo, QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_lblInfoRePrinting_Text);
                SetProgressbarValue(progressBarPrinting, 0);

                // The flags must change before SetButtonText(""), so that it takes the reprint
                // branch rather than the cancel branch.
                _inPrinting = false;
                _printed = true;
                SetButtonText("");
                // This runs after SetButtonText because that call clears lblStatus when given an
                // empty message; in the other order the result text would be erased.
                SetMessageWithColor(lblStatus, messageStr, messageColor);


            }
        }

        /// <summary>
        /// Progress events for this page or a related page update the status, buttons and progress
        /// bar. The _inPrinting guard makes the started event fire and the bar reset only on the
        /// first event of a run.
        /// </summary>
        private void CaliWizard_OnPrinting(object sender, QUARORIO.Shared.Measurement.Events.CaliWizardPrintingEventArgs e)
        {
            if (HasChartPageRelationForCurrentPrinting(e.ChartPage))
            {
                if (_inPrinting == false)
                {
                    if (OnQuarorioCaliWizardPrintingStarted != null)
                    {
                        OnQuarorioCaliWizardPrintingStarted(this, new QUARORIO.Shared.Measurement.Events.QuarorioCaliWizardPrintingStartedEventArgs(_chartPage));
                    }
                    _inPrinting = true;
                    progressBarPrinting.Value = 0;
                }
                SetButtonText(e.Message);
                SetProgressbarValue(progressBarPrinting, e.Progress);
            }
        }

        /// <summary>
        /// Decides whether a controller event concerns this page. Without a relation, or with an
        /// empty related-page list, only the exact _chartPage matches; otherwise membership in the
        /// related list decides, so _chartPage itself matches only if it is in that list.
        /// </summary>
        private bool HasChartPageRelationForCurrentPrinting(IChartPage chartPage)
        {
            if (null == _chartPageRelation)
            {
                return _chartPage == chartPage;
            }
            if (_chartPageRelation.AllRelatedChartPagesForCalibration.Count == 0)
            {
                return _chartPage == chartPage;
            }
            if (_chartPageRelation.AllRelatedChartPagesForCalibration.Contains(chartPage))
            {
                return true;
            }
            return false;
        }

        private void QuarorioCaliWizardPrintingPage_Resize(object sender, EventArgs e)
        {
            SetPictureBoxSize();
        }


        #endregion

        #region Public
        /// <summary>
        /// Returns the page to its not-yet-printed state and reloads the preview. Pre-linearization
        /// steps get their own info text, ordinary steps the standard text, and white-linearization
        /// runs keep the current text; in every case the paper-check sentence is then appended.
        /// </summary>
        public void ResetStatus()
        {
            _inPrinting = false;
            _printed = false;

            //reset info
            if (_caliWizard.MeasureStep.IsPreLinStep)
            {
                lblInfo.Text = QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_Prelin_lblInfo_Text;
            }
            else if (_isWhiteLinearization == false)
            {
                lblInfo.Text = QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_lblInfo_Text;
            }

            lblInfo.Text = string.Format(QuarorioCaliWizardResources.SentenceFormat, lblInfo.Text, QuarorioCaliWizardResources.CheckCorrectPaperLoadedInPrinter);
            InitChartPage();
        }
        #endregion

        #region GUI modifaction methodes

        /// <summary>
        /// Sets button texts, images and status from the printing flags. While printing, both
        /// buttons become cancel buttons, and an empty printerMessage shows the printing text in
        /// black while a non-empty one is shown in red as an error. When not printing, the buttons
        /// read reprint after a finished job and start otherwise. The status is then set to the red
        /// error or cleared.
        /// </summary>
        private void SetButtonText(string printerMessage)
        {
            if (_inPrinting)
            {
                string labelStr = string.Empty;
                if (String.IsNullOrEmpty(printerMessage))
                {
                    if (_caliWizard.MeasureStep.IsPreLinStep)
                    {
                        labelStr = QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_Prelin_lblInfoPrinting_Text;
                    }
                    else
                    {
                        labelStr = QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_lblInfoPrinting_Text;
                    }
                    SetMessageWithColor(lblStatus, labelStr, Color.Black);
                    SetMessage(lblInfo, string.Format(QuarorioCaliWizardResources.SentenceFormat, labelStr, QuarorioCaliWizardResources.CanCancelPrinting));
                }
                else
                {
                    labelStr = string.Format(Properties.Resources.ProcessingPrinterErrorMsg, printerMessage);
                    SetMessageWithColor(lblStatus, labelStr, Color.Red);
                }
                SetButtonText(btnStartPrinting, QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_btnStartPrinting_Cancel_Text);
                SetButtonImage(btnStartPrinting, QuarorioCaliWizardResources.Cancel_Enabled);
                SetButtonText(btnPrintAll, QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_btnPrintAll_Cancel_Text);
                SetButtonImage(btnPrintAll, QuarorioCaliWizardResources.Cancel_Enabled);
                return;
            }
            if (_printed)
            {
                SetButtonText(btnStartPrinting, QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_btnStartPrinting_RePrint_Text);
                SetButtonImage(btnStartPrinting, QuarorioCaliWizardResources.Return_Enabled);
                SetButtonText(btnPrintAll, QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_btnPrintAll_RePrint_Text);
                SetButtonImage(btnPrintAll, QuarorioCaliWizardResources.Return_Enabled);
            }
            else
            {
                SetButtonText(btnStartPrinting, QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_btnStartPrinting_Text);
                SetButtonImage(btnStartPrinting, QuarorioCaliWizardResources.Forward_Enabled);
                SetButtonText(btnPrintAll, QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_btnPrintAll_Text);
                SetButtonImage(btnPrintAll, QuarorioCaliWizardResources.Forward_Enabled);
            }
            if (string.IsNullOrEmpty(printerMessage) == false)
            {
                printerMessage = string.Format(Properties.Resources.ProcessingPrinterErrorMsg, printerMessage);
                SetMessageWithColor(lblStatus, printerMessage, Color.Red);
                return;
            }
            SetMessageWithColor(lblStatus, string.Empty, Color.Red);
        }

        #endregion

        #region Printing

        /// <summary>
        /// One entry point for both buttons, acting as a toggle. While printing, it cancels the
        /// given page, with null meaning all; otherwise it prints only if the wizard form's reprint
        /// check returns true. The simulation checkbox is copied to the controller first, but only
        /// when the simulator is enabled.
        /// </summary>
        private void StartPrinting(IChartPage page)
        {
            if (_caliWizard.SimulatorEnabled)
            {
                _caliWizard.SimulatePrinting = _simulatePrintingCB.Checked;
            }
            Cursor previousCursorMode = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            if (_inPrinting)
            {
                _caliWizard.CancelPrint(page);
            }
            else if (_caliWizardForm.CheckMeasurementResultsOnReprint())
            {
                _caliWizard.Print(page);
            }
            Cursor.Current = previousCursorMode;
        }

        #endregion

        #region Calibration Chart

        /// <summary>
        /// Fits the preview to the page. It first sizes to the available height and scales the
        /// width to match, then, if that is too wide, sizes to the available width instead.
        /// Example: a page 600 high and 500 wide with an 800x600 image gives height 409 and width
        /// 800*409/600=545; since 545+38 exceeds 500, width becomes 462 and height 600*462/800=346,
        /// with integer division.
        /// </summary>
        private void SetPictureBoxSize()
        {
            if (picBoxCalibrationChart.InvokeRequired)
            {
                Invoke(new SetPictureBoxSizeCallback(SetPictureBoxSize));
                return;
            }

            if (picBoxCalibrationChart.Image != null)
            {
                int heightCtrl = this.Height - 34 - 45 - 112;
                int widthCtrl = (picBoxCalibrationChart.Image.Width * heightCtrl) / picBoxCalibrationChart.Image.Height;

                SetPictureBoxSize(picBoxCalibrationChart, new Size(widthCtrl, heightCtrl));

                if (picBoxCalibrationChart.Width + 19 + 19 > this.Width)
                {
                    widthCtrl = this.Width - 19 - 19;
                    heightCtrl = (picBoxCalibrationChart.Image.Height * widthCtrl) / picBoxCalibrationChart.Image.Width;

                    SetPictureBoxSize(picBoxCalibrationChart, new Size(widthCtrl, heightCtrl));
                }
            }
        }

        /// <summary>
        /// Creates a fresh BackgroundWorker for each call so the chart image is built off the UI
        /// thread; the worker unhooks its handlers and disposes itself on completion.
        /// </summary>
        private void SetChartPageImage()
        {
            System.ComponentModel.BackgroundWorker backgroundWorker = new System.ComponentModel.BackgroundWorker();
            backgroundWorker.DoWork += backgroundWorker_DoWork;
            backgroundWorker.RunWorkerCompleted += backgroundWorker_RunWorkerCompleted;
            backgroundWorker.WorkerReportsProgress = true;
            backgroundWorker.RunWorkerAsync();
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            System.ComponentModel.BackgroundWorker backgroundWorker = (System.ComponentModel.BackgroundWorker)sender;
            backgroundWorker.DoWork -= backgroundWorker_DoWork;
            backgroundWorker.RunWorkerCompleted -= backgroundWorker_RunWorkerCompleted;
            backgroundWorker.Dispose();
        }

        /// <summary>
        /// Runs on the worker thread, so the image and size are applied through the marshalling
        /// helpers. A TestChartException leaves the previous image in place, but the size is still
        /// recomputed.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                if(_caliWizard == null)
                { 
                    return; 
                }
                QUARORIO.Shared.Measurement.Template.TestChartMaker testChartMaker = new QUARORIO.Shared.Measurement.Template.TestChartMaker();
                Bitmap testChartImage =
                    _caliWizard.MakeTestChartImage(testChartMaker, _chartPage,
                                                   3, 3);
                SetImage(picBoxCalibrationChart, testChartImage);
            }
            catch (QUARORIO.Shared.Measurement.Template.TestChartException)
            {
            }
            SetPictureBoxSize();
        }

        #endregion

        #region Ink Drying

        /// <summary>
        /// Starts the dry counter if required
        /// </summary>
        private void StartDryingCounter()
        {
            // Chooses the drying time. The counter is always started, with zero when drying is
            // off, so whatever waits on it is released at once in that case.
            bool usePaperDry = _caliWizard.AdvancedSettings.UsePaperDry;

            // Only in simulator mode can the user skip the drying wait through a Yes/No prompt.
            if (_caliWizard.SimulatorEnabled)
            {
                // Ask to skip paper drying for debug purpose
                if (usePaperDry == true)
                {
                    if (MessageBox.Show(this, "Do you want to skip paper drying ?", "Paper Drying Skip [DEBUG MODE ONLY]",
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // Skip the drying
                        usePaperDry = false;
                    }
                }
            }

            if (usePaperDry)
            {
                _caliWizard.InkDryingCounter.StartCounter(_caliWizard.AdvancedSettings.InkDryingTime);
            }
            else
            {
                _caliWizard.InkDryingCounter.StartCounter(0);
            }
        }

        #endregion

        #region Invocation methodes
        /// <summary>
        /// This helper and the others below follow one pattern: if the call is on the wrong thread,
        /// they re-invoke themselves through Invoke with the same arguments and return. An
        /// InvalidOperationException, for example from a disposed control, is passed to
        /// ExceptionHandler instead of being thrown.
        /// </summary>
        private void SetButtonText(Button btn, string text)
        {
            try
            {
                if (btn.InvokeRequired)
                {
                    Invoke(new SetButtonMessageCallback(SetButtonText), new object[] { btn, text });
                    return;
                }

                btn.Text = text;
            }
            catch (System.InvalidOperationException ioe)
            {
                //if the control has been disposed of - skip the invoke and this will be caught above
                ExceptionHandler.HandleException(ioe);
            }
        }

        /// <summary>
        /// Sets the preview size on the UI thread; SetPictureBoxSize() reads the Width back right
        /// after this call to decide whether to refit by width.
        /// </summary>
        private void SetPictureBoxSize(PictureBox pictureBox, Size size)
        {
            try
            {
                if (pictureBox.InvokeRequired)
                {
                    Invoke(new SetPictureBoxWidthCallback(SetPictureBoxSize), new object[] { pictureBox, size });
                    return;
                }
                pictureBox.Size = size;
            }
            catch (System.InvalidOperationException ioe)
            {
                //if the control has been disposed of - skip the invoke and this will be caught above
                ExceptionHandler.HandleException(ioe);
            }
        }

        /// <summary>
        /// For white linearization, the chart is converted to gray luminance and its white pixels
        /// are made transparent. It is then drawn onto an empty ARGB bitmap, so the picture box's
        /// gray background shows through where the chart was white. Other runs display the image
        /// unchanged.
        /// </summary>
        private void SetImage(PictureBox pictureBox, Bitmap image)
        {
            try
            {
                if (pictureBox.InvokeRequired)
                {
                    Invoke(new SetImageCallback(SetImage), new object[] { pictureBox, image });
                    return;
                }

                if (_isWhiteLinearization)
                {
                    pictureBox.BackColor = Color.Gray;
                    Bitmap resultimage = new Bitmap(image.Width, image.Height,
                                                    System.Drawing.Imaging.PixelFormat.Format32bppArgb);

                    Graphics rg = Graphics.FromImage(resultimage);
                    rg.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;

                    Bitmap lumimage = MakeLuminanceRGBImage(image);
                    lumimage.MakeTransparent(Color.White);
                    rg.DrawImage(lumimage, 0, 0);

                    pictureBox.Image = resultimage;
                    rg.Dispose();
                }
                else
                {
                    pictureBox.Image = image;
                }
            }
            catch (System.InvalidOperationException ioe)
            {
                //if the control has been disposed of - skip the invoke and this will be caught above
                ExceptionHandler.HandleException(ioe);
            }
        }

        /// <summary>
        /// Converts an image to gray. Each output channel becomes 0.30R+0.59G+0.11B and alpha is
        /// kept, so pure red (255,0,0) becomes about (76,76,76). If any step throws, the source
        /// bitmap is returned unchanged.
        /// </summary>
        private static Bitmap MakeLuminanceRGBImage(Bitmap src)
        {
            try
            {
                //create a blank bitmap the same size as original
                Bitmap newBmp = new Bitmap(src.Width, src.Height);

                //get a graphics object from the new image
                Graphics g = Graphics.FromImage(newBmp);

                // create the grayscale ColorMatrix
                System.Drawing.Imaging.ColorMatrix colorMatrix = new System.Drawing.Imaging.ColorMatrix(
                   new float[][]
                   {
                       new float[] {0.30f, 0.30f, 0.30f, 0, 0},
                       new float[] {0.59f, 0.59f, 0.59f, 0, 0},
                       new float[] {.11f, .11f, .11f, 0, 0},
                       new float[] {0, 0, 0, 1, 0},
                       new float[] {0, 0, 0, 0, 1}
                   });

                //create some image attributes
                System.Drawing.Imaging.ImageAttributes attributes = new System.Drawing.Imaging.ImageAttributes();

                //set the color matrix attribute
                attributes.SetColorMatrix(colorMatrix);

                //draw the original image on the new image using the grayscale color matrix
                g.DrawImage(src, new Rectangle(0, 0, src.Width, src.Height),
                            0, 0, src.Width, src.Height, GraphicsUnit.Pixel, attributes);

                //dispose the Graphics object
                g.Dispose();
                return newBmp;
            }
            catch
            {
                return src;
            }
        }

        /// <summary>
        /// The progress value comes from the controller's printing events and is applied on the UI
        /// thread.
        /// </summary>
        private void SetProgressbarValue(QUARORIO.Controls.QuarorioProgressBarControl control, int value)
        {
            try
            {
                if (control.InvokeRequired)
                {
                    Invoke(new SetProgressbarValueCallback(SetProgressbarValue), new object[] { control, value });
                    return;
                }

                control.Value = value;
            }
            catch (System.InvalidOperationException ioe)
            {
                //if the control has been disposed of - skip the invoke and this will be caught above
                ExceptionHandler.HandleException(ioe);
            }
        }

        private void SetButtonImage(Button btn, Image image)
        {
            try
            {
                if (btn.InvokeRequired)
                {
                    Invoke(new SetButtonImageCallback(SetButtonImage), new object[] { btn, image });
                    return;
                }

                btn.Image = image;
            }
            catch (System.InvalidOperationException ioe)
            {
                //if the control has been disposed of - skip the invoke and this will be caught above
                ExceptionHandler.HandleException(ioe);
            }
        }

        /// <summary>
        /// A method to set the text in a given Label control
        /// </summary>
        /// <param name="ctrl">A reference to a Label control to populate</param>
        /// <param name="message">The string to display in the control</param>
        private void SetMessage(Label ctrl, string message)
        {
            try
            {
                if (ctrl.InvokeRequired)
                {
                    Invoke(new SetMessageCallback(SetMessage), new object[] { ctrl, message });
                    return;
                }
                ctrl.Text = message;
            }
            catch (System.InvalidOperationException ioe)
            {
                //if the control has been disposed of - skip the invoke and this will be caught above
                ExceptionHandler.HandleException(ioe);
            }
        }

        /// <summary>
        /// A method to set the text and the forecolor of a given Label control
        /// </summary>
        private void SetMessageWithColor(Label ctrl, string message, Color color)
        {
            try
            {
                if (ctrl.InvokeRequired)
                {
                    Invoke(new SetMessageWithColorCallback(SetMessageWithColor), new object[] { ctrl, message, color });
                    return;
                }

                ctrl.Text = message;
                ctrl.ForeColor = color;
            }
            catch (System.InvalidOperationException ioe)
            {
                //if the control has been disposed of - skip the invoke and this will be caught above
                ExceptionHandler.HandleException(ioe);
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// F1 opens the context help for this page and returns true, so the key is consumed; all
        /// other keys go through normal processing.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                global::BasicTools.Help.QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// On disposal, the form reference is cleared and the designer components are disposed
        /// before the base class runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CleanUp();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioCaliWizardPrintingPage));
            this.lblStatus = new System.Windows.Forms.Label();
            this.btnStartPrinting = new System.Windows.Forms.Button();
            this.picInfo = new System.Windows.Forms.PictureBox();
            this.lblInfo = new System.Windows.Forms.Label();
            this.progressBarPrinting = new QUARORIO.Controls.QuarorioProgressBarControl();
            this.picBoxCalibrationChart = new System.Windows.Forms.PictureBox();
            this._simulatePrintingCB = new System.Windows.Forms.CheckBox();
            this.btnPrintAll = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.picInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxCalibrationChart)).BeginInit();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.AutoEllipsis = true;
            this.lblStatus.Name = "lblStatus";
            // 
            // btnStartPrinting
            // 
            resources.ApplyResources(this.btnStartPrinting, "btnStartPrinting");
            this.btnStartPrinting.ForeColor = System.Drawing.Color.Black;
            this.btnStartPrinting.Image = QUARORIO.Dialogs.CaliWizard.QuarorioCaliWizardResources.Forward_Enabled;
            this.btnStartPrinting.Name = "btnStartPrinting";
            this.btnStartPrinting.Text = QUARORIO.Dialogs.CaliWizard.QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_btnStartPrinting_Text;
            this.btnStartPrinting.UseVisualStyleBackColor = true;
            this.btnStartPrinting.Click += new System.EventHandler(this.btnStartPrinting_Click);
            // 
            // picInfo
            // 
            this.picInfo.Image = QUARORIO.Dialogs.CaliWizard.QuarorioCaliWizardResources.Information_Enabled;
            resources.ApplyResources(this.picInfo, "picInfo");
            this.picInfo.Name = "picInfo";
            this.picInfo.TabStop = false;
            // 
            // lblInfo
            // 
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.ForeColor = System.Drawing.Color.Black;
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.UseCompatibleTextRendering = true;
            // 
            // progressBarPrinting
            // 
            resources.ApplyResources(this.progressBarPrinting, "progressBarPrinting");
            this.progressBarPrinting.BackColor = System.Drawing.Color.White;
            this.progressBarPrinting.BlocksColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(163)))), ((int)(((byte)(23)))));
            this.progressBarPrinting.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.progressBarPrinting.Name = "progressBarPrinting";
            this.progressBarPrinting.TabStop = false;
            // 
            // picBoxCalibrationChart
            // 
            resources.ApplyResources(this.picBoxCalibrationChart, "picBoxCalibrationChart");
            this.picBoxCalibrationChart.BackColor = System.Drawing.Color.Gainsboro;
            this.picBoxCalibrationChart.Name = "picBoxCalibrationChart";
            this.picBoxCalibrationChart.TabStop = false;
            // 
            // _simulatePrintingCB
            // 
            resources.ApplyResources(this._simulatePrintingCB, "_simulatePrintingCB");
            this._simulatePrintingCB.Name = "_simulatePrintingCB";
            this._simulatePrintingCB.UseVisualStyleBackColor = true;
            // 
            // btnPrintAll
            // 
            resources.ApplyResources(this.btnPrintAll, "btnPrintAll");
            this.btnPrintAll.ForeColor = System.Drawing.Color.Black;
            this.btnPrintAll.Image = QUARORIO.Dialogs.CaliWizard.QuarorioCaliWizardResources.Forward_Enabled;
            this.btnPrintAll.Name = "btnPrintAll";
            this.btnPrintAll.Text = QUARORIO.Dialogs.CaliWizard.QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_btnPrintAll_Text;
            this.btnPrintAll.UseVisualStyleBackColor = true;
            this.btnPrintAll.Click += new System.EventHandler(this.btnPrintAll_Click);
            // 
            // QuarorioCaliWizardPrintingPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.btnPrintAll);
            this.Controls.Add(this._simulatePrintingCB);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.btnStartPrinting);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.picBoxCalibrationChart);
            this.Controls.Add(this.progressBarPrinting);
            this.Controls.Add(this.picInfo);
            this.Name = "QuarorioCaliWizardPrintingPage";
            this.Resize += new System.EventHandler(this.QuarorioCaliWizardPrintingPage_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.picInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxCalibrationChart)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
    }
}
