/*
 * Lists strip types with explicit values from 0 to 61 and no gaps, so each member keeps its number
 * wherever it sits. The first five members carry QUARORIOLabel texts and search values with
 * Properties.Resources as the resource type; the rest have none.
 */
using QUARORIO.Tools.Attributes;
using System;
using System.Runtime.InteropServices;

namespace QUARORIO.CPTypes.Types
{
	[Guid("09014877-F9F4-44da-919F-CDFAC8B48321")]
	public enum StripType
	{
		/// <summary>
		/// Values 0 to 4 are explicit; printerCalibration is 0 and so the default. multiColor uses
		/// the same label and search value as ColorSpace.csMulti.
		/// </summary>
		[QUARORIOLabel("Printer Calibration", ResourceType = typeof(Properties.Resources), SearchValue = "PrinterCalibration")]
		printerCalibration = 0,

		[QUARORIOLabel("Proof Standard", ResourceType = typeof(Properties.Resources), SearchValue = "ProofStandard")]
		proofStandard = 1,

		[QUARORIOLabel("Spotcolor", ResourceType = typeof(Properties.Resources), SearchValue = "Spotcolor")]
		spotColor = 2,

		[QUARORIOLabel("Open Color", ResourceType = typeof(Properties.Resources), SearchValue = "OpenColor")]
		openColor = 3,

		[QUARORIOLabel("Multi Color", ResourceType = typeof(Properties.Resources), SearchValue = "MultiColor")]
		multiColor = 4,
		/// <summary>
		/// The unlabelled members start at 5. Every number up to 61 is taken, so a new member
		/// appended at the end would take 62.
		/// </summary>
		ContentStrip = 5,
		OutputCalibration = 6,
		MeasurementQuality = 7,
		ColorControlStrip = 8,
		JobTicket = 9,
		ValidationInternal = 10,
		Internal = 11,
		ISOFoi = 12,
		OpenColorProof = 13,
		/// <summary>
		/// QUARORIOSpotColor (14) is its own value, apart from spotColor (2), Spot (51),
		/// SpotColorStrip (54) and the other spot members, so a match on one of them never matches
		/// the others.
		/// </summary>
		QUARORIOSpotColor = 14,
		DeviceLink = 15,
		CMYKContoneWedgeImageRef = 16,
		Control = 17,
		Device = 18,
		EQDensity = 19,
		EQDme = 20,
		INDEX = 21,
		Int = 22,
		JobMedia = 23,
		JobStrip = 24,
		Normal = 25,
		Plate = 26,
		ProofStrip = 27,
		SimpleStrip = 28,
		SpotAColor = 29,
		SpotColorWedgeImageRef = 30,
		SpotEnhancedStrip = 31,
		Standardless = 32,
		BGO = 33,
		BGOStandard = 34,
		CMYKControlStrip = 35,
		Colorstrip = 36,
		EnlargeStrip = 37,
		GrayscaleGAMT = 38,
		Harlequin = 39,
		IMXNMulticolorStrip = 40,
		IMXNSpotColorStrip = 41,
		JHSCIELAB = 42,
		MercedesBenz = 43,
		PDFStrip = 44,
		Proof = 45,
		ReductionStrip = 46,
		SCREENING = 47,
		SepMonitor = 48,
		SepMonitorNM = 49,
		SeparationCMYK = 50,
		Spot = 51,
		SpotCalibrationStrip = 52,
		SpotColorControlJobStrip = 53,
		SpotColorStrip = 54,
		SpotControl = 55,
		SpotLight = 56,
		SpotMultiChannelStrip = 57,
		SpotStrip = 58,
		ThreeDCurve = 59,
		Verification = 60,
		VignetteWedge = 61,
	}
}
