/*
 * Lists measurement filters and conditions with explicit values 0 to 45, converted through the
 * attached TypeConverter; only NotDefined through M2 carry resource labels.
 */
using QUARORIO.Tools.Attributes;
using System.ComponentModel;

namespace QUARORIO.CPTypes.Types
{
	/// <summary>
	/// The selected Filter of the StandardProof Control
	/// </summary>
	[TypeConverter(typeof (StandardProofControlFilterTypeConverter))]
	public enum StandardProofControlFilter
	{
		[QUARORIOLabel("Not Defined", ResourceType = typeof(Properties.Resources), SearchValue = "Filter_NotDefined")]
		NotDefined = 0,
		/// <summary>
		/// NonUV is shown as No Filter, while its search value stays Filter_NonUV.
		/// </summary>
		[QUARORIOLabel("No Filter", ResourceType = typeof(Properties.Resources), SearchValue = "Filter_NonUV")]
		NonUV = 1,
		[QUARORIOLabel("UV Cut Filter", ResourceType = typeof(Properties.Resources), SearchValue = "Filter_UVCut")]
		UVCut = 2,
		/// <summary>
		/// M0, M1 and M2 have values 3, 4 and 5, so the digit in the name is not the enum value; M3
		/// is 23.
		/// </summary>
		[QUARORIOLabel("M0", ResourceType = typeof(Properties.Resources), SearchValue = "Filter_M0")]
		M0 = 3,
		[QUARORIOLabel("M1", ResourceType = typeof(Properties.Resources), SearchValue = "Filter_M1")]
		M1 = 4,
		[QUARORIOLabel("M2", ResourceType = typeof(Properties.Resources), SearchValue = "Filter_M2")]
		M2 = 5,
		IlluminA = 6,
		d50 = 7,
		ILCOnPrinter = 8,
		ILCOnPrinterSingleScan = 9,
		ILC = 10,
		SingleScan = 11,
		DualScan = 12,
		NoUVCut = 13,
		NoUVCutOrUVIncluded = 14,
		NoUVCutOrUVCut = 15,
		NoUVOrUVIncluded = 16,
		/// <summary>
		/// The prototype members run M0, M2, M1 as 17, 18, 19, which is not name order.
		/// </summary>
		PrototypeM0 = 17,
		PrototypeM2 = 18,
		PrototypeM1 = 19,
		UV = 20,
		Custom = 21,
		Other = 22,
		M3 = 23,
		MUV = 24,
		Unknown = 25,
		Any = 26,
		Both = 27,
		HighPassFilter = 28,
		LowPassFilter = 29,
		CalibrationWhite = 30,
		FD9_DEVICE = 31,
		EyeOneIO_IL_DEVICE = 32,
		EyeOne_DEVICE = 33,
		UVI = 34,
		DIN16536 = 35,
		ISO13655 = 36,
		NA = 37,
		CanonUvOff = 38,
		CanonUvCutA = 39,
		D65 = 40,
		/// <summary>
		/// D50 (41) and d50 (7) are separate members that differ only in case, so parsing names
		/// with case ignored may not return the one intended.
		/// </summary>
		D50 = 41,
		DdpWhite = 42,
		DdpBlack = 43,
		Status_A = 44,
		Status_M = 45
	}
}
