using QUARORIO.CPTypes;
using System.Diagnostics;

namespace QUARORIO.Db.StateMachines.Job {
   internal class JobStateHelper {
      /// <summary>
      /// Maps a job's stored print status to the state machine action that re-enters that state.
      /// </summary>
      public static JobStateAction GetActionFromState(PrintStatus state) {
         switch(state) {
            // A new job is reset rather than having an action of its own.
            case PrintStatus.NEW: {
                  return JobStateAction.Reset;
               }
            case PrintStatus.WAIT: {
                  return JobStateAction.Wait;
               }
            case PrintStatus.READY: {
                  return JobStateAction.Ready;
               }
            case PrintStatus.HOLD: {
                  return JobStateAction.Hold;
               }
            case PrintStatus.HOLDWAITFORCONFIRM: {
                  // HOLDWAITFORCONFIRM maps to HoldWaitForConfig; the names differ, so match by
                  // this table, not by name.
                  return JobStateAction.HoldWaitForConfig;
               }
            case PrintStatus.PROCESS: {
                  return JobStateAction.Process;
               }
            case PrintStatus.ERROR: {
                  // An ERROR status maps to ProceedError, the same action the default case
                  // returns.
                  return JobStateAction.ProceedError;
               }
            case PrintStatus.CANCEL: {
                  return JobStateAction.Cancel;
               }
            case PrintStatus.WAITFORSIGNAL: {
                  // WAITFORSIGNAL maps to WaitForFinish.
                  return JobStateAction.WaitForFinish;
               }
            case PrintStatus.FINISHED: {
                  return JobStateAction.Finish;
               }
            case PrintStatus.PREPROCESS: {
                  return JobStateAction.Preprocess;
               }
            case PrintStatus.WAITFORUSERACTION: {
                  return JobStateAction.WaitForUserAction;
               }
            case PrintStatus.DORIP: {
                  return JobStateAction.DoRip;
               }
            case PrintStatus.TONEST: {
                  return JobStateAction.Nest;
               }
            case PrintStatus.TODRY: {
                  return JobStateAction.Dry;
               }
            case PrintStatus.PREPAREMEASURING: {
                  return JobStateAction.PrepareMeasuring;
               }
            case PrintStatus.MEASURE: {
                  return JobStateAction.Measure;
               }
            case PrintStatus.HISTORY: {
                  return JobStateAction.History;
               }
            case PrintStatus.NESTING_CANCEL: {
                  return JobStateAction.NestingCancel;
               }
            case PrintStatus.NESTING_PRINT: {
                  return JobStateAction.NestingPrint;
               }
            case PrintStatus.NESTING_DELETE: {
                  return JobStateAction.NestingDelete;
               }
            case PrintStatus.HISTORY_IMAGES_DELETED: {
                  return JobStateAction.HistoryImagesDeleted;
               }
            // Any status not listed, including a value added to PrintStatus later, is traced as a
            // warning and treated as an error rather than throwing. A new status needs its own
            // case here, or it silently lands in the error state.
            default: {
                  Trace.TraceWarning($"{nameof(JobStateHelper)}: {"GetActionFromState"}: Variable state is not valid.");
                  return JobStateAction.ProceedError;
               }
         }
      }
   }
}
