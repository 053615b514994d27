/*
 * Entry point to database entities: lookups for jobs, frames, hotfolders and workflows return an
 * IQuarorioResult and deliver their data in out parameters, and properties expose per-area
 * interfaces for job state, calibrations, printers, frames, events and more.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.ProofControlAddOn;
using QUARORIO.Db;

namespace QUARORIO.Db
{
    /// <summary>
    /// C# requires out parameters to be assigned on every normal return, so check the
    /// IQuarorioResult before trusting them.
    /// </summary>
    public interface IDBEntities
    {
        IQuarorioResult GetJob(Guid jobID, out IJob job);
        /// <summary>
        /// Besides the frame, this also yields the IDs of its workflow and job, with the same
        /// signature as IDbFrame.GetFrame.
        /// </summary>
        IQuarorioResult GetFrame(Guid frameId, out IFrame frame, out Guid workflowId, out Guid jobID);
        /// <summary>
        /// Hotfolders and workflows both come back as IWorkflowElement lists.
        /// </summary>
        IQuarorioResult GetHotfolders(out List<IWorkflowElement> hotfolders);
        IQuarorioResult GetWorkflows(out List<IWorkflowElement> workflows);
        IQuarorioResult GetWorkflows(Guid hotfolderId, out List<IWorkflowElement> workflows);
        IQuarorioResult GetWorkflows(LoadingDelegate loading, out List<IWorkflowElement> workflows);
        /// <summary>
        /// Unlike the lookups above, this returns a plain string, and IDbCommon declares the same
        /// method.
        /// </summary>
        string GetDbFileSettings();

        IDbEntityUpdateItem DbEntityUpdateItem { get; }
        IDbJobState JobState { get; }
        IDbCaliContainer CaliContainer { get; }
        IDbProofControlData ProofControlData { get; }
        IDbPrinterPaper PrinterPaper { get; }
        IDbPrinterTypePaper PrinterTypePaper { get; }
        IDbPrinterAction PrinterAction { get; }
        IDbChannelMappingRule ChannelMappingRules { get; }
        IDbLabelTemplate LabelTemplates { get; }
        IDbPrinterCali PrinterCali { get; }
        IDbAppEvent ApplicationEvents { get; }
        IDbDongleSerialNumber DongleSerialNumbers { get; }
        IDbNestingTemplate NestingTemplate { get; }
        IDbFile File { get; }
        /// <summary>
        /// Exposes IDbFrame, which offers bool-returning XML reads and writes alongside its
        /// GetFrame.
        /// </summary>
        IDbFrame Frames { get; }
        IDbRemoteJob RemoteJob { get; }
        IDbInfoDetails DbInfo { get; }
        IDbAmazonJob AmazonJob { get; }
        IDbOrderFile OrderFile { get; }
        IDbGalvaFen GalvaFen { get; }
    }
}
