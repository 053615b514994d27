/*
 * Declares CanonCpcaPrintChartJobManaged, which adds no members to CanonCpcaManaged and so only
 * inherits its behaviour.
 */
namespace QUARORIO.PrnService.Driver.CanoniPF
{
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices.ComTypes;
    using QUARORIO.PrnService.Driver.Common;
    
    public class CanonCpcaPrintChartJobManaged : CanonCpcaManaged
    {
    }
}
