/*
 * The sort order choices for a query: none, ascending or descending.
 */
namespace QUARORIO.Db
{
    public enum Sorting
    {
        none,
        ascending,
        descending
    }
}
