// Small replacement for the signer classes of Amazon's "AWS Signature Version 4" sample code
// (namespace AWSSignatureV4_S3_Sample.Signers), which no package registry serves. Written from
// what the Amazon cloud code calls: signing a request with an Authorization header (POST) or
// with query parameters (pre-signed WebSocket URL), following the published Signature Version 4
// algorithm: canonical request, string to sign, HMAC-SHA256 signing key derived from the secret
// key, date, region and service.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace AWSSignatureV4_S3_Sample.Signers
{
    /// <summary>
    /// What both signers share: the request data and the Signature Version 4 computation.
    /// </summary>
    public abstract class AWS4SignerBase
    {
        public const string SCHEME = "AWS4";
        public const string ALGORITHM = "HMAC-SHA256";
        public const string TERMINATOR = "aws4_request";
        public const string ISO8601BasicFormat = "yyyyMMddTHHmmssZ";
        public const string DateStringFormat = "yyyyMMdd";
        public const string X_Amz_Date = "X-Amz-Date";

        public Uri EndpointUri { get; set; }

        public string HttpMethod { get; set; }

        public string Service { get; set; }

        public string Region { get; set; }

        /// <summary>
        /// SHA-256, used for the payload hash and the canonical request hash. A new instance per
        /// use, so concurrent requests do not share one.
        /// </summary>
        public static HashAlgorithm CanonicalRequestHashAlgorithm
        {
            get { return SHA256.Create(); }
        }

        public static string ToHexString(byte[] data, bool lowercase)
        {
            StringBuilder sb = new StringBuilder(data.Length * 2);
            foreach (byte b in data)
            {
                sb.Append(b.ToString(lowercase ? "x2" : "X2", CultureInfo.InvariantCulture));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Percent-encodes as Signature Version 4 requires (RFC 3986 unreserved characters stay);
        /// with isPath the slashes stay as well.
        /// </summary>
        protected static string UriEncode(string data, bool isPath)
        {
            const string unreserved = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789-_.~";
            StringBuilder encoded = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(data ?? string.Empty))
            {
                char c = (char)b;
                if (unreserved.IndexOf(c) >= 0 || (isPath && c == '/'))
                {
                    encoded.Append(c);
                }
                else
                {
                    encoded.Append('%').Append(b.ToString("X2", CultureInfo.InvariantCulture));
                }
            }
            return encoded.ToString();
        }

        protected static string CanonicalizeHeaderNames(IDictionary<string, string> headers)
        {
            return string.Join(";", headers.Keys.Select(k => k.ToLowerInvariant()).OrderBy(k => k, StringComparer.Ordinal));
        }

        protected static string CanonicalizeHeaders(IDictionary<string, string> headers)
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> header in headers.OrderBy(h => h.Key.ToLowerInvariant(), StringComparer.Ordinal))
            {
                string value = string.Join(" ", (header.Value ?? string.Empty).Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                sb.Append(header.Key.ToLowerInvariant()).Append(':').Append(value).Append('\n');
            }
            return sb.ToString();
        }

        protected string CanonicalResourcePath()
        {
            string path = EndpointUri.AbsolutePath;
            return string.IsNullOrEmpty(path) ? "/" : UriEncode(path, true);
        }

        protected string CanonicalRequest(string queryString, string canonicalHeaders, string signedHeaders, string bodyHash)
        {
            return HttpMethod + "\n"
                   + CanonicalResourcePath() + "\n"
                   + queryString + "\n"
                   + canonicalHeaders + "\n"
                   + signedHeaders + "\n"
                   + bodyHash;
        }

        protected string Scope(string dateStamp)
        {
            return dateStamp + "/" + Region + "/" + Service + "/" + TERMINATOR;
        }

        protected static string StringToSign(string dateTimeStamp, string scope, string canonicalRequest)
        {
            byte[] requestHash;
            using (HashAlgorithm sha = CanonicalRequestHashAlgorithm)
            {
                requestHash = sha.ComputeHash(Encoding.UTF8.GetBytes(canonicalRequest));
            }
            return SCHEME + "-" + ALGORITHM + "\n" + dateTimeStamp + "\n" + scope + "\n" + ToHexString(requestHash, true);
        }

        protected string ComputeSignatureHex(string awsSecretKey, string dateStamp, string stringToSign)
        {
            byte[] key = Encoding.UTF8.GetBytes(SCHEME + awsSecretKey);
            key = Hmac(key, dateStamp);
            key = Hmac(key, Region);
            key = Hmac(key, Service);
            key = Hmac(key, TERMINATOR);
            return ToHexString(Hmac(key, stringToSign), true);
        }

        private static byte[] Hmac(byte[] key, string data)
        {
            using (KeyedHashAlgorithm hmac = new HMACSHA256(key))
            {
                return hmac.ComputeHash(Encoding.UTF8.GetBytes(data));
            }
        }

        protected string HostHeader()
        {
            return EndpointUri.IsDefaultPort ? EndpointUri.Host : EndpointUri.Host + ":" + EndpointUri.Port;
        }
    }

    /// <summary>
    /// Signs a request whose body is sent with it: the signature goes into the Authorization
    /// header. X-Amz-Date and Host are added to the given headers.
    /// </summary>
    public class AWS4SignerForPOST : AWS4SignerBase
    {
        /// <summary>
        /// Returns the value of the Authorization header.
        /// </summary>
        public string ComputeSignature(IDictionary<string, string> headers, string queryParameters, string bodyHash,
            string awsAccessKey, string awsSecretKey)
        {
            DateTime now = DateTime.UtcNow;
            string dateTimeStamp = now.ToString(ISO8601BasicFormat, CultureInfo.InvariantCulture);
            string dateStamp = now.ToString(DateStringFormat, CultureInfo.InvariantCulture);

            headers[X_Amz_Date] = dateTimeStamp;
            if (!headers.Keys.Any(k => string.Equals(k, "Host", StringComparison.OrdinalIgnoreCase)))
            {
                headers.Add("Host", HostHeader());
            }

            string signedHeaders = CanonicalizeHeaderNames(headers);
            string canonicalRequest = CanonicalRequest(queryParameters ?? string.Empty, CanonicalizeHeaders(headers), signedHeaders, bodyHash);
            string scope = Scope(dateStamp);
            string signature = ComputeSignatureHex(awsSecretKey, dateStamp, StringToSign(dateTimeStamp, scope, canonicalRequest));

            return SCHEME + "-" + ALGORITHM + " "
                   + "Credential=" + awsAccessKey + "/" + scope + ", "
                   + "SignedHeaders=" + signedHeaders + ", "
                   + "Signature=" + signature;
        }
    }

    /// <summary>
    /// Signs a request in its query string (a pre-signed URL). Returns the query string with the
    /// X-Amz-* authentication parameters and the signature.
    /// </summary>
    public class AWS4SignerForQueryParameterAuth : AWS4SignerBase
    {
        public string ComputeSignature(IDictionary<string, string> headers, string queryParameters, string bodyHash,
            string awsAccessKey, string awsSecretKey)
        {
            DateTime now = DateTime.UtcNow;
            string dateTimeStamp = now.ToString(ISO8601BasicFormat, CultureInfo.InvariantCulture);
            string dateStamp = now.ToString(DateStringFormat, CultureInfo.InvariantCulture);

            if (!headers.Keys.Any(k => string.Equals(k, "Host", StringComparison.OrdinalIgnoreCase)))
            {
                headers.Add("Host", HostHeader());
            }

            string signedHeaders = CanonicalizeHeaderNames(headers);
            string scope = Scope(dateStamp);

            SortedDictionary<string, string> parameters = new SortedDictionary<string, string>(StringComparer.Ordinal);
            if (!string.IsNullOrEmpty(queryParameters))
            {
                foreach (string pair in queryParameters.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] parts = pair.Split(new[] { '=' }, 2);
                    parameters[Uri.UnescapeDataString(parts[0])] = parts.Length > 1 ? Uri.UnescapeDataString(parts[1]) : string.Empty;
                }
            }
            parameters["X-Amz-Algorithm"] = SCHEME + "-" + ALGORITHM;
            parameters["X-Amz-Credential"] = awsAccessKey + "/" + scope;
            parameters["X-Amz-Date"] = dateTimeStamp;
            parameters["X-Amz-SignedHeaders"] = signedHeaders;

            string canonicalQuery = string.Join("&", parameters.Select(p => UriEncode(p.Key, false) + "=" + UriEncode(p.Value, false)));
            string canonicalRequest = CanonicalRequest(canonicalQuery, CanonicalizeHeaders(headers), signedHeaders, bodyHash);
            string signature = ComputeSignatureHex(awsSecretKey, dateStamp, StringToSign(dateTimeStamp, scope, canonicalRequest));

            return canonicalQuery + "&X-Amz-Signature=" + signature;
        }
    }
}
