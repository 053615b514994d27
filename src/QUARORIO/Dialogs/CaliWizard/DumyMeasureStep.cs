/*
 * Provides a measure step for the calibration wizard that builds chart pages from template
 * strings, reports printing through events without driving a printer, and derives error figures by
 * comparing patch colors with measured Lab values. A constructor stores the device and wraps the
 * templates into a chart setting string. LoadData must run before Chart, Profile or CalculateError
 * are used, since it creates the chart and the temporary profile. CreateNextStep chains steps:
 * each new step gets the next count, shares the device and templates, and has its load events
 * forwarded to this step's own subscribers.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Shared.Measurement;
using QUARORIO.BasicTools;
using QUARORIO.Shared.Measurement.Devices;
using QUARORIO.Shared.Measurement.Events;
using QUARORIO.Shared.Colors;
using System.Threading;
using System.IO;


namespace QUARORIO.Dialogs.CaliWizard
{
    public class DumyMeasureStep :IMeasureStep
    {
       

        public event EventHandler<MeasureStepPrintingEventArgs> OnPrinting;

        public event EventHandler<MeasureStepPrintedEventArgs> OnPrinted;

        public event EventHandler<LoadProgressEventArgs> OnCreateMeasureStepProgress;

        public event EventHandler<LoadFinishedEventArgs> OnCreateMeasureStepFinished;

        public event EventHandler<LoadStartedEventArgs> OnCreateMeasureStepStarted;

        /// <summary>
        /// Replaced by LoadData and settable through Chart; CalculateError reads its pages.
        /// </summary>
        IChart _measureControl;
        IProfile _profile;
        MeasDeviceTagInfo device;
        IMeasureDevice _deviceMes;
        bool _hasPrint;
        /// <summary>
        /// Read by the print thread to fill the printed event; CancelPrint clears it.
        /// </summary>
        bool _makePrint;
        /// <summary>
        /// Chart setting built by the constructors and passed to the chart's Init in LoadData.
        /// </summary>
        string initsetting;
        string[] templates;
        /// <summary>
        /// Sequence number of the step in the chain; it drives the temporary profile file name.
        /// </summary>
        int count;
        int _index;

        public void LoadData()
        {
            _measureControl = new QUARORIOChart();
            QUARORIOChart chart = new QUARORIOChart();
            chart.OnLoadFinished += new EventHandler<LoadFinishedEventArgs>(chart_OnLoadFinished);
            chart.OnLoadProgress += new EventHandler<LoadProgressEventArgs>(chart_OnLoadProgress);
            chart.OnLoadStarted += new EventHandler<LoadStartedEventArgs>(chart_OnLoadStarted);

            // The handlers are attached before Init so load events raised during Init reach this
            // step's subscribers.
            chart.Init(initsetting);

            _measureControl = chart;

            _profile = new DummyProfile();
            _makePrint = true;
            // The name is one above count, so a step with count 0 uses profile_1.tmp and the next
            // step in the chain uses profile_2.tmp.
            _profile.FileName = SoftwareSuiteEnvironment.GetAppDataPathForSuite() + @"tmpprofile\profile_" + (count + 1) + ".tmp";
            _profile.IsTemporary = true;
        }




        public DumyMeasureStep(MeasDeviceTagInfo device, bool hasPrint, params string[] templates)
        {
            _hasPrint = hasPrint;
            this.device = device;
            // The device type is instantiated with a CMYK color space argument, so it needs a
            // public constructor taking that single value.
            object retval = Activator.CreateInstance(device.DeviceType, new object[] { MeasurementConstants.ColorSpace.Cmyk });

            if (retval is IMeasureDevice)
            {
                _deviceMes = (IMeasureDevice)retval;
            }
            else
            {
                throw new ArgumentNullException("Cannot create measurement device because the type is invalid.");
            }

            // Each template is wrapped without escaping; templates "a" and "b" give
            // <chartpages><chartpage>a</chartpage><chartpage>b</chartpage></chartpages>.
            initsetting = "<chartpages>";
            foreach (string s in templates)
            {
                initsetting += "<chartpage>" + s + "</chartpage>";
            }
            initsetting += "</chartpages>";


            this.templates = templates;
        }

        /// <summary>
        /// Reuses an existing device instead of creating one; CreateNextStep uses it so every step
        /// in the chain shares one device.
        /// </summary>
        public DumyMeasureStep(IMeasureDevice devicemes, MeasDeviceTagInfo device, bool hasPrint, params string[] templates)
        {
            _hasPrint = hasPrint;
            this.device = device;
            _deviceMes = devicemes;
            initsetting = "<chartpages>";
            foreach (string s in templates)
            {
                initsetting += "<chartpage>" + s + "</chartpage>";
            }
            initsetting += "</chartpages>";
            this.templates = templates;
        }

        /// <summary>
        /// Re-raises the chart's load event with this step as sender, so listeners never see the
        /// chart itself.
        /// </summary>
        void chart_OnLoadStarted(object sender, LoadStartedEventArgs e)
        {
            if (OnCreateMeasureStepStarted != null)
            {
                OnCreateMeasureStepStarted(this, e);
            }
        }

        void chart_OnLoadProgress(object sender, LoadProgressEventArgs e)
        {
            if (OnCreateMeasureStepProgress != null)
            {
                OnCreateMeasureStepProgress(this, e);
            }
        }

        void chart_OnLoadFinished(object sender, LoadFinishedEventArgs e)
        {
            if (OnCreateMeasureStepFinished != null)
            {
                OnCreateMeasureStepFinished(this, e);
            }
        }

        public IChart Chart
        {
            get
            {
                return _measureControl;
            }
            set
            {
                _measureControl = value;
            }
        }

        public IProfileData Profile
        {
            get
            {
                return _profile;
            }
        }

        public object MeasureTable
        {
            get
            {
                return null;
            }
            set
            {

            }
        }

        public bool HasPrint
        {
            get
            {
                return _hasPrint;
            }
            set
            {
                _hasPrint = value;
            }
        }

        public int Count
        {
            get
            {
                return count;
            }
            set
            {
                count = value;
            }
        }

        public int Index
        {
            get
            {
                return _index;
            }
            set
            {
                _index = value;
            }
        }

        /// <summary>
        /// Reading always gives NonLinearizable, and assigning throws.
        /// </summary>
        public PreLinState PreLinStatus
        {
            get
            {
                return PreLinState.NonLinearizable;
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public bool IsPreLinStep
        {
            get
            {
                return false;
            }
        }
        public string PreLinResultProfileName => null;

        /// <summary>
        /// Returns at once; the events are raised on a new thread, so subscribers must not assume
        /// they run on the caller's thread.
        /// </summary>
        public void Print(IChartPage chartPage, string[] labelText, bool simulatePrinting)
        {
            Thread thread = new Thread(new ParameterizedThreadStart(AsyncPrint));
            _makePrint = true;
            thread.Start(chartPage);
        }

        /// <summary>
        /// Affects only a print whose thread has not yet read the flag to build the printed event.
        /// </summary>
        public void CancelPrint(IChartPage chartPage)
        {
            _makePrint = false;
        }

        /// <summary>
        /// OnPrinted is raised only when OnPrinting also has subscribers. With printing left on,
        /// the printed event gets false then true from the flag, and each call gets a fresh Guid.
        /// </summary>
        private void AsyncPrint(object chartPage)
        {
            IChartPage retval = (IChartPage)chartPage;
            if (OnPrinting != null)
            {
                OnPrinting(this, new MeasureStepPrintingEventArgs(retval, 100));
                if (OnPrinted != null)
                {
                    OnPrinted(this, new MeasureStepPrintedEventArgs(retval, !_makePrint, _makePrint, retval.Name, Guid.NewGuid()));
                }
            }
        }


        public void Calculate()
        {

        }

        /// <summary>
        /// Needs LoadData first, as it reads the profile and the chart pages.
        /// </summary>
        public void CalculateError()
        {
            _profile.MeasureState = new QUARORIOMeasureState();
            _profile.MeasureState.ErrorValues = new Dictionary<string, double>();

            _profile.MeasureState.ErrorIDs.Add("CaliWizardAverageDeltaErrorKey");
            _profile.MeasureState.ErrorIDs.Add("CaliWizardMaxDeltaErrorKey");
            _profile.MeasureState.ErrorIDs.Add("CaliWizardAverageLuminanceDeltaErrorKey");
            _profile.MeasureState.ErrorIDs.Add("CaliWizardMaxLuminanceDeltaErrorKey");

            int nr = 0;
            double average = 0;
            double averageL = 0;
            double maxL = 0;
            double maxAll = 0;
            foreach (IChartPage page in _measureControl.Pages)
            {
                foreach (IChartPatch patch in page.Patches)
                {
                    BraraNexLab GMGLAB = MeasurementDataConversion.GetLab(page, patch, _profile.MeasurementDeviceType);
                    BraraNexLab patchLAB = BraraNexConverter.GetLabColor(patch.PositionColor);
                    // The plain mean of the absolute L, a and b differences; measured 50, 10, -5
                    // against patch 48, 13, -5 gives (2 + 3 + 0) / 3 = 1.67, with a luminance
                    // delta of 2.
                    double delta = (Math.Abs(GMGLAB.L - patchLAB.L) + Math.Abs(GMGLAB.A - patchLAB.A) + Math.Abs(GMGLAB.B - patchLAB.B)) / 3;
                    double deltaL = Math.Abs(GMGLAB.L - patchLAB.L);
                    if (deltaL > maxL) maxL = deltaL;
                    if (delta > maxAll) maxAll = delta;
                    average += delta;
                    averageL += deltaL;
                    nr++;
                }
            }
            // Each sum is divided by the patch count over all pages; with no patches both averages
            // become NaN, as 0 / 0 in double gives NaN rather than throwing.
            _profile.MeasureState.ErrorValues.Add("CaliWizardAverageDeltaErrorKey", average / nr);
            // The maxima start at 0, so they stay 0 when there are no patches.
            _profile.MeasureState.ErrorValues.Add("CaliWizardMaxDeltaErrorKey", maxAll);
            _profile.MeasureState.ErrorValues.Add("CaliWizardAverageLuminanceDeltaErrorKey", averageL / nr);
            _profile.MeasureState.ErrorValues.Add("CaliWizardMaxLuminanceDeltaErrorKey", maxL);
        }



        public IMeasureDevice MeasureDevice
        {
            get
            {
                return _deviceMes;
            }
            set
            {
                _deviceMes = value;
            }
        }

        /// <summary>
        /// Passes the cancel on to the device, which is shared by every step in a chain.
        /// </summary>
        public void Cancel()
        {
            _deviceMes.Cancel();
        }

        /// <summary>
        /// The folder is created before the new step loads so that the profile file name it sets
        /// points into an existing directory.
        /// </summary>
        public IMeasureStep CreateNextStep()
        {
            if (!Directory.Exists(SoftwareSuiteEnvironment.GetAppDataPathForSuite() + "tmpprofile"))
            {
                Directory.CreateDirectory(SoftwareSuiteEnvironment.GetAppDataPathForSuite() + "tmpprofile");
            }
            // The new step always prints, whatever this step's print setting is.
            DumyMeasureStep step = new DumyMeasureStep(_deviceMes, device, true, templates);
            // The count is set before LoadData, which uses it for the profile file name.
            step.count = count + 1;
            step.OnCreateMeasureStepFinished += new EventHandler<LoadFinishedEventArgs>(retval_OnLoadFinished);
            step.OnCreateMeasureStepProgress += new EventHandler<LoadProgressEventArgs>(retval_OnLoadProgress);
            step.OnCreateMeasureStepStarted += new EventHandler<LoadStartedEventArgs>(retval_OnLoadStarted);

            step.LoadData();
            return step;
        }

        /// <summary>
        /// Forwards the next step's load events to this step's subscribers, so a listener on the
        /// first step also hears every step created from it.
        /// </summary>
        void retval_OnLoadStarted(object sender, LoadStartedEventArgs e)
        {
            if (OnCreateMeasureStepStarted != null)
            {
                OnCreateMeasureStepStarted(this, e);
            }
        }

        void retval_OnLoadProgress(object sender, LoadProgressEventArgs e)
        {
            if (OnCreateMeasureStepProgress != null)
            {
                OnCreateMeasureStepProgress(this, e);
            }
        }

        void retval_OnLoadFinished(object sender, LoadFinishedEventArgs e)
        {
            if (OnCreateMeasureStepFinished != null)
            {
                OnCreateMeasureStepFinished(this, e);
            }
        }

        public void Finish(string outputProfile, ref LastMeasurementResults lastMeasurementResults)
        {

        }

        /// <summary>
        /// Always throws; callers must not pass printer settings to this step.
        /// </summary>
        public void SavePrinterSettings(object iPrinterBaseObj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Always throws, so a check cannot be used as a guard before printing.
        /// </summary>
        public bool CheckPrinterSettings(object iPrinterBaseObj)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
