/*
 * Gives bucket listing, existence checks, download, upload and delete for a single bucket, and
 * turns failures into result objects instead of exceptions. Each call creates its own client from
 * the auth object and disposes it at the end, so no client is kept between calls. All three upload
 * forms go through Put. The other methods except GetKeys report errors through Error, which adds a
 * prefix to the user message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Amazon.S3;
using Amazon.S3.Model;
using BasicTools.Logging;
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CP.Amazon
{
    /// <summary>
    /// Storage client for one bucket, signed with the credentials of the signed-in program. Every
    /// call takes a fresh S3 client from the auth, so a renewed sign-in is used at once.
    /// </summary>
    public class CPAmazonS3CustomClient : AmazonBase, ICPAmazonS3
    {
        private readonly string _bucket;
        protected readonly IAmazonAuth _auth;

        public CPAmazonS3CustomClient(string bucket, IAmazonAuth auth)
        {
            _bucket = bucket;
            _auth = auth;
        }

        public string Bucket
        {
            get { return _bucket; }
        }

        /// <summary>
        /// Collects every key that starts with the prefix, page by page. On any failure it logs the
        /// error and returns the keys gathered so far, so an empty list can mean either no keys or
        /// an error.
        /// </summary>
        public List<string> GetKeys(string additionalPrefix)
        {
            var keys = new List<string>();
            try
            {
                var request = new ListObjectsRequest { BucketName = _bucket, Prefix = additionalPrefix };
                using (var client = _auth.CreateS3Client())
                {
                    ListObjectsResponse response;
                    do
                    {
                        response = client.ListObjects(request);
                        response.S3Objects.ForEach(o => keys.Add(o.Key));
                        // Each request resumes after the previous page. The loop also stops when
                        // no next marker arrives, because an empty marker would restart the
                        // listing from the first page.
                        request.Marker = response.NextMarker;
                    } while (response.IsTruncated && !string.IsNullOrEmpty(response.NextMarker));
                }
            }
            catch (Exception e)
            {
                Trace(TraceLevels.Error, "GetKeys " + additionalPrefix + ": " + e.Message);
            }
            return keys;
        }

        /// <summary>
        /// Asks for at most one key, so the check costs one small listing. Any key that merely
        /// starts with keyPrefix counts as found: "jobs/1" matches "jobs/12.json".
        /// </summary>
        public IQuarorioResult KeyExists(string keyPrefix)
        {
            try
            {
                using (var client = _auth.CreateS3Client())
                {
                    var response = client.ListObjects(new ListObjectsRequest { BucketName = _bucket, Prefix = keyPrefix, MaxKeys = 1 });
                    return response.S3Objects.Count > 0
                        ? QuarorioResultFactory.GetSuccess()
                        : QuarorioResultFactory.GetCustomError("Key not found.");
                }
            }
            catch (Exception e)
            {
                return Error(e);
            }
        }

        public IQuarorioResult DownloadFile(string key, string pathForDownloadedContent)
        {
            try
            {
                using (var client = _auth.CreateS3Client())
                using (var response = client.GetObject(new GetObjectRequest { BucketName = _bucket, Key = key }))
                {
                    // The body is written to the path before the response and client are disposed,
                    // so success is reported only after the file is written.
                    response.WriteResponseStreamToFile(pathForDownloadedContent);
                }
                Trace(TraceLevels.Verbose, "Downloaded " + key);
                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception e)
            {
                return Error(e);
            }
        }

        public IQuarorioResult UploadLocalFile(string key, string localFilePath4Upload)
        {
            return Put(new PutObjectRequest { BucketName = _bucket, Key = key, FilePath = localFilePath4Upload });
        }

        public IQuarorioResult UploadFileContent(string key, string fileContent)
        {
            return Put(new PutObjectRequest { BucketName = _bucket, Key = key, ContentBody = fileContent });
        }

        public IQuarorioResult UploadFileContent(string key, Stream stream)
        {
            return Put(new PutObjectRequest { BucketName = _bucket, Key = key, InputStream = stream });
        }

        /// <summary>
        /// S3 accepts a delete for a key that is missing, so success does not prove the object
        /// existed.
        /// </summary>
        public IQuarorioResult DeleteFile(string key)
        {
            try
            {
                using (var client = _auth.CreateS3Client())
                {
                    client.DeleteObject(new DeleteObjectRequest { BucketName = _bucket, Key = key });
                }
                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception e)
            {
                return Error(e);
            }
        }

        /// <summary>
        /// All uploads share this path. It opens a client, sends the request and logs the key at
        /// verbose level, and it returns an error result on any exception.
        /// </summary>
        private IQuarorioResult Put(PutObjectRequest request)
        {
            try
            {
                using (var client = _auth.CreateS3Client())
                {
                    client.PutObject(request);
                }
                Trace(TraceLevels.Verbose, "Uploaded " + request.Key);
                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception e)
            {
                return Error(e);
            }
        }

        /// <summary>
        /// Builds the result from the exception and adds a prefix, so "Access Denied" becomes
        /// "Amazon S3: Access Denied".
        /// </summary>
        private IQuarorioResult Error(Exception e)
        {
            var result = QuarorioResultFactory.GetErrorFromException(e);
            result.UserMessage = "Amazon S3: " + result.UserMessage;
            return result;
        }

        public override string ToString()
        {
            return "S3 " + _bucket;
        }
    }
}
