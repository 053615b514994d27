/*
 * Sort direction, with None meaning no sorting is applied.
 */
namespace QUARORIO.CacheStructure.Packaging
{
    public enum SortOrder
    {
        None = 0,
        Ascending = 1,
        Descending = 2,
    }
}
