/*
 * Visitor over a job that holds a system handle and two check flags, geometric and colorimetric.
 * Create is the null-tolerant way to build one with chosen flags, while the constructor demands a
 * system. Start returns success straight away and does not visit any element.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Controllers;
using System;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Caching.JobElements;


namespace QUARORIO.CacheStructure.Controllers
{
    class ImageStateVisitor : IVisitorLauncher<IJob>, IVisitor
    {
        #region Fields

        private ICPSystem _cpSystem;
        /// <summary>
        /// Both checks default to on; only Create can turn either one off.
        /// </summary>
        private bool _geometricalCheck = true;
        private bool _colorimetricalCheck = true;
        #endregion

        #region Constructors

        /// <summary>
        /// A null system makes the constructor throw. Create checks for null first and returns null
        /// instead.
        /// </summary>
        public ImageStateVisitor(ICPSystem cpSystem)
        {
            if (cpSystem == null)
                throw new NullReferenceException();
            _cpSystem = cpSystem;
            _colorimetricalCheck = true;
        }

        /// <summary>
        /// The object initializer runs after the constructor, so the flags passed in replace the
        /// constructor's defaults. Example: Create(sys, false, true) gives a visitor with the
        /// geometric check off and the colorimetric check on.
        /// </summary>
        public static ImageStateVisitor Create(ICPSystem cpSystem, bool geometricalCheck, bool colorimetricalCheck)
        {
            if (cpSystem == null)
                return null;
            return new ImageStateVisitor(cpSystem) { _geometricalCheck = geometricalCheck, _colorimetricalCheck = colorimetricalCheck };
        }

        #endregion

        #region IVisitorLauncher Members

        /// <summary>
        /// The job argument is not read; the result is success for any input, including null.
        /// </summary>
        public IQuarorioResult Start(IJob job)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        #endregion

        #region IVisitor Members

        public IQuarorioResult VisitJobRoot(QUARORIO.Caching.JobElements.JobRoot jobRoot)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IQuarorioResult VisitJob(QUARORIO.Caching.JobElements.Job job)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IQuarorioResult VisitFrame(QUARORIO.Caching.JobElements.Frame frame)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IQuarorioResult VisitImage(QUARORIO.Caching.JobElements.ImageDef image)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IQuarorioResult VisitStrip(QUARORIO.Caching.JobElements.Strip strip)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IQuarorioResult VisitJobStrip(QUARORIO.Caching.JobElements.JobStrip jobStrip)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IQuarorioResult VisitLabel(QUARORIO.Caching.JobElements.Label label)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
