using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Layers;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;

using QUARORIO.CPTypes.ColorDefinition;

namespace QUARORIO.CacheStructure.Controllers
{
    using Frame = QUARORIO.Caching.JobElements.Frame;
    using Job = QUARORIO.Caching.JobElements.Job;
    using Strip = QUARORIO.Caching.JobElements.Strip;
	/// <summary>
	/// All actions verifying the set printer in this job and adjusting paper specifications accordingly
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	//just a refactoring of ComInterface: This classes methods are called ony in Reading wrapper
	internal class PrinterVisitor : IVisitorLauncher<IJob>, IVisitor, IRelatedJobsVisitor
	{
		#region fields

		/// <summary>
		/// The pools are injected once; VisitJob returns an error result instead of throwing when
		/// any of them is null.
		/// </summary>
		private IPaperPool _paperPool;
		private IInkPool _inkPool;
		private IPrinterTypePool _printerTypePool;
		private ICaliContainerPool _caliContainers;
		private IPrinterPool _printerPool;

		/// <summary>
		/// Per-job state filled by SetPrinterRelatedProperties and read by the child visits; an
		/// instance carries it across calls, so reusing one for a second job keeps earlier entries
		/// in the layer lists.
		/// </summary>
		private bool _currentJobPrinterChanged;
		private bool _backGroundChannelsSupported;
		private bool _layerPrintSupported;
		private IList<string> _layerInkCollection;

		private string _currentMainLayerJobSettings = string.Empty;
		private string _currentPrinterAdvanced = string.Empty;
		private Guid _curPaper = Guid.Empty;
		private Guid _curPrinter = Guid.Empty;

		/// <summary>
		/// Assembly of layer jobs that are not supported by the current printer's capabilities
		/// </summary>
		private IList<ILayerJob> _layerJobsToRemove = new List<ILayerJob>();

		/// <summary>
		/// Assembly of layer jobs that are supported but order needs to be checked
		/// </summary>
		private IList<ILayerJob> _layerJobsToBeware = new List<ILayerJob>();

		/// <summary>
		/// if printer capability requires changes to paper, store it here
		/// </summary>
		private Guid _newPaperSizeID = Guid.Empty;

		#endregion

		public PrinterVisitor(IPrinterPool printerPool,
			ICaliContainerPool caliContainers,
			IPrinterTypePool printerTypePool,
			IInkPool inkPool,
			IPaperPool paperPool)
		{
			_printerPool = printerPool;
			_caliContainers = caliContainers;
			_printerTypePool = printerTypePool;
			_inkPool = inkPool;
			_paperPool = paperPool;
		}

		#region IVisitorLauncher<IJob> Members

		public IQuarorioResult Start(IJob job)
		{
			Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + ".Start()");

