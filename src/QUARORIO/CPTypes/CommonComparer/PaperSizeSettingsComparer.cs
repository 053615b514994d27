/*
 * Orders paper size settings by Name in ascending order, except that the order is reversed when
 * both names start with "a" or "A".
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using QUARORIO.CPTypes.PaperSettings;

namespace QUARORIO.CPTypes.CommonComparer
{
    [Guid("CE0EEEF0-BA57-471e-BD8B-5FDAD7F763D9")]
    public class PaperSizeSettingsComparer : IComparer<PaperSizeSettings>
    {
        #region IComparer<PaperSizeSettings> Members

        public int Compare(PaperSizeSettings x, PaperSizeSettings y)
        {
            // Example: x = "A4" and y = "A3" both start with "a", so this returns
            // "A3".CompareTo("A4"), which is negative and puts A4 before A3. For "A4" and
            // "Letter", only one name starts with "a", so the order stays ascending.
            if ( 
                ( x.Name.ToLower().StartsWith( "a" ) )
                && ( y.Name.ToLower().StartsWith( "a" ) )
               ) return y.Name.CompareTo(x.Name);
            else return x.Name.CompareTo(y.Name);
        }

        #endregion
    }
}
