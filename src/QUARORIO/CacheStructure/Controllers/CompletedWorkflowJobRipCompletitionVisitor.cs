/*
 * Copies RIP settings from each frame's workflow onto the images in that frame, choosing the
 * printer-specific settings by the job's current printer. Create returns null when the cache or
 * job is null, or when construction throws. Start dispatches to the matching Visit method through
 * VisitChildPattern and turns any exception into an error result. VisitJob sets resolution, unit,
 * antialiasing quality and filter on each image. It sets the antialiasing flag only when the
 * image's process definition carries no colour management.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using QUARORIO.CPTypes;
using QUARORIO.Caching;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CacheStructure.Controllers.Base;
using QUARORIO.CPTypes.Types;
using QUARORIO.Types;


namespace QUARORIO.CacheStructure.Controllers
{
    using Job = QUARORIO.Caching.JobElements.Job;
    #region Visitor

    [ComVisible(false)]
    internal class CompletedWorkflowJobRipCompletitionVisitor : VisitorBase<CompletedWorkflowJobRipCompletitionVisitor>, IVisitorLauncher<IJobElement>
    {
        #region fields

        private IJob _job;
        private IWorkflowCache _workflowCache;
        
        #endregion fields
        #region constructors

        private CompletedWorkflowJobRipCompletitionVisitor(IWorkflowCache workflowCache, ref IJob job)
        {
            this._workflowCache = workflowCache;
            this._job = job;
        }

        #endregion constructors

        #region public methods

        /// <summary>
        /// Both arguments must be non-null; otherwise the caller gets null rather than an
        /// exception.
        /// </summary>
        internal static CompletedWorkflowJobRipCompletitionVisitor Create(IWorkflowCache workflowCache, ref IJob job)
        {
            try
            {
                if (workflowCache != null && job != null)
                {
                    return new CompletedWorkflowJobRipCompletitionVisitor(workflowCache, ref job);
                }
            }
            catch (Exception ex)
            {
                global::BasicTools.TraceBase<CompletedWorkflowJobRipCompletitionVisitor>.StaticTrace(ex, "Create");
            }
            return null;
        }

        /// <summary>
        /// Exceptions never leave this method: they are traced and returned as an error result
        /// built from the exception.
        /// </summary>
        public CPTypes.QuarorioResult.IQuarorioResult Start(IJobElement jobElement)
        {
            try
            {
                // Logs the start only when the general trace switch is exactly at Info level.
                System.Diagnostics.Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, this.ToString() + ".Start()");

                return VisitChildPattern.VisitChild(this, jobElement);
            }
            catch (Exception ex)
            {
                Trace(ex, "Start");
                var res = CPTypes.QuarorioResult.QuarorioResultFactory.GetErrorFromException(ex);
                res.UserMessage = res.UserMessage + ex.StackTrace;
                return CPTypes.QuarorioResult.QuarorioResultFactory.GetErrorFromException(ex);
            }
        }
        
        public override CPTypes.QuarorioResult.IQuarorioResult VisitJob(Job job)
        {
            
            foreach (IJobElement jobElement in job.ChildsList)
            {
                if (jobElement is IFrame && jobElement is IComposite)
                {

                    //Set Frame RIP properties from Workflow
                    Guid workflowID =  ((jobElement as IFrame).WorkflowID);
                    // Frames with no workflow ID, or with an ID that the workflow cache does not
                    // know, keep their images' RIP properties unchanged.
                    if(workflowID != Guid.Empty)
                    {
                        IWorkflow workFlow = _workflowCache.Get(workflowID);
                        if(workFlow != null)
                        {
                            foreach (IJobElement frameElement in ((IComposite)jobElement).ChildsList)
                            {
                                IImage image =  frameElement as IImage;
                                if(image != null)
                                {
                                    // WFPrinterSettings is indexed by job.Printer, so the values
                                    // come from the workflow's settings for whatever printer the
                                    // job holds at this point.
                                    image.RipProperties.Resolution = workFlow.WFPrinterSettings[job.Printer].Resolution;
                                    image.RipProperties.ResoulutionUnit = workFlow.WFPrinterSettings[job.Printer].CurrentResolutionUnit;
                                    image.RipProperties.AntialiasingQuality = workFlow.WFPrinterSettings[job.Printer].AntialiasingQuality;
                                    
                                    // When the ticket's process definition has colour management,
                                    // the image keeps its existing antialiasing flag; only the
                                    // other RIP properties are overwritten.
                                    if (image.SourceImageDescription.ProcessDefinition == null || image.SourceImageDescription.ProcessDefinition.ColorManagement == null)
                                    { 
                                        // PDF output always turns antialiasing off. For example,
                                        // UseAntialiasing true with RipOutputMode PdfOutput gives
                                        // false.
                                        bool useAntialiasing = (workFlow.RipSettings.RipOutputMode != QUARORIO.CPTypes.Types.RipOutputMode.PdfOutput &&
                                                                    workFlow.WFPrinterSettings[job.Printer].UseAntialiasing);
                                        image.RipProperties.Antialiasing = useAntialiasing;
                                    }
                                    // Filter values other than these three leave the image's
                                    // current filter unchanged.
                                    switch(workFlow.WFPrinterSettings[job.Printer].CurrentAntialiasingFilter)
                                    {

                                        case Types.AntialiasingFilter.HighQualityAntialising:
                                            image.RipProperties.AntialiasingFilter = AntialiasFilter.HighQuality;
                                            break;
                                        case Types.AntialiasingFilter.BetterQualityAntialising:
                                            image.RipProperties.AntialiasingFilter = AntialiasFilter.BetterQuality;
                                            break;
                                        case Types.AntialiasingFilter.Default:
                                            image.RipProperties.AntialiasingFilter = AntialiasFilter.Default;
                                            break;
                                    }
                                }
                            }

                        }
                    }
                }
            }
            return CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();
        }
        #endregion public methods

    }
   #endregion Visitor
}
