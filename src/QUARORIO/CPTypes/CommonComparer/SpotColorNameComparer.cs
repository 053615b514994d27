/*
 * Orders SpotColor objects by Name with the culture-sensitive string.CompareTo; the explicit
 * interface implementation makes Compare callable only through IComparer<SpotColor>.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using QUARORIO.CP.SpotColors;

namespace QUARORIO.CPTypes.CommonComparer
{
    [GuidAttribute("6871771B-8AB3-4b93-B2E6-E0E35009CF46")]
    public class SpotColorNameComparer : IComparer<SpotColor>
    {             
        int IComparer<SpotColor>.Compare(SpotColor x, SpotColor y)
        {
            return x.Name.CompareTo(y.Name);
        }        
    }   
   
}
