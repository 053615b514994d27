/*
 * Wraps a local measure step so a remote client can drive it across a remoting boundary and
 * receive its notifications. The constructor subscribes to the step's create and print events and
 * forwards each one through a remote event publisher, which clients reach through the OnCreate…
 * and OnPrint… properties. Print notifications carry a chart page object locally, so the handlers
 * turn it into that page's index, and Print and CancelPrint turn indices back into pages. Public
 * members share one lock object, and with a null step each member does nothing or returns a
 * default value.
 */
using System;
using System.Collections.ObjectModel;

using QUARORIO.Shared.Measurement;
using QUARORIO.CP.Printer;
using QUARORIO.CP.CaliWizardTools;
using QUARORIO.CPTypes.System;
using QUARORIO.Interfaces.QuarorioResult;

using CPRemoteTypes;
using ValleTro.Controls.Table.Elements;

using RemoteTools.RemoteEvents;
using RemoteTools.RemoteProperties;
using QUARORIO.Shared.Measurement.Events;

namespace CPRemote
{
	/// <summary>
	/// Deriving from MarshalByRefObject means remote callers get a proxy to this instance, so calls
	/// and subscriptions act on this stub in the hosting process.
	/// </summary>
	public class MeasureStepRemoteStub : MarshalByRefObject, IMeasureStepRemote
	{
		/// <summary>
		/// May be null; every public member and FindChartPage checks it before use.
		/// </summary>
		readonly IMeasureStep _measureStep;
		readonly ProfileType _profileType;
		readonly QUARORIO.BasicTypes.States.PreLinType _prelinType;
		/// <summary>
		/// Printer used by CheckPrinterSettings and SavePrinterSettings, and handed unchanged to
		/// the stub made by CreateNextStep.
		/// </summary>
		readonly PrinterBase _prnObject;

		/// <summary>
		/// The publishers are created before the null check on the step, so the event properties
		/// return a publisher even when there is no step; in that case it never fires.
		/// </summary>
		readonly RemoteEventPublisher<EventArgs> _onCreateStart;
		readonly RemoteEventPublisher<DoubleProgressRemoteEventArgs> _onCreateProgress;
		readonly RemoteEventPublisher<EventArgs> _onCreateFinish;

		readonly RemoteEventPublisher<PrintFinishRemoteEventArgs> _onPrinted;
		readonly RemoteEventPublisher<PrintProgressRemoteEventArgs> _onPrinting;

		/// <summary>
		/// The single lock that all public members take, so remote calls on one stub run one at a
		/// time.
		/// </summary>
		object _sync = new object();

		public MeasureStepRemoteStub(IMeasureStep measureStep,
										ProfileType profileType,
										QUARORIO.BasicTypes.States.PreLinType preLinNeeded,
										PrinterBase prnObject)
		{
			_measureStep = measureStep;
			_profileType = profileType;
			_prelinType = preLinNeeded;
			_prnObject = prnObject;

			_onCreateStart = new RemoteEventPublisher<EventArgs>();
			_onCreateProgress = new RemoteEventPublisher<DoubleProgressRemoteEventArgs>();
			_onCreateFinish = new RemoteEventPublisher<EventArgs>();

			_onPrinted = new RemoteEventPublisher<PrintFinishRemoteEventArgs>();
			_onPrinting = new RemoteEventPublisher<PrintProgressRemoteEventArgs>();

			// Without a step there is nothing to subscribe to; the stub stays usable but inert.
			if (_measureStep == null)
			{
				return;
			}
			_measureStep.OnCreateMeasureStepStarted += new EventHandler<LoadStartedEventArgs>(_measureStep_OnCreateMeasureStepStarted);
			_measureStep.OnCreateMeasureStepProgress += new EventHandler<LoadProgressEventArgs>(_measureStep_OnCreateMeasureStepProgress);
			_measureStep.OnCreateMeasureStepFinished += new EventHandler<LoadFinishedEventArgs>(_measureStep_OnCreateMeasureStepFinished);

			_measureStep.OnPrinted += new EventHandler<MeasureStepPrintedEventArgs>(_measureStep_OnPrinted);
			_measureStep.OnPrinting += new EventHandler<MeasureStepPrintingEventArgs>(_measureStep_OnPrinting);
		}

