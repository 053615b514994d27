/*
 * Entity logging an OperationResult for the Job Guid, with the StateBeforeResult, Time and a long
 * Order.
 */
using System;

namespace DbSetup.EFModel;

public class JobProtocol
{
    public Guid ID { get; set; }

    public Guid Job { get; set; }

    public string OperationResult { get; set; }

    public string StateBeforeResult { get; set; }

    public DateTime Time { get; set; }

    public long Order { get; set; }
}
