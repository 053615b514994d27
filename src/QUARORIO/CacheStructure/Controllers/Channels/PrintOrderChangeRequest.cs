/*
 * Requested moves of a channel within the print order, with None meaning no change.
 */
namespace QUARORIO.CacheStructure.Controllers.Channels
{
    internal enum PrintOrderChangeRequest
    {
        None = 0,
        Top = 1,
        Up = 2,
        Down = 3,
        Bottom = 4,
        Consolidate = 5,
        UpdateForProcesssColor = 6,
    }
}
