/*
 * Exposes an Fd9 reflection device to the MeasureBase framework as a COM-visible
 * SpectroDeviceBase2 and passes every hardware call to one Fd9Measure instance.
 * DoCommunicationIntern runs a polling loop that waits for _startScan and calls RegisterAndConnect
 * when the status calls for it. It then calls Run about once a second; Run maps the SDK status to
 * framework status, and ReadMeasurement copies newly measured patches into Chart.Current. Progress
 * and errors reach listeners through the two SetProcessEvent overloads and the inherited
 * SetStatus. The loop re-reads the inherited flags _startScan, _abortMeasurement and
 * _abortCommThread on each pass. After a finished part of a multi-part chart it asks for the next
 * page and waits for a signal.
 */
using System;
using System.Threading;
using System.Resources;
using System.Runtime.InteropServices;
using MeasureBase;
using MeasureBase.Common;
using static Fd9.Fd9Base;

namespace Fd9
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("07FDB63B-9DF6-43C7-9D21-F6C219532DC8")]
    public class Fd9Device : MeasureBase.SpectroDeviceBase2
    {
        #region Member Variables
        /// <summary>
        /// The single wrapper used for every register, connect, status, run and read call in this
        /// class; it is created in the constructor.
        /// </summary>
        private Fd9Measure _measureDevice;
        #endregion Member Variables

        #region Construction and destruction
        public Fd9Device()
        {
            _measureDevice = new Fd9Measure("QUARORIO Profile Editor");
            // _resMgr is shared with the form created in CreateFormObject and supplies the
            // "Error.IndexOutOfBounds" message in Run.
            _resMgr = new ResourceManager(typeof(Strings));
        }
        #endregion Construction and destruction

        #region SpectroDeviceBase2 specific
        /// <summary>
        /// Creates the form lazily: the first call builds it, and later calls keep the existing
        /// instance; the result is true in every case.
        /// </summary>
        public override bool CreateFormObject()
        {
            if (_form == null)
            {
                _form = new MeasureBase.Common.isisForm(this, _resMgr, "fd9");
            }
            return true;
        }

        public override MeasureBase.DeviceType MeasurementDeviceType
        {
            get { return DeviceType.RefDevice; }
        }

        public override string DeviceId
        {
            get { return "Fd9"; }
        }

        #region Device Parameter
        /// <summary>
        /// Together with MaxPatchSize this reports the accepted patch size range of 6 to 20.
        /// </summary>
        public override float MinPatchSize
        {
            get { return 6.0f; }
        }
        public override float MaxPatchSize
        {
            get { return 20.0f; }
        }

        public override bool UVCutFilterInUse
        {
            get { return true; }
        }

        /// <summary>
        /// The filter enum is the inherited Filter value offset by 4, so Filter 0 maps to enum
        /// value 4; ReadMeasurement uses the same offset, so the reported filter matches the one
        /// sent to the device.
        /// </summary>
        public override InstrumentFilter InstrumentFilter
        {
            get { return (InstrumentFilter)(Filter + 4); }
        }
        #endregion
        #endregion SpectroDeviceBase2 specific

        #region MeasurementBase related methods
        /// <summary>
        /// Only marks the object initialised; the device is first contacted when the communication
        /// loop calls RegisterAndConnect.
        /// </summary>
        public override void Init()
        {
            _isInit = true;
        }

        public override bool IsAPIVersionValid()
        {
            try
            {
                return _measureDevice.IsAPIVersionValid();
            }
            catch
            {
                // An exception during the version check counts as a valid version, so a failing
                // check does not block the device.
                return true;
            }
        }
        #endregion MeasurementBase related methods

        #region SpectroDeviceBase
        /// <summary>
        /// Communication loop with the device:
        /// <list type="number">
        /// <item><description>Wait for the start signal</description></item>
        /// <item><description>Register and connect the device if necessary</description></item>
        /// <item><description>Poll the device status and read the measurements</description></item>
        /// <item><description>Ask for the next page of a multi-part chart</description></item>
        /// </list>
        /// </summary>
        protected override void DoCommunicationIntern()
        {
            SetStatus(Status.INIT_PROP_LIST);
            SetProcessEvent(MeasureBase.Common.ProcessEventArgs.ProcessStatusEnum.WAITING_FOR_ACTION);
            do
            {
                bool abortMeasurementForCancelation = false;

                #region wait for signal
                // While no scan is requested, the loop checks both abort flags once a second and
                // returns without the SAVE_DATA event.
                if (!(_startScan))
                {
                    if (_abortMeasurement)
                    {
                        return;
                    }
                    if (_abortCommThread)
                    {
                        return;
                    }
                    Thread.Sleep(1000);
                    continue;
                }
                #endregion wait for signal

                try
                {
                    do
                    {
                        // CONNECTED is among the states that trigger registration, and the cancel
                        // path, the finally block and a failed status query in Run all set
                        // CONNECTED, so each of them leads to a fresh register and connect on the
                        // next pass.
                        if ((_deviceStatus == Status.CONNECTED) ||
                            (_deviceStatus == Status.MEASURMENTDEVICE_NOT_CONNECTED) ||
                            (_deviceStatus == Status.DISCONNECTED))
                        {
                            RegisterAndConnect();
                        }

                        // Run can set abortMeasurementForCancelation through the ref, and that
                        // value decides how CancelMeasurement is called below and in the finally
                        // block.
                        _startScan = Run(ref abortMeasurementForCancelation);

                        #region was device impactibly canceled
                        // The inner loop does not test _startScan, so after a false result it
                        // cancels, re-registers on the next pass and polls again until an exit
                        // condition below holds.
                        if (!_startScan)
                        {
                            _measureDevice.CancelMeasurement(abortMeasurementForCancelation);
                            SetStatus(Status.CONNECTED);
                        }
                        #endregion

                        // && binds tighter than ||, so this reads as: either abort flag, or a
                        // chart exists and its current part is finished.
                        if (_abortMeasurement || _abortCommThread || (Chart != null) && Chart.Current.IsFinished)
                        {
                            break;
                        }
                        Thread.Sleep(1000);
                    }
                    while (true);
                }
                catch (Exception ex)
                {
                    // disconnect and delete instance
                    SetProcessEvent(ex.Message);
                    // After an exception the thread stays here until an abort flag is set, so the
                    // error message stays visible and no retry happens.
                    while (true)
                    {
                        // wait until measurement is cancel
                        if (_abortMeasurement || _abortCommThread)
                        {
                            break;
                        }
                        Thread.Sleep(1000);
                    }
                }    
                #region finallyblock
                finally
                {
                    // Runs after both a normal exit and an exception, so the device is always told
                    // to cancel and the status returns to CONNECTED.
                    _measureDevice.CancelMeasurement(abortMeasurementForCancelation);
                    SetStatus(Status.CONNECTED);
                } 
                #endregion finallyblock

                #region measurement aborted
                // Aborts, a missing chart or an unfinished part end the thread without SAVE_DATA;
                // only the last part breaks out to SAVE_DATA, e.g. PartNo 2 of MultipleParts 2
                // breaks, while PartNo 1 of 2 goes on to ask for the next page.
                if (_abortMeasurement) { return; }
                if (_abortCommThread) { return; }
                if (Chart == null) { return; }
                if (!Chart.Current.IsFinished) { return; }
                if (Chart.Current.PartNo >= Chart.Current.MultipleParts) { break; }
                #endregion

                // On a yes the status and signal are reset, "next" is announced and the thread
                // blocks in WaitForSignal before scanning again; on a no, clearing _startScan
                // sends the loop back to idle until an abort flag is set.
                if (Ask4NextPage())
                {
                    SetStatus(Status.INIT_PROP_LIST);
                    ResetSignal();
                    SetProcessEvent(MeasureBase.Common.ProcessEventArgs.ProcessStatusEnum.next);
                    WaitForSignal(-1);
                }
                else
                {
                    _startScan = false;
                }
            }
            while (true);
            // Reached only through the break for the last part of a finished chart.
            SetProcessEvent(MeasureBase.Common.ProcessEventArgs.ProcessStatusEnum.SAVE_DATA);
        }

        /// <summary>
        /// Connect to the device, to do before start a communications. 
        /// </summary>
        private bool RegisterAndConnect()
        {
            // The status is set to not connected first, so listeners see the connect phase even if
            // the first Register call succeeds.
            SetStatus(Status.MEASURMENTDEVICE_NOT_CONNECTED);
            SetProcessEvent(MeasureBase.Common.ProcessEventArgs.ProcessStatusEnum.CONNECTING);

            FD9_DeviceData deviceData = new FD9_DeviceData();
            #region detect devices
            KmResult resultValue;
            // Register failures are reported and retried every second; a successful call with an
            // empty target means no device was found yet and is retried every 500 ms. Only a
            // non-empty target leaves the loop.
            while (!_abortCommThread)
            {
                resultValue = _measureDevice.Register(out deviceData);
                if (resultValue != KmResult.Success)
                {
                    SetStatus(Status.DISCONNECTED);
                    SetProcessEvent(_measureDevice.Translate(resultValue));
                    Thread.Sleep(1000);
                    continue;
                }
                // target is a character array, turned into a string only to test whether any
                // device name was returned.
                if (!string.IsNullOrEmpty(new string(deviceData.target)))
                {
                    break;
                }
                Thread.Sleep(500);
            }
            #endregion
            #region connect to devices
            // Both loops end early on _abortCommThread, and the method then still sets
            // INIT_PROP_LIST and returns true; the caller ignores the result.
            while (!_abortCommThread)
            {
                KmResult connectResultValue = _measureDevice.Connect(deviceData);
                if (connectResultValue == KmResult.Success)
                {
                    break;
                }
                // some error diagnostic
                FD9_Status status;
                // On a failed connect the device status is queried for a more specific message: if
                // that query fails, the connect error is shown instead.
                KmResult statusResultValue = _measureDevice.GetStatus(out status);
                SetStatus(Status.CONNECTED);
                if (statusResultValue != KmResult.Success)
                {
                    SetProcessEvent(_measureDevice.Translate(connectResultValue));
                }
                else
                {
                    SetProcessEvent(_measureDevice.Translate(status.sdkStatus));
                }
                Thread.Sleep(500);
            }
            #endregion
            SetStatus(Status.INIT_PROP_LIST);
            SetProcessEvent(MeasureBase.Common.ProcessEventArgs.ProcessStatusEnum.WAITING_FOR_ACTION);
            return true;
        }

        /// <summary>
        /// Does one polling step and returns true to keep scanning, or false when the caller should
        /// cancel the measurement and reset.
        /// </summary>
        private bool Run(ref bool stopMeasurementForBreak)
        {
            FD9_Status status;
            KmResult statusResultValue = _measureDevice.GetStatus(out status);
            if (statusResultValue != KmResult.Success)
            {
                // A failed status query sets CONNECTED, which makes DoCommunicationIntern register
                // and connect again; a failed Run below sets INIT_PROP_LIST instead, which does
                // not.
                SetStatus(Status.CONNECTED);
                SetProcessEvent(_measureDevice.Translate(statusResultValue));
                return false;
            }
            bool isNewStatus = false;
            // Besides checking the status, this call reports through isNewStatus whether the state
            // changed and through stopMeasurementForBreak how a cancel should be done.
            statusResultValue = _measureDevice.Run(status, ref stopMeasurementForBreak, ref isNewStatus);
            if (statusResultValue != KmResult.Success)
            {
                SetStatus(Status.INIT_PROP_LIST);
                SetProcessEvent(_measureDevice.Translate(statusResultValue));
                return false;
            }
            switch (status.sdkStatus)
            {
                case FD9_eSDKStatus.SDK_WAIT_NO_AUTHORITY:
                case FD9_eSDKStatus.SDK_WAIT_AUTHORITY:
                    SetStatus(Status.WAITING_FOR_ACTION);
                    SetProcessEvent(MeasureBase.Common.ProcessEventArgs.ProcessStatusEnum.WAITING_FOR_BRINGICC);
                    break;
                // During feed, capture and patch recognition the current chart part is reset on
                // every poll, so readings are stored only once the measure states are reached.
                case FD9_eSDKStatus.SDK_RUN_FEED:
                case FD9_eSDKStatus.SDK_WAIT_FEED_COMPLETION:
                case FD9_eSDKStatus.SDK_RUN_CAPTURE:
                case FD9_eSDKStatus.SDK_WAIT_CAPTURE_COMPLETION:
                case FD9_eSDKStatus.SDK_RUN_PATCHRECOG:
                case FD9_eSDKStatus.SDK_WAIT_PATCHRECOG_COMPLETION:
                    Chart.Current.Reset();
                    SetStatus(Status.WAITING_FOR_USER1ACTION);
                    SetProcessEvent(MeasureBase.Common.ProcessEventArgs.ProcessStatusEnum.WAITING_FOR_ACTION);
                    break;
                // Here a state change ends the step before any reading, and the device's patch
                // count must equal the chart's patch list; otherwise an index error is reported.
                case FD9_eSDKStatus.SDK_RUN_MEASURE:
                case FD9_eSDKStatus.SDK_WAIT_CANCEL_COMPLETION:
                    {
                        if (isNewStatus)
                        {
                            SetStatus(Status.INIT_PROP_LIST);
                            SetProcessEvent(MeasureBase.Common.ProcessEventArgs.ProcessStatusEnum.WAITING_FOR_ACTION);
                            return false;
                        }
                        if (_measureDevice.MeasureablePatchCount != Chart.Current.PatchList.Count)
                        {
                            SetStatus(Status.INIT_PROP_LIST);
                            SetProcessEvent(_resMgr.GetString("Error.IndexOutOfBounds"));
                            return false;
                        }
                        SetStatus(Status.MEASURING);
                        uint pt_count = status.measuredCounts;
                        if (ProcessEvent != null)
                        {
                            // The progress value is the row reached, by integer division of
                            // measured patches by columns: 25 patches over 10 columns gives row 2.
                            ProcessEvent(this, new MeasureBase.Common.ProcessEventArgs(
                                (int)(pt_count / Chart.Current.NoOfColumns),
                                0));
                        }
                        if (!ReadMeasurement(pt_count))
                        {
                            if (ProcessEvent != null)
                            {
                                ProcessEvent(this, new MeasureBase.Common.ProcessEventArgs(
                                    MeasureBase.Common.ProcessEventArgs.ProcessStatusEnum.canceled));
                            }
                            return false;
                        }
                        break;
                    }
                // Unlike the case above, patches are read before the isNewStatus check, so the
                // last patches measured before completion are stored before the step returns
                // false.
                case FD9_eSDKStatus.SDK_WAIT_MEASURE_COMPLETION:
                    {
                        SetStatus(Status.MEASURING);
                        uint pt_count = status.measuredCounts;

                        if (ProcessEvent != null)
                        {
                            ProcessEvent(this, new MeasureBase.Common.ProcessEventArgs(
                                (int)(pt_count / Chart.Current.NoOfColumns),
                                0));
                        }
                        if (!ReadMeasurement(pt_count))
                        {
                            if (ProcessEvent != null)
                            {
                                ProcessEvent(this, new MeasureBase.Common.ProcessEventArgs(
                                    MeasureBase.Common.ProcessEventArgs.ProcessStatusEnum.canceled));
                            }
                            return false;
                        }

                        if (isNewStatus)
                        {
                            SetStatus(Status.INIT_PROP_LIST);
                            SetProcessEvent(MeasureBase.Common.ProcessEventArgs.ProcessStatusEnum.WAITING_FOR_ACTION);
                            return false;
                        }
                        break;
                    }
                // Error states only report the translated SDK status here; whether the step then
                // fails depends on the isNewStatus check below.
                case FD9_eSDKStatus.SDK_WAIT_ERROR_COVEROPEN:
                case FD9_eSDKStatus.SDK_WAIT_ERROR_PAPERJAM:
                case FD9_eSDKStatus.SDK_WAIT_ERROR_COMMUNICATION:
                case FD9_eSDKStatus.SDK_WAIT_ERROR_PREMEASURE:
                case FD9_eSDKStatus.SDK_WAIT_ERROR_MEASURE:
                case FD9_eSDKStatus.SDK_WAIT_ERROR_SENSOR:
                case FD9_eSDKStatus.SDK_WAIT_ERROR_CALCULATION:
                case FD9_eSDKStatus.SDK_WAIT_ERROR_CHARTTOOLONG:
                case FD9_eSDKStatus.SDK_WAIT_ERROR_MEMORY:
                case FD9_eSDKStatus.SDK_WAIT_ERROR_FATAL:
                    SetStatus(Status.INIT_PROP_LIST);
                    SetProcessEvent(_measureDevice.Translate(status.sdkStatus));
                    break;
            }
            // Any state change not already handled ends the step with a canceled event, which
            // makes the caller cancel the measurement.
            if (isNewStatus)
            {
                if (ProcessEvent != null)
                {
                    ProcessEvent(this, new MeasureBase.Common.ProcessEventArgs(
                        MeasureBase.Common.ProcessEventArgs.ProcessStatusEnum.canceled));
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// read measurement from measurement device
        /// </summary>
        /// <param name="measuredCounts">number of patches measured by the device so far</param>
        /// <returns>true for success; false for error</returns>
        private bool ReadMeasurement(uint measuredCounts)
        {
            // Reads only patches not yet stored: with PatchesSet 12 and measuredCounts 15, indices
            // 12, 13 and 14 are read; when nothing is new it returns at once without setting
            // parameters.
            if (Chart.Current.PatchesSet >= measuredCounts)
            {
                return true;
            }
            // The filter uses the same offset of 4 as the InstrumentFilter property, and filter
            // and light are passed by enum name.
            InstrumentFilter procFilter = (InstrumentFilter)(Filter + 4);
            InstrumentLight procLight = (InstrumentLight)Light;
            KmResult resultValue = _measureDevice.SetMeasureParameters(Angle, procFilter.ToString(), procLight.ToString());
            if (resultValue != KmResult.Success)
            {
                SetProcessEvent(_measureDevice.Translate(resultValue));
                return false;
            }
            for (UInt32 i = (UInt32)Chart.Current.PatchesSet; i < (UInt32)measuredCounts; i++)
            {
                int column, ordinalNo;
                float[] colorData;
                // Each patch needs two calls, tristimulus then spectrum; both return ordinal and
                // column, and the values from the spectrum call are the ones used to place the
                // result.
                resultValue = _measureDevice.GetTriStimulus((int)i, out colorData, out ordinalNo, out column);
                if (resultValue != KmResult.Success)
                {
                    // A failure stops the batch; patches stored earlier in the loop are kept, and
                    // the error message is shown.
                    SetProcessEvent(_measureDevice.Translate(resultValue));
                    return false;
                }
                float[] spectralData;
                resultValue = _measureDevice.GetSpectrum((int)i, out spectralData, out ordinalNo, out column);
                if (resultValue != KmResult.Success)
                {
                    SetProcessEvent(_measureDevice.Translate(resultValue));
                    return false;
                }
                // The first three tristimulus values form the Lab value stored together with the
                // spectrum.
                Chart.Current.SetMeasurement(ordinalNo, column, new Lab(colorData[0], colorData[1], colorData[2]), new Spectrum(spectralData));
            }
            return true;
        }

        /// <summary>
        /// set process event
        /// </summary>
        /// <param name="stat">given process status</param>
        private void SetProcessEvent(MeasureBase.Common.ProcessEventArgs.ProcessStatusEnum stat)
        {
            // Does nothing without subscribers; the status is sent with both numeric values zero.
            if (ProcessEvent != null)
            {
                ProcessEvent(this, new MeasureBase.Common.ProcessEventArgs(stat, 0, 0));
            }
        }

        /// <summary>
        /// set process event 
        /// </summary>
        /// <param name="errormessage">given error message</param>
        private void SetProcessEvent(string errormessage)
        {
            // Error text from the device or resources reaches listeners through this overload.
            if (ProcessEvent != null)
            {
                ProcessEvent(this, new MeasureBase.Common.ProcessEventArgs(errormessage));
            }
        }

        /// <summary>
        /// Reset Device
        /// </summary>
        public override void ResetDevice()
        {
            // Resetting needs no device action in this class; the method returns at once.
            return;
        }
        #endregion
    }
}
