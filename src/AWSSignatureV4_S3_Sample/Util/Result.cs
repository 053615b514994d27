/*
 * Response and header types for HTTP calls. HttpResponse holds a status code, message and content
 * type, with two empty strings as defaults. HttpSuccessResponse presets OK. HttpErrorResponse
 * leaves StatusCode at the enum's zero default until a caller assigns one.
 * SubscriptionWebSocketHeader gathers header values and turns them into a JSON object string.
 */
using System;
using System.Net;
using Newtonsoft.Json;

namespace AWSSignatureV4_S3_Sample.Util
{
    public abstract class HttpResponse
    {
        public HttpStatusCode StatusCode;
        public String Message = String.Empty;
        public string ContentType = String.Empty;
    }

    public class HttpSuccessResponse : HttpResponse
    {
        public HttpSuccessResponse() : base()
        {
            this.StatusCode = HttpStatusCode.OK;
        }

        /// <summary>
        /// Yields "Success: " plus the message, so an empty message gives "Success: ".
        /// </summary>
        public override string ToString()
        {
            return "Success: " + this.Message;
        }
    }

    public class HttpErrorResponse : HttpResponse
    {
        public HttpErrorResponse() : base()
        {
        }
    }

    public class SubscriptionWebSocketHeader
    {
        public string accept;

        /// <summary>
        /// JsonProperty gives a field its hyphenated header name in the JSON; fields without it,
        /// such as accept, host and Authorization, keep their field names.
        /// </summary>
        [JsonProperty("content-encoding")]
        public string contentEncoding;

        [JsonProperty("content-type")]
        public string contentType;
        public string host;

        [JsonProperty("x-amz-date")]
        public string xamzdate;

        [JsonProperty("X-Amz-Security-Token")]
        public string XAmzSecurityToken;

        public string Authorization;

        public string ToJsonString()
        {
            // Default serializer settings, so unset fields appear as null values.
            return JsonConvert.SerializeObject(this);
        }
    }
}
