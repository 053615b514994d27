using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.PauseProofControlInline;
using QUARORIO.CPTypes.System;
using QUARORIO.Types;

namespace QUARORIO.CP.ProofControlInline
{
    /// <summary>
    /// Switches enabled strips of every workflow from the internal measuring device to an external
    /// one and back, keeping the original strip types in the settings file.
    /// </summary>
    public class PauseProofControlInlineHandler
    {

        /// <summary>
        /// Starts by clearing earlier changes, so only the strips switched in this run can be
        /// restored later.
        /// </summary>
        public static void PauseUsageOfProofControlInlineOnWorkflows(IWorkflowPool wfPool,
                                                          IStripPool stripPool,
                                                          IMeasurementDevicePool measurementDevicePool,
                                                          IPauseProofControlInlineSettingsHandler pauseProofControlInlineSettingsHandler)
        {
            if(wfPool == null || stripPool == null || measurementDevicePool == null || pauseProofControlInlineSettingsHandler == null)
            {
                throw new ArgumentNullException();
            }

            pauseProofControlInlineSettingsHandler.DeleteAllChanges();

            //we need this collection in order to set back the initial state for each workflow
            Dictionary<Guid, WorkflowState> initialWFSStates = new Dictionary<Guid, WorkflowState>();

            //we need to pause all workflows first
            var allWfs = wfPool.GetAllWorkflows();
            foreach (var wf in allWfs)
            {
                // Add throws if two workflows share an ID, which would stop the run after some
                // workflows are already paused.
                initialWFSStates.Add(wf.ID, wf.CurrentWorkflowState);
                wfPool.SetWorkflowState(wf.ID, WorkflowState.Paused, string.Empty);
            }

            //now let's replace strips
            foreach (var wf in allWfs)
            {
                // Strips that are disabled or use an external device are left untouched and get no
                // entry.
                foreach (var strip in wf.PrerequisiteJobElements.DefaultStripList)
                {
                    if (strip.Enable && measurementDevicePool.IsInternalMeasurementDevice(strip.MeasurementDevice) == true)
                    {
                        // An empty Guid means no matching external strip type exists, so that
                        // strip stays on the internal device.
                        Guid StrpType = stripPool.GetStripTypeIdForStripWhichSupportsEyeOneForRequiredStripName(strip.Name); //takes the first strip in pool that corresponds to this name and that have as measurement device the enabled device
                        if (StrpType != Guid.Empty)
                        {
                            PauseProofControlInlineStripChange stripChange = new PauseProofControlInlineStripChange();

                            stripChange.StripTypeOld = strip.StripTypeID;

                            //we need to set this dummy MD in order to obtain measure internal = 1 in strip
                            strip.MeasureInternal = false;
                            // The device is set before the strip type, because the strip type
                            // change depends on the measure-internal flag the device produces.
                            strip.MeasurementDevice = new Guid("36ac99ef-4256-46e5-998c-6509d8430776"); //Fogra MEtric Flexo Profiler Built In MD, so the strip must have measureInternal = 1
                            strip.MeasureInternal = measurementDevicePool.IsInternalMeasurementDevice(strip.MeasurementDevice);
                            // From here the strip's type equals StripTypeChanged, which is what
                            // Continue checks before restoring it.
                            strip.StripTypeID = StrpType; //we need to set first the measurement device, because any internal measurement device sets the measure internal = 1

                            stripChange.StripTypeChanged = StrpType;

                            pauseProofControlInlineSettingsHandler.RegisterChange(wf.ID, strip.ID, stripChange);
                        }
                    }
                }
                // Every workflow is written back, even when none of its strips changed.
                wfPool.UpdateWorkflowPool(wf);
            }

            //now we need to set back the initial states for the workflows
            foreach (var wf in allWfs)
            {
                // Each workflow returns to the state it had before this run, not to a fixed
                // running state.
                wfPool.SetWorkflowState(wf.ID, initialWFSStates[wf.ID], string.Empty);
            }

            // With no registered change, SaveSettings removes the file and writes no new one.
            pauseProofControlInlineSettingsHandler.SaveSettings();
        }


        /// <summary>
        /// Restores strip types saved by the pause step, then clears the saved changes.
        /// </summary>
        public static void ContinueUsageOfProofControlInlineInWFs(IWorkflowPool wfPool,
                                                                  IStripPool stripPool,
                                                                  IMeasurementDevicePool measurementDevicePool,
                                                                  IPauseProofControlInlineSettingsHandler pauseProofControlInlineSettingsHandler)
        {
            if (wfPool == null || stripPool == null || measurementDevicePool == null || pauseProofControlInlineSettingsHandler == null)
            {
                throw new ArgumentNullException();
            }

            pauseProofControlInlineSettingsHandler.LoadSettings();

            //we need this collection in order to set back the initial state for each workflow
            Dictionary<Guid, WorkflowState> initialWFSStates = new Dictionary<Guid, WorkflowState>();

            //we need to pause all workflows first
            var allWfs = wfPool.GetAllWorkflows();
            foreach (var wf in allWfs)
            {
                initialWFSStates.Add(wf.ID, wf.CurrentWorkflowState);
                wfPool.SetWorkflowState(wf.ID, WorkflowState.Paused, string.Empty);
            }

            //now let's replace strips
            foreach (var wf in allWfs)
            {
                foreach (var strip in wf.PrerequisiteJobElements.DefaultStripList)
                {
                    // GetChange returns an empty change for unknown strips, so they fail the test
                    // below.
                    var stripChange = pauseProofControlInlineSettingsHandler.GetChange(wf.ID, strip.ID);
                    // A strip whose type was changed by hand after pausing, or which was disabled,
                    // is not restored.
                    if (stripChange.StripTypeOld != Guid.Empty &&
                        stripChange.StripTypeChanged != Guid.Empty && 
                        strip.Enable && 
                        strip.StripTypeID == stripChange.StripTypeChanged)
                    {
                        // If the original type is no longer in the pool, the strip keeps its
                        // external type, and its entry is still deleted at the end.
                        var stripTypeInfo = stripPool.GetStripInfo(stripChange.StripTypeOld); //get the strip info for the original strip type
                        if(stripTypeInfo != null)
                        {
                            strip.MeasurementDevice = stripTypeInfo.MeasDevID;
                            strip.MeasureInternal = measurementDevicePool.IsInternalMeasurementDevice(strip.MeasurementDevice);
                            strip.StripTypeID = stripChange.StripTypeOld;
                        }
                    }
                }
                wfPool.UpdateWorkflowPool(wf);
            }

            //now we need to set back the initial states for the workflows
            foreach (var wf in allWfs)
            {
                wfPool.SetWorkflowState(wf.ID, initialWFSStates[wf.ID], string.Empty);
            }

            // Every saved entry is dropped, including the ones that could not be restored.
            pauseProofControlInlineSettingsHandler.DeleteAllChanges();
            pauseProofControlInlineSettingsHandler.SaveSettings();
        }
    }
}
