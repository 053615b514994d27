/*
 * Dispatches a workflow element to the visitor method that matches its kind: hotfolder, workflow,
 * filter template or nesting template, tested in that order. It returns that method's result
 * unchanged. A null visitor, a null element or any other kind of element yields an error result
 * that wraps a NotImplementedException.
 */
using System;

using LRes = QUARORIO.Localized.Resources.Properties;
using T = QUARORIO.Types;

using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.Workflow
{
    internal class VisitChildPttern
    {
        /// <summary>
        /// Each branch casts to a concrete class. An element that implements the interface but is
        /// of another class therefore throws InvalidCastException, which this method does not
        /// catch.
        /// </summary>
        public static IQuarorioResult VisitChild(IVisitor visitor, T.IWorkflowElement childElement)
        {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            if (visitor == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NotImplementedException("No implementation for this workflowElement (Visitor)"));
            }

            // The first interface that matches wins, so an element implementing several of them is
            // visited as the earliest kind in this order.
            if (childElement is T.IHotfolder) 
            {
                result = visitor.VisitHotfolder((Hotfolder)childElement);

                if (result.Succeeded == false)
                {
                    return result;
                }
                return result;
            }

            if (childElement is T.IWorkflow)
            {
                result = visitor.VisitWorkflow((WorkflowDef)childElement);

                if (result.Succeeded == false)
                {
                    return result;
                }
                return result;
            }

            if (childElement is T.IFilterTemplate)
            {
              result = visitor.VisitFilterTemplate((FilterTemplate)childElement);

                if (result.Succeeded == false)
                {
                   return result;
                }
                return result;
            }

            if (childElement is Nesting.INestingTemplate)
            {
                result = visitor.VisitNestingTemplate((Nesting.NestingTemplate)childElement);

                if (result.Succeeded == false)
                {
                    return result;
                }
                return result;
            }
            return QuarorioResultFactory.GetErrorFromException(new NotImplementedException("No implementation for this workflowElement (Visitor)"));
        }
    }
}
