using QUARORIO.Tools.Attributes;
using System.Runtime.InteropServices;

namespace QUARORIO.CPTypes.Types
{
	/// <summary>
	/// Values 0 to 5 are explicit and typUnknown is -1, so a default-initialized field reads as
	/// typProofCMYK, not Unknown. Member names and labels differ: typeUCRGCR shows as
	/// InkOptimization and typeCMYK2CMYK as ColorServer.
	/// </summary>
	[Guid("A36FEB51-DDCB-49a7-89F8-368104659E38")]

	/// <summary>
	/// type of media profile
	/// </summary>
	public enum MxProfileType
	{
		/// <summary>
		/// Proof Profile Cmyk
		/// </summary>
		[QUARORIOLabel("Proof CMYK", ResourceType = typeof(Properties.Resources), SearchValue = "ProofCmyk")]
		typProofCMYK = 0,
		
		/// <summary>
		/// PhotoProof RGB Profile
		/// </summary>
		[QUARORIOLabel("PhotoProof RGB", ResourceType = typeof(Properties.Resources), SearchValue = "PhotoProofRgb")]
		typProofRGB = 1,
		
		/// <summary>
		/// Optimization Profile Rgb
		/// </summary>
		[QUARORIOLabel("Optimization RGB", ResourceType = typeof(Properties.Resources), SearchValue = "OptimizationRgb")]
		typOptRGB = 2,
		
		/// <summary>
		/// SeperationProfileRGB
		/// </summary>
		[QUARORIOLabel("Seperation RGB", ResourceType = typeof(Properties.Resources), SearchValue = "SeperationRgb")]
		typSepRGB = 3,
		
		
		/// <summary>
		/// InkOptimization
		/// </summary>
		[QUARORIOLabel("InkOptimization", ResourceType = typeof(Properties.Resources), SearchValue = "InkOptimization")]
		typeUCRGCR = 4,
		
		/// <summary>
		/// ColorServerCmyk
		/// </summary>
		[QUARORIOLabel("ColorServer", ResourceType = typeof(Properties.Resources), SearchValue = "ColorServer")]
		typeCMYK2CMYK = 5,
		
		/// <summary>
		/// Unknown
		/// </summary>
		[QUARORIOLabel("Unknown", ResourceType = typeof(Properties.Resources), SearchValue = "Unknown")]
		typUnknown = -1,
		typContoneRGB = 6,
		NChannelMx = 7,
		Flexo = 8,
		Input = 9,
		Offset = 10,
		Colorproof_Digital = 11,
		Desktop = 12,
		ProfileLink = 13,
		ICC = 14,
		MatrixICC = 15,
		MatrixMXN = 16,
		OneLineMatrix = 17,
		PhotoProof = 18,
		RGBMonitorStandard = 19,
	}
}
