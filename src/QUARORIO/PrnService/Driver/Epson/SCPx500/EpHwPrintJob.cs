/*
 * Runs one print page on the printer. StartPage decides whether measurement and labels are needed,
 * allocates the job stream and readies measurement. It then picks an EpHt or EpHtm print
 * interface, opens a job and a page on it, and builds the raster frontend that writes through it.
 * EndPage and the cancel paths use _epPhase to close only what was opened. EndJob either deposits
 * the measurement stream with the device for reuse, or sends a nozzle pattern over a maintenance
 * stream.
 */
using System;
using QUARORIO.CPTypes;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Epson.SCPx500.CpAction;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.PrnShared.Utils;
using System.Xml;
using CpAction = QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Epson.SCPx500;
internal class EpHwPrintJob : QUARORIO.PrnService.Driver.Common.HwPrintJobBase, IEpHwCancelableJob
{
	protected IRasterFactory _rasterFactory;

	protected Raster2PrnLanguageFrontend _r2pl;

	protected IEpPrintInterface _epPrint;

	/// <summary>
	/// StartPage moves this to InJob and then InPage, each step only after the printer call
	/// succeeds. ClosePrnFile walks it back to Outside.
	/// </summary>
	protected PrnPhase _epPhase;

	// true if the sheet is cut after the page; false while a nozzle check follows the job
	protected bool _autoCut;

	// AutoCut setting derived from the job settings
	protected bool _autoCutSetting;

	// true if a nozzle check is to be printed after the job
	protected bool _nozzleCheckInJob;

	/// <summary>
	/// Starts as Off. CheckNeedForMeasureAndLabel may overwrite it from the label settings in the
	/// measurement database.
	/// </summary>
	protected ProofControlAddOnProcessingMode _labelMode = ProofControlAddOnProcessingMode.Off;


	protected enum PrnPhase
	{
		Outside,
		InJob,
		InPage
	}

	public enum AccelValue
	{
		ACCEL_VALUE_OFF,
		ACCEL_VALUE_ON
	}

	/// <summary>
	/// This is null once EndJob has deposited the stream, which is why the cancel paths use ?. on
	/// it.
	/// </summary>
	protected MeasurementStream MeasureStream { get { return (MeasurementStream)_stream; } }
	protected IEpDevice ExecutingOn { get { return (IEpDevice)base.ExecutingOn; } }

	/// <summary>
	/// Passing false makes ClosePrnFile log a cancel warning and call EndPage(false) on the
	/// printer.
	/// </summary>
	void IEpHwCancelableJob.Cancel()
	{
		ClosePrnFile(false);
		MeasureStream?.Cancel();
	}

	public override RasterDataSinkContainer GetRasterDataSinkContainer()
	{
		return _r2pl.GetRasterDataSinkContainer();
	}

	public override void StartJob(CpAction.IcpPrintJob job)
	{
        // HoldOnStart comes before the base StartJob and is paired with HoldOnEnd after the base
        // EndJob.
        HoldOnStart();
		base.StartJob(job);
	}

