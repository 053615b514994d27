/*
 * Builds a GraphQL subscription text whose operation and field name both come from the
 * SubscriptionType enum's name. Every parameter value is quoted as a string, and the parentheses
 * and selection set are omitted when empty.
 */
using System.Collections.Generic;

namespace QUARORIO.CP.Amazon.Interfaces
{
    public class GraphQLSubscription : GraphQLRequest
    {
        public Dictionary<string, string> Parameters = new Dictionary<string, string>();
        public List<string> ResultParameters = new List<string>();

        public SubscriptionType SubscriptionType;

        public override string CreateQuery()
        {
            var inputParameters = string.Empty;
            foreach (var pair in Parameters)
            {
                if (!string.IsNullOrEmpty(inputParameters))
                {
                    inputParameters += ", ";
                }

                // Unlike the mutation builders, no key is written unquoted, and values are not
                // escaped.
                inputParameters += pair.Key + ": \"" + pair.Value + "\"";
            }

            var argument = string.IsNullOrEmpty(inputParameters) ? string.Empty : "( " + inputParameters + " )";

            var resultParameters = string.Empty;
            foreach (var parameter in ResultParameters)
            {
                resultParameters += parameter + " ";
            }

            // Example: type T, Parameters {id:"5"}, ResultParameters [a] gives subscription T { T(
            // id: "5" ) { a  } }.
            var query = "subscription " + SubscriptionType + " { " + SubscriptionType + argument;
            if (!string.IsNullOrEmpty(resultParameters))
            {
                query += " { " + resultParameters + " }";
            }

            return query + " }";
        }
    }
}
