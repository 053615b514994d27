namespace QUARORIO.CP.Amazon.Interfaces
{
    /// <summary>
    /// A channel mapping rule saved in the cloud for one job; its parameters name the bucket of the
    /// rule file ("channelMappingRule") and the frame ("frameId").
    /// </summary>
    public class AmazonChannelMappingRule : AmazonAction
    {
        public string jobId { get; set; }
    }
}
