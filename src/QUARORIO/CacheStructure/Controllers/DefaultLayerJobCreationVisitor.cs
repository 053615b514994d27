using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Caching.Interfaces;
using QUARORIO.BasicTypes.States;
using QUARORIO.Caching.JobElements;
using QUARORIO.Caching.Factories;
using QUARORIO.BasicTypes;
using QUARORIO.Caching.Globals;
using System.IO;

namespace QUARORIO.CacheStructure.Controllers
{
    using Frame = QUARORIO.Caching.JobElements.Frame;
    using Job = QUARORIO.Caching.JobElements.Job;
    using Strip = QUARORIO.Caching.JobElements.Strip;
    /// <summary>
    /// this visitor is used to create all layer jobs necessaries for a color process that
    /// contains layers. This operation will be only checked if the job contains no layer.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    internal class DefaultLayerJobCreationVisitor : IVisitorLauncher<IJobElement>, IRelatedJobsVisitor, IVisitor
    {

        /// <param name="printerPool"></param>
		/// <history>
		///		Revision #:1.0.0.0 - 4/5/2007 11:44:12 AM 
		/// </history>
        public DefaultLayerJobCreationVisitor(QUARORIO.CPTypes.System.IPrinterPool printerPool)
        {
            _printerPool = printerPool;
        }

        /// <param name="job"></param>
        /// <returns>IQuarorioResult type. See. QuarorioResult.QuarorioResultFactory</returns>
        /// <history>
        ///		Revision #:1.0.0.0 - 4/5/2007 11:43:36 AM 
        /// </history>
        public IQuarorioResult Start(IJobElement job)
        {
            System.Diagnostics.Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + ".Start()");
            if (job == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Frame Element"));
            }

            // Only visitable elements can be dispatched, so other element types are rejected
            // before anything is reset.
            if (!(job is IVisited))
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Visitor interface"));
            }
            // Clears the layer flag and ink list so an earlier run does not stop defaults from
            // being added to this job.
            Init();
            return VisitChildPattern.VisitChild(this, job);
        }

        /// <param name="job"></param>
        /// <returns>IQuarorioResult type. See. QuarorioResult.QuarorioResultFactory</returns>
        /// <history>
        ///		Revision #:1.0.0.0 - 4/5/2007 11:43:31 AM 
        /// </history>
        public IQuarorioResult VisitJob(Job job)
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + ".VisitJob()");
                IQuarorioResult iRet = QuarorioResultFactory.GetCustomError("internal message: default layer job creation failed");
                QuarorioResultFactory.GetError(QuarorioResultType.CustomError);

                _someLayerJob = false;

                // Any failing child stops the walk and its result is returned before defaults are
                // tried.
                foreach (IJobElement element in job.ReadOnlyChildsList)
                {
                    iRet = VisitChildPattern.VisitChild(this, element);
                    if (!iRet.Succeeded)
                    {
                        return iRet;
                    }
                }

                // Defaults are added only when no layer job was found under this job, which keeps
                // existing layer jobs unchanged.
                if (!_someLayerJob)
                {
                    TryCreateLayerJobsFromDefaults(job);
                }

                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception ex)
            {
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }

        /// <param name="frame"></param>
        /// <returns>IQuarorioResult type. See. QuarorioResult.QuarorioResultFactory</returns>
        /// <history>
        ///		Revision #:1.0.0.0 - 4/5/2007 11:43:24 AM 
        /// </history>
        public IQuarorioResult VisitFrame(Frame frame)
        {
            IQuarorioResult iRet = QuarorioResultFactory.GetError(QuarorioResultType.CustomError);
            foreach (IJobElement element in frame.ReadOnlyChildsList)
            {
                iRet = VisitChildPattern.VisitChild(this, element);
                if (!iRet.Succeeded)
                {
                    return iRet;
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <param name="image">image definition</param>
        /// <returns>IQuarorioResult type. See. QuarorioResult.QuarorioResultFactory</returns>
        /// <history>
        ///		Revision #:1.0.0.0 - 4/5/2007 11:43:17 AM 
        /// </history>
        public IQuarorioResult VisitImage(ImageDef image)
        {
            return QuarorioResultFactory.GetSuccess();
        }
		/// <param name="strip">strip</param>
		/// <returns>IQuarorioResult type. See. QuarorioResult.QuarorioResultFactory</returns>
		public IQuarorioResult VisitStrip(Strip strip) 
		{
			return QuarorioResultFactory.GetSuccess();	
		}
		/// <param name="label">label</param>
		/// <returns>IQuarorioResult type. See. QuarorioResult.QuarorioResultFactory</returns>
		public IQuarorioResult VisitLabel(Label label) 
		{
			return QuarorioResultFactory.GetSuccess();	
		}
		/// <param name="SideJob">sidejob</param>
		/// <returns>IQuarorioResult type. See. QuarorioResult.QuarorioResultFactory</returns>
		public IQuarorioResult VisitSideJob(SideJob SideJob) 
		{
			return QuarorioResultFactory.GetSuccess();	
		}
		/// <param name="cutImage">cutImage</param>
		/// <returns>IQuarorioResult type. See. QuarorioResult.QuarorioResultFactory</returns>
		public IQuarorioResult VisitCutImage(CutImage cutImage) 
		{
			return QuarorioResultFactory.GetSuccess();	
		}

        /// <param name="layerJob">layerJob</param>
        /// <returns>IQuarorioResult type. See. QuarorioResult.QuarorioResultFactory</returns>
        /// <history>
        ///		Revision #:1.0.0.0 - 4/5/2007 11:43:04 AM 
        /// </history>
        public IQuarorioResult VisitLayerJob(LayerJob layerJob)
        {
            // Only sets the flag; the children of a layer job are not visited.
            _someLayerJob = true;

            return QuarorioResultFactory.GetSuccess();
        }

		/// <param name="jobRoot">jobRoot</param>
		/// <returns>IQuarorioResult type. See. QuarorioResult.QuarorioResultFactory</returns>
		public IQuarorioResult VisitJobRoot(JobRoot jobRoot) 
		{
			IQuarorioResult iRet = QuarorioResultFactory.GetError(QuarorioResultType.CustomError);
			foreach(IJobElement That in jobRoot.ReadOnlyChildsList)
			{
				iRet = VisitChildPattern.VisitChild(this, That);
				if (!iRet.Succeeded)
				{
					return iRet;
				}
			}
			return QuarorioResultFactory.GetSuccess();	
		}
    
		/// <param name="jobStrip">jobStrip</param>
		/// <returns>IQuarorioResult type. See. QuarorioResult.QuarorioResultFactory</returns>
		public IQuarorioResult VisitJobStrip(JobStrip jobStrip) 
		{
			return QuarorioResultFactory.GetSuccess();
		}    

        #region Run Eval
        private QUARORIO.CPTypes.System.IPrinterPool _printerPool;
        internal static readonly string LayerJobDefaultsBaseFileName = "LayerJobDefaultsBaseFileName";

        private bool _someLayerJob = false;

        private IList<string> _inksPerJob = new List<string>();

        /// <summary>
        ///		Initializes the visitor (only used in class).
        /// </summary>
        /// <returns>None</returns>
        /// <history>
        ///		Revision #:1.0.0.0 - 4/5/2007 11:42:41 AM 
        /// </history>
        private void Init()
        {
            _someLayerJob = false;
            _inksPerJob.Clear();
        }


        /// <summary>
        /// Adds the stored default layer jobs to a job that has none, but only when a defaults file
        /// exists for the same printer type, advanced settings and colour settings.
        /// </summary>
        private void TryCreateLayerJobsFromDefaults(IJob _currentJob)
        {
            IJob layerJobCreator = null;
            string layerJobSettingsXml = string.Empty;

            //we don't use name of the target because that can be wrong.
            //we need the settings with the profile and render intent and BPC as well as Printer name

            string hashFromCp = QUARORIO.Tools.HashTool.GetString(QUARORIO.Tools.HashTool.GetHashFromString_SHA1(_currentJob.ColorProcess.PrinterTypeID.ToString() + _currentJob.ColorProcess.PrinterAdvanced + _currentJob.ColorProcess.Settings), 'A');

            // The file sits in the parent folder of the user application data path, so it is
            // shared across application versions under that parent.
            string fileName = Path.Combine(Directory.GetParent(System.Windows.Forms.Application.UserAppDataPath).FullName, LayerJobDefaultsBaseFileName + hashFromCp);

            
            // A missing file is not an error; the job simply stays without layer jobs.
            if (!File.Exists(fileName))
                return;

            layerJobSettingsXml = File.ReadAllText(fileName);

            IQuarorioResult iRet = VisitorFactory.GetMakeJobFromXmlVisitor().Start(layerJobSettingsXml, out layerJobCreator);
            
    		if (iRet.Succeeded)
    		{
    			// The hash could match for a different printer type, so the type ID is compared
    			// again on the parsed job.
    			if (_currentJob.ColorProcess.PrinterTypeID == layerJobCreator.ColorProcess.PrinterTypeID)
				    {
					    //we have all layer jobs definition in this job
					    System.Collections.Generic.List<int> layerNumberList = new System.Collections.Generic.List<int>();
					    foreach (IJobElement jobElement in layerJobCreator.ReadOnlyChildsList)
					    {
						    // Only layer jobs are copied; any other child of the stored job is
						    // ignored.
						    if (jobElement is ILayerJob)
						    {
							    ILayerJob jobAsLayer = jobElement as ILayerJob;

						    // Each layer order is added at most once, and a repeated order is
						    // logged and skipped.
						    if (!layerNumberList.Contains(jobAsLayer.LayerOrder))
						        {
                                    layerNumberList.Add(jobAsLayer.LayerOrder);
                                    // Layer 0 takes the current job's settings and advanced
                                    // printer settings, so the base layer follows the live colour
                                    // process and not the stored one.
                                    if (jobAsLayer.LayerOrder == 0)
                                    {
                                        jobAsLayer.Settings = _currentJob.ColorProcess.Settings;
                                        jobAsLayer.PrinterAdvanced = _currentJob.ColorProcess.PrinterAdvanced;
                                    }
                                // The element is added to the current job while still listed under
                                // the stored job, so the stored job must not be used again
                                // afterwards.
                                _currentJob.AddChild(jobElement);
						        }
						        else
						        {
                                //should not be possible from the querry that created it. only in case of memory damage
                                    global::BasicTools.Logging.Logging.LogException(new ArgumentException("Multiple Layers with the same order during read"));
						        }
					    }
				    }
				    }
    		}
    		else
    		{
                // A parse failure is only logged; the job is left unchanged and VisitJob still
                // reports success.
                global::BasicTools.Logging.Logging.LogResult(iRet);//log the error because nothing but the log can explain the failure accurately
            }
            #endregion
        }
    }
}
