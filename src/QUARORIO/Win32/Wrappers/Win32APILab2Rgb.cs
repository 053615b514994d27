/*
 * Converts between CIE Lab relative to D50 white and 8-bit sRGB, going through XYZ with
 * Bradford-adapted matrices in both directions. Lab2RGB inverts the Lab function, maps XYZ to
 * linear RGB, applies the sRGB transfer curve and rounds to bytes. CMYK2Lab first forms device RGB
 * as (1 - ink) * (1 - k), linearises it and runs the forward chain. Both return false only on NaN
 * input, leaving the outputs at their defaults.
 */
using System;

namespace QUARORIO.Win32.Wrappers
{
	/// <summary>
	/// Colour conversions for showing colours on screen: CIE Lab (D50) to sRGB, and CMYK (0..1)
	/// to Lab through the plain device CMYK to RGB model. The conversions and their
	/// "Approximate" forms (used at design time) compute the same.
	/// </summary>
	public static class Win32APILab2Rgb
	{
		// D50 reference white
		private const double Xn = 0.9642;
		private const double Yn = 1.0;
		private const double Zn = 0.8249;

		public static bool Lab2RGB(double L, double a, double b, out byte red, out byte green, out byte blue)
		{
			red = 0; green = 0; blue = 0;
			// NaN lightness returns false with black; NaN a or b is treated as neutral 0.
			if (double.IsNaN(L))
				return false;
			if (double.IsNaN(a))
				a = 0;
			if (double.IsNaN(b))
				b = 0;

			// Example: L 100, a 0, b 0 gives fx = fy = fz = 1, so XYZ is the D50 white, and r
			// comes to about 1.0001, is clipped to 1 and shown as 255; green and blue behave
			// alike.
			double fy = (L + 16.0) / 116.0;
			double fx = fy + a / 500.0;
			double fz = fy - b / 200.0;
			double x = Xn * InverseF(fx);
			double y = Yn * InverseF(fy);
			double z = Zn * InverseF(fz);

			// XYZ (D50) to linear sRGB (D65, Bradford adapted)
			double r = 3.1338561 * x - 1.6168667 * y - 0.4906146 * z;
			double g = -0.9787684 * x + 1.9161415 * y + 0.0334540 * z;
			double bl = 0.0719453 * x - 0.2289914 * y + 1.4052427 * z;

			red = ToByte(Gamma(r));
			green = ToByte(Gamma(g));
			blue = ToByte(Gamma(bl));
			return true;
		}

		public static bool Lab2RGBApproximate(double L, double a, double b, out byte red, out byte green, out byte blue)
		{
			return Lab2RGB(L, a, b, out red, out green, out blue);
		}

		public static bool CMYK2Lab(double c, double m, double y, double k, out double L, out double a, out double b)
		{
			L = double.NaN; a = double.NaN; b = double.NaN;
			if (double.IsNaN(c) || double.IsNaN(m) || double.IsNaN(y) || double.IsNaN(k))
				return false;

			// Example: c = m = y = k = 0 gives r = g = b = 1, XYZ equal to the white point and L
			// 100, a 0, b 0; k = 1 gives 0 everywhere and L 0.
			double r = Linear((1.0 - Clip(c)) * (1.0 - Clip(k)));
			double g = Linear((1.0 - Clip(m)) * (1.0 - Clip(k)));
			double bl = Linear((1.0 - Clip(y)) * (1.0 - Clip(k)));

			// linear sRGB (D65) to XYZ (D50, Bradford adapted)
			double x = 0.4360747 * r + 0.3850649 * g + 0.1430804 * bl;
			double yy = 0.2225045 * r + 0.7168786 * g + 0.0606169 * bl;
			double z = 0.0139322 * r + 0.0971045 * g + 0.7141733 * bl;

			double fx = F(x / Xn);
			double fy = F(yy / Yn);
			double fz = F(z / Zn);
			L = 116.0 * fy - 16.0;
			a = 500.0 * (fx - fy);
			b = 200.0 * (fy - fz);
			return true;
		}

		public static bool CMYK2LabApproximate(double c, double m, double y, double k, out double L, out double a, out double b)
		{
			return CMYK2Lab(c, m, y, k, out L, out a, out b);
		}

		private static double F(double t)
		{
			// These are the CIE threshold and slope: below e the cube root is replaced by a
			// straight line that meets it.
			const double e = 216.0 / 24389.0;
			const double kappa = 24389.0 / 27.0;
			return t > e ? Math.Pow(t, 1.0 / 3.0) : (kappa * t + 16.0) / 116.0;
		}

		private static double InverseF(double f)
		{
			const double kappa = 24389.0 / 27.0;
			double f3 = f * f * f;
			// Tests f cubed against the same threshold F uses, so InverseF undoes F on both
			// branches.
			return f3 > 216.0 / 24389.0 ? f3 : (116.0 * f - 16.0) / kappa;
		}

		private static double Gamma(double v)
		{
			// Out-of-gamut linear values are clipped to 0..1 before the curve, so ToByte only gets
			// values that round into 0..255.
			v = Clip(v);
			return v <= 0.0031308 ? 12.92 * v : 1.055 * Math.Pow(v, 1.0 / 2.4) - 0.055;
		}

		private static double Linear(double v)
		{
			// Input is expected in 0..1; CMYK2Lab clips each ink before forming the product.
			return v <= 0.04045 ? v / 12.92 : Math.Pow((v + 0.055) / 1.055, 2.4);
		}

		private static double Clip(double v)
		{
			return v < 0.0 ? 0.0 : (v > 1.0 ? 1.0 : v);
		}

		private static byte ToByte(double v)
		{
			return (byte)Math.Round(Clip(v) * 255.0);
		}
	}
}
