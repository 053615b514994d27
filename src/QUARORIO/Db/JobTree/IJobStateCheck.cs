using QUARORIO.McpProxy;
using System;
using System.Collections.Generic;

using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Db.JobTree;
using QUARORIO.BasicTypes.States;

namespace QUARORIO.Db.JobTree
{
    /// <summary>
    /// The ref parameters let the callback ask for the job to be held and pass back a message along
    /// with the returned status.
    /// </summary>
    public delegate PrintStatus GetCurrentJobState(IDbReadonly selector, Guid jobID, ref bool putJobOnHold, ref string message);
    public delegate SideJobStatus GetCurrentSideJobStatus(IDbReadonly selector, Guid sideJobID);
    public delegate FrameState GetCurrentFrameState(IDbReadonly selector, Guid frameID);
    public delegate bool IsReadyAvailable(IDbReadonly selector, Guid jobID);

    /// <summary>
    /// Collects the database access and service lookups a job state checker needs. Methods that
    /// return IQuarorioResult report failure through that result, and their out values should then
    /// not be used.
    /// </summary>
    public interface IJobStateCheckEnvironment
    {
        IDbReadonly Selector { get; }
        DbUnit DbUnitHlp { get; }

        IMcpService McpService { get; }
        ICurrentSystemDefaults CurrentSysDefaults { get; }

        /// <summary>
        /// McpService is expected to be available only after this has been called with a
        /// connection.
        /// </summary>
        void CreateMcpService(string connection);

        string GetStandardDetailMXNSettings(Guid standardDetailID);

        string GetPrinterSpecifics(Guid printerID);

        bool IsCalibrationUpToDate(Guid printerId, Guid caliContainerId);

        IQuarorioResult GetJobXml(Guid jobId, out string jobXml);

        IQuarorioResult GetJobFrames(Guid jobId, out List<IFrame> frames);

        IQuarorioResult WriteFrame(IDbModify accessor, string frameXml, Guid workflowID);

        IQuarorioResult GetPaperSize(Guid paperSizeId, out PaperRelated.PaperDbUtil.DbPaper jobPaper);

        IQuarorioResult GetPrinterSizeID(Guid printerId, 
                                    out Guid printerPaperID, 
                                    out Guid printerPaperSizeID);

        IQuarorioResult CheckStripForWrongOrNoDescreening(Guid stripTypeID, out bool noDescreening, out bool wrongDescreening);

        IQuarorioResult GetJobPropertiesForTheCheck(Guid printerId, out Guid jobID,
                                                out string putOnHold, out string waitForUserActionState);
    }

    public interface IJobStateChecker
    {
         /// <summary>
         /// Checks one known job. newWaitForUserAction names the interaction required, and the ref
         /// error collection is appended to by the caller's contract. forcePrinting may be null.
         /// </summary>
         IQuarorioResult CheckJobForUserInteraction(Guid jobID,
                                                out WaitForUserActionUseCase newWaitForUserAction,
                                                Dictionary<WaitForUserActionUseCase, IList<string>> dedicatedElementNames,
                                                out List<string> missingSpotColors,
                                                out bool invalidGradationFile,
                                                ref IList<string> proofProfilesErrorCollection,
                                                bool? forcePrinting);

         /// <summary>
         /// Finds the job for a printer and then checks it like CheckJobForUserInteraction. Here
         /// dedicatedElementNames is passed by ref.
         /// </summary>
         IQuarorioResult CheckForUserInteraction(Guid printerID,
                                                out Guid jobID,
                                                out WaitForUserActionUseCase newWaitForUserAction,
                                                ref Dictionary<WaitForUserActionUseCase, IList<string>> dedicatedElementNames,
                                                out List<string> missingSpotColors,
                                                ref IList<string> proofProfilesErrorCollection,
                                                out bool invalidGradationFile);

        /// <summary>
        /// Writes pending changes through the given accessor. The caller is responsible for
        /// committing.
        /// </summary>
        IQuarorioResult SaveChanges(IDbModify accessor);
    }
}

namespace QUARORIO.Db.StateMachines.Job
{
    /// <summary>
    /// The explicit zero pins Cancel and every later value. Inserting a member shifts all values
    /// after it.
    /// </summary>
    internal enum JobStateAction
    {
        Cancel = 0,
        DoRip,
        Dry,
        Finish,
        Hold,
        HoldWaitForConfig,
        Preprocess,
        PrepareMeasuring,
        Measure,
        Nest,
        Process,
        ProceedError,
        Ready,
        Reset,
        Wait,
        WaitForFinish,
        WaitForUserAction,
        History,
        /// <summary>
        /// When the nesting job is in the wait section, 
        /// next to his child jobs are being canceled
        /// </summary>
        NestingCancel,
        /// <summary>
        /// When the nesting job is in the wait section, 
        /// next to his child jobs are being printed
        /// </summary>
        NestingPrint,
        /// <summary>
        /// When the nesting job is in the wait section, 
        /// next to his child jobs are being deleting
        /// </summary>
        NestingDelete,
        HistoryImagesDeleted
    }
}

namespace QUARORIO.Db.StateMachines.Frame
{
    /// <summary>
    /// The values are sequential from Reset = 0, so new members should be appended at the end.
    /// </summary>
    internal enum SideJobStatusAction
    {
        Reset = 0,
        ReadCutInformation,
        Print,
        ProceedError,
        Cancel,
        Close,
        Hold
    }
}
