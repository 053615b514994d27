/*
 * Declares CanonCpcaMeasureJobManaged, another memberless subclass of
 * CanonCpcaPrintChartJobManaged, so its behaviour is entirely inherited.
 */
namespace QUARORIO.PrnService.Driver.CanoniPF
{
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices.ComTypes;
    using QUARORIO.PrnService.Driver.Common;
    
    public class CanonCpcaMeasureJobManaged : CanonCpcaPrintChartJobManaged
    {
    }
}
