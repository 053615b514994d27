namespace QUARORIO.Caching.JobElements
{
    /// <summary>
    /// Marks a job element part that holds the layout of its element.
    /// </summary>
    public interface ILayoutParent
    {
    }
}
