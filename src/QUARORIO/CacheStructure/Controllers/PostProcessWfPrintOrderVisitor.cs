/*
 * Extends print-order post-processing so each visited frame first rebuilds the shared image file
 * group container before the base visitor handles it.
 */
namespace QUARORIO.CacheStructure.Controllers
{
    class PostProcessWfPrintOrderVisitor : PostProcessPrintOrderVisitor
    {
        #region cntr/dest

        public PostProcessWfPrintOrderVisitor(CPInterop.IInterop interop, Db.IDBEntities db)
            : base(interop, db) { }

        #endregion cntr/dest



        public override CPTypes.QuarorioResult.IQuarorioResult VisitFrame(Caching.JobElements.Frame frame)
        {
            // The field is replaced for every frame before the base call, so anything reading it
            // during the base visit gets this frame's container.
            _imageFileGroupContainer = Helper.ImageFileGroupContainer.CreateFromFrame(frame, _db.GetDbFileSettings(),
                _interop);
            return base.VisitFrame(frame);
        }
    }
}
