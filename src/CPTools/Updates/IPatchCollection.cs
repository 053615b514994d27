/*
 * Declares a collection of patches that gives their count and sequence, the file requests each
 * patch affects, and merging in another collection.
 */
using QUARORIO.CPTypes.FileLoadService;
using System.Collections.Generic;

namespace CPTools.Updates
{
    public interface IPatchCollection
    {
        int PatchCount { get; }
        IEnumerable<IPatch> PatchSequence { get; }
        IEnumerable<FileRequest> GetAffectedRequests(IPatch patch);
        void Add(IPatchCollection otherCollection);
    }
}
