/*
 * Exposes the Amazon S3 profile used by file-load code.
 */
namespace QUARORIO.CPTypes.Interfaces.FileLoadService
{
    public interface IFileLoadServiceAmazonS3Env
    {
        ICPAmazonS3 AmazonS3Profile { get; }
    }
}
