/*
 * Orders ColorItem objects by their ColorName, handing each comparison to one
 * StringWithNumbersComparer instance kept for the life of this comparer.
 */
using System.Runtime.InteropServices;
using System.Collections.Generic;
using QUARORIO.Colors;

namespace QUARORIO.CPTypes.CommonComparer
{
    [GuidAttribute("23ADD260-1FBA-4c91-A512-B6AD293780C4")]
    public class ColorItemNameComparer : IComparer<ColorItem>
    {       

        private StringWithNumbersComparer swnc = new StringWithNumbersComparer();

        public int Compare(ColorItem x, ColorItem y)
        {
            return swnc.Compare(x.ColorName, y.ColorName); 
        }
    }
}
