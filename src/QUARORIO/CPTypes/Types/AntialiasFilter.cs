using QUARORIO.Tools.Attributes;

namespace QUARORIO.CPTypes.Types
{
	/// <summary>
	/// Antialias filter
	/// </summary>
	public enum AntialiasFilter
	{
		/// <summary>
		/// box filter
		/// </summary>
		[QUARORIOLabel("Box Filter", ResourceType = typeof(Properties.Resources), SearchValue = "BoxFilter")]
		box,

		/// <summary>
		/// tirangle filter
		/// </summary>
		[QUARORIOLabel("Triangle Filter", ResourceType = typeof(Properties.Resources), SearchValue = "TriangleFilter")]
		triangle,

		/// <summary>
		/// text filter
		/// </summary>
		[QUARORIOLabel("Text Filter", ResourceType = typeof(Properties.Resources), SearchValue = "TextFilter")]
		text,
		Best,
		BetterQuality,
		Default,
		HighQuality,
		Medium,
		None,
	}
}
