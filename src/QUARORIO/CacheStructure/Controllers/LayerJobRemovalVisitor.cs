using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;


using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Layers;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.Tools.XML;
using QUARORIO.PrnShared.Roland.VersaUV;
using QUARORIO.PrnShared.Common.Serialization;
using QUARORIO.PrnShared.Roland.VersaUV.Capabilities;
using System.Linq;
using JobElements = QUARORIO.Caching.JobElements;
using ColorDefinition = QUARORIO.CPTypes.ColorDefinition;
using IQuarorioResult = QUARORIO.CPTypes.QuarorioResult.IQuarorioResult;

namespace QUARORIO.CacheStructure.Controllers
{
    /// <summary>
    /// This visitor removes all layers that are not related to another layer and have no layer ink in common with the job elements.
    /// If all other layers are removed, the base layer is removed as well.
    /// Primer layers are kept.
    /// </summary>
    internal class LayerJobRemovalVisitor : QUARORIO.Caching.Interfaces.IVisitorLauncher<QUARORIO.Caching.Interfaces.IJobElement>, IVisitor
    {
        /// <summary>
        /// Layer colour values collected from image channels, image background channels and job
        /// strip background channels across the job.
        /// </summary>
        private readonly List<ColorDefinition.ColorValForLayer> _layerInksInJobElementsCollection = new List<ColorDefinition.ColorValForLayer>();

        public LayerJobRemovalVisitor()
        {

        }

        public IQuarorioResult Start(IJobElement job)
        {
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + ".Start()");          
			// Same checks as the explicit interface Start below; the two must be kept in step.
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
            
            Init();

            return VisitChildPattern.VisitChild(this, job);			

        }

        #region IVisitorLauncher<IJobElement> Members

        /// <summary>
        /// Calls made through the IVisitorLauncher interface land here rather than in the public
        /// Start, so both reset the state.
        /// </summary>
        QUARORIO.CPTypes.QuarorioResult.IQuarorioResult IVisitorLauncher<IJobElement>.Start(IJobElement inParameters)
        {
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + ".Start()");          
			if (inParameters == null)
			{
				return QuarorioResultFactory.GetErrorFromException(new NullReferenceException(@"Frame Element"));
			}
			else if (!(inParameters is IVisited))
			{
				return QuarorioResultFactory.GetErrorFromException(new NullReferenceException(@"Visitor interface"));
			}
			else if (!(inParameters is JobElements.Job))
			{
				return QuarorioResultFactory.GetErrorFromException(new NullReferenceException(@"Frame interface"));
			}
            
