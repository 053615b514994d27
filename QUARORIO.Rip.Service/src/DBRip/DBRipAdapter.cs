using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Xml;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.Managers;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.DB;
using QUARORIO.Db;
using QUARORIO.Db.JobTree;
using QUARORIO.Rip.Service;
using QUARORIO.SDK.RIP.RIPTypes;
using QUARORIO.Tools;

namespace DBRip
{
    /// <summary>
    /// The rip service's view of the database: frames waiting for the rip become rip jobs (JobId is
    /// the frame id in XmlConvert form, ConnectedJobId the CP job), and the rip's progress is
    /// written back to frame and job. Jobs are registered for this process id, so several rip
    /// service instances share the work.
    /// </summary>
    public class DBRipAdapter : DbLocalProcessingForRipService
    {
        private readonly int _processId;

        public DBRipAdapter()
            : base(new QUARORIOConnectString())
        {
            using (Process process = Process.GetCurrentProcess())
            {
                _processId = process.Id;
            }
        }

        /// <summary>
        /// Jobs registered for rip service processes that no longer run are set to Error and
        /// unregistered. Entries of this process id are left over from an earlier process.
        /// </summary>
        public void SetErrorStateToCrashedRipJobs()
        {
            Dictionary<int, List<Guid>> processesWithJobs;
            if (!GetPIDsOfRipProcessesWithIdsOfCurrentlyProcessingJobs(out processesWithJobs) || processesWithJobs == null)
            {
                return;
            }

            foreach (KeyValuePair<int, List<Guid>> entry in processesWithJobs)
            {
                if (entry.Key != _processId && IsProcessRunning(entry.Key))
                {
                    continue;
                }

                foreach (Guid jobId in entry.Value)
                {
                    SetJobState(jobId, (int)PrintStatus.Error, QuarorioRipServiceResource.RipService_ErrorMessage_GeneralUnknownError);
                }

                UnregisterJobsFromRipService(entry.Key);
            }
        }

        /// <summary>
        /// Sets the state of the job's frame.
        /// </summary>
        public bool SetJobState(IRipJob ripJob, FrameState frameState)
        {
            Guid frameId = XmlConvert.ToGuid(ripJob.JobId);
            return TransactionRepeater.Run(false, delegate ()
            {
                using (var transaction = _factory.BeginTransaction())
                {
                    if (!FrameDbUtil.SetFrameState(transaction, frameState, frameId).Succeeded)
                    {
                        return false;
                    }

                    transaction.Commit();
                    return true;
                }
            });
        }

        /// <summary>
        /// The next frame waiting for the rip: of the given job if one is given, else of any job.
        /// Null when there is none.
        /// </summary>
        public Guid? GetImagesForRip(Guid? lastJobId)
        {
            Guid frameId;
            bool found = lastJobId.HasValue
                ? ((IDbCommonForRipService)this).GetJobFrameForRip(lastJobId.Value, out frameId)
                : ((IDbCommonForRipService)this).GetFrameForRip(out frameId);

            if (!found || frameId == Guid.Empty)
            {
                return null;
            }

            return frameId;
        }

