/*
 * Source of OpenColor connections: copy the service, simulate a connection, connect with or
 * without a connection string, or try to connect, getting back a result plus the connection.
 */
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CPTypes.Interfaces
{
    public interface IOpenColorService
    {
        IOpenColorService CreateFromThis();
        IOpenColorConnection SimulateConnect(out string errorMessage);

        IOpenColorConnection Connect(out string errorMessage);

        IOpenColorConnection Connect(string connection, out string errorMessage);
        IQuarorioResult TryConnect(string connectionStr, out IOpenColorConnection connection);
    }
}
