/*
 * Walks a job tree and starts profile creation for each image whose color process uses a
 * measurement-condition profile tied to a standard detail with a non-empty MXN. Start treats null
 * input as success and turns any exception from the traversal, including one from the profile
 * service, into an error result. Job roots, jobs and frames visit all their children and ignore
 * the children's results, so one child's failure does not stop its siblings. Strips, job strips
 * and labels are accepted and do nothing.
 */
using System;

using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;

namespace QUARORIO.CacheStructure.Controllers
{
    using Frame = QUARORIO.Caching.JobElements.Frame;
    using Job = QUARORIO.Caching.JobElements.Job;
    using Strip = QUARORIO.Caching.JobElements.Strip;
    internal class OpenColorProfileCreationVisitor : IVisitorLauncher<IJobElement>, IVisitor
    {
        /// <summary>
        /// May be null; in that case no image counts as an open-color use case.
        /// </summary>
        private readonly IStandardPool _standardPool;
        private readonly IJobOpenColorService _openColorService;
        
        public OpenColorProfileCreationVisitor(IStandardPool standardPool, IJobOpenColorService openColorService)
        {
            _standardPool = standardPool;
            _openColorService = openColorService;            
        }

        public IQuarorioResult Start(IJobElement jobElement)
        {
            if (jobElement == null)
            {
                return QuarorioResultFactory.GetSuccess();
            }
            
            try
            {
                // This is the only catch in the visitor, so an exception deep in the tree ends the
                // whole walk at this point.
                return VisitChildPattern.VisitChild(this, jobElement);
            }
            catch (Exception e)
            {
                return QuarorioResultFactory.GetErrorFromException(e);
            }
        }

        public IQuarorioResult VisitJobRoot(JobRoot jobRoot)
        {
            // Child results are discarded; the root reports success unless an exception escapes.
            foreach (IJobElement jobElement in jobRoot.ChildsList)
            {
                VisitChildPattern.VisitChild(this, jobElement);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitJob(Job job)
        {                               
            foreach (IJobElement jobElement in job.ChildsList)
            {
                VisitChildPattern.VisitChild(this, jobElement);
            }
            
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitFrame(Frame frame)
        {
            foreach (IJobElement jobElement in frame.ChildsList)
            {
                VisitChildPattern.VisitChild(this, jobElement);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitImage(ImageDef image)
        {      
            // Short-circuit evaluation means the standard pool is queried only for images whose
            // profile type is MeasurementCondition.
            if (image.ColorProcess.TypeOfProfile == ProfileType.MeasurementCondition &&
                IsOpenColorUseCase(image.ColorProcess.StandardDetailID))
            {
                // Nothing this call returns is checked, so the image visit reports success either
                // way.
                _openColorService.StartProfileCreatorsForImage(null, 
                    image, 
                    image.LastChannelOrderCreationMethod, 
                    true,
                    null);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitStrip(Strip strip)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitJobStrip(JobStrip jobStrip)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitLabel(Label label)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Resolves the detail ID to its owning standard, then reads the detail from that standard.
        /// The result is true only when each lookup succeeds and the detail's MXN is non-empty; a
        /// null pool or an empty ID gives false without any lookup.
        /// </summary>
        private Boolean IsOpenColorUseCase(Guid standardDetailId)
        {
            var isOpenColorUseCase = false;

            if (_standardPool != null && standardDetailId != Guid.Empty)
            {
                var standardIdWhereDetailBelongsTo = Guid.Empty;
                // The out value starts as Guid.Empty, so a detail that belongs to no standard
                // fails the next check.
                _standardPool.GetStandardIDForStdDetail(standardDetailId, out standardIdWhereDetailBelongsTo);

                if (standardIdWhereDetailBelongsTo != Guid.Empty)
                {
                    Standard measurementConditionStandard = _standardPool.GetStandard(standardIdWhereDetailBelongsTo);

                    if (measurementConditionStandard != null)
                    {
                        StandardDetail detail = measurementConditionStandard.GetDetail(standardDetailId);

                        if (detail != null && !String.IsNullOrEmpty(detail.MXN))
                        {
                            isOpenColorUseCase = true;
                        }
                    }
                }
            }
            
            return isOpenColorUseCase;
        }    
    }
}
