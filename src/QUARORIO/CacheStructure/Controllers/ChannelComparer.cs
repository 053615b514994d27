/*
 * Orders channels by the PrintOrder of their color definitions. Non-negative orders sort
 * ascending, every negative order counts as equal to every other negative order, and negatives
 * sort after all non-negative ones. For example, orders 3, -1, 0, -5 sort as 0, 3, then -1 and -5
 * in no fixed order.
 */
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CacheStructure.Controllers
{
    class ChannelComparer : IComparer<IChannel>
    {
        public int Compare( IChannel a, IChannel b )
        {
            int result = 1;

            // Equal orders, or two negative orders, give 0. The later branches then split the
            // remaining cases by sign.
            if ( a.ColorDefinition.PrintOrder == b.ColorDefinition.PrintOrder ||
                 ( a.ColorDefinition.PrintOrder < 0 && b.ColorDefinition.PrintOrder < 0 ) )
            {
                result = 0;
            }
            else if ( a.ColorDefinition.PrintOrder >= 0 && b.ColorDefinition.PrintOrder >= 0 )
            {
                if ( a.ColorDefinition.PrintOrder > b.ColorDefinition.PrintOrder )
                {
                    result = 1;
                }
                else
                {
                    result = -1;
                }
            }
            else if ( a.ColorDefinition.PrintOrder < 0 && b.ColorDefinition.PrintOrder >= 0 )
            {
                result = 1;
            }
            else if ( a.ColorDefinition.PrintOrder >= 0 && b.ColorDefinition.PrintOrder < 0 )
            {
                result = -1;
            }

            return result;
        }
    }
}
