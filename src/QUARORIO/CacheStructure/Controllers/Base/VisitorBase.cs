using BasicTools;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CacheStructure.Controllers.Base
{
    using Frame = QUARORIO.Caching.JobElements.Frame;
    using Job = QUARORIO.Caching.JobElements.Job;
    using Strip = QUARORIO.Caching.JobElements.Strip;
    /// <summary>
    /// Visitor whose Visit methods all succeed without doing anything; subclasses override the ones
    /// they need. T is the concrete visitor type itself.
    /// </summary>
    internal class VisitorBase<T> : TraceBase<T>, IVisitor where T : VisitorBase<T>
    {
        /// <summary>
        /// parent
        /// </summary>
        protected IJobElement _currentParent;

        /// <summary>
        /// Visits a jobroot
        /// </summary>
        /// <param name="jobRoot">jobRoot to visit</param>
        /// <returns>result of the visit</returns>
        public virtual IQuarorioResult VisitJobRoot(JobRoot jobRoot)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Visits a job
        /// </summary>
        /// <param name="job">job to visit</param>
        /// <returns>result of the visit</returns>
        public virtual IQuarorioResult VisitJob(Job job)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Visits the frame
        /// </summary>
        /// <param name="frame">frame to visit</param>
        /// <returns>result of the visit</returns>
        public virtual IQuarorioResult VisitFrame(Frame frame)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Visits the image
        /// </summary>
        /// <param name="image">image to visit</param>
        /// <returns>result of the visit</returns>
        public virtual IQuarorioResult VisitImage(ImageDef image)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Visits a strip
        /// </summary>
        /// <param name="strip">strip to visit</param>
        /// <returns>result of the visit</returns>
        public virtual IQuarorioResult VisitStrip(Strip strip)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// visits jobStrip
        /// </summary>
        /// <param name="jobStrip">jobStrip to visit</param>
        /// <returns>result of the visit</returns>
        public virtual IQuarorioResult VisitJobStrip(JobStrip jobStrip)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Visits a label
        /// </summary>
        /// <param name="label">label to visit</param>
        /// <returns>result of the visit</returns>
        public virtual IQuarorioResult VisitLabel(Label label)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Visits the children of the given element, stopping at the first failed visit
        /// </summary>
        /// <param name="jobElement">element whose children are visited</param>
        protected IQuarorioResult IterateChilds(IJobElement jobElement)
        {
            // Elements that do not implement IChilds are leaves and count as a success with
            // nothing visited. The same holds when the child list is empty.
            if (jobElement is IChilds)
            {
                foreach (IJobElement item in (jobElement as IChilds).ReadOnlyChildsList)
                {
                    // Set before dispatch so the child's handlers see the child itself in
                    // _currentParent.
                    _currentParent = item;
                    IQuarorioResult r = VisitChildPattern.VisitChild(this, item);
                    if (!r.Succeeded)
                    {
                        // The first failed child ends the loop, so later siblings are not visited.
                        // _currentParent is left on the failing child, because the reset below is
                        // skipped.
                        return r;
                    }
                }
                // Restores the parent once every child has been visited, since nested calls leave
                // it pointing at the last descendant.
                _currentParent = jobElement;
            }
            return QuarorioResultFactory.GetSuccess();
        }
    }
}
