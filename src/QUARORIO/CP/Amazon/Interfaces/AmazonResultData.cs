/*
 * Json.NET shapes for the GraphQL service's responses: each root carries an optional errors list
 * plus a data object holding a single named operation result, such as verifyOrder, cpCreateOrder
 * or getCertificate. Callers deserialize into the root that matches the query they sent.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace QUARORIO.CP.Amazon.Interfaces
{
    public class AmazonRootObjectBase
    {
        /// <summary>
        /// Filled from the response's "errors" array. It stays null when the response has none.
        /// </summary>
        [JsonProperty("errors")]
        public List<AmazonError> Errors;
    }

    public class AmazonError
    {
        [JsonProperty("message")]
        public string Message;
    }

    public class AmazonVerifyOrderRoot: AmazonRootObjectBase
    {
        [JsonProperty("data")]
        public AmazonVerifyOrderData Data;
    }

    public class AmazonCreateOrderRoot : AmazonRootObjectBase
    {
        [JsonProperty("data")]
        public AmazonCreateOrderData Data;
    }

    public class AmazonGetCertificateRoot : AmazonRootObjectBase
    {
        [JsonProperty("data")]
        public AmazonGetCertificateData Data;
    }

    public class AmazonGetCertificateData
    {
        [JsonProperty("getCertificate")]
        public AmazonGetCertificateResult Certificate;
    }

    /// <summary>
    /// Fields without JsonProperty bind by name, and Json.NET falls back to a case-insensitive
    /// match.
    /// </summary>
    public class AmazonGetCertificateResult
    {
        public string id;
        public string certificate;
    }

    public class AmazonVerifyOrderData
    {
        [JsonProperty("verifyOrder")]
        public AmazonVerificationResult VerifyOrder;
    }

    public class AmazonCreateOrderData
    {
        [JsonProperty("cpCreateOrder")]
        public AmazonCreateOrderResult CreateOrder;
    }

    public class AmazonVerificationResult
    {
        public string type;
        public string result;
        public string message;
    }

    public class AmazonCreateOrderResult
    {
        /// <summary>
        /// Declared as a string, so a JSON true arrives as text, not as a bool.
        /// </summary>
        public string succeeded;
        public string orderId;
        public string message;
        public string targetCert;
        public string targetCertId;

        [JsonProperty("files")]
        public List<AmazonCreateOrderFilesResult> files;
    }

    public class AmazonCreateOrderFilesResult
    {
        [JsonProperty("fileMetaData")]
        public AmazonCreateOrderFilesMetaDataResult fileMetaData;

        public UploadMultiPartFileData multipart;
    }

    /// <summary>
    /// Temporary credential fields returned per file in the multipart section of each file result.
    /// </summary>
    public class UploadMultiPartFileData
    {
        public string accessKeyId;
        public string secretAccessKey;
        public string sessionToken;
    }
    public class AmazonCreateOrderFilesMetaDataResult
    {
        public string bucket;
        public string key;
        public string FileName;
        public string FileType;
        public string FileSize;
        public string MD5Checksum;
    }
}
