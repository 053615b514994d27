using QUARORIO.Tools.Attributes;
using System;
using System.Runtime.InteropServices;

namespace QUARORIO.CPTypes.Types
{
	/// <summary>
	/// The type of depths of an image
	/// </summary>
	[Guid("1C6E996E-9421-4fa4-91E5-DFC52CB9F4B8")]
	public enum ChannelDepth
	{
		/// <summary>
		/// 8 Bit
		/// </summary>
		[QUARORIOLabel("8 Bit", ResourceType = typeof(Properties.Resources), SearchValue = "EightBit")]
		cd8Bit = 0,

		/// <summary>
		/// 16 Bit
		/// </summary>
		[QUARORIOLabel("16 Bit", ResourceType = typeof(Properties.Resources), SearchValue = "SixteenBit")]
		cd16Bit = 1,

		/// <summary>
		/// 1 Bit
		/// </summary>
		[QUARORIOLabel("1 Bit", ResourceType = typeof(Properties.Resources), SearchValue = "OneBit")]
		cd1Bit = 2
	}
}
