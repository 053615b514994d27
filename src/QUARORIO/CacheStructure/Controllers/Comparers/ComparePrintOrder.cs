/*
 * Sorts channels by their color definition's print order, from low to high, and puts null channels
 * before any channel. A print order of exactly -2048 counts as +2048, so such a channel sorts
 * after the others instead of first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CacheStructure.Controllers.Comparers
{
    /// <summary>
    /// Compare Channel print order
    /// </summary>
    public class ComparePrintOrder : IComparer<IChannel>
    {
        private const int MIN_PRINT_ORDER = -2048;

        /// <summary>
        /// Compare
        /// </summary>
        public int Compare(IChannel x, IChannel y)
        {
            if (x == null && y == null)
            {
                return 0;
            }
            if (x == null)
            {
                return -1;
            }
            if (y == null)
            {
                return 1;
            }

            int xO = x.ColorDefinition.PrintOrder;
            if (xO == MIN_PRINT_ORDER)
            {
                // Example: if x has -2048 and y has 5, xO becomes 2048, so x sorts after y and the
                // method returns 1.
                xO = Math.Abs(xO);
            }

            int yO = y.ColorDefinition.PrintOrder;
            if (yO == MIN_PRINT_ORDER)
            {
                yO = Math.Abs(yO);
            }

            if (xO < yO)
            {
                return -1;
            }

            if (xO > yO)
            {
                return 1;
            }
            return 0;
        }
    }
}
