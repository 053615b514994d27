namespace AWSSignatureV4_S3_Sample.Util
{
    /// <summary>
    /// HTTP verbs of the signed requests; the name is sent as the request method.
    /// </summary>
    public enum HttpMethod
    {
        GET,
        POST
    }
}
