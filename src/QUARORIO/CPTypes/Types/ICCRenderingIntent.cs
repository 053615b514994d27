/*
 * Lists rendering intents; the first four follow the ICC numbering 0 to 3, and later members
 * extend that range.
 */
using QUARORIO.Tools.Attributes;
using System;
using System.Runtime.InteropServices;

namespace QUARORIO.CPTypes.Types
{
	/// <summary>
	///  type of renderingintents
	/// </summary>
	[Guid("1D875713-CF62-4767-BC6A-8182BCC0ABC4")]
	public enum ICCRenderingIntent
	{
		[QUARORIOLabel("Perceptual", ResourceType = typeof(Properties.Resources), SearchValue = "Perceptual")]
		icPerceptual,

		[QUARORIOLabel("Relative Colorimetric", ResourceType = typeof(Properties.Resources), SearchValue = "RelativeColorimetric")]
		icRelativeColorimetric,

		[QUARORIOLabel("Saturation", ResourceType = typeof(Properties.Resources), SearchValue = "Saturation")]
		icSaturation,

		[QUARORIOLabel("Absolute Colorimetric", ResourceType = typeof(Properties.Resources), SearchValue = "AbsoluteColorimetric")]
		icAbsoluteColorimetric,

		/// <summary>
		/// Relative colorimetric with black point compensation takes value 4, one past the standard
		/// intents.
		/// </summary>
		[QUARORIOLabel("Black Point Compensation", ResourceType = typeof(Properties.Resources), SearchValue = "BlackPointCompensation")]
		icRelativeColorimetricWithBPC,

		/// <summary>
		/// Value -1, labelled From Profile, lies outside the numbered range, so it cannot collide
		/// with another member.
		/// </summary>
		[QUARORIOLabel("From Profile", ResourceType = typeof(Properties.Resources), SearchValue = "FromProfile")]
		icMaxEnumIntent = -1,
		/// <summary>
		/// None and Default are pinned to 5 and 6 so they sit after the BPC intent at 4; NoneSet
		/// and Undefined continue from there as 7 and 8.
		/// </summary>
		None = 5,
		Default = 6,
		NoneSet,
		Undefined,
	}
}
