/*
 * COM-visible measurement record with four ink values followed by L, a, b. As a struct it keeps
 * sequential layout, so fields marshal in declared order.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
namespace cp_mxc
{
	[Guid("1AD21A36-DDB9-4EBE-A591-EC89CB6C7616")]
	[ComVisible(true)]
	public struct _labResult
	{
		public double Cyan;

		public double Magenta;

		public double Yellow;

		public double Black;

		public double Lightness;

		public double ChromaA;

		public double ChromaB;
	}
}
