namespace AWSSignatureV4_S3_Sample.Util
{
    /// <summary>
    /// AWS services a request is signed for; the name is the service name of the signature's
    /// credential scope, so it is written exactly as AWS spells it.
    /// </summary>
    public enum AWSServices
    {
        appsync
    }
}
