using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.BasicTypes.States;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.Tools;
using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Measurement.Controls;
using QUARORIO.Shared.Measurement.Devices;
using QUARORIO.Shared.Measurement.Events;
using QUARORIO.XmlClasses.PrinterCali;

namespace QUARORIO.MeasureStep
{
    /// <summary>
    /// One iteration of the cali wizard: the chart of the measure control is printed with the
    /// step's calibration profile, measured, and the measured values are written into that
    /// profile, which then gives the error values of the iteration and the profile of the next one.
    /// </summary>
    [Log("CaliWizard")]
    public class MeasureStep : TraceBase<MeasureStep>, IMeasureStep
    {
        #region Fields

        protected IUserInterface _measureControl;
        protected IProfile _profile;
        protected ICPSystem _cpSystem;
        protected Guid _printerID;
        protected CaliContainer _caliContainer;
        protected PrinterCalibrations _printerCaliXml;
        protected IMeasureCondition _thresholds;
        /// <summary>
        /// The kind of chart job the job creator makes for this step.
        /// </summary>
        protected PreLinType _printJobType = PreLinType.None;

        private PrintHelper _printHelper;
        /// <summary>
        /// Print sessions whose resources are locked until their print result arrives.
        /// </summary>
        private readonly List<Guid> _lockedPrintSessions = new List<Guid>();
        private IMeasureDevice _measureDevice;
        protected IChart _chart;

        private EventHandler<MeasureStepPrintingEventArgs> m_Printing;
        private EventHandler<MeasureStepPrintedEventArgs> m_Printed;

        #endregion Fields

        #region Construction

        public MeasureStep(IUserInterface measureControl, IProfile profile, ICPSystem cpSystem, Guid printerID,
            CaliContainer caliContainer, PrinterCalibrations printerCaliXml)
        {
            _measureControl = measureControl;
            _profile = profile;
            _cpSystem = cpSystem;
            _printerID = printerID;
            _caliContainer = caliContainer;
            _printerCaliXml = printerCaliXml;
            _chart = measureControl.Chart;
            _measureDevice = measureControl.Device;
            HasPrint = true;

            _printHelper = new PrintHelper(_cpSystem);
            _printHelper.PrintResultEventHandler += PrintHelper_PrintResultEventHandler;
        }

        /// <summary>
        /// The thresholds the measured values of this step are judged against.
        /// </summary>
        public void InitCaliJobCreationConstraints(IMeasureCondition thresholds)
        {
            _thresholds = thresholds;
        }

        #endregion Construction

        #region IMeasureStep properties

        public int Index { get; set; }

        public IChart Chart
        {
            get { return _chart; }
            set { _chart = value; }
        }

        public IMeasureDevice MeasureDevice
        {
            get { return _measureDevice; }
            set { _measureDevice = value; }
        }

        public IProfileData Profile
        {
            get { return _profile; }
        }

        public bool HasPrint { get; set; }

        /// <summary>
        /// A calibration step is no pre-linearisation.
        /// </summary>
        public virtual PreLinState PreLinStatus
        {
            get { return PreLinState.NotApply; }
        }

        public virtual bool IsPreLinStep
        {
            get { return false; }
        }

        public virtual string PreLinResultProfileName
        {
            get { return string.Empty; }
        }

        #endregion IMeasureStep properties

        #region Printing

        /// <summary>
        /// Prints the page through a cali wizard job with the step's profile. Simulated printing
        /// only reports progress and success.
        /// </summary>
        public void Print(IChartPage page, string[] labelText, bool simulatePrinting)
        {
            EventsHelper.Fire(m_Printing, this, new MeasureStepPrintingEventArgs(page, 0));

            if (simulatePrinting)
            {
                Thread.Sleep(500);
                EventsHelper.Fire(m_Printing, this, new MeasureStepPrintingEventArgs(page, 50));
                Thread.Sleep(500);
                EventsHelper.Fire(m_Printing, this, new MeasureStepPrintingEventArgs(page, 100));
                EventsHelper.Fire(m_Printed, this, new MeasureStepPrintedEventArgs(page, false, true, string.Empty, Guid.Empty));
                return;
            }

            ICaliWizardJobCreator jobCreator = _cpSystem.JobManager.CreateCaliWizardJobCreator();
            jobCreator.PrelinJobType = _printJobType;
            PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(_printerID);
            IDetailedChartPage detailedPage = page as IDetailedChartPage;
            string chartFile = detailedPage != null ? detailedPage.AbsoluteChartFileName : page.ChartFileName;

            Guid frameID;
            Guid jobID;
            IQuarorioResult result = jobCreator.NewCaliWizardJob(chartFile, _profile.FileName, labelText, printer,
                GetPrinterCaliID(), _caliContainer, StandardProofControlFilter.NotDefined, out frameID, out jobID);
            if (result.Succeeded)
            {
                // The job and its frame stay locked for the wizard until the print result arrives.
                List<Guid> resources = new List<Guid> { jobID, frameID };
                bool alreadyLockedByConsumer;
                result = _cpSystem.SystemResourceManager.ExclusivelyLockResource(jobID, resources, ResourceConsumerID.CaliWizard,
                    "Cali Wizard locking print job", out alreadyLockedByConsumer);
                if (result.Succeeded)
                {
                    lock (_lockedPrintSessions)
                    {
                        _lockedPrintSessions.Add(jobID);
                    }
                    _printHelper.StartPrintMonitoring(page, new List<Guid> { frameID }, jobID, _printerID);
                    return;
                }
            }
            EventsHelper.FireAsync(m_Printed, this, new MeasureStepPrintedEventArgs(page, false, false, result.UserMessage, Guid.Empty));
        }

