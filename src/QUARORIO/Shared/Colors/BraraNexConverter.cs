/*
 * Collects the colour maths shared by the colour classes. RGB bytes are linearised and multiplied
 * by RgbToXyz. XYZ is divided by the white and shaped by LabF to give Lab. Spectra are summed
 * against the illuminant and observer tables. The reverse paths use XyzToRgb and the inverse Lab
 * and Luv formulas. Every result returned as a Color is clipped to 0 to 255 per channel.
 */
using System;
using System.Drawing;

namespace QUARORIO.Shared.Colors
{
    /// <summary>
    /// Conversions between the colour classes. CIE values refer to the D50 white (ICC profile
    /// connection space), XYZ with Y of the white 100; screen colours are sRGB. CMYK is converted
    /// without a profile: each ink takes away its share of the complementary RGB primary.
    /// </summary>
    public static class BraraNexConverter
    {
        // D50 reference white.
        private const double WhiteX = 96.422;
        /// <summary>
        /// RgbToXyz's rows sum to 0.96422, 1.0 and 0.82521, so RGB (255, 255, 255) maps exactly
        /// onto this white and gives Lab (100, 0, 0).
        /// </summary>
        private const double WhiteY = 100.0;
        private const double WhiteZ = 82.521;

        // CIE constants 216/24389 and 24389/27.
        private const double Epsilon = 216.0 / 24389.0;
        /// <summary>
        /// Kappa * Epsilon is 8: a Lab L above 8 uses the cube and anything below uses the linear
        /// segment.
        /// </summary>
        private const double Kappa = 24389.0 / 27.0;

        // sRGB primaries adapted to D50 (Bradford): linear RGB to XYZ and back.
        private static readonly double[,] RgbToXyz =
        {
            { 0.4360747, 0.3850649, 0.1430804 },
            { 0.2225045, 0.7168786, 0.0606169 },
            { 0.0139322, 0.0971045, 0.7141733 }
        };

        private static readonly double[,] XyzToRgb =
        {
            { 3.1338561, -1.6168667, -0.4906146 },
            { -0.9787684, 1.9161415, 0.0334540 },
            { 0.0719453, -0.2289914, 1.4052427 }
        };

        // 380 nm to 780 nm in 10 nm steps: CIE illuminant D50 and the CIE 1931 2° observer.
        private const int TableStart = 380;
        /// <summary>
        /// Each table has 41 entries, covering 380 to 780 nm because 380 + 40 * 10 = 780.
        /// </summary>
        private const int TableStep = 10;

        private static readonly double[] D50 =
        {
            24.49, 29.87, 49.31, 56.51, 60.03, 57.82, 74.82, 87.25, 90.61, 91.37,
            95.11, 91.96, 95.72, 96.61, 97.13, 102.10, 100.75, 102.32, 100.00, 97.74,
            98.92, 93.50, 97.69, 99.27, 99.04, 95.72, 98.86, 95.67, 98.19, 103.00,
            99.13, 87.38, 91.60, 92.89, 76.85, 86.51, 92.58, 78.23, 57.69, 82.92,
            78.27
        };

        private static readonly double[] ObserverX =
        {
            0.001368, 0.004243, 0.014310, 0.043510, 0.134380, 0.283900, 0.348280, 0.336200, 0.290800, 0.195360,
            0.095640, 0.032010, 0.004900, 0.009300, 0.063270, 0.165500, 0.290400, 0.433450, 0.594500, 0.762100,
            0.916300, 1.026300, 1.062200, 1.002600, 0.854450, 0.642400, 0.447900, 0.283500, 0.164900, 0.087400,
            0.046770, 0.022700, 0.011359, 0.005790, 0.002899, 0.001440, 0.000690, 0.000332, 0.000166, 0.000083,
            0.000042
        };

        private static readonly double[] ObserverY =
        {
            0.000039, 0.000120, 0.000396, 0.001210, 0.004000, 0.011600, 0.023000, 0.038000, 0.060000, 0.090980,
            0.139020, 0.208020, 0.323000, 0.503000, 0.710000, 0.862000, 0.954000, 0.994950, 0.995000, 0.952000,
            0.870000, 0.757000, 0.631000, 0.503000, 0.381000, 0.265000, 0.175000, 0.107000, 0.061000, 0.032000,
            0.017000, 0.008210, 0.004102, 0.002091, 0.001047, 0.000520, 0.000249, 0.000120, 0.000060, 0.000030,
            0.000015
        };

        private static readonly double[] ObserverZ =
        {
            0.006450, 0.020050, 0.067850, 0.207400, 0.645600, 1.385600, 1.747060, 1.772110, 1.669200, 1.287640,
            0.812950, 0.465180, 0.272000, 0.158200, 0.078250, 0.042160, 0.020300, 0.008750, 0.003900, 0.002100,
            0.001650, 0.001100, 0.000800, 0.000340, 0.000190, 0.000050, 0.000020, 0.000000, 0.000000, 0.000000,
            0.000000, 0.000000, 0.000000, 0.000000, 0.000000, 0.000000, 0.000000, 0.000000, 0.000000, 0.000000,
            0.000000
        };

