/*
 * Supplies the shared device logic behind several measurement interfaces and leaves device access
 * to abstract members such as DoMeasurement, GetSpotValues and Init. The chart Measure starts a
 * worker thread that runs DoMeasurement and passes the XML result to the caller's result
 * interface. The template Measure runs DoMeasurement on the calling thread and copies the Lab and
 * CMYK values into memory it allocates for the caller. Open, GetLab and Close drive single spot
 * readings. Both Measure paths throw unless _isInit is true, and SetTemplate loads the chart page
 * and then signals _waitHandle for code waiting in WaitForSignal.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MeasureBase
{
    public abstract class SpectroDeviceBase :  IMultiMeasure2, IMeasureTemplate, IXMLMeasure
                                             , ISpektralphotometer3, ISpektralphotometer4, IMeasureParams
    {
        /// <summary>
        /// Set by Set(string) and returned by DlgCaption; it is empty until then.
        /// </summary>
        protected string _caption = "";
        private bool m_bDEBUG_FunctionTrace = false;
        /// <summary>
        /// Public delegate fields that derived code invokes; SpectroDeviceBase2 also exposes them
        /// as events, so both routes add to the same invocation list.
        /// </summary>
        public MeasureBase.Common.ChangedStatusEventHandler StatusEvent;
        public MeasureBase.Common.ProcessEventHandler ProcessEvent;
        public MeasureBase.Common.ShowQuestionBox ShowQuestionBoxDelegate;
        /// <summary>
        /// Supplies the localized argument messages for the chart Measure, keyed on the Strings
        /// type; the question boxes use _resMgr instead, which is not assigned in this class.
        /// </summary>
        private System.Resources.ResourceManager _resourceManager;
 

        /// <summary>
        /// Caller's callback objects, stored by the chart Measure and cleared once AsyncMeasurement
        /// has delivered a result, so each run reports at most once.
        /// </summary>
        private IMultiMeasureResult3 _measureResultInterface = null;
        private IMeasureParams _measureParams = null;
        private System.Threading.Thread _measureThread;
        /// <summary>
        /// Manual-reset event: once Signal sets it, every WaitForSignal returns at once until
        /// ResetSignal clears it.
        /// </summary>
        private System.Threading.EventWaitHandle _waitHandle = new System.Threading.ManualResetEvent(false);
       
        /// <summary>
        /// Target CMYK values of the current job, copied from the caller in Measure and pushed into
        /// the chart by both Measure and CreateChartObject.
        /// </summary>
        protected CMYK[] _toMeasure;
        protected MultiChart _chart;
        protected bool _isInit;
        protected string _templateFileName;

        protected Form _form;
        protected System.Resources.ResourceManager _resMgr;

        private ushort _light = 0;
        private ushort _filter = 0;
        private ushort _angle = 0;
        private bool _isSampleMeasurement;
        private bool m_bSpotMeasurementOpen = false;
        public abstract bool CreateFormObject();
        public abstract QUARORIO.Measurement.MeasurementDataWrapper DoMeasurement();
        protected abstract bool Canceled();
        protected abstract void AbortMeasurement();
        public abstract bool SetMeasurementParams(string sParamsXML);
        protected abstract bool Open4SpotMeasurement();
        protected abstract void CloseSpotMeasurement();
        protected abstract bool GetSpotValues(out QUARORIO.Measurement.MeasurementDataWrapper data);
        protected abstract bool WhiteReference();
        public abstract DeviceType MeasurementDeviceType { get; }
        public abstract String DeviceId { get; }
        public abstract void Init();
        
        public SpectroDeviceBase()
        {
            _resourceManager = new System.Resources.ResourceManager(typeof(Strings));

        }

        public MultiChart Chart
        {
            get
            {
                return _chart;
            }
        }

        public string TemplateFileName
        {
            get
            {
                return _templateFileName;
            }
        }

        public virtual string DlgCaption
        {
            get
            {
                return _caption;
            }
        }

        public ushort Light
        {
            get
            {
                return _light;
            }
        }

        public ushort Filter
        {
            get
            {
                return _filter;
            }
            set
            {
                _filter = value;
            }
        }

        public ushort Angle
        {
            get
            {
                return _angle;
            }
        }

        public bool IstMessung
        {
            get
            {
                return _isSampleMeasurement;
            }
        }
        
          
        public virtual bool SetTemplate(string templateFileName)
        {
            // Passing the current name again returns success without reloading the chart or
            // signaling.
            if (_templateFileName == templateFileName)
            {
                return true;
            }
            else
            {
                _templateFileName = templateFileName;
            }
            bool retval = CreateChartObject();
            // Signal fires whether or not loading succeeded, so waiters wake even when retval is
            // false.
            Signal();
            return retval;

        }

        protected virtual bool CreateChartObject()
        {
            // A null or empty name clears the chart and still counts as success.
            if (string.IsNullOrEmpty(_templateFileName))
            {
                _chart = null;
                return true;
            }
            // A new chart replaces the current one when none exists, or when the file exists and
            // the current chart does not hold that page yet; otherwise the page is loaded again
            // into the existing chart.
            if (_chart == null || (!_chart.HasPart(_templateFileName) && System.IO.File.Exists(_templateFileName)))
                _chart = new MultiChart();

            // A missing file or a failed load returns false but keeps whatever _chart now refers
            // to, which may be a freshly created empty chart.
            if (System.IO.File.Exists(_templateFileName) && _chart.LoadPage(_templateFileName))
            {
                _chart.SetPatchesToMeasure(_toMeasure);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the calling thread's UI culture from the Language value under the local-machine
        /// software key, so resource lookups on that thread use that language.
        /// </summary>
        public static void SetThreadLanguage()
        {
            int language = 0;
            string regRootPath = "SOFTWARE\\QUARORIO";
            string strLanguage = ValleTro.Tools.RegTool.ReadRegistryStringLocalMachine(regRootPath, "Language", "0");
            try
            {
                // A value that is not an integer falls back to German, and a number that matches
                // no case below selects the invariant culture.
                language = Convert.ToInt32(strLanguage);
            }
            catch (Exception)
            {
                language = (int)ValleTro.Common.Language.German;
            }

            switch(language)
            {
                case (int)ValleTro.Common.Language.Korean:     System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("ko-KR", false); break;
                case (int)ValleTro.Common.Language.Japanese:   System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("ja-JP", false); break;
                case (int)ValleTro.Common.Language.Chinese_T:  System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("zh-TW", false); break;
                case (int)ValleTro.Common.Language.Chinese_S:  System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("zh-CN", false); break;
                case (int)ValleTro.Common.Language.Italian:    System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("it-IT", false); break;
                case (int)ValleTro.Common.Language.Spanish:    System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("es-ES", false); break;
                case (int)ValleTro.Common.Language.French:     System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("fr-FR", false); break;
                case (int)ValleTro.Common.Language.German:     System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("de-DE", false); break;
                default:                                        System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("", false); break; // Invariant language
            }
        }

        /// <summary>
        /// The values passed to the result interface's SetParams after an asynchronous measurement;
        /// overrides can report their own settings.
        /// </summary>
        protected virtual int GetParam1()
        {
            return 0;
        }

        protected virtual int GetParam2()
        {
            return 1;
        }

        /// <summary>
        /// The result of WaitOne is dropped, so this returns the same way after a signal or after
        /// the timeout.
        /// </summary>
        protected virtual void WaitForSignal(int miliseconds)
        {
            _waitHandle.WaitOne(miliseconds);
        }

        protected virtual void Signal()
        {
            _waitHandle.Set();
        }

        protected virtual void ResetSignal()
        {
            _waitHandle.Reset();
        }     

        protected virtual bool Ask4WrongFilterType(bool uv)
        {
            // With no question handler registered, the answer is taken as no.
            if (ShowQuestionBoxDelegate == null)
            {
                return false;
            }
            string sLine;
            // uv true selects the NonUV message and false selects the UV one.
            if (uv)
            {
                sLine = _resMgr.GetString("msgBox.WrongFilterTypeNonUV");
            }
            else
            {
                sLine = _resMgr.GetString("msgBox.WrongFilterTypeUV");
            }
           
            return ShowQuestionBoxDelegate(sLine);
        }

        protected virtual bool Ask4Retry(string deviceErrorMessage)
        {
            if (ShowQuestionBoxDelegate == null)
            {
                return false;
            }
             
            string line = _resMgr.GetString("msgBox.retry");

            return ShowQuestionBoxDelegate(line);
        }       

        protected virtual bool Ask4NextPage()
        {
            string line = _resMgr.GetString("msgBox.next");
            return ShowQuestionBoxDelegate(line);
        }

        #region IMultiMeasure2

        /// <summary>
        /// Stores the optical settings before the abstract Init runs, so a derived Init can read
        /// them through Light, Angle and Filter.
        /// </summary>
        public void Init(ushort light, ushort angle, ushort filter)
        {
            _angle = angle;
            _filter = filter;
            _light = light;
            Init();            
        }
        
        public void Measure(_cmyk[] toMeasure, uint noOfElements, bool bSamplesMeasurement, object pResultInterface)
        {
           
            // An empty job is rejected with the localized NoElements message, filled with the
            // Sample text when bSamplesMeasurement is true and with the Target text otherwise.
            if (noOfElements == 0)
            {
                String kind;
                if (bSamplesMeasurement)
                {
                    kind = _resourceManager.GetString("comInterface.Sample");
                }
                else
                {
                    kind = _resourceManager.GetString("comInterface.Target");
                }
                throw new ArgumentException(string.Format(_resourceManager.GetString("comInterface.NoElements"), kind));
            }

             if (!_isInit)
            {
                  throw new InvalidOperationException();
            }
             
            int i = 0;
            // The copy is sized by noOfElements: more source entries than that make SetValue
            // throw, and fewer leave the tail at its default.
            _toMeasure = new CMYK[noOfElements];
            foreach (_cmyk cmyk in toMeasure)
            {
                _toMeasure.SetValue(new CMYK(cmyk.c, cmyk.m, cmyk.y, cmyk.k), i++);
            }

            if (_chart != null)
            {
                _chart.SetPatchesToMeasure(_toMeasure);
            }
            _isSampleMeasurement = bSamplesMeasurement;
            // pResultInterface must implement both interfaces, or a cast throws before any thread
            // starts.
            _measureResultInterface = (IMultiMeasureResult3) pResultInterface;
            _measureParams = (IMeasureParams) pResultInterface;
               
            // Measure returns as soon as the thread starts; the result arrives later on that
            // worker thread through MeasurementResult.
            _measureThread = new System.Threading.Thread(this.AsyncMeasurement);
            _measureThread.Name = "asyncMeasurement";
            _measureThread.Start();
        }       

        public void CancelMeasurement()
        {
            // Asks the device to stop, then blocks until the worker thread has finished, including
            // its result callback.
            AbortMeasurement();
            if (_measureThread != null)
            {
                _measureThread.Join();
            }
        }

        public virtual void SetParams(int param1, int param2)
        {
        }  
#endregion
      

        #region IMeasureTemplate

        /// <summary>
        /// Stores the settings, runs the three-argument Init (which stores them again and calls the
        /// abstract Init), then loads the template.
        /// </summary>
        public void Init(ushort Licht, ushort Winkel, ushort Filter, string templateName)
        {
            _light = Licht;
            _filter = Filter;
            _angle = Winkel;
            Init( Licht,  Winkel,  Filter);
            SetTemplate(templateName);
        }

        // not supported
        public void GetFields(IntPtr pCount, IntPtr pResults)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// pResults points to a pointer slot that must be null on entry; on success that slot
        /// receives a CoTaskMem block of Lab results for the caller to free, and pCount receives
        /// the number of entries.
        /// </summary>
        public unsafe void Measure( Boolean bIstMessung, IntPtr pCount, IntPtr pResults)
        {
          
            try
            {
                unsafe
                {
                    _labResult** pLabResult = (_labResult**)pResults.ToPointer();
                    // Short-circuiting checks pCount and pResults first, so *pLabResult is read
                    // only when pResults is non-zero.
                    if (IntPtr.Zero == pCount || IntPtr.Zero == pResults || null != *pLabResult)
                    {
                        throw new ArgumentException();
                    }
                    
                    _labResult[] labResults  = MeasureManaged(bIstMessung);
                    if (labResults != null)
                    {
                        // The IntPtr returns to free the unmanaged memory which
                        // cannot be downcast. Therefore you cannot write simply
                        // *pResults = Marshal.AllocCoTaskMem...
                        *pLabResult = (_labResult*)Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(_labResult)) * labResults.Length).ToPointer();
                        // Each struct is marshaled into the next slot; with three results the
                        // block is three times Marshal.SizeOf(_labResult) bytes long.
                        _labResult* pTmpLabResult = *pLabResult;
                        for (int i = 0; i < labResults.Length; i++)
                        {                       
                            Marshal.StructureToPtr(labResults[i], (IntPtr)pTmpLabResult, false);
                            pTmpLabResult++;
                        }
                        *(int*)pCount.ToPointer() = labResults.Length;
                    }
                }
            }
            finally
            {
                // Stops the device whether or not the measurement succeeded; MeasureManaged does
                // the same in its own finally, so AbortMeasurement runs twice per call and has to
                // tolerate repeated calls.
                lock(this)
                {
                    AbortMeasurement();
                }
            }
        }
      
        /// <summary>
        /// Runs a blocking DoMeasurement on the caller's thread and turns each result into a struct
        /// that holds its CMYK target and its Lab reading.
        /// </summary>
        public _labResult[] MeasureManaged(bool bIstMessung)
        {
            try
            {
                if (!_isInit)
                {
                    throw new InvalidOperationException();
                }

                QUARORIO.Measurement.MeasurementDataWrapper measurementData = DoMeasurement();
                _labResult[] labResults = new _labResult[measurementData.GetSize()];
                for (int i = 0; i < measurementData.GetSize(); i++)
                {
                    // Indexes 0-3 of the CMYK array map to c, m, y and k, and indexes 0-2 of the
                    // Lab array map to L, a and b.
                    double[] lab = measurementData.GetInputLab(i);
                    double[] cmyk = measurementData.GetCmyk(i);
                    labResults[i].c = cmyk[0];
                    labResults[i].m = cmyk[1];
                    labResults[i].y = cmyk[2];
                    labResults[i].k = cmyk[3];
                    labResults[i].L = lab[0];
                    labResults[i].a = lab[1];
                    labResults[i].b = lab[2];
                }
                return labResults;
            }
            finally
            {
                lock (this)
                {
                    AbortMeasurement();
                }
            }
        }
#endregion

        #region IXMLMeasure
        public void Set(string xml)
        {
            // The text is kept as the dialog caption and is not parsed.
            _caption = xml;
        }

        public void Get(IntPtr xml)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region ISpektralphotometer3 members

        public void Open(Int16 pwPortNo, Int32 pdwBaudrate)
        {
            // Cleared first so that a failed open leaves IsOpen reporting closed.
            m_bSpotMeasurementOpen = false;
            if (!Open4SpotMeasurement())
            {
                throw new System.ApplicationException();
            }
            m_bSpotMeasurementOpen = true;
            
        }

        public void Close()
        {
            CloseSpotMeasurement();
            m_bSpotMeasurementOpen = false;
        }

        public void GetDeviceName(out string pbstrDeviceName)
        {
            pbstrDeviceName = "XRite DTP20 Pulse";
        }

        public void IsSpectroScan()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reports state through an exception: it returns when open and throws ApplicationException
        /// when not.
        /// </summary>
        public void IsOpen()
        {
            if (!m_bSpotMeasurementOpen)
            {
                throw new System.ApplicationException();
            }
        }

        public void GetLab(out string xml)
        {
            xml = string.Empty;
            QUARORIO.Measurement.MeasurementDataWrapper data;
            if (GetSpotValues(out data))
            {
                xml = data.GetXml();
            }
            else
            {
                throw new System.ApplicationException();
            }
        }

        /// <summary>
        /// The coordinates are not used; this is a plain spot reading.
        /// </summary>
        public void GetLABAtPoint(double x, double y, out string xml)
        {
            this.GetLab(out xml);
        }

        public void GetLab(out double pd_L, out double pd_a, out double pd_b)
        {
            QUARORIO.Measurement.MeasurementDataWrapper data;
            if (GetSpotValues(out data))
            {
                // Only the first entry of the spot data is read.
                double[] lab = data.GetLab(0, 100);
                pd_L = lab[0];
                pd_a = lab[1];
                pd_b = lab[2];
            }
            else
            {
                throw new System.ApplicationException();
            }
        }

        public void GetLABAtPoint(double x, double y, out double pd_L, out double pd_a, out double pd_b)
        {
            GetLab(out pd_L, out pd_a, out pd_b);
        }

        public void DoWhiteReferenz()
        {
            // The success flag from WhiteReference is discarded, so a failed reference raises
            // nothing here.
            WhiteReference();
        }

        #endregion
        #region ISpektralphotometer4 members
        public virtual void get_serial_no(out string pbstrSerialNo)                                           
        {                                                         
            throw new NotSupportedException();                                
        }

        public void SetDeviceOnline()                         
        {                                                     
            throw new NotSupportedException();                        
        }

        public void SetDeviceOffline()                        
        {                                                     
            throw new NotSupportedException();                        
        }

        public void MoveHome()                                
        {                                                     
            throw new NotSupportedException();                        
        }

        public void CheckReferencePoint(double in_x, double in_y, out double pdOut_x, out double pdOut_y, int withSight, string bstrPrompt)
        {                                                         
            throw new NotSupportedException();                                
        }

        public void CheckFieldWithSight(double x,
                                         double y)            
        {                                                     
            throw new NotSupportedException();                        
        }
        #endregion

        /// <summary>
        /// Worker body started by the chart Measure; it always tries to deliver a result, which is
        /// an empty string when DoMeasurement throws or returns null.
        /// </summary>
        private void AsyncMeasurement()
        {
            // A new thread does not take the caller's UI culture, so the configured language is
            // applied before any dialog or resource lookup runs on it.
            SetThreadLanguage();

            string xmlResults = string.Empty;            
            try
            {
              
                QUARORIO.Measurement.MeasurementDataWrapper measurementData = DoMeasurement();
                measurementData.SetResultState((uint)QUARORIO.Measurement.MeasurementDataWrapper.ResultState.Ok);
                xmlResults = measurementData.GetXml();
            }
            catch (Exception)
            {
            }
            finally
            {
                try
                {
                    if (null != _measureResultInterface)
                    {
                        // The result is sent before SetParams. Both references are then cleared,
                        // or cleared in the catch if a callback throws, so a later run cannot
                        // report to this caller.
                        _measureResultInterface.MeasurementResult(xmlResults);
                       if (null != _measureParams)
                       {
                                _measureParams.SetParams(GetParam1(), GetParam2());
                       }
                       
                        _measureResultInterface = null;
                        _measureParams = null;
                    }
                } 
                catch (Exception)
                {
                    _measureResultInterface = null;
                    _measureParams = null;
                }
            }
        }
    }

   
}
