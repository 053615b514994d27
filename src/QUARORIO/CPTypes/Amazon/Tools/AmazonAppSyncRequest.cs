/*
 * Sends signed GraphQL requests to an AppSync endpoint with the keys of an AmazonModule, and
 * uploads files to S3 with the per-file credentials an order returns. The module is either given
 * to the constructor or loaded from the status provider's serialized module list. GetCertificate
 * and CreateOrder each call CheckCredentials first, which reloads credentials if they are missing
 * and throws if none are found. CreateOrder's file entries carry the bucket, key and keys that
 * Upload needs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using AWSSignatureV4_S3_Sample.Util;
using Amazon;
using Amazon.S3;
using Amazon.S3.Model;
using Amazon.S3.Transfer;
using QUARORIO.CP.Amazon;
using Newtonsoft.Json;
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.Pool.Data;
using QUARORIO.ServiceTools;

namespace QUARORIO.CPTypes.Amazon.Tools
{
    public class AmazonAppSyncRequest
    {
        private AmazonServiceSettingsBase _settings;
        private AmazonModule _module;
        private IStatusProvider _provider;

        private AmazonAppSyncRequest()
        {
            _settings = new AmazonServiceSettingsBase();
        }

        public AmazonAppSyncRequest(AmazonModule module) : this()
        {
            _module = module;
        }

        internal AmazonAppSyncRequest(IStatusProvider provider) : this()
        {
            _provider = provider;
        }

        private bool HasCredentials()
        {
            if (_module != null && !string.IsNullOrEmpty(_module.AwsSecretKey) &&
                !string.IsNullOrEmpty(_module.AwsAccessKey))
            {
                return true;
            }

            return false;
        }

        public bool Init()
        {
            var module = LoadCredentials();
            // Up to three more loads after the first, stopping at the first non-null module: with
            // i = 3, 2 and 1 a load runs and i drops, so at most four loads in all.
            for (var i = 3; module == null && i > 0 ; module = LoadCredentials(), i--) {}
            

            // If every load fails, the module already held is kept. The result can still be false
            // when a module is found but its keys are empty; AwsToken is not checked.
            _module = module ?? _module;
            return HasCredentials();
        }

        private void CheckCredentials()
        {
            // Init runs only when the current module lacks an access or secret key.
            if (!HasCredentials() && !Init())
            {
                throw new UnauthorizedAccessException("Not authorized to create order.");
            }
        }

        private AmazonModule LoadCredentials()
        {
            // Takes the first AmazonModule in the list, or null if the list has none.
            return (ModuleSerializer.Create(_provider.GetStatus())).Modules.Find(m => m is AmazonModule) as AmazonModule;
        }

        public AmazonGetCertificateRoot GetCertificate(string flowId)
        {
            CheckCredentials();

            // JsonConvert.ToString quotes and escapes the id, so "abc" gives `input: { flowId:
            // "abc" } `. A null or empty id gives an empty input object.
            string flowIdStr = string.IsNullOrEmpty(flowId) ? string.Empty : "flowId: " + JsonConvert.ToString(flowId);
            GraphQLQuery query = new GraphQLQuery()
            {
                Command = "getCertificate",
                InputParameter = $"input: {{ {flowIdStr} }} ",
                ResultParameters = new List<string>() { "id", "certificate" }
            };
          
            var result = HttpHelpers.InvokeSecurePostHttpRequest<AmazonGetCertificateRoot>(new Uri(_module.AwsJobSyncUri), query.Query, _settings.AmazonRegion, _module.AwsAccessKey, _module.AwsSecretKey, _module.AwsToken);
            return result;
        }

        public AmazonCreateOrderRoot CreateOrder(AmazonCreateOrder orderData)
        {
            CheckCredentials();
            // Overwrites the caller's cpId with the module's user id before the order is
            // serialized.
            orderData.cpId = _module.AwsUserId;

            GraphQLMutation2 query = new GraphQLMutation2()
            {
                Command = "cpCreateOrder",
                InputParameter = "input: " + GraphQLRequest.ToGraphQLInput(orderData),
                ResultParameters = new List<string>()
                {
                    "succeeded",
                    "message",
                    "orderId",
                    "encryptionData",
                    "encryptionCertId",
                    "files { fileMetaData { bucket key FileName FileType FileSize MD5Checksum } multipart { accessKeyId secretAccessKey sessionToken} }"

                }
            };
            var result = HttpHelpers.InvokeSecurePostHttpRequest<AmazonCreateOrderRoot>(new Uri(_module.AwsJobSyncUri), query.Query, _settings.AmazonRegion, _module.AwsAccessKey, _module.AwsSecretKey, _module.AwsToken);
            return result;
        }

        public void Upload(string filePathName, AmazonCreateOrderFilesResult file)
        {
            // Uses the credentials returned for this file and AmazonRegion2, not the module keys
            // or the AppSync region, so no credential check runs here.
            var client = new AmazonS3Client(file.multipart.accessKeyId, file.multipart.secretAccessKey, file.multipart.sessionToken, _settings.AmazonRegion2);

            var s3 = new TransferUtility(client);
            using (var fileToUpload = new FileStream(filePathName, FileMode.Open, FileAccess.Read))
            {
                s3.Upload(fileToUpload, file.fileMetaData.bucket, file.fileMetaData.key);
            }
        }
    }
}