			if (job == null)
			{
				return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("Job element"));
			}
			if (!(job is IVisited))
			{
				return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("Job interface"));
			}
			if (!(job is Job))
			{
				return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("Job interface"));
			}

			IQuarorioResult res = VisitChildPattern.VisitChild(this, job);
			// The paper size found during the visit is written back only after all children are
			// visited, and only when it differs from the job's original value.
			if (Guid.Empty != _newPaperSizeID)
			{
				job.PaperSizeID = _newPaperSizeID;
			}
			return res;
		}

		#endregion

		#region IVisitor Members

		/// <summary>
		/// Set the printer-specific properties of the cache setting
		/// For each layer job in this job check and/or adjust printer-specific properties
		/// </summary>
		/// <param name="job"></param>
		/// <returns></returns>
		public IQuarorioResult VisitJob(Job job)
		{

			#region check

			// Only a null job is rejected here; the three conditions test the same thing.
			if (job == null
				|| job == null
				|| job == null)
			{
				return QuarorioResultFactory.GetErrorFromException(new ArgumentException("No job element"));
			}
			if (_printerPool == null
				|| _caliContainers == null
				|| _inkPool == null
				|| _printerTypePool == null
				|| _paperPool == null)
			{
				return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("System"));
			}
			#endregion

			// variable to memorize if there are changes
			Guid paperSizeID = job.PaperSizeID;

			// This must run before the children are visited, because it sets the printer-changed
			// flag, the settings strings and the layer and background capabilities they read.
			if (this.SetPrinterRelatedProperties(job.Printer, ref paperSizeID, job.ColorProcess))
			{
				job.OriginalChangeSource = ChangeResource.ColorProcess;
			}
			when_changing_printer_paper_requires_to_be_changed_to_paper_the_printer_supports :
			{//usually appear once
				// A new printer type can leave a paper type it does not offer; the printer's
				// default paper replaces it, or Guid.Empty when the printer is not found.
				if (!this.SupportPrinterPaper(job.ColorProcess.PrinterTypeID,
					job.ColorProcess.PaperTypeID))
				{
					job.ColorProcess.PaperTypeID = this.GetDefaultPaper(job.Printer);
				}
				if (job.PaperSizeID != paperSizeID)
				{
					//then _newPaperSizeID <> old value and job.PaperSizeID is used as output
					_newPaperSizeID = paperSizeID;
				}
			}

			// remember current settings
			_curPaper = job.ColorProcess.PaperTypeID;
			// Cached for VisitLayerJob, which looks up calibration bindings for this printer type
			// and paper pair.
			_curPrinter = job.Printer;

			//visit all child job elements
			foreach (IJobElement childJobElement in job.ChildsList)
			{
				VisitChildPattern.VisitChild(this, childJobElement);
			}
			if (job != null)
			{
				// Removal is deferred until after the walk so the layer collection is not modified
				// while children are being visited.
				foreach (ILayerJob lj in this._layerJobsToRemove)
				{
					((ILayerJobsAccess)job).Remove(lj);
				}

				// A single remaining layer job is removed as well, so a job ends with either zero
				// or at least two layer jobs.
				if (((ILayerJobsAccess)job).LayerJobCollection.Count == 1)
				{
					ILayerJob lj = ((ILayerJobsAccess)job).LayerJobCollection[0];
					((ILayerJobsAccess)job).Remove(lj);
				}

				//if there are layers to be removed (not supported)
				//then the order of layer job must be adjusted
				//if layerJobsToRemove.Count is 0 or 1, then no adjustment needed

				if (_layerJobsToRemove.Count > 0 && _layerJobsToBeware != null && _layerJobsToBeware.Count > 0)
				{
					// Renumbering runs only when something was removed and supported layers
					// remain; otherwise the existing orders are left untouched.
					CompactPrintLayerOrder();
				}
			}
			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult VisitLayerJob(LayerJob layerJob)
		{

			if (this._layerPrintSupported == true)
			{
				// Layer order 0 marks the main layer, which is always kept; only non-zero layers
				// are checked against the printer's layer inks.
				if (layerJob.LayerOrder != 0)
				{
					string colorValForLayer = string.Empty;
					IEnumerator<IChannel> ienum = layerJob.Channels.GetEnumerator();
					if (ienum.MoveNext())
					{
						// Only the first channel is inspected; a first ColorVal that is not a
						// ColorValForLayer makes this dereference throw.
						colorValForLayer = (ienum.Current.ColorDefinition.ColorVal[0] as ColorValForLayer).Ink;
						// With a null ink list every non-main layer is kept, since the membership
						// test is skipped.
						if (this._layerInkCollection != null && !this._layerInkCollection.Contains(colorValForLayer))
						{
							_layerJobsToRemove.Add(layerJob);
						}
						else
						{
							_layerJobsToBeware.Add(layerJob);
						}
					}
				}
			}
			else
			{
				// When the printer has no layer support every layer job, including the main layer
				// with order 0, is queued for removal.
				_layerJobsToRemove.Add(layerJob);
			}

			#region change settings if printer was exchanged
			if (_currentJobPrinterChanged)
			{
				if (!string.IsNullOrEmpty(this._currentMainLayerJobSettings))
				{
					layerJob.Settings = this._currentMainLayerJobSettings;
				}
				if (!string.IsNullOrEmpty(this._currentPrinterAdvanced))
				{
					layerJob.PrinterAdvanced = this._currentPrinterAdvanced;
				}

				//every layer job has exactly one channel with background meta info, so this should work fine
				//memorize this layer job settings so far
				if (layerJob.LayerOrder != 0 && !_layerJobsToRemove.Contains(layerJob))
				{
					string ink = string.Empty;
					IEnumerator<IChannel> ienum = layerJob.Channels.GetEnumerator();
					ienum.MoveNext();
					if (ienum.Current.ColorDefinition.ColorVal[0] is ColorValForLayer)
					{
						ink = (ienum.Current.ColorDefinition.ColorVal[0] as ColorValForLayer).Ink;
					}

					//setting
					Guid printerType = _printerPool.GetPrinterTypeID(this._curPrinter);
					Guid paperType = this._curPaper;

					CaliContainer.Binding[] cont = _caliContainers.GetCaliContainerBindings(printerType, paperType, null, null);
					bool setsetting = false;
					string printerSetting = string.Empty;
					// The first binding whose ink domain has exactly one member and whose single
					// simple ink equals this layer's ink supplies the settings; with no match the
					// settings taken from the main layer stay.
					foreach (CaliContainer.Binding curBinding in cont)
					{
						PrinterCalisetBinding printerCaliset = PrinterUtil.GetPrinterCalisetBinding(_printerTypePool,
							curBinding);
						if (printerCaliset == null)
						{
							// A binding without a printer caliset aborts the whole visit with an
							// exception rather than an error result.
							throw new InvalidOperationException();
						}
						IList<string> supportedInks = new List<string>();
						IList<string> simpleInks = new List<string>();
						IQuarorioResult res = _inkPool.GetCapabilitiesForPrinter(printerCaliset.CurrentPrintmodeConfigurationForCaliset.CurrentChoosenInkColorDomain, ref supportedInks, ref simpleInks);
						if (printerCaliset.CurrentPrintmodeConfigurationForCaliset.CurrentChoosenInkColorDomain.InkColorDomainMemberCollection.Count
							 == 1 && simpleInks.Count == 1 && simpleInks[0] == ink)
						{
							printerSetting = (curBinding as CaliContainer.Binding).Settings;
							setsetting = true;
							break;
						}
						else if (!res.Succeeded)
						{
							return res;
						}
					}
					if (setsetting == true)
					{
						layerJob.Settings = printerSetting;
					}
				}
			}
			#endregion
			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult VisitSideJob(SideJob sideJob)
		{
			return QuarorioResultFactory.GetSuccess();
		}

		#region to be deleted: not walked through by pattern child visitor

		public IQuarorioResult VisitCutImage(CutImage cutImage)
		{
			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult VisitFrame(Frame frame)
		{
			//visit all child strips
			foreach (IJobElement childJobElement in frame.ChildsList)
			{
				VisitChildPattern.VisitChild(this, childJobElement);
			}
			return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// The image is stripped of background channels when the printer's ink domain has no white.
		/// </summary>
		public IQuarorioResult VisitImage(ImageDef image)
		{
			//remove backgroundchannels if printer can't print them
			if (!this._backGroundChannelsSupported
				&& image.BackgroundChannels != null)
			{
				image.BackgroundChannels.RemoveBackgroundChannel();
			}
			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult VisitStrip(Strip strip)
		{
			return QuarorioResultFactory.GetSuccess();
		}
		public IQuarorioResult VisitLabel(Label label)
		{
			return QuarorioResultFactory.GetSuccess();
		}

		#endregion

		#region IVisitor Members

		public IQuarorioResult VisitJobRoot(JobRoot jobRoot)
		{
			return QuarorioResultFactory.GetSuccess();
		}

		#endregion

		#region IVisitor Members

		public IQuarorioResult VisitJobStrip(JobStrip jobStrip)
		{
			return QuarorioResultFactory.GetSuccess();
		}

		#endregion

		#endregion


		#region Private Members
		/// <summary>
		/// Update the cache setting in accordance to the printer properties
		/// </summary>
		/// <param name="printerID"></param>
		/// <returns>true if there were changes, false if nothing changed</returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		private bool SetPrinterRelatedProperties(Guid printerID,
			ref Guid paperSizeID,
			IColorProcessCalibration iColorProcessCalibration)
		{
			PrinterBase printer = this._printerPool.GetPrinter(printerID);
			// The flag is set on every call, including when the printer type is unchanged, so
			// layer jobs are always revisited for settings.
			this._currentJobPrinterChanged = true;
			this._currentMainLayerJobSettings = string.Empty;
			this._currentPrinterAdvanced = string.Empty;

			#region
			// An unknown printer clears hardware, settings and printer type and disables layers
			// and background channels, which makes every layer job a removal candidate.
			if (printer == null)
			{
				#region //Handling of output printer
				iColorProcessCalibration.Hardware = string.Empty;
				iColorProcessCalibration.Settings = string.Empty;
				iColorProcessCalibration.PrinterTypeID = Guid.Empty;
				this._backGroundChannelsSupported = false;
				this._layerPrintSupported = false;
				return false;
				#endregion
			}
			#endregion

			//test printer type for equality
			Guid cachePrinterType = iColorProcessCalibration.PrinterTypeID;
			Guid printerType = printer.PrinterTypeID;
			if (cachePrinterType != printerType)
			{//if proof printer is changed, things are hard to think of ...
				#region redefine different values for different attributes

				iColorProcessCalibration.PrinterTypeID = printerType;
				Guid paper = iColorProcessCalibration.PaperTypeID;
				string jobSettings = iColorProcessCalibration.Settings;
				string printerAdvanced = iColorProcessCalibration.PrinterAdvanced;

				//Make printer job setting of old one, is the printer type compatible
				bool useJobSetting = PrinterUtil.IsPrintmodeConfigCompatible(_printerTypePool,
					cachePrinterType,
					printerType);
				//Make printer advenced  setting of old one, is the printer type compatible
				bool usePrinterAdvanced = PrinterUtil.IsJobSettingsCompatible(_printerTypePool,
					cachePrinterType,
					printerType);

				PrinterJobSettings printerJobSetting = this._printerTypePool.CreatePrinterJobSettingsFromType(printerType);
				Guid paperOld = paper;
				string hardwareXmlOld = printer.GetHardwareXml();;
				string jobSettingsXmlOld = (useJobSetting) ? jobSettings : null;
				// The old advanced settings are kept only for a compatible type whose measurement
				// device is neither None nor FileOutput; otherwise the printer's own job settings
				// XML is used.
				string printerAdvancedXmlOld = (usePrinterAdvanced
					&& printer.PrinterInstanceMeasDev != MeasurementDeviceType.None
					&& printer.PrinterInstanceMeasDev != MeasurementDeviceType.FileOutput) ? printerAdvanced : printer.GetJobSettingsXml();

				//the paper is set to the default paper of printer within SetXML
				printerJobSetting.SetXml(paperOld, hardwareXmlOld, jobSettingsXmlOld, printerAdvancedXmlOld);

				//printerAdvanced should be set default or from printer job setting
				paper = printerJobSetting.Media.PaperType;
				string hardware = printerJobSetting.GetHardwareXml();
				string settings = printerJobSetting.GetSettingsXml();
				string printerAdvancedNew = printerJobSetting.GetExtraXml();

				iColorProcessCalibration.PaperTypeID = paper;
				iColorProcessCalibration.Hardware = hardware;
				iColorProcessCalibration.Settings = settings;
				iColorProcessCalibration.PrinterAdvanced = printerAdvancedNew;
				_currentJobPrinterChanged = true;

				_currentMainLayerJobSettings = iColorProcessCalibration.Settings;
				_currentPrinterAdvanced = iColorProcessCalibration.PrinterAdvanced;

				#endregion
			}
			else
			{
				// With an unchanged printer type only the advanced settings are refreshed from the
				// printer; the main layer settings stay empty so layer settings are not
				// overwritten.
				iColorProcessCalibration.PrinterAdvanced = printer.GetJobSettingsXml();
				this._currentPrinterAdvanced = iColorProcessCalibration.PrinterAdvanced;
			}
			// Runs for both branches, so a printer loaded with a different media size always
			// changes the job's paper size.
			paperSizeID = UpdateForCurrentPaperSizeInPrinter(paperSizeID, printer);
			this._backGroundChannelsSupported = printer.Model.InkColorDomain.IsWhiteInInkColorDomain();
			// get info about layer handling of the printer
			this._layerPrintSupported = printer.Model.InkColorDomain.AdditionalLayerInkColorSubDomainCollection.Count > 0;

			this._layerInkCollection = printer.Model.InkColorDomain.AdditionalLayerInkColorSubDomainCollection;

			return true;
		}

		/// <summary>
		/// To adjust for current paper size, consider that onwards paper may be smaller or larger then job src parer size
		/// when this printer is out of config or repace by another one.
		/// We can/should set here proper paper size (but not toushc hPaper XML, since header of PaperPath is out of this container).
		/// </summary>
		/// <param name="paperSizeID"></param>
		/// <param name="printer"></param>
		/// <returns></returns>
		private Guid UpdateForCurrentPaperSizeInPrinter(Guid paperSizeID, PrinterBase printer)
		{
			PaperSizeSettings currentRealPaperSize = this._paperPool.GetPaperSizeSettings(printer.Media.PaperSize);
			// When either size is unknown to the pool the job's paper size is returned unchanged.
			PaperSizeSettings currentSrcPaperSize = this._paperPool.GetPaperSizeSettings(paperSizeID);//job's and cache have the same
			//If printer exchange faces a situation where it needs a resizing
			//it is by adjusting paper size, paper size should destroy paper image,
			//because this paper image is unphysically large or small.
			if (currentSrcPaperSize != null && currentRealPaperSize != null)
			{
				double realHeight = currentRealPaperSize.Height;
				// Roll paper has no fixed height, so heights count as 0 and two rolls of equal
				// width compare equal.
				if (currentRealPaperSize.Roll)
				{
					realHeight = 0.0;
				}
				double srcHeight = currentSrcPaperSize.Height;
				if (currentSrcPaperSize.Roll)
				{
					srcHeight = 0.0;
				}

				// Any width or height difference adopts the printer's media size; both branches
				// assign the same ID. Example: a 610 wide sheet job on a 432 wide printer takes
				// the 432 size.
				if (currentRealPaperSize.Width != currentSrcPaperSize.Width
					|| realHeight != srcHeight)
				{
					//this call invalidates words and numbers (image resolution etc) but doesn't handle componnents in frame and stringer, and cut/job staggering
					if (currentRealPaperSize.Width < currentSrcPaperSize.Width
						|| realHeight < srcHeight)
					{
						paperSizeID = currentRealPaperSize.ID;
					}
					else
					{
						paperSizeID = currentRealPaperSize.ID;
					}
				}
			}
			return paperSizeID;
		}

		/// <summary>
		/// Test package with paper
		/// </summary>
		/// <param name="printerTypeID"></param>
		/// <param name="paperType"></param>
		private bool SupportPrinterPaper(Guid printerTypeID, Guid paperType)
		{
			GUIControlingElement[] controls = this._paperPool.GetActivatedPaperTypesFilteredByPrinterType(printerTypeID);
			// A null list is treated as unsupported, which makes the caller switch to the default
			// paper.
			if (controls == null)
			{//should never happen and want to see if it happens in CT by a red box
				return false;
			}

			foreach (GUIControlingElement control in controls)
			{
				if (control.id.Equals(paperType))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Get the default paper of the printer
		/// </summary>
		/// <param name="printerID"></param>
		/// <returns></returns>
		private Guid GetDefaultPaper(Guid printerID)
		{
			PrinterBase printer = this._printerPool.GetPrinter(printerID);
			if (printer == null)
			{
				return Guid.Empty;
			}
			return printer.Media.PaperType;
		}

		/// <summary>
		/// For print layer jobs when some layers are removed the remaining ones must change its order
		/// </summary>
		private void CompactPrintLayerOrder()
		{
			// special case one layer job or cacheSetting with 1 or 0 LayerJobCollection which will be handled in VisitJob
			if (this._layerJobsToBeware.Count == 1)
			{
				// A lone surviving layer becomes 1 if it printed above the base and -1 if below; 0
				// stays -1.
				this._layerJobsToBeware[0].LayerOrder = (this._layerJobsToBeware[0].LayerOrder > 0) ? 1 : -1;
			}
			else if (this._layerJobsToBeware.Count > 0)
			{
				//re-order print layer jobs starting from 1
				//The print will start with the lowest layer order up
				int i = 1; //the layer number which will be assigned to a print layer
				// OrderBy is stable, so positive layers with equal orders keep their list order.
				foreach (ILayerJob lj in _layerJobsToBeware.Where(l => l.LayerOrder > 0).OrderBy(l => l.LayerOrder).ToList())
				{
					// Positive layers are renumbered consecutively from 1, e.g. orders 2, 5 become
					// 1, 2.
					lj.LayerOrder = i;
					i++;
				}

				//order print layer order from -1
				//The Last half-tone is a finishing layer => 'Raster printed on the very top'
				List<ILayerJob> temp = _layerJobsToBeware.Where(l => l.LayerOrder < 0).OrderBy(l => l.LayerOrder).ToList(); // sorted ascending

				// Negative layers are numbered from -count up to -1, so the last in the list ends
				// at -1, next to the main layer.
				int j = -(temp.Count);
				foreach (ILayerJob lj in temp)
				{
					lj.LayerOrder = j;
					j++;
				}
			}
		}

		#endregion
	}
}
