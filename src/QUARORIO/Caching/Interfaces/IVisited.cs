namespace QUARORIO.Caching.Interfaces
{
    /// <summary>
    /// Marks the job elements a visitor can be dispatched to (see VisitChildPattern).
    /// </summary>
    public interface IVisited
    {
    }
}
