/*
 * Declares how workflow elements are obtained and handled: a bundler built from a CP system,
 * conversion to and from XML by interface type name, unit changes and default file types. Results
 * come back as IQuarorioResult with outputs in out parameters, except GetDefaultElementsXml, which
 * returns a bool.
 */
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.Types;

namespace QUARORIO.Workflow.Interfaces
{
    public interface IWorkflowAccessor
    {
        IBundler<IWorkflowElement> GetWorkflowBundler(ICPSystem cpSystem);
        IQuarorioResult ChangeUnit(QUARORIO.BasicTypes.Types.ScreenSizeUnit screenUnit, QUARORIO.BasicTypes.Types.LengthUnit unit, System.Collections.Generic.Dictionary<QUARORIO.BasicTypes.Types.LengthUnit, System.Guid> unitList, IWorkflowElement wfElement);
        IQuarorioResult SetDefaultFileTypes(IWorkflowElement wfElement);
        IQuarorioResult GetWorkflowElement(string interfaceType, string xml, out IWorkflowElement element);
        IQuarorioResult GetWorkflowElementXml(string interfaceType, IWorkflowElement element, out string xml);
        bool GetDefaultElementsXml(IWorkflow workflowInst, out string defJobElementsXml);
    }
}
