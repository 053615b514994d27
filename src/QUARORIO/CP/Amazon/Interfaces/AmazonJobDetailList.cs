/*
 * JSON wrapper holding a list of job details under the items key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace QUARORIO.CP.Amazon.Interfaces
{
    public class AmazonJobDetailList
    {
        [JsonProperty("items")]
        public List<AmazonJobDetail> Items;
    }
}
