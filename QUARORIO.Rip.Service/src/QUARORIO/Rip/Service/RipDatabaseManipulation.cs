/*
 * Wraps a single DBRipAdapter created in the constructor and forwards each call to it. The wrapped
 * calls cover job state changes, picking the next image to rip, loading and finishing jobs, and
 * registering jobs for this RIP instance. The three settings getters add conversion on top of the
 * adapter: they pass a fallback value as a string and convert the stored string back to a
 * directory or a boolean.
 */
using System;
using System.IO;
using DBRip;
using QUARORIO.Caching.Interfaces;
using QUARORIO.SDK.RIP.RIPCore;
using QUARORIO.SDK.RIP.RIPTypes;
using QUARORIO.Tools;
using System.Xml;

namespace QUARORIO.Rip.Service
{
    public class RipDatabaseManipulation 
    {
        /// <summary>
        /// Created once per instance and shared by every method, so all calls on one
        /// RipDatabaseManipulation go through the same adapter.
        /// </summary>
        DBRipAdapter _dbRipAdapter;

        public RipDatabaseManipulation()
        {   
            _dbRipAdapter = new DBRipAdapter();
        }

        /// <summary>
        /// Sets error state for rip jobs.
        /// </summary>
        public void SetErrorStateToCrashedRipJobs()
        {
            _dbRipAdapter.SetErrorStateToCrashedRipJobs();
        }

        /// <summary>
        /// Set the folowing states: Preparing, Ripping 
        /// and Ripping subState DbFile - Deleted 
        /// and default state values of null.
        /// </summary>
        public bool SetJobState(IRipJob ripJob, FrameState frameState)
        {
            return _dbRipAdapter.SetJobState(ripJob, frameState);
        }

        /// <summary>
        /// Gets image id for the image next in line for rip service.
        /// </summary>
        public Guid? GetImageForRip(Guid? lastJobId)
        {
           // Passes the previous job id through unchanged, null included, and returns null when
           // the adapter returns no image id.
           return _dbRipAdapter.GetImagesForRip(lastJobId);
        }

        public IRipJob GetRipJob(Guid imageID)
        {
            return _dbRipAdapter.GetRipJob(imageID);
        }

        public bool StartedProcessingJob(IRipJob ripJob)
        {
            return _dbRipAdapter.StartedProcessingJob(ripJob);
        }

        public bool Finish(IRipJob ripJob, int state, string errorMessage, ISepFilesDescription rippedImageFilePathName)
        {
            return _dbRipAdapter.Finish(ripJob, state, errorMessage, rippedImageFilePathName);
        }

        public DirectoryInfo GetDefaultFontDirectory(DirectoryInfo defaultValue)
        {
            // The fallback is given as defaultValue.FullName, so a null defaultValue throws
            // NullReferenceException before the database is queried.
            return new DirectoryInfo(this._dbRipAdapter.GetRipSetting(@"DefaultFontDirectory", defaultValue.FullName));
        }

        public DirectoryInfo GetDefaultOutputDirectory(DirectoryInfo defaultValue)
        {
            return new DirectoryInfo(this._dbRipAdapter.GetRipSetting(@"RipOutputFolder", defaultValue.FullName));
        }

        public bool GetRunInFastMode(bool defaultValue)
        {
            // The boolean travels as an XML Schema string: true is written as "true".
            // XmlConvert.ToBoolean accepts "true", "false", "1" or "0" and throws FormatException
            // for any other stored text.
            return XmlConvert.ToBoolean(this._dbRipAdapter.GetRipSetting(@"RunInFastMode", XmlConvert.ToString(defaultValue)));
        }

        public bool CheckIfCpJobExists(IRipJob ribJob)
        {
            return _dbRipAdapter.CheckIfCPJobExistsInDb(ribJob);
        }

        public bool CheckIfJobCanceled(IRipJob ripJob)
        {
            return _dbRipAdapter.CheckIfJobCanceled(ripJob);            
        }

        public bool RegisterCPjobForRipInstance(Guid cpJobID)
        {
            return _dbRipAdapter.RegisterCPjobForRipInstance(cpJobID);
        }

        public bool UnregisterJobsFromRipService()
        {
            return _dbRipAdapter.UnregisterJobsFromRipService();
        }

        public bool IsJobRegisteredForRipInstance(Guid cpJobId)
        {
            return _dbRipAdapter.IsJobRegisteredForRipInstance(cpJobId);
        }

        public bool GetCPJobID(IRipJob ripJob, out Guid cpJobId)
        {
            // cpJobId is whatever the adapter assigns, so it should be read only when the return
            // value is true.
            return _dbRipAdapter.GetCPJobID(ripJob, out cpJobId);
        }
    }
}
