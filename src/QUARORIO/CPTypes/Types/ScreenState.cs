/*
 * Lists the screen states of a page item with explicit values from 0 to 25. Only the first three
 * members carry QUARORIOLabel texts and search values.
 */
using QUARORIO.Tools.Attributes;
using System;
using System.Runtime.InteropServices;

namespace QUARORIO.CPTypes.Types
{
	/// <summary>
	/// type of screen of an page item
	/// </summary>
	[Guid("2EF9BCD9-4D77-4c1d-94CB-53C3805D5A03")]
	public enum ScreenState
	{
		/// <summary>
		/// no screen
		/// </summary>
		[QUARORIOLabel("Unknown", ResourceType = typeof(Properties.Resources), SearchValue = "Unknown")]
		sptNo = 0,

		/// <summary>
		/// linework
		/// </summary>
		[QUARORIOLabel("LineWork", ResourceType = typeof(Properties.Resources), SearchValue = "LineWork")]
		sptFull = 1,
		
		/// <summary>
		/// screen
		/// </summary>
		[QUARORIOLabel("Screen", ResourceType = typeof(Properties.Resources), SearchValue = "Screen")]
		sptScreen = 2,
		/// <summary>
		/// The unlabelled members follow from 3. Unknown (4) is a separate value from sptNo (0),
		/// even though sptNo is the default and is shown with the Unknown label; None is 18.
		/// </summary>
		LineArt = 3,
		Unknown = 4,
		Raster = 5,
		Monochrome = 6,
		Continuous = 7,
		Screened = 8,
		UseFromMetaData = 9,
		Auto = 10,
		Bypass = 11,
		ChannelSpecific = 12,
		CustomerOrWorkflowRip = 13,
		Default = 14,
		Disable = 15,
		Good = 16,
		Manual = 17,
		None = 18,
		RippingScreen = 19,
		ScreenDefault = 20,
		ScreenFM = 21,
		ScreenUndef = 22,
		ScreenUser = 23,
		Stochastic = 24,
		oriManual = 25,
	}
}
