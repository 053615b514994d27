/*
 * Orders ink items by Color first and, where two items share a Color, by DisplayName, using each
 * field's own CompareTo through an explicit IComparer implementation.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using QUARORIO.CP.Printer;

namespace QUARORIO.CPTypes.CommonComparer
{
    [Guid("4A6D1EFA-A450-4dd3-9D36-5397735BCDC5")]
    public class InkComparer : IComparer<InkBiDirItem>
    {
        #region IComparer<InkBiDirItem> Members

        int IComparer<InkBiDirItem>.Compare( InkBiDirItem x, InkBiDirItem y )
     {
        if(x.Color == y.Color)
         {
            return x.DisplayName.CompareTo(y.DisplayName);
        }
        else
        {
            return x.Color.CompareTo(y.Color);
        }
     }

        #endregion
    }
}
