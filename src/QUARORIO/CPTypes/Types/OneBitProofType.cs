using QUARORIO.Tools.Attributes;
using System.Runtime.InteropServices;

namespace QUARORIO.CPTypes.Types
{
	/// <summary>
	/// Values follow declaration order: DotProof 0, Descreening 1, FormProof 2. Descreening carries
	/// the ContoneProof label and search value; Contone is its other name (proof type 1).
	/// </summary>
	[Guid("737BDDCF-8736-46a1-AD0F-EFDF344E2DB2")]
	/// <summary>
	/// One Bit Proof Type
	/// </summary>
	public enum OneBitProofType
	{
		/// <summary>
		/// Dot Proof
		/// </summary>
		[QUARORIOLabel("DotProof", ResourceType = typeof(Properties.Resources), SearchValue = "DotProof")]
		DotProof = 0,

		/// <summary>
		/// Contone Proof
		/// </summary>
		[QUARORIOLabel("ContoneProof", ResourceType = typeof(Properties.Resources), SearchValue = "ContoneProof")]
		Descreening,
		/// <summary>
		/// Form Proof
		/// </summary>
		[QUARORIOLabel("FormProof", ResourceType = typeof(Properties.Resources), SearchValue = "FormProof")]
		FormProof,
		Raster,
		PhotoRetouched,
		None,
		FM,
		Proof,
		OneBit,
	}
}