        public static Color ConvertCmyk2Rgb(BraraNexCMYK cmyk)
        {
            // A null cmyk throws NullReferenceException here.
            return ConvertCmyk2Rgb(cmyk.C, cmyk.M, cmyk.Y, cmyk.K);
        }

        /// <summary>
        /// Values in percent. Example: C 100, K 50 gives RGB (0, 128, 128).
        /// </summary>
        public static Color ConvertCmyk2Rgb(double c, double m, double y, double k)
        {
            // Each percent is clipped to 0 to 1 first, so K 150 acts as K 100 and gives black. K
            // scales all three channels alike.
            double white = 1 - Clip(k / 100);
            return Color.FromArgb(ToByte((1 - Clip(c / 100)) * white),
                                  ToByte((1 - Clip(m / 100)) * white),
                                  ToByte((1 - Clip(y / 100)) * white));
        }

        public static BraraNexLab ConvertCmyk2Lab(BraraNexCMYK cmyk)
        {
            // Goes through 8-bit RGB, so the Lab result carries RGB rounding.
            return ConvertXyz2Lab(ConvertRgb2Xyz(ConvertCmyk2Rgb(cmyk)));
        }

        /// <summary>
        /// The hue angle is in degrees.
        /// </summary>
        public static BraraNexLab ConvertLch2Lab(BraraNexLch lch)
        {
            // Converts degrees to radians; for example, C 10 with H 90 gives a ≈ 0 and b = 10.
            double hue = lch.H * Math.PI / 180;
            return new BraraNexLab(lch.L, lch.C * Math.Cos(hue), lch.C * Math.Sin(hue));
        }

        public static BraraNexLab ConvertXyz2Lab(BraraNexXYZ xyz)
        {
            // Dividing by the white makes the white itself give 1 on all three axes, so fy = 1, L
            // = 116 - 16 = 100, and a and b are 0.
            double fx = LabF(xyz.X / WhiteX);
            double fy = LabF(xyz.Y / WhiteY);
            double fz = LabF(xyz.Z / WhiteZ);
            return new BraraNexLab(116 * fy - 16, 500 * (fx - fy), 200 * (fy - fz));
        }

        /// <summary>
        /// A chromaticity y of 0 gives black.
        /// </summary>
        public static BraraNexXYZ ConvertxyY2Xyz(BraraNexxyY xyY)
        {
            // Guards the division by y in both X and Z below.
            if (xyY.y == 0)
            {
                return new BraraNexXYZ(0, 0, 0);
            }
            return new BraraNexXYZ(xyY.x * xyY.Y / xyY.y, xyY.Y, (1 - xyY.x - xyY.y) * xyY.Y / xyY.y);
        }

        /// <summary>
        /// Reflectance under D50 for the 2° observer, normalised so that a perfect white (all
        /// factors 1) gives Y 100. The wavelength of channel i is Start + i * Step; the tables are
        /// interpolated linearly and are 0 outside 380 to 780 nm.
        /// </summary>
        public static BraraNexXYZ ConvertSpectrum2Xyz(BraraNexSpectrum spectrum)
        {
            // white sums the illuminant times the y-bar value at the same wavelengths as the
            // colour, so the final scale does not depend on how densely the spectrum is sampled.
            double x = 0, y = 0, z = 0, white = 0;
            for (int i = 0; i < spectrum.Channels.Count; i++)
            {
                // For example, Start 380 with Step 10 hits every table row exactly; Step 5 lands
                // halfway between rows and is interpolated.
                double wavelength = spectrum.Start + i * spectrum.Step;
                double illuminant = Interpolate(D50, wavelength);
                double weightY = illuminant * Interpolate(ObserverY, wavelength);
                double reflectance = spectrum[spectrum.Channels[i]];
                x += reflectance * illuminant * Interpolate(ObserverX, wavelength);
                y += reflectance * weightY;
                z += reflectance * illuminant * Interpolate(ObserverZ, wavelength);
                white += weightY;
            }
            // An empty spectrum, or one lying wholly outside 380 to 780 nm, leaves white at 0 and
            // returns black instead of dividing by zero.
            if (white == 0)
            {
                return new BraraNexXYZ(0, 0, 0);
            }
            double factor = 100 / white;
            return new BraraNexXYZ(x * factor, y * factor, z * factor);
        }

        /// <summary>
        /// Any colour as Lab: a Lab colour itself, the others converted through XYZ.
        /// </summary>
        public static BraraNexLab GetLabColor(IColor color)
        {
            // A Lab input is returned as the same instance, not a copy.
            BraraNexLab lab = color as BraraNexLab;
            if (lab != null)
            {
                return lab;
            }
            // Any other IColor must derive from BraraNex or the cast throws InvalidCastException.
            return ConvertXyz2Lab(((BraraNex)color).ToXyz());
        }

