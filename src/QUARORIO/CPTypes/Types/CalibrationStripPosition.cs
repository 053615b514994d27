using QUARORIO.Tools.Attributes;
using System;
using System.Runtime.InteropServices;

namespace QUARORIO.CPTypes.Types
{
	/// <summary>
	/// Both puts strips at top and bottom. Top is 0, so a default-initialized field reads as Top.
	/// </summary>
	[Guid("E903CDC2-CD62-47ee-B0D2-4017463EAE3E")]
	/// <summary>
	/// Calibration Strip position
	/// </summary>
	public enum CalibrationStripPosition
	{
		/// <summary>
		/// Top
		/// </summary>
		[QUARORIOLabel("Top", ResourceType = typeof(Properties.Resources), SearchValue = "Top")]
		Top = 0,

		/// <summary>
		///  Bottom 
		/// </summary>
		[QUARORIOLabel("Bottom", ResourceType = typeof(Properties.Resources), SearchValue = "Bottom")]
		Bottom,

		/// <summary>
		///  Both
		/// </summary>
		[QUARORIOLabel("Both", ResourceType = typeof(Properties.Resources), SearchValue = "Both")]
		Both
	}
}
