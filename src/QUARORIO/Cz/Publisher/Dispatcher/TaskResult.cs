namespace QUARORIO.Cz.Publisher.Dispatcher
{
    /// <summary>
    /// Result of one run of a task: Succedeed removes it from the dispatcher, Failed keeps it
    /// queued and runs it again once its ErrorWaitingTime has passed.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum TaskResult
    {
        Succedeed,
        Failed
    }
}
