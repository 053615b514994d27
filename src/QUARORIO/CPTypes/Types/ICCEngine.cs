using QUARORIO.Tools.Attributes;
using System;

namespace QUARORIO.CPTypes.Types
{
	/// <summary>
	/// Icc color engine
	/// </summary>
	public enum ICCEngine
	{
		/// <summary>
		/// Windows icc color engine
		/// </summary>
		[Obsolete("Windows 2000 is obsolete", true)]
		[QUARORIOLabel("Windows 2000", ResourceType = typeof(Properties.Resources), SearchValue = "Windows2000")]
		Windows = 0,

		/// <summary>
		/// GMGICC icc color engine
		/// </summary>
		[QUARORIOLabel("QUARORIO-ICC", ResourceType = typeof(Properties.Resources), SearchValue = "GMGICC")]
		GMGICC,
		Adobe,
		NotSet,
	}
}
