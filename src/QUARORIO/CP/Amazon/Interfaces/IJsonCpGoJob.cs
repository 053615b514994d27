/*
 * A job identified by a Guid that can serialize itself to a JSON string.
 */
using System;

namespace QUARORIO.CP.Amazon.Interfaces
{
    public interface IJsonCpGoJob
    {
        Guid JobID { get; }

        string ToJson();
    }
}
