/*
 * Rounds to two, or a given number of, decimal places by scaling, adding 0.5, truncating to int
 * and scaling back; a negative count means 0. Example: 1.236 gives 123.6 + 0.5 = 124.1, which is
 * truncated to 124 and returned as 1.24.
 */
using System;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.CPTypes.StaticFct
{
    public class Rounder
    {
        public static double Round(double d1)
        {
            return Round(d1, 2);
        }

        public static double Round(double d1, int decimalPlaces)
        {
            if (0 > decimalPlaces)
                decimalPlaces = 0;

            double tens = Math.Pow(10, decimalPlaces);
            return ((int)((d1 * tens) + 0.5)) / tens;
        }


        public static float Round(float value)
        {
            return Round(value, 2);
        }

        public static float Round(float value, int decimalPlaces)
        {
            if (0 > decimalPlaces)
                decimalPlaces = 0;

            double tens = Math.Pow(10, decimalPlaces);
            return (float)(((int)((value * tens) + 0.5)) / tens);
        }
    }
}