	public override void StartPage(CpAction.IcpPage page, IImageInfo imageInfo)
	{
        base.StartPage(page, imageInfo);

		// The stream must be allocated first, because PreparePrintAndMeasure and
		// CreateEpPrintInterface both read it through MeasureStream.
		EvaluateJobAndGetStream();

		PreparePrintAndMeasure();

        _epPrint = CreateEpPrintInterface(IsLabelJob());

		// Label jobs skip the measurement protocol. For other jobs it is started before the
		// printer job is opened.
		if ((MeasureStream.UseMeasurementProtocol) && (IsLabelJob() == false))
		{
			if (MeasureStream.StartPrinting() == false)
			{
				Logger.LogError("EpHwPrintJob: MeasureStream.StartPrinting fails");
            	throw new ProcessingException("EpHwPrintJob: MeasureStream.StartPrinting fails");
			}
		}
		if (_epPrint.StartJob() == false)
		{
			Logger.LogError("Epson StartJob fails.");
			throw new ProcessingException("Epson StartJob fails.");
		}
		// The phase is set after each successful call. For example, if StartPage fails the phase
		// stays InJob, so a later close only calls EndJob.
		_epPhase = PrnPhase.InJob;
		if (_epPrint.StartPage() == false)
		{
			Logger.LogError("Epson StartPage fails.");
			throw new ProcessingException("Epson StartPage fails.");
		}
		_epPhase = PrnPhase.InPage;

		var caliSettings = page.HwPageSettings.HwCalisetSettings;

		_rasterFactory = CreateRasterFactory(caliSettings, page.ProofStyle);

		_rasterFactory.SetPixelPerLine(imageInfo);

        // The frontend writes into _stream and is given the low-level print interface of the
        // chosen EpHt or EpHtm.
        _r2pl = _rasterFactory.FrontEnd.Create(ExecutionContext, _stream, imageInfo, caliSettings);
		(_r2pl as EpR2PlRasterManaged).SetPrintInterface(_epPrint.EpPrint);
	}

	public override void EndPage()
	{
		// The printer page and job are closed before the measurement protocol is told that
		// printing has ended.
		ClosePrnFile(true);

		if ((MeasureStream.UseMeasurementProtocol) && (IsLabelJob() == false))
		{
			if (MeasureStream.EndPrinting() == false)
			{
				Logger.LogError("EpHwPrintJob: MeasureStream.EndPrinting fails");
            	throw new ProcessingException("EpHwPrintJob: MeasureStream.EndPrinting fails");
			}
		}
		base.EndPage();
	}

    public override void EndJob()
    {
        bool asyncMeasurement = MeasureStream.UseMeasurementProtocol && !IsLabelJob();
        if (asyncMeasurement)
        {
            // Leave dual stream uninitialized and deposit it to reuse it next job
            ExecutingOn.DepositJobStreamForReuse(MeasureStream);
            // The device now owns the stream, and MeasureStream reads null from here on.
            _stream = null;
        }

        base.EndJob();
        HoldOnEnd();

		// Print the requested nozzle check after the job
		if (_nozzleCheckInJob && !asyncMeasurement)
		{
			byte[] bytes = EpCommands.GetCmdBytes(EpScpCommands.NozzlePattern, _autoCutSetting);
			using (IDualStream maintenanceStream = ExecutingOn.AllocMaintenanceJobStream(ExecutionContext))
			{
				((System.IO.Stream)maintenanceStream).Write(bytes, 0, bytes.Length);
				((System.IO.Stream)maintenanceStream).Close();
			}
		}
    }

	public override void CancelJob()
	{
		base.CancelJob();

		ClosePrnFile(false);
		MeasureStream?.Cancel();
	}

	/// <summary>
	/// This does nothing before CreateEpPrintInterface has run. A failed EndPage or EndJob throws
	/// and leaves _epPhase where it was.
	/// </summary>
	protected void ClosePrnFile(bool normal)
	{
		if (_epPrint != null)
		{
			string cancel = string.Empty;

			if (!normal)
			{
				Logger.LogWarning("Cancelling job during data transfer...");
				cancel = " (cancel)";
			}
			if (_epPhase == PrnPhase.InPage)
			{
				if ( _epPrint.EndPage(normal) == false)
				{
					Logger.LogError("Epson EndPage{0} failed.", cancel);
					throw new ProcessingException("Epson EndPage failed.");
				}
				_epPhase = PrnPhase.InJob;
			}
			if (_epPhase == PrnPhase.InJob)
			{
				if (_epPrint.EndJob() == false)
				{
					Logger.LogError("Epson EndJob{0} failed.", cancel);
					throw new ProcessingException("Epson EndJob failed.");
				}
				_epPhase = PrnPhase.Outside;
			}
		}
	}

