namespace QUARORIO.Caching.Managers
{
    using System;

    using QUARORIO.Caching.Interfaces;
    using QUARORIO.CP.Dialogs;
    using QUARORIO.CP.Standard;
    using QUARORIO.CPTypes.Classes;
    using QUARORIO.CPTypes.ColorProcessing;
    using QUARORIO.CPTypes.Interfaces;
    using QUARORIO.CPTypes.QuarorioResult;
    using QUARORIO.CPTypes.System;
    using QUARORIO.McpProxy;
    using static QUARORIO.CPTypes.Image.ChannelOrder;
    using Resources = QUARORIO.Localized.Resources.Properties.Resources;

    /// <summary>
    /// The OpenColor service of a system. The job side (profile creation for an image, taking a
    /// profile result into the job, the report) is done by JobOpenColorManager, which asks this
    /// service for its connections. Profiles are created in the OpenColor profile folder of the
    /// system defaults.
    /// </summary>
    public class OpenColorJobManagerService : IJobOpenColorService
    {
        private readonly IWorkflowSystem _wfSystem;
        private readonly ICPSystemDefaults _defaults;
        private readonly string _profileFolder;
        private readonly JobOpenColorManager _jobManager;

        public OpenColorJobManagerService(IWorkflowSystem wfSystem, ICPSystemDefaults defaults)
        {
            _wfSystem = wfSystem;
            _defaults = defaults;
            _profileFolder = defaults.OpenColorProfilesReservedFolderPath;
            _jobManager = new JobOpenColorManager(wfSystem, this);
        }

        #region IOpenColorService

        public IOpenColorService CreateFromThis()
        {
            return new OpenColorJobManagerService(_wfSystem, _defaults);
        }

        /// <summary>
        /// Connects to the simulation address instead of a real server.
        /// </summary>
        public IOpenColorConnection SimulateConnect(out string errorMessage)
        {
            return Connect(OpenColorConnectionDefaults.SimulationPath, out errorMessage);
        }

        public IOpenColorConnection Connect(out string errorMessage)
        {
            return Connect(OpenColorConnectionDefaults.DefaultPath, out errorMessage);
        }

        public IOpenColorConnection Connect(string connection, out string errorMessage)
        {
            IOpenColorConnection openColorConnection;
            IQuarorioResult result = TryConnect(connection, out openColorConnection);
            errorMessage = result.Succeeded ? string.Empty : result.UserMessage;
            return openColorConnection;
        }

        /// <summary>
        /// The OpenColor server is outside this program and no client for it is built here, so no
        /// connection is made: the result says the connection failed.
        /// </summary>
        public IQuarorioResult TryConnect(string connectionStr, out IOpenColorConnection connection)
        {
            connection = null;
            return QuarorioResultFactory.GetCustomError(Resources.ApplicationEvent_ConnectionToOpenColorFailed);
        }

        #endregion

        #region IJobOpenColorService

        public void StartProfileCreatorsForImage(IJob job, IImage image, Method printOrderMethod, bool isCreateProfileOnlyForMultiICCChannels, IChannelMappingProvider channelMappingRule)
        {
            _jobManager.StartProfileCreatorsForImage(job, image, _profileFolder, printOrderMethod, isCreateProfileOnlyForMultiICCChannels, channelMappingRule);
        }

        public void StartHighResProfileCreatorsForImage(IJob job, IImage image, Method printOrderMethod, bool isCreateProfileOnlyForMultiICCChannels, IChannelMappingProvider channelMappingRule, IProgress taskFace)
        {
            _jobManager.StartHighResProfileCreatorsForImage(job, image, _profileFolder, printOrderMethod, isCreateProfileOnlyForMultiICCChannels, channelMappingRule, taskFace);
        }

        /// <summary>
        /// True when the OpenColor project of the image's standard changed after its profile was
        /// made. "-" from the service means it has no date for the project: no change.
        /// </summary>
        public bool IsThereLastChangeOfOpenColorStandard(IImage image, out string errorMessage)
        {
            errorMessage = string.Empty;
            if (image == null || image.ColorProcess == null)
            {
                return false;
            }

            IMXN mxn = image.ColorProcess.UsedProfile as IMXN;
            if (mxn == null)
            {
                return false;
            }

            MxnStandardProperties stdProps = JobOpenColorManager.GetImageMxnProperties(image.ColorProcess.StandardDetailID, _wfSystem.WorkflowPools.StdPool);
            if (stdProps == null)
            {
                errorMessage = Resources.ErrMsg_McpCreate_WrongParams;
                return false;
            }

            string lastChange = new McpService(stdProps.DatabaseConnection).GetProjectLastChangeDate(stdProps.OpenColorProjectId);
            return lastChange != "-" && OpenColorProject.GetProjectDate(lastChange) != mxn.LastChangeDate;
        }

        public string SendReportToOpenColorService(IJob job)
        {
            return _jobManager.SendReportToOpenColorService(job);
        }

        public void VisitJob(IJob job, IImage image, MxnProfileResult profileResult, IChannelMappingProvider cmp)
        {
            _jobManager.VisitJob(job, image, profileResult, cmp);
        }

        #endregion
    }
}
