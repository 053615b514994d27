/*
 * Defines a visitor contract with one visit method for each of four workflow element kinds, each
 * returning an IQuarorioResult.
 */
#region using

using System.Runtime.InteropServices;

#endregion

namespace QUARORIO.Workflow
{
	/// <summary>
	/// ComVisible(false) keeps this interface out of the COM type information.
	/// </summary>
	[ComVisible(false)]
	internal interface IVisitor
	{
		QUARORIO.CPTypes.QuarorioResult.IQuarorioResult VisitHotfolder(Hotfolder aHotfolder);
		QUARORIO.CPTypes.QuarorioResult.IQuarorioResult VisitWorkflow(WorkflowDef aWorkflow);
		QUARORIO.CPTypes.QuarorioResult.IQuarorioResult VisitFilterTemplate(FilterTemplate aFilterTemplate);
		QUARORIO.CPTypes.QuarorioResult.IQuarorioResult VisitNestingTemplate(QUARORIO.Nesting.NestingTemplate aNestingTemplate);
	}
}
