/*
 * Wraps Amazon S3 access for one configured bucket: it can check whether any key starts with a
 * prefix, list every key under a prefix, and download an object to a local file. Connection
 * settings live in instance fields. Init overwrites them from the "AmazonS3Settings" database
 * section and seeds the database with the current field value for any setting it lacks. Each
 * operation builds a fresh client from those fields, so Init must run before the first call for
 * stored settings to take effect. Failures come back as IQuarorioResult errors, except in GetKeys,
 * which only traces them.
 */
using System;
using System.Collections.Generic;
using Amazon.S3;
using Amazon.S3.Model;
using BasicTools.Logging;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces.EntityUpdateSystem;
using QUARORIO.Db;

namespace QUARORIO.CP.AmazonS3
{
    [Log("Update")]
    public class CPAmazonS3Client : global::BasicTools.TraceBase<CPAmazonS3Client>, ICPAmazonS3
    {
        /// <summary>
        /// Error code S3 reports when a requested object key does not exist; DownloadFile compares
        /// against it to decide whether to retry with a differently cased key.
        /// </summary>
        private const string KEY_NOT_FOUND = "NoSuchKey";

        private IDbCommon _dbCommon;
        /// <summary>
        /// These defaults stay in use until Init replaces them, and any default the database lacks
        /// is written there as its initial value.
        /// </summary>
        private string _amazonS3serviceUser = "service-user";
        private string _amazonS3serviceAccessKey = "YOUR_ACCESS_KEY";
        private string _amazonS3serviceSecretKey = "YOUR_SECRET_KEY";
        private string _amazonS3serviceBucket = "example-data-bucket";
        private string _amazonS3region = "eu-west-1";


        public CPAmazonS3Client(IDbCommon dbCommon)
        {
            _dbCommon = dbCommon;
        }

        /// <summary>
        /// Requesting at most one key is enough to decide existence: one match under the prefix
        /// gives success, and none gives a "Key not found." custom error. Any exception, such as a
        /// network or credential failure, becomes an error result instead.
        /// </summary>
        public IQuarorioResult KeyExists(string prefix)
        {
            IQuarorioResult quarorioResult;
            try
            {
                var request = new ListObjectsRequest
                {
                    BucketName = _amazonS3serviceBucket,
                    Prefix = prefix,
                    MaxKeys = 1
                };

                using (var client = CreateClient())
                {
                    var response = client.ListObjects(request);

                    if (response.S3Objects.Count > 0)
                    {
                        quarorioResult = QuarorioResultFactory.GetSuccess();
                    }
                    else
                    {
                        // Returning from inside the using block still disposes the client.
                        return QuarorioResultFactory.GetCustomError("Key not found.");
                    }
                }
            }
            catch (Exception exception)
            {
                quarorioResult = QuarorioResultFactory.GetErrorFromException(exception);
            }

            return quarorioResult;
        }


        /// <summary>
        /// Gets all keys from a bucket which begin with the prefix
        /// </summary>
        /// <param name="prefix"></param>
        /// <returns>A list of all matched keys</returns>
        public List<string> GetKeys(string prefix)
        {
            var keys = new List<string>();

            try
            {
                var request = new ListObjectsRequest
                {
                    BucketName = _amazonS3serviceBucket,
                    Prefix = prefix
                };

                using (var client = CreateClient())
                {
                    ListObjectsResponse response;
                    // S3 returns listings in pages, so this loop keeps requesting until a response
                    // is not truncated, then sets request to null to end.
                    do
                    {
                        response = client.ListObjects(request);

                        //Process response.
                        foreach (S3Object entry in response.S3Objects)
                        {
                            keys.Add(entry.Key);
                        }

                        //If response is truncated, set the marker to retrieve the next (no more than 1000) keys.
                        if (response.IsTruncated)
                        {
                            request.Marker = response.NextMarker;
                        }
                        else
                        {
                            request = null;
                        }

                    } while (request != null);
                }
            }
            catch (Exception e)
            {
                // Errors are only traced, so the caller receives whatever keys were collected
                // before the failure; an empty list can mean either no matches or a failed
                // listing.
                Trace(TraceLevels.Info, $"Problem with access to Amazon S3, exception message is: {e.Message}");
            }

            return keys;
        }