		/// <summary>
		/// Forwards print completion with the page's zero-based index instead of the page object.
		/// For a chart with three pages where the second finished, idx 1 is sent; a page not found
		/// in this step's chart sends nothing.
		/// </summary>
		private void _measureStep_OnPrinted(object sender, MeasureStepPrintedEventArgs e)
		{
			if (_onPrinted == null ||
				e == null)
			{
				return;
			}
			//find chart page index
			int idx = FindChartPage(e.ChartPage);
			if (idx < 0)
			{
				return;
			}
			_onPrinted.SendEvent(new PrintFinishRemoteEventArgs(idx, e.Cancelled, e.Success, e.Message));
		}

		private void _measureStep_OnCreateMeasureStepFinished(object sender, LoadFinishedEventArgs e)
		{
			if (_onCreateFinish == null)
			{
				return;
			}
			_onCreateFinish.SendEvent(new EventArgs());
		}

		private void _measureStep_OnCreateMeasureStepProgress(object sender, LoadProgressEventArgs e)
		{
			if(_onCreateProgress == null ||
				e == null)
			{
				return;
			}
			// The percentage is passed on unchanged as the remote progress value.
			_onCreateProgress.SendEvent(new DoubleProgressRemoteEventArgs(e.Percent));
		}

		private void _measureStep_OnCreateMeasureStepStarted(object sender, LoadStartedEventArgs e)
		{
			if (_onCreateStart == null)
			{
				return;
			}
			_onCreateStart.SendEvent(new EventArgs());
		}

		/// <summary>
		/// Same page-to-index mapping as the print-finished handler, carrying progress and message
		/// instead of the result flags.
		/// </summary>
		private void _measureStep_OnPrinting(object sender, MeasureStepPrintingEventArgs e)
		{
			if ( _onPrinting == null ||
				 e == null)
			{
				return;
			}
			//find chart page index
			int idx = FindChartPage(e.ChartPage);
			if (idx < 0)
			{
				return;
			}
			_onPrinting.SendEvent(new PrintProgressRemoteEventArgs(idx, e.Progress, e.Message));
		}

		public ProfileType Profile
		{
			get
			{
				lock (_sync)
				{
					return _profileType;
				}
			}
		}

		public QUARORIO.BasicTypes.States.PreLinType Prelin
		{
			get
			{
				lock (_sync)
				{
					return _prelinType;
				}
			}
		}

		/// <summary>
		/// Read live from the step, whereas Prelin returns the prelin type fixed at construction.
		/// </summary>
		public bool IsPrelinStep
		{
			get
			{
				lock (_sync)
				{
					if (_measureStep == null)
					{
						return false;
					}
					return _measureStep.IsPreLinStep;
				}
			}
		}

		public PreLinState PreLinStatus
		{
			get
			{
				lock (_sync)
				{
					if (_measureStep == null)
						return PreLinState.NotApply;
					return _measureStep.PreLinStatus;
				}
			}
		}

		public string PreLinResultProfileName
		{
			get
			{
				lock (_sync)
				{
					if (_measureStep == null)
						return string.Empty;
					return _measureStep.PreLinResultProfileName;
				}
			}
		}

		public string ChartGroup
		{
			get
			{
				lock (_sync)
				{
					if (_measureStep == null)
					{
						return String.Empty;
					}
					// The profile is viewed as object before the type test; a profile that does
					// not implement IProfileAccess reports an empty chart group, as does a missing
					// step.
					if ((object)_measureStep.Profile is QUARORIO.MeasureStep.IProfileAccess)
					{
						return ((object)_measureStep.Profile as QUARORIO.MeasureStep.IProfileAccess).GetChartGroup();
					}
					return String.Empty;
				}
			}
		}

