/*
 * Starts a visit with input parameters; the second form also hands back a typed result.
 */
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.Caching.Interfaces
{
    public interface IVisitorLauncher<T>
    {
        IQuarorioResult Start(T inParameters);
    }

    public interface IVisitorLauncher<T, U>
    {
        IQuarorioResult Start(T inParameters, out U result);
    }
}
