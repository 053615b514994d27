/*
 * Interface for grid data items that expose a settable ReadOnly flag.
 */
namespace QUARORIO.CPTypes.Grid
{
    public interface IGridDataItem
    {
        bool ReadOnly { get; set; }
    }
}