		/// <summary>
		/// idx is the zero-based page index used in OnPrinting and OnPrinted; it is used directly
		/// to index the chart's pages, so it must lie within the page count.
		/// </summary>
		public void Print(int idx, string[] labelText)
		{
			lock (_sync)
			{
				if (_measureStep == null)
				{
					return;
				}
				_measureStep.Print(_measureStep.Chart.Pages[idx], labelText, false);
			}
		}
		public void CancelPrint(int idx)
		{
			lock (_sync)
			{
				if (_measureStep == null)
				{
					return;
				}
				_measureStep.CancelPrint(_measureStep.Chart.Pages[idx]);
			}
		}
		public void Cancel()
		{
			lock (_sync)
			{
				if (_measureStep == null)
				{
					return;
				}
				_measureStep.Cancel();
			}
		}

		/// <summary>
		/// Returns null when there is no step or the step has no successor. The new stub subscribes
		/// to the new step's events, so clients must obtain its event properties separately from
		/// this stub's.
		/// </summary>
		public IMeasureStepRemote CreateNextStep()
		{
			lock (_sync)
			{
				if (_measureStep == null)
				{
					return null;
				}
				IMeasureStep newStep = _measureStep.CreateNextStep();
				if (newStep == null)
				{
					return null;
				}
				return new MeasureStepRemoteStub(newStep,
												 _profileType,
												 _prelinType,
												 _prnObject);
			}
		}

		/// <summary>
		/// chartStructure[i] is the number of patches on page i, while the measurement data holds
		/// one flat run of records. For {3, 2}, page 0 takes records 0 to 2 and page 1 takes
		/// records 3 and 4.
		/// </summary>
		public void SetPatchMeasureResult(int[] chartStructure, string xml)
		{
			lock (_sync)
			{
				if (_measureStep == null)
				{
					return;
				}

				QUARORIO.Measurement.MeasurementDataWrapper mdata = MeasurementDataConversion.GetMeasurementData(xml);
				mdata.Log(1);
				int patch = 0;
				for (int i = 0; i < chartStructure.Length; i++)
				{
					for (int j = 0; j < chartStructure[i]; j++)
					{
						IChartPatch p = _measureStep.Chart.Pages[i].Patches[j];
						// patch is the count of records used by earlier pages, so patch + j is
						// this patch's position in the flat data.
						double[] lab = mdata.GetInputLab(patch + j);
						double[] cmyk = mdata.GetCmyk(patch + j);
						ReadOnlyCollection<double> spec = new ReadOnlyCollection<double>(mdata.GetSpectrum(patch + j));
						ReadOnlyCollection<string> specKeys = MeasurementDataConversion.GetSpectrumKeys(mdata, patch + j);

						// The spectrum gets its wavelength step, start and range from the dataset
						// as a whole, so every patch uses the same spectral layout.
						QUARORIO.Shared.Colors.BraraNexSpectrum spectrum = new QUARORIO.Shared.Colors.BraraNexSpectrum(spec, specKeys);
						spectrum.Step = mdata.GetSpectrumStep();
						spectrum.Start = mdata.GetSpectrumStart();
						spectrum.Range = mdata.GetSpectrumRange();

						// Each patch receives the measured Lab and the spectrum as added colours,
						// and its CMYK becomes the position colour.
						p.AddColor(new QUARORIO.Shared.Colors.BraraNexLab(lab[0], lab[1], lab[2]));
						p.AddColor(spectrum);
						p.PositionColor = new QUARORIO.Shared.Colors.BraraNexCMYK(cmyk[0], cmyk[1], cmyk[2], cmyk[3]);
					}
					// Advances the running offset past this page's patches before the next page
					// starts.
					patch += chartStructure[i];
					// Page-level conditions come from the whole dataset, so every listed page gets
					// the same illumination, filter, observer and device type; the enum values are
					// converted by their numeric value through int.
					_measureStep.Chart.Pages[i].Measured = true;
					_measureStep.Chart.Pages[i].Illumination = (MeasurementConstants.Illumination)(int)mdata.GetIllumination();
					_measureStep.Chart.Pages[i].Filter = (int)mdata.GetFilter();
					_measureStep.Chart.Pages[i].Observer = (MeasurementConstants.Observer)(int)mdata.GetObserver();
					_measureStep.Chart.Pages[i].MeasurementDeviceType = (QUARORIO.ColorDomain.DeviceType)(int)mdata.GetDeviceType();
				}
			}
		}

