/*
 * Outcome of a file load service action, covering search, cancel and update results.
 */
namespace QUARORIO.CPTypes.FileLoadService
{
    public enum ActionResult
    { 
        SomethingFound,
        NothingFound,
        Cancel,
        Aborted,
        NoUpdate,
        Succeeded,
        UpdateAvailable,
    }
}
