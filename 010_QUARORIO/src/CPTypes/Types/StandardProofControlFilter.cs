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
		/// <summary>
		/// NotDefined is 0, so a default-initialized filter is undefined rather than any real
		/// filter.
		/// </summary>
		[QUARORIOLabel("Not Defined", ResourceType = typeof(Properties.Resources), SearchValue = "Filter_NotDefined")]
		NotDefined = 0,
		/// <summary>
		/// Shown as No Filter, while the member and search value say NonUV.
		/// </summary>
		[QUARORIOLabel("No Filter", ResourceType = typeof(Properties.Resources), SearchValue = "Filter_NonUV")]
		NonUV = 1,
		[QUARORIOLabel("UV Cut Filter", ResourceType = typeof(Properties.Resources), SearchValue = "Filter_UVCut")]
		UVCut = 2,
		[QUARORIOLabel("M0", ResourceType = typeof(Properties.Resources), SearchValue = "Filter_M0")]
		M0 = 3,
		[QUARORIOLabel("M1", ResourceType = typeof(Properties.Resources), SearchValue = "Filter_M1")]
		M1 = 4,
		[QUARORIOLabel("M2", ResourceType = typeof(Properties.Resources), SearchValue = "Filter_M2")]
		M2 = 5,
	}
}
