using System.Collections.Generic;

namespace QUARORIO.CP.Amazon.Interfaces
{
    public abstract class GraphQLCommandRequestBase : GraphQLRequest
    {
        /// <summary>
        /// The name of the command (e.g. "UpdateCalibration"
        /// </summary>
        public string Command;

        /// <summary>
        /// Inserted verbatim inside parentheses by GraphQLQuery and GraphQLMutation2.
        /// </summary>
        public string InputParameter;

        public string ParameterName;

        public List<string> ResultParameters = new List<string>();
    }
}
