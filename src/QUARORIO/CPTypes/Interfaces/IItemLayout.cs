/*
 * Read-only layout sizes: the first column width and the first, normal, header and footer row
 * heights.
 */
namespace QUARORIO.CPTypes.Interfaces
{
    public interface IItemLayout
    {
        int FirstColumnWidth { get;}
        int FirstRowHeight { get; }
        int RowHeight { get; }
        int HeaderHeight { get; }
        int FooterHeight { get; }
    }
}
