using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

using BasicTools.Logging;
using QUARORIO.BasicTools;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.BasicTypes.States;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.CaliContainers.Interfaces;
using QUARORIO.CP.ColorEvaluation;
using QUARORIO.CP.Controller;
using QUARORIO.CP.Controller.SpotColorIteration.Helper;
using QUARORIO.CP.Definitions;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CP.Printer;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CP.Wizard.SpotColorIteration;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.CustomStrip4PrinterMeasureDevice;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Shared.Measurement;
using QUARORIO.Tools.XML;

namespace QUARORIO.CP.Controller.SpotColorIteration
{
	using Standard = QUARORIO.CP.Standard.Standard;

	[ComVisible(false)]
	[Log("SpotColorIteration")]
	internal class SpotColorIterationController : DialogController,
		ISpotColorIterationController
	{
		#region Fields

		private static bool _isDummyAvailable;
		private Guid _sessionID = Guid.Empty;

		private SpotColorDetail _spotColorDetail;
		private SpotColorLoader _spotColorLoader;
		private SpotColorIterationParams _parameters;
		private double _iterationTolerance = 3;
		private bool _isManualIterationMode;
		private string _gamutFile = string.Empty;
		private int _iterationCycles = 3;
		private string _filter = string.Empty;

		private List<IMatchSpotColorIterationItem> _iterationItems = new List<IMatchSpotColorIterationItem>();
		private List<IComboItem> _caliContainerBindingsItems = new List<IComboItem>();
		private List<IComboItem> _chartItems = new List<IComboItem>();
		private List<ISpotColorResultItem> _spotColorResultItems = new List<ISpotColorResultItem>();
		private List<IComboItem> _standardItems = new List<IComboItem>();
		private List<IComboItem> _installedPrinters;
		private PrinterBase _printer;
		private IMeasureableChart _chart;
		private CMYK _paperTint;
		private ProfileCOMInfo _customProfileInfo;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="SpotColorIterationController" /> class.
		/// </summary>
		/// <param name="factory">The factory.</param>
		internal SpotColorIterationController(ControllerFactory factory)
			: base(factory, DialogAccessLevel.Elevated, false)
		{
			_parameters = new SpotColorIterationParams();
		}

		/// <summary>
		/// Inits the specified selected spot color identifier.
		/// </summary>
		/// <param name="selectedSpotColorID">The selected spot color identifier.</param>
		/// <exception cref="System.ArgumentNullException"></exception>
		public void Init(Guid selectedSpotColorID)
		{
			// Both an empty ID and an unknown spot color throw ArgumentNullException.
			if (selectedSpotColorID == Guid.Empty)
				throw new ArgumentNullException();

			_parameters.SpotColorDetail = selectedSpotColorID;

			_spotColorDetail = Pools.SpotColorPool.GetDetail(selectedSpotColorID);

			if (_spotColorDetail == null)
				throw new ArgumentNullException();

			// A fresh session ID per wizard start; resource locks are taken and released under it.
			_sessionID = Guid.NewGuid();

			_installedPrinters = GetPrinterItems(_spotColorDetail, Pools.PrinterPool);

			//Select First printer on the list
			if (_parameters.PrinterID == Guid.Empty && _installedPrinters.Count > 0)
			{
				_parameters.PrinterID = _installedPrinters[0].ID;
			}

			_caliContainerBindingsItems = GetCaliSetBindings();
			_parameters.CalibrationSetBindingID = GetSelectCaliSetBinding();

			_chartItems = GetChartItems(false);
			_standardItems = GetStandardItems();

			_parameters.StandardDetail = GetStandardDetailID();

			_paperTint = GetPaperTint();

			_gamutFile = GetGamutFile();

			// Configure the max images in Iteration Job

			_parameters.MaxImagesInJob = ConfigureNumberOfImagesInJob();

			_spotColorLoader = new SpotColorLoader(this);
			_spotColorLoader.StartAsyncLoading();
		}
		#endregion

		#region ISpotColorIterationController

		#region Properties

		/// <summary>
		/// Gets or sets a value indicating whether this instance is dummy available.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is dummy available; otherwise, <c>false</c>.
		/// </value>
		public bool IsDummyAvailable
		{
			get { return _isDummyAvailable; }
			set { _isDummyAvailable = value; }
		}

		/// <summary>
		/// Gets or sets the iteration tolerance.
		/// </summary>
		/// <value>
		/// The iteration tolerance.
		/// </value>
		public double IterationTolerance
		{
			get { return _iterationTolerance; }
			set { _iterationTolerance = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is manual.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is manual; otherwise, <c>false</c>.
		/// </value>
		public bool IsManualIterationMode
		{
			get
			{
				return _isManualIterationMode;
			}
			set
			{
				_isManualIterationMode = value;
			}
		}
		/// <summary>
		/// Gets or sets the gamut lower tolerance.
		/// </summary>
		/// <value>
		/// The gamut lower tolerance.
		/// </value>
		public double GamutLowerTolerance
		{
			get { return _parameters.GamutLowerTolerance; }
			set { _parameters.GamutLowerTolerance = value; }
		}

		/// <summary>
		/// Gets or sets the gamut upper tolerance.
		/// </summary>
		/// <value>
		/// The gamut upper tolerance.
		/// </value>
		public double GamutUpperTolerance
		{
			get
			{
				return _parameters.GamutUpperTolerance;
			}
			set
			{
				_parameters.GamutUpperTolerance = value;
			}
		}

		/// <summary>
		/// Gets the gamut file.
		/// </summary>
		/// <value>
		/// The gamut file.
		/// </value>
		public string GamutFile
		{
			get { return _gamutFile; }
		}

		/// <summary>
		/// Gets a value indicating whether this instance is gamut file available.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is gamut file available; otherwise, <c>false</c>.
		/// </value>
		public bool IsGamutFileAvailable
		{
			get { return File.Exists(_gamutFile); }
		}

		/// <summary>
		/// Gets or sets the iteration cycles.
		/// </summary>
		/// <value>
		/// The iteration cycles.
		/// </value>
		public int IterationCycles
		{
			get { return _iterationCycles; }
			set { _iterationCycles = value; }
		}

		/// <summary>
		/// Gets the current iteration.
		/// </summary>
		/// <value>
		/// The current iteration.
		/// </value>
		public int CurrentIteration
		{
			get
			{
				lock (_iterationItems)
				{
					// The number of rounds started minus one; -1 before the first round.
					return _iterationItems.Count - 1;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the dot proof mode is used.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if the dot proof mode is used; otherwise, <c>false</c>.
		/// </value>
		public bool IsDotProofMode
		{
			get
			{
				return _parameters.IsDotProofMode;
			}
			set
			{
				_parameters.IsDotProofMode = value;
				// Dot proof mode is limited to full-tone charts and reselects the first one.
				// Without such a chart the flag stays set but nothing else changes. Turning it off
				// reloads the paper tint and the spot colors.
				if (value)
				{
					List<IComboItem> chartItems = GetChartItems(true);
					if (chartItems.Count == 0)
						return;
					_parameters.ChartID = (chartItems[0].Tag as ChartDataXMLEntry).ID.Value;
					_standardItems = GetStandardItems();
					_parameters.StandardDetail = GetStandardDetailID();
				}
				_paperTint = GetPaperTint();
				_spotColorLoader.StartAsyncLoading();

			}
		}

		/// <summary>
		/// Gets or sets the spot color filter.
		/// </summary>
		/// <value>
		/// The spot color filter.
		/// </value>
		public string SpotColorFilter
		{
			get
			{
				return _filter;
			}
			set
			{
				_filter = value;
				_spotColorLoader.ReloadFilteredSpotColors(false);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is esko or sun spot color.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is esko or sun spot color; otherwise, <c>false</c>.
		/// </value>
		private bool IsEskoOrSunSpotColor
		{
			get
			{
				return _spotColorDetail.SpotSetType == SpotDbType.Esko || _spotColorDetail.SpotSetType == SpotDbType.SunColor;
			}
		}

		/// <summary>
		/// Gets the iteration items.
		/// </summary>
		/// <value>
		/// The iteration items.
		/// </value>
		public List<IMatchSpotColorIterationItem> IterationItems
		{
			get
			{
				lock (_iterationItems)
				{
					// Returns a copy so that callers can enumerate it while rounds are added.
					return new List<IMatchSpotColorIterationItem>(_iterationItems);
				}
			}
		}

		/// <summary>
		/// Gets the current iteration item.
		/// </summary>
		/// <value>
		/// The current iteration item.
		/// </value>
		public IMatchSpotColorIterationItem CurrentIterationItem
		{
			get
			{
				lock (_iterationItems)
				{
					if (_iterationItems.Count > 0)
					{
						return _iterationItems[_iterationItems.Count - 1];
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Determines whether [is printer media supported] [the specified printer].
		/// </summary>
		/// <param name="printer">The printer.</param>
		/// <returns>
		///   <c>true</c> if [is printer media supported] [the specified printer]; otherwise, <c>false</c>.
		/// </returns>
		private bool IsPrinterMediaSupported(PrinterBase printer)
		{
			List<Guid> supportedPrinterTypes = _spotColorDetail.GetCaliContainerCollection(Pools.CaliContainers).GetSupportedPrinterTypes();
			List<Guid> supportedPaperTypes = _spotColorDetail.GetCaliContainerCollection(Pools.CaliContainers).GetSupportedPaperTypes();
			if (!supportedPrinterTypes.Contains(printer.Model.PrinterTypeID))
				return false;
			if (!supportedPaperTypes.Contains(printer.Media.PaperType))
				return false;
			return true;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is printers media supported.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is printers media supported; otherwise, <c>false</c>.
		/// </value>
		private bool IsPrintersMediaSupported
		{
			get
			{
				PrinterBase[] printers = Pools.PrinterPool.GetAllPrinters();
				foreach (PrinterBase printer in printers)
				{
					if (IsPrinterMediaSupported(printer))
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Determines whether the specified printer has calibrated printer.
		/// </summary>
		/// <param name="printer">The printer.</param>
		/// <returns>
		///   <c>true</c> if the specified printer has calibrated printer; otherwise, <c>false</c>.
		/// </returns>
		private bool HasCalibratedPrinter(PrinterBase printer)
		{
			var caliSetBindings = _spotColorDetail.GetCaliContainerCollection(Pools.CaliContainers).GetBindingsForPrinterPaperType(printer.Media.PaperType, printer.Model.PrinterTypeID);
			foreach (var caliSetBinding in caliSetBindings)
			{
				if (caliSetBinding.ParentCaliContainer.ActivationStatus == ActivationStatus.Enabled
						&& Pools.PrinterPool.HasCalibration(caliSetBinding.ParentCaliContainer, printer))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Determines whether this instance has calibrated printer.
		/// </summary>
		/// <returns>
		///   <c>true</c> if this instance has calibrated printer; otherwise, <c>false</c>.
		/// </returns>
		private bool HasCalibratedPrinters()
		{
			PrinterBase[] printers = Pools.PrinterPool.GetAllPrinters();
			foreach (PrinterBase printer in printers)
			{
				if (HasCalibratedPrinter(printer))
					return true;
			}
			return false;
		}


		/// <summary>
		/// Gets the printer items.
		/// </summary>
		/// <value>
		/// The printer items.
		/// </value>
		public List<IComboItem> InstalledPrinters
		{
			get
			{
				return _installedPrinters;
			}
		}

		/// <summary>
		/// Gets or sets the printer item.
		/// </summary>
		/// <value>
		/// The printer item.
		/// </value>
		public IComboItem SelectedPrinterItem
		{
			get
			{
				if (_parameters.PrinterID == Guid.Empty)
					return null;
				foreach (IComboItem printer in _installedPrinters)
				{
					if (printer.ID == _parameters.PrinterID)
						return printer;
				}
				return null;
			}
			// Changing the printer refreshes everything in dependency order: charts, binding,
			// standards, standard detail, paper tint, gamut file and job size, then reloads the
			// spot colors.
			set
			{
				_parameters.PrinterID = value.ID;
				_chartItems = GetChartItems(false);
				_caliContainerBindingsItems = GetCaliSetBindings();
				_parameters.CalibrationSetBindingID = GetSelectCaliSetBinding();
				_standardItems = GetStandardItems();
				_parameters.StandardDetail = GetStandardDetailID();
				_paperTint = GetPaperTint();
				_gamutFile = GetGamutFile();

				// Configure the max images in Iteration Job

				_parameters.MaxImagesInJob = ConfigureNumberOfImagesInJob();

				_spotColorLoader.StartAsyncLoading();
			}
		}

		/// <summary>
		/// Gets the loaded media.
		/// </summary>
		/// <value>
		/// The loaded media.
		/// </value>
		public string LoadedMedia
		{
			get
			{
				var printer = SelectedPrinter;
				if (printer == null)
					return string.Empty;
				return printer.Media.GetPaperTypeName();
			}
		}

		/// <summary>
		/// Gets the current printer job count.
		/// </summary>
		/// <value>
		/// The current printer job count.
		/// </value>
		public int CurrentPrinterJobCount
		{
			get
			{
				return Pools.PrinterPool.GetPrinterJobCount(_parameters.PrinterID);
			}
		}

		/// <summary>
		/// Gets the current print status.
		/// </summary>
		/// <value>
		/// The current print status.
		/// </value>
		public PrinterStatusEnum CurrentPrintStatus
		{
			get
			{
				if (SelectedPrinter == null)
					return PrinterStatusEnum.Inactive;
				return SelectedPrinter.PrintStatus;
			}
		}

		/// <summary>
		/// Gets the name of the spot color.
		/// </summary>
		/// <value>
		/// The name of the spot color.
		/// </value>
		public string SpotColorName
		{
			get
			{
				return _spotColorDetail.ParentSpotColor.Name;
			}
		}
		#endregion

		#region Internal Properties

		internal PrinterBase SelectedPrinter
		{
			get
			{
				if (_parameters.PrinterID == Guid.Empty)
					return null;
				if (_printer == null || _printer.PrinterID != _parameters.PrinterID)
				{
					_printer = Pools.PrinterPool.GetPrinter(_parameters.PrinterID);
				}
				return _printer;
			}
		}

		internal SpotColorDetail SpotColorDetail
		{
			get { return _spotColorDetail; }
		}

		internal ControllerFactory Factory
		{
			get { return base.Factory; }
		}

		#endregion

		#region Internal Methods
		#region Events


		/// <summary>
		/// Occurs when on loading progress status spotColor.
		/// </summary>
		public event EventHandler<LoadingSpotColorsStatusArgs> LoadingProgressSpotColorsStatus;

		public void OnLoadingSpotColorsProgressChanged(int progress, string spotColorName)
		{
			Trace(TraceLevels.Info, " LoadingSpotColors Status " + progress + ": " + spotColorName);
			if (LoadingProgressSpotColorsStatus != null)
			{
				LoadingSpotColorsStatusArgs args = new LoadingSpotColorsStatusArgs();
				args.Progress = progress;
				args.SpotColorName = spotColorName;
				LoadingProgressSpotColorsStatus(this, args);
			}
		}

		/// <summary>
		/// Occurs when iteration status.
		/// </summary>
		public event EventHandler<IterationStatusArgs> IterationStatus;

		public void OnIterationStatusChanged(string message, int progress, ProgressBarType progressBarType)
		{
			Trace(TraceLevels.Info, "Iteration Status " + progress + ": " + message);
			if (IterationStatus != null)
			{
				IterationStatusArgs args = new IterationStatusArgs();
				args.Message = message;
				args.Progress = progress;
				args.ProgressBarType = progressBarType;
				IterationStatus(this, args);
			}
		}

		/// <summary>
		/// Occurs when on load spot color status
		/// </summary>
		public event EventHandler<LoadSpotColorsStatusArgs> SpotColorsStatus;

		public void OnLoadSpotColorsStatusChanged(IQuarorioResult result)
		{
			Trace(TraceLevels.Info, " LoadSpotColors Status " + result.ToString());
			if (SpotColorsStatus != null)
			{
				LoadSpotColorsStatusArgs args = new LoadSpotColorsStatusArgs();
				args.Result = result;
				SpotColorsStatus(this, args);
			}
		}


		/// <summary>
		/// Occurs when iteration start.
		/// </summary>
		public event EventHandler IterationStart;

		public void OnIterationStart()
		{
			Trace(TraceLevels.Info, " Iteration started");
			if (IterationStart != null)
			{
				IterationStart(this, new EventArgs());
			}
		}

		/// <summary>
		/// Occurs when iteration finish.
		/// </summary>
		public event EventHandler<IterationFinishEventArgs> IterationFinish;

		public void OnIterationFinish(bool allColorsWithinRange)
		{
			Trace(TraceLevels.Info, " Iteration finished");
			if (IterationFinish != null)
			{
				IterationFinishEventArgs args = new IterationFinishEventArgs();
				args.AllColorsWithinRange = allColorsWithinRange;
				IterationFinish(this, args);
			}
		}

		/// <summary>
		/// Gets the cali container bindings.
		/// </summary>
		/// <value>
		/// The cali container bindings.
		/// </value>
		public List<IComboItem> CaliContainerBindings
		{
			get
			{
				return _caliContainerBindingsItems;
			}
		}

		/// <summary>
		/// Gets or sets the selected cali container binding item.
		/// </summary>
		/// <value>
		/// The selected cali container binding item.
		/// </value>
		public IComboItem SelectedCaliContainerBindingItem
		{
			get
			{
				if (_parameters.CalibrationSetBindingID == Guid.Empty)
					return null;
				foreach (IComboItem caliBinding in CaliContainerBindings)
				{
					if (caliBinding.ID == _parameters.CalibrationSetBindingID)
						return caliBinding;
				}
				return null;
			}
			set
			{
				// Selecting the current binding again does nothing, so the loader isn't restarted.
				if (_parameters.CalibrationSetBindingID == value.ID)
					return;
				_parameters.CalibrationSetBindingID = value.ID;
				_standardItems = GetStandardItems();
				_parameters.StandardDetail = GetStandardDetailID();
				_paperTint = GetPaperTint();
				_gamutFile = GetGamutFile();

				_spotColorLoader.StartAsyncLoading();
			}
		}

		/// <summary>
		/// Gets the selected cali container binding.
		/// </summary>
		/// <value>
		/// The selected cali container binding.
		/// </value>
		public CaliContainer.Binding SelectedCaliContainerBinding
		{
			get
			{
				if (_parameters.CalibrationSetBindingID == Guid.Empty)
					return null;
				return Pools.CaliContainers.GetCaliContainerBinding(_parameters.CalibrationSetBindingID);
			}
		}

		/// <summary>
		/// Gets the chart items.
		/// </summary>
		/// <value>
		/// The chart items.
		/// </value>
		public List<IComboItem> ChartItems
		{
			get
			{
				return _chartItems;
			}
		}

		/// <summary>
		/// Gets or sets the selected chart item.
		/// </summary>
		/// <value>
		/// The selected chart item.
		/// </value>
		public IComboItem SelectedChartItem
		{
			get
			{
				foreach (IComboItem chart in _chartItems)
				{
					if (_parameters.ChartID == (chart.Tag as ChartDataXMLEntry).ID.Value)
						return chart;
				}
				return null;
			}
			set
			{
				// The chart is fixed while dot proof mode is on.
				if (!_parameters.IsDotProofMode)
				{
					if (value == null)
						return;
					int chartID = (value.Tag as ChartDataXMLEntry).ID.Value;
					if (_parameters.ChartID != chartID)
					{
						_parameters.ChartID = chartID;
						_spotColorLoader.ReloadFilteredSpotColors(true);
					}
				}
			}
		}

		/// <summary>
		/// Gets the chart.
		/// </summary>
		/// <value>
		/// The chart.
		/// </value>
		public IMeasureableChart Chart
		{
			get
			{
				if (_parameters.ChartID < 0)
					return null;
				// The cached chart is reloaded when its first page ID differs from the selected
				// chart ID.
				if (_chart == null || _chart.Pages[0].ID != _parameters.ChartID)
				{
					IQuarorioResult chartResult = Pools.ChartsRepository.GetChart(_parameters.ChartID, out _chart);
					TraceIf(!chartResult.Succeeded, chartResult);
				}
				return _chart;
			}
		}

		/// <summary>
		/// Gets the selected patch number.
		/// </summary>
		/// <value>
		/// The selected patch number.
		/// </value>
		public int SelectedPatchNumber
		{
			get
			{
				int spotColors = SelectedSpotColorNumber;
				if (spotColors == 0)
					return 0;
				if (Chart == null || Chart.ChartTemplate == null)
					return 0;
				int patches = Chart.ChartTemplate.Fields.Length;
				int channels = Chart.ChannelNumber;
				if (channels <= 4)
					return 0;
				// Divides by the number of spot channels in the chart (channel count minus the
				// four process channels), so the multiply must come first. Example: a 12-patch
				// chart with 5 channels and 3 selected spot colors gives 12*3/1 = 36 patches. A
				// chart without spot channels gives 0.
				return (patches * spotColors) / (channels - 4); //brackets important because of integer division!
			}
		}

		/// <summary>
		/// Gets the selected spot color number.
		/// </summary>
		/// <value>
		/// The selected spot color number.
		/// </value>
		public int SelectedSpotColorNumber
		{
			get
			{
				List<SpotColorItem> selectedSpotColors = _spotColorLoader.GetSelectedSpotSetItems();
				if (selectedSpotColors == null)
					return 0;
				return selectedSpotColors.Count;
			}
		}

		/// <summary>
		/// Gets the spot color items.
		/// </summary>
		/// <value>
		/// The spot color items.
		/// </value>
		public List<ISpotColorItem> SpotColorItems
		{
			get
			{
				return _spotColorLoader.SpotColorItems;
			}
		}

		/// <summary>
		/// Gets all spot color items number.
		/// </summary>
		/// <value>
		/// All spot color items number.
		/// </value>
		public int AllSpotColorItemsNumber
		{
			get
			{
				return _spotColorLoader.AllSpotColorItems.Count;
			}
		}

		/// <summary>
		/// Gets the full tone items number.
		/// </summary>
		/// <value>
		/// The full tone items number.
		/// </value>
		public int FullToneItemsNumber
		{
			get
			{
				return _spotColorLoader.AllSpotColorItems.FindAll(sci => sci.IsFullTone).Count;
			}
		}

		/// <summary>
		/// Gets the gradient items number.
		/// </summary>
		/// <value>
		/// The gradient items number.
		/// </value>
		public int GradientItemsNumber
		{
			get
			{
				return _spotColorLoader.AllSpotColorItems.FindAll(sci => sci.IsGradient).Count;
			}
		}

		/// <summary>
		/// Gets the not supported items number.
		/// </summary>
		/// <value>
		/// The not supported items number.
		/// </value>
		public int NotSupportedItemsNumber
		{
			get
			{
				return _spotColorLoader.AllSpotColorItems.FindAll(sci => sci.IsDisabled).Count;
			}
		}

		/// <summary>
		/// Gets the spot color result items.
		/// </summary>
		/// <value>
		/// The spot color result items.
		/// </value>
		public List<ISpotColorResultItem> SpotColorResultItems
		{
			get
			{
				return _spotColorResultItems;
			}
		}

		/// <summary>
		/// Gets or sets the selected difference method.
		/// </summary>
		/// <value>
		/// The selected difference method.
		/// </value>
		public ColorDifferenceMetric SelectedDifferenceMethod
		{
			get
			{
				return _parameters.SelectedDifferenceMethod;
			}
			set
			{
				_parameters.SelectedDifferenceMethod = value;
			}
		}

		public ColorDifferenceCalculationSpace DifferenceCalculationSpace
		{
			get
			{
				return _parameters.SelecteDifferenceCalculationSpace;
			}
			set
			{
				_parameters.SelecteDifferenceCalculationSpace = value;
			}
		}

		/// <summary>
		/// Gets the difference methods.
		/// </summary>
		/// <value>
		/// The difference methods.
		/// </value>
		public ColorDifferenceMetric[] DifferenceMethods
		{
			get
			{
				List<ColorDifferenceMetric> methods = new List<ColorDifferenceMetric>();
				foreach (int methodInt in Enum.GetValues(typeof(ColorDifferenceMetric)))
				{
					ColorDifferenceMetric method = (ColorDifferenceMetric)Enum.ToObject(typeof(ColorDifferenceMetric), methodInt);
					methods.Add(method);
				}
				return methods.ToArray();
			}
		}

		/// <summary>
		/// Gets the standards.
		/// </summary>
		/// <value>
		/// The standards.
		/// </value>
		public List<IComboItem> Standards
		{
			get
			{
				return _standardItems;
			}
		}

		/// <summary>
		/// Gets or sets the selected standard.
		/// </summary>
		/// <value>
		/// The selected standard.
		/// </value>
		public StandardDetail SelectedStandardDetail
		{
			get
			{
				if (_parameters.StandardDetail == Guid.Empty)
				{
					return null;
				}
				foreach (IComboItem standard in _standardItems)
				{
					StandardDetail sd = (standard.Tag as Standard).GetDetail(_parameters.StandardDetail);
					if (sd != null)
					{
						return sd;
					}
				}
				return null;
			}
			set
			{
				if (value == null)
				{
					_parameters.StandardDetail = Guid.Empty;
					return;
				}
				_parameters.StandardDetail = value.ID;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is dot proof available.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is dot proof available; otherwise, <c>false</c>.
		/// </value>
		public bool IsDotProofAvailable
		{
			get
			{
				CaliContainer.Binding selectedBinding = SelectedCaliContainerBinding;
				if (selectedBinding == null)
					return false;
				PrinterCalisetBinding printerCalisetBinding = selectedBinding.GetPrinterCalisetBinding(CPSystem.SystemPools.PrinterTypePool);
				if (printerCalisetBinding != null
						&& !printerCalisetBinding.CurrentPrintmodeConfigurationForCaliset.IsDotProofAvailable())
					return false;
				StandardDetail standarDetail = SelectedStandardDetail;
				if (standarDetail == null)
				{
					if (_customProfileInfo == null)
						return false;
					// For a custom standard, dot proof depends on the MX5 extension flag of the
					// loaded profile.
					return _customProfileInfo.OutParams.MxInfo.IsMx5Ext;
				}
				if (string.IsNullOrEmpty(standarDetail.MxProperties.DotProofProfile))
					return false;
				if (!File.Exists(standarDetail.MxProperties.DotProofProfile))
					return false;
				return true;
			}
		}

		public IComboItem SelectedStandard
		{
			get
			{
				foreach (IComboItem standard in _standardItems)
				{
					if (_parameters.StandardDetail == Guid.Empty)
					{
						if (standard.ID == Guid.Empty)
							return standard;
					}
					else
					{
						StandardDetail sd = (standard.Tag as Standard).GetDetail(_parameters.StandardDetail);
						if (sd != null)
						{
							return standard;
						}
					}
				}
				return null;
			}
			set
			{
				IComboItem oldValue = SelectedStandard;
				if (value.ID != Guid.Empty)
				{
					if (oldValue != null && oldValue.ID == value.ID)
						return;
					// Choosing a real standard drops the custom profile entry and its profile
					// info.
					RemoveCustomStandardComboItem();
					CaliContainer.Binding caliBinding = SelectedCaliContainerBinding;
					// Needs a selected calibration binding; caliBinding is not checked for null.
					StandardDetail[] details = (value.Tag as Standard).GetActivatedDetails(caliBinding.PrinterType, caliBinding.PaperType);
					// Cleared first so that it stays empty, and is traced as an error, when no
					// detail matches the calibration container.
					_parameters.StandardDetail = Guid.Empty;
					StandardDetail validDetail = null;
					foreach (StandardDetail detail in details)
					{
						if (!detail.CaliContainerIDs.Contains(caliBinding.ParentCaliContainer.ID))
							continue;
						// Prefers a later detail that has both a dot proof and a contone profile
						// over the first matching detail. Otherwise the first detail whose
						// calibration container matches is kept.
						if (validDetail != null
							&& !string.IsNullOrEmpty(detail.MxProperties.DotProofProfile)
							&& !string.IsNullOrEmpty(detail.MxProperties.ContoneProfile))
						{
							_parameters.StandardDetail = detail.ID;
							validDetail = detail;
						}
						else if (validDetail == null)
						{
							_parameters.StandardDetail = detail.ID;
							validDetail = detail;
						}
					}
					TraceIf(_parameters.StandardDetail == Guid.Empty, TraceLevels.Error, "StandardDetail not found");
				}
				else
				{
					// The custom entry has an empty ID and the profile path as its Tag;
					// reselecting the same path does nothing.
					if (oldValue != null
						&& oldValue.ID == Guid.Empty
						&& _parameters.CustomStandardProfile == value.Tag as string)
					{
						return;
					}
					_parameters.StandardDetail = Guid.Empty;
					_parameters.CustomStandardProfile = value.Tag as string;
				}
				_paperTint = GetPaperTint();
				_spotColorLoader.StartAsyncLoading();
			}
		}

		public string StandardMXFile
		{
			get
			{
				StandardDetail detail = SelectedStandardDetail;
				if (detail == null)
					return _parameters.CustomStandardProfile;
				if (detail.MxProperties == null)
				{
					Trace(TraceLevels.Error, "No mx properties for standard detail");
					return string.Empty;
				}
				if (!string.IsNullOrEmpty(detail.MxProperties.ContoneProfile))
					return detail.MxProperties.ContoneProfile;
				return detail.MxProperties.DotProofProfile;
			}
		}

		public double[] StandardPaperTint
		{
			get
			{
				if (_paperTint != null)
				{
					// Rounded to one decimal for display. Without a tint, four zeros are returned.
					return new double[] { Math.Round(_paperTint.c, 1), Math.Round(_paperTint.m, 1), Math.Round(_paperTint.y, 1), Math.Round(_paperTint.k, 1) };
				}
				return new double[4];
			}
		}

		public CMYK PaperTint
		{
			get
			{
				if (_paperTint == null)
					return new CMYK();
				return _paperTint;
			}
		}

		public bool IsPaperTintAvaliable
		{
			get
			{
				return _paperTint != null;
			}
		}

		public IQuarorioResult LoadCustomProfile(string profile)
		{
			if (!File.Exists(profile))
			{
				return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.SciwCustomStandardFileNotFound);
			}
			ProfileCOMInfo info = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
			if (info == null || !info.GetProfileInfo(profile))
			{
				return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.SciwUnableToReadCustomStandardProfile);
			}
			// Only N-channel MX profiles are accepted as custom standards.
			if (info.OutParams == null || info.OutParams.MxInfo == null || info.OutParams.MxInfo.MXProfileType != MxProfileType.NChannelMx)
			{
				return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.SciwWrongCustomStandardProfileType);
			}
			RemoveCustomStandardComboItem();
			// The custom standard is marked by Guid.Empty as ID, and the other code looks for it
			// by that value. At most one such entry exists, because the old one is removed first.
			IComboItem comboItem = new ComboItem(Guid.Empty, QUARORIO.Localized.Resources.Properties.Resources.SciwCustomStandardComboEntry, QUARORIO.Localized.Resources.Properties.Resources.SciwCustomStandardComboEntry);
			_parameters.CustomStandardProfile = profile;
			_parameters.StandardDetail = Guid.Empty;
			comboItem.Tag = profile;
			_standardItems.Add(comboItem);
			_customProfileInfo = info;
			_paperTint = GetPaperTint();
			_spotColorLoader.StartAsyncLoading();
			return QuarorioResultFactory.GetSuccess();
		}

		private void RemoveCustomStandardComboItem()
		{
			IComboItem customStandardItem = null;
			foreach (IComboItem comboItem in _standardItems)
			{
				if (comboItem.ID == Guid.Empty)
				{
					customStandardItem = comboItem;
					break;
				}
			}
			_customProfileInfo = null;
			// Removing null when there is no custom entry leaves the list unchanged.
			_standardItems.Remove(customStandardItem);
		}

		/// <summary>
		/// Iterates the specified spot color 
		/// </summary>
		/// <returns></returns>
		internal IQuarorioResult Iterate(List<IColorDefinitionAdmin> spotColorItems)
		{
			try
			{
				// Works on a copy of the parameters so that wizard changes made while a round runs
				// don't affect it.
				SpotColorIterationParams parameter = new SpotColorIterationParams(_parameters);
				parameter.SpotColorItems = spotColorItems;

				// An empty selection stops all running rounds and the loader before returning the
				// error.
				if (parameter.SpotColorItems == null || parameter.SpotColorItems.Count == 0)
				{
					CloseIterations();
					return QuarorioResultFactory.GetCustomError("No items selected");
				}

				SpotColorIterationManager item = new SpotColorIterationManager(this);
				lock (_iterationItems)
				{
					_iterationItems.Add(item);
				}
				OnIterationStart();
				// Set after the new manager is added, so the first round runs with index 0.
				parameter.CurrentIteration = CurrentIteration;
				return item.Start(parameter);
			}
			catch (Exception e)
			{ 
				Logging.Log(e);
				CloseIterations();
				throw;
			}
		}

		internal void EndIteration()
		{
			Trace(TraceLevels.Info, "EndIteration" + CurrentIteration);
			UpdateSpotColorResultItems();
			SpotColorIterationManager manager = CurrentIterationItem as SpotColorIterationManager;
			// Auto mode starts the next round until the number of rounds reaches _iterationCycles.
			// Manual mode always stops after one round and waits for StartIteration.
			if (manager.HasUnfinishedItems)
			{
				if (!IsManualIterationMode && _iterationItems.Count < _iterationCycles)
				{
					OnIterationFinish(false);
					List<IColorDefinitionAdmin> nextItems = manager.GetNextIterationSpotColorItems();
					// Re-enters Iterate from the finished round, which adds a new manager, so
					// CurrentIteration grows by one per round.
					Iterate(nextItems);
				}
				else
				{
					if (!IsManualIterationMode)
					{
						Trace(TraceLevels.Info, "Max Iterations reached.");
						OnIterationFinish(false);
					}
					else
					{
						Trace(TraceLevels.Info, "Manual started iteration finished.");
						OnIterationFinish(false);
					}
				}
			}
			else
			{
				OnIterationFinish(true);
				Trace(TraceLevels.Info, "All spotColors within range.");
			}
		}

		internal IQuarorioResult CloseIterations()
		{
			Trace(TraceLevels.Info, "Close");
			lock (_iterationItems)
			{
				foreach (IMatchSpotColorIterationItem item in _iterationItems)
				{
					(item as SpotColorIterationManager).Stop();
				}
			}
			_spotColorLoader.Cancel();
			return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// Disposes the managers and clears the results; CloseIterations should run first to stop
		/// them.
		/// </summary>
		internal void DisposeIterations()
		{
			lock (_iterationItems)
			{
				foreach (IMatchSpotColorIterationItem item in _iterationItems)
				{
					(item as SpotColorIterationManager).Dispose();
				}
				_iterationItems.Clear();
			}
			_spotColorResultItems.Clear();
		}

		internal void UnlockSpotColorResources()
		{
			CPSystem.SystemResourceManager.UnLockResources(_sessionID);
		}

		internal IQuarorioResult LockSpotColorResources()
		{
			IList<Guid> spotColorResourcesToLock = new List<Guid>();
			IList<Guid> printerResourcesToLock = new List<Guid>();
			spotColorResourcesToLock.Add(_spotColorDetail.ID);
			// Requires a selected printer; SelectedPrinter is null when PrinterID is empty.
			printerResourcesToLock.Add(SelectedPrinter.PrinterID);
			printerResourcesToLock.Add(_spotColorDetail.ID);
			printerResourcesToLock.Add(SelectedPrinter.Media.PaperID);

			string preFix = string.Format("Local Spotcolor Iteration Wizard session for {0} on printer {1}", _spotColorDetail.ParentSpotColor.Name, SelectedPrinter.PrinterName);

			// lock spot color locally
			bool succeed;
			// The spot color is locked exclusively; the printer, spot color and paper are then
			// locked shared under the same session ID.
			IQuarorioResult result = CPSystem.SystemResourceManager.ExclusivelyLockResource(_sessionID, spotColorResourcesToLock, ResourceConsumerID.LocalSpotColorLoadOrIteration, preFix, out succeed);
			if (!result.Succeeded)
			{
				Trace(result);
				return result;
			}
			// The call can succeed without obtaining the lock; that case gets its own user
			// message, and nothing needs to be unlocked.
			if (!succeed)
			{
				return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.CaliWizardFailedToLockResourcesErrorFormat(_spotColorDetail.ParentSpotColor.Name, SelectedPrinter.PrinterName));
			}

			// lock printer, spot color, media non exclusive
			result = CPSystem.SystemResourceManager.LockResources(_sessionID, printerResourcesToLock, ResourceConsumerID.LocalSpotColorLoadOrIteration, preFix, out succeed);
			if (!result.Succeeded)
			{
				// Releases the exclusive lock taken above, so a failed shared lock leaves nothing
				// locked for this session.
				CPSystem.SystemResourceManager.UnLockResources(_sessionID);
				Trace(result);
				return result;
			}
			if (!succeed)
			{
				CPSystem.SystemResourceManager.UnLockResources(_sessionID);
				return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.CaliWizardFailedToLockResourcesErrorFormat(_spotColorDetail.ParentSpotColor.Name, SelectedPrinter.PrinterName));
			}
			return QuarorioResultFactory.GetSuccess();
		}

		#endregion

		#region object overrides
		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			return "Session: " + _sessionID.ToString();
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Validates this instance.
		/// </summary>
		/// <returns></returns>
		public IQuarorioResult Validate()
		{
			IQuarorioResult result = IsPrintersSupported(Pools.PrinterPool, Pools.CaliContainers, _spotColorDetail);
			if (!result.Succeeded)
			{
				return result;
			}
			// Spot colors from the Esko or Sun database types can't be iterated.
			if (IsEskoOrSunSpotColor)
			{
				return QuarorioResultFactory.GetCustomError("SpotColorIterationValidationResultType.WrongSpotColorType");
			}
			if (!IsPrintersMediaSupported)
			{
				if (IsDummyAvailable)
				{
					return QuarorioResultFactory.GetCustomWarning("SpotColorIterationValidationResultType.MediaNotSupported");
				}
				return QuarorioResultFactory.GetCustomError("SpotColorIterationValidationResultType.MediaNotSupported");
			}

			if (!HasCalibratedPrinters())
			{
				if (IsDummyAvailable)
				{
					return QuarorioResultFactory.GetCustomWarning("SpotColorIterationValidationResultType.PrinterNotCalibrated");
				}
				return QuarorioResultFactory.GetCustomError("SpotColorIterationValidationResultType.PrinterNotCalibrated");
			}
			// Checked after the pool-wide checks because the printer list is already filtered for
			// this spot color.
			if (_installedPrinters == null || _installedPrinters.Count == 0)
			{
				return QuarorioResultFactory.GetCustomError("SpotColorIterationValidationResultType.PrinterNotCalibrated");
			}

			return QuarorioResultFactory.GetSuccess("SpotColorIterationValidationResultType.Success");
		}

		public static bool PrinterItemsForSpotColorIterationExist(SpotColorDetail spot, IPrinterPool printerPool, ICaliContainerPool caliContainerPool)
		{
			return IsPrintersSupported(printerPool, caliContainerPool, spot).Succeeded;
		}

		private static IQuarorioResult IsPrintersSupported(
			IPrinterPool printerPool,
			ICaliContainerPool caliContainerPool,
			SpotColorDetail spotDetail)
		{
			List<Guid> supportedPrinterTypes = spotDetail.GetCaliContainerCollection(caliContainerPool).GetSupportedPrinterTypes();

			PrinterBase[] installedPrinters = printerPool.GetAllPrinters();

			IQuarorioResult result = QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.SpotColorIterationWizard_StartCheck_PrinterNotFound);
			foreach (PrinterBase printer in installedPrinters)
			{
				result = IsPrinterSupported(printer, supportedPrinterTypes);
				if (result.Succeeded)
				{
					return result;
				}
			}

			// Without supported printers this only fails when the dummy flag is off. The flag is
			// static, so it is shared by all instances.
			if (!result.Succeeded && !_isDummyAvailable)
			{
				return result;
			}

			return QuarorioResultFactory.GetSuccess();
		}

		private static IQuarorioResult IsPrinterSupported(PrinterBase printer, List<Guid> supportedPrinterTypes)
		{
			if (!supportedPrinterTypes.Contains(printer.Model.PrinterTypeID))
			{
				return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.SpotColorIterationWizard_StartCheck_PrinterTypeNotFound);
			}

			if (printer.PrinterStatus == QueueStatus.Deleted)
			{
				return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.SpotColorIterationWizard_StartCheck_PrinterIsDeleted);
			}

			if (printer.EnableFileOutSimulation)
			{
				return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.SpotColorIterationWizard_StartCheck_PrintedEnabledFileoutSim);
			}

			if (!(printer is IInternalMeasDevPrinter))
			{
				return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.SpotColorIterationWizard_StartCheck_PrinterTypeWithoutMeasureDevice);
			}

			if (printer.PrinterInstanceMeasDev == MeasurementDeviceType.None)
			{
				return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.SpotColorIterationWizard_StartCheck_PrinterWithoutMeasureDevice);
			}

			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult StartIteration()
		{
			// Stops running rounds and the loader first. A follow-up run continues with the
			// remaining items of the last round, while a first run builds the result list from the
			// loader's current selection.
			CloseIterations();
			List<IColorDefinitionAdmin> selectedSpotColors = null;
			if (_iterationItems.Count > 0)
			{
				selectedSpotColors = (CurrentIterationItem as SpotColorIterationManager).GetNextIterationSpotColorItems();
			}
			else
			{
				// The result items are the loader's SpotColorItem objects themselves, so the
				// results of each round are written onto them by UpdateSpotColorResultItems.
				_spotColorResultItems = new List<ISpotColorResultItem>();
				selectedSpotColors = new List<IColorDefinitionAdmin>();
				foreach (SpotColorItem item in _spotColorLoader.GetSelectedSpotSetItems())
				{
					_spotColorResultItems.Add(item);
					selectedSpotColors.Add(item.ColorDefinition);
				}
			}
			return Iterate(selectedSpotColors);
		}

		public IQuarorioResult AcceptResults()
		{
			// Results are only accepted after at least two iteration rounds have been started
			// (CurrentIteration >= 1).
			if (CurrentIteration - 1 >= 0)
			{
				Dictionary<string, string> mappings = new Dictionary<string, string>();
				foreach (ISpotColorResultItem item in _spotColorResultItems)
				{
					SpotColorItem spotColorItem = item as SpotColorItem;
					if (spotColorItem == null)
					{
						Trace(TraceLevels.Error, "SpotColorItem is null on AcceptResults.");
						continue;
					}

					// The result used is the second-to-last entry, not the last. With 4 entries
					// the index is 2. An index of 0 is skipped as well, so fewer than three
					// entries means nothing is accepted for that item.
					int iterationIdx = spotColorItem.SpotColorResultEntries.Count - 2;
					SpotColorEntry entry = null;
					if (iterationIdx > 0)
					{
						entry = spotColorItem.GetResult(iterationIdx);
					}

					if (entry == null)
					{
						Trace(TraceLevels.Error, "SpotColorItem has no result on AcceptResults for index:" + iterationIdx);
						continue;
					}

					// Several spot colors can share one database file. Only the first mapping per
					// database path is kept, and a differing result file for the same path is only
					// traced.
					if (mappings.ContainsKey(spotColorItem.ColorDefinition.SpotColorDbPath))
					{
						// this should not happened because of the internal DIFF per Spot mapping
						if (mappings[spotColorItem.ColorDefinition.SpotColorDbPath] != entry.DbName)
						{
							Trace(TraceLevels.Error, "Different result db filename not supported: " + spotColorItem.ColorDefinition.SpotColorDbPath + " " + entry.DbName);
						}
						// one db update is enough
						continue;
					}
					mappings.Add(spotColorItem.ColorDefinition.SpotColorDbPath, entry.DbName);
				}
				foreach (string dbPath in mappings.Keys)
				{
					try
					{
						// Overwrites the spot color database with the result database. It stops at
						// the first failing copy, so databases copied before it stay replaced and
						// the iterations are not closed on that path.
						File.Copy(mappings[dbPath], dbPath, true);
					}
					catch (Exception e)
					{
						return QuarorioResultFactory.GetErrorFromException(e);
					}
				}
			}
			else
			{
				Trace(TraceLevels.Info, "No iteration to accept.");
			}
			CloseIterations();
			DisposeIterations();

			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult Cancel()
		{
			CloseIterations();
			DisposeIterations();
			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult GenerateReport(out string htmlFilePath)
		{
			string xmlString = GenericXmlClassSerializer<SpotColorIterationReport>.SaveXmlToString(new SpotColorIterationReport(this));
			string appDataPath = SoftwareSuiteEnvironment.GetAppDataPathForSuite();
			SpotColorIterationReportProcessor processor = new SpotColorIterationReportProcessor(CPSystem.ProofControlOutputSettings.ProofControlOutputPath, appDataPath);
			htmlFilePath = processor.GenerateReport(xmlString);
			if (string.IsNullOrEmpty(htmlFilePath))
			{
				return QuarorioResultFactory.GetCustomError("Unable to create report");
			}
			return QuarorioResultFactory.GetSuccess();
		}


		#endregion

		#region Private Methods

		private string GetGamutFile()
		{
			// Uses the cached _printer rather than SelectedPrinter, so it returns empty until
			// SelectedPrinter has been read.
			if (_printer == null)
				return String.Empty;

			if (SelectedCaliContainerBinding == null)
				return string.Empty;

			string filePath = string.Empty;
			foreach (CaliContainerDetail ccDetail in SelectedCaliContainerBinding.ParentCaliContainer.Details)
			{
				// If several details fit the printer's measuring device, the last one with an
				// existing gamut file wins. A relative path is resolved against the system path.
				if (ccDetail.Measurement.DeviceType == _printer.PrinterInstanceMeasDev && !string.IsNullOrEmpty(ccDetail.GamutFile))
				{
					string gamutFile = ccDetail.GamutFile;
					if (!Path.IsPathRooted(gamutFile))
						gamutFile = Path.Combine(CPSystem.PathTranslator.SystemPath, gamutFile);
					if (File.Exists(gamutFile))
						filePath = gamutFile;
				}
			}
			return filePath;
		}

		private List<IComboItem> GetPrinterItems(SpotColorDetail spot, IPrinterPool printerPool)
		{
			List<IComboItem> items = new List<IComboItem>();
			List<Guid> supportedPrinterTypes = spot.GetCaliContainerCollection(Pools.CaliContainers).GetSupportedPrinterTypes();

			foreach (PrinterBase printer in printerPool.GetAllPrinters())
			{
				string printerName = printer.PrinterName;
				IQuarorioResult printerStatusResult = IsPrinterSupported(printer, supportedPrinterTypes);
				if (!printerStatusResult.Succeeded)
				{
					// With the dummy flag, unsupported printers stay listed with a marked name
					// instead of being hidden.
					if (!_isDummyAvailable)
						continue;
					printerName = "*" + printerName + ": " + printerStatusResult.UserMessage;
				}

				if (!IsPrinterMediaSupported(printer))
				{
					if (!_isDummyAvailable)
						continue;
					printerName = "*" + printerName + " with wrong paper type";
				}

				if (!HasCalibratedPrinter(printer))
				{
					if (!_isDummyAvailable)
						continue;
					printerName = "*" + printerName + " not calibrated";
				}


				IComboItem comboItem = new ComboItem(printer.PrinterID, printerName, printerName);
				comboItem.Tag = printer;
                items.Add(comboItem);
			}
			return items;
		}

		private List<IComboItem> GetChartItems(bool fullToneOnly)
		{
			List<IComboItem> comboItems = new List<IComboItem>();

			PrinterBase printer = SelectedPrinter;
			if (printer == null)
				return comboItems;
			
			List<ChartDataXMLEntry> listData = Pools.ChartsRepository.Get(ChartType.ChartStrip4PrinterMeasureDevice);
			string printerName = printer.Model.PrinterTypeName.ToLowerInvariant();

			bool isILS30Printer = false;
			if (printer is IInternalMeasDevPrinter)
			{
				isILS30Printer = (printer as IInternalMeasDevPrinter).PrinterInstanceMeasDev == MeasurementDeviceType.Epson_ILS30;
			}

			bool hasSelectedChart = false;
			foreach (ChartDataXMLEntry entry in listData)
			{
				if (isILS30Printer)
				{
					if (!entry.Manufacturer.Equals("Epson_ILS30", StringComparison.InvariantCultureIgnoreCase))
						continue;
				}
				else
				{
					// Matches charts to printers by the manufacturer name being contained in the
					// printer type name. Printer types starting with "px-" also accept Epson
					// charts.
					if (!printerName.Contains(entry.Manufacturer.ToLowerInvariant()) && !(entry.Manufacturer.ToLowerInvariant().Contains("epson") && printerName.StartsWith("px-")))
					{
						continue;
					}
				}
				string chartName = entry.Name;
				if (!chartName.Contains("Iteration"))
					continue;
				// A full-tone chart has one patch per spot channel. A gradient chart with a single
				// spot channel and 10 or 11 patches gets the 10-percent gradient name.
				bool isFulltoneChart = entry.ChannelNumber - 4 == entry.PatchCount;
				bool is10PercentGradient = entry.ChannelNumber - 4 == 1 && (entry.PatchCount == 11 || entry.PatchCount == 10);

				if (isFulltoneChart)
					chartName = Resources.SciwFulltoneChartName;
				else
				{
					if(fullToneOnly)
						continue;
					if (is10PercentGradient)
						chartName = Resources.Sciw10PercentGradientChartName;
				}

				// The template may be absolute or relative to the system path; charts with neither
				// are skipped.
				if(!File.Exists(entry.Template) && !File.Exists(Path.Combine(CPSystem.PathTranslator.SystemPath, entry.Template)))
				{
					Trace(TraceLevels.Error, "Chart Template does not exist: " + CPSystem.PathTranslator.SystemPath + " " + entry.Template);
					continue;
				}

				// Chart items all have an empty ID; they are identified by the chart ID in Tag.
				IComboItem comboItem = new ComboItem(Guid.Empty, chartName, chartName);
				comboItem.Tag = entry;
				comboItems.Add(comboItem);
				if (_parameters.ChartID == entry.ID)
					hasSelectedChart = true;
			}

			//Select First Chart on List
			if (!hasSelectedChart)
			{
				if (comboItems.Count > 0)
					_parameters.ChartID = (comboItems[0].Tag as ChartDataXMLEntry).ID.Value;
				else
					_parameters.ChartID = -1;
			}

			return comboItems;
		}

		private List<IComboItem> GetStandardItems()
		{
			List<IComboItem> items = new List<IComboItem>();

			CaliContainer.Binding caliBinding = SelectedCaliContainerBinding;
			if (caliBinding == null)
				return items;

			// Relies on _printer having been set by an earlier SelectedPrinter read.
			Standard[] standards = Pools.StdPool.GetStandards(_printer.Model.PrinterTypeID);
			if (standards == null)
				return items;

			foreach (Standard standard in standards)
			{
				bool standardWithValidStandardDetail = false;
				foreach (StandardDetail detail in standard.GetDetails())
				{
					if (detail.ActivationStatus != ActivationStatus.Enabled)
						continue;
					// Details with ProofStyle 2 are excluded.
					if (detail.ProofStyle == 2)
						continue;
					if (!detail.CaliContainerIDs.Contains(caliBinding.ParentCaliContainer.ID))
						continue;
					// A standard is listed only if it has at least one enabled, CMYK-type detail
					// for the selected calibration container.
					if (detail.IsCMYKProofType != null && detail.IsCMYKProofType.Value == true)
					{
						standardWithValidStandardDetail = true;
						break;
					}
				}
				if(standardWithValidStandardDetail)
				{
					IComboItem comboItem = new ComboItem(standard.ID, standard.Name, standard.Name);
					comboItem.Tag = standard;
					items.Add(comboItem);
				}
			}

			items.Sort(new CompareComboItemNames());

			return items;
		}

		private Guid GetStandardDetailID()
		{
			CaliContainer.Binding caliBinding = SelectedCaliContainerBinding;

			if (caliBinding == null)
				return Guid.Empty;

			Guid selectedStandardDetailID = Guid.Empty;
			foreach (IComboItem standardItem in _standardItems)
			{
				Standard standard = standardItem.Tag as Standard;
				// A null Standard Tag is the custom entry. If the custom standard is the one
				// selected, the result stays empty.
				if (standard == null)
				{
					//Check if selected standard is custom standard
					if (_parameters.StandardDetail == Guid.Empty)
					{
						return Guid.Empty;
					}
					continue;
				}
				StandardDetail[] details = standard.GetActivatedDetails(caliBinding.PrinterType, caliBinding.PaperType);
				foreach (StandardDetail detail in details)
				{
					if (detail.CaliContainerIDs.Contains(caliBinding.ParentCaliContainer.ID))
					{
						// Falls back to the last matching detail found when the current selection
						// is not among them.
						selectedStandardDetailID = detail.ID;
						if (_parameters.StandardDetail == detail.ID)
							return selectedStandardDetailID;
					}
				}
			}

			return selectedStandardDetailID;
		}

		/// <summary>
		/// Gets the cali set bindings.
		/// </summary>
		/// <returns></returns>
		private List<IComboItem> GetCaliSetBindings()
		{
			List<IComboItem> items = new List<IComboItem>();

			PrinterBase printer = SelectedPrinter;

			if (printer == null)
				return items;

			ICaliContainerCollection caliSetCollection = _spotColorDetail.GetCaliContainerCollection(Pools.CaliContainers);

			foreach (CaliContainer.Binding caliSetBinding in caliSetCollection.GetBindingsForPrinterType(printer.Model.PrinterTypeID))
			{
				// Only enabled calibration containers are listed, and uncalibrated ones only with
				// the dummy flag, marked by hasCalibration.
				if (caliSetBinding.ParentCaliContainer.ActivationStatus != ActivationStatus.Enabled
						|| !caliSetCollection.ContainsBinding(caliSetBinding.ID))
					continue;
				bool hasCalibration = Pools.PrinterPool.HasCalibration(caliSetBinding.ParentCaliContainer, printer);
				if (!IsDummyAvailable && !hasCalibration)
					continue;
				CaliContainerBindingComboItem item = new CaliContainerBindingComboItem(caliSetBinding, hasCalibration);
				items.Add(item);
			}

			items.Sort(new CompareComboItemNames());
			return items;
		}

		private Guid GetSelectCaliSetBinding()
		{
			if (_caliContainerBindingsItems == null || _caliContainerBindingsItems.Count == 0)
				return Guid.Empty;

			foreach (IComboItem item in _caliContainerBindingsItems)
			{
				if (item.ID == _parameters.CalibrationSetBindingID)
					return _parameters.CalibrationSetBindingID;
			}
			// Keeps the previous binding if it is still listed, otherwise the first one.
			return _caliContainerBindingsItems[0].ID;
		}

		/// <summary>
		/// Updates the spot color result items for the current iteration index
		/// </summary>
		private void UpdateSpotColorResultItems()
		{
			if (CurrentIterationItem == null)
				return;
			List<SpotColorMeasurementItem> iterationItems = (CurrentIterationItem as SpotColorIterationManager).GetAllSpotColorItems();
			if (iterationItems.Count == 0)
				return;
			foreach (SpotColorItem sci in _spotColorResultItems)
			{
				foreach (SpotColorMeasurementItem sri in iterationItems)
				{
					// Matches by color name and spot database set name. Only the first matching
					// measurement per item is added.
					if (sci.ColorName == sri.SpotColorName && sci.ColorDefinition.SpotColorDbSetName == sri.SpotColorSet)
					{
						sci.IsInTolerance = sri.IsInTolerance;
						sci.AddResult(sri.SpotColorResultEntry);
						break;
					}
				}
			}
		}

		private CMYK GetPaperTint()
		{
			StandardDetail standarDetail = SelectedStandardDetail;
			if (standarDetail == null)
			{
				if (_customProfileInfo == null)
					return null;
				double[] tints = _customProfileInfo.OutParams.MxInfo.PaperTintCmyk;
				return new CMYK(tints[0], tints[1], tints[2], tints[3]);
			}
			if (IsDotProofMode)
				return standarDetail.DotproofPaperTint;
			return standarDetail.ContonePaperTint;
		}

		/// <summary>
		/// Configures the number of images in iteration job.
		/// </summary>
		private int ConfigureNumberOfImagesInJob()
		{
			if (_parameters.PrinterID == Guid.Empty)
				return 80;

			PaperSizeSettings paperSizes = new PaperSizeSettings();
			PrinterTypeSettings printerTypeSettings = new PrinterTypeSettings();
			bool hqStripAvailable = false;
			bool rowMode = false;

			Pools.PrinterPool.GetPaperSizes(_parameters.PrinterID, ref paperSizes, ref printerTypeSettings, ref hqStripAvailable, ref rowMode);

			double paperWidthInch = Pools.Units.ConvertLength(paperSizes.Unit, Pools.Units.GetLengthUnitID(LengthUnit.inch), paperSizes.Width);

			// Job size depends on paper width: up to 17 inch gives 30 images, up to 24 inch gives
			// 60, and anything wider, or no printer, gives 80.
			if (paperWidthInch <= 17)
				return 30;

			if (paperWidthInch > 17 && paperWidthInch <= 24)
				return 60;

			return 80;
		}
		#endregion

		#endregion

		#endregion
	}
}
