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
    }
}
