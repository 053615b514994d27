/*
 * Lists the color spaces an image can have, each with an explicit value, so members keep their
 * numbers if their order changes. The labelled members carry a QUARORIOLabel display text and
 * search value, with Properties.Resources as the resource type.
 */
using QUARORIO.Tools.Attributes;
using System;
using System.Runtime.InteropServices;

namespace QUARORIO.CPTypes.Types
{
	/// <summary>
	/// Type of color space an image has
	/// </summary>
	[Guid("9F1941D4-7549-4195-AA93-96ECF302ED9B")]
	public enum ColorSpace
	{
		/// <summary>
		/// CMYK 
		/// </summary>
		[QUARORIOLabel("CMYK", ResourceType = typeof(Properties.Resources), SearchValue = "Cmyk")]
		csCMYK = 0,
		
		/// <summary>
		/// RGB
		/// </summary>
		[QUARORIOLabel("RGB", ResourceType = typeof(Properties.Resources), SearchValue = "Rgb")]
		csRGB = 1,

		/// <summary>
		/// Gray
		/// </summary>
		[QUARORIOLabel("Gray", ResourceType = typeof(Properties.Resources), SearchValue = "Gray")]
		csGray = 2,

		/// <summary>
		/// Mulcolor image
		/// </summary>
		[QUARORIOLabel("Multi Color", ResourceType = typeof(Properties.Resources), SearchValue = "MultiColor")]
		csMulti = 3,
		
		/// <summary>
		/// LAB 
		/// </summary>
		[QUARORIOLabel("LAB", ResourceType = typeof(Properties.Resources), SearchValue = "Lab")]
		csLAB = 4,

		/// <summary>
		/// Unknown 
		/// </summary>
		[QUARORIOLabel("Unknown", ResourceType = typeof(Properties.Resources), SearchValue = "Unknown")]
		csUnknown = -1,
		/// <summary>
		/// The members from here on have no label attribute and run from 5 to 23 without gaps.
		/// csUnknown (-1) is the only negative value, so a default-initialized field reads as
		/// csCMYK (0) rather than unknown.
		/// </summary>
		MultiColourICC = 5,
		ICCBasedLab = 6,
		ICCBasedRGB = 7,
		CMYK8 = 8,
		CMYK16 = 9,
		ICCBasedCMYK = 10,
		ICCBasedGray = 11,
		NO_COLOR = 12,
		None = 13,
		CMYK_420 = 14,
		eCSType_MergedNotDeviceLink = 15,
		CMYK_410 = 16,
		CS_DeviceN = 17,
		DeviceN_4Inks = 18,
		Greyscale_120 = 19,
		Hexachrome = 20,
		Invalid = 21,
		Lab_520 = 22,
		RGB_320 = 23,
	}
}