        public void CancelPrint(IChartPage page)
        {
            _printHelper.CancelPrint(page);
        }

        private Guid GetPrinterCaliID()
        {
            if (_printerCaliXml == null || _printerCaliXml.PrinterCalibration == null || _printerCaliXml.PrinterCalibration.Length == 0
                || string.IsNullOrEmpty(_printerCaliXml.PrinterCalibration[0].ID))
            {
                return Guid.Empty;
            }
            return new Guid(_printerCaliXml.PrinterCalibration[0].ID);
        }

        /// <summary>
        /// Releases the locks of the finished print session and hands the result on.
        /// </summary>
        private void PrintHelper_PrintResultEventHandler(object sender, MeasureStepPrintedEventArgs e)
        {
            lock (_lockedPrintSessions)
            {
                if (_lockedPrintSessions.Remove(e.JobID))
                {
                    _cpSystem.SystemResourceManager.UnLockResources(e.JobID);
                }
            }
            EventsHelper.FireAsync(m_Printed, this, e);
        }

        #endregion Printing

        #region Calculation

        /// <summary>
        /// Writes the measured chart into the profile and calculates new target values from it.
        /// </summary>
        public virtual void Calculate()
        {
            IProfileCalculations calculations = (IProfileCalculations)_profile;
            calculations.SetMeasuredValues(_chart);
            if (!calculations.CalculateTargetValues())
            {
                throw new QUARORIOMeasureStepException("The target values of the calibration could not be calculated.");
            }
        }

        /// <summary>
        /// Writes the measured chart into the profile and fills its measure state with the error
        /// values.
        /// </summary>
        public virtual void CalculateError()
        {
            IProfileCalculations calculations = (IProfileCalculations)_profile;
            calculations.SetMeasuredValues(_chart);
            if (!calculations.CalculateErrorValues())
            {
                throw new QUARORIOMeasureStepException("The error values of the measurement could not be calculated.");
            }
        }

        /// <summary>
        /// Stops the print jobs of this step.
        /// </summary>
        public void Cancel()
        {
            _printHelper.CancelPrint();
        }

        #endregion Calculation

        #region Finish and next step

        /// <summary>
        /// Saves the profile as the printer's calibration and stores it with the results in the
        /// printer calibration.
        /// </summary>
        public virtual void Finish(string outputProfile, ref LastMeasurementResults lastMeasurementResults)
        {
            IQuarorioResult result = _profile.SaveAs(outputProfile);
            if (!result.Succeeded)
            {
                throw new QUARORIOMeasureStepException(result.UserMessage);
            }

            var printerCali = _printerCaliXml.PrinterCalibration[0];
            printerCali.Calibration = outputProfile;
            printerCali.Properties.LastCalibrationDate = DateTime.Now.ToString(DateTimeFormatInfo.InvariantInfo);
            printerCali.Properties.CalibrationOutdated = false;

            var lastResults = new QUARORIO.XmlClasses.PrinterCaliSingle.PrinterCalibrationPropertiesLastResults();
            lastResults.index = lastMeasurementResults.Index;
            lastResults.DeltaEAverageMeasured = lastMeasurementResults.DeltaEAverageMeasured;
            lastResults.DeltaEAverageTarget = lastMeasurementResults.DeltaEAverageTarget;
            lastResults.DeltaEPeakMeasured = lastMeasurementResults.DeltaEPeakMeasured;
            lastResults.DeltaEPeakTarget = lastMeasurementResults.DeltaEPeakTarget;
            lastResults.DeltaLAverageMeasured = lastMeasurementResults.DeltaLAverageMeasured;
            lastResults.DeltaLAverageTarget = lastMeasurementResults.DeltaLAverageTarget;
            lastResults.DeltaLPeakMeasured = lastMeasurementResults.DeltaLPeakMeasured;
            lastResults.DeltaLPeakTarget = lastMeasurementResults.DeltaLPeakTarget;
            lastResults.DeltaLWAverageMeasured = lastMeasurementResults.DeltaLWAverageMeasured;
            lastResults.DeltaLWAverageTarget = lastMeasurementResults.DeltaLWAverageTarget;
            lastResults.DeltaLWPeakMeasured = lastMeasurementResults.DeltaLWPeakMeasured;
            lastResults.DeltaLWPeakTarget = lastMeasurementResults.DeltaLWPeakTarget;
            printerCali.Properties.LastResults = lastResults;

            result = _cpSystem.SystemPools.PrinterCalibrationPool.SetPrinterCali(printerCali);
            if (!result.Succeeded)
            {
                throw new QUARORIOMeasureStepException(result.UserMessage);
            }
        }

