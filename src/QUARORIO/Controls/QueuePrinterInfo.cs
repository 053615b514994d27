/*
 * Shows one printer's queue strip: its name, job count, total job area, error and warning counts,
 * Hold and Print toggles, a network-quality link and a pulsing warning icon. Init must be called
 * first; it stores the system and printer ID that later methods read, subscribes to the printer's
 * network-quality event and fills the labels with zero values. Callers then push job statistics
 * through StripJobListChanged and status changes through PrinterChanged, which rereads the
 * printer's status from the GUI database in RefreshControls. Methods that touch controls check
 * InvokeRequired and re-post themselves to the UI thread with BeginInvoke, so from other threads
 * they return before the work is done. CleanUp and Dispose undo the scheduler registration and the
 * event subscription.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using BasicTools.Logging;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.BasicTypes.States;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.InfoDetails;
using QUARORIO.CP.Printer;
using QUARORIO.CPTools.Controls.Properties;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using LocalizedResources = QUARORIO.Localized.Resources.Properties.Resources;
using CPTypesResources = QUARORIO.CPTypes.Properties.Resources;
using Math = System.Math;

namespace QUARORIO.Controls
{
    public class QueuePrinterInfo : UserControl, IQueuePrinterInfo
    {
        /// <summary>
        /// Delegate types used to post ShowNetworkQualityLabel and HideNetworkQualityLabel to the
        /// UI thread through BeginInvoke.
        /// </summary>
        private delegate void ShowNetworkQualityLabelDelegete(bool isTimeOut);
        private delegate void HideNetworkQualityLabelDelegete();

        #region Variables

        #region Consts

        /// <summary>
        /// Standard fixed-point format string; the number of digits after the point comes from the
        /// current culture.
        /// </summary>
        private const string F_STR = "F";

        #endregion

        ICPSystem                   _cpSystem;
        /// <summary>
        /// Empty until Init stores the printer this strip shows; every pool lookup, status write
        /// and scheduler call uses it.
        /// </summary>
        Guid                        _printerID = Guid.Empty;
        /// <summary>
        /// Separate from the designer tooltip; RefreshControls uses it to show the full printer
        /// name, which the name label may cut short with an ellipsis.
        /// </summary>
        readonly ToolTip            _toolTip;
        /// <summary>
        /// Network state the link label currently reflects. It can lag the printer's real state:
        /// after a ping problem it keeps the error value until the user clicks the link, so the
        /// click handler knows which details to show.
        /// </summary>
        NetworkQuality              _lastNetworkQualityState;
        /// <summary>
        /// True while the network link may be hidden automatically. A ping timeout or delay sets it
        /// false, and only a click on the link sets it true again.
        /// </summary>
        bool                        _canRemoveNetworkQualityLink = true;

        #region QueuePrinterInfo warning icon pulse

        /// <summary>
        /// Cached clone of the error icon that each pulse frame is drawn from; created on the first
        /// timer tick and released in DisposeInternal.
        /// </summary>
        private Bitmap              _shakeIcon;
        /// <summary>
        /// Set once the warning box is registered with the auto-action scheduler, so repeated
        /// job-list and printer changes don't register it a second time.
        /// </summary>
        private bool                _uiNotificationTaskCreated;
        /// <summary>
        /// Phase counter for the pulse animation, advanced by 0.1 on each timer tick.
        /// </summary>
        float                       _arg                    = 0;


        #endregion

        #region Controls

        private System.ComponentModel.IContainer components;
        private Label _name;
        private Label _labelJobCount;
        private Label _labelSquareMeter;
        private RadioButton _buttonPrint;
        private RadioButton _buttonHold;
        private PictureBox _pictureBoxError;
        private PictureBox _pictureBoxWarning;
        private Label _labelErrorCount;
        private Label _labelWarningCount;
        private ToolTip mToolTip;
        private TableLayoutPanel _SubTitleLayoutPanel;
        private PictureBox _warningPictureBox;
        private Timer _inkShakePulseTimer;
        private LinkLabel _lblNetworkQuality;

        #endregion

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the printer name.
        /// </summary>
        /// <value>The printer name.</value>
        public string PrinterName
        {
            // Returns the label text, which is the designer placeholder until RefreshControls
            // first writes the stored name.
            get { return _name.Text; }
        }

        #endregion

        #region Constructors

        public QueuePrinterInfo()
        {
            // The controls must exist before InitPalette recolors them; the palette then overrides
            // the designer colors.
            InitializeComponent();
            InitPalette();

            _toolTip = new ToolTip();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Used for painting strip controls with product palette colors
        /// </summary>
        private void InitPalette()
        {
            // With flat buttons the name text color also comes from the palette; otherwise the
            // designer's white stays.
            if (ProductPalette.Current.UseFlatButtons)
            {
                _name.ForeColor = ProductPalette.Current.GetColor(ProductColors.QueuePrinterInfo);
            }

            // The sub-text color also fills the name and the warning box; RefreshControls
            // reapplies it to those two so a status highlight doesn't persist.
            _name.BackColor = ProductPalette.Current.GetColor(ProductColors.QueuePrinterInfoSubText);
            _labelJobCount.BackColor = ProductPalette.Current.GetColor(ProductColors.QueuePrinterInfoSubText);
            _labelSquareMeter.BackColor = ProductPalette.Current.GetColor(ProductColors.QueuePrinterInfoSubText);
            _warningPictureBox.BackColor = ProductPalette.Current.GetColor(ProductColors.QueuePrinterInfoSubText);

            BackColor = ProductPalette.Current.GetColor(ProductColors.QueuePrinterInfoMain);
        }

        /// <summary>
        /// Binds the strip to a printer and brings it to a consistent starting state; it returns
        /// success on every path and expects the printer to be present in the pool.
        /// </summary>
        public IQuarorioResult Init(ICPSystem cpSystem, Guid printerID)
        {

            _cpSystem = cpSystem;
            _printerID = printerID;

            //Subcribing the PrinterBase for network quality change event 
            PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(_printerID);
            // DisposeInternal removes this handler with a new but equal delegate, which works
            // because .NET delegate removal matches by target and method.
            printer.NetworkQualityChanged += new EventHandler<EventArgs>(OnNetworkQualityChanged);

            // Calls the handler once directly so a network problem that already exists is shown
            // without waiting for the next change event.
            OnNetworkQualityChanged(printer, new EventArgs());

            //zero square unit setting
            string squareUnitCap = LocalizedResources.Squaremeter;
            // An imperial default unit switches the caption to square feet; any other unit keeps
            // square meters.
            if (_cpSystem.SystemDefaults.DefaultUnit == LengthUnit.InLP)
            {
                squareUnitCap = LocalizedResources.Squarefeet;
            }

            _labelSquareMeter.Text = string.Format(LocalizedResources.LabelPageCtrl_TreeNode_TitleValuePair, 0.ToString(F_STR), squareUnitCap);
            InitToolTips();

            // Feeds an all-zero job summary through the normal update path, which also writes a
            // job count of 0 to the printer pool and clears the error and warning counts. Because
            // the unit is the default unit, the caption written there matches the one set just
            // above.
            QueuejobInfo info = new QueuejobInfo(0, 0, 0, 0, _cpSystem.SystemDefaults.DefaultUnit);
            QueueJobInfoEventArg arg = new QueueJobInfoEventArg(info);
            StripJobListChanged(this, arg);

            // Loads the name, colors and button states from the stored printer status.
            UpdateUI();
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Replaces the designer's fixed tooltip texts with localized ones. The warning box tooltip
        /// depends on the printer kind, matching the two cases in which CreateUINoticationTasks
        /// registers the box; a printer that matches neither keeps the designer's empty tooltip.
        /// </summary>
        private void InitToolTips()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new System.Windows.Forms.MethodInvoker(() => {InitToolTips();}));
                return;
            }
            mToolTip.SetToolTip(_buttonPrint, LocalizedResources.Main_PrinterToolBar_Continue);
            mToolTip.SetToolTip(_buttonHold, LocalizedResources.Main_PrinterToolBar_Hold);

            PrinterBase printerBase =
                _cpSystem.SystemPools.PrinterPool.GetPrinter(_printerID);

            // The null check comes first so a printer missing from the pool skips both branches;
            // the type test below is false for null as well.
            if (printerBase != null &&
                printerBase.Model.InkColorDomain.IsWhiteInInkColorDomain())
            {
                mToolTip.SetToolTip(_warningPictureBox, LocalizedResources.QueuePrinterInfo_InkShakeWarningPictureBoxToolTip);
            }
            else if (printerBase is IESCPx0000CalibrationData)
            {
                mToolTip.SetToolTip(_warningPictureBox, LocalizedResources.QueuePrinterInfo_SCPx0000CalibrationDataWarningPictureBoxToolTip);
            }
        }

        /// <summary>
        /// Retries the scheduler registration, which is skipped while the scheduler is disabled,
        /// and reloads the displayed status.
        /// </summary>
        public void PrinterChanged()
        {
            CreateUINoticationTasks();
            UpdateUI();
        }

        public void StripJobListChanged(object sender, QueueJobInfoEventArg jobInfoArgs)
        {
            // Registration is attempted even when the argument is null, before the early return.
            CreateUINoticationTasks();
            if (jobInfoArgs == null || jobInfoArgs.JobInfo == null)
            {
                return;
            }
            
            QueuejobInfo info = jobInfoArgs.JobInfo;
            // Stores the total job count in the printer pool before the labels are updated.
            _cpSystem.SystemPools.PrinterPool.SetPrinterJobCount(_printerID, info.JobsNumberAll);

            // The incoming area is treated as square millimeters. For mm it divides by 1,000,000,
            // so 2,500,000 mm² gives 2.5 m². For InLP it converts to square inches and divides by
            // 144; if the conversion yields 288 in², the label shows 2 ft². Any other unit is
            // shown unchanged with the square meter caption.
            double squareMeter = info.JobsCoverageSquareValue;
            string squareUnitCap = LocalizedResources.Squaremeter;
            if (info.JobsCoverageSquareUnit == LengthUnit.mm)
            {
                squareMeter = info.JobsCoverageSquareValue / 1000000;
            }
            else if (info.JobsCoverageSquareUnit == LengthUnit.InLP)
            {
                //Converting square millimeter to square inch
                squareMeter = _cpSystem.SystemPools.Units.ConvertArea(LengthUnit.mm, LengthUnit.InLP, squareMeter);

                //converting square inch to square feet 1square foot = 144 square inches
                squareMeter /= 144;

                squareUnitCap = LocalizedResources.Squarefeet;
            }

            // F formatting rounds to the culture's default number of fraction digits, so a very
            // small area can appear as zero.
            _labelSquareMeter.Text = string.Format(LocalizedResources.LabelPageCtrl_TreeNode_TitleValuePair, squareMeter.ToString(F_STR), squareUnitCap);
            _labelJobCount.Text = string.Format(LocalizedResources.LabelPageCtrl_TreeNode_TitleValuePair, info.JobsNumberAll.ToString(), LocalizedResources.Jobs);
            SetErrorCount(info.JobsNumberError);
            SetWarningCount(info.JobsNumberWarning);
        }

        /// <summary>
        /// Removes the scheduler registration; Dispose calls this as well.
        /// </summary>
        public void CleanUp()
        {
            DestroyUINoticationTasks();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Releases what Init and the pulse timer acquired. Unsubscribing needs _cpSystem, so a
        /// control that was never initialized skips that step; the timer is stopped at the same
        /// time the icon it draws from is freed.
        /// </summary>
        private void DisposeInternal()
        {
            if (_cpSystem != null)
            {
                PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(_printerID);
                if (printer != null)
                {
                    printer.NetworkQualityChanged -= new EventHandler<EventArgs>(OnNetworkQualityChanged);
                }
            }

            if (_shakeIcon != null)
            {
                _inkShakePulseTimer.Stop();

                _shakeIcon.Dispose();
                _shakeIcon = null;
            }
        }

        /// <summary>
        /// Registers the printer and the warning box with the auto-action scheduler at most once.
        /// Nothing happens while the scheduler is disabled or when the printer is neither white-ink
        /// capable nor of the calibration-data kind; in those cases the flag stays false and a
        /// later call tries again.
        /// </summary>
        private void CreateUINoticationTasks()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new System.Windows.Forms.MethodInvoker(() => {CreateUINoticationTasks();}));
                return;
            }

            if (!_uiNotificationTaskCreated && _cpSystem.AutoActionScheduler.Enabled)
            {
                PrinterBase printerBase =
                    _cpSystem.SystemPools.PrinterPool.GetPrinter(_printerID);

                if (printerBase != null &&
                    printerBase.Model.InkColorDomain.IsWhiteInInkColorDomain())
                {
                    _cpSystem.AutoActionScheduler.AddClient(printerBase, _warningPictureBox);
                    _uiNotificationTaskCreated = true;
                }
                else if (printerBase is IESCPx0000CalibrationData)
                {
                    _cpSystem.AutoActionScheduler.AddClient(printerBase, _warningPictureBox);
                    _uiNotificationTaskCreated = true;
                }
            }
        }

        /// <summary>
        /// Reverses the registration. A printer no longer in the pool is removed by its ID instead,
        /// so the scheduler entry can still be dropped after the printer is gone. Does nothing if
        /// nothing was registered or if the scheduler is disabled.
        /// </summary>
        private void DestroyUINoticationTasks()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new System.Windows.Forms.MethodInvoker(() => {DestroyUINoticationTasks();}));
                return;
            }

            if (_uiNotificationTaskCreated && _cpSystem.AutoActionScheduler.Enabled)
            {
                PrinterBase printerBase =
                    _cpSystem.SystemPools.PrinterPool.GetPrinter(_printerID);

                if (printerBase != null &&
                     printerBase.Model.InkColorDomain.IsWhiteInInkColorDomain())
                {
                    _cpSystem.AutoActionScheduler.RemoveClient(printerBase, _warningPictureBox);
                }
                else if (printerBase != null &&
                         printerBase is IESCPx0000CalibrationData)
                {
                    _cpSystem.AutoActionScheduler.RemoveClient(printerBase, _warningPictureBox);
                }
                else if (printerBase == null)
                {
                    _cpSystem.AutoActionScheduler.RemoveClient(_printerID, _warningPictureBox);
                }
            }
        }

        /// <summary>
        /// A zero or negative count clears both the text and the icon; a positive count shows the
        /// number next to the error resource image. The picture is swapped only when the reference
        /// differs, so repeated positive counts keep the current image.
        /// </summary>
        private void SetErrorCount(int count)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new System.Windows.Forms.MethodInvoker(() => {SetErrorCount(count);}));
                return;
            }
            Image image = null;

            if (count > 0)
            {
                _labelErrorCount.Text = count.ToString();
                image = Resources.Dialog_Status_error_16x16;
            }
            else
            {
                _labelErrorCount.Text = String.Empty;
            }

            if (_pictureBoxError.Image != image)
            {
                if (_pictureBoxError.Image != null)
                {
                    _pictureBoxError.Image.Dispose();
                }

                _pictureBoxError.Image = image;
            }
        }

        /// <summary>
        /// Same rules as SetErrorCount, applied to the warning label and icon.
        /// </summary>
        private void SetWarningCount(int count)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new System.Windows.Forms.MethodInvoker(() => {SetWarningCount(count);}));
                return;
            }
            Image image = null;

            if (count > 0)
            {
                _labelWarningCount.Text = count.ToString();
                image = Resources.Dialog_Status_warning_16x16;
            }
            else
            {
                _labelWarningCount.Text = String.Empty;
            }

            if (_pictureBoxWarning.Image != image)
            {
                if (_pictureBoxWarning.Image != null)
                {
                    _pictureBoxWarning.Image.Dispose();
                }

                _pictureBoxWarning.Image = image;
            }
        }

        /// <summary>
        /// Runs RefreshControls directly on the UI thread, or posts it there asynchronously from
        /// other threads.
        /// </summary>
        private void UpdateUI()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(RefreshControls), new object[] { this, new EventArgs() });
            }
            else
            {
                RefreshControls(this, new EventArgs());
            }
        }

        /// <summary>
        /// Method that shows network quality label to indicate the type of issue
        /// between the server and the client
        /// </summary>
        /// <param name="isTimeOut">True for ping timeouts, false for ping delays.</param>
        private void ShowNetworkQualityLabel(bool isTimeOut)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new ShowNetworkQualityLabelDelegete(ShowNetworkQualityLabel),
                            new object[] { isTimeOut });

            }
            else
            {
                // A timeout is shown in red and a delay in brown, each with its own text.
                if (isTimeOut)
                {
                    _lblNetworkQuality.LinkColor = Color.Red;
                    _lblNetworkQuality.ActiveLinkColor = Color.Red;
                    _lblNetworkQuality.VisitedLinkColor = Color.Red;
                    _lblNetworkQuality.Text = Resources.NetworkQuality_PingTimeout;
                }
                else
                {
                    _lblNetworkQuality.LinkColor = Color.Brown;
                    _lblNetworkQuality.ActiveLinkColor = Color.Brown;
                    _lblNetworkQuality.VisitedLinkColor = Color.Brown;
                    _lblNetworkQuality.Text = Resources.NetworkQuality_PingDelay;
                }
                

                // The link occupies the same lower-left spot as the error icon and counts, so
                // those are hidden while it shows.
                _pictureBoxError.Visible = false;
                _pictureBoxWarning.Visible = false;
                _labelErrorCount.Visible = false;
                _labelWarningCount.Visible = false;
                _lblNetworkQuality.Visible = true;
            } 
        }

        /// <summary>
        /// Method that hides network quality label form the printer strip
        /// </summary>
        private void HideNetworkQualityLabel()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new HideNetworkQualityLabelDelegete(HideNetworkQualityLabel));

            }
            else
            {
                // Hides the link only once the tracked state is back at NoError; while it still
                // holds a ping problem, the link stays visible and the counts stay hidden.
                if (_lastNetworkQualityState == NetworkQuality.NoError)
                {
                    _pictureBoxError.Visible = true;
                    _pictureBoxWarning.Visible = true;
                    _labelErrorCount.Visible = true;
                    _labelWarningCount.Visible = true;
                    _lblNetworkQuality.Visible = false;
                }
            } 

        }

        /// <summary>
        /// Method that monitors the printer state and indicate it
        /// </summary>
        private void OnNetworkQualityChanged(object sender, EventArgs e)
        {
            PrinterBase printer = sender as PrinterBase;

            if (printer != null)
            {
                // Reacts only to a change from the tracked state, so repeated events carrying the
                // same state do nothing.
                if(_lastNetworkQualityState != printer.NetworkQualityState)
                {
                    // The tracked state follows the printer except on a return to NoError while
                    // the link is pinned. Example: PingTimeout arrives, so the tracked state
                    // becomes PingTimeout and the link is pinned and shown in red; NoError then
                    // arrives, the tracked state stays PingTimeout and nothing is hidden until the
                    // user clicks.
                    if (printer.NetworkQualityState != NetworkQuality.NoError || _canRemoveNetworkQualityLink == true)
                    {
                        _lastNetworkQualityState = printer.NetworkQualityState;
                    }

                    // Timeout and delay pin the link so it outlives the problem; NoError and any
                    // other value hide it only when it is unpinned.
                    switch (printer.NetworkQualityState)
                    {
                        case NetworkQuality.PingTimeout:
                            _canRemoveNetworkQualityLink = false;
                            ShowNetworkQualityLabel(true);
                            break;
                        case NetworkQuality.PingDelay:
                            _canRemoveNetworkQualityLink = false;
                            ShowNetworkQualityLabel(false);
                            break;
                        case NetworkQuality.NoError:
                        default:
                            if (_canRemoveNetworkQualityLink == true)
                            {
                                HideNetworkQualityLabel();
                            }
                            break;
                    }
                }
            }
            else
            {
                // Events whose sender is not a PrinterBase are logged and otherwise ignored.
                Logging.LogMessage(string.Format("{0}: {1}: {2}", this.GetType(),
                                   "prn_ConnectionStateChanged", "Event sender not correct."));
            }
        }

        /// <summary>
        /// Event that shows network quality information to the user
        /// when te network quality label is clicked.
        /// </summary>
        private void _lblNetworkQuality_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Clicking unpins the link. Details for the tracked problem kind are shown modally.
            // After the dialog closes, a printer back at NoError clears the tracked state so the
            // link hides. A printer still in trouble keeps the link visible until a later NoError
            // event.
            _canRemoveNetworkQualityLink = true;
            PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(_printerID);

            if (_lastNetworkQualityState == NetworkQuality.PingTimeout)
            {
                InfoDetailsForm infoDetailsForm = new InfoDetailsForm(GetLogForInfoDetailsAboutNetworkQuality(printer.NetworkQualityLog, true));
                infoDetailsForm.ShowDialog();
            }
            else if (_lastNetworkQualityState == NetworkQuality.PingDelay)
            {
                InfoDetailsForm infoDetailsForm = new InfoDetailsForm(GetLogForInfoDetailsAboutNetworkQuality(printer.NetworkQualityLog, false));
                infoDetailsForm.ShowDialog();
            }
            if (printer.NetworkQualityState == NetworkQuality.NoError)
            {
                _lastNetworkQualityState = printer.NetworkQualityState;
            }
            HideNetworkQualityLabel();
        }

        /// <summary>
        /// Method that compose the log data for information details from PrinterNetworkQualityLog object
        /// </summary>
        public List<string> GetLogForInfoDetailsAboutNetworkQuality(PrinterNetworkQualityLog networkQualityLog, bool isTimeout)
        {
            // Builds the lines for the details dialog from either the timeout fields or the delay
            // fields of the log. DateTime.MinValue marks a time that was never set, and that line
            // is skipped. Times from an earlier day are shown with full date and time; today's
            // show the short time only.
            List<string> result = new List<string>();

            if (isTimeout)
            {
                if (networkQualityLog.PingTimeoutStart != DateTime.MinValue)
                {
                    if (networkQualityLog.PingTimeoutStart.Date < DateTime.Now.Date)
                    {
                        result.Add(string.Format("{0} - {1}", CPTypesResources.NetworkQuality_PingTimeout,
                                                     networkQualityLog.PingTimeoutStart.ToString()));
                    }
                    else
                    {
                        result.Add(string.Format("{0} - {1}", CPTypesResources.NetworkQuality_PingTimeout,
                                                 networkQualityLog.PingTimeoutStart.ToShortTimeString()));
                    }
                }
                if (networkQualityLog.PingTimeoutEnd != DateTime.MinValue)
                {
                    if (networkQualityLog.PingTimeoutEnd.Date < DateTime.Now.Date)
                    {
                        result.Add(string.Format("{0} - {1}", CPTypesResources.NetworkQuality_PingTimeoutEnd,
                                                     networkQualityLog.PingTimeoutEnd.ToString()));
                    }
                    else
                    {
                        result.Add(string.Format("{0} - {1}", CPTypesResources.NetworkQuality_PingTimeoutEnd,
                                                 networkQualityLog.PingTimeoutEnd.ToShortTimeString()));
                    }
                }

                // When the log flags older timeouts, a message formatted with the product caption
                // is added.
                if (networkQualityLog.HasOldPingTimeouts)
                {
                    result.Add(String.Format(CPTypesResources.NetworkQuality_PingTimeoutMoreThenOneMsg, _cpSystem.ProductInfo.ProductCaption));
                }
            }
            else
            {
                if (networkQualityLog.PingDelayStart != DateTime.MinValue)
                {
                    if (networkQualityLog.PingDelayStart.Date < DateTime.Now.Date)
                    {
                        result.Add(string.Format("{0} - {1}", CPTypesResources.NetworkQuality_PingDelay,
                                                     networkQualityLog.PingDelayStart.ToString()));
                    }
                    else
                    {
                        result.Add(string.Format("{0} - {1}", CPTypesResources.NetworkQuality_PingDelay,
                                                 networkQualityLog.PingDelayStart.ToShortTimeString()));
                    }
                }
                if (networkQualityLog.PingDelayEnd != DateTime.MinValue)
                {
                    if (networkQualityLog.PingDelayEnd.Date < DateTime.Now.Date)
                    {
                        result.Add(string.Format("{0} - {1}", CPTypesResources.NetworkQuality_PingDelayEnd,
                                                     networkQualityLog.PingDelayEnd.ToString()));
                    }
                    else
                    {
                        result.Add(string.Format("{0} - {1}", CPTypesResources.NetworkQuality_PingDelayEnd,
                                                 networkQualityLog.PingDelayEnd.ToShortTimeString()));
                    }
                }

                // When the log flags older delays, a message formatted with the product caption is
                // added.
                if (networkQualityLog.HasOldPingDelays)
                {
                    result.Add(String.Format(CPTypesResources.NetworkQuality_PingDelayMoreThenOneMsg, _cpSystem.ProductInfo.ProductCaption));
                }
            }

            // The closing general description is added only when some other line exists, so an
            // empty log gives an empty list.
            if (result.Count > 0)
            {
                result.Add(CPTypesResources.NetworkQuality_PingGeneralDescriptionMsg);
            }
            return result;
        }

        /// <summary>
        /// Applies the stored printer status. A missing status leaves the strip unchanged. Both
        /// buttons are enabled and the name and warning colors are reset to the palette first, so
        /// nothing from an earlier status lingers; the switch then overrides them, and statuses it
        /// does not list keep these defaults. Layout is suspended while several properties change.
        /// </summary>
        private void RefreshControls(object sender, EventArgs e)
        {
            PrinterProperties pprt = _cpSystem.SystemDB.DBGUI.GetPrinterStatus(_printerID);

            if (pprt == null) return;

            SuspendLayout();

            _name.Text = pprt.name;

            _name.BackColor = ProductPalette.Current.GetColor(ProductColors.QueuePrinterInfoSubText);
            _warningPictureBox.BackColor = ProductPalette.Current.GetColor(ProductColors.QueuePrinterInfoSubText);

            _toolTip.SetToolTip(_name, pprt.name);

            _buttonHold.Enabled = true;
            _buttonPrint.Enabled = true;

            // Queued is the status the Hold click writes and Busy is the one the Print click
            // writes; in each of these only the button that leaves that status stays enabled.
            switch (pprt.status)
            {
                case QueueStatus.PrintingAborted:
                case QueueStatus.PrintingError:
                    _name.BackColor = Color.FromArgb(255, 178, 44, 44);
                    _warningPictureBox.BackColor = Color.FromArgb(255, 178, 44, 44);
                    _buttonHold.Enabled = false;
                    _buttonPrint.Enabled = false;
                    break;

                case QueueStatus.PrintingPended:
                    _buttonHold.Enabled = false;
                    _buttonPrint.Enabled = false;
                    break;

                case QueueStatus.PrintingQueued:
                    _name.BackColor = Color.FromArgb(255, 225, 200, 100);
                    _warningPictureBox.BackColor = Color.FromArgb(255, 225, 200, 100);
                    _buttonHold.Enabled = false;
                    _buttonPrint.Enabled = true;
                    break;

                case QueueStatus.PrintingBusy:
                    _buttonHold.Enabled = true;
                    _buttonPrint.Enabled = false;
                    break;
            }

            ResumeLayout();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Writes PrintingQueued as the stored status. The button states set here last until the
        /// next RefreshControls recomputes them from the stored status.
        /// </summary>
        private void _buttonHold_Click(object sender, EventArgs e)
        {
            _buttonPrint.Enabled = false;
            _buttonHold.Enabled = true;

            if (_cpSystem != null)
            {
                _cpSystem.SystemPools.PrinterPool.SetPrinterStatus(_printerID, (int)QueueStatus.PrintingQueued, string.Empty);
            }
        }

        /// <summary>
        /// Writes PrintingBusy as the stored status; this is the counterpart of the Hold click.
        /// </summary>
        private void _buttonPrint_Click(object sender, EventArgs e)
        {
            _buttonHold.Enabled = false;
            _buttonPrint.Enabled = true;

            if (_cpSystem != null)
            {
                _cpSystem.SystemPools.PrinterPool.SetPrinterStatus(_printerID, (int)QueueStatus.PrintingBusy, string.Empty);
            }
        }

        /// <summary>
        /// If the warning icon is visible bring in a nice and simple animation to make sure the user notices it
        /// </summary>
        private void _warningPictureBox_VisibleChanged(object sender, EventArgs e)
        {
            // The pulse runs only while the warning box is visible, so a hidden box causes no
            // redraws.
            if (_warningPictureBox.Visible)
            {
                _inkShakePulseTimer.Start();
            }
            else
            {
                _inkShakePulseTimer.Stop();
            }
        }

        /// <summary>
        /// Redraws the warning box from the cached error icon with a gamma that swings between 0.5
        /// and 2.5. The designer sets no Interval, so the timer keeps the Windows Forms default of
        /// 100 ms and the sine reduces to sin(2π·_arg). With _arg rising by 0.1 per tick, one cycle
        /// takes 10 ticks, about one second. Example: at _arg 0.3, sin(0.6π) is about 0.95, giving
        /// a gamma of about 2.45.
        /// </summary>
        private void _inkShakePulseTimer_Tick(object sender, EventArgs e)
        {
            _arg += 0.1f;

            float colorFade = (float)Math.Sin(2.0f * Math.PI * _inkShakePulseTimer.Interval * _arg / 100);

            Bitmap icon = _shakeIcon;

            if (icon == null)
            {
                _shakeIcon = icon =
                     (Bitmap)Resources.Dialog_Status_error_16x16.Clone();
            }

            Bitmap newImage = new Bitmap(icon.Width, icon.Height);
            using (Graphics g = Graphics.FromImage(newImage))
            {
                ImageAttributes attributes = new ImageAttributes();
                attributes.SetGamma(1.5f + colorFade);

                g.DrawImage(icon,
                            new Rectangle(0, 0, icon.Width, icon.Height),
                            0, 0, icon.Width, icon.Height,
                            GraphicsUnit.Pixel,
                            attributes);
            }

            // Each tick allocates a new bitmap, so the previous frame is disposed before it is
            // replaced; the cached icon is never assigned to the box and so survives.
            if (_warningPictureBox.Image != null)
            {
                _warningPictureBox.Image.Dispose();
            }

            _warningPictureBox.Image = newImage;
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Scheduler removal runs before the disposing check. Event unsubscription, the timer
            // stop and the icon release run only on explicit disposal.
            CleanUp();
            if (disposing)
            {
                DisposeInternal();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed 137×58 layout. The network link sits at the same lower-left position as
        /// the error icon, which is why showing one hides the other. The pulse timer gets no
        /// Interval. Print starts checked, and because both radio buttons share this control as
        /// their container, checking one unchecks the other.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._name = new System.Windows.Forms.Label();
            this._labelJobCount = new System.Windows.Forms.Label();
            this._labelSquareMeter = new System.Windows.Forms.Label();
            this._buttonPrint = new System.Windows.Forms.RadioButton();
            this._buttonHold = new System.Windows.Forms.RadioButton();
            this._pictureBoxError = new System.Windows.Forms.PictureBox();
            this._pictureBoxWarning = new System.Windows.Forms.PictureBox();
            this._labelErrorCount = new System.Windows.Forms.Label();
            this._labelWarningCount = new System.Windows.Forms.Label();
            this.mToolTip = new System.Windows.Forms.ToolTip(this.components);
            this._warningPictureBox = new System.Windows.Forms.PictureBox();
            this._SubTitleLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._inkShakePulseTimer = new System.Windows.Forms.Timer(this.components);
            this._lblNetworkQuality = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxError)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxWarning)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningPictureBox)).BeginInit();
            this._SubTitleLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _name
            // 
            this._name.AutoEllipsis = true;
            this._name.BackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this._name.Dock = System.Windows.Forms.DockStyle.Top;
            this._name.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this._name.ForeColor = System.Drawing.Color.White;
            this._name.Location = new System.Drawing.Point(0, 0);
            this._name.Name = "_name";
            this._name.Size = new System.Drawing.Size(137, 16);
            this._name.TabIndex = 0;
            this._name.Text = "Printer name";
            this._name.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelJobCount
            // 
            this._labelJobCount.AutoEllipsis = true;
            this._labelJobCount.BackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this._labelJobCount.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelJobCount.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this._labelJobCount.ForeColor = System.Drawing.Color.Black;
            this._labelJobCount.Location = new System.Drawing.Point(0, 0);
            this._labelJobCount.Margin = new System.Windows.Forms.Padding(0);
            this._labelJobCount.Name = "_labelJobCount";
            this._labelJobCount.Size = new System.Drawing.Size(67, 15);
            this._labelJobCount.TabIndex = 1;
            this._labelJobCount.Text = "Jobs";
            this._labelJobCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelSquareMeter
            // 
            this._labelSquareMeter.AutoEllipsis = true;
            this._labelSquareMeter.BackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this._labelSquareMeter.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelSquareMeter.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this._labelSquareMeter.ForeColor = System.Drawing.Color.Black;
            this._labelSquareMeter.Location = new System.Drawing.Point(69, 0);
            this._labelSquareMeter.Margin = new System.Windows.Forms.Padding(0);
            this._labelSquareMeter.Name = "_labelSquareMeter";
            this._labelSquareMeter.Size = new System.Drawing.Size(68, 15);
            this._labelSquareMeter.TabIndex = 2;
            this._labelSquareMeter.Text = "0 m²";
            this._labelSquareMeter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _buttonPrint
            // 
            this._buttonPrint.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this._buttonPrint.Appearance = System.Windows.Forms.Appearance.Button;
            this._buttonPrint.Checked = true;
            this._buttonPrint.Image = Resources.Job_print;
            this._buttonPrint.Location = new System.Drawing.Point(114, 34);
            this._buttonPrint.Name = "_buttonPrint";
            this._buttonPrint.Size = new System.Drawing.Size(23, 23);
            this._buttonPrint.TabIndex = 4;
            this._buttonPrint.TabStop = true;
            this.mToolTip.SetToolTip(this._buttonPrint, "Continue");
            this._buttonPrint.UseVisualStyleBackColor = true;
            this._buttonPrint.Click += new System.EventHandler(this._buttonPrint_Click);
            // 
            // _buttonHold
            // 
            this._buttonHold.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this._buttonHold.Appearance = System.Windows.Forms.Appearance.Button;
            this._buttonHold.Image = Resources.Job_hold;
            this._buttonHold.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this._buttonHold.Location = new System.Drawing.Point(90, 34);
            this._buttonHold.Name = "_buttonHold";
            this._buttonHold.Size = new System.Drawing.Size(23, 23);
            this._buttonHold.TabIndex = 3;
            this.mToolTip.SetToolTip(this._buttonHold, "Hold");
            this._buttonHold.UseVisualStyleBackColor = true;
            this._buttonHold.Click += new System.EventHandler(this._buttonHold_Click);
            // 
            // _pictureBoxError
            // 
            this._pictureBoxError.Image = Resources.Dialog_Status_error_16x16;
            this._pictureBoxError.Location = new System.Drawing.Point(3, 37);
            this._pictureBoxError.Name = "_pictureBoxError";
            this._pictureBoxError.Size = new System.Drawing.Size(16, 16);
            this._pictureBoxError.TabIndex = 5;
            this._pictureBoxError.TabStop = false;
            // 
            // _pictureBoxWarning
            // 
            this._pictureBoxWarning.Image = Resources.Dialog_Status_warning_16x16;
            this._pictureBoxWarning.Location = new System.Drawing.Point(43, 37);
            this._pictureBoxWarning.Name = "_pictureBoxWarning";
            this._pictureBoxWarning.Size = new System.Drawing.Size(16, 16);
            this._pictureBoxWarning.TabIndex = 6;
            this._pictureBoxWarning.TabStop = false;
            // 
            // _labelErrorCount
            // 
            this._labelErrorCount.AutoEllipsis = true;
            this._labelErrorCount.BackColor = System.Drawing.Color.Transparent;
            this._labelErrorCount.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this._labelErrorCount.ForeColor = System.Drawing.Color.Black;
            this._labelErrorCount.Location = new System.Drawing.Point(21, 37);
            this._labelErrorCount.Name = "_labelErrorCount";
            this._labelErrorCount.Size = new System.Drawing.Size(21, 16);
            this._labelErrorCount.TabIndex = 7;
            this._labelErrorCount.Text = "0";
            this._labelErrorCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _labelWarningCount
            // 
            this._labelWarningCount.AutoEllipsis = true;
            this._labelWarningCount.BackColor = System.Drawing.Color.Transparent;
            this._labelWarningCount.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this._labelWarningCount.ForeColor = System.Drawing.Color.Black;
            this._labelWarningCount.Location = new System.Drawing.Point(58, 37);
            this._labelWarningCount.Name = "_labelWarningCount";
            this._labelWarningCount.Size = new System.Drawing.Size(21, 16);
            this._labelWarningCount.TabIndex = 8;
            this._labelWarningCount.Text = "0";
            this._labelWarningCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _warningPictureBox
            // 
            this._warningPictureBox.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._warningPictureBox.BackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this._warningPictureBox.Image = Resources.Dialog_Status_error_16x16;
            this._warningPictureBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._warningPictureBox.Location = new System.Drawing.Point(117, 0);
            this._warningPictureBox.Name = "_warningPictureBox";
            this._warningPictureBox.Size = new System.Drawing.Size(16, 16);
            this._warningPictureBox.TabIndex = 10;
            this._warningPictureBox.TabStop = false;
            this.mToolTip.SetToolTip(this._warningPictureBox, "");
            this._warningPictureBox.Visible = false;
            this._warningPictureBox.VisibleChanged += new System.EventHandler(this._warningPictureBox_VisibleChanged);
            // 
            // _SubTitleLayoutPanel
            // 
            this._SubTitleLayoutPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._SubTitleLayoutPanel.ColumnCount = 3;
            this._SubTitleLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._SubTitleLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 2F));
            this._SubTitleLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._SubTitleLayoutPanel.Controls.Add(this._labelJobCount, 0, 0);
            this._SubTitleLayoutPanel.Controls.Add(this._labelSquareMeter, 2, 0);
            this._SubTitleLayoutPanel.Location = new System.Drawing.Point(0, 18);
            this._SubTitleLayoutPanel.Margin = new System.Windows.Forms.Padding(0, 2, 0, 1);
            this._SubTitleLayoutPanel.Name = "_SubTitleLayoutPanel";
            this._SubTitleLayoutPanel.RowCount = 1;
            this._SubTitleLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._SubTitleLayoutPanel.Size = new System.Drawing.Size(137, 15);
            this._SubTitleLayoutPanel.TabIndex = 9;
            // 
            // _inkShakePulseTimer
            // 
            this._inkShakePulseTimer.Tick += new System.EventHandler(this._inkShakePulseTimer_Tick);
            // 
            // _lblNetworkQuality
            // 
            this._lblNetworkQuality.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._lblNetworkQuality.AutoEllipsis = true;
            this._lblNetworkQuality.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this._lblNetworkQuality.LinkColor = System.Drawing.Color.Red;
            this._lblNetworkQuality.Location = new System.Drawing.Point(3, 37);
            this._lblNetworkQuality.Name = "_lblNetworkQuality";
            this._lblNetworkQuality.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this._lblNetworkQuality.Size = new System.Drawing.Size(85, 18);
            this._lblNetworkQuality.TabIndex = 11;
            this._lblNetworkQuality.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._lblNetworkQuality.Visible = false;
            this._lblNetworkQuality.VisitedLinkColor = System.Drawing.Color.Red;
            this._lblNetworkQuality.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._lblNetworkQuality_LinkClicked);
            // 
            // QueuePrinterInfo
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.FromArgb(223, 233, 242);
            this.Controls.Add(this._lblNetworkQuality);
            this.Controls.Add(this._warningPictureBox);
            this.Controls.Add(this._SubTitleLayoutPanel);
            this.Controls.Add(this._labelWarningCount);
            this.Controls.Add(this._labelErrorCount);
            this.Controls.Add(this._pictureBoxWarning);
            this.Controls.Add(this._pictureBoxError);
            this.Controls.Add(this._buttonHold);
            this.Controls.Add(this._buttonPrint);
            this.Controls.Add(this._name);
            this.MinimumSize = new System.Drawing.Size(137, 58);
            this.Name = "QueuePrinterInfo";
            this.Size = new System.Drawing.Size(137, 58);
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxError)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxWarning)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningPictureBox)).EndInit();
            this._SubTitleLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
