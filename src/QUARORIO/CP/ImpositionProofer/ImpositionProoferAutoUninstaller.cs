/*
 * Removes an imposition proofer and what the installer created for it. After Init,
 * UnistallImpositionProofer cancels and deletes the printer's jobs and removes its workflow, its
 * hotfolder and the hotfolder's folder. It then points the printer at A4MediaSize so that the
 * printer's own paper size can be unassigned and deleted, and finally it removes the printer from
 * the pool. A failed pool step throws, and the steps already done stay done.
 */
namespace QUARORIO.CP.ImpositionProofer {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;
    using global::BasicTools.Logging;
    using QUARORIO.BasicTools;
    using QUARORIO.CP.Printer;
    using QUARORIO.CPTypes.Interfaces.ImpositionProofer;
    using QUARORIO.CPTypes.PaperSettings;
    using QUARORIO.CPTypes.System;
    using QUARORIO.Db;
    using QUARORIO.Interfaces.QuarorioResult;
    using QUARORIO.Types;

    class ImpositionProoferAutoUninstaller : ImpositionProoferInstallerBase {
        #region Fields

        readonly Guid A4MediaSize = new Guid("b795e561-f7c5-407f-9e7e-01ed9e323f41");

        IPaperPool _paperPool;
        IDbGUI     _dbGui;

        IHotfolderPool _hotfolderPool;
        IWorkflowPool _workflowPool;

        #endregion Fields

        public void Init(IPrinterPool printerPool, IPaperPool paperPool, IDbGUI dbGui, IHotfolderPool hotfolderPool, IWorkflowPool workflowPool) {
            _printerPool = printerPool;
            _paperPool = paperPool;
            _dbGui = dbGui;
            _hotfolderPool = hotfolderPool;
            _workflowPool = workflowPool;
        }

        public void UnistallImpositionProofer(PrinterBase printerBase) {
            if (_printerPool == null ||
                _paperPool == null ||
                _dbGui == null ||
                _hotfolderPool == null ||
                _workflowPool == null) {
                throw new InvalidOperationException("Error - ImpositionProoferAutoUninstaller not initialised");
            }

            if (printerBase == null) {
                throw new InvalidOperationException("Error - imposition Proofer not found");
            }

            DeleteAllJobs(printerBase.PrinterID);
            RemoveHotfolderAndWorkflow(printerBase.PrinterID);

            // The printer's own size is kept before it is replaced, because it can be removed only
            // once the saved printer no longer references it. UpdatePrinterPool must therefore
            // succeed before RemoveMediaSize runs.
            Guid printerMediaSize = printerBase.Media.PaperSize;
            printerBase.Media.PaperSize = A4MediaSize;

            if (!_printerPool.UpdatePrinterPool(printerBase).Succeeded) {
                throw new InvalidOperationException("Error - media size reference not released");
            }
            RemoveMediaSize(printerMediaSize);

            if (_printerPool.RemovePrinter(printerBase.PrinterID)) {
                Trace(TraceLevels.Verbose, "Imposition Proofer removed");
            } else {
                throw new InvalidOperationException("Error - imposition Proofer not removed");
            }
        }

        #region Delete jobs

        /// <summary>
        /// A null job list means there is nothing to do. All jobs are cancelled first and, after a
        /// one-second pause, deleted. A failed cancel is only logged, but a failed delete throws
        /// and stops the uninstall.
        /// </summary>
        void DeleteAllJobs(Guid printerId) {
            Guid[] jobIDs;
            _dbGui.GetJobsForPrinter(printerId, out jobIDs);

            if (jobIDs != null) {
                CancelAllPrinterJobs(jobIDs);
                DeletePrinterJobs(jobIDs);
            }
        }

        void DeletePrinterJobs(Guid[] jobIDs) {
            foreach (Guid jobId in jobIDs) {
                if (!_dbGui.DeleteJob(jobId)) {
                    throw new InvalidOperationException("Imposition Proofer Job: Deletion failed");
                }
            }
        }

        void CancelAllPrinterJobs(Guid[] jobIDs) {
            foreach (Guid jobId in jobIDs) {
                if (!_dbGui.CancelJob(jobId)) {
                    global::BasicTools.Logging.Logging.LogMessage("Imposition Proofer Job: Cancel failed");
                }
            }
            Thread.Sleep(1000);
        }

        #endregion

        /// <summary>
        /// Acts on the first workflow with in-use settings for this printer only. The workflow is
        /// removed first, then the hotfolder's folder on disk, where errors are only logged, and
        /// then the hotfolder entry. A failed pool removal throws.
        /// </summary>
        void RemoveHotfolderAndWorkflow(Guid printerId) {
            foreach (IWorkflow workflow in _workflowPool.GetAllWorkflows()) {
                if (workflow.WFPrinterSettings.ContainsKey(printerId) && workflow.WFPrinterSettings[printerId].InUse) {
                    if (!_workflowPool.RemoveWorkflow(workflow.ID).Succeeded) {
                        throw new InvalidOperationException("Unable to delete imposition proofer workflow.");
                    }
                    var hotfolder = _hotfolderPool.GetHotfolder(workflow.Hotfolder);

                    try {
                        if (Directory.Exists(hotfolder.Path)) {
                            Directory.Delete(hotfolder.Path, true);
                        }
                    } catch (Exception ex) {
                        global::BasicTools.Logging.Logging.LogException(ex);
                    }

                    if (!_hotfolderPool.RemoveHotfolder(workflow.Hotfolder).Succeeded) {
                        throw new InvalidOperationException("Unable to delete imposition proofer hotfolder.");
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Reverses CreateNewPaperSize: the size is unassigned from the proofer paper type before
        /// it is deleted from the pool. An empty string from each call means success.
        /// </summary>
        void RemoveMediaSize(Guid mediaSize) {
            var paperSizesToRemove = new List<Guid>();
            paperSizesToRemove.Add(mediaSize);

            if (!string.IsNullOrEmpty(_paperPool.UpdatePaperSizesAssignment(ImpositionProoferConstants.ImpositionProoferPaperTypeId, paperSizesToRemove, new List<Guid>()))) {
                throw new InvalidOperationException("Unable to delete imposition proofer media size.");
            }
            if (!string.IsNullOrEmpty(_paperPool.UpdatePaperSizes(paperSizesToRemove, new Dictionary<Guid, PaperSizeSettings>()))) {
                throw new InvalidOperationException("Unable to delete imposition proofer media size.");
            }
        }
    }
}
