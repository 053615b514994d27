/*
 * Sorts GUI controlling elements by extraParams, highest first, and by name in ascending order
 * when their extraParams are equal.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CPTypes.CommonComparer
{
    [Guid("74C7560B-3474-48e0-B974-495D5B66FDC7")]
    public class GUIControlingElementExtraParamNameComparer : IComparer<GUIControlingElement>
    {

        #region IComparer<GUIControlingElement> Members

        int IComparer<GUIControlingElement>.Compare(GUIControlingElement x, GUIControlingElement y)
        {
            if (x.extraParams == y.extraParams)
            {
                return x.name.CompareTo(y.name);
            }
            // The arguments are swapped so that a larger extraParams sorts earlier: with 5 and 2,
            // the element with 5 comes first.
            return y.extraParams.CompareTo(x.extraParams);
        }

        #endregion
    }
}
