using System.Collections.Generic;

namespace QUARORIO.CP.Amazon.Interfaces
{
    /// <summary>
    /// An action requested in the cloud portal for this station (print, hold, delete a job ...).
    /// Field names are the GraphQL names.
    /// </summary>
    public class AmazonAction : IAmazonAction
    {
        public ActionType action { get; set; }
        public List<ActionParams> actionParams { get; set; }
        public string cpId { get; set; }
        public string created { get; set; }
        public string id { get; set; }
    }
}
