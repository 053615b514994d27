using Newtonsoft.Json;

namespace QUARORIO.CP.Amazon.Interfaces
{
    /// <summary>
    /// Payload of the channel mapping subscription.
    /// </summary>
    public class OnSaveChannelMapping
    {
        [JsonProperty("onNewCloudChannelMappingByCpId")]
        public AmazonChannelMappingRule amazonChannelMappingRule { get; set; }
    }
}
