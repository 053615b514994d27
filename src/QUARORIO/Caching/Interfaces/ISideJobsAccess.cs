/*
 * Access to a side job collection, with add and remove returning booleans.
 */
using System.Collections.Generic;

namespace QUARORIO.Caching.Interfaces
{
    internal interface ISideJobsAccess
    {
        IList<ISideJob> SideJobCollection { get; set; }

        bool Add(ISideJob child);

        bool Remove(ISideJob child);
    }
}
