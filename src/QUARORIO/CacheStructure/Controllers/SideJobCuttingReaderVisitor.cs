/*
 * Passes a side job and its child elements to an injected ICuttingSideJobVisitor. Start first
 * hands the side job itself to that visitor. It then dispatches each child through
 * VisitChildPattern.VisitChild back to this class, which forwards side jobs and cut images,
 * accepts layer jobs and throws for the other element types. The first failing result stops the
 * walk and is returned.
 */
using System;

using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CP.Cutting;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CacheStructure.Controllers
{
    using Frame = QUARORIO.Caching.JobElements.Frame;
    using Job = QUARORIO.Caching.JobElements.Job;
    using Strip = QUARORIO.Caching.JobElements.Strip;
    public class SideJobCuttingReaderVisitor : IVisitorLauncher<SideJob>, IVisitor, IRelatedJobsVisitor
    {
        #region fields
        /// <summary>
        /// Does the actual work; every SideJob and CutImage visit is forwarded to it.
        /// </summary>
        private ICuttingSideJobVisitor _sideJobVisitor;

        #endregion

        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SideJobCuttingReaderVisitor"/> class
        /// </summary>
        /// <param name="sideJobVisitor"> Visitor object for elements of type <see cref="SideJob"/> and <see cref="CutImage"/>.</param>
        public SideJobCuttingReaderVisitor(ICuttingSideJobVisitor sideJobVisitor)
        {
            _sideJobVisitor = sideJobVisitor;
        }
        #endregion

        #region IVisitorLauncher<SideJob> Members

        public IQuarorioResult Start(SideJob inParameters)
        {
            if (inParameters == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("inParameters"));

            // The side job itself is visited before its children, so the injected visitor sees it
            // first.
            IQuarorioResult result = VisitSideJob(inParameters);

            if (!result.Succeeded)
            {
                return result;
            }

            // Children are visited in list order; the first failure is returned and the remaining
            // children are skipped.
            foreach (IJobElement jobElement in inParameters.ChildsList)
            {
                result = VisitChildPattern.VisitChild(this, jobElement);

                if (!result.Succeeded)
                {
                    return result;
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        #endregion

        #region IVisitor Members

        public IQuarorioResult VisitJobRoot(JobRoot jobRoot)
        {
            // These element types throw a plain Exception instead of returning an error result, so
            // a child reaching them ends Start with an exception.
            throw new Exception("The method or operation is not implemented.");
        }

        public IQuarorioResult VisitJob(Job job)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IQuarorioResult VisitFrame(Frame frame)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IQuarorioResult VisitImage(ImageDef image)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IQuarorioResult VisitStrip(Strip strip)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IQuarorioResult VisitJobStrip(JobStrip jobStrip)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IQuarorioResult VisitLabel(Label label)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IQuarorioResult VisitSideJob(SideJob sideJob)
        {
            return _sideJobVisitor.VisitSideJob(sideJob);
        }

        public IQuarorioResult VisitCutImage(CutImage cutImage)
        {
            return _sideJobVisitor.VisitCutImage(cutImage);
        }

        /// <summary>
        /// Layer jobs are accepted without forwarding, so they do not stop the walk.
        /// </summary>
        public IQuarorioResult VisitLayerJob(LayerJob layerJob)
        {
            return QuarorioResultFactory.GetSuccess();
        }


        #endregion
    }
}
