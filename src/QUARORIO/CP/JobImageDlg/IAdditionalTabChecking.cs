/*
 * Generic validity check over a list of elements, fed a root element and system constraints
 * through write-only properties.
 */
using System.Collections.Generic;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.JobImageDlg
{
    internal interface IAdditionalTabChecking<T>
    {
        bool IsValid(IList<T> checkElements);

        T RootElement
        {
            set;
        }

        ICPSystem SystemConstraints
        {
            set;
        }
    }
}
