/*
 * Comparer whose overload also outputs the differences as string key/value pairs.
 */
using System.Collections.Generic;
namespace QUARORIO.ExportImport.Interfaces
{
    public interface IQuarorioTypeComparer<T>
    {
        int CompareTo(T a, T b);
        int CompareTo(T a, T b, out List<KeyValuePair<string, string>> differences);
    }
}
