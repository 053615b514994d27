/*
 * Rebuilds the extra layers a job needs when the printer model reports additional print modes for
 * a layer's print mode. VisitJob first deletes every previously generated related layer, renumbers
 * what is left, and adds a main layer for the job itself if none exists and extra modes apply. It
 * then walks the layers in order, creating one related layer per extra print mode with hardware
 * and settings XML from a fresh calibration-set binding. Layer orders are shifted as extras are
 * inserted, and new layers are attached to the job only after the walk, followed by a sync.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Layers;
using QUARORIO.CPTypes.System;
using QUARORIO.Printers.IntegratedMeasurementDevices;
using QUARORIO.Tools.XML;
using QUARORIO.PrnShared.Api.Capabilities;
using System.Xml;

namespace QUARORIO.CacheStructure.Controllers
{
	internal class LayerJobRelatedLayersVisitor : IVisitorLauncher<Caching.Interfaces.IJobElement>, IVisitor
	{
		/// <summary>
		/// Pools supplied at construction: the printer pool resolves the job's printer, the type
		/// pool creates one calibration-set binding per extra print mode, and the container pool
		/// supplies the hardware and settings XML those bindings load.
		/// </summary>
		private IPrinterPool _printerPool;
		private IPrinterTypePool _printerTypePool;
		private ICaliContainerPool _caliContainers;

		public LayerJobRelatedLayersVisitor(IPrinterPool printerPool, IPrinterTypePool printerTypePool, ICaliContainerPool caliContainer)
		{
			_printerPool = printerPool;
			_printerTypePool = printerTypePool;
			_caliContainers = caliContainer;
		}

		/// <summary>
		/// Returns an error result instead of throwing for null, non-visitable or non-Job input,
		/// then lets VisitChildPattern route the job to the matching Visit method.
		/// </summary>
		public IQuarorioResult Start(QUARORIO.Caching.Interfaces.IJobElement job)
		{
			Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + ".Start()");
			if (job == null)
				return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Frame Element"));
			if (!(job is Caching.Interfaces.IVisited))
				return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Visitor interface"));
			if (!(job is Caching.JobElements.Job))
				return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Frame interface"));
			return VisitChildPattern.VisitChild(this, job);
		}

		/// <summary>
		/// Same checks and dispatch as the public Start; this explicit implementation is what
		/// callers holding the IVisitorLauncher interface reach.
		/// </summary>
		IQuarorioResult IVisitorLauncher<Caching.Interfaces.IJobElement>.Start(QUARORIO.Caching.Interfaces.IJobElement inParameters)
		{
			Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + ".Start()");
			if (inParameters == null)
				return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Frame Element"));
			if (!(inParameters is Caching.Interfaces.IVisited))
				return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Visitor interface"));
			if (!(inParameters is Caching.JobElements.Job))
				return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Frame interface"));
			return VisitChildPattern.VisitChild(this, inParameters);
		}

		/// <summary>
		/// Visits each child in order and returns the first failing result; an empty child list
		/// yields success, not the initial Failed value.
		/// </summary>
		public IQuarorioResult VisitJobRoot(Caching.JobElements.JobRoot jobRoot)
		{
			IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.Failed);
			foreach (Caching.Interfaces.IJobElement child in jobRoot.ReadOnlyChildsList)
			{
				result = VisitChildPattern.VisitChild(this, child);
				if (!result.Succeeded)
					return result;
			}
			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult VisitJob(QUARORIO.Caching.JobElements.Job job)
		{
			try
			{
				Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + ".VisitJob()");
				var visitProcessor = (ILayerJobsAccess)job;
				if (visitProcessor == null)
					return QuarorioResultFactory.GetSuccess();
				//retrieve printer
				var printer = _printerPool.GetPrinter(job.Printer);
				var caliContainerBinding = _caliContainers.GetCaliContainerBinding(job.ColorProcess.CaliContainerBindingID);

				// Layers with RelatedTo set were generated from an extra print mode; removing them
				// first makes a rerun rebuild them instead of duplicating them.
				var relatedLayers = visitProcessor.LayerJobCollection.Where(x => x.RelatedTo != Guid.Empty).ToList();

				RemoveLayerJob(relatedLayers, job);
				// RemoveLayerJob may drop the main layer after its own renumbering, so orders are
				// renumbered again before sorting.
				LayerJobTools.UpdateLayerOrder(job);

				var layerJobList = visitProcessor.LayerJobCollection.OrderBy(x => x.LayerOrder).ToList();
				var newLayerJobs = new List<ILayerJob>();

				// When no layer carries the job's own ID, a main layer is built from the job's
				// color process, but only if the printer reports extra print modes for that mode.
				if (!layerJobList.Any(x => x.ID == job.ID))
				{
					var printMode = GetPrintMode(job.ColorProcess.Settings);
					Guid[] additionalPrintModes = null;

					ICapGetAdditionalPrintModes capAdditionalPrintMode = printer.Model as ICapGetAdditionalPrintModes;
					if (capAdditionalPrintMode != null)
					{
						additionalPrintModes = capAdditionalPrintMode.GetAdditionalPrintModes(printMode);
					}

					if (additionalPrintModes != null && additionalPrintModes.Length > 0)
					{
						var mainLayerJob = new LayerJob
						{
							ID = job.ID,
							Repetitions = 1,
							LayerOrder = 0,
							PrinterAdvanced = job.ColorProcess.PrinterAdvanced,
							Settings = job.ColorProcess.Settings,
							Channels = job.Channels,
						};

						// Appended after the sort, so it is processed last below and its order 0
						// is raised by the shift accumulated from the other layers.
						layerJobList.Add(mainLayerJob);
						newLayerJobs.Add(mainLayerJob);
					}
				}

				//calculate extra shifting in case of multiple Primers
				int relatedLayerShiftOrder = 0;

				// Example: A (order 0) has two extras and B (order 1) has one; A stays 0 with
				// extras at 1 and 2, the shift becomes 2, B moves to 3 and its extra gets 4.
				foreach (var layerJob in layerJobList)
				{
					// Rebuilt for every layer, so IDs of related layers removed above do not
					// survive.
					layerJob.RelatedLayers = new List<Guid>();
					layerJob.LayerOrder += relatedLayerShiftOrder;
					// The shift adds up the extras of all earlier layers; this layer's own extras
					// are counted from zero.
					int layerRelatedCount = 0;
					//related layer creation.
					var printMode = GetPrintMode(layerJob.Settings);
					Guid[] additionalPrintModes = null;

					ICapGetAdditionalPrintModes capAdditionalPrintMode = printer.Model as ICapGetAdditionalPrintModes;
					if (capAdditionalPrintMode != null)
					{
						additionalPrintModes = capAdditionalPrintMode.GetAdditionalPrintModes(printMode);
					}

					// Layers without extra print modes keep their shifted order and an empty
					// RelatedLayers list.
					if (additionalPrintModes == null || additionalPrintModes.Length == 0)
						continue;

					foreach (var printModeId in additionalPrintModes)
					{
						// A new binding per print mode, so each related layer gets XML for its own
						// mode only.
						var printerCalibSetBinding = _printerTypePool.CreatePrinterCalisetBindingFromType(printer.PrinterTypeID);

						printerCalibSetBinding.SetXml(job.ColorProcess.PaperTypeID, caliContainerBinding.Hardware, caliContainerBinding.Settings);
						printerCalibSetBinding.CurrentPrintmodeConfigurationForCaliset.PrintModeGuid = printModeId;

						relatedLayerShiftOrder++;
						// Copies the parent, then overrides ID, parent link and XML; the order
						// places the first extra at parent+1, the second at parent+2.
						var relatedPrintLayer = new QUARORIO.Caching.JobElements.LayerJob(layerJob)
						{
							ID = Guid.NewGuid(),
							LayerOrder = layerJob.LayerOrder + ++layerRelatedCount,
							RelatedTo = layerJob.ID,
							PrinterAdvanced = printerCalibSetBinding.GetHardwareXml(),
							Settings = printerCalibSetBinding.GetSettingsXml(),
						};

						// there are no channels for printmodes and we are not adding additional channels for the main layer
						if (layerJob.Channels == null || layerJob.Channels.Count <= 0)
						{
							// Channels are added only for a channel-less parent whose shifted
							// order is 0, read from the channel XML the binding's model returns
							// for this print mode.
							if (layerJob.LayerOrder == 0)
							{
								List<String> addChannels = new List<string>();

								ICapGetAdditionalPrintModes capAdditionalPrintModesChannels = printerCalibSetBinding.Model as ICapGetAdditionalPrintModes;
								if (capAdditionalPrintModesChannels != null)
									XMLToList(capAdditionalPrintModesChannels.GetAdditionalPrintModesChannels(printModeId), addChannels);

								foreach (var additionalChannelName in addChannels)
								{
									// A primer channel pins the related layer's order to -4,
									// overriding parent+n; later channels still go onto the same
									// layer.
									if (additionalChannelName == "devu::primer")
										relatedPrintLayer.LayerOrder = -4;

									// Each channel becomes a custom channel holding one
									// ColorValForLayer at 100 whose Ink is the channel name.
									var channel = new Channel
									{
										ID = Guid.NewGuid(),
										ChannelName = additionalChannelName,
										ColorDefinition = new ColorDefinition(QUARORIO.BasicTypes.Types.ChannelType.UT_CUSTOM, -1024)
									};
									relatedPrintLayer.Channels.Add(channel);
									var val = new ColorValForLayer(QUARORIO.BasicTypes.Types.ChannelType.UT_CUSTOM, 100);
									val.SpotcolorName = "Custom";
									val.Ink = additionalChannelName;
									channel.ColorDefinition.ColorVal.Add(val);
								}
							}
						}

						layerJob.RelatedLayers.Add(relatedPrintLayer.ID);
						newLayerJobs.Add(relatedPrintLayer);
					}
				}

				// New layers are attached only after the walk, so every layer above is processed
				// against a fixed list.
				foreach (var newItem in newLayerJobs)
				{
					visitProcessor.Add(newItem);
				}

				Caching.Controllers.SyncReflector.DoSync(job);
				return QuarorioResultFactory.GetSuccess();
			}
			catch (Exception exp)
			{
				// Any exception, including XML parse errors from XMLToList or a missing printer or
				// binding, becomes a custom error wrapping the original.
				return QuarorioResultFactory.GetCustomError(
					"internal message: adding related layers to job failed.", QuarorioResultFactory.GetErrorFromException(exp));
			}
		}

		/// <summary>
		/// Collects the Id of each Channels/Channel node whose Available value reads true and whose
		/// Id is non-empty; invalid XML throws to the caller.
		/// </summary>
		private void XMLToList(string xml, List<string> addChannels)
		{
			var xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(xml);
			// create channels 
			XmlNodeList channelNodes = xmlDoc.SelectNodes("Channels/Channel");
			foreach (XmlNode channelNode in channelNodes)
			{
				string s = XmlTool.ReadXmlNode(channelNode, "Id");
				if (XmlTool.ReadXmlNodeBool(channelNode, "Available", true) && !String.IsNullOrEmpty(s))
					addChannels.Add(s);
			}
		}


		/// <summary>
		/// Reads the PrintMode value under the first child of the settings root as a Guid; null or
		/// malformed settings, a missing node or an unparsable Guid all give Guid.Empty.
		/// </summary>
		private Guid GetPrintMode(string settings)
		{
			try
			{
				var xmldoc = new XmlDocument();
				xmldoc.LoadXml(settings);
				var xmlNode = xmldoc.DocumentElement.FirstChild;
				if (xmlNode != null)
				{
					var xmlConfigurationNode = XmlTool.SelectSingleNode(xmlNode, "PrintMode");
					if (xmlConfigurationNode != null)
					{
						return new Guid(xmlConfigurationNode.InnerText);
					}
				}
			}
			catch (Exception)
			{

			}
			return Guid.Empty;
		}


		/// <summary>
		/// Does nothing unless the node is both an IJob and an ILayerJobsAccess, and reports
		/// success in that case too.
		/// </summary>
		public IQuarorioResult RemoveLayerJob(IList<ILayerJob> layersToRemove, IJobElement rootNode)
		{
			try
			{
				var job = rootNode as IJob;
				if (job != null)
				{
					var layerJobsAccess = rootNode as ILayerJobsAccess;
					if (layerJobsAccess != null)
					{
						foreach (var layer in layersToRemove)
						{
							layerJobsAccess.Remove(layer);
						}
						LayerJobTools.UpdateLayerOrder(job);

						// if we have removed all layers, except there is no parent left, then remove parent layer as well!
						if (layerJobsAccess.LayerJobCollection.Count == 1 && rootNode is Caching.JobElements.Job
							&& layerJobsAccess.LayerJobCollection[0].ID == ((Caching.JobElements.Job)rootNode).ID)
						{
							// Example: layers [main, related] lose the related one; the single
							// remaining layer has the job's ID, so it is removed and the list ends
							// empty.
							layerJobsAccess.Remove(layerJobsAccess.LayerJobCollection[0]);
						}
					}
				}

				return QuarorioResultFactory.GetSuccess();
			}
			catch (Exception exp)
			{
				return QuarorioResultFactory.GetCustomError(
					"internal message: RemoveLayerJob failed",
					QuarorioResultFactory.GetErrorFromException(exp));
			}
		}

		/// <summary>
		/// Frames, images, strips, job strips and labels are left unchanged and report success.
		/// </summary>
		public IQuarorioResult VisitFrame(Caching.JobElements.Frame frame)
		{
			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult VisitImage(QUARORIO.Caching.JobElements.ImageDef image)
		{
			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult VisitStrip(Caching.JobElements.Strip strip)
		{
			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult VisitJobStrip(QUARORIO.Caching.JobElements.JobStrip jobStrip)
		{
			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult VisitLabel(Caching.JobElements.Label label)
		{
			return QuarorioResultFactory.GetSuccess();
		}
	}
}
