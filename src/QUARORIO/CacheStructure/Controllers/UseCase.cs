using System.Runtime.InteropServices;

namespace QUARORIO.CacheStructure.Controllers
{
    /// <summary>
    /// Values are stored explicitly; renumbering them changes the meaning of values already stored.
    /// </summary>
    [ComVisible(false)]
    public enum UseCase
    {
        Unique = 0,
        AddFile = 1,
        ChangeStandard = 2,
        /// <summary>
        /// A stored job is loaded: its channels are read, the print orders stay as stored.
        /// </summary>
        LoadJob = 3,
    }
}
