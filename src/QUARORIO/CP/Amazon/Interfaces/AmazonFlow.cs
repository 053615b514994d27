using System;
using Newtonsoft.Json;

namespace QUARORIO.CP.Amazon.Interfaces
{
    /// <summary>
    /// A flow set up in the cloud portal; locally it becomes a remote site with the flow id.
    /// </summary>
    public class AmazonFlow : IAmazonEntity
    {
        [JsonProperty("id")]
        public Guid Id { get; set; }

        public string name;
    }
}
