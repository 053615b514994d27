namespace QUARORIO.BasicTypes.States
{
    /// <summary>
    /// State of an image of a job.
    /// </summary>
    public enum ImageStatus
    {
        Ready,
        Waiting,
        HasProblems,
        Warning,
        Queued
    }
}
