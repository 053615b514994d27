/*
 * File strategy with a flag to skip the Amazon S3 cloud source.
 */
namespace QUARORIO.CPTypes.FileLoadService
{
    public interface IFileLoadServiceFileStrategy : IFileLoadServiceStrategy
    {
        bool SkipAmazonS3CloudSource { get; set; }
    }
}
