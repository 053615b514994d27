using QUARORIO.Tools.Attributes;
using System.Runtime.InteropServices;

namespace QUARORIO.CPTypes.Types
{
	/// <summary>
	/// ccmEmbeddedAndICCPreproc is 3, which equals ccmEmbeddedPreproc | ccmICCPreproc (1 | 2),
	/// although the enum carries no Flags attribute. ccmNone is 0 and so the default.
	/// </summary>
	[Guid("5FB8519F-00C1-445a-986E-691B6F040117")]
	public enum eColorConversionPolicy
	{
		/// <summary>
		/// No Colorconversion for this page item
		/// </summary>
		[QUARORIOLabel("None", ResourceType = typeof(Properties.Resources), SearchValue = "NoConversion")]
		ccmNone = 0,

		/// <summary>
		/// Embedded Color Management
		/// </summary>
		[QUARORIOLabel("Make Embedded Preprocessing", ResourceType = typeof(Properties.Resources), SearchValue = "MakeEmbeddedPreprocessing")]
		ccmEmbeddedPreproc = 1,

		/// <summary>
		/// ICC Color Conversion
		/// </summary>
		[QUARORIOLabel("Make ICC Preprocessing", ResourceType = typeof(Properties.Resources), SearchValue = "MakeIccPreprocessing")]
		ccmICCPreproc = 2,

		/// <summary>
		/// Embedded Color Management after ICC Color Conversion
		/// </summary>
		[QUARORIOLabel("Make Embedded or ICC Preprocessing", ResourceType = typeof(Properties.Resources), SearchValue = "MakeEmbeddedOrIccPreprocessing")]
		ccmEmbeddedAndICCPreproc = 3,
		eColorConversionPolicy_Ignore = 4,
		eColorConversionPolicy_Relative = 5,
		eColorConversionPolicy_Simulation = 6,
		eColorConversionPolicy_Convert = 7,
		ColorConversionPolicyEmbedded = 8,
		ColorConversionPolicySelectedProfile = 9,
		ColorConversionPolicyAutomatic = 10,
		ICCColorTransform = 11,
		Undefined = 12,
	}
}
