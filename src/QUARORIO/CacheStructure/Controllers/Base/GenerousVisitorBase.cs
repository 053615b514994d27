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
    /// Base for visitors that walk the whole job tree: each public Visit method runs its
    /// overridable Intern hook and only descends into the children when that hook succeeds. T is
    /// the concrete visitor type itself.
    /// </summary>
    internal class GenerousVisitorBase<T> : VisitorBase<T>, IVisitorLauncher<IJobElement> where T : GenerousVisitorBase<T>
    {
        #region Member
        /// <summary>
        /// Holds the result of the latest step and is overwritten by every Visit method, so after a
        /// walk it is the value that Start returns.
        /// </summary>
        protected IQuarorioResult _result = QuarorioResultFactory.GetSuccess();
        #endregion //Member

        #region PublicMethods

        /// <summary>
        /// Runs the pre-visit hook, the walk from the given element and the post-visit hook in that
        /// order. Each step runs only if the previous one succeeded, so HandlePostVisit is skipped
        /// after any failure and the first failure is returned.
        /// </summary>
        public IQuarorioResult Start(IJobElement jobElement)
        {
            // Set before HandlePreVisit so the hook already sees the start element as the current
            // parent.
            _currentParent = jobElement;
            _result = HandlePreVisit();

            if (_result.Succeeded)
            {
                // Dispatches on the concrete element type, so the walk may start at any level of
                // the tree, not only at a JobRoot.
                _result = VisitChildPattern.VisitChild(this, jobElement);

                if (_result.Succeeded)
                {
                    _result = HandlePostVisit();
                }
            }
            return _result;
        }

        #endregion Public Methods

        #region VisitorMethods
        /// <summary>
        /// Visits a jobroot
        /// </summary>
        /// <param name="jobRoot">jobRoot to visit</param>
        /// <returns>result of the visit</returns>
        public override IQuarorioResult VisitJobRoot(JobRoot jobRoot)
        {
            // A failed hook stops descent into this element's children and its result is passed
            // back to the caller, which stops iterating its own siblings in turn.
            _result = VisitJobRootIntern(jobRoot);
            if (_result.Succeeded)
            {
                // Children are visited only after the element itself, so the walk is pre-order: a
                // parent's hook always runs before any hook of its children.
                _result = IterateChilds(jobRoot);
            }
            return _result;
        }

        /// <summary>
        /// Visits a job
        /// </summary>
        /// <param name="job">job to visit</param>
        /// <returns>result of the visit</returns>
        public override IQuarorioResult VisitJob(Job job)
        {
            _result = VisitJobIntern(job);
            if (_result.Succeeded)
            {
                _result = IterateChilds(job);
            }
            return _result;
        }

        /// <summary>
        /// Visits the frame
        /// </summary>
        /// <param name="frame">frame to visit</param>
        /// <returns>result of the visit</returns>
        public override IQuarorioResult VisitFrame(Frame frame)
        {
            _result = VisitFrameIntern(frame);
            if (_result.Succeeded)
            {
                _result = IterateChilds(frame);
            }
            return _result;
        }

        /// <summary>
        /// Visits the image
        /// </summary>
        /// <param name="image">image to visit</param>
        /// <returns>result of the visit</returns>
        public override IQuarorioResult VisitImage(ImageDef image)
        {
            _result = VisitImageIntern(image);
            if (_result.Succeeded)
            {
                _result = IterateChilds(image);
            }
            return _result;
        }

        /// <summary>
        /// Visits a strip
        /// </summary>
        /// <param name="strip">strip to visit</param>
        /// <returns>result of the visit</returns>
        public override IQuarorioResult VisitStrip(Strip strip)
        {
            _result = VisitStripIntern(strip);
            if (_result.Succeeded)
            {
                _result = IterateChilds(strip);
            }
            return _result;
        }

        /// <summary>
        /// visits jobStrip
        /// </summary>
        /// <param name="jobStrip">jobStrip to visit</param>
        /// <returns>result of the visit</returns>
        public override IQuarorioResult VisitJobStrip(JobStrip jobStrip)
        {
            _result = VisitJobStripIntern(jobStrip);
            if (_result.Succeeded)
            {
                _result = IterateChilds(jobStrip);
            }
            return _result;
        }

        /// <summary>
        /// Visits a label
        /// </summary>
        /// <param name="label">label to visit</param>
        /// <returns>result of the visit</returns>
        public override IQuarorioResult VisitLabel(Label label)
        {
            _result = VisitLabelIntern(label);
            if (_result.Succeeded)
            {
                _result = IterateChilds(label);
            }
            return _result;
        }
        #endregion //VisitorMethods

        #region private methods

        /// <summary>
        /// handles actions before the visits have been started
        /// </summary>
        /// <returns>result of the actions</returns>
        protected virtual IQuarorioResult HandlePreVisit()
        {
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// handles the actions after all visits are done
        /// </summary>
        /// <returns>result of the actions</returns>
        protected virtual IQuarorioResult HandlePostVisit()
        {
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Visits a jobroot
        /// </summary>
        /// <param name="jobRoot">jobRoot to visit</param>
        /// <returns>result of the visit</returns>
        protected virtual IQuarorioResult VisitJobRootIntern(JobRoot jobRoot)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Visits a job
        /// </summary>
        /// <param name="job">job to visit</param>
        /// <returns>result of the visit</returns>
        protected virtual IQuarorioResult VisitJobIntern(Job job)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Visits the frame
        /// </summary>
        /// <param name="frame">frame to visit</param>
        /// <returns>result of the visit</returns>
        protected virtual IQuarorioResult VisitFrameIntern(Frame frame)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Visits the image
        /// </summary>
        /// <param name="image">image to visit</param>
        /// <returns>result of the visit</returns>
        protected virtual IQuarorioResult VisitImageIntern(ImageDef image)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Visits a strip
        /// </summary>
        /// <param name="strip">strip to visit</param>
        /// <returns>result of the visit</returns>
        protected virtual IQuarorioResult VisitStripIntern(Strip strip)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// visits jobStrip
        /// </summary>
        /// <param name="jobStrip">jobStrip to visit</param>
        /// <returns>result of the visit</returns>
        protected virtual IQuarorioResult VisitJobStripIntern(JobStrip jobStrip)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Visits a label
        /// </summary>
        /// <param name="label">label to visit</param>
        /// <returns>result of the visit</returns>
        protected virtual IQuarorioResult VisitLabelIntern(Label label)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        #endregion //private methods
    }
}
