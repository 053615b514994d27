/*
 * Exposes an installation path string and an IDbCommon2 database handle.
 */
using QUARORIO.Db;

namespace QUARORIO.CPTypes.System
{
    public interface IHfServiceDatabase
    {
        string GetInstalationPath();

        IDbCommon2 DBCommon { get; }
    }
}
