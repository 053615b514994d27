/*
 * Translates a job's PrintStatus into the matching JobStateAction through a switch with one case
 * per listed status. Most statuses map to a single action of similar meaning, while Preprocessing
 * and RENDERING_COMPLETE share one. Any status not listed falls to a default that logs a trace
 * warning and returns ProceedError, the same value Error yields.
 */
using QUARORIO.CPTypes;
using System.Diagnostics;

namespace QUARORIO.Db.StateMachines.Job {
   internal class JobStateHelper {
      /// <summary>
      /// Keeps no state. A PrintStatus value added without a case here goes to the default branch.
      /// </summary>
      public static JobStateAction GetActionFromState(PrintStatus state) {
         switch(state) {
            case PrintStatus.Init: {
                  return JobStateAction.Reset;
               }
            case PrintStatus.Waiting: {
                  return JobStateAction.Wait;
               }
            case PrintStatus.Ready: {
                  return JobStateAction.Ready;
               }
            case PrintStatus.Held: {
                  return JobStateAction.Hold;
               }
            case PrintStatus.HeldWaitngForConfig: {
                  // HeldWaitngForConfig maps to HoldWaitForConfig; the names differ, so match by
                  // this table, not by name.
                  return JobStateAction.HoldWaitForConfig;
               }
            case PrintStatus.Processing: {
                  return JobStateAction.Process;
               }
            case PrintStatus.Error: {
                  return JobStateAction.ProceedError;
               }
            case PrintStatus.Canceled: {
                  return JobStateAction.Cancel;
               }
            case PrintStatus.WaitForFinish: {
                  // Waiting to finish maps to WaitForFinish.
                  return JobStateAction.WaitForFinish;
               }
            case PrintStatus.Finished: {
                  return JobStateAction.Finish;
               }
            // Both statuses yield Preprocess, so the action alone cannot tell them apart.
            case PrintStatus.Preprocessing:
            case PrintStatus.RENDERING_COMPLETE: {
                  return JobStateAction.Preprocess;
               }
            case PrintStatus.WaitForUserAction: {
                  return JobStateAction.WaitForUserAction;
               }
            case PrintStatus.InRip: {
                  return JobStateAction.DoRip;
               }
            case PrintStatus.Nesting: {
                  return JobStateAction.Nest;
               }
            case PrintStatus.Drying: {
                  return JobStateAction.Dry;
               }
            case PrintStatus.PrepareMeasuring: {
                  return JobStateAction.PrepareMeasuring;
               }
            case PrintStatus.Measuring: {
                  return JobStateAction.Measure;
               }
            // InHistory and InHistoryImagesDeleted stay separate, giving History and
            // HistoryImagesDeleted.
            case PrintStatus.InHistory: {
                  return JobStateAction.History;
               }
            case PrintStatus.NestingCanceled: {
                  return JobStateAction.NestingCancel;
               }
            case PrintStatus.NestingPrinted: {
                  return JobStateAction.NestingPrint;
               }
            case PrintStatus.NestingDeleted: {
                  return JobStateAction.NestingDelete;
               }
            case PrintStatus.InHistoryImagesDeleted: {
                  return JobStateAction.HistoryImagesDeleted;
               }
            // Catches statuses without a case, including integers cast to PrintStatus. The caller
            // gets the same action as for Error, so only the trace warning shows that the status
            // was unmapped.
            default: {
                  Trace.TraceWarning($"{nameof(JobStateHelper)}: {"GetActionFromState"}: Variable state is not valid.");
                  return JobStateAction.ProceedError;
               }
         }
      }
   }
}
