/*
 * Selects which dimension or derived measure a frame comparison uses.
 */
namespace QUARORIO.CacheStructure.Packaging
{
    public enum CompareMode
    {
        OriginalHeight = 0,
        OriginalWidth = 1,
        Height = 2,
        Width = 3,
        Square = 4,
        AspectRatio = 5,
        LongEdge = 6,
        ShortEdge = 7,
    }
}
