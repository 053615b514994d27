/*
 * Assigns to a job the spot color sets that are available for it. Start rejects a null element and
 * passes the rest to VisitChildPattern.VisitChild with this visitor. VisitJob asks the spot set
 * tool for the job's sets from the pool and prepares them. It stores them on the job only when the
 * first set is not the embedded one and the job is neither imported nor embedded. Every other
 * element visit returns success without doing anything.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using System;
using System.Collections.Generic;

namespace QUARORIO.CacheStructure.Controllers
{
    using Frame = QUARORIO.Caching.JobElements.Frame;
    using Job = QUARORIO.Caching.JobElements.Job;
    using Strip = QUARORIO.Caching.JobElements.Strip;
    class JobSpotColorSetVisitor : IVisitorLauncher<IJobElement>, IVisitor
    {
        #region [ Constants ]

        /// <summary>
        /// Internal set name that marks a job's named spot colors as embedded; a list led by such a
        /// set is not written back to the job.
        /// </summary>
        private const String _embeddedStr = "Embedded";

        #endregion

        #region [ Members ]

        /// <summary>
        /// VisitJob needs both of these and returns an error if either is null.
        /// </summary>
        ISpotSetTool _spotSetTool;
        ISpotColorPool _spotColorPool;

        #endregion

        #region [ Construction ]

        public JobSpotColorSetVisitor(ISpotSetTool spotSetTool, ISpotColorPool spotColorPool)
        {
            _spotSetTool = spotSetTool;
            _spotColorPool = spotColorPool;
        }

        #endregion
        #region [ IVisitorLauncher Member ]

        public IQuarorioResult Start(IJobElement jobElement)
        {
            if (jobElement == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException());
            }

            return VisitChildPattern.VisitChild(this, jobElement);
        }

        #endregion

        #region [ IVisitor Member ]

        /// <summary>
        /// Elements other than jobs need no spot color work and report success.
        /// </summary>
        public IQuarorioResult VisitJobRoot(JobRoot jobRoot)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitJob(Job job)
        {
            if (_spotSetTool == null || _spotColorPool == null || job == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException());
            }

            // The returned list is checked for null and emptiness further down.
            List<ISpotSetItem> spotSetItems = _spotSetTool.GetAvailableSpotSetsForJob(job, _spotColorPool, null, null);
            IJob jobAccess = job as IJob;
            if (jobAccess == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException());
            }

            // Preparation runs before the embedded check, so the sets are prepared even when they
            // end up not assigned.
            _spotSetTool.PrepareSpotSetItems(spotSetItems);

            //// extra part for embedded job
            //// if job embedded named spot colors not editable

            //// check if embedded 
            if (spotSetItems == null // jobs with no spot colors not embedded 
                || spotSetItems.Count < 1 // jobs with no spot colors not embedded 
                || (spotSetItems[0].InternalSetName != _embeddedStr)) // only the named spot color is used
            {
                // Assignment also happens for a null or empty list, which then replaces the job's
                // SpotSetItems; an imported or embedded job keeps its existing items.
                if (!jobAccess.IsImported && !jobAccess.IsEmbedded)
                {
                    jobAccess.SpotSetItems = spotSetItems;

                }
            }
            
            // Success is returned whether or not the list was assigned.
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitFrame(Frame frame)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitImage(ImageDef image)
        {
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
        #endregion
    }
}
