/*
 * Declares the contract for maintaining workflows: visiting element connections and strips,
 * managing per-printer properties on a workflow, supplying file format filters, and refreshing a
 * workflow or element after its printer, imposition proofer or standard changes. Most operations
 * report through IQuarorioResult; those that may replace a workflow or element take it by ref, and
 * creators hand their results back through out or ref parameters.
 */
using QUARORIO.CP.Standard;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.Nesting;
using QUARORIO.Types;
using System;
using System.Collections.Generic;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.Workflow.Interfaces
{
    public interface IWorkflowManager
    {
        bool DoWeHaveProblemWithStandardAPILicence(IHotfolder hotfolder);
        IQuarorioResult VisitWorkflowConnection(IWorkflowElement element);
        IQuarorioResult VisitWorkflowStrips(IWorkflowElement element);

        IQuarorioResult CreateWorkflowPrinterProperties(Guid iPrinterId, out IWFPrinterProperties prop);
        IQuarorioResult AddWorkflowPrinterProperties(IWorkflow iWorkflow, Guid iPrinterId);
        IQuarorioResult RemoveWorkflowPrinterProperties(IWorkflow iWorkflow, Guid iPrinterId);
        Dictionary<Guid, IFileFormatFilter> GetImageFileFormatFilters();
        Dictionary<Guid, IFileFormatFilter> GetNativeFileFormatFilters();

        /// <summary>
        /// Keyed by Guid, each entry holds a list of spot set items; the property is get-only, so
        /// callers receive the dictionary but cannot assign a new one.
        /// </summary>
        Dictionary<Guid, List<ISpotSetItem>> CopyPasteSpotColorListCache { get; }


        IQuarorioResult Update1BitScreenSet(ref IWorkflowElement workflowElement);
        IQuarorioResult UpdatePrintersForColorProofStandard(ref IWorkflowElement workflowElement);
        IQuarorioResult UpdateBackground(ref IWorkflowElement workflowElement);
        /// <summary>
        /// Unlike the other printer-property members this returns nothing; the bool selects
        /// matching by printer type id, and a Standard object is passed alongside.
        /// </summary>
        void MergeWorkflowPrinterProperties(IWorkflow iWorkflow, IDictionary<Guid, IWFPrinterProperties> printersProperties, bool useMatchingByPrinterTypeId, Standard customStandard);
        IQuarorioResult UpdateWorkflowForChangedPrinter(Guid printerID, ref IWorkflow workflow);
        IQuarorioResult UpdateWorkflowForChangedImpositionProofer(Guid printerID, ref IWorkflow workflow);
        IQuarorioResult UpdateWorkflowForChangedStandard(IStandardPool standardPool, Guid standardID, ref IWorkflow workflow, bool isUpdate);
        IValidatorFactory<IWorkflowElement> CreateValidatorFactory();
        IQuarorioResult CreateNestingTemplates(LengthUnit lengthUnit, ref IList<INestingTemplate> nestingTemplateCollection);
        IQuarorioResult CreateNestingTemplateForStrategyAuto(LengthUnit lengthUnit, ref INestingTemplate nestingTemplateForStrategyAuto);

    }

}
