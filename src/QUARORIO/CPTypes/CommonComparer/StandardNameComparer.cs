/*
 * Orders standards by Name through the name's CompareTo. The implementation is explicit, so
 * callers reach it through the IComparer interface.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using QUARORIO.CP.Standard;

namespace QUARORIO.CPTypes.CommonComparer
{
    [Guid("9833B434-4A7E-4fe6-A7FA-57116F58FEA9")]
    public class StandardNameComparer : IComparer<Standard>
    {

        #region IComparer<Standard> Members

        int IComparer<Standard>.Compare(Standard x, Standard y)
        {
            return x.Name.CompareTo(y.Name);
        }

        #endregion
    }
}
