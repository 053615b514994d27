/*
 * Reads from an Amazon S3 store: it lists the keys under a prefix, checks whether a key exists and
 * downloads one key to a local path.
 */
using System.Collections.Generic;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CPTypes.Interfaces.EntityUpdateSystem
{
    public interface ICPAmazonS3
    {
        List<string> GetKeys(string keyPrefix);
        IQuarorioResult KeyExists(string keyPrefix);
        IQuarorioResult DownloadFile(string key, string pathForDownloadedContent);
    }
}
