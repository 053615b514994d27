using System;

namespace QUARORIO.CP.Amazon.Interfaces
{
    /// <summary>
    /// An object kept in step with the cloud (job, printer, workflow ...); the id identifies it
    /// on both sides.
    /// </summary>
    public interface IAmazonEntity
    {
        Guid Id { get; }
    }
}
