using System;

namespace QUARORIO.ColorManagement
{
	/// <summary>
	/// A CIELAB colour. A value that was never measured or set holds NaN and is not valid.
	/// </summary>
	public class Lab
	{
		public Lab(double l, double a, double b)
		{
			L = l;
			this.a = a;
			this.b = b;
		}

		public double L { get; private set; }

		public double a { get; private set; }

		public double b { get; private set; }

		public bool IsValid()
		{
			return !double.IsNaN(L) && !double.IsNaN(a) && !double.IsNaN(b);
		}
	}
}
