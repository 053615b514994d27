/*
 * Orders paper type classes by Priority in ascending order, so a lower Priority value comes first.
 * When two Priority values are equal, it orders them by Name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using QUARORIO.CPTypes.PaperSettings;

namespace QUARORIO.CPTypes.CommonComparer
{
    [Guid("E968DE0C-1BA6-4392-940A-8E652FB9F2C1")]
    public class PaperTypeClassComparer : IComparer<PaperTypeClass>
    {
        #region IComparer<PaperTypeClass> Members

        public int Compare(PaperTypeClass x, PaperTypeClass y)
        {
            if (x.Priority != y.Priority)
                return x.Priority.CompareTo(y.Priority);
            else
                return x.Name.CompareTo(y.Name);
        }

        #endregion
    }
}
