/*
 * Describes an action exchanged as JSON: its type, its parameter list and three string fields for
 * a cp id, a creation value and an id.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace QUARORIO.CP.Amazon.Interfaces
{
    public interface IAmazonAction
    {
        [JsonProperty("action")]
        ActionType action { get; set; }

        [JsonProperty("actionParams")]
        List<ActionParams> actionParams { get; set; }
        string cpId { get; set; }
        string created { get; set; }
        string id { get; set; }
    }
}
