/*
 * Holds a workflow's settings for one printer, which IWorkflow keys by printer instance Guid. They
 * cover calibration, paper path, size and settings, media, the related color process and proof
 * standard, spot set items, antialiasing, resolution and background channels. Most members are
 * under the Printer use case; antialiasing, resolution unit and resolution are under
 * PrinterRelated, and background channels under Background.
 */
using System;
using System.Collections.Generic;

using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Proxy;
using QUARORIO.CP.Printer;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.ColorProcessing;

namespace QUARORIO.Types
{
	public interface IWFPrinterProperties
	{
		/// <summary>
		/// InUse is tagged Printer, while the antialiasing quality just below is PrinterRelated and
		/// carries a BundlerLatencyPeriod of 200.
		/// </summary>
		[ValidationUseCase(UseCase = UpdateUseCase.Printer)]
		Boolean InUse { get; set; }

		[BundlerLatencyPeriod(200)]
		[ValidationUseCase(UseCase = UpdateUseCase.PrinterRelated)]
		Int32 AntialiasingQuality { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Printer)]
		IColorProcessCalibration CalibrationSet { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.PrinterRelated)]
		AntialiasingFilter CurrentAntialiasingFilter { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.PrinterRelated)]
		ResolutionUnit CurrentResolutionUnit { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Printer)]
		PaperPath CurrentPaperPath { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Printer)]
		IJobPaperSettings PaperSettings { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Printer)]
		Guid PaperSize { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Printer)]
		IColorProcessStandard RelatedColorProcess { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Printer)]
		Guid ProofStandardDetailID { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Printer)]
		Guid MediaID { get; set; }

		/// <summary>
		/// Resolution is a Double whose unit is held separately in CurrentResolutionUnit.
		/// </summary>
		[BundlerLatencyPeriod(200)]
		[ValidationUseCase(UseCase = UpdateUseCase.PrinterRelated)]
		Double Resolution { get; set; }

		/// <summary>
		/// SpotSetItems is an IEnumerable with no add or remove members here, so it is replaced as
		/// a whole.
		/// </summary>
		[ValidationUseCase(UseCase = UpdateUseCase.Printer)]
		IEnumerable<ISpotSetItem> SpotSetItems { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.PrinterRelated)]
		Boolean UseAntialiasing { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Background)]
		IBackgroundChannels BackgroundChannels { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Printer)]
		Boolean IsContoneAndDotProofImageSupported { get; set; }
	}
}
