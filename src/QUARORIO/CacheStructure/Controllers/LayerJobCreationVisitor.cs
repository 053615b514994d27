/*
 * Adds a layer job to a print job when the job's images use additional layer inks that its printer
 * supports. Start checks that the element is a visited Job, clears the shared ink list and
 * dispatches the job through VisitChildPattern. VisitJob looks up the printer's additional layer
 * inks, then walks frames and images to gather every layer ink with a positive channel value into
 * _inksPerJob. From that list it builds one layer job with a channel per matching ink. Strips,
 * labels, side jobs, cut images, layer jobs and job strips are not descended into, so their inks
 * are never gathered.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;


using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Layers;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Caching;
using QUARORIO.Caching.Factories;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.StaticFct;
using JobElements = QUARORIO.Caching.JobElements;
using ColorDefinition = QUARORIO.CPTypes.ColorDefinition;
using IQuarorioResult = QUARORIO.CPTypes.QuarorioResult.IQuarorioResult;

namespace QUARORIO.CacheStructure.Controllers
{
    /// <summary>
    /// This visitor creates LayerJobs if the job has additional inks.
    /// </summary>
    internal class LayerJobCreationVisitor : QUARORIO.Caching.Interfaces.IVisitorLauncher<IJobElement>, IVisitor
    {
        /// <summary>
        /// Creates the single layer job that VisitJob fills and attaches.
        /// </summary>
        private readonly JobElementFactory _jobElemFactory = new JobElementFactory();
        private IPrinterTypePool _printerTypePool;
        private IPrinterPool _printerPool;
        /// <summary>
        /// Layer ink names gathered by VisitImage during one run, kept without duplicates; Init
        /// clears it at each Start, and VisitJob reads it after the children have been visited.
        /// </summary>
        private readonly IList<string> _inksPerJob = new List<string>();
        
        /// <summary>
        /// Both pools are used only in VisitJob to resolve the printer's capabilities; a null pool
        /// makes VisitJob fail inside its try block, so it returns an error result rather than
        /// throwing.
        /// </summary>
        public LayerJobCreationVisitor(IPrinterTypePool printerTypePool, IPrinterPool printerPool)
        {
            _printerTypePool = printerTypePool;
            _printerPool = printerPool;
        }

        /// <summary>
        /// Each check returns an error result carrying a NullReferenceException instead of
        /// throwing; only an element that is both IVisited and a Job reaches traversal.
        /// </summary>
        public IQuarorioResult Start(IJobElement job)
        {                       
		    Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + ".Start()");          
			if (job == null)
			{
				return QuarorioResultFactory.GetErrorFromException(new NullReferenceException(@"Frame Element"));
			}
			else if (!(job is IVisited))
			{
				return QuarorioResultFactory.GetErrorFromException(new NullReferenceException(@"Visitor interface"));
			}
			else if (!(job is JobElements.Job))
			{
				return QuarorioResultFactory.GetErrorFromException(new NullReferenceException(@"Frame interface"));
			}
            
            // Must run before traversal so inks from an earlier run on this instance are not
            // counted again.
            Init();

            return VisitChildPattern.VisitChild(this, job);			

        }
        #region IVisitorJob Members

        /// <summary>
        /// Create a layer job with a channel for each used additional ink and add it to the job.
        /// </summary>
        /// <param name="job"></param>
        /// <returns></returns>
        public IQuarorioResult VisitJob(JobElements.Job job)
        {
            try
            {
                Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + ".VisitJob()");

                // Overwritten by each child visit, and returned only when a child fails.
                IQuarorioResult result = QuarorioResultFactory.GetCustomError(@"internal message: cut job creation failed");
                QuarorioResultFactory.GetError(QuarorioResultType.NotSpecified);

                // Any null along this chain throws, and the catch below turns that into an error
                // result.
                IList<string> defPrintInks = _printerTypePool.GetPrinterModelCapabilities(_printerPool.GetPrinterTypeID(job.Printer)).InkColorDomain.AdditionalLayerInkColorSubDomainCollection;

                // A printer without additional layer inks ends the visit here, before any child is
                // visited, so no inks are gathered and no layer job is added.
                if (defPrintInks == null || defPrintInks.Count == 0)
                {
                    return QuarorioResultFactory.GetSuccess();
                }


                // Children are visited in order and the first failure is returned as is, leaving
                // the job unchanged.
                foreach (IJobElement child in job.ReadOnlyChildsList)
                {
                    result = VisitChildPattern.VisitChild(this, child);
                    if (result.Succeeded == false)
                    {
                        return result;
                    }
                }

                if (_inksPerJob.Count > 0 && defPrintInks.Count > 0)
                {
                    IList<string> inkList = new List<string>();

                    // The order of inkList follows the order in which images first showed each
                    // ink, and that order fixes the channel order and the layer orders below. An
                    // ink the printer does not list is dropped.
                    foreach (string loadedInk in _inksPerJob)
                    {
                        if (defPrintInks.Contains(loadedInk))
                        {
                            if (inkList.Contains(loadedInk) == false)
                            {
                                inkList.Add(loadedInk);
                            }
                        }                        
                    }

                    List<IChannel> channels = new List<IChannel>();
                    if (inkList.Count > 0)
                    {
                        // One layer job holds all the channels. Its properties are set again on
                        // each pass with the same values, except LayerOrder.
                        ILayerJob layerJob = _jobElemFactory.GetLayerJob();

                        // Trace with two inks: the first pass gives the job LayerOrder -1 and the
                        // first channel -2; the second pass gives the job -2 and the second
                        // channel -3. The job ends at minus the ink count.
                        int currLayerOrder = -1;

                        foreach (string inkName in inkList)
                        {
                            layerJob.Layout = job.Layout;
                            layerJob.Repetitions = 1;
                            layerJob.LayerOrder = currLayerOrder;
                            currLayerOrder--;
                            // A job without a ColorProcess throws here, and the catch returns the
                            // error.
                            layerJob.Settings = job.ColorProcess.Settings;
                            layerJob.PrinterAdvanced = job.ColorProcess.PrinterAdvanced;

                            string colorName = "to be defined";
                            List<ColorDefinition.ColorVal> lColor = new List<ColorDefinition.ColorVal>();
                            ColorDefinition.ColorValForLayer color = new ColorDefinition.ColorValForLayer(BasicTypes.Types.ChannelType.Layer, 100);
                            color.Ink = inkName;
                            color.LayerOrder = currLayerOrder;
                            lColor.Add(color);

                            JobElements.Channel channel = new JobElements.Channel();
                            // Each channel gets a new identifier.
                            channel.ID = Guid.NewGuid();
                            channel.ColorDefinition.ColorVal = lColor;
                            channel.ColorDefinition.ChannelColor = BasicTypes.Types.ChannelType.Layer;
                            if (channel.ColorDefinition.ChannelColor == BasicTypes.Types.ChannelType.Layer)
                                channel.ColorDefinition.ColorName = colorName;
                            channels.Add(channel);

                        }

                        // The cast on the next line throws if the job does not implement
                        // ILayerJobsAccess, and that is caught as an error result.
                        layerJob.Channels = channels;
                        ((ILayerJobsAccess)job).Add(layerJob);
                    }
                }
                // Also reached when no gathered ink matches the printer, in which case no layer
                // job is added.
                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception ex)
            {
                
                // Every exception from the work above becomes an error result, so callers never
                // see it thrown.
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }
        /// <summary>
        /// Visits children in order and stops at the first failure; a frame with no children yields
        /// success.
        /// </summary>
        public IQuarorioResult VisitFrame(JobElements.Frame frame)
        {
            IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.NotSpecified);

            foreach (IJobElement element in frame.ReadOnlyChildsList)
            {
                result = VisitChildPattern.VisitChild(this, element);
                if (result.Succeeded == false)
                {
                    return result;
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Collects the layer inks used by the image.
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public IQuarorioResult VisitImage(JobElements.ImageDef image)
        {
            // An ink counts only if its ColorValForLayer has a ChannelValue above zero. For
            // example, two channels that both use one ink at value 50 add it once, and an ink at
            // value 0 is skipped.
            foreach (IChannel channel in image.Channels)
            {
                foreach (ColorDefinition.ColorVal color in channel.ColorDefinition.ColorVal)
                {
                    if (color is ColorDefinition.ColorValForLayer)
                    {
                        ColorDefinition.ColorValForLayer layerColor = color as ColorDefinition.ColorValForLayer;
                        if (layerColor.ChannelValue > 0 && _inksPerJob.Contains(layerColor.Ink) == false)
                        {
                            _inksPerJob.Add(layerColor.Ink);
                        }
                    }
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Does not visit a strip on it's own
        /// </summary>
        /// <param name="strip"></param>
        /// <returns></returns>
        public IQuarorioResult VisitStrip(JobElements.Strip strip)
        {
            // Returns success without looking inside, so inks used by strips are not gathered.
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Does not visit a label on it's own
        /// </summary>
        /// <param name="label"></param>
        /// <returns></returns>
        public IQuarorioResult VisitLabel(JobElements.Label label)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Does not visit a sideJob on it's own
        /// </summary>
        /// <param name="SideJob"></param>
        /// <returns></returns>
        public IQuarorioResult VisitSideJob(JobElements.SideJob SideJob)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Does not visit a cutImage on it's own
        /// </summary>
        /// <param name="cutImage"></param>
        /// <returns></returns>
        public IQuarorioResult VisitCutImage(JobElements.CutImage cutImage)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Does not visit a layerJob on it's own
        /// </summary>
        /// <param name="layerJob"></param>
        /// <returns></returns>
        public IQuarorioResult VisitLayerJob(JobElements.LayerJob layerJob)
        {
            // Existing layer jobs are not examined, so their inks never feed _inksPerJob.
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Visits all children of the jobRoot
        /// </summary>
        /// <param name="jobRoot"></param>
        /// <returns></returns>
        public IQuarorioResult VisitJobRoot(JobElements.JobRoot jobRoot)
        {
            // Same traversal as VisitFrame: children in order, first failure returned, success
            // when empty.
            IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.NotSpecified);

            foreach (IJobElement element in jobRoot.ReadOnlyChildsList)
            {
                result = VisitChildPattern.VisitChild(this, element);
                if (result.Succeeded == false)
                {
                    return result;
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }
        public IQuarorioResult VisitJobStrip(JobElements.JobStrip jobStrip)
        {
            // Job strips are not descended into either.
            return QuarorioResultFactory.GetSuccess();
        }       

        #endregion

        /// <summary>
        /// Will  Init the variables the visitor uses
        /// </summary>
        private void Init()
        {
            // Start is the only caller, so calling VisitJob directly would reuse inks left over
            // from a previous run.
            _inksPerJob.Clear();
        }

    }
}
