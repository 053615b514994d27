/*
 * Entity holding a job's State, Message and Progress, hold and user-action values as strings, and
 * a long LastUpdate.
 */
using System;

namespace DbSetup.EFModel;

public class JobState
{
    public Guid ID { get; set; }

    public Guid Job { get; set; }

    public string State { get; set; }

    public string Message { get; set; }

    public int Progress { get; set; }

    public string WaitForUserActionState { get; set; }

    public string PutJobOnHold { get; set; }

    public long LastUpdate { get; set; }

    /// <summary>
    /// Suffixed with 1 because the class already has a member named Job; that Job holds a Guid.
    /// </summary>
    public virtual Job Job1 { get; set; }
}
