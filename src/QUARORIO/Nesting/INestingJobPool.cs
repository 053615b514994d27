/*
 * A pool of nesting job records of type T. It creates jobs for a frame, refreshes them, lists jobs
 * in and out of nesting, finds jobs for a frame, adds or removes add-ons and saves. Some members
 * use JobNestingInformation instead of T. Dirty jobs are marked by ID through AddJobToDirtyList
 * and saved by SaveDirtyJobsToDb. Removal is split into PrepareToRemoveJob and RemoveJobs.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Workflow;
using QUARORIO.CPTypes.ColorProcessing;
using System;

namespace QUARORIO.Nesting
{
    [ComVisible(false)]
    internal interface INestingJobPool<T>
    {
        List<T> JobInfos { get; set; }
        
        IQuarorioResult CreateJobForNesting(IFrame frame, out T t);
        IQuarorioResult CreateJobForNesting(IFrame frame, WorkflowNestingInformation workflowNesting, bool overrideNesting, out T t);
        IQuarorioResult RefreshNestingJobInfos();
        List<JobNestingInformation> GetJobsNotInNesting();
        List<JobNestingInformation> GetJobsInNesting();
        IQuarorioResult JobsNotInNestingExists(out bool jobNotInNestinExists);
        IQuarorioResult FindJobsForFrame(IFrame frame, WorkflowNestingInformation workflowNesting, out List<Guid> jobNestingInfo, out bool newJobAdded);
        IQuarorioResult AddJobAddons(T t, IColorProcessStandard std);
        IQuarorioResult RemoveJobAddons(T t);
        void AddJobToDirtyList(Guid jobID);
        IQuarorioResult SaveDirtyJobsToDb();
        IQuarorioResult SaveBackToDB(T t);
        void PrepareToRemoveJob(T jobInfo);
        void RemoveJobs();
        T GetJobNestingInformation(System.Guid id);
    }
}