	/// <summary>
	/// Example: AutoCut is true and NozzleCheckAfter is true, giving _autoCutSetting true and
	/// _autoCut false. Missing Epson page settings count as AutoCut on. Only a maintenance job with
	/// Regular purpose sets _nozzleCheckInJob.
	/// </summary>
	protected void CheckAutoCut()
	{
		IcpPrintJobMaintenance mmnt_job = _job as IcpPrintJobMaintenance;
		if ((mmnt_job != null) && (_job.Purpose == global::QUARORIO.CPTypes.PrintJobPurpose.Regular))
		{
			_nozzleCheckInJob = mmnt_job.NozzleCheckAfter;
		}

		EpCpPrintJobPageHwSettings settings = _job.Pages[0].HwPageSettings as EpCpPrintJobPageHwSettings;
		_autoCutSetting = (settings == null) || settings.AutoCut;
		_autoCut = _autoCutSetting && (!_nozzleCheckInJob);
	}

    protected virtual bool IsLabelJob()
    {
        return false;
    }

    /// <summary>
    /// Failures reading the label settings are only logged. Measurement needs a measure job with at
    /// least one chart that ValidateCharts marks valid. Labels need a label job. They are forced on
    /// for chart ID 159 or spot-color charts, otherwise they follow _labelMode. A label is reported
    /// only together with measurement.
    /// </summary>
    private void CheckNeedForMeasureAndLabel(
		out bool needsMeasurement,
		out bool needsLabel)
	{
		try 
		{
			string label_mode;
			if ( _job.MeasurementDb.GetPrintLabelSettings( out label_mode ) && !global::BasicTools.Util.EnumUtil<ProofControlAddOnProcessingMode>.TryParse( label_mode, ref _labelMode ) )
			{
				Logger.LogError( "LabelMode can not be found." );
			}
		}
		catch ( System.Exception )
		{
			Logger.LogWarning( "Label Settings can not be found." );
		}

		bool measure = _job.HasMeasureJob;
		if (measure)
		{
			ValidateCharts(_page);

			if (Array.Exists(_job.MeasurementJob.Charts, (x) => { return x.Valid; }) == false)
			{
				measure = false;
			}
		}
		bool label = _labelMode  != ProofControlAddOnProcessingMode.Off;
		if (!_job.HasLabelJob)
		{
			label = false;
		}
		else if (IsCaliStripChartType() || IsSpotColorChartType())
		{
			label = true;
		}

		needsMeasurement = measure;
		needsLabel = label && measure;
	}


	protected virtual void EvaluateJobAndGetStream()
	{
		this.CheckNeedForMeasureAndLabel(out bool needsMeasurement, out bool needsLabel);
		Logger.LogDetail("StartPage: measurementRequested={0} labelRequested={1}", needsMeasurement, needsLabel);
		// Both flags are passed to the device, which hands back the stream used for the whole
		// page.
		_stream = this.ExecutingOn.AllocJobStream(this.ExecutionContext, needsMeasurement, needsLabel);
	}


	protected virtual void PreparePrintAndMeasure()
	{
		if ((MeasureStream.UseMeasurementProtocol))
		{
			Logger.LogDetail("PreparePrintAndMeasure: waiting for measurement readiness");
			// The device must be ready before the page's measurement settings are sent.
			MeasureStream.WaitForDeviceReadiness();

			string measureSettings = GetMeasurementSettings(_page);
			MeasureStream.SetMeasurement(measureSettings);
		}
	}


	protected IEpPrintInterface CreateEpPrintInterface(bool isLabelJob)
    {
		CheckAutoCut();

		string printerType = ExecutingOn.GetInstalledPrinterType();

		// For a PaperFeedAdjustment job, EpHt is created with its extra flag set to true. Bad XML
		// or a missing purpose node throws, which is caught and logged, and the normal choice
		// below is used instead.
		try
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(_job.JobXml4Printimage);
			if (doc.SelectSingleNode("JobXML/Settings/purpose").InnerText == "PaperFeedAdjustment")
			{
				return new EpHt(_job, _page, _imageInfo, _stream, isLabelJob, LabelJobOffsetMm, _autoCut, MeasureStream.UseMeasurementProtocol, true, printerType);
			}
		}
		catch (Exception)
		{
			Logger.LogWarning("Job purpose can not be found.");
		}

