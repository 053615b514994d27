/*
 * Lists paper tint area kinds with explicit values 0 to 6 and a Guid for COM.
 */
using QUARORIO.Tools.Attributes;
using System.Runtime.InteropServices;

namespace QUARORIO.CPTypes.Types
{
	[Guid("654B9B7D-00BC-4B0E-B06D-9B819D4090FD")]
	public enum PaperTintAreaType
	{
		[QUARORIOLabel("No PaperTint Area", ResourceType = typeof(Properties.Resources), SearchValue = "NoPaperTintArea")]
		NoPaperTintArea = 0,

		[QUARORIOLabel("Inner PaperTint Area", ResourceType = typeof(Properties.Resources), SearchValue = "InnerPaperTintArea")]
		InnerPaperTintArea = 1,

		[QUARORIOLabel("Outer PaperTint Area", ResourceType = typeof(Properties.Resources), SearchValue = "OuterPaperTintArea")]
		OuterPaperTintArea = 2,
		/// <summary>
		/// From Extended on, members carry no label attribute, so they have no resource label or
		/// search value.
		/// </summary>
		Extended = 3,
		OffsetPaperTintArea = 4,
		PaperTintBleed = 5,
		UserDefined = 6,
	}
}
