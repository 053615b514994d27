/*
 * Enumerator contract that also exposes the current position and whether enumeration has
 * terminated.
 */
using System.Collections.Generic;

namespace QUARORIO.PrnService.Driver.Api
{
    public interface ICountEnumerator<T> : System.Collections.Generic.IEnumerator<T>
    {
        int CurrentIndex { get; }
        bool Terminated { get; }
    }
}
