/*
 * Pairs a list of known entities with a nextToken string returned with them.
 */
using System.Collections.Generic;

namespace QUARORIO.CP.Amazon.Interfaces
{
    public interface IAmazonEntityList
    {
        List<IAmazonEntity> KnownItems { get; }
        string nextToken { get; }
    }
}