            Init();
            return VisitChildPattern.VisitChild(this, inParameters);			
        }
        #endregion

        #region IVisitor Members

        public IQuarorioResult VisitJobRoot(JobElements.JobRoot jobRoot)
        {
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

        /// <summary>
        /// Removes all layers that are not related to another layer and have no layer ink in common with the job elements.
        /// </summary>
        /// <param name="job"></param>
        /// <returns></returns>
        public IQuarorioResult VisitJob(JobElements.Job job)
        {
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + ".VisitJob()");
            IQuarorioResult result = QuarorioResultFactory.GetCustomError(@"internal message: layer job removal failed.");

            // Fills the collected layer inks before layers are judged; its result is ignored, so a
            // failing child does not stop the removal.
            VisitChildPattern.VisitChilds(this, job);

            // Cast to ILayerJobsAccess
            ILayerJobsAccess layerJobsAccess = job;
            
            // If cast fails, return
            if (layerJobsAccess == null)
                return QuarorioResultFactory.GetSuccess();
            
            // Create list to store identifiers of deletable jobs
            List<Guid> deletableJobs = new List<Guid>();

            // Create variable to store the identifier of the base layer
            Guid start = Guid.Empty;

            // Log every unrelated layer that has no ink in common with the job elements.
            foreach (ILayerJob layer in layerJobsAccess.LayerJobCollection)
            {
                // Support for primer layers
                if (!IsPrimerLayer(layer.Settings))
                {
                    // A layer with LayerOrder 0 is treated as the base; only the last such layer
                    // found is remembered.
                    if (layer.LayerOrder == 0)
                    {
                        start = layer.ID;
                    }
                    else if (FindRelation(layer.RelatedTo, layerJobsAccess.LayerJobCollection) == false)
                    {
                        // A layer is only a candidate when its RelatedTo points at no layer in
                        // this job.
                        List<ColorDefinition.ColorValForLayer> colorList = FindLayerInks(layer.Channels) as List<ColorDefinition.ColorValForLayer>;
                        // To find only the layers with no ink in common with the job elements.
                        if (_layerInksInJobElementsCollection.Count == 0 || HaveCommonInks(_layerInksInJobElementsCollection, colorList) == false)
                        {
                            // When no layer inks were collected at all, every unrelated non-base,
                            // non-primer layer is removed.
                            deletableJobs.Add(layer.ID);
                        }
                    }
                }
            }

            // The base goes only when every other layer is deletable. For example, with 4 layers
            // and 3 deletable, 3 + 1 = 4, so the base is removed too. A primer layer counts in the
            // total, so it keeps the base.
            if (deletableJobs.Count + 1 == layerJobsAccess.LayerJobCollection.Count)
            {
                // If no base layer was found, Guid.Empty is added here.
                deletableJobs.Add(start);
            }
            
            // Remove the logged jobs
            foreach (Guid id in deletableJobs)
            {
                // Removal happens after the loop so the collection is not changed while it is
                // being walked.
                layerJobsAccess.RemoveLayer(id);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Checks whether a layer with the given identifier exists in the collection.
        /// </summary>
        /// <param name="relatedTo"></param>
        /// <param name="layerJobCollection"></param>
        /// <returns></returns>
        private bool FindRelation(Guid relatedTo, IList<ILayerJob> layerJobCollection)
        {
            foreach (ILayerJob layer in layerJobCollection)
            {
                if (layer.ID == relatedTo)
                    return true;
            }
            return false;
        }

        private bool IsPrimerLayer(string settings)
        {
            try
            {
                XmlDocument hwSettings = new XmlDocument();                
                // No external resolver is used, so the settings XML cannot pull in outside
                // resources.
                hwSettings.XmlResolver = null;

                hwSettings.LoadXml(settings);

                // Only the first child of the root element is searched for the hardware settings
                // node.
                XmlNode nmspace = hwSettings.DocumentElement.FirstChild;

                if (nmspace != null)
                {
                    XmlNode hwSettingsNode = XmlTool.SelectSingleNode(nmspace, "InterfaceSerializerOfIcpPrintJobPageCalisetHwSettings");

                    if (hwSettingsNode != null)
                    {
                        var deserializeHwORObj = QUARORIO.PrnShared.Common.Serialization.Helper.XmlFragment2Object<InterfaceSerializerOfIcpPrintJobPageCalisetHwSettings>(hwSettingsNode.OuterXml);

                        var lsHwSet = deserializeHwORObj.Node as RlLecCpPrintJobPageCalisetHwSettings;
                        if (lsHwSet != null && lsHwSet.ColorMode == RlColorModeEnum.Primer)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
            catch (Exception)
            {
                // Settings that are null, malformed or fail to deserialize count as not primer, so
                // that layer may be removed.
                return false;
            }
}

        /// <summary>
        /// Visits all children of the frame.
        /// </summary>
        /// <param name="frame"></param>
        /// <returns></returns>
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
        /// Findes all ClusterColors from the layers of an image.
        /// Does not visit a imageDef on it's own
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public IQuarorioResult VisitImage(JobElements.ImageDef image)
        {
            // List.Contains uses the colour value's own equality, so duplicates are dropped only
            // as far as that equality allows.
            foreach(var clusterColors in FindLayerInks(image.Channels) as List<ColorDefinition.ColorValForLayer>)
            {
		        if(_layerInksInJobElementsCollection.Contains(clusterColors) == false)
                {
			        _layerInksInJobElementsCollection.Add(clusterColors);
                }
            }

            // Also scan the background channels, if any
            if (image.BackgroundChannels.Channels != null)
            {
                foreach (var clusterColors in FindLayerInks(image.BackgroundChannels.Channels))
                {
                    if (_layerInksInJobElementsCollection.Contains(clusterColors) == false)
                    {
                        _layerInksInJobElementsCollection.Add(clusterColors);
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
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Findes all ClusterColors from the layers of a jobStrip.
        /// Does not visit a jobStrip on it's own
        /// </summary>
        /// <param name="jobStrip"></param>
        /// <returns></returns>
        public IQuarorioResult VisitJobStrip(JobElements.JobStrip jobStrip)
        {
            // Also scan the background channels, if any
            if (jobStrip.BackgroundChannels.Channels != null)
            {
                foreach (var clusterColors in FindLayerInks(jobStrip.BackgroundChannels.Channels))
                {
                    if (_layerInksInJobElementsCollection.Contains(clusterColors) == false)
                    {
                        _layerInksInJobElementsCollection.Add(clusterColors);
                    }
                }
            }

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
        /// Will  Init the variables the visitor uses
        /// </summary>
        private void Init()
        {
            _layerInksInJobElementsCollection.Clear();
        }
        #endregion

        /// <summary>
        /// Only channels whose ColorVal is actually a List of ColorVal are scanned; any other
        /// collection type is skipped.
        /// </summary>
        private IList<ColorValForLayer> FindLayerInks(IEnumerable<IChannel> channels)
        {
            List<ColorValForLayer> layerInks = new List<ColorValForLayer>();
            foreach (IChannel channel in channels)
            {
                List<ColorVal> colors = channel.ColorDefinition.ColorVal as List<ColorVal>;
                if (colors != null)
                {
                    colors.ForEach(colorVal => { if (colorVal is ColorValForLayer) layerInks.Add(colorVal as ColorValForLayer); });
                }
            }
            return layerInks;
        }

        /// <summary>
        /// checks if 2 lists have at least one inkcolor in common
        /// </summary>
        /// <param name="list1"></param>
        /// <param name="list2"></param>
        /// <returns></returns>
        private bool HaveCommonInks(List<ColorValForLayer> list1, List<ColorValForLayer> list2)
        {
            // Two colour values match when both channel type and ink name are equal; the channel
            // value is not compared.
            return list1.Exists(color1 => list2.Exists(color2 => color1.ChType == color2.ChType && color1.Ink == color2.Ink));
        }
    }
}
