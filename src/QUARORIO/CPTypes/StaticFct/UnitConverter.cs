/*
 * Converts values between pairs of units for resolution, length, area and screen ruling, and looks
 * up a LengthUnit by its Guid. Each Convert returns the input untouched when both units are equal.
 * It throws NotImplementedException when the source unit has no case, and leaves the value
 * unchanged when a known source has no rule for the target. Only the resolution conversion rounds,
 * to two decimals, through Rounder.
 */
using System;
using System.Collections.Generic;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.CPTypes.StaticFct
{
    public class UnitConverter
    {
        /// <summary>
        /// All members are static; an instance made with this constructor holds no state.
        /// </summary>
        public UnitConverter()
        {
        }

        public static double Convert(double d1, ResolutionUnit orgUnit, ResolutionUnit convertUnit)
        {
            if (orgUnit == convertUnit)
            {
                return d1;
            }

            double result = d1;

            switch(orgUnit)
            {
                case ResolutionUnit.DotPerCentimeter:
                    switch(convertUnit)
                    {
                        case ResolutionUnit.dpi:
                            // Dots per centimetre times 2.54 centimetres per inch: 118.11 gives
                            // 299.9994, which Rounder turns into 300.
                            result = result * 2.54d;
                            break;
                    }
                    break;

                case ResolutionUnit.dpi:
                    switch (convertUnit)
                    {
                        case ResolutionUnit.dpi:
                            break;

                        case ResolutionUnit.DotPerCentimeter:
                            result = result / 2.54d;
                            break;
                    }
                    break;

                default:
                throw new NotImplementedException();
            }

            // This rounding is skipped when the units are equal, so those values keep full
            // precision.
            result = Rounder.Round(result);

            return result;
        }


        public static double Convert(double d1, LengthUnit orgUnit, LengthUnit convertUnit)
        {
            if (orgUnit == convertUnit)
            {
                return d1;
            }

            double result = d1;

            switch(orgUnit)
            {
                case LengthUnit.mm:
                    switch (convertUnit)
                    {
                        case LengthUnit.mm:
                            break;

                        case LengthUnit.inch:
                            // There are 25.4 mm per inch, so 50.8 mm becomes 2 inches.
                            result = result / 25.4d;
                            break;
                    }
                    break;

                case LengthUnit.inch:
                    switch (convertUnit)
                    {
                        case LengthUnit.inch:
                            break;

                        case LengthUnit.mm:
                            result = result * 25.4d;
                            break;
                    }
                    break;

                default:
                    throw new NotImplementedException();
            }

            return result;
        }

        public static double Convert(double d1, AreaUnit orgUnit, AreaUnit convertUnit)
        {
            if (orgUnit == convertUnit)
            {
                return d1;
            }

            double result = d1;

            switch (orgUnit)
            {
                case AreaUnit.MeterSq:
                    switch (convertUnit)
                    {
                        case AreaUnit.MeterSq:
                            break;

                        case AreaUnit.FeetSq:
                            // One square foot is 0.09290304 square metres, so 1 square metre
                            // becomes about 10.764 square feet.
                            result /= 0.09290304d;
                            break;
                    }
                    break;

                case AreaUnit.FeetSq:
                    switch (convertUnit)
                    {
                        case AreaUnit.FeetSq:
                            break;

                        case AreaUnit.MeterSq:
                            result *= 0.09290304d;
                            break;
                    }
                    break;

                default:
                    throw new NotImplementedException();
            }

            return result;
        }

        /// <summary>
        /// Converts a screen size between inch and cm
        /// </summary>
        /// <param name="d1">The value to be converted</param>
        /// <param name="orgUnit">The value's unit,inch or cm</param>
        /// <param name="convertUnit">The converted unit</param>
        /// <returns></returns>
        public static double Convert(double d1, ScreenSizeUnit orgUnit, ScreenSizeUnit convertUnit)
        {
            if (orgUnit == convertUnit)
            {
                return d1;
            }

            double result = d1;

            switch (orgUnit)
            {
                // The target unit is not inspected here. Any target other than the source gets the
                // factor chosen by the source: times 2.54 from lpi, divided by 2.54 from lpcm.
                case ScreenSizeUnit.lpi:
                    result = d1 * 2.54d;
                    break;
                case ScreenSizeUnit.lpcm:
                    result = d1 / 2.54d;
                    break;

                default:
                    throw new NotImplementedException();
            }
            return result;
        }
        /// <summary>
        /// Reverse lookup by a linear scan over the dictionary's values. When several units share a
        /// Guid, the one enumerated first wins; no match throws ArgumentException.
        /// </summary>
        public static LengthUnit GetUnitFromID(Guid guid, global::System.Collections.Generic.Dictionary<LengthUnit, Guid> _unitList)
        {
            foreach (KeyValuePair<LengthUnit, Guid> item in _unitList)
            {
                if (item.Value == guid)
                {
                    return item.Key;
                }
            }
            throw new ArgumentException("No unit found");
        }
    }
}
