/*
 * Rotation choice for a rectangle, with none kept distinct from rot0.
 */
namespace QUARORIO.CacheStructure.Packaging
{
    public enum RecRotation
    {
        none = 0,
        rot0 = 1,
        rot90 = 2,
    }
}