		/// <summary>
		/// The table columns, table source and measure state are read from the profile after
		/// CalculateError has run, so they are the values present once the calculation is done.
		/// </summary>
		public IMeasureState CalculateError(out GroupCollection tableColumns, out ITableSource tableSource)
		{
			lock (_sync)
			{
				if (_measureStep == null)
				{
					// Out parameters must be assigned on every path, so they are set to null here
					// alongside the null result.
					tableColumns = null;
					tableSource = null;
					return null;
				}

				_measureStep.CalculateError();
				tableColumns = _measureStep.Profile.TableColumns;
				tableSource = _measureStep.Profile.TableSource;

				return _measureStep.Profile.MeasureState;
			}
		}

		public void Finish(string outputProfile, ref LastMeasurementResults lastMeasurementResults)
		{
			lock (_sync)
			{
				if (_measureStep == null)
				{
					return;
				}

				// Mark the results as from remote Calibration to show warning during rawtag creation if the media point is not found
				lastMeasurementResults.HasCaliInfo = true;
				// CaliInfo is written directly, so the passed results must already hold a CaliInfo
				// object; the flags are set before Finish so the step receives them.
				lastMeasurementResults.CaliInfo.IsRemoteCali = true;

				_measureStep.Finish(outputProfile, ref lastMeasurementResults);
			}
		}

		/// <summary>
		/// Both a step and a printer object are required; either missing gives false.
		/// </summary>
		public bool CheckPrinterSettings()
		{
			lock (_sync)
			{
				if (_measureStep == null)
				{
					return false;
				}
				if (_prnObject == null)
				{
					return false;
				}
				return _measureStep.CheckPrinterSettings(_prnObject);
			}
		}

		public void SavePrinterSettings()
		{
			lock (_sync)
			{
				if (_measureStep == null)
				{
					return;
				}
				if (_prnObject == null)
				{
					return;
				}
				_measureStep.SavePrinterSettings(_prnObject);
			}
		}

		/// <summary>
		/// The publisher is handed out through the IRemoteEventGet interface, giving clients a
		/// remote event to subscribe to while SendEvent is called here.
		/// </summary>
		public IRemoteEventGet<EventArgs> OnCreateMeasureStepStarted
		{
			get
			{
				lock (_sync)
				{
					return _onCreateStart;
				}
			}
		}

		public IRemoteEventGet<DoubleProgressRemoteEventArgs> OnCreateMeasureStepProgress
		{
			get
			{
				lock (_sync)
				{
					return _onCreateProgress;
				}
			}
		}

		public IRemoteEventGet<EventArgs> OnCreateMeasureStepFinished
		{
			get
			{
				lock (_sync)
				{
					return _onCreateFinish;
				}
			}
		}

		public IRemoteEventGet<PrintFinishRemoteEventArgs> OnPrinted
		{
			get
			{
				lock (_sync)
				{
					return _onPrinted;
				}
			}
		}

		public IRemoteEventGet<PrintProgressRemoteEventArgs> OnPrinting
		{
			get
			{
				lock (_sync)
				{
					return _onPrinting;
				}
			}
		}

		/// <summary>
		/// Returns the zero-based index of page in the step's chart, or -1 if the step, page, chart
		/// or page list is missing or the page is not in the list. Because the comparison is on
		/// interface types, == tests reference identity.
		/// </summary>
		private int FindChartPage(IChartPage page)
		{
			if (_measureStep == null || 
				page == null)
			{
				return -1;
			}
			if (_measureStep.Chart == null)
			{
				return -1;
			}
			if (_measureStep.Chart.Pages == null)
			{
				return -1;
			}
			int pageCount = _measureStep.Chart.Pages.Count;
			if (pageCount <= 0)
			{
				return -1;
			}
			for(int i = 0; i < pageCount; i++)
			{
				if(_measureStep.Chart.Pages[i] == page)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Returning null gives the remoting object an unlimited lease, so its proxy is not
		/// disconnected when a lease would otherwise expire.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}
	}
}
