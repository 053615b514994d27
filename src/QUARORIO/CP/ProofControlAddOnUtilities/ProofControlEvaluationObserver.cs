/*
 * Subscribes to evaluation updates. For each item that is not a delete, it resolves the job and
 * frame, checks the stored results of that frame and, if one failed, applies the enabled settings.
 * Register must run before any event is handled, and Register and Unregister share the one
 * handler. An exception for one item is logged, and the next item still runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.BasicTypes.States;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.ProofControlAddOn;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;

namespace QUARORIO.CP.ProofControlAddOnUtilities
{
    /// <summary>
    /// Carries out the actions the proof control add-on settings ask for when a proof controlled
    /// job fails its evaluation: the calibration the job was evaluated with is set to outdated,
    /// and/or the printer of the job is paused. Each new or changed evaluation of a frame is looked
    /// at once it arrives through the updates collector.
    /// </summary>
    [Log("ProofControlEvaluationObserver")]
    internal class ProofControlEvaluationObserver : TraceBase<ProofControlEvaluationObserver>, IProofControlEvaluationObserver
    {
        private readonly IUpdatesCollector _updatesCollector;
        private readonly ICPDatabase _cpDatabase;
        private readonly ICPSystem _cpSystem;

        public ProofControlEvaluationObserver(IUpdatesCollector updatesCollector, ICPDatabase cpDatabase, ICPSystem cpSystem)
        {
            _updatesCollector = updatesCollector;
            _cpDatabase = cpDatabase;
            _cpSystem = cpSystem;
        }

        public void Register()
        {
            Trace(TraceLevels.Verbose, "Register");
            // Removing before adding keeps repeated Register calls from attaching the handler twice.
            _updatesCollector.UpdatesProofControlEvaluationEvent -= OnUpdatesProofControlEvaluationEvent;
            _updatesCollector.UpdatesProofControlEvaluationEvent += OnUpdatesProofControlEvaluationEvent;
        }

        public void Unregister()
        {
            Trace(TraceLevels.Verbose, "Unregister");
            _updatesCollector.UpdatesProofControlEvaluationEvent -= OnUpdatesProofControlEvaluationEvent;
        }

        private void OnUpdatesProofControlEvaluationEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            if (updateIDs == null)
                return;

            // If the GUI database does not implement IProofControlAccess, the whole batch is
            // dropped without a trace.
            IProofControlAccess proofControlAccess = _cpDatabase.DBGUI as IProofControlAccess;
            if (proofControlAccess == null)
                return;

            foreach (UpdateItem updateItem in updateIDs)
            {
                // A deleted evaluation asks for nothing.
                if ((updateItem.Action & UpdatesCollectorConsts.cDelete) == UpdatesCollectorConsts.cDelete)
                    continue;
                // The try sits inside the loop, so a failing lookup or action stops only its own
                // item.
                try
                {
                    Guid jobId, frameId;
                    IQuarorioResult result = proofControlAccess.GetRelatedJobAndFrameForProofControlEvalResult(updateItem.ID, out jobId, out frameId);
                    // Only the job ID is checked; an empty frameId still goes on and matches only
                    // results whose FrameID is empty.
                    if (!result.Succeeded || jobId == Guid.Empty)
                        continue;

                    HandleEvaluatedFrame(jobId, frameId);
                }
                catch (Exception e)
                {
                    Log(e, "ProofControlEvaluationObserver exception occured " + updateItem.ID.ToString());
                }
            }
        }

        /// <summary>
        /// Only a result that says failed (Passed false) counts; a result without a verdict does not.
        /// </summary>
        private void HandleEvaluatedFrame(Guid jobId, Guid frameId)
        {
            IProofControlledJobEvaluationActionSettings settings = _cpSystem.ProofControlledJobEvaluationActionSettings;
            // With both actions switched off, nothing is read from the database.
            if (settings == null || (!settings.SetCalibrationForProofControlledJobToOutdated && !settings.SetPrinterToPaused))
                return;

            ProofControlResult[] results = _cpDatabase.Entities.ProofControlData.GetForJob(jobId);
            if (results == null)
                return;

            // Results of other frames of the job are ignored: if frame A failed and the update
            // concerns frame B, nothing happens.
            List<ProofControlResult> failed = results.Where(r => r.FrameID == frameId && r.Passed.HasValue && !r.Passed.Value).ToList();
            if (failed.Count == 0)
                return;

            Guid printerId;
            // Without a printer for the job neither action runs, not even the calibration step,
            // since both need the printer ID.
            if (!_cpDatabase.DBGUI.GetPrinterForJob(jobId, out printerId) || printerId == Guid.Empty)
                return;

            Trace(TraceLevels.Info, "Proof control evaluation failed for job " + jobId + " frame " + frameId);

            if (settings.SetCalibrationForProofControlledJobToOutdated)
            {
                // Distinct ensures a calibration set shared by several failed results is handled
                // once; empty IDs are skipped.
                foreach (Guid caliSetId in failed.Select(r => r.CaliSetID).Where(id => id != Guid.Empty).Distinct())
                {
                    SetCalibrationOutdated(caliSetId, printerId);
                }
            }

            if (settings.SetPrinterToPaused)
            {
                // The printer is paused even when every calibration was already outdated.
                _cpSystem.SystemPools.PrinterPool.SetPrinterStatus(printerId, (int)QueueStatus.Paused, string.Empty);
            }
        }

        private void SetCalibrationOutdated(Guid caliSetId, Guid printerId)
        {
            PrinterCaliColection printerCalis;
            IQuarorioResult result = _cpSystem.SystemPools.PrinterCalibrationPool.GetPrinterCaliByCaliDetailAndPrinter(caliSetId, printerId, out printerCalis);
            if (!result.Succeeded || printerCalis == null)
                return;

            var outdatedCalis = new PrinterCaliColection();
            foreach (PrinterCali printerCali in printerCalis)
            {
                // Entries that are already outdated are left out, so they are not written again;
                // if none changed, no write happens.
                if (!printerCali.CalibrationOutdated)
                {
                    printerCali.CalibrationOutdated = true;
                    outdatedCalis.Add(printerCali);
                }
            }

            if (outdatedCalis.Count > 0)
            {
                // Only the changed entries go back to the pool, in a single call.
                _cpSystem.SystemPools.PrinterCalibrationPool.SetPrinterCalis(outdatedCalis);
            }
        }
    }
}
