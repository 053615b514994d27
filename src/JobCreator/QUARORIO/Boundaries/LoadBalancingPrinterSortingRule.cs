/*
 * Three printer orderings: none, by name, or random.
 */
namespace JobCreator.QUARORIO.Boundaries
{
    public enum LoadBalancingPrinterSortingRule
    {
        None,
        ByName,
        Random
    }
}
