/*
 * Moves the measurement-internal strips of a job onto the internal measurement device that the
 * job's printer settings expect, swapping each strip's type for a same-named type of that device.
 * The expected device is read from the job's PrinterAdvanced XML and checked against the installed
 * printers before any element is visited. Start then walks the job tree: VisitFrame records the
 * current frame and resets a per-frame strip index, strips and job strips are reassigned, and
 * labels get a notice text once a strip has changed. Each changed strip re-runs the add-on and
 * layout visitors on its frame, and each changed job strip re-runs the strip-completion visitor on
 * the whole job.
 */
using QUARORIO.CP.CaliContainers;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Controllers;
using QUARORIO.Localized.Resources;
using static QUARORIO.Printers.Ex900Base;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml;
using JobElements = QUARORIO.Caching.JobElements;

namespace QUARORIO.CacheStructure.Controllers
{
	class PrinterMeasurementDeviceChangeStripVisitor : IVisitorLauncher<IJob, bool>, IVisitor
	{
		/// <summary>
		/// Supplies the measurement-device pool, the strip pool and, when it also implements
		/// IPrinterPaperPools, the installed printers.
		/// </summary>
		private readonly IMainPools _mainPools;
		/// <summary>
		/// Expected internal device, resolved by ReadMeasurementDeviceTypeFromJobSettings, which
		/// sets it before each traversal.
		/// </summary>
		private InternalMeasurementDevices _device;
		private IFrame _currentFrame;
		/// <summary>
		/// Per-strip devices taken from the workflow; consulted only when it holds exactly two
		/// entries, indexed by _stripCounter.
		/// </summary>
		private readonly List<Guid> _measDevicesFromWf;
		/// <summary>
		/// Index of the strip within the current frame; VisitFrame resets it and every VisitStrip
		/// call advances it, whichever branch runs.
		/// </summary>
		private int _stripCounter;
		private IJob _job;
		/// <summary>
		/// True only when the job settings contain an ExpectedMeasurementDevice node; otherwise
		/// only the workflow-list branch of VisitStrip can change a strip.
		/// </summary>
		private bool _doVisiting;
		/// <summary>
		/// Set by VisitStrip on a reassignment and read by VisitLabel and Start, so labels visited
		/// before any strip changed are left as they are.
		/// </summary>
		private bool _anyStripChanged;
		private readonly IVisitorLauncher<IFrame> _imageAddOnsVisitorVisitor;
		private readonly IVisitorLauncher<IJobElement> _layoutsizeVisitor;
		private readonly IVisitorLauncher<IJob> _jobStripsCompletionVisitor;

		public PrinterMeasurementDeviceChangeStripVisitor(IMainPools mainPools, IVisitorLauncher<IFrame> imageAddOnsVisitorVisitor, IVisitorLauncher<IJobElement> layoutsizeVisitor, IVisitorLauncher<IJob> jobStripsCompletionVisitor)
		{
			_mainPools = mainPools;
			_imageAddOnsVisitorVisitor = imageAddOnsVisitorVisitor;
			_layoutsizeVisitor = layoutsizeVisitor;
			_jobStripsCompletionVisitor = jobStripsCompletionVisitor;
		}

		/// <summary>
		/// Reads the job's expected device immediately, so the job's ColorProcess.PrinterAdvanced
		/// must be well-formed XML or LoadXml throws here.
		/// </summary>
		public PrinterMeasurementDeviceChangeStripVisitor(IJob job, List<Guid> measDevicesfromWf, IMainPools mainPools, IVisitorLauncher<IFrame> imageAddOnsVisitorVisitor, IVisitorLauncher<IJobElement> layoutsizeVisitor, IVisitorLauncher<IJob> jobStripsCompletionVisitor)
			: this(mainPools, imageAddOnsVisitorVisitor, layoutsizeVisitor, jobStripsCompletionVisitor)
		{
			_job = job;
			_measDevicesFromWf = measDevicesfromWf;
			ReadMeasurementDeviceTypeFromJobSettings();
		}

		#region Interfaces

