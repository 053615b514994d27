/*
 * Builds job trees from groups of image files in three ways: whole job lists, images added to an
 * existing job, or a single frame. Each call takes the same template, processing, RIP, printer and
 * pattern inputs and reports success or failure through its result.
 */
using System;
using System.Collections.Generic;

using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CP.Printer;
using QUARORIO.Types;
using QUARORIO.Caching.JobElements;

namespace QUARORIO.Caching.Interfaces
{
    internal interface IJobTreeBuilder
    {
        /// <summary>
        /// jobList is passed by ref, so the call can replace the caller's list as well as fill it.
        /// </summary>
        IQuarorioResult CreateJobTrees(List<ImageFileGroup> imageFileGroupList, DefaultAdditionalJobElements defaultAdditionalJobElements, PelreVan.JobTemplateParams.JobTemplateParams defJobTemplParams, ProccessingParamsIDs jobProccessingParameters, bool allowMultipleJobs, IRipProperties ripProperties, PrinterBase printer, Guid patternId, ref List<IJobRoot> jobList);

        /// <summary>
        /// job and addedFrameIDCollection are both passed by ref, so the call can replace the job
        /// and the list of added frame IDs.
        /// </summary>
        IQuarorioResult AddImagesToJobTree(List<ImageFileGroup> imageFileGroupList, DefaultAdditionalJobElements defaultAdditionalJobElements, PelreVan.JobTemplateParams.JobTemplateParams defJobTemplParams, ProccessingParamsIDs jobProccessingParameters, IRipProperties ripProperties, PrinterBase printer, Guid patternId, ref IJob job, ref IList<Guid> addedFrameIDCollection);

        /// <summary>
        /// The new frame comes back through the out parameter and the outcome through the result.
        /// </summary>
        IQuarorioResult CreateFrame(ImageFileGroup imageFileGroup, DefaultAdditionalJobElements defaultAdditionalJobElements, PelreVan.JobTemplateParams.JobTemplateParams defJobTemplParams, ProccessingParamsIDs jobProccessingParameters, IRipProperties ripProperties, PrinterBase printer, IWorkflow workflowDef, Guid patternId, out IFrame frame);

        ProccessingParamsIDs JobProccessingParameters { get; set; }

        string FileSystemFolder { get; set; }

        SetInfoDelegate OperationInfo { get; set; }
    }
}