        /// <summary>
        /// Downloads a file from AmazonS3 bucket in the certain place
        /// </summary>
        /// <param name="key">a case-sensitive key in bucket which defines a file to be downloaded</param>
        /// <param name="pathForDownloadedContent">a file path on the machine where the downloaded content to be stored</param>
        /// <returns></returns>
        public IQuarorioResult DownloadFile(string key, string pathForDownloadedContent)
        {
            IQuarorioResult quarorioResult;
            try
            {
                using (var client = CreateClient())
                {
                    var request = new GetObjectRequest
                    {
                        BucketName = _amazonS3serviceBucket,
                        Key = key
                    };

                    GetObjectResponse response = client.GetObject(request);
                    response.WriteResponseStreamToFile(pathForDownloadedContent);

                    Trace(TraceLevels.Verbose, $"Downloaded file from Amazon S3: {key}");

                    quarorioResult = QuarorioResultFactory.GetSuccess();
                }
            }
            catch (AmazonS3Exception s3Exception)
            {
                if (s3Exception.ErrorCode == KEY_NOT_FOUND)
                {
                    // try to download again with the right case sensitivity
                    var prefix = key.Split('/')[0];
                    // The listing prefix is the first path segment and is still matched
                    // case-sensitively by S3. For example, for key "Docs/Report.PDF" it lists
                    // everything starting with "Docs", where an existing "Docs/report.pdf" would
                    // match.
                    var keys = GetKeys(prefix);
                    foreach (string existingKey in keys)
                    {
                        // The first key equal when both are lowercased wins, and a recursive
                        // download of that exact key supplies the result.
                        if (key.ToLowerInvariant().Equals(existingKey.ToLowerInvariant()))
                        {
                            quarorioResult = DownloadFile(existingKey, pathForDownloadedContent);
                            return quarorioResult;
                        }
                    }
                }

                // When no differently cased key matches, or the error was something other than a
                // missing key, the original S3 error is returned with "Amazon S3: " prefixed to
                // its user message.
                quarorioResult = QuarorioResultFactory.GetErrorFromException(s3Exception);
                quarorioResult.UserMessage = "Amazon S3: " + quarorioResult.UserMessage;
            }
            catch (Exception exception)
            {
                quarorioResult = QuarorioResultFactory.GetErrorFromException(exception);
                quarorioResult.UserMessage = "Amazon S3: " + quarorioResult.UserMessage;
            }

            return quarorioResult;
        }

        /// <summary>
        /// Reloads credentials, bucket and region from the database; because clients are created
        /// per call, later operations pick up the new values.
        /// </summary>
        public void Init()
        {
            ReloadAmazonS3CredentialsFromDatabase();
        }

        public override string ToString()
        {
            return "AmazonS3";
        }

        private void ReloadAmazonS3CredentialsFromDatabase()
        {
            GetSettingFromDb(ref _amazonS3serviceUser, "User");
            GetSettingFromDb(ref _amazonS3serviceAccessKey, "AccessKey");
            GetSettingFromDb(ref _amazonS3serviceSecretKey, "SecretKey");
            GetSettingFromDb(ref _amazonS3serviceBucket, "Bucket");
            GetSettingFromDb(ref _amazonS3region, "Region");
        }

        /// <summary>
        /// Copies the stored value into the referenced field when the read succeeds; otherwise the
        /// field keeps its value and that value is written under the key, so the next Init finds
        /// it.
        /// </summary>
        private void GetSettingFromDb(ref string setting, string key)
        {
            string reloadedSetting = String.Empty;
            if (_dbCommon.ReadDbInfo("AmazonS3Settings", key, out reloadedSetting))
            {
                setting = reloadedSetting;
            }
            else
            {
                _dbCommon.WriteDbInfo("AmazonS3Settings", key, setting);
            }
        }

        /// <summary>
        /// Creates a new client from the current field values, resolving the region by its system
        /// name, e.g. "eu-west-1"; each caller disposes it with using.
        /// </summary>
        private AmazonS3Client CreateClient()
        {
            return new AmazonS3Client(_amazonS3serviceAccessKey, _amazonS3serviceSecretKey, global::Amazon.RegionEndpoint.GetBySystemName(_amazonS3region));
        }
    }
}
