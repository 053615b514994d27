/*
 * Deletes the jobs whose Guids are given, optionally with their files, and reports progress as a
 * value and name through a callback.
 */
using System;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.Interfaces.Controller.Job
{
    public delegate void ProgressCallbackDelegate(double progress, string name);

    public interface IJobRemoveController
    {
        /// <summary>
        /// The three out lists return the job names, file names and rip temp folders that were not
        /// deleted.
        /// </summary>
        void DoJobsDelete(List<Guid> selJobGuids, bool deleteJobFilesFromFileSystem, out List<String> notDeletedJobNames, out List<String> notDeletedFileNames, out List<String> notDeletedRipTempFolders, ProgressCallbackDelegate progressCallback);                
    }
}