		#region IVisitorLauncher<IJob,bool> Members

		/// <summary>
		/// Rejects a null job, a job that is not IVisited, and one that is not a JobElements.Job.
		/// It re-reads the device settings for this job, visits the tree, and reports through the
		/// out parameter whether any strip was reassigned.
		/// </summary>
		public IQuarorioResult Start(IJob job, out bool anyStripChanged)
		{
			Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + ".Start()");

			anyStripChanged = false;

			if (job == null)
			{
				return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("Job element"));
			}

			if (!(job is IVisited))
			{
				return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("Job interface"));
			}

			if (!(job is JobElements.Job))
			{
				return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("Job interface"));
			}

			_job = job;
			ReadMeasurementDeviceTypeFromJobSettings();

			IQuarorioResult result = VisitChildPattern.VisitChild(this, job);
			anyStripChanged = _anyStripChanged;
			return result;
		}

		#endregion

		#region IVisitor Members

		public IQuarorioResult VisitStrip(JobElements.Strip strip)
		{
			// Main path: an enabled strip that measures internally is moved to the expected
			// device. For example, with _device iCAM_Scanner, a strip currently on the
			// spectrophotometer gets the scanner's ID and the scanner's strip type with the same
			// name, compared case-insensitively. If that device has no such strip type, or the
			// strip is already on it, the strip stays as it is.
			if (_doVisiting && strip.Enable && strip.MeasureInternal)
			{
				var newStripMeasurementDeviceGuid = Guid.Empty;
				bool measureInternal = true;
				switch (_device)
				{
					case InternalMeasurementDevices.ColorLogic_Scanner:
					case InternalMeasurementDevices.ColorLogic_Fast_Scanner:
					case InternalMeasurementDevices.iCAM_Scanner:
						newStripMeasurementDeviceGuid = _mainPools.MeasurementDevicePool.GetID(MeasurementDeviceType.Ex900InternalScanner);
						break;
					case InternalMeasurementDevices.CM_20:
					case InternalMeasurementDevices.Ex900_Built_in_Spectrophotometer:
						newStripMeasurementDeviceGuid = _mainPools.MeasurementDevicePool.GetID(MeasurementDeviceType.Ex900InternalSpectrophotometer);
						break;
					case InternalMeasurementDevices.NoDevice:
						newStripMeasurementDeviceGuid = _mainPools.MeasurementDevicePool.GetID(MeasurementDeviceType.None);
						measureInternal = false;
						break;
				}
				// Guid.Empty means either _device matched no case above or the pool returned no
				// ID, and the strip is left alone.
				if (newStripMeasurementDeviceGuid != Guid.Empty)
				{
					if (strip.MeasurementDevice != newStripMeasurementDeviceGuid)
					{
						var stripsForMeasurementDevice = _mainPools.StripPool.GetStripsForMeasurementDevice(newStripMeasurementDeviceGuid);
						if (stripsForMeasurementDevice != null && stripsForMeasurementDevice.Any())
						{
							var newStripType = stripsForMeasurementDevice.FirstOrDefault(x => x.Name.Equals(strip.Name, StringComparison.InvariantCultureIgnoreCase));
							if (newStripType != null)
							{
								strip.MeasurementDevice = newStripMeasurementDeviceGuid;
								strip.StripTypeID = newStripType.ID;
								// With NoDevice the strip is moved to the pool's "None" device and
								// stops measuring internally.
								strip.MeasureInternal = measureInternal;
								_anyStripChanged = true;
								// A new strip type can change the frame's add-ons and size, so
								// both are recomputed for the frame that holds this strip.
								CallAddOnsAndLayoutVisitor();
							}
						}
					}
				}
			}
			else if (_measDevicesFromWf != null && _measDevicesFromWf.Count == 2 && _stripCounter < _measDevicesFromWf.Count)
			{
				// Only the first two strips of a frame have a device in the list of two.
				var measurementDevice = _measDevicesFromWf[_stripCounter];
				// Only a non-empty workflow device that the pool counts as internal is replaced.
				// Unlike the main path, no same-named strip type is looked up and _anyStripChanged
				// stays false. For NoDevice, or any value not listed, the strip is not altered but
				// the frame visitors still run.
				if (!measurementDevice.Equals(Guid.Empty) &&_mainPools.MeasurementDevicePool.IsInternalMeasurementDevice(measurementDevice))
				{
					switch (_device)
					{
						case InternalMeasurementDevices.CM_20:
						case InternalMeasurementDevices.Ex900_Built_in_Spectrophotometer:
							var newMeasDevid = _mainPools.MeasurementDevicePool.GetID(MeasurementDeviceType.Ex900InternalSpectrophotometer);
							strip.MeasurementDevice = newMeasDevid;
							strip.MeasureInternal = true;
							break;

						case InternalMeasurementDevices.ColorLogic_Scanner:
						case InternalMeasurementDevices.ColorLogic_Fast_Scanner:
						case InternalMeasurementDevices.iCAM_Scanner:
							var newMeasDevidScanner = _mainPools.MeasurementDevicePool.GetID(MeasurementDeviceType.Ex900InternalScanner);
							strip.MeasurementDevice = newMeasDevidScanner;
							strip.MeasureInternal = true;
							break;
					}
					CallAddOnsAndLayoutVisitor();
				}
			}
			_stripCounter++;
			return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// Visits the frame's children in order and returns the first failed result, which skips
		/// the rest of the frame.
		/// </summary>
		public IQuarorioResult VisitFrame(JobElements.Frame frame)
		{
			_currentFrame = frame;
			_stripCounter = 0;

			foreach (var jobElement in frame.ReadOnlyChildsList)
			{
				var res = VisitChildPattern.VisitChild(this, jobElement);
				if (!res.Succeeded)
				{
					return res;
				}
			}
			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult VisitImage(JobElements.ImageDef image)
		{
			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult VisitJobRoot(JobElements.JobRoot jobRoot)
		{
			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult VisitJobStrip(JobElements.JobStrip jobStrip)
		{
			// Same mapping as VisitStrip, but without an Enable check. In the NoDevice case
			// MeasureInternal is cleared even when no matching strip type is then found.
			if (_doVisiting && jobStrip.MeasureInternal)
			{
				var newStripMeasurementDeviceGuid = Guid.Empty;
				switch (_device)
				{
					case InternalMeasurementDevices.ColorLogic_Scanner:
					case InternalMeasurementDevices.ColorLogic_Fast_Scanner:
					case InternalMeasurementDevices.iCAM_Scanner:
						newStripMeasurementDeviceGuid = _mainPools.MeasurementDevicePool.GetID(MeasurementDeviceType.Ex900InternalScanner);
						break;
					case InternalMeasurementDevices.CM_20:
					case InternalMeasurementDevices.Ex900_Built_in_Spectrophotometer:
						newStripMeasurementDeviceGuid = _mainPools.MeasurementDevicePool.GetID(MeasurementDeviceType.Ex900InternalSpectrophotometer);
						break;
					case InternalMeasurementDevices.NoDevice:
						newStripMeasurementDeviceGuid = _mainPools.MeasurementDevicePool.GetID(MeasurementDeviceType.None);
						jobStrip.MeasureInternal = false;
						break;
				}
				if (newStripMeasurementDeviceGuid != Guid.Empty)
				{
					if (jobStrip.MeasurementDevice != newStripMeasurementDeviceGuid)
					{
						var stripsForMeasurementDevice = _mainPools.StripPool.GetStripsForMeasurementDevice(newStripMeasurementDeviceGuid);
						if (stripsForMeasurementDevice != null && stripsForMeasurementDevice.Any())
						{
							var newStripType = stripsForMeasurementDevice.FirstOrDefault(x => x.Name.Equals(jobStrip.Name, StringComparison.InvariantCultureIgnoreCase));
							if (newStripType != null)
							{
								jobStrip.MeasurementDevice = newStripMeasurementDeviceGuid;
								jobStrip.StripTypeID = newStripType.ID;
								// A changed job strip does not set _anyStripChanged; the
								// completion visitor is run on the whole job instead.
								CallJobStripCompletionVisitor();
							}
						}
					}
				}
			}
			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult VisitLabel(JobElements.Label label)
		{
			// Depends on strips already visited in this traversal: labels reached before the first
			// change keep their text.
			if (_anyStripChanged)
			{
				var messageElement = label.LabelElement.FirstOrDefault(x => x.ContentType == BasicTypes.Types.LabelContentType.Message);
				if (messageElement != null)
				{
					messageElement.Text = QUARORIO.Localized.Resources.Properties.Resources.InfoMsg_StripMeasurementDeviceChange_LabelMessage;
				}
			}
			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult VisitJob(JobElements.Job job)
		{
			// Child results are not checked, so every child is visited and the job always reports
			// success.
			foreach (var child in job.ChildsList)
			{
				VisitChildPattern.VisitChild(this, child);
			}
			return QuarorioResultFactory.GetSuccess();
		}

		#endregion

		#endregion

		#region Helpers

		/// <summary>
		/// Starts from NoDevice with visiting off. If the settings name a device, it is parsed
		/// case-insensitively and kept only if some installed printer uses it. Otherwise the first
		/// printer device other than NoDevice is used. For example, if the settings give
		/// ColorLogic_Scanner and the only printer has Ex900InternalSpectrophotometer without
		/// JobSettings, ToInternalMD yields CM_20 and that replaces the setting.
		/// </summary>
		void ReadMeasurementDeviceTypeFromJobSettings()
		{
			_device = InternalMeasurementDevices.NoDevice;
			_doVisiting = false;
			var doc = new XmlDocument();
			doc.LoadXml(_job.ColorProcess.PrinterAdvanced);
			var node = doc.DocumentElement.SelectSingleNode("JobSettings/ExpectedMeasurementDevice/MeasurementDevice");
			if (node != null)
			{
				Enum.TryParse(node.InnerText, true, out _device);

				var printerPaperPools = _mainPools as IPrinterPaperPools;
				if (printerPaperPools != null && printerPaperPools.PrinterPaperPool != null)
				{
					bool isConnectedPrinter = false;
					InternalMeasurementDevices product = InternalMeasurementDevices.NoDevice;
					foreach (var printer in printerPaperPools.PrinterPool.GetAllInstalledPrinters())
					{
						var measuremen = ToInternalMD(printer.PrinterInstanceMeasDev);
						// A printer's current JobSettings, when it has them, take priority over
						// the device mapped from its instance.
						var defaultJs = printer.CurrentJobSettings as JobSettings;
						if (defaultJs != null)
						{
							measuremen = defaultJs.MeasurementDevice;
						}

						if (product == InternalMeasurementDevices.NoDevice)
						{
							product = measuremen;
						}

						if (_device == measuremen)
						{
							isConnectedPrinter = true;
							break;
						}
					}
					if (isConnectedPrinter == false)
					{
						_device = product;
					}
				}

				_doVisiting = true;
			}
		}

		/// <summary>
		/// Only the two Ex900 internal types map to a device; every other type maps to NoDevice.
		/// </summary>
		InternalMeasurementDevices ToInternalMD(MeasurementDeviceType printerInstanceMeasDev)
		{
			switch (printerInstanceMeasDev)
			{
				case MeasurementDeviceType.Ex900InternalSpectrophotometer:
					return InternalMeasurementDevices.CM_20;
				case MeasurementDeviceType.Ex900InternalScanner:
					return InternalMeasurementDevices.ColorLogic_Scanner;
			}
			return InternalMeasurementDevices.NoDevice;
		}

		void CallAddOnsAndLayoutVisitor()
		{
			_imageAddOnsVisitorVisitor.Start(_currentFrame);
			_layoutsizeVisitor.Start(_currentFrame);
		}

		void CallJobStripCompletionVisitor()
		{
			_jobStripsCompletionVisitor.Start(_job);
		}

		#endregion
	}
}
