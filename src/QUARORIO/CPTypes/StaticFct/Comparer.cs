/*
 * Compares doubles and floats after rounding each to two, or a given number of, decimal places.
 * Each value is scaled, 0.5 is added, the result is truncated to int, and the two integers are
 * compared. Example: 1.004 and 0.996 both become 100 and count as equal, while 1.004 and 1.006
 * become 100 and 101 and do not.
 */
using System;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.StaticFct
{
    public class Comparer
    {
        public static bool IsEqual(double d1, double d2)
        {
            // The cast truncates toward zero, so negative values round differently: -1.234 becomes
            // -122.9 and then -122.
            int i1 = (int)(d1 * 100 + 0.5);
            int i2 = (int)(d2 * 100 + 0.5);

            return i1 == i2;
        }
        public static bool IsNotEqual(double d1, double d2)
        {
            int i1 = (int)(d1 * 100 + 0.5);
            int i2 = (int)(d2 * 100 + 0.5);
            return  (i1 != i2);
        }

        public static bool IsEqual(double d1, double d2, int decimalPlaces)
        {
            // A negative count is treated as 0, which compares at whole-number precision.
            if (0 > decimalPlaces)
                decimalPlaces = 0;

            d1 = d1 * Math.Pow(10, decimalPlaces) + 0.5;
            d2 = d2 * Math.Pow(10, decimalPlaces) + 0.5;

            int i1 = (int)d1;
            int i2 = (int)d2;

            return i1 == i2;
        }

        public static bool IsNotEqual(double d1, double d2, int decimalPlaces)
        {
            if (0 > decimalPlaces)
                decimalPlaces = 0;

            d1 = d1 * Math.Pow(10, decimalPlaces) + 0.5;
            d2 = d2 * Math.Pow(10, decimalPlaces) + 0.5;

            int i1 = (int)d1;
            int i2 = (int)d2;

            return (i1 != i2);
        }


        public static bool IsEqual(float f1, float f2)
        {
            // Multiplying by the double 100d carries the float values into double arithmetic
            // before truncation.
            int i1 = (int)(f1 * 100d + 0.5);
            int i2 = (int)(f2 * 100d + 0.5);

            return i1 == i2;
        }

        public static bool IsNotEqual(float f1, float f2)
        {
            return !IsEqual(f1, f2);
        }

        public static bool IsEqual(float f1, float f2, int decimalPlaces)
        {
            if (0 > decimalPlaces)
                decimalPlaces = 0;

            double d1 = f1 * Math.Pow(10, decimalPlaces) + 0.5;
            double d2 = f2 * Math.Pow(10, decimalPlaces) + 0.5;

            int i1 = (int)d1;
            int i2 = (int)d2;

            return i1 == i2;
        }

        public static bool IsNotEqual(float f1, float f2, int decimalPlaces)
        {
            return !IsEqual(f1, f2, decimalPlaces);
        }

    }
}
