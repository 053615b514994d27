using System;
using System.Runtime.InteropServices;
using QUARORIO.Tools.Attributes;


namespace QUARORIO.CP.Printer
{
	/// <summary>
	/// specifies the unit of measurement. Standard unit is Pixels/Meter
	/// </summary>
	[Guid("7BBE5596-79C7-4b52-94AD-B601D1A4CFBC")]
	public enum ResUnit
	{
		/// <summary>
        /// metric
		/// </summary>
		[QUARORIO.Tools.Attributes.QUARORIOId("316a57fc-eb02-4396-b56a-c7ece96b9617")]
        [QUARORIOLabel("Metric", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Metric")]
		ppm		=	0,
		
		/// <summary>
		/// imperial
		/// </summary>
		[QUARORIO.Tools.Attributes.QUARORIOId("7075b751-7ee7-49fa-8ac1-9c8b120ddbc7")]
        [QUARORIOLabel("Imperial", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Imperial")]
		dpi		=	1,
		Lpi = 2,
		inch = 3,
		DotFactor = 4,
		BasicDpi = 5
	}
}
