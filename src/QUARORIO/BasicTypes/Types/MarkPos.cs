namespace QUARORIO.BasicTypes.Types
{
    /// <summary>
    /// Where a middle marker is placed: in the centre, on the long edge (Left), on the short edge
    /// (Top), or on both edges (TopNBottom).
    /// </summary>
    public enum MarkPos
    {
        Center,
        Left,
        Top,
        TopNBottom
    }
}
