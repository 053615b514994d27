/*
 * Visitor that sets the one-bit search modes to Diamond when a workflow's color setup contains an
 * MXD proof profile. Start checks that the element is non-null and implements IVisited, and
 * returns an error result if either check fails. Otherwise it passes itself and the element to
 * VisitChildPttern.VisitChild and returns that result. VisitWorkflow is the only supported visit;
 * hotfolders, filter templates and nesting templates throw NotSupportedException. IsMXD decides
 * the case from the workflow's color management settings and printer settings.
 */
using System;
using System.Linq;
using QUARORIO.Caching.Interfaces;
using BasicTools.Logging;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Workflow;
using IVisitor = QUARORIO.Workflow.IVisitor;
using IVisited = QUARORIO.Workflow.IVisited;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.Types
{
    public class WorkflowScreenDetectionVisitor : global::BasicTools.TraceBase<WorkflowScreenDetectionVisitor>, IVisitorLauncher<IWorkflowElement>, IVisitor
    {
        private const String WORKFLOW_ELEMENT_STR = "workflow element";

        private const String WORKFLOW_INTERFACE_STR = "workflow interface";

        #region IVisitorLauncher<IWorkflowElement> Members

        public IQuarorioResult  Start(IWorkflowElement workflow)
        {
            if (workflow == null)
            {
                Trace(TraceLevels.Error, WORKFLOW_ELEMENT_STR);
                // Failures are returned as error results built from an ArgumentNullException, not
                // thrown, so callers always inspect the returned result.
                return QuarorioResultFactory.GetErrorFromException(new System.ArgumentNullException(WORKFLOW_ELEMENT_STR));
            }
            if (!(workflow is IVisited))
            {
                Trace(TraceLevels.Error, WORKFLOW_INTERFACE_STR);
                return QuarorioResultFactory.GetErrorFromException(new System.ArgumentNullException(WORKFLOW_INTERFACE_STR));
            }
            // Use first pattern
            return VisitChildPttern.VisitChild(this, workflow);
        }

        #endregion

        #region IVisitor Members

        public IQuarorioResult  VisitHotfolder(Hotfolder aHotfolder)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Check if one of the color management profiles is an MXD-Proof profile. Then the Detection Mode have to be set to "Diamond".
        /// </summary>
        public IQuarorioResult  VisitWorkflow(WorkflowDef aWorkflow)
        {
            // Only a positive check changes anything; a workflow without an MXD proof profile
            // keeps its current search modes and still gets a success result.
            if(IsMXD(aWorkflow))
            {
                // Both use flags are set together with both modes, so process and spot colors are
                // switched to Diamond alike.
                aWorkflow.OneBitSearchModes.UseAutoSearchMode = true;
                aWorkflow.OneBitSearchModes.UseAutoSearchModeSpotcolor = true;
                aWorkflow.OneBitSearchModes.AutoSearchMode = HFSearchMode.Diamond;
                aWorkflow.OneBitSearchModes.AutoSearchModeSpotcolor = HFSearchMode.Diamond;
            }
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult  VisitFilterTemplate(FilterTemplate aFilterTemplate)
        {
            throw new NotSupportedException();
        }

        public IQuarorioResult  VisitNestingTemplate(QUARORIO.Nesting.NestingTemplate aNestingTemplate)
        {
            throw new NotSupportedException();
        }
        #endregion

        /// <summary>
        /// Check if one of the color management profiles is an MXD-Proof profile.
        /// </summary>
        private bool IsMXD(IWorkflow lWorkflow)
        {
            // With a proof standard selected, each in-use printer setting is checked, and the loop
            // stops at the first whose color process is an MXN profile with a non-empty
            // DotProofProfile. Without one, only the workflow's own color process is checked.
            // Example: for two in-use printers, the first non-MXN and the second MXN with
            // DotProofProfile set, the method returns true on the second iteration.
            var lColorManagementSettings = lWorkflow.ColorManagementSettings;
            bool lresult = false;

            // Check if the current Proofstandard have an MXD profile
            if (lColorManagementSettings.ProofStandardID != System.Guid.Empty)
            {
                foreach (var lWFPrinterProperties in lWorkflow.WFPrinterSettings.Values) 
                {
                    if (lWFPrinterProperties.InUse)
                    {
                        if (lWFPrinterProperties.RelatedColorProcess.TypeOfProfile == ProfileType.MxnProfile)
                        {
                            // First throws InvalidOperationException if no profile in Profiles has
                            // type MxnProfile. If the match is not an IMXN, the as cast yields
                            // null and reading DotProofProfile throws.
                            if(!String.IsNullOrEmpty(
                                ((lWFPrinterProperties.RelatedColorProcess.Profiles.First(item => item.ProfileType == ProfileType.MxnProfile)) as IMXN).DotProofProfile
                                ))
                            {
                                lresult = true;
                            }
                        }

                        // The break sits inside the InUse branch, right after the printer that set
                        // the flag, so printers after the match are not examined.
                        if (lresult)
                        {
                            break;
                        }
                    }
                }
            }
            else
            {
                if (lColorManagementSettings.ColorProcess.TypeOfProfile == ProfileType.MxnProfile)
                {
                    if (!String.IsNullOrEmpty(
                        ((lColorManagementSettings.ColorProcess.Profiles.First(item => item.ProfileType == ProfileType.MxnProfile)) as IMXN).DotProofProfile
                        ))
                    {
                        lresult = true;
                    }
                }
            }
            return lresult;
        }
    }
}
