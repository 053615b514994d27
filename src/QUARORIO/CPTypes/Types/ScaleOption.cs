using QUARORIO.Tools.Attributes;

namespace QUARORIO.CPTypes.Types
{
	/// <summary>
	///  Scaling options
	/// </summary>
	public enum ScaleOption
	{
		/// <summary>
		/// Repeat Pixel
		/// </summary>
		[QUARORIOLabel("RepeatPixel", ResourceType = typeof(Properties.Resources), SearchValue = "RepeatPixel")]
		stRepeatPixel = 0,
		
		/// <summary>
		/// Bicubic
		/// </summary>
		[QUARORIOLabel("Bicubic", ResourceType = typeof(Properties.Resources), SearchValue = "Bicubic")]
		stBicubic = 1,

		/// <summary>
		/// Bilinear
		/// </summary>
		[QUARORIOLabel("Bilinear", ResourceType = typeof(Properties.Resources), SearchValue = "Bilinear")]
		stBilinear = 2,

		/// <summary>
		/// Sueprsampling
		/// </summary>
		[QUARORIOLabel("SuperSamp", ResourceType = typeof(Properties.Resources), SearchValue = "SuperSamp")]
		stSuperSamp = 3,
		scale = 4,
		None = 5,
		Absolute = 6,
		ConvertWithFilter = 7,
		NotSet = 8,
		forceDpi = 9,
	}
}
