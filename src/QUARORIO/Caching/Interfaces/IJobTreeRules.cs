/*
 * Rules deciding whether an element may be added under a parent given its siblings, and whether a
 * tree is consistent, collecting the IDs of offending elements.
 */
using System;
using System.Collections.Generic;

namespace QUARORIO.Caching.Interfaces
{
    public interface IJobTreeRules
    {
        bool IsAllowed2AddAsChild(IJobElement parentJobElement, IEnumerable<IJobElement> sisterJobElements, IJobElement jobElement2Add);

        bool IsJobTreeConsistent(IJobElement rootJobElement, ref IList<Guid> inconsistentElements);
    }
}