        /// <summary>
        /// Builds the rip job of a frame from its image: input file, pages and resolution. Null
        /// when the frame cannot be read or holds no image.
        /// </summary>
        public IRipJob GetRipJob(Guid imageID)
        {
            Guid cpJobId;
            string frameXml;
            if (!GetJobIdFromFrame(imageID, out cpJobId) || !ReadFrame(imageID, out frameXml))
            {
                return null;
            }

            IFrame frame;
            if (!JobTreeAccessorFactory.CreateJobTreeAccessor().CreateFrame(frameXml, out frame).Succeeded)
            {
                return null;
            }

            IImage image = FrameTool.GetImageFromFrame(frame);
            if (image == null || image.SourceImageDescription == null || string.IsNullOrEmpty(image.SourceImageDescription.FileName))
            {
                return null;
            }

            RipDescription description = new RipDescription
            {
                Resolution = image.RipProperties != null && image.RipProperties.Resolution > 0
                    ? image.RipProperties.Resolution
                    : QuarorioServiceConstants.DefaultResolution,
                ScaleFactor = 1.0
            };

            if (!string.IsNullOrEmpty(image.PageNumber))
            {
                description.PagesToPrintOption = RIPTypesConstants.PagesToPrintOption.Custom;
                description.PagesToPrint = image.PageNumber;
            }
            else
            {
                int pages = Math.Max(1, image.SourceImageDescription.NumberOfPages);
                int[] sequence = new int[pages];
                for (int i = 0; i < pages; i++)
                {
                    sequence[i] = i;
                }

                description.PagesToPrintOption = RIPTypesConstants.PagesToPrintOption.All;
                description.PagesToPrintSequence = sequence;
            }

            FileInfo inputFile = new FileInfo(image.SourceImageDescription.FileName);
            bool isPdf = string.Equals(inputFile.Extension, ".pdf", StringComparison.OrdinalIgnoreCase);
            string jobId = XmlConvert.ToString(imageID);
            string outputFolder = GetRipSetting(@"RipOutputFolder", Path.GetTempPath());

            return new RipJob
            {
                JobId = jobId,
                ConnectedJobId = cpJobId,
                JobMainState = RIPTypesConstants.JobMainState.Waiting,
                JobSubState = RIPTypesConstants.JobSubState.Waiting,
                InputPdfFileLocation = isPdf ? inputFile : null,
                InputPSFileLocation = isPdf ? null : inputFile,
                TemporaryDirectory = new DirectoryInfo(Path.Combine(outputFolder.TrimEnd('\\', '/') + QuarorioServiceConstants.DefaultTemporaryFolder, jobId)),
                RipDescription = description,
                Hash = HashTool.GetHashFromString_SHA1(string.Format(CultureInfo.InvariantCulture, "{0}|{1}|{2}",
                    description.Resolution, description.PagesToPrintOption, description.PagesToPrint))
            };
        }

        /// <summary>
        /// The frame goes into the rip, and the job shows which pages of which file are ripped.
        /// </summary>
        public bool StartedProcessingJob(IRipJob ripJob)
        {
            if (!SetJobState(ripJob, FrameState.InRip))
            {
                return false;
            }

            FileInfo input = ripJob.InputPSFileLocation ?? ripJob.InputPdfFileLocation;
            return SetJobStateForRipMultiPage(ripJob.ConnectedJobId, (int)PrintStatus.InRip,
                ripJob.RipDescription.PagesToPrint, input != null ? input.Name : string.Empty);
        }

        /// <summary>
        /// Ends the rip of a frame: the frame becomes ready for print, or Error when the job state
        /// is Error, and the job gets state and message.
        /// </summary>
        public bool Finish(IRipJob ripJob, int state, string errorMessage, ISepFilesDescription rippedImageFilePathName)
        {
            FrameState frameState = state == (int)PrintStatus.Error ? FrameState.Error : FrameState.ReadyForPrint;
            if (!SetJobState(ripJob, frameState))
            {
                return false;
            }

            return SetJobState(ripJob.ConnectedJobId, state, errorMessage);
        }

        /// <summary>
        /// A value of the RipSettings group; defaultValue when it is not set.
        /// </summary>
        public string GetRipSetting(string settingName, string defaultValue)
        {
            string value;
            if (((IDbInfo)this).ReadDbInfo("RipSettings", settingName, out value) && !string.IsNullOrEmpty(value))
            {
                return value;
            }

            return defaultValue;
        }

        public bool CheckIfCPJobExistsInDb(IRipJob ripJob)
        {
            string jobXml;
            return ReadJob(ripJob.ConnectedJobId, out jobXml) && !string.IsNullOrEmpty(jobXml);
        }

        public bool CheckIfJobCanceled(IRipJob ripJob)
        {
            PrintStatus state = PrintStatus.Waiting;
            string stateMessage = null;
            GetJobState(ripJob.ConnectedJobId, ref state, ref stateMessage);
            return state == PrintStatus.Canceled;
        }

        public bool RegisterCPjobForRipInstance(Guid cpJobID)
        {
            return RegisterJobForRipServiceInstance(_processId, cpJobID);
        }

        public bool UnregisterJobsFromRipService()
        {
            return UnregisterJobsFromRipService(_processId);
        }

        public bool IsJobRegisteredForRipInstance(Guid cpJobId)
        {
            return IsJobRegisteredForRipInstance(_processId, cpJobId);
        }

        public bool GetCPJobID(IRipJob ripJob, out Guid cpJobId)
        {
            return GetJobIdFromFrame(XmlConvert.ToGuid(ripJob.JobId), out cpJobId);
        }

        private static bool IsProcessRunning(int processId)
        {
            try
            {
                using (Process.GetProcessById(processId))
                {
                    return true;
                }
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }
}
