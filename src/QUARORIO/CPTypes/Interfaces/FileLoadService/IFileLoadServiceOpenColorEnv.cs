/*
 * Exposes the OpenColor service to file-load code through one property.
 */
namespace QUARORIO.CPTypes.Interfaces.FileLoadService
{
    public interface IFileLoadServiceOpenColorEnv
    {
        IOpenColorService OpenColorService { get; }
    }
}
