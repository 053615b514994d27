using System.Drawing;

namespace BasicTools
{
    /// <summary>
    /// Tool for color related stuff.
    /// </summary>
    public static class ColorTool
    {
        /// <summary>
        /// Converts Lab values to a color.
        /// </summary>
        /// <param name="L">L from 0 to 100</param>
        /// <param name="a">a from -128 to 128 - set to NaN if not set (will assume 0 in calculating the Color)</param>
        /// <param name="b">b from -128 to 128 - set to NaN if not set (will assume 0 in calculating the Color)</param>
        /// <returns></returns>
        public static Color Lab2Color(double L, double a, double b)
        {
            byte red = 0;
            byte green = 0;
            byte blue = 0;

            // On conversion failure Color.Empty is returned, which callers can tell apart from
            // black.
            if (!NativeOSCalls.Lab2RGB(L, a, b, out red, out green, out blue))
            {
                return Color.Empty;
            }

            // Alpha is always 255.
            return Color.FromArgb(red, green, blue);
        }
        /// <summary>
        /// Converts CMYK values to a color.
        /// </summary>
        /// <param name="c">Cyan value.</param>
        /// <param name="m">Magenta value.</param>
        /// <param name="y">Yellow value.</param>
        /// <param name="k">Black value.</param>
        /// <returns>The color</returns>
        public static Color CMYK2Color(double c, double m, double y, double k)
        {
            byte red;
            byte green;
            byte blue;
            // Fails with Color.Empty if either conversion step fails.
            if (!CMYK2Rgb(c, m, y, k, out red, out green, out blue))
            {
                return Color.Empty;
            }
            return Color.FromArgb(red, green, blue);
        }
        /// <summary>
        /// Calculates a RGB value based on CMYK values.
        /// </summary>
        /// <param name="c">Cyan in nuance values from 0.0f to 1.0f</param>
        /// <param name="m">Magenta in nuance values from 0.0f to 1.0f</param>
        /// <param name="y">Yellow in nuance values from 0.0f to 1.0f</param>
        /// <param name="k">Black in nuance values from 0.0f to 1.0f</param>
        /// <param name="red">Red of the RGB value</param>
        /// <param name="green">Green of the RGB value</param>
        /// <param name="blue">Blue of the RGB value</param>
        /// <returns>true for success, false otherwise</returns>
        public static bool CMYK2Rgb(double c, double m, double y, double k, out byte red, out byte green, out byte blue)
        {
            red = 0;
            green = 0;
            blue = 0;

            double L = double.NaN;
            double a = double.NaN;
            double b = double.NaN;

            // CMYK goes to RGB through Lab, so both native conversions must succeed.
            if (!NativeOSCalls.CMYK2Lab(c, m, y, k, out L, out a, out b))
            {
                return false;
            }

            // On failure after the first step the outputs may hold values written by Lab2RGB.
            if (!NativeOSCalls.Lab2RGB(L, a, b, out red, out green, out blue))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Calculates Lab values from CMYK.
        /// </summary>
        /// <param name="c">Cyan in nuance values from 0.0f to 1.0f</param>
        /// <param name="m">Magenta in nuance values from 0.0f to 1.0f</param>
        /// <param name="y">Yellow in nuance values from 0.0f to 1.0f</param>
        /// <param name="k">Black in nuance values from 0.0f to 1.0f</param>
        /// <param name="L">Luminance</param>
        /// <param name="a">a</param>
        /// <param name="b">b</param>
        /// <returns>true for success, false otherwise</returns>
        public static bool CMYK2Lab(double c, double m, double y, double k, out double L, out double a, out double b)
        {
            // NaN is the value the outputs carry when the native call does not set them.
            L = double.NaN;
            a = double.NaN;
            b = double.NaN;

            if(!NativeOSCalls.CMYK2Lab(c, m, y, k, out L, out a, out b))
            {
                return false;
            }

            return true;
        }
    }
}
