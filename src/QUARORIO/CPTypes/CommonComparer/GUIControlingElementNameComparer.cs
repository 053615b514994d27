/*
 * Orders GUI controlling elements by name alone, using the name's own CompareTo. Compare is
 * implemented explicitly, so callers reach it only through the IComparer interface.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CPTypes.CommonComparer
{
    [Guid("848ECF59-D413-4d70-AE66-47199E319BF9")]
    public class GUIControlingElementNameComparer : IComparer<GUIControlingElement>
    {

        #region IComparer<GUIControlingElement> Members

        int IComparer<GUIControlingElement>.Compare(GUIControlingElement x, GUIControlingElement y)
        {
            return x.name.CompareTo(y.name);
        }

        #endregion
    }
}
