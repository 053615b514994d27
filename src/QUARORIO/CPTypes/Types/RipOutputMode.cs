/*
 * Lists RIP output modes whose values count up from 0 in declaration order, so Contone is 0 and
 * Separations is 18. Inserting or reordering members renumbers every member after that point.
 */
using QUARORIO.Tools.Attributes;
using System.Runtime.InteropServices;

namespace QUARORIO.CPTypes.Types
{
	[Guid("49279D48-378E-49c1-B00F-51A71E6E3512")]
	public enum RipOutputMode
	{
		[QUARORIOLabel("Contone", ResourceType = typeof(Properties.Resources), SearchValue = "Contone")]
		Contone,

		/// <summary>
		/// Raster is 1 and is shown to users with the DotProof label.
		/// </summary>
		[QUARORIOLabel("DotProof", ResourceType = typeof(Properties.Resources), SearchValue = "DotProof")]
		Raster,
		/// <summary>
		/// These members have no label attribute; a default-initialized field is Contone, not None
		/// (6).
		/// </summary>
		DensityCorrectionOnlyNotAccurate,
		ColourConvert,
		EDGE,
		XPlate,
		None,
		Multiplexed,
		Printer,
		Color1,
		QUARORIORips,
		ColorSeparations,
		DirectRip,
		OneBit,
		PdfOutput,
		PrintSettingsOnly,
		Proof,
		Separation,
		Separations,
	}
}
