namespace QUARORIO.Cloud.Publisher.Dispatcher
{
    /// <summary>
    /// State of a task after its last pass through the dispatcher.
    /// </summary>
    public enum TaskResult
    {
        /// <summary>Registered, not processed yet.</summary>
        Init,
        /// <summary>Processing started but gave no result.</summary>
        NotRun,
        /// <summary>Waiting for a later pass.</summary>
        Pending,
        /// <summary>Failed this time; the dispatcher runs it again on its next pass.</summary>
        Retry,
        /// <summary>Done.</summary>
        OK,
        /// <summary>Given up after failing; the dispatcher drops it.</summary>
        ProcessingError,
        /// <summary>The task itself failed (exception or missing precondition); the dispatcher drops it.</summary>
        TaskError
    }
}
