/*
 * Recomputes the frame layout when an image with a job ticket process definition sits in a frame
 * that has an enabled proof strip. VisitJobIntern and VisitFrameIntern remember the current job
 * and frame, and VisitImageIntern reads them when it later visits an image. CorrectLayout first
 * runs the layout size visitor on the frame, then the add-on layout position visitor on the whole
 * job. Any failure stops the image visit and is returned. The parameterless constructor leaves
 * both helper visitors null, and CorrectLayout then returns a warning instead of running.
 */
using System;
using QUARORIO.Caching;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CacheStructure.Controllers.Base;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Types;
using QUARORIO.Types;
using QUARORIO.CP.SpotColors;

namespace QUARORIO.CacheStructure.Controllers
{
    using Frame = QUARORIO.Caching.JobElements.Frame;
    using Job = QUARORIO.Caching.JobElements.Job;
    #region Visitor

    internal class CompletedWorkflowProcessDefinitionVisitor : GenerousVisitorBase<CompletedWorkflowProcessDefinitionVisitor>
    {
        #region fields

        private LayoutSizeVisitor _layoutSizeVisitor;
        private IVisitorLauncher<IJob> _jobAOLayoutPosVisitor;

        private Job _job;
        private Frame _frame;
        #endregion fields

        #region constructors

        /// <summary>
        /// Leaves _layoutSizeVisitor and _jobAOLayoutPosVisitor null.
        /// </summary>
        public CompletedWorkflowProcessDefinitionVisitor()
        {
        }

        public CompletedWorkflowProcessDefinitionVisitor(CPTypes.System.IPaperPool paperPool, CPTypes.System.IPrinterPool printerPool,
                                            CPTypes.System.IUnitPool units, CPInterop.IInterop interop,
                                            Util.Interfaces.IPathTranslate pathTranslator)
        {
            // The layout size visitor is built from the unit pool's default length unit and its
            // unit dictionary.
            _layoutSizeVisitor = new LayoutSizeVisitor(units.DefaultLengthUnit, units.GetPoolDic(), interop, pathTranslator);
            _jobAOLayoutPosVisitor = new JobAddOnLayoutPositionVisitor(units, paperPool, printerPool);
        }

        #endregion constructors

        #region protected methods

        protected override CPTypes.QuarorioResult.IQuarorioResult VisitJobIntern(Job job)
        {
            // Remembered for CorrectLayout, which also requires the current frame to be a direct
            // child of this job.
            _job = job;
            return base.VisitJobIntern(job);
        }

        protected override CPTypes.QuarorioResult.IQuarorioResult VisitFrameIntern(Frame frame)
        {
            _frame = frame;
            return base.VisitFrameIntern(frame);
        }

        /// <summary>
        /// Visits the image intern.
        /// </summary>
        /// <param name="image">The image.</param>
        protected override CPTypes.QuarorioResult.IQuarorioResult VisitImageIntern(ImageDef image)
        {
            if (_frame == null)
            {
                return CPTypes.QuarorioResult.QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("Frame not found"));
            }

            // Images that are not direct children of the current frame are passed to the base
            // visit without layout correction.
            if (!_frame.ReadOnlyChildsList.Contains(image))
            {
                return base.VisitImageIntern(image);
            }

            if (image.SourceImageDescription.ProcessDefinition == null)
            {
                return base.VisitImageIntern(image);
            }

            bool hasProofStrip = false;

            #region has proof strip

            if (!hasProofStrip)
            {
                // Strips are searched anywhere in the frame's tree; the first enabled proof strip
                // ends the search.
                foreach (IStrip strip in JobTreeFilter<IStrip>.FilterJobTree(_frame))
                {
                    if (strip.Enable && strip.StripDefaultType == StripDefaultType.Proof)
                    {
                        hasProofStrip = true;
                        break;
                    }
                }
            }
                #endregion has proof strip

            // If the layout correction fails, its result is returned and the base image visit is
            // skipped.
            if (hasProofStrip)
            {
                var result = CorrectLayout();
                if (!result.Succeeded)
                {
                    return result;
                }
            }

            return base.VisitImageIntern(image);
        }
        #endregion protected methods

        #region private methods

        /// <summary>
        /// Corrects the layout.
        /// _layoutSizeVisitor has to be initialized.
        /// </summary>
        private CPTypes.QuarorioResult.IQuarorioResult CorrectLayout()
        {
            // Missing helper visitors produce a warning rather than an error.
            if (_layoutSizeVisitor == null || _jobAOLayoutPosVisitor == null)
            {
                return CPTypes.QuarorioResult.QuarorioResultFactory.GetCustomWarning("Visitors not available");
            }
            
            if (_job == null)
            {
                return CPTypes.QuarorioResult.QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("Job not found"));
            }
            
            if (_frame == null)
            {
                return CPTypes.QuarorioResult.QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("Frame not found"));
            }

            // Fails when the remembered frame is not a direct child of the remembered job.
            if (!_job.ReadOnlyChildsList.Contains(_frame))
            {
                return CPTypes.QuarorioResult.QuarorioResultFactory.GetErrorFromException(new ArgumentException("Frame not found in job"));
            }
            
            // The frame is sized first and the job's add-on positions are computed afterwards; a
            // failure in either step is returned unchanged.
            CPTypes.QuarorioResult.IQuarorioResult res = _layoutSizeVisitor.VisitFrame(_frame);
            if (!res.Succeeded)
            {
                return res;
            }
            
            res = _jobAOLayoutPosVisitor.Start(_job);
            if (!res.Succeeded)
            {
                return res;
            }

            return CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();
        }

        #endregion private methods
    }
    #endregion Visitor
}
