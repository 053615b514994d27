using BasicTools;
using BasicTools.Logging;
using QUARORIO.BasicTypes.States;
using QUARORIO.CP;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Revulytics;
using QUARORIO.CPTypes.System;
using QUARORIO.Shared.Colors;
using QUARORIO.Shared.Measurement.Common;
using QUARORIO.Shared.Measurement.Events;
using QUARORIO.Shared.Measurement.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.Shared.Measurement
{
    public class CaliWizardBaseController : TraceBase<CaliWizardBaseController>, ICaliWizardBaseController
    {
        public Icon ProductIcon { get; private set; }
        #region Private Properties for Internal Use
        private bool _madeInit;
        private bool _madePrinting;
        private string _outputProfile;
        private string _calibrationSetName;
        private string _paperName;
        private string _printerName;
        private string _media;
        private IMeasureCondition _lastMeasureCondition;
        private IMeasureAction _lastCalibrationResults;
        private QUARORIO.Shared.Measurement.Controls.IUserInterface _userInterface;
        private IMeasureCondition _condition;
        private IMeasureStep _measureStep;
        private IMeasureStepFactory _factory;
        private System.Collections.Generic.List<IChartPage> _printedPages;
        private System.Collections.ObjectModel.Collection<IMeasureAction> _actionHistoryStack;
        private QUARORIO.Tools.Attributes.QUARORIOPropertyPage _PrinterSettingsPropertyObject;
        private QUARORIO.Tools.Attributes.QUARORIOPropertyPage _PrinterMaintenancePropertyObject;
        private bool _ShouldUpdatePrinterSettings;
        private MeasDeviceTagInfo _lastCalibrationDevice;
        private Guid _printerId;
        private QuarorioCaliWizardAdvancedSettings _advancedSettings;
        private QuarorioCaliWizardTestchartDryingCounter _inkDryingCounter;
        private bool _simulatorEnabled;
        private int _selectedCaliIterationIndex;
        private bool _simulatePrinting;
        private QUARORIO.CPTypes.System.ICPSystem _cpSystem;
        #endregion

        #region Public Properties
        public bool SimulatorEnabled
        {
            get { return _simulatorEnabled; }
            set { _simulatorEnabled = value; }
        }//SimulatorEnabled

        public int SelectedCaliIterationIndex
        {
            get { return _selectedCaliIterationIndex; }
            set { _selectedCaliIterationIndex = value; }
        }//SelectedCaliIterationIndex

        public virtual MeasDeviceTagInfo MeasureDevice { get; set; }

        /// <summary>
        /// Contains the last calibration tag info captured for the device.
        /// </summary>
        public MeasDeviceTagInfo LastCalibrationDevice
        {
            get { return _lastCalibrationDevice; }
            set { _lastCalibrationDevice = value; }
        }//LastCalibrationDevice        

        /// <summary>
        /// This is the ui handler for either printing or measurement.
        /// </summary>
        public QUARORIO.Shared.Measurement.Controls.IUserInterface UserInterface
        {
            get { return _userInterface; }
            set { _userInterface = value; }
        }//UserInterface

        /// <summary>
        /// This factory creates the initial step and all next steps.
        /// </summary>
        public IMeasureStepFactory Factory
        {
            get { return _factory; }
            set { _factory = value; InitFactory(); }
        }//Factory

        public QUARORIO.Tools.Attributes.QUARORIOPropertyPage PrinterSettingsPropertyObject
        {
            get { return _PrinterSettingsPropertyObject; }
            set { _PrinterSettingsPropertyObject = value; }
        }

        public QUARORIO.Tools.Attributes.QUARORIOPropertyPage PrinterMaintenancePropertyObject
        {
            get { return _PrinterMaintenancePropertyObject; }
            set { _PrinterMaintenancePropertyObject = value; }
        }

        public bool ShouldUpdatePrinterSettings
        {
            get { return _ShouldUpdatePrinterSettings; }
            set { _ShouldUpdatePrinterSettings = value; }
        }

        public Guid PrinterId
        {
            get { return _printerId; }
            set { _printerId = value; }
        }

        /// <summary>
        /// This interface holds informations about the current measure step.
        /// There is an interface and an instance which may be changed through the
        /// public set. So you have to takecare that this may be null and there are
        /// some more aspects.
        /// </summary>
        public IMeasureCondition Condition
        {
            get { return _condition; }
            set { _condition = value; }
        }//Condition

        /// <summary>
        /// This interface holds the current measure step.
        /// There is an interface and an instance which may be changed through the
        /// public set. So you have to takecare that this may be null and there are
        /// some more aspects.
        /// </summary>
        /// <exception cref="System.ArgumentException">Thrown when the setter is used and
        /// the given measure step has another index than the last molonly: 
        /// 0&lt;given index&lt;(close to) measure step, were the index is counted from one to n.</exception>
        public IMeasureStep MeasureStep
        {
            get { return _measureStep; }
            set
            {
                // Rejects an index below 0 or above the history count. With 3 actions in the
                // history, indices 0 to 3 pass and 4 throws. The check reads _actionHistoryStack,
                // which InitData always creates, so it is never null here; a null value throws
                // NullReferenceException before any check.
                if (value.Index < 0 || this._actionHistoryStack.Count < value.Index)
                {
                    throw new ArgumentException("given step index is out of range!");
                }
                // A step with the same Index as the current one is ignored, even if it is a
                // different object. Replacing the step through this setter does not move any event
                // subscriptions, which Init and NextIteration attach by hand.
                if (_measureStep != null && _measureStep.Index == value.Index)
                {
                    return;
                }

                _measureStep = value;
            }//set
        }//MeasureStep

        /// <summary>
        /// This collection contains an measure action and state for each historiy step.
        /// </summary>
        public System.Collections.ObjectModel.Collection<IMeasureAction> ActionHistoryStack
        {
            get { return _actionHistoryStack; }
        }//ActionHistoryStack

        public IMeasureCondition LastMeasureCondition
        {
            get { return _lastMeasureCondition; }
            set { _lastMeasureCondition = value; }
        }//LastMeasureCondition

        public IMeasureAction LastCalibrationResults
        {
            get { return _lastCalibrationResults; }
            set { _lastCalibrationResults = value; }
        }//LastCalibrationResults

        public string CalibrationSetName
        {
            get { return _calibrationSetName; }
            set { _calibrationSetName = value; }
        }//CalibrationSetName

        public string PaperName
        {
            get { return _paperName; }
            set { _paperName = value; }
        }//PaperName

        public string PrinterName
        {
            get { return _printerName; }
            set { _printerName = value; }
        }//PrinterName

        public string Media
        {
            get { return _media; }
            set { _media = value; }
        }//Media

        public QuarorioCaliWizardAdvancedSettings AdvancedSettings
        {
            get { return _advancedSettings; }
            set { _advancedSettings = value; }
        }//AdvancedSettings

        public QuarorioCaliWizardTestchartDryingCounter InkDryingCounter
        {
            get { return _inkDryingCounter; }
        }//InkDryingCounter


        public bool SimulatePrinting
        {
            get { return _simulatePrinting; }
            set { _simulatePrinting = value; }
        }//SimulatePrinting 
        #endregion

        #region Constructors
        /// <summary>
        /// This constructor creates an object of the controller class for
        /// the given system.
        /// </summary>
        /// <param name="cpSystem">ICPSystem: The system the wizard works with.</param>
        public CaliWizardBaseController(QUARORIO.CPTypes.System.ICPSystem cpSystem)
        {
            // A null system skips the icon and event tracking, but the controller is still
            // created.
            if (cpSystem != null)
            {
                ProductIcon = cpSystem.ProductInfo.ProductIcon;
                StringBuilder desc = new StringBuilder();

                using (XmlWriter xw = XmlWriter.Create(desc))
                {
                    // Sends an empty Calibration element as the event description.
                    xw.WriteStartElement("Calibration");
                    xw.WriteEndElement();
                }
                cpSystem.Revulytics.TrackEvent(EventGroup.Calibration, EventName.Calibration, desc.ToString());
            }
            _cpSystem = cpSystem;
            InitData();
        }//CaliWizardBaseController            

        #endregion

        #region Private Methods
        #region Initialization
        private void InitFactory()
        {
            if (_factory != null)
            {
                // The handlers are removed before they are added again. Setting Factory twice to
                // the same object therefore keeps one subscription per event instead of raising
                // the load events twice. A factory that is replaced keeps its handlers.
                _factory.OnCreateMeasureStepFinished -= new EventHandler<QUARORIO.Shared.Measurement.Events.LoadFinishedEventArgs>(this._factory_OnCreateMeasureStepFinished);
                _factory.OnCreateMeasureStepProgress -= new EventHandler<QUARORIO.Shared.Measurement.Events.LoadProgressEventArgs>(this._factory_OnCreateMeasureStepProgress);
                _factory.OnCreateMeasureStepStarted -= new EventHandler<QUARORIO.Shared.Measurement.Events.LoadStartedEventArgs>(this._factory_OnCreateMeasureStepStarted);
                _factory.OnCreateMeasureStepFinished += new EventHandler<QUARORIO.Shared.Measurement.Events.LoadFinishedEventArgs>(this._factory_OnCreateMeasureStepFinished);
                _factory.OnCreateMeasureStepProgress += new EventHandler<QUARORIO.Shared.Measurement.Events.LoadProgressEventArgs>(this._factory_OnCreateMeasureStepProgress);
                _factory.OnCreateMeasureStepStarted += new EventHandler<QUARORIO.Shared.Measurement.Events.LoadStartedEventArgs>(this._factory_OnCreateMeasureStepStarted);
            }
        }//InitFactory	
        #endregion Initialize




        #region Set Data
        private void InitData()
        {
            _actionHistoryStack = new System.Collections.ObjectModel.Collection<IMeasureAction>();
            _outputProfile = string.Empty;
            _printedPages = new System.Collections.Generic.List<IChartPage>();
            _madeInit = false;
            _madePrinting = false;
            _advancedSettings = new QuarorioCaliWizardAdvancedSettings();
            _inkDryingCounter = new QuarorioCaliWizardTestchartDryingCounter();
        }//SetData	

        public event EventHandler<System.EventArgs> OnPrinterSettingsSaved;
        /// <summary>
        /// This method raises the OnPrinterSettingsSaved event
        /// </summary>
        internal void RaisePrinterSettingsSaved()
        {
            // cancel if there is no listener to the event
            if (OnPrinterSettingsSaved != null)
            {
                // raise the event
                OnPrinterSettingsSaved(this, new System.EventArgs());
            }
        }
        #endregion Data

        #region Load Page Progress

        /// <summary>
        /// This method raises the OnLoadProgress event
        /// </summary>
        /// <param name="percent">
        /// The progress in percent.
        /// </param>
        private void RaiseLoadProgress(double percent)
        {
            // cancel when there is no listener to the event
            if (OnLoadProgress != null)
            {
                OnLoadProgress(this, new LoadProgressEventArgs(percent));
            }
        }//RaiseLoadProgress

        private void RaiseLoadFinished()
        {
            // cancel when there is no listener to the event
            if (OnLoadFinished != null)
            {
                OnLoadFinished(this, new LoadFinishedEventArgs());
            }
        }//RaiseLoadFinished

        private void RaiseLoadStarted()
        {
            // cancel when there is no listener to the event
            if (OnLoadStarted != null)
            {
                OnLoadStarted(this, new LoadStartedEventArgs());
            }
        }//RaiseLoadStarted



        #endregion Load Page Progress		

        #endregion

        #region Public event handling and methods

        /// <summary>
        /// This event is used to inform the gui about the fact that
        /// a page is measured and the components of the gui may be 
        /// refreshed.
        /// </summary>
        public event EventHandler<CaliWizardMeasuredEventArgs> OnMeasured;

        /// <summary>
        /// This event is used to inform the gui about the fact that
        /// a page is measuring and the components of the gui may be 
        /// refreshed.
        /// </summary>
        public event EventHandler<CaliWizardMeasuringEventArgs> OnMeasuring;

        /// <summary>
        /// This event is used to inform the gui about the fact that
        /// a page is printed and the components of the gui may be 
        /// refreshed.
        /// </summary>
        public event EventHandler<CaliWizardPrintedEventArgs> OnPrinted;

        /// <summary>
        /// This event is used to inform the gui about the fact that
        /// a page is printing and the components of the gui may be 
        /// refreshed.
        /// </summary>
        public event EventHandler<CaliWizardPrintingEventArgs> OnPrinting;

        /// <summary>
        /// This event is used by the gui to be informed about progress 
        /// where the profile would be loaded.
        /// </summary>
        /// <value>Event handler for event OnLoadProgress.</value>
        /// <remarks>You might not like wait, if the progress bar isn't refreshed. This
        /// event give you what you need to refresh you progress bar, when loading
        /// profile to be calibrated or measured.
        /// </remarks>
        public event EventHandler<LoadProgressEventArgs> OnLoadProgress;

        /// <summary>			
        /// This event is used by the gui to be informed about 
        /// finished loading.
        /// </summary>
        /// <value>Event handler for event OnLoadFinished.</value>
        /// <remarks>You might not like wait, if the progress bar isn't refreshed. This
        /// event give you the signal to close the progress bar your have opend.
        /// </remarks>
        public event EventHandler<LoadFinishedEventArgs> OnLoadFinished;

        /// <summary>			
        /// This event is used by the gui to be informed about 
        /// initial loading.
        /// </summary>
        /// <value>Event handler for event OnLoadStarted.</value>
        /// <remarks>You might not like wait, if the progress bar isn't refreshed. This
        /// event give you what you need to open you progress bar around the whole loading
        /// progress.
        /// </remarks>
        public event EventHandler<LoadStartedEventArgs> OnLoadStarted;
        
        /// <summary>
        /// This event is used by the gui to be informed about
        /// finishing the wizard.
        /// </summary>
        /// <value>Event handler for event OnFinished.</value>
        public event EventHandler<CaliWizardFinishedEventArgs> OnFinished;


        /// <summary>
        /// Initializes the wizard. Keep it in mind, that this process might take some time due to the datas which are loaded from profile and filter definition files.
        /// </summary>
        public virtual bool Init()
        {
            // Without a factory or condition Init does nothing and still returns true, while
            // _madeInit stays false.
            if (_factory != null && _condition != null)
            {
                try
                {
                    string inputprofile;
                    CaliType caliType = CaliType.Process;
                    // Without a printer id, a system, its pools or a print mode configuration, the
                    // calibration type stays Process.
                    if ((PrinterId != Guid.Empty)
                        && (_cpSystem != null)
                        && (_cpSystem.SystemPools != null)
                        && (_cpSystem.SystemPools.PrinterPool != null))
                    {
                        PrinterBase proofer = _cpSystem.SystemPools.PrinterPool.GetPrinter(this.PrinterId);
                        if (proofer != null && proofer.CurrentPrintmodeConfigurationForCaliset != null)
                        {
                            caliType = proofer.CurrentPrintmodeConfigurationForCaliset.GetRequiredCalibrationType();
                        }
                    }
                    _factory.GetProfileNames(out inputprofile, out _outputProfile, caliType, this.MeasureDevice);
                    // When the factory gives no input or output profile, no step is created. Init
                    // then returns false below without showing an error.
                    if (!string.IsNullOrEmpty(inputprofile) && !string.IsNullOrEmpty(_outputProfile))
                    {
                        //Check file length
                        try
                        {
                            // FileInfo is built only to catch PathTooLongException, so an overlong
                            // profile path fails here with a readable message instead of later.
                            // The object is not used.
                            var x = new System.IO.FileInfo(inputprofile);
                        }
                        catch (System.IO.PathTooLongException)
                        {
                            Exception ex = new Exception(string.Format(Resources.CaliWizardError_InputProfileFilePathIsTooLong_Message, this._calibrationSetName));
                            this.HandleMeasureStepError(ex, false);
                            return false;
                        }
                        
                        try
                        {
                            var x = new System.IO.FileInfo(_outputProfile);
                        }
                        catch (System.IO.PathTooLongException)
                        {
                            Exception ex = new Exception(string.Format(Resources.CaliWizardError_OutputProfileFilePathIsTooLong_Message, this._calibrationSetName));
                            this.HandleMeasureStepError(ex, false);
                            return false;
                        }

                        _measureStep = CreateInitialMeasureStep(inputprofile);
                    }
                }
                catch (Exception ex)
                {
                    this.HandleMeasureStepError(ex, false);
                    return false;
                }

                // Also covers the case above where a profile name was empty.
                if (_measureStep == null)
                {
                    return false;
                }

                // Replaces the history rather than clearing it. Code that still holds the old
                // collection keeps the old entries, and a lock taken on the old object no longer
                // excludes this one.
                _actionHistoryStack = new System.Collections.ObjectModel.Collection<IMeasureAction>();

                lock (_actionHistoryStack)
                {
                    // Add a new QUARORIOMeasureAction to the action stack
                    IMeasureAction action = new QUARORIOMeasureAction();
                    // The first iteration is numbered 1, not 0. The step gets the same index, so
                    // later steps count up from here.
                    action.Index = 1;
                    action.StartDate = default(DateTime);
                    action.MeasureStep = _measureStep;
                    _measureStep.Index = action.Index;

                    _measureStep.OnPrinted += new EventHandler<MeasureStepPrintedEventArgs>(_measureStep_OnPrinted);
                    _measureStep.OnPrinting += new EventHandler<MeasureStepPrintingEventArgs>(_measureStep_OnPrinting);
                    _measureStep.OnCreateMeasureStepStarted += new EventHandler<LoadStartedEventArgs>(_measureStep_OnCreateMeasureStepStarted);
                    _measureStep.OnCreateMeasureStepProgress += new EventHandler<LoadProgressEventArgs>(_measureStep_OnCreateMeasureStepProgress);
                    _measureStep.OnCreateMeasureStepFinished += new EventHandler<LoadFinishedEventArgs>(_measureStep_OnCreateMeasureStepFinished);
                    _measureStep.Chart.OnPageMeasured += new EventHandler<ChartChangedEventArgs>(this.Chart_OnPageMeasured);
                    // We can add event for each selected patch. But I think when it will be used in other application it will need new event class.
                    foreach (IChartPage page in _measureStep.Chart.Pages)
                    {
                        // Each page reports single patches so the user interface can show how many
                        // patches are measured so far.
                        page.OnPatchMeasured += new EventHandler<ChartPagePatchChangedEventArgs>(page_OnPatchMeasured);
                    }

                    _measureStep.MeasureDevice.IsColorTransformationStandardReadOnly = true;

                    _madeInit = true;
                    // A step without print counts as printed at once. Otherwise Measure asserts
                    // until every page has reported OnPrinted.
                    _madePrinting = !_measureStep.HasPrint;

                    // The action is added last, so the history stays empty if any subscription
                    // above throws.
                    _actionHistoryStack.Add(action);
                }
            }
            return true;
        }//Init

        protected virtual IMeasureStep CreateInitialMeasureStep(string inputProfile)
        {
            var data = _factory.CreateMeasureStep(this.MeasureDevice, inputProfile, this.Condition, PreLinType.None, null);
            return data;
        }

        private void _factory_OnCreateMeasureStepStarted(object sender, LoadStartedEventArgs e)
        {
            RaiseLoadStarted();
        }

        private void _factory_OnCreateMeasureStepProgress(object sender, LoadProgressEventArgs e)
        {
            RaiseLoadProgress(e.Percent);
        }

        private void _factory_OnCreateMeasureStepFinished(object sender, LoadFinishedEventArgs e)
        {
            RaiseLoadFinished();
        }

        public void Print(IChartPage chartPage)
        {
            try
            {
                ExceptionHandler.Assert(_madeInit);
                ExceptionHandler.Assert(_measureStep != null);

                // Clears the printed flag before printing. Measure is then blocked until
                // CheckAllPrintedPages sees every page printed again. Pages already in
                // _printedPages stay there, so reprinting one page can count as complete at once.
                _madePrinting = false;
                // A null page prints every page of the chart. One page failing shows its error and
                // closes the wizard, but the loop still goes on with the remaining pages.
                if (chartPage != null)
                {
                    try
                    {
                        _measureStep.Print(chartPage, MakeLabelText(), _simulatePrinting);
                    }
                    catch (Exception ex)
                    {
                        HandleMeasureStepError(ex, true);
                    }
                }
                else
                {
                    foreach (IChartPage page in _measureStep.Chart.Pages)
                    {
                        try
                        {
                            _measureStep.Print(page, MakeLabelText(), _simulatePrinting);
                        }
                        catch (Exception ex)
                        {
                            HandleMeasureStepError(ex, true);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }//Print

        /// <summary>
        /// This is the default behavior when the test chart print event is raised. 
        /// In this case the Iteration number and Caliset name will be returned.
        /// If it is wished to add some more data than the inherited classes
        /// may overwritte this method to suit their individual needs.
        /// </summary>
        /// <returns>Label lines to be overlayed on the rip wizard print check image.</returns>
        protected virtual string[] MakeLabelText()
        {
            // We have to remove the "Final iteration" because the user can add more iterations.
            return new string[] { string.Format("{0} {1}", Resources.Iteration, this.ActionHistoryStack.Count), this._calibrationSetName };
        }//MakeLabelText

        public virtual void SavePrinterSettings()
        {
            // Saves only the first element of the property page's Base, which is cast to object[].
            // A Base of any other type throws InvalidCastException here.
            if (this._measureStep != null && _PrinterSettingsPropertyObject != null && PrinterSettingsPropertyObject.Base != null && ((object[])PrinterSettingsPropertyObject.Base).Length != 0)
            {
                try
                {
                    this._measureStep.SavePrinterSettings(((object[])_PrinterSettingsPropertyObject.Base)[0]);
                }
                catch (Exception e)
                {
                    HandleMeasureStepError(e, true);
                    return;
                }
                if (this.OnPrinterSettingsSaved != null)
                {
                    this.OnPrinterSettingsSaved(this, new EventArgs());
                }
            }
        }

        public void CancelPrint(IChartPage chartPage)
        {
            ExceptionHandler.Assert(_madeInit);
            ExceptionHandler.Assert(_measureStep != null);
            ExceptionHandler.Assert(_measureStep.Chart != null);
            ExceptionHandler.Assert(_measureStep.Chart.Pages != null);
            ExceptionHandler.Assert(_measureStep.HasPrint);

            if (chartPage != null)
            {
                // A null page cancels every page. Cancel errors close the wizard but the loop
                // continues.
                ExceptionHandler.Assert(this._measureStep.Chart.Pages.Contains(chartPage));
                try
                {
                    _measureStep.CancelPrint(chartPage);
                }
                catch (Exception ex)
                {
                    HandleMeasureStepError(ex, true);
                }
            }
            else
            {
                foreach (IChartPage page in _measureStep.Chart.Pages)
                {
                    try
                    {
                        _measureStep.CancelPrint(page);
                    }
                    catch (Exception ex)
                    {
                        HandleMeasureStepError(ex, true);
                    }
                }
            }
        }//CancelPrint

        private void _measureStep_OnPrinting(object sender, MeasureStepPrintingEventArgs e)
        {
            if (OnPrinting != null)
            {
                OnPrinting(this, new CaliWizardPrintingEventArgs(e.ChartPage,
                     e.Progress, e.Message));
            }
        }//_measureStep_OnPrinting

        private void _measureStep_OnPrinted(object sender, MeasureStepPrintedEventArgs e)
        {
            lock (this._printedPages)
            {
                //The Chart already says that printing is done, so we need to know it ourself too.
                if (!_printedPages.Contains(e.ChartPage))
                {
                    _printedPages.Add(e.ChartPage);
                    if (e.ChartPage is IChartPageRelation)
                    {
                        foreach (IChartPage sibling in (e.ChartPage as IChartPageRelation).GetSiblings())
                        {
                            _printedPages.Add(sibling);
                        }
                    }
                }
                // This runs on every printed event, even a repeated or cancelled one, so a
                // cancelled page still counts as printed.
                this.CheckAllPrintedPages();
                // The load-finished event also closes the drying progress display that was opened
                // for the printout.
                RaiseLoadFinished(); //Needed for TestChart DryingProgress close
            }
            if (OnPrinted != null)
            {
                OnPrinted(this, new CaliWizardPrintedEventArgs(e.ChartPage, e.Cancelled,
                    e.Success, e.Message));
            }
        }//_measureStep_OnPrinted

        private void CheckAllPrintedPages()
        {
            bool allPagesPrinted = true;
            // Only complete when every current chart page is in _printedPages. A page that printed
            // in an earlier iteration still counts.
            foreach (IChartPage page in _measureStep.Chart.Pages)
            {
                if (!this._printedPages.Contains(page))
                {
                    allPagesPrinted = false;
                    break;
                }
            }

            _madePrinting = allPagesPrinted;
        }

        public void Measure(IChartPage chartPage)
        {
            // When printing is simulated, nothing ever prints, so the printed flag is forced
            // before the checks.
            if (_simulatePrinting)
            {
                _madePrinting = true;
            }
            ExceptionHandler.Assert(_madeInit, "Condition not met: (_madeInit)");
            ExceptionHandler.Assert(_madePrinting, "Condition not met: (_madePrinting)");
            ExceptionHandler.Assert(_measureStep != null, "Condition not met: (_measureStep != null)");
            ExceptionHandler.Assert(_measureStep.Chart != null, "Condition not met: (_measureStep.Chart != null)");
            ExceptionHandler.Assert(_measureStep.Chart.Pages.Contains(chartPage), "Condition not met: (_measureStep.Chart.Pages.Contains(chartPage))");
            ExceptionHandler.Assert(_userInterface != null, "Condition not met: (_userInterface != null)");

            // The asserts above may not stop execution, so the same conditions are checked again.
            // If they fail, the wizard shows an error and closes.
            if (chartPage != null && _madeInit && _madePrinting &&
                _measureStep != null && _measureStep.Chart != null &&
                _measureStep.Chart.Pages.Contains(chartPage) && this._userInterface != null)
            {
                _userInterface.Device.Measure(chartPage, this._userInterface);
            }
            else
            {
                HandleMeasureStepError(new ArgumentNullException(), true);
            }
        }//Measure

        public void Measure(List<IChartPatch> chartPage)
        {
            ExceptionHandler.Assert(_madeInit);
            ExceptionHandler.Assert(_madePrinting);
            ExceptionHandler.Assert(_measureStep != null);
            ExceptionHandler.Assert(_measureStep.Chart != null);
            ExceptionHandler.Assert(_userInterface != null);
            if (_userInterface != null)
            {
                ExceptionHandler.Assert(_userInterface.Device != null);
            }

            // An empty patch list is treated as a failure and closes the wizard.
            if (chartPage != null && chartPage.Count > 0 && _madeInit && _madePrinting &&
                _measureStep != null && _measureStep.Chart != null &&
                 this._userInterface != null)
            {
                _userInterface.Device.Measure(chartPage, this._userInterface);
            }
            else
            {
                HandleMeasureStepError(new ArgumentNullException(), true);
            }
        }//Measure


        public void CancelMeasurement()
        {
            ExceptionHandler.Assert(_madeInit);
            ExceptionHandler.Assert(_madePrinting);
            ExceptionHandler.Assert(_measureStep != null);
            ExceptionHandler.Assert(_measureStep.Chart != null);
            ExceptionHandler.Assert(_userInterface != null);
            if (_userInterface != null)
            {
                ExceptionHandler.Assert(_userInterface.Device != null);
            }

            if (_madeInit && _madePrinting &&
                _measureStep != null && _measureStep.Chart != null &&
                 this._userInterface != null)
            {
                _userInterface.Device.Cancel();
            }
            else
            {
                HandleMeasureStepError(new ArgumentNullException(), true);
            }
        }//CancelMeasurement

        /// <summary>
        /// A page of the chart has just been measured. So I'll calculate the error if
        /// the whole chart is measured. After the error has been calculated, I write it to
        /// the memory and fire an event to inform the user interface about the
        /// fact that there are new datas.
        /// </summary>
        private void Chart_OnPageMeasured(object sender, ChartChangedEventArgs e)
        {
            // Error calculation runs only once every page of the chart is measured. A failure here
            // reports the error, closes the wizard and skips the history update and OnMeasured.
            if (_measureStep.Chart.Measured)
            {
                try
                {
                    _measureStep.CalculateError();
                }
                catch (Exception ex)
                {
                    this.HandleMeasureStepError(ex, true);
                    return;
                }
            }

            lock (_actionHistoryStack)
            {
                // Copies the current profile state onto the newest history entry after every page,
                // even before the whole chart is measured. It assumes the history holds at least
                // one action; with an empty history, index Count - 1 is -1 and throws.
                _actionHistoryStack[_actionHistoryStack.Count - 1].MeasureState = _measureStep.Profile.MeasureState;
            }

            if (_measureStep.Chart.Measured && OnMeasured != null)
            {
                OnMeasured(this, new CaliWizardMeasuredEventArgs(e.ChangedChart));
            }
        }//Chart_OnPageMeasured

        void page_OnPatchMeasured(object sender, ChartPagePatchChangedEventArgs e)
        {
            this.RaiseMeasureProgress(e.ChangedChartPage);
        }

        private void RaiseMeasureProgress(IChartPage page)
        {
            if (OnMeasuring != null)
            {
                int count = 0;
                // Counts the patches measured so far on that page. With 3 of 10 patches measured,
                // the event carries 3.
                foreach (IChartPatch patch in page.Patches)
                {
                    if (patch.Measured)
                    {
                        count = count + 1;
                    }
                }
                OnMeasuring(this, new CaliWizardMeasuringEventArgs(page, count));
            }
        }//RaiseMeasureProgress

        public void Close()
        {
            if (_measureStep != null)
            {
                if (_measureStep.MeasureDevice != null)
                {
                    // Stops the device before the step, so a running measurement ends first. A
                    // device Cancel that throws is not caught here.
                    _measureStep.MeasureDevice.Cancel();
                }
                try
                {
                    _measureStep.Cancel();
                }
                catch (Exception ex)
                {
                    this.HandleMeasureStepError(ex, true);
                }
            }
        }//Close

        public void Save(IMeasureAction action)
        {
            IMeasureStep step = action.MeasureStep;

            ExceptionHandler.Assert(_madeInit);
            ExceptionHandler.Assert(_madePrinting);
            ExceptionHandler.Assert(step != null);
            ExceptionHandler.Assert(step.Chart != null);

            // The results are built from the action being saved, which may be an earlier iteration
            // than the current step.
            LastMeasurementResults results = SetLastMeasurementResults(action);

            bool success = false;
            bool tryAgain = true;
            // A failed save shows Retry/Cancel and repeats until it succeeds or the user cancels.
            // OnFinished is then raised exactly once with the outcome.
            while (tryAgain)
            {
                try
                {
                    step.Finish(_outputProfile, ref results);

                    success = true;
                    tryAgain = false;
                }
                catch (Exception ex)
                {
                    success = false;

                    DialogResult selection = MessageBox.Show(ex.Message, string.Format(Resources.MeasureStepErrorCaption, this._printerName), MessageBoxButtons.RetryCancel, MessageBoxIcon.Error);
                    tryAgain = (DialogResult.Retry == selection);
                }
            }

            if (OnFinished != null)
            {
                OnFinished(this, new CaliWizardFinishedEventArgs(success, this._printerId, Guid.Empty));
            }
        }//Save

        public void NextIteration(IMeasureAction measureAction)
        {
            ExceptionHandler.Assert(_madeInit);
            ExceptionHandler.Assert(_madePrinting);
            ExceptionHandler.Assert(_measureStep != null);
            ExceptionHandler.Assert(_measureStep.Chart != null);
            ExceptionHandler.Assert(_measureStep.Chart.Measured);
            ExceptionHandler.Assert(_actionHistoryStack.Contains(measureAction));

            lock (_actionHistoryStack)
            {
                int index = _actionHistoryStack.IndexOf(measureAction);

                // Clear all measure actions from history stack which are next to the
                // passed measureAction object.
                while (_actionHistoryStack.Count > (index + 1))
                {
                    _actionHistoryStack.RemoveAt(_actionHistoryStack.Count - 1);
                }

                if (_measureStep != null && _measureStep.Chart != null)
                {
                    // Unhooks the old step's chart before it is replaced, so pages measured on the
                    // old chart no longer reach Chart_OnPageMeasured. The old step's print and
                    // load handlers stay attached.
                    _measureStep.Chart.OnPageMeasured -= Chart_OnPageMeasured;
                }

                try
                {
                    // On failure _measureStep keeps the old step, but the truncated history stays
                    // as it is and its chart handler is already removed.
                    _measureStep = CreateNextStep(measureAction, _measureStep);
                }
                catch (Exception ex)
                {
                    this.HandleMeasureStepError(ex, true);
                    return;
                }


                // A null next step leaves _measureStep null. Later calls such as Print, Measure
                // and CancelPrint then fail their asserts.
                if (_measureStep == null)
                {
                    return;
                }

                _measureStep.OnPrinted += new EventHandler<MeasureStepPrintedEventArgs>(_measureStep_OnPrinted);
                _measureStep.OnPrinting += new EventHandler<MeasureStepPrintingEventArgs>(_measureStep_OnPrinting);

                _measureStep.OnCreateMeasureStepStarted += new EventHandler<LoadStartedEventArgs>(_measureStep_OnCreateMeasureStepStarted);
                _measureStep.OnCreateMeasureStepProgress += new EventHandler<LoadProgressEventArgs>(_measureStep_OnCreateMeasureStepProgress);
                _measureStep.OnCreateMeasureStepFinished += new EventHandler<LoadFinishedEventArgs>(_measureStep_OnCreateMeasureStepFinished);

                //Remove then Add the event becuase _measureStep_OnCreateMeasureStepFinished may add the event again
                _measureStep.Chart.OnPageMeasured -= new EventHandler<ChartChangedEventArgs>(this.Chart_OnPageMeasured);
                _measureStep.Chart.OnPageMeasured += new EventHandler<ChartChangedEventArgs>(this.Chart_OnPageMeasured);

                // We can add event for each selected patch. But I think when it will be used in other application it will need new event class.
                foreach (IChartPage page in _measureStep.Chart.Pages)
                {
                    page.OnPatchMeasured += new EventHandler<ChartPagePatchChangedEventArgs>(page_OnPatchMeasured);
                }


                _measureStep.MeasureDevice.IsColorTransformationStandardReadOnly = true;

                // The new history entry takes the chosen action's measure state, not the new
                // step's own state, until Chart_OnPageMeasured overwrites it.
                this.AddMeasureStepToHistory(_measureStep, measureAction.MeasureState);

                // A step that prints nothing counts as printed at once, so Measure is allowed
                // without a print.
                _madePrinting = !_measureStep.HasPrint;

            }
        }//NextIteration

        protected virtual IMeasureStep CreateNextStep(IMeasureAction measureAction, IMeasureStep measureStep)
        {
            // The next step's index is one more than the chosen action's. Choosing action 2 gives
            // step 3, which matches the history count after the truncation above.
            int newActionIndex = measureAction.Index + 1;

            // Builds the next step from the chosen action's step, not from the current one, so
            // going back starts from that earlier result. The measureStep parameter is not read
            // here.
            IMeasureStep nextStep = measureAction.MeasureStep.CreateNextStep();
            nextStep.Index = newActionIndex;
            return nextStep;
        }

        protected virtual void AddMeasureStepToHistory(IMeasureStep measureStep, IMeasureState measureState)
        {
            IMeasureAction newAction = new QUARORIO.Shared.Measurement.QUARORIOMeasureAction();
            newAction.Index = measureStep.Index;
            newAction.MeasureState = measureState;
            newAction.StartDate = default(DateTime);
            // Stores the field _measureStep rather than the measureStep parameter. A subclass that
            // passes a different step gets that step's index but the current field's step.
            newAction.MeasureStep = _measureStep;

            _actionHistoryStack.Add(newAction);
        }

        private void _measureStep_OnCreateMeasureStepFinished(object sender, LoadFinishedEventArgs e)
        {
            RaiseLoadFinished();
        }//_measureStep_OnCreateMeasureStepFinished

        private void _measureStep_OnCreateMeasureStepProgress(object sender, LoadProgressEventArgs e)
        {
            RaiseLoadProgress(e.Percent);
        }//_measureStep_OnCreateMeasureStepProgress

        private void _measureStep_OnCreateMeasureStepStarted(object sender, LoadStartedEventArgs e)
        {
            RaiseLoadStarted();
        }//_measureStep_OnCreateMeasureStepStarted

        internal void HandleMeasureStepError(Exception ex, bool closeWizard)
        {
            MessageBox.Show(ex.Message, string.Format(Resources.MeasureStepErrorCaption, this._printerName), MessageBoxButtons.OK, MessageBoxIcon.Error);

            global::BasicTools.Logging.Logging.LogException(ex);
            // The message is shown and logged even when closeWizard is false. Only a true value
            // raises OnFinished with success false.
            if (closeWizard && this.OnFinished != null)
            {
                OnFinished(this,
                    new CaliWizardFinishedEventArgs(false, this._printerId, Guid.Empty));
            }
        }


        protected virtual LastMeasurementResults SetLastMeasurementResults(IMeasureAction action)
        {
            LastMeasurementResults results;
            results = new LastMeasurementResults();
            try
            {
                results.Index = action.Index;
                double tempresult = 0;
                IMeasureStep measuredStep = action.MeasureStep;
                // Measured values come from the saved action's step.
                if (measuredStep.Profile.MeasureState.ErrorValues.ContainsKey("CaliWizardAverageDeltaErrorKey"))
                    if (measuredStep.Profile.MeasureState.ErrorValues.TryGetValue("CaliWizardAverageDeltaErrorKey", out tempresult))
                        results.DeltaEAverageMeasured = tempresult;
                if (measuredStep.Profile.MeasureState.ErrorValues.ContainsKey("CaliWizardAverageLuminanceDeltaErrorKey"))
                    if (measuredStep.Profile.MeasureState.ErrorValues.TryGetValue("CaliWizardAverageLuminanceDeltaErrorKey", out tempresult))
                        results.DeltaLAverageMeasured = tempresult;
                if (measuredStep.Profile.MeasureState.ErrorValues.ContainsKey("CaliWizardMaxDeltaErrorKey"))
                    if (measuredStep.Profile.MeasureState.ErrorValues.TryGetValue("CaliWizardMaxDeltaErrorKey", out tempresult))
                        results.DeltaEPeakMeasured = tempresult;
                if (measuredStep.Profile.MeasureState.ErrorValues.ContainsKey("CaliWizardMaxLuminanceDeltaErrorKey"))
                    if (measuredStep.Profile.MeasureState.ErrorValues.TryGetValue("CaliWizardMaxLuminanceDeltaErrorKey", out tempresult))
                        results.DeltaLPeakMeasured = tempresult;
                if (measuredStep.Profile.MeasureState.ErrorValues.ContainsKey("CaliWizardAverageDeltaErrorKey"))
                    if (Condition.CurrentThresholds.TryGetValue("CaliWizardAverageDeltaErrorKey", out tempresult))
                        results.DeltaEAverageTarget = tempresult;
                // Target values use the current MeasureStep's state to decide whether the key
                // exists, not the saved action's state. The first target check above uses the
                // saved action. A threshold is taken only when the measured key exists.
                if (this.MeasureStep.Profile.MeasureState.ErrorValues.ContainsKey("CaliWizardAverageLuminanceDeltaErrorKey"))
                    if (Condition.CurrentThresholds.TryGetValue("CaliWizardAverageLuminanceDeltaErrorKey", out tempresult))
                        results.DeltaLAverageTarget = tempresult;
                if (this.MeasureStep.Profile.MeasureState.ErrorValues.ContainsKey("CaliWizardMaxDeltaErrorKey"))
                    if (Condition.CurrentThresholds.TryGetValue("CaliWizardMaxDeltaErrorKey", out tempresult))
                        results.DeltaEPeakTarget = tempresult;
                if (this.MeasureStep.Profile.MeasureState.ErrorValues.ContainsKey("CaliWizardMaxLuminanceDeltaErrorKey"))
                    if (Condition.CurrentThresholds.TryGetValue("CaliWizardMaxLuminanceDeltaErrorKey", out tempresult))
                        results.DeltaLPeakTarget = tempresult;

                results.HasCaliInfo = true;
                results.CaliInfo.Printer = this.PrinterName;
                // Printer type lookup errors are only logged, so a missing printer still gives
                // results without a type.
                try
                {
                    if (_cpSystem != null)
                    {
                        PrinterBase proofer = _cpSystem.SystemPools.PrinterPool.GetPrinter(this.PrinterName);
                        if (proofer != null)
                        {
                            results.CaliInfo.PrinterType = _cpSystem.SystemPools.PrinterTypePool.GetPrinterTypeName(proofer.PrinterTypeID);
                            results.CaliInfo.ProoferHasInternalDevice = HasInternalMeasurmentDevice(proofer.PrinterInstanceMeasDev);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logging.LogException(ex);
                }
                results.CaliInfo.CaliSet = this.CalibrationSetName;
                results.CaliInfo.Media = this.Media;
                results.CaliInfo.DeviceName = this.MeasureDevice.DisplayName;

                return results;
            }
            catch
            {
                return results;
            }
        }

        private bool HasInternalMeasurmentDevice(QUARORIO.CP.CaliContainers.MeasurementDeviceType printerInstanceMeasDev)
        {
            switch (printerInstanceMeasDev)
            {
                case QUARORIO.CP.CaliContainers.MeasurementDeviceType.InlineSpectro:
                case QUARORIO.CP.CaliContainers.MeasurementDeviceType.InlineSpectroCalibretto:
                case QUARORIO.CP.CaliContainers.MeasurementDeviceType.InlineSpot:
                case QUARORIO.CP.CaliContainers.MeasurementDeviceType.InlineSpotCalibretto:
                    return true;
                default:
                    return false;
            }
        }

        public virtual bool GenerateFakeMeasurement(List<QUARORIOChartPatch> readColor, IChartPage chartPage)
        {
            bool success = true;
            // A list with a different patch count marks the result as failed but still fills every
            // patch.
            if (readColor != null && readColor.Count != chartPage.Patches.Count)
            {
                success = false;
            }

            foreach (IChartPatch patch in chartPage.Patches)
            {
                // Without read colors, every patch gets L 50, a 0, b 0.
                if (readColor == null || readColor.Count == 0)
                {
                    // Patches are always marked measured, whether the match succeeded or not.
                    patch.AddColor(new BraraNexLab(50, 0, 0));
                }
                else
                {
                    if (!UpdateLabColor(patch, readColor))
                    {
                        patch.AddColor(new BraraNexLab(50, 0, 0));
                        success = false;
                    }
                }
                patch.Measured = true;
            }//foreach
            chartPage.Measured = true;

            return success;
        }//GeneratedFakeMeasurement

        private bool UpdateLabColor(IChartPatch patch, List<QUARORIOChartPatch> readColor)
        {
            BraraNexCMYK targetCmyk = patch.PositionColor as BraraNexCMYK;
            // take only if we could get the target color as cmyk.
            bool isSet = false;
            // A target without CMYK never matches and falls back to the gray value.
            if (targetCmyk != null)
            {
                foreach (QUARORIOChartPatch measured in readColor)
                {
                    BraraNexCMYK sourceCmyk = measured.PositionColor as BraraNexCMYK;

                    // Matches on an exact CMYK equality. A measured patch without CMYK gives null
                    // and throws here. The first matching entry wins.
                    if (targetCmyk.C == sourceCmyk.C &&
                       targetCmyk.M == sourceCmyk.M &&
                       targetCmyk.Y == sourceCmyk.Y &&
                       targetCmyk.K == sourceCmyk.K)
                    {
                        BraraNexLab color = new BraraNexLab(measured.MeasuredLabColor.L, measured.MeasuredLabColor.A, measured.MeasuredLabColor.B);

                        patch.AddColor(color);
                        return true;
                    }
                }
            }
            return isSet;
        }//UpdateLabColor

        /// <summary>
        /// Creates an image. to be printed by the printer.
        /// </summary>
        /// <param name="testChartMaker">DLL object</param>
        /// <param name="page">Chart page</param>
        /// <param name="horizontalResolutionDpm">Horizontal Resolution Dpm</param>
        /// <param name="verticalResolutionDpm">Vertical Resolution Dpm</param>
        /// <returns>Bitmap</returns>
        public virtual Bitmap MakeTestChartImage(ITestChartMaker testChartMaker, IChartPage page, int horizontalResolutionDpm, int verticalResolutionDpm)
        {
            QUARORIOTemplateWraper temp = new QUARORIOTemplateWraper();
            temp.ChartPageProperties = page.TemplateProperties;
            temp.PatchList = page.Patches;
            var pretype = PreLinType.None;
            // The prelinearization type passed on is always NoPreLin; only the step's IsPreLinStep
            // flag varies.
            bool isPrelin = this.MeasureStep.IsPreLinStep;
            string pagename = page.Name;

            Bitmap bm = testChartMaker.MakeImage(temp, horizontalResolutionDpm,
                                                             verticalResolutionDpm, pagename, false, isPrelin, pretype);
            // Portrait images are turned 90 degrees, so the image is always landscape or square.
            // For example, 1000 by 1400 becomes 1400 by 1000.
            if (bm.Height > bm.Width)
            {
                bm.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
            }
            return bm;
        }//MakeTestChartImage 
        #endregion
    }
}
