/*
 * Selection state with a write-only setter and a separate read-only query.
 */
using QUARORIO.BasicTypes.Definitions;

namespace QUARORIO.Colors
{
    public interface ISelectable
    {
        bool Select { set; }
        bool IsSelected { get; }
    }
}
