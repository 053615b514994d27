using System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Classes.JobTicket;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.Interfaces.RemoteProofing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Nesting;
using QUARORIO.Types;

namespace QUARORIO.CP
{
    /// <summary>
    /// Remote proofing of jobs: a job is exported to a remote site when the remote site of its
    /// image (from the job ticket) asks for it, or else its workflow. Such a job waits for its
    /// export instead of being printed, unless it is to be printed on the local printer first.
    /// </summary>
    public class ColorProofRemoteService : IRemoteService
    {
        private readonly IExportImportSystem _system;

        public ColorProofRemoteService(IExportImportSystem system)
        {
            _system = system;
        }

        private static RemoteSite GetImageRemoteSite(IImage img)
        {
            return img != null && img.SourceImageDescription != null && img.SourceImageDescription.ProcessDefinition != null
                ? img.SourceImageDescription.ProcessDefinition.RemoteSite
                : null;
        }

        public bool IsRemoteJob(IJob job, IImage img, IWorkflow frameWf)
        {
            RemoteSite site = GetImageRemoteSite(img);
            if (site != null)
            {
                return site.ExportJobForRemoteProofing;
            }

            return frameWf != null && frameWf.ExportJobForRemoteProofing;
        }

        /// <summary>
        /// An error where the remote site to export to is not known; otherwise success, with
        /// jobState set to WaitingForExport where the job is not printed locally first.
        /// </summary>
        public IQuarorioResult CheckRemoteProofing(IJob Job, IImage img, IWorkflow frameWf, INestingTemplate template, ref PrintStatus jobState)
        {
            if (!IsRemoteJob(Job, img, frameWf))
            {
                return QuarorioResultFactory.GetSuccess();
            }

            RemoteSite site = GetImageRemoteSite(img);
            bool knownSite;
            bool printLocally;
            if (site != null)
            {
                knownSite = site.RemoteSiteID != Guid.Empty
                    ? _system.RemoteSitePool.GetRemoteSite(site.RemoteSiteID) != null
                    : !string.IsNullOrEmpty(site.RemoteSiteName) && _system.RemoteSitePool.GetRemoteSiteByName(site.RemoteSiteName) != null;
                printLocally = site.PrintOnLocalPrinterBeforeExporting;
            }
            else
            {
                knownSite = frameWf.RemoteSiteId != Guid.Empty && _system.RemoteSitePool.GetRemoteSite(frameWf.RemoteSiteId) != null;
                printLocally = frameWf.PrintOnLocalPrinterBeforeExporting;
            }

            if (!knownSite)
            {
                return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.WorkflowJob_ProofJobticket_RemoteSiteNotFound);
            }

            if (!printLocally)
            {
                jobState = PrintStatus.WaitingForExport;
            }

            return QuarorioResultFactory.GetSuccess();
        }
    }
}
