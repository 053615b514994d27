/*
 * Builds the calibration state of one printer's calibration set from a calibration wizard's
 * progress and its optional final state, then makes that printer the only entity of an
 * update-printers task. Init finds the printer by the wizard's printer id and picks the cali set
 * whose container detail ID matches the wizard's cali set id. It turns the process status into a
 * message, an optional message detail and a coarse status, and stores the result on that set. If
 * no set matches, it only traces and returns without setting the entities. The constructor passes
 * no printers, so Init has to run before the task is processed.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Interfaces;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.Cloud.Publisher.Dispatcher;
 
 
using CPTools.Pools.Interfaces;
 
using QUARORIO.CP.Amazon.Tasks;
using QUARORIO.CP.AutoCaliWizard;
using GraphQLCommandRequestBase = QUARORIO.CP.Amazon.Interfaces.GraphQLCommandRequestBase;
 
 

namespace QUARORIO.CP.Amazon.Services
{
    #region class Task ...
// ReSharper disable once SYS0002
 
    public class CaliSetStatePrinterUpdateTask : UpdatePrintersTask
    {
        #region ctor
        public CaliSetStatePrinterUpdateTask(CPAmazonPrinterSync env) : base(env, null)
        {
        }
        #endregion

        /// <summary>
        /// The member names are the text written into MessageDetail through GetString, so renaming
        /// a member changes the stored detail string.
        /// </summary>
        private enum KnownMessageDetails
        {
            CaliPrecheckProcessFinishedSuccessfully,
            CaliProcessFinishedSuccessfully,
            AutoCalibrationCanceledByUser,
            MaxIterationsReached,
            PreLinFinishedUnsuccessfully
        }


        private string GetString(KnownMessageDetails value)
        {
            return Enum.GetName(typeof(KnownMessageDetails), value);
        }

        #region Task ...     

        public void Init(IAutoCaliWizardManagerBase wizardManager, IFinaliseCaliStateBase finalState)
        {
            AmazonPrinter printer = (_entityEnv as CPAmazonPrinterSync).GetCpPrinter(wizardManager.PrinterId);
            // The null-conditional means a set whose container detail cannot be resolved counts as
            // a non-match; Find returns the first set that matches.
            var cs = printer.caliSets.Find(c => _env.System.SystemPools.CaliContainers.GetCaliContainerDetail(c.CaliSetDetail)?.ID == wizardManager.CaliSetId);
            if (cs == null)
            {
                Trace(global::BasicTools.Logging.TraceLevels.Info, "Caliset not found for update");
                return;
            }
            // Message is the status enum's name, e.g. "Done". MessageDetail starts empty and stays
            // empty when finalState is null or the status is none of the cases below.
            var state =new AmazonCalibrationState() {Iteration = wizardManager.CalibrationIteration, Message = Enum.GetName(typeof(CaliProcessStatus), wizardManager.CalibrationProcesState),MessageDetail = string.Empty};
            if (finalState != null)
            {
                switch (wizardManager.CalibrationProcesState)
                {
                    case CaliProcessStatus.Done:
                        // The precheck success text is used only when the precheck is both enabled
                        // and below threshold; any other Done gets the general success text.
                        state.MessageDetail = finalState.IsAutoCaliPreCheckEnabled && finalState.IsAutoCaliPreCheckBelowThreshold
                            ? GetString(KnownMessageDetails.CaliPrecheckProcessFinishedSuccessfully)
                            : GetString(KnownMessageDetails.CaliProcessFinishedSuccessfully);
                        break;
                    case CaliProcessStatus.Cancelled:
                        state.MessageDetail =  GetString(KnownMessageDetails.AutoCalibrationCanceledByUser);
                        break;
                    case CaliProcessStatus.NotDone:
                    case CaliProcessStatus.TimeOut:
                    case CaliProcessStatus.ErrorInMeasurement:
                        state.MessageDetail = finalState.Error;
                        break;
                    case CaliProcessStatus.IterateAgain:
                        // With a final iteration count of 1 or more, e.g. 2, the detail reads
                        // MaxIterationsReached; at 0 it reads PreLinFinishedUnsuccessfully.
                        state.MessageDetail = finalState.CalibrationIteration >= 1
                            ? GetString(KnownMessageDetails.MaxIterationsReached)
                            : GetString(KnownMessageDetails.PreLinFinishedUnsuccessfully);
                        break;
                }
            }

            // The coarse status depends only on the wizard status, not on finalState; any status
            // not listed here, such as an in-progress one, is reported as ProgressUpdate.
            switch (wizardManager.CalibrationProcesState)
            {
                case CaliProcessStatus.Done:
                    state.Status = AmazonCalibrationState.CaliStatus.Succeeded;
                    break;
                case CaliProcessStatus.IterateAgain:
                    state.Status = AmazonCalibrationState.CaliStatus.Running;
                    break;
                case CaliProcessStatus.Cancelled:
                case CaliProcessStatus.NotDone:
                case CaliProcessStatus.TimeOut:
                case CaliProcessStatus.ErrorInMeasurement:
                    state.Status = AmazonCalibrationState.CaliStatus.Failed;
                    break;
                default:
                    state.Status = AmazonCalibrationState.CaliStatus.ProgressUpdate;
                    break;
            }
            
            cs.State = new AmazonCalibrationState(state);

            // This replaces the entity list with just this printer, so base processing pushes the
            // printer that carries the updated set.
            _entities = new List<AmazonPrinter>(){printer};
        }
  
        public override string ToString()
        {
            return "AmazonCaliSetCalibrationTask";
        }
        #endregion
    }
#endregion

 
 
}