        internal static BraraNexXYZ ConvertLab2Xyz(BraraNexLab lab)
        {
            double fy = (lab.L + 16) / 116;
            double fx = fy + lab.A / 500;
            double fz = fy - lab.B / 200;
            // X and Z each pick the cube or the linear inverse of LabF, while Y tests L against 8
            // instead. For example, L 50 gives fy = 66/116 ≈ 0.569, which cubed is ≈ 0.184, so Y ≈
            // 18.4.
            double xr = fx * fx * fx > Epsilon ? fx * fx * fx : (116 * fx - 16) / Kappa;
            double yr = lab.L > Kappa * Epsilon ? fy * fy * fy : lab.L / Kappa;
            double zr = fz * fz * fz > Epsilon ? fz * fz * fz : (116 * fz - 16) / Kappa;
            return new BraraNexXYZ(xr * WhiteX, yr * WhiteY, zr * WhiteZ);
        }

        internal static BraraNexXYZ ConvertLuv2Xyz(BraraNexLuv luv)
        {
            // An L of 0 or below returns black, which also avoids dividing by 13 * L.
            if (luv.L <= 0)
            {
                return new BraraNexXYZ(0, 0, 0);
            }
            // The white's u' and v' are 4 * WhiteX and 9 * WhiteY over this denominator; they are
            // added back to the relative u and v.
            double denominator = WhiteX + 15 * WhiteY + 3 * WhiteZ;
            double uPrime = luv.U / (13 * luv.L) + 4 * WhiteX / denominator;
            double vPrime = luv.V / (13 * luv.L) + 9 * WhiteY / denominator;
            double fy = (luv.L + 16) / 116;
            double y = luv.L > Kappa * Epsilon ? WhiteY * fy * fy * fy : WhiteY * luv.L / Kappa;
            return new BraraNexXYZ(y * 9 * uPrime / (4 * vPrime), y, y * (12 - 3 * uPrime - 20 * vPrime) / (4 * vPrime));
        }

        /// <summary>
        /// Colours outside sRGB are clipped.
        /// </summary>
        internal static Color ConvertXyz2Rgb(BraraNexXYZ xyz)
        {
            // Scales XYZ down to the 0 to 1 range the matrix expects.
            double[] xyzValues = { xyz.X / 100, xyz.Y / 100, xyz.Z / 100 };
            int[] rgb = new int[3];
            for (int row = 0; row < 3; row++)
            {
                double linear = 0;
                for (int column = 0; column < 3; column++)
                {
                    linear += XyzToRgb[row, column] * xyzValues[column];
                }
                // Clipping each linear channel before gamma encoding pulls out-of-gamut colours to
                // the channel limits. It also keeps Math.Pow away from negative bases, which would
                // return NaN.
                linear = Clip(linear);
                // This is sRGB encoding: linear up to 0.0031308, a power of 1/2.4 above it.
                rgb[row] = ToByte(linear <= 0.0031308 ? 12.92 * linear : 1.055 * Math.Pow(linear, 1 / 2.4) - 0.055);
            }
            return Color.FromArgb(rgb[0], rgb[1], rgb[2]);
        }

        internal static BraraNexXYZ ConvertRgb2Xyz(Color color)
        {
            double[] linear = { ToLinear(color.R), ToLinear(color.G), ToLinear(color.B) };
            double[] xyz = new double[3];
            for (int row = 0; row < 3; row++)
            {
                for (int column = 0; column < 3; column++)
                {
                    xyz[row] += RgbToXyz[row, column] * linear[column];
                }
            }
            // Scales back to the Y = 100 range of the white constants.
            return new BraraNexXYZ(xyz[0] * 100, xyz[1] * 100, xyz[2] * 100);
        }

        private static double LabF(double t)
        {
            // Both branches meet at t = Epsilon, where f is 6/29 ≈ 0.207, so the curve has no
            // jump.
            return t > Epsilon ? Math.Pow(t, 1.0 / 3) : (Kappa * t + 16) / 116;
        }

        private static double ToLinear(byte value)
        {
            double encoded = value / 255.0;
            // This is sRGB decoding; the 0.04045 threshold equals the encoding threshold 0.0031308
            // times 12.92.
            return encoded <= 0.04045 ? encoded / 12.92 : Math.Pow((encoded + 0.055) / 1.055, 2.4);
        }

        private static double Interpolate(double[] table, double wavelength)
        {
            // This is a fractional row index: 385 nm gives 0.5, halfway between the first two
            // entries.
            double position = (wavelength - TableStart) / TableStep;
            // Wavelengths off the table count as 0; for example, 790 nm gives position 41 in a
            // 41-entry table.
            if (position < 0 || position > table.Length - 1)
            {
                return 0;
            }
            int index = (int)position;
            // 780 nm lands exactly on the last row, where reading index + 1 would run past the
            // end.
            if (index == table.Length - 1)
            {
                return table[index];
            }
            double fraction = position - index;
            return table[index] + (table[index + 1] - table[index]) * fraction;
        }

        private static double Clip(double value)
        {
            // Clamps to 0 to 1; it is used both on percent fractions and on linear channels.
            return Math.Max(0, Math.Min(1, value));
        }

        private static int ToByte(double value)
        {
            // Math.Round rounds halves to even by default, so 0.5 * 255 = 127.5 becomes 128.
            return (int)Math.Round(Clip(value) * 255);
        }
    }
}
