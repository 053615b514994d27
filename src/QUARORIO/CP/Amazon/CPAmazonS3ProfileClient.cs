using QUARORIO.CP.Amazon.Interfaces;

namespace QUARORIO.CP.Amazon
{
    /// <summary>
    /// Storage client for the profile bucket of the configured stage.
    /// </summary>
    public class CPAmazonS3ProfileClient : CPAmazonS3CustomClient
    {
        public CPAmazonS3ProfileClient(IAmazonAuth auth) : base(auth.Settings.AmazonProfileBucket, auth)
        {
        }
    }
}
