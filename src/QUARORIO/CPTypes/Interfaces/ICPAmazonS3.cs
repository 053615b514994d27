/*
 * S3 storage contract built on IAmazonAuthClient: it lists keys under a prefix, checks a key,
 * downloads, uploads from a local file, a string or a stream, and deletes. Every call except
 * GetKeys reports through an IQuarorioResult.
 */
using QUARORIO.CP.Amazon;
using QUARORIO.CPTypes.QuarorioResult;
using Amazon.S3.Model;
using System.Collections.Generic;
using System.IO;

namespace QUARORIO.CPTypes.Interfaces
{
    public interface ICPAmazonS3 : IAmazonAuthClient
    {
        List<string> GetKeys(string additionalPrefix);

        IQuarorioResult KeyExists(string keyPrefix);

        IQuarorioResult DownloadFile(string key, string pathForDownloadedContent);

        IQuarorioResult UploadLocalFile(string key, string localFilePath4Upload);

        IQuarorioResult UploadFileContent(string key, string fileContent);

        IQuarorioResult UploadFileContent(string key, Stream stream);

        IQuarorioResult DeleteFile(string key);
    }
}
