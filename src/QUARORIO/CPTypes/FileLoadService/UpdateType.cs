/*
 * Update priority from critical to optional, Critical being zero.
 */
namespace QUARORIO.CPTypes.FileLoadService
{
    public enum UpdateType
    {
        Critical,
        Recommended,
        Optional
    }
}
