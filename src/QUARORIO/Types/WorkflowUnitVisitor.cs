/*
 * Converts a workflow's stored measurements in place to fixed default units. Start checks the root
 * element and passes it, with this visitor, to VisitChildPttern.VisitChild. Only VisitWorkflow
 * does work; hotfolders, filter templates and nesting templates return success untouched. For a
 * workflow, screen frequencies move to the default screen unit, then scaling edges, the default
 * image frame, the default label and the per-printer paper settings move to the default length
 * unit, each converted from the workflow's or the item's own unit. A failed frame or label step
 * returns at once and skips the steps after it.
 */
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.Nesting;
using QUARORIO.Workflow;
using IVisitor = QUARORIO.Workflow.IVisitor;
using IVisited = QUARORIO.Workflow.IVisited;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace QUARORIO.Types
{
    /// <summary>
    /// Unit visitor class to convert the values of the workflow to the default units
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class WorkflowUnitVisitor : IVisitorLauncher<IWorkflowElement>, IVisitor
    {
        private Dictionary<LengthUnit, Guid> _unitList;
        /// <summary>
        /// This is the target length unit for scaling, frame, label and paper values, and
        /// comparisons against it drive the early returns in the Change methods.
        /// </summary>
        private LengthUnit _defaultUnit;
        /// <summary>
        /// This is the target unit for RIP channel screen frequencies only.
        /// </summary>
        private ScreenSizeUnit _defaultScreenUnit;

        ///
        /// Constructor for the WorkflowUnitVisitor class
        ///
        public WorkflowUnitVisitor(ScreenSizeUnit defaultScreenUnit, LengthUnit defaultUnit, Dictionary<LengthUnit, Guid> unitList)
        {
            // A null unit list is traced but still stored, so the constructor itself never throws.
            if (unitList is null)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "WorkflowUnitVisitor","Variable unitList is null."));
            }
            _unitList = unitList;
            _defaultUnit = defaultUnit;
            _defaultScreenUnit = defaultScreenUnit;
        }

        /// <summary>
        /// start the visitation pattern with the given workflow element as root
        /// </summary>
        /// <param name="workflowElement">the root element</param>
        /// <returns>The results of the calculation</returns>
        public IQuarorioResult Start(IWorkflowElement workflowElement)
        {
            // Both checks return an error result instead of throwing, and nothing has been
            // converted at that point.
            if (workflowElement is null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("workflow element"));

            // The element must also implement IVisited to be traversed; otherwise the error wraps
            // an ArgumentNullException whose parameter name is "workflow interface".
            if (!(workflowElement is IVisited))
                return QuarorioResultFactory.GetErrorFromException(new System.ArgumentNullException("workflow interface"));

            // The traversal's result is passed straight back to the caller.
            return VisitChildPttern.VisitChild(this, workflowElement);
        }

        /// <summary>
        /// Visit a hotfolder
        /// </summary>
        public IQuarorioResult VisitHotfolder(Hotfolder aHotfolder)
        {
            // Hotfolders are left unchanged, and the visit just reports success.
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// visit workflow unit
        /// </summary>
        public IQuarorioResult VisitWorkflow(WorkflowDef aWorkflow)
        {
            // The result is whatever VisitWorkflowIntern returns, which is either its first failed
            // step or success.
            return VisitWorkflowIntern(aWorkflow);
        }

        /// <summary>
        /// visit filter unit
        /// </summary>
        public IQuarorioResult VisitFilterTemplate(FilterTemplate aFilterTemplate)
        {
            // Filter templates are left unchanged.
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Visits the NestingTemplate.
        /// </summary>
        /// <param name="aNestingTemplate">An instance of QUARORIO.Nesting.NestingTemplate.</param>
        public IQuarorioResult VisitNestingTemplate(NestingTemplate aNestingTemplate)
        {
            // Nesting templates are left unchanged, so their measurements keep whatever unit they
            // already have.
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Visit the workflow
        /// </summary>
        private IQuarorioResult VisitWorkflowIntern(WorkflowDef aWorkflow)
        {
            // RipSettings
            foreach (ScreenSetChannel screenInfo in aWorkflow.RipSettings.RipChannels)
            {
                // Each channel converts from its own Unit, not the workflow's. Both frequencies
                // must be read before Unit is overwritten, or the conversion would start from the
                // default unit.
                screenInfo.NominalScreenFrequency = UnitConverter.Convert(screenInfo.NominalScreenFrequency, screenInfo.Unit, _defaultScreenUnit);
                screenInfo.ScreenFrequency = UnitConverter.Convert(screenInfo.ScreenFrequency, screenInfo.Unit, _defaultScreenUnit);
                // After this assignment, a later run treats the stored frequencies as already
                // being in the default screen unit.
                screenInfo.Unit = _defaultScreenUnit;
            }

            // Image Add Ons  
            aWorkflow.ImageProcessSettings.ScalingLongEdge =
                UnitConverter.Convert(aWorkflow.ImageProcessSettings.ScalingLongEdge,
                    aWorkflow.Unit, _defaultUnit);
            // Unlike the Change methods, this step has no unit-equality shortcut. aWorkflow.Unit
            // is read here and is not reassigned anywhere in this class, so every later step uses
            // the same source unit.
            aWorkflow.ImageProcessSettings.ScalingShortEdge =
                UnitConverter.Convert(aWorkflow.ImageProcessSettings.ScalingShortEdge,
                    aWorkflow.Unit, _defaultUnit);

            // Print Ticket
            IQuarorioResult changeResult = ChangeFrame(aWorkflow.Unit,
                        aWorkflow.PrerequisiteJobElements.DefaultImageFrame);
            // A failed frame conversion returns at once, leaving the label and printer settings
            // unconverted while the RIP channels and scaling edges have already changed.
            if (!changeResult.Succeeded)
            {
                return changeResult;
            }
            // The label's set height converts from the workflow unit, while its logo measures
            // convert from the label's own logo unit.
            changeResult = ChangeLabel(aWorkflow.Unit,
                        aWorkflow.PrerequisiteJobElements.DefaultImageLabel);
            if (!changeResult.Succeeded)
            {
                return changeResult;
            }

            // This call returns nothing, so the printer step cannot turn the result into a
            // failure; any exception it throws propagates to the caller.
            ChangeWorkflowPrinterProperties(aWorkflow);

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Changes the Paper settings in WorkflowPrinterSettings to the default unit
        /// </summary>
        /// <param name="aWorkflow"> Workflow definition object</param>
        private void ChangeWorkflowPrinterProperties(WorkflowDef aWorkflow)
        {
            // If the workflow Unit equals _defaultUnit, the method returns here and no paper value
            // is touched. Any other unit converts all thirteen values of every printer entry.
            if (aWorkflow.Unit == _defaultUnit) return;

            // Each entry's Value is converted in place, and the keys are not used.
            foreach (var wfPrinterProp in aWorkflow.WFPrinterSettings)
            {
                // The outer margins, the printer margins and the borderless margins are converted
                // as separate sets of four sides each, plus the fixed length.
                wfPrinterProp.Value.PaperSettings.TopMargin = UnitConverter.Convert(wfPrinterProp.Value.PaperSettings.TopMargin, aWorkflow.Unit, _defaultUnit);
                wfPrinterProp.Value.PaperSettings.LeftMargin = UnitConverter.Convert(wfPrinterProp.Value.PaperSettings.LeftMargin, aWorkflow.Unit, _defaultUnit);
                wfPrinterProp.Value.PaperSettings.BottomMargin = UnitConverter.Convert(wfPrinterProp.Value.PaperSettings.BottomMargin, aWorkflow.Unit, _defaultUnit);
                wfPrinterProp.Value.PaperSettings.RightMargin = UnitConverter.Convert(wfPrinterProp.Value.PaperSettings.RightMargin, aWorkflow.Unit, _defaultUnit);

                wfPrinterProp.Value.PaperSettings.FixedLengthSize = UnitConverter.Convert(wfPrinterProp.Value.PaperSettings.FixedLengthSize, aWorkflow.Unit, _defaultUnit);

                wfPrinterProp.Value.PaperSettings.PrinterTopMargin = UnitConverter.Convert(wfPrinterProp.Value.PaperSettings.PrinterTopMargin, aWorkflow.Unit, _defaultUnit);
                wfPrinterProp.Value.PaperSettings.PrinterLeftMargin = UnitConverter.Convert(wfPrinterProp.Value.PaperSettings.PrinterLeftMargin, aWorkflow.Unit, _defaultUnit);
                wfPrinterProp.Value.PaperSettings.PrinterBottomMargin = UnitConverter.Convert(wfPrinterProp.Value.PaperSettings.PrinterBottomMargin, aWorkflow.Unit, _defaultUnit);
                wfPrinterProp.Value.PaperSettings.PrinterRightMargin = UnitConverter.Convert(wfPrinterProp.Value.PaperSettings.PrinterRightMargin, aWorkflow.Unit, _defaultUnit);

                wfPrinterProp.Value.PaperSettings.BorderlessTopMargin = UnitConverter.Convert(wfPrinterProp.Value.PaperSettings.BorderlessTopMargin, aWorkflow.Unit, _defaultUnit);
                wfPrinterProp.Value.PaperSettings.BorderlessLeftMargin = UnitConverter.Convert(wfPrinterProp.Value.PaperSettings.BorderlessLeftMargin, aWorkflow.Unit, _defaultUnit);
                wfPrinterProp.Value.PaperSettings.BorderlessBottomMargin = UnitConverter.Convert(wfPrinterProp.Value.PaperSettings.BorderlessBottomMargin, aWorkflow.Unit, _defaultUnit);
                wfPrinterProp.Value.PaperSettings.BorderlessRightMargin = UnitConverter.Convert(wfPrinterProp.Value.PaperSettings.BorderlessRightMargin, aWorkflow.Unit, _defaultUnit);
            }
        }

        /// <summary>
        /// Converts the values of the label to the default unit
        /// </summary>
        /// <param name="orgUnit">The original unit</param>
        /// <param name="label">The label</param>
        /// <returns>The result of the conversion</returns>
        private IQuarorioResult ChangeLabel(LengthUnit orgUnit, ILabel label)
        {
            // Early return keeps the label untouched when both the workflow unit and the logo's
            // own unit already match.
            if (orgUnit == _defaultUnit && label.CustomerLogoUnit == _defaultUnit)
            {
                // This return is reached only when both units already match. If just one matches,
                // all three values still go through the converter, including a default-to-default
                // conversion for the side that already matched.
                return QuarorioResultFactory.GetSuccess();
            }
            // The set height follows orgUnit, which is the workflow unit passed in.
            label.LabelSetHeight = UnitConverter.Convert(label.LabelSetHeight,
                    orgUnit, _defaultUnit);
            // The logo width and height use CustomerLogoUnit as their source, which is independent
            // of orgUnit.
            label.CustomerLogoWidth = UnitConverter.Convert(label.CustomerLogoWidth,
                    label.CustomerLogoUnit, _defaultUnit);
            label.CustomerLogoHeight = UnitConverter.Convert(label.CustomerLogoHeight,
                    label.CustomerLogoUnit, _defaultUnit);
            // The logo unit is set to the default only after its width and height were converted
            // from the logo's own unit.
            label.CustomerLogoUnit = _defaultUnit;

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Converts the values of the frame to the default unit
        /// </summary>
        /// <param name="unit">The original unit</param>
        /// <param name="frame">The frame</param>
        /// <returns>The result of the conversion</returns>
        private IQuarorioResult ChangeFrame(LengthUnit unit, IFrame frame)
        {
            // Unlike ChangeLabel, a single unit check decides everything here: when the workflow
            // is already in the default unit, neither area is touched.
            if (unit == _defaultUnit)
            {
                return QuarorioResultFactory.GetSuccess();
            }
            // A missing NettoMark is skipped; when present, its four edges convert from the
            // workflow unit.
            if (frame.NettoMark != null)
            {
                frame.NettoMark.Left = UnitConverter.Convert(frame.NettoMark.Left,
                        unit, _defaultUnit);
                frame.NettoMark.Right = UnitConverter.Convert(frame.NettoMark.Right,
                        unit, _defaultUnit);
                frame.NettoMark.Top = UnitConverter.Convert(frame.NettoMark.Top,
                        unit, _defaultUnit);
                frame.NettoMark.Bottom = UnitConverter.Convert(frame.NettoMark.Bottom,
                        unit, _defaultUnit);
            }

            // PaperTintArea follows the same rule: its corners X0, X1, Y0 and Y1 are converted
            // only when the area is present.
            if (frame.PaperTintArea != null)
            {
                frame.PaperTintArea.X0 = UnitConverter.Convert(frame.PaperTintArea.X0,
                                         unit, _defaultUnit);
                frame.PaperTintArea.X1 = UnitConverter.Convert(frame.PaperTintArea.X1,
                                         unit, _defaultUnit);
                frame.PaperTintArea.Y0 = UnitConverter.Convert(frame.PaperTintArea.Y0,
                                         unit, _defaultUnit);
                frame.PaperTintArea.Y1 = UnitConverter.Convert(frame.PaperTintArea.Y1,
                                         unit, _defaultUnit);
            }

            // ChangeFrame returns success on every path, as ChangeLabel does, so the Succeeded
            // checks in VisitWorkflowIntern pass on through for both.
            return QuarorioResultFactory.GetSuccess();
        }
    }
}
