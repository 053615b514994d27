/*
 * Runs one print job on its own thread. Execute first registers an execution context with the
 * printer's connection. It then checks the job and its licenses and settles the processing
 * resolution and chain version. Next it runs a single-print, a measurement and a label executor
 * for each copy, in that order, and deregisters the context in a finally block. Subclasses change
 * behaviour through virtual hooks: the resolution, chain version and scale factors, and the three
 * executor factories. Each factory receives the shared ExecutionContextDual created in
 * EnqueContext.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Properties;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.PrnService.Driver
{
    internal class ExecutorPrintJobBase : ServerExecutorBase, IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Created by EnqueContext and handed to every executor built by the factory methods; null
        /// before Execute runs and again after Dispose.
        /// </summary>
        ExecutionContextDual _context;
        bool _isDisposed;

        #endregion

        #region Public Methods

        public ExecutorPrintJobBase(IcpPrintJob action)
            : base(action)
        {
            // ExecutionThread can be null, so a name is set only when the base class has a thread;
            // for job "A" with the base alias the name is "A PRN Base".
            if (ExecutionThread != null)
            {
                ExecutionThread.Name = string.Format("{0} PRN {1}", action.JobName, ThreadNameClassAlias);
            }

            // Execute reads this back as Cp05PrintJobResponse; if another response type replaces
            // it, Execute returns without printing.
            Action.Response.Current = new Cp05PrintJobResponse();
        }

        #endregion

        #region Protected Properties

        /// <summary>
        /// Suffix placed at the end of the thread name; a subclass can override it to label its own
        /// threads.
        /// </summary>
        protected virtual string ThreadNameClassAlias
        {
            get { return "Base"; }
        }

        protected ExecutionContextDual ExecutionContext
        {
            get { return _context; }
        }

        protected IcpPrintJob ActionPrintJob
        {
            get { return Action as IcpPrintJob; }
        }

        protected override bool UseThreadPool
        {
            get { return false; }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Uses the printmode capability and proof style of the first page only, and returns true
        /// only when the capability gives a different value. Example: a job at 720 dpi whose
        /// capability gives 360 ends with resolutionDpi 360 and true.
        /// </summary>
        protected virtual bool OverloadPrinterProcessingResolution(ref double resolutionDpi)
        {
            ICapPrintmode caps = ActionPrintJob.Pages[0].HwPageSettings.HwCalisetSettings.Printmode;
            ProofType proofType = ActionPrintJob.Pages[0].ProofStyle;
            double newResolution = caps.ProcessingResolutionDpi(proofType);
            if (resolutionDpi != newResolution)
            {
                resolutionDpi = newResolution;
                return true;
            }

            return false;
        }

        /// <summary>
        /// When file output is enabled, its ResolutionDPI replaces the value and true is returned,
        /// even if the two are equal; the printer capability is then not asked.
        /// </summary>
        bool OverloadProcessingResolution(ref double resolutionDpi)
        {
            if (ActionPrintJob.FileOut.Enabled)
            {
                resolutionDpi = ActionPrintJob.FileOut.ResolutionDPI;
                return true;
            }
            else
            {
                return OverloadPrinterProcessingResolution(ref resolutionDpi);
            }
        }

        /// <summary>
        /// Also read from the first page's printmode and proof style.
        /// </summary>
        protected virtual int GetRequiredChainVersion()
        {
            ICapPrintmode caps = ActionPrintJob.Pages[0].HwPageSettings.HwCalisetSettings.Printmode;
            ProofType proofType = ActionPrintJob.Pages[0].ProofStyle;
            return caps.ProcessingChainVersion(proofType);
        }

        /// <summary>
        /// Empty hook; Execute calls it after resolution and chain version are stored on the job.
        /// </summary>
        protected virtual void GetNonSquareScaleFactors()
        {
        }

        /// <summary>
        /// Execute calls each factory once per copy and disposes the executor right after its
        /// single call.
        /// </summary>
        protected virtual ExecutorForSinglePrintBase CreateExecutorForSinglePrint()
        {
            return new ExecutorForSinglePrintBase(ActionPrintJob, ExecutionContext);
        }

        protected virtual ExecutorMeasurementJobBase CreateExecutorMeasurementJob()
        {
            return new ExecutorMeasurementJobBase(ActionPrintJob, ExecutionContext);
        }

        protected virtual ExecutorForLabelJobBase CreateExecutorForLabelJob()
        {
            return new ExecutorForLabelJobBase(ActionPrintJob, ExecutionContext);
        }

        #endregion

        #region Protected Methods

        protected override void Execute()
        {
            try
            {
                // Registering before anything else lets the finally block deregister the same
                // context whether validation returns early, throws, or printing completes.
                EnqueContext(ActionPrintJob);

                Cp05PrintJobResponse response = Action.Response.Current as Cp05PrintJobResponse;
                if (response == null)
                {
                    return;
                }

                // A job with no print image XML is marked as failed to load and ends before the
                // license check or any printing.
                if (string.IsNullOrEmpty(ActionPrintJob.JobXml4Printimage))
                {
                    response.IsLoadFailed = true;
                    return;
                }

                // Throws on any license failure; the exception leaves Execute after the context is
                // dequeued.
                CheckLicence();

                double res = ActionPrintJob.ProcessingResolutionDpi;
                // The job's resolution is written only when the hook reports a change.
                if (OverloadProcessingResolution(ref res))
                {
                    ActionPrintJob.ProcessingResolutionDpi = res;
                }
                ActionPrintJob.ChainVersion = GetRequiredChainVersion();

                GetNonSquareScaleFactors();

                // With host-based copies the loop runs JobCopies times, otherwise once; e.g.
                // JobCopies 3 gives CurrentCopy 1, 2 and 3.
                int totalCopies = Action.Printer.GetPrintingCapabilities().CopyCreator.HostBasedCopy ? ActionPrintJob.JobCopies : 1;
                response.TotalCopies = totalCopies;

                for (int currentCopy = 0; currentCopy < totalCopies; currentCopy++)
                {
                    response.CurrentCopy = currentCopy + 1;
                    // True only on the final iteration of a job with no measure job; with 3 copies
                    // and no measure job only currentCopy 2 passes true.
                    bool isLastCopy = currentCopy == totalCopies - 1 && !ActionPrintJob.HasMeasureJob;

                    using (var job = CreateExecutorForSinglePrint())
                    {
                        job.PrintSingleCopy(isLastCopy);
                    }

                    // The measurement and label executors follow the single print on every copy;
                    // the label print always passes false as its last-copy flag.
                    using (var meas = CreateExecutorMeasurementJob())
                    {
                        meas.MeasureJob();
                    }

                    using (var lbl = CreateExecutorForLabelJob())
                    {
                        lbl.PrintSingleCopy(false);
                    }
                }
            }
            finally
            {
                DequeContext(ActionPrintJob);
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Replaces _context with a new context named after the job and registers it, together with
        /// the action, on the printer's connection.
        /// </summary>
        protected void EnqueContext(IcpPrintJob action)
        {
            _context = new ExecutionContextDual(null, action.JobName);
            action.Printer.ConnectedTo.EnqueueExecution(_context, action);
        }

        /// <summary>
        /// Removes the same _context instance that EnqueContext registered, so it must follow a
        /// call to EnqueContext.
        /// </summary>
        protected void DequeContext(IcpPrintJob action)
        {
            action.Printer.ConnectedTo.DequeueExecution(_context, action);
        }

        /// <summary>
        /// Checks run in order: profile info must exist, and each non-empty contone profile
        /// accepted by GetProfileInfo must have a valid license. Product info must exist, no
        /// enabled spot channel may come from the Sun or ESKO databases, and the printer must pass
        /// CheckAndUsePrinter. The dongle serial number is recorded last.
        /// </summary>
        protected void CheckLicence()
	    {
            ProfileCOMInfo info = ProductInfoSingleton.ProfileInfo;
            if (info == null)
            {
                throw new ProcessingException(Resources.No_Valid_License);
            }
            // One contone profile name per job image, in image order.
            string [] profiles = Array.ConvertAll(ActionPrintJob.Images, img => img.ContoneProfile);
            foreach (string p in profiles)
            {
                if (!string.IsNullOrEmpty(p) && info.GetProfileInfo(p) && !info.OutParams.HasValidLic)
                {
                    throw new ProcessingException(Resources.No_Valid_License);
                }
            }
            IProductInfo productInfo = ProductInfoSingleton.ProductInfo;
            if (productInfo == null)
            {
                throw new Exception(Resources.No_Valid_License);
            }

		    bool someSun = false;
		    bool someEsko = false;
		    bool someDB3 = false;
		    // A channel counts for a database when its text contains the database type tag
		    // directly followed by that enum value's name.
		    Parallel.ForEach(ActionPrintJob.Images, currentImage =>
		    {
			    const string nodeName = "<spotColorDatabaseType>";

			    someSun |= Array.FindAll(currentImage.EnabledSpotColorChannels, x => x.Contains(nodeName + ((CPTypes.SpotColors.SpotDbType)CPTypes.SpotColors.SpotDbType.SunColor).ToString())).Length != 0;
			    someEsko |= Array.FindAll(currentImage.EnabledSpotColorChannels, x => x.Contains(nodeName + ((CPTypes.SpotColors.SpotDbType)CPTypes.SpotColors.SpotDbType.ESKO).ToString())).Length != 0;
			    someDB3 |= Array.FindAll(currentImage.EnabledSpotColorChannels, x => x.Contains(nodeName + ((CPTypes.SpotColors.SpotDbType)CPTypes.SpotColors.SpotDbType.Db3File).ToString())).Length != 0;
		    });

		    // Only Sun and ESKO channels reject the job here.
		    if (someEsko || someSun)
		    {
			    throw new ProcessingException(Resources.No_Valid_License);
		    }

            if (!productInfo.CheckAndUsePrinter(ActionPrintJob.Printer.PrinterID))
            {
                throw new ProcessingException(Resources.No_Printer_License);
            }
            // If reading the serial number throws, the error is swallowed and the job goes on
            // without DongleSerialNo being set.
            try
            {
                ActionPrintJob.DongleSerialNo = productInfo.UintSerNumber;
            }
            catch (Exception)
            { }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Only the first call disposes the context; later calls do nothing.
        /// </summary>
        public void Dispose()
        {
            if (true != _isDisposed)
            {
                _isDisposed = true;

                if (_context != null)
                {
                    _context.Dispose();
                    _context = null;
                }

                GC.SuppressFinalize(this);
            }
        }

        ~ExecutorPrintJobBase()
        {
            Dispose();
        }

        #endregion
    }
}
