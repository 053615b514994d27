namespace QUARORIO.CacheStructure.Controllers
{
    /// <summary>
    /// A job label wrapped for placement: the frame wrapper members together with the label's
    /// active flag.
    /// </summary>
    public interface ILabelWrapper : IFrameWrapper, ILabelWrapperBase
    {
    }
}
