/*
 * Polls a printer's job-accounting interface on its own thread until usage data for one job
 * arrives, then raises an event. The constructor only builds the thread, giving it the caller's
 * culture, and Start launches DoWork. DoWork calls GetJobAccount up to 640 times, with a 2-minute
 * pause between calls. It keeps the first result that succeeded, or an error built from an
 * exception thrown on the last try; otherwise it keeps a default success that carries the "info
 * not provided" text. After the loop, WorkDone is set and the event fires on the worker thread.
 */
using System;
using System.Globalization;
using System.Threading;

using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Tools;

using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.CP.JobAccounting
{
    internal class JobAccountingThread : MarshalByRefObject
    {
        #region Parameters
        /// <summary>
        /// Pause between polls in milliseconds: 120000 ms is 2 minutes.
        /// </summary>
        int WAITBETWEENPRINTERCALLS_ms = 120000; //2 Min
        /// <summary>
        /// Upper bound on GetJobAccount calls; with a 2-minute pause after each call, 640 tries
        /// make about 1280 minutes of waiting.
        /// </summary>
        int TRIES2RECEIVEJOBACCOUNTINGDATA = 640; //aprox. 24h
        private IPrinterJobAccounting _iPrinterJobAccounting;
        private Guid _jobID;
        private Thread _workerThread;
        private double _mediaUsage_SqrM;
        private double _totalInkUsage_ml;
        private IQuarorioResult _iQuarorioResult;
        private bool _workDone;
        #endregion
        #region Properties
        /// <summary>
        /// Locked on this instance, so the flag written by the worker thread is read consistently
        /// from other threads.
        /// </summary>
        public bool WorkDone
        {
            get
            {
                lock (this)
                {
                    return _workDone;
                }
            }
            set
            {
                lock (this)
                {
                    _workDone = value;
                }
            }
        }

        public IQuarorioResult QuarorioResult
        {
            get
            {
                return _iQuarorioResult;
            }
        }

        public Guid JobID
        {
            get
            {
                return _jobID;
            }
        }

        /// <summary>
        /// Written through an out parameter by each GetJobAccount call that returns normally, so
        /// after a run with no success it holds whatever the last such call wrote.
        /// </summary>
        public double MediaUsage_SqrM
        {
            get
            {
                return _mediaUsage_SqrM;
            }
        }

        public double TotalInkUsage_ml
        {
            get
            {
                return _totalInkUsage_ml;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public JobAccountingThread(Guid aJobID, IPrinterJobAccounting iPrinterJobAccounting, CultureInfo theCultureInfo)
        {
            _jobID = aJobID;
            _iPrinterJobAccounting = iPrinterJobAccounting;

            // The thread is created here but not started; Start must be called, and only once,
            // since a Thread cannot be started twice.
            _workerThread = new Thread(this.DoWork);
            _workerThread.CurrentCulture = theCultureInfo;

            _workerThread.Name = "JobAccountWorkerThread";
        }
        #endregion

        #region Methods
        public void Start()
        {
            _workerThread.Start();
        }

        public void Abort()
        {
            _workerThread.Abort();
        }

        private void DoWork()
        {
            // Default outcome, kept if no call succeeds and the last try does not throw.
            _iQuarorioResult = QuarorioResultFactory.GetSuccess(string.Format(Resources.JobAccountingInfoNotProvided, "")); 
            for (int i = 1; i <= TRIES2RECEIVEJOBACCOUNTINGDATA; i++)
            {
                try
                {
                    IQuarorioResult result = _iPrinterJobAccounting.GetJobAccount(_jobID, out _mediaUsage_SqrM, out _totalInkUsage_ml);
                    if (result.Succeeded)
                    {
                        _iQuarorioResult = result;
                        break;
                    }
                }
                catch (Exception e)
                {
                    // Exceptions on earlier tries are swallowed and polling goes on; only an
                    // exception on the final try ends the loop with an error result.
                    if (i >= TRIES2RECEIVEJOBACCOUNTINGDATA)
                    {
                        string strPrinterName = string.Empty;
                        PrinterBase printerBase = _iPrinterJobAccounting as PrinterBase;
                        if (printerBase != null)
                            strPrinterName = printerBase.PrinterName;

                        _iQuarorioResult = QuarorioResultFactory.GetErrorFromException(e);
                        break;
                    }
                }
                // Also runs after a non-succeeded result on the final try, so that case waits a
                // further 2 minutes before ending with the default result.
                Thread.Sleep(WAITBETWEENPRINTERCALLS_ms);
            }
            
            // The flag is set before the event fires, so handlers already see WorkDone as true.
            WorkDone = true;
            _JobAccountingDataAvailable();
        }
        #endregion

        #region Events
        /// <summary>
        /// Invoked without a null check at the end of DoWork, so a handler must be attached before
        /// Start.
        /// </summary>
        public event JobAccountingDataAvailableDelegate _JobAccountingDataAvailable;
        #endregion
    }
}
