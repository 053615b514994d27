/*
 * Adds a background communication thread and device status tracking on top of SpectroDeviceBase.
 * Connect starts DoCommunication, which runs the derived DoCommunicationIntern. MeasureChart,
 * Cancel and Disconnect reach that thread only through the _startScan and abort flags, and derived
 * code reports progress through SetStatus, which raises StatusEvent. DoMeasurement shows the
 * measurement form modally and copies the chart's patch results into a measurement wrapper. Spot
 * readings run DoCommunicationIntern directly on the caller's thread and pick up the Lab value
 * left in _spotLab.
 */
using System;
using System.Text;
using System.Windows.Forms;
using MeasureBase.Common;

namespace MeasureBase
{
    public abstract class SpectroDeviceBase2 : SpectroDeviceBase, IMeasurementDevice
    {

      
        /// <summary>
        /// Stop flags set under lock by Cancel and Disconnect; _startScan is volatile, so a value
        /// written on one thread is seen on another.
        /// </summary>
        protected bool _abortCommThread = false;
        protected bool _abortMeasurement = false;
        protected volatile bool _startScan = false;
        
        protected System.Threading.Thread _commThread;
        protected MeasureBase.Common.Status _deviceStatus;
        /// <summary>
        /// Tells DoCommunicationIntern whether it serves a single spot reading or a chart run;
        /// DoMeasurement and GetSpotValues set it.
        /// </summary>
        protected bool _isSpotMeasurement;
        /// <summary>
        /// Lab value of the latest spot reading, read and then cleared by GetSpotValues.
        /// </summary>
        protected Lab _spotLab;
       
        #region IMeasurementDevice

        public abstract bool IsAPIVersionValid();

        public abstract bool UVCutFilterInUse
        {
            get;
        }

        public abstract InstrumentFilter InstrumentFilter
        {
            get;
        }
        

        public abstract float MinPatchSize
        {
            get;
        }

        public abstract float MaxPatchSize
        {
            get;
        }
        #endregion

