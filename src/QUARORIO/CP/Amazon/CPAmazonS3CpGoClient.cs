using QUARORIO.CP.Amazon.Interfaces;

namespace QUARORIO.CP.Amazon
{
    /// <summary>
    /// Storage client for the cloud (GO) bucket of the configured stage (job previews).
    /// </summary>
    public class CPAmazonS3CpGoClient : CPAmazonS3CustomClient
    {
        public CPAmazonS3CpGoClient(IAmazonAuth auth) : base(auth.Settings.AmazonCpGoBucket, auth)
        {
        }
    }
}
