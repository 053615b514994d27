/*
 * Builds the jobs for a spot color iteration from a parameter object and returns a result, with
 * the created jobs passed out through a list.
 */
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CPTypes.SpotColorIteration
{
    public interface ISpotColorIterationJobCreator
    {
        IQuarorioResult CreateJobs(ISpotColorIterationJobCreatorParams param, out List<IJob> jobs);
    }
}
