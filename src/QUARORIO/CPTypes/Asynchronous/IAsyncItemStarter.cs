/*
 * Contract for work that starts itself through an async manager and a database, returning a
 * result.
 */
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Db;

namespace QUARORIO.CPTypes.Asynchronous
{
    public interface IAsyncItemStarter
    {
        IQuarorioResult Run(ISyncAsyncManager asyncManager, IDbCommon db);
    }
}
