using BasicTools;
using BasicTools.Logging;
using QUARORIO.CPTypes.Interfaces.FileLoadService;

namespace CPTools.Pools.Updates
{
    /// <summary>
    /// Base of the update services: holds the environment (pools, database, defaults) they work on.
    /// </summary>
    [Log("Update")]
    public abstract class FileLoadServiceBase<T> : TraceBase<T> where T : FileLoadServiceBase<T>
    {
        protected readonly IFileLoadServiceEnv _env;

        protected FileLoadServiceBase(IFileLoadServiceEnv env)
        {
            _env = env;
        }
    }
}
