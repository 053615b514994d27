using BasicTools;
using BasicTools.Interfaces;
using BasicTools.Logging;
using QUARORIO.Caching;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure;
using QUARORIO.CacheStructure.Controllers;
using QUARORIO.CacheStructure.Controllers.Base;
using QUARORIO.CPTypes.QuarorioResult;
using System;
using System.Runtime.InteropServices;

namespace QUARORIO.Types
{
	/// <summary>
	/// This class is responsible for mapping the background channel definition
	/// of the workflow (for the printer of the job) to the images of the job.
	/// </summary>
	[ComVisible(false)]
	[Log("Workflow")]
    class WorkflowToImageBackgroundMappingVisitor : VisitorBase<WorkflowToImageBackgroundMappingVisitor>, IVisitorLauncher<IJobElement>
    {
        /// <summary>
        /// Supplies the workflow for each frame. It is looked up by the frame's WorkflowID.
        /// </summary>
        IWorkflowCache _workflowCache;
        IWorkflow _currentWorkflow;

        /// <summary>
        /// Set by VisitJob. Until a Job is visited it stays Guid.Empty, so images reached first are
        /// matched against the printer-settings key Guid.Empty.
        /// </summary>
        Guid _printerInstanceID = Guid.Empty;

        private WorkflowToImageBackgroundMappingVisitor(IWorkflowCache workflowCache)
        {
            _workflowCache = workflowCache;
        }

        /// <summary>
        /// The creator of the visitor.
        /// </summary>
        internal static WorkflowToImageBackgroundMappingVisitor Create(IWorkflowCache workflowCache)
        {
            try
            {
                // A null cache yields null rather than an exception, so callers must check the
                // result before calling Start.
                if (workflowCache == null) { return null; }

                return new WorkflowToImageBackgroundMappingVisitor(workflowCache);
            }
            catch (Exception ex)
            {
                TraceBase<WorkflowToImageBackgroundMappingVisitor>.StaticTrace(ex, "Create");
                return null;
            }
        }

        /// <summary>
        /// The starter function for the particular visitor
        /// </summary>
        public IQuarorioResult Start(IJobElement jobElement)
        {
            try
            {
                // Exceptions thrown anywhere in the walk are turned into an error result here
                // instead of reaching the caller.
                return VisitChildPattern.VisitChild(this, jobElement);
            }
            catch (Exception ex)
            {
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }

        /// <summary>
        /// This function is responsible for the particular element IJobElement
        /// IJobElement
        /// {
        ///   string XmlFragment { set; get; }
        ///   IJobElement VisitDispatcher(ISimpleVisitor vis);
        /// }
        /// </summary>
        /// <param name="job"></param>
        /// <returns></returns>
        public override IQuarorioResult VisitJob(QUARORIO.Caching.JobElements.Job job)
        {
            Trace(TraceLevels.Verbose, ".VisitJob()");

            // Every image below this job uses this printer to choose its background channels.
            _printerInstanceID = job.Printer;

            foreach (IJobElement elem in job.ChildsList)
            {
                // Child results are ignored; a job visit always reports success.
                VisitChildPattern.VisitChild(this, elem);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// This function is responsible for the particular element IJobElement
        /// IJobElement
        /// {
        ///   string XmlFragment { set; get; }
        ///   IJobElement VisitDispatcher(ISimpleVisitor vis);
        /// }
        /// </summary>
        /// <param name="frame"></param>
        /// <returns></returns>
        public override IQuarorioResult VisitFrame(QUARORIO.Caching.JobElements.Frame frame)
        {
            Trace(TraceLevels.Verbose, ".VisitFrame()");

            IQuarorioResult retVal = QuarorioResultFactory.GetSuccess();

            foreach (IJobElement elem in frame.ChildsList)
            {
                if (elem is IImage)
                {
                    // The lookup runs once for each image child. The field keeps the last workflow
                    // found, so frames without images leave it unchanged.
                    _currentWorkflow = _workflowCache.Get(frame.WorkflowID);
                }
                VisitChildPattern.VisitChild(this, elem);
            }

            return retVal;
        }

        /// <summary>
        /// This function is responsible for the particular element IJobElement
        /// IJobElement
        /// {
        ///   string XmlFragment { set; get; }
        ///   IJobElement VisitDispatcher(ISimpleVisitor vis);
        /// }
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public override IQuarorioResult VisitImage(QUARORIO.Caching.JobElements.ImageDef image)
        {
            Trace(TraceLevels.Verbose, ".VisitImage()");

            IQuarorioResult retVal = QuarorioResultFactory.GetSuccess();

            // An image is left untouched when there is no workflow, the workflow has no printer
            // settings, or it has no entry for this job's printer. Its existing background
            // channels are then kept.
            if (_currentWorkflow != null && _currentWorkflow.WFPrinterSettings != null
                && _currentWorkflow.WFPrinterSettings.ContainsKey(_printerInstanceID))
            {
				QUARORIO.CPTypes.Interfaces.IBackgroundChannels wfBackgroundDefinition = _currentWorkflow.WFPrinterSettings[_printerInstanceID].BackgroundChannels;
                // Each image gets its own BackgroundChannels instance built from the workflow's
                // definition, rather than the workflow's object itself.
                image.BackgroundChannels = new BackgroundChannels(wfBackgroundDefinition);
            }

            return retVal;
        }

        /// <summary>
        /// This function is responsible for the particular element IJobElement
        /// IJobElement
        /// {
        ///   string XmlFragment { set; get; }
        ///   IJobElement VisitDispatcher(ISimpleVisitor vis);
        /// }
        /// </summary>
        /// <param name="jobRoot"></param>
        /// <returns></returns>
        public override IQuarorioResult VisitJobRoot(QUARORIO.Caching.JobElements.JobRoot jobRoot)
        {
            Trace(TraceLevels.Verbose, ".VisitJobRoot()");

            foreach (IJobElement elem in jobRoot.ChildsList)
            {
                VisitChildPattern.VisitChild(this, elem);
            }

            return QuarorioResultFactory.GetSuccess();
        }

    }

}
