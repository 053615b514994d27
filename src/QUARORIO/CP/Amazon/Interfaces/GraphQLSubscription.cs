/*
 * Builds a GraphQL subscription text for one of the enum's operations. The enum member's name is
 * used as both operation and field name, dictionary entries become quoted string arguments, and a
 * selection set is added only when result fields are listed.
 */
using System;
using System.Collections.Generic;

namespace QUARORIO.CP.Amazon.Interfaces
{
    public enum SubscriptionType
    {
        onAddAction = 0,
        onAddActionBycpId = 1,
        onNewCloudChannelMappingByCpId = 2
    }

    public class GraphQLSubscription : GraphQLRequest
    {
        public Dictionary<string, string> Parameters = new Dictionary<string, string>();
        public List<string> ResultParameters = new List<string>();
        public SubscriptionType SubscriptionType;

        public override string CreateQuery()
        {
            string inputParameters = string.Empty;
            string parameters = string.Empty;

            foreach (var parameter in Parameters)
            {
                if (!string.IsNullOrEmpty(inputParameters))
                {
                    inputParameters = inputParameters + ", ";
                }

                // Entries are joined with ", ". A null value concatenates as nothing, which gives
                // an empty quoted string.
                inputParameters = inputParameters + parameter.Key + ": \"" + EscapeValue(parameter.Value) + "\"";
            }

            foreach (string resultParameter in ResultParameters)
            {
                parameters = parameters + resultParameter + " ";
            }

            string result = "subscription " + SubscriptionType.ToString() + " { " + SubscriptionType.ToString() + "( " + inputParameters +  " ) ";

            if (!string.IsNullOrEmpty(parameters))
            {
                result = result + " { " + parameters + " }";

            }

            // With onAddActionBycpId, cpId "7" and field id, the result is "subscription
            // onAddActionBycpId { onAddActionBycpId( cpId: "7" )  { id  } }".
            return result + " }";
        }

        private static string EscapeValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            // Backslashes are doubled first so that the backslashes added before quotes are not
            // doubled again.
            return value.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }
    }
}
