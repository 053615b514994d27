/*
 * Names the four rectangle edges, clockwise from Top.
 */
namespace QUARORIO.CacheStructure.Packaging
{
    public enum CompareEdge
    {
        Top = 0,
        Right = 1,
        Bottom = 2,
        Left = 3,
    }
}