        /// <summary>
        /// The next iteration: this step's profile, holding the measured values since
        /// CalculateError, is saved, and a new profile made from it (with new target values) is
        /// printed and measured on a fresh chart.
        /// </summary>
        public virtual IMeasureStep CreateNextStep()
        {
            EventsHelper.Fire(m_CreateMeasureStepStarted, this, new LoadStartedEventArgs());
            _profile.Save();
            EventsHelper.Fire(m_CreateMeasureStepProgress, this, new LoadProgressEventArgs(50));

            IProfile nextProfile = _profile.CreateNew();
            if (nextProfile == null)
            {
                throw new QUARORIOMeasureStepException("The profile of the next iteration could not be created.");
            }
            _chart.Reset();

            MeasureStep next = new MeasureStep(_measureControl, nextProfile, _cpSystem, _printerID, _caliContainer, _printerCaliXml);
            next.InitCaliJobCreationConstraints(_thresholds);
            EventsHelper.Fire(m_CreateMeasureStepFinished, this, new LoadFinishedEventArgs());
            return next;
        }

        #endregion Finish and next step

        #region Printer settings

        /// <summary>
        /// Stores the printer settings edited in the wizard.
        /// </summary>
        public void SavePrinterSettings(object iPrinterBaseObj)
        {
            IQuarorioResult result = _cpSystem.SystemPools.PrinterPool.UpdatePrinterPool((PrinterBase)iPrinterBaseObj);
            if (!result.Succeeded)
            {
                throw new QUARORIOMeasureStepException(result.UserMessage);
            }
        }

        /// <summary>
        /// Whether the printer with the given settings (print mode) has a calibration in the
        /// step's calibration set.
        /// </summary>
        public bool CheckPrinterSettings(object iPrinterBaseObj)
        {
            PrinterBase printer = (PrinterBase)iPrinterBaseObj;
            if (_caliContainer == null)
            {
                return _cpSystem.SystemPools.PrinterPool.HasCalibration(printer);
            }
            return _cpSystem.SystemPools.PrinterPool.HasCalibration(_caliContainer, printer);
        }

        #endregion Printer settings

        #region Events

        public event EventHandler<MeasureStepPrintingEventArgs> OnPrinting
        {
            add
            {
                m_Printing += value;
                // The helper reports the progress of the real print job.
                _printHelper.PrintProgressEventHandler += value;
            }
            remove
            {
                m_Printing -= value;
                _printHelper.PrintProgressEventHandler -= value;
            }
        }

        public event EventHandler<MeasureStepPrintedEventArgs> OnPrinted
        {
            add { m_Printed += value; }
            remove { m_Printed -= value; }
        }

        private EventHandler<LoadProgressEventArgs> m_CreateMeasureStepProgress;
        private EventHandler<LoadFinishedEventArgs> m_CreateMeasureStepFinished;
        private EventHandler<LoadStartedEventArgs> m_CreateMeasureStepStarted;

        public event EventHandler<LoadProgressEventArgs> OnCreateMeasureStepProgress
        {
            add { m_CreateMeasureStepProgress += value; }
            remove { m_CreateMeasureStepProgress -= value; }
        }

        public event EventHandler<LoadFinishedEventArgs> OnCreateMeasureStepFinished
        {
            add { m_CreateMeasureStepFinished += value; }
            remove { m_CreateMeasureStepFinished -= value; }
        }

        public event EventHandler<LoadStartedEventArgs> OnCreateMeasureStepStarted
        {
            add { m_CreateMeasureStepStarted += value; }
            remove { m_CreateMeasureStepStarted -= value; }
        }

        #endregion Events
    }
}