		QUARORIO.PrnShared.Epson.SCPx500.Capabilities.EpPrintMode printmode = _page.HwPageSettings.HwCalisetSettings.Printmode as QUARORIO.PrnShared.Epson.SCPx500.Capabilities.EpPrintMode;
		bool measurementRequested = false;
		// Without a stream, the print interface is told that no measurement was requested.
		if (MeasureStream != null)
		{
			measurementRequested = MeasureStream.UseMeasurementProtocol;
		}
		// EpHt only for contone or dot-proof calibration mode with a Quarorio print mode; all
		// other cases use EpHtm.
		if (_page.ProofStyle == ProofType.ContoneProof || RegistryConfig.IsDotProofCaliModeActive)
		{
			if (printmode.QuarorioPrintMode)
			{
				return new EpHt(_job, _page, _imageInfo, _stream, isLabelJob, LabelJobOffsetMm, _autoCut, measurementRequested, false, printerType);
			}
		}
		return new EpHtm(_job, _page, _imageInfo, _stream, printerType, isLabelJob, LabelJobOffsetMm, _autoCut, measurementRequested);
	}


	protected virtual IRasterFactory CreateRasterFactory(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
	{
		return new EpRasterFactory(caliSettings, proofType);
	}

	/// <summary>
	/// Each resource is nulled after disposal, so a second dispose skips it. The frontend goes
	/// before the raster factory and the print interface it was built on.
	/// </summary>
	protected override void DoDispose(bool disposing)
	{
		if (_r2pl != null)
		{
			_r2pl.Dispose();
			_r2pl = null;
		}
		if (_rasterFactory != null)
		{
			_rasterFactory.Dispose();
			_rasterFactory = null;
		}
		if (_epPrint != null)
		{
			_epPrint.Dispose();
			_epPrint = null;
		}
		base.DoDispose(disposing);
	}


	/// <summary>
	/// The limit is paper width minus left margin. A chart spans (PatchCountX + 1) × PatchSizeX.
	/// Example: 330 − 5 gives a limit of 325. Twenty 6 mm patches span 126, and 10 + 180 + 126 =
	/// 316, which is under 325, so the chart is valid. The check is strictly less than.
	/// </summary>
	protected void ValidateCharts(CpAction.IcpPage page)
	{
        double measurableLimitRightMm = page.HwPageSettings.PaperSize.Width;
        measurableLimitRightMm -= page.HwPageSettings.PageMargins.Left;
		
		Array.ForEach(_job.MeasurementJob.Charts, (chart) => {
			double measurementWidthMm = chart.PatchCountX * chart.PatchSizeX + chart.PatchSizeX;
            (chart as CpMeasureChart).Valid = (chart.OffsetX + chart.StartX + measurementWidthMm) < measurableLimitRightMm;
			if (!chart.Valid)
			{
				Logger.LogWarning("HwMeasureJob: invalid measurement job. ID = {0}", _job.MeasurementJob.MeasureJobID);
				Logger.LogWarning("HwMeasureJob: OffsetX = {0} StartX = {1} DiffX = {2}.", chart.OffsetX, chart.StartX, measurableLimitRightMm-measurementWidthMm);
			}
		});
	}

	/// <summary>
	/// This is 0 here. It is virtual and is passed unchanged to EpHt and EpHtm.
	/// </summary>
	virtual protected double LabelJobOffsetMm
	{
		get
		{
			return 0.0;
		}
	}


	private bool IsCaliStripChartType()
	{
		return Array.Exists(_job.MeasurementJob.Charts, (chart) => { return chart.ChartId == 159; });
	}

	private bool IsSpotColorChartType()
	{
		return Array.Exists(_job.MeasurementJob.Charts, (chart) => { return chart.ChartType == CPTypes.System.ChartType.SpotColorMeasurementPage; });
	}
}