        public override QUARORIO.Measurement.MeasurementDataWrapper DoMeasurement()
        {
            // With an unsupported API version the user is told and null is returned, which
            // AsyncMeasurement turns into an empty result.
            if (!IsAPIVersionValid())
            {
                MessageBox.Show(_resMgr.GetString("msgBox.InvalidAPIVersion"), _resMgr.GetString("msgBox.APICheck"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }
            
            QUARORIO.Measurement.MeasurementDataWrapper measurementData = null;
            if (CreateFormObject())
            {
                _isSpotMeasurement = false;
                // Blocks until the form closes; the chart results are read only afterwards.
                System.Windows.Forms.DialogResult dlgReturnValue = this._form.ShowDialog();
                if (this.Chart == null)
                {
                    return null;
                }
                bool retval = true;
                // A page that has results but is not finished asks the user whether to keep them,
                // worded for a cancel or for a normal close; answering No returns the wrapper
                // without any patch values.
                if (this.Chart.Current.HasResults && !this.Chart.Current.IsFinished)
                {
                    if (dlgReturnValue == DialogResult.Cancel)
                        retval = MessageBox.Show(_resMgr.GetString("msgBox.Canceled"), this._form.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes;
                    else
                        retval = MessageBox.Show(_resMgr.GetString("msgBox.NotFinished"), this._form.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes;
                }
                measurementData = new QUARORIO.Measurement.MeasurementDataWrapper(Light, Angle, Filter, (int)MeasurementDeviceType, IstMessung);
                measurementData.SetDeviceId(DeviceId);
                
                if (retval)
                {
                    Patch[] patches = this.Chart.MeasurementResults;
                    int sizeSpectrum = 0;
                    // The spectrum length is taken from the first patch and used for all patches.
                    if ((patches.Length > 0) && (patches[0].Spectrum != null))
                    {
                         sizeSpectrum = patches[0].Spectrum.Size;
                    }
                  
                    // we need to initialize the datastructure befor we transfer the values.
                    if ((patches.Length > 0) && (sizeSpectrum > 0))
                    {
                        // InitData with a spectrum size runs only when the first patch has a
                        // spectrum. Every patch must carry Lab and Cmyk objects, because the loop
                        // reads their fields directly.
                        measurementData.InitData(patches.Length, sizeSpectrum);
                    }
                    for (int i = 0; i < patches.Length; i++)
                    {
                        measurementData.SetLabResults(i, patches[i].Lab.L, patches[i].Lab.a, patches[i].Lab.b);
                        measurementData.SetCmykResults(i, patches[i].Cmyk.c, patches[i].Cmyk.m, patches[i].Cmyk.y, patches[i].Cmyk.k);
                        if (patches[i].Spectrum != null)
                        {
                            measurementData.SetSpectrumResults(i, patches[i].Spectrum.Data);
                        }
                    }
                    return measurementData;
                    
                }
                
            }
            return measurementData;
        }

        /// <summary>
        /// Checks the current page against the device's patch size limits on both axes (with a
        /// MinPatchSize of 6, a 5 by 8 patch fails as too small), then confirms that the required
        /// layout entries exist.
        /// </summary>
        public bool IsChartOK()
        {
            if ((this.Chart.Current.PatchSizeX < this.MinPatchSize) || (this.Chart.Current.PatchSizeY < this.MinPatchSize))
            {
                MessageBox.Show(this._resMgr.GetString("PatchesToSmall"));
                return false;
            }
            if ((this.Chart.Current.PatchSizeX > this.MaxPatchSize) || (this.Chart.Current.PatchSizeY > this.MaxPatchSize))
            {
                MessageBox.Show(this._resMgr.GetString("PatchesToLarge"));
                return false;
            }
            try
            {
                // The values are read only to prove that the entries exist; the catch treats an
                // ArgumentException as a missing template entry.
                double barSizeX = this.Chart.Current.GetDoubleProperty("BarSizeX:");
                double barSizeY = this.Chart.Current.GetDoubleProperty("BarSizeY:");
                double distPaper = this.Chart.Current.GetDoubleProperty("DistancePaperEdgeToBar:");
                double distBar = this.Chart.Current.GetDoubleProperty("DistBarToFirstLine:");
                double markDist = this.Chart.Current.GetDoubleProperty("MarkersDistance:");
                double markPatche = this.Chart.Current.GetDoubleProperty("MarkerPatchDistance:");
            }
            catch (ArgumentException)
            {
                MessageBox.Show(_resMgr.GetString("MissingTemplateEntries"));
                return false;
            }
            return true;
        }

        /// <summary>
        /// These accessors forward to the base class's public delegate fields, so handlers added by
        /// either route share one list.
        /// </summary>
        public event ChangedStatusEventHandler StatusEventEvent
        {
            add { StatusEvent += value; }
            remove { StatusEvent -= value; }
        }

        public event ProcessEventHandler ProcessEventEvent
        {
            add { ProcessEvent += value; }
            remove { ProcessEvent -= value; }
        }

        public event ShowQuestionBox ShowQuestionBoxDelegateEvent
        {
            add { ShowQuestionBoxDelegate += value; }
            remove { ShowQuestionBoxDelegate -= value; }
        }

        /// <summary>
        /// Sets every stop flag under lock, waits up to five seconds for the communication thread,
        /// then interrupts it if it is still running; it always returns true.
        /// </summary>
        public bool Disconnect()
        {
           lock (this)
           {
                _abortMeasurement = true;
                _abortCommThread = true;
                _startScan = false;  
           }
          _commThread.Join(5000);
            if (_commThread.IsAlive)
            {
                // Interrupt raises ThreadInterruptedException in that thread the next time it
                // blocks, which ends a wait or sleep that is not checking the flags.
                _commThread.Interrupt();
            }
            return true;
        }

        public bool IsIdle()
        {
            lock (this)
            {
                return (_deviceStatus == MeasureBase.Common.Status.Idle);
            }
        }

        public bool IsCancelPossible()
        {
            lock (this)
            {
                return (_deviceStatus == MeasureBase.Common.Status.Measuring || _deviceStatus == MeasureBase.Common.Status.WaitForPaper);
            }
        }

        /// <summary>
        /// Returns at once; the scan is started by whatever code reads _startScan.
        /// </summary>
        public bool MeasureChart()
        {
            _startScan = true;
            return true;
        }

        /// <summary>
        /// Each call starts a new thread and overwrites _commThread, so Disconnect waits only on
        /// the latest thread.
        /// </summary>
        public bool Connect()
        {
            _commThread = new System.Threading.Thread(this.DoCommunication);
            _commThread.Name = "ioCommunication";
            _commThread.Start();
            return true;
        }

        public abstract void ResetDevice();
        
        protected abstract void DoCommunicationIntern();

        //Thread to handle  Device communication
        private void DoCommunication()
        {
            // Runs on the thread started by Connect; the UI culture is set first so that messages
            // raised inside are localized.
            try
            {
                SetThreadLanguage();
                DoCommunicationIntern();
            }
            catch (Exception ioe)
            {
                // After a failure the error text is reported and the thread stays alive, checking
                // once a second for an abort flag, so Disconnect's five-second join normally sees
                // it end.
                if (ProcessEvent != null)
                {
                    ProcessEvent(this, new MeasureBase.Common.ProcessEventArgs(ioe.Message));
                }
                // wait until somebody stop me
                while (true)
                {
                    if (_abortMeasurement || _abortCommThread)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(1000);
                }
            }
            finally
            {
                // The shutdown notice and ResetDevice run on every exit, whether normal or after
                // an error.
                if (ProcessEvent != null)
                {
                    ProcessEvent(this, new MeasureBase.Common.ProcessEventArgs(MeasureBase.Common.ProcessEventArgs.ProcessStatusEnum.shutdown));
                } 
                ResetDevice();         
            }
        }

        public void Cancel()
        {
            lock(this)
            {
                // Outside the Measuring and WaitForPaper states the request is ignored.
                if (_deviceStatus == MeasureBase.Common.Status.Measuring || _deviceStatus == MeasureBase.Common.Status.WaitForPaper)
                {
                    _abortMeasurement = true;
                }
            }
        }

        protected void SetStatus(MeasureBase.Common.Status deviceStatus)
        {
            bool changed = false;
            lock (this)
            {
                // Only a real change is recorded; setting the same status twice raises no event.
                if (_deviceStatus != deviceStatus)
                {
                    _deviceStatus = deviceStatus;
                    changed = true;
                }
            }
            // The event is raised after the lock is released, so handlers never run while this
            // object is locked.
            if (changed && StatusEvent != null)
            {
                StatusEvent(this, new StatusEventArgs(deviceStatus));
            }
        }

        protected override void AbortMeasurement()
        {
            // Stopping a measurement shuts down the communication thread, so CancelMeasurement and
            // both Measure paths end with Disconnect.
            Disconnect();
        }

        protected override bool Canceled()
        {
            return false;
        }


        public override bool SetMeasurementParams(string sParamsXML)
        {
            return false;
        }

        protected override bool Open4SpotMeasurement()
        {
            // Spot measurement is accepted only for the one device id compared here; any other id
            // makes Open throw.
            if (DeviceId == "I13")
            {
                return true;
            }
            return false;
        }

        protected override void CloseSpotMeasurement()
        {
        }

        /// <summary>
        /// Runs one communication pass on the caller's thread with _isSpotMeasurement set, then
        /// reads the Lab value that pass left in _spotLab.
        /// </summary>
        protected override bool GetSpotValues(out QUARORIO.Measurement.MeasurementDataWrapper data)
        {
            _isSpotMeasurement = true;
            DoCommunicationIntern();
            // Clears an abort request so that it does not carry over into the next run.
            _abortMeasurement = false;
            data = new QUARORIO.Measurement.MeasurementDataWrapper(Light, Angle, Filter, (int)MeasurementDeviceType, IstMessung);
            data.SetDeviceId(DeviceId);
            data.InitData(1);
            if (_spotLab != null)
            {
                data.SetLabResults(0, _spotLab.L, _spotLab.a, _spotLab.b);
                // Cleared after use so that a later read without a new value reports failure
                // instead of repeating this one.
                _spotLab = null;
                return true;
            }
            // Without a value the wrapper holds zeros and false is returned, which the GetLab
            // callers turn into an ApplicationException.
            data.SetLabResults(0, 0, 0, 0);
            return false;
        }

        protected override bool WhiteReference()
        {
            return false;
        }
    }
}
