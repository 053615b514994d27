/*
 * Builds a GraphQL mutation text from Command, ParameterName, a dictionary of input fields and a
 * list of result fields. GraphQLRequest.Query then JSON-encodes it. Most values are quoted as
 * strings; a few known keys are written as bare literals.
 */
using System.Collections.Generic;

namespace QUARORIO.CP.Amazon.Interfaces
{
    public class GraphQLMutation : GraphQLCommandRequestBase
    {
        public Dictionary<string, string> Parameters = new Dictionary<string, string>();

        public override string CreateQuery()
        {
            var inputParameters = string.Empty;
            foreach (var pair in Parameters)
            {
                if (!string.IsNullOrEmpty(inputParameters))
                {
                    inputParameters += ", ";
                }

                // These keys are emitted unquoted and lowercased, so "True" becomes true. Values
                // of all other keys are quoted as they are, with no escaping.
                if (pair.Key == "isCalibrated" || pair.Key == "copies" || pair.Key == "succeeded")
                {
                    inputParameters += pair.Key + ": " + pair.Value.ToLower();
                }
                else
                {
                    inputParameters += pair.Key + ": \"" + pair.Value + "\"";
                }

            }

            var resultParameters = string.Empty;
            foreach (var parameter in ResultParameters)
            {
                resultParameters += parameter + " ";
            }

            // Example: Command "X", ParameterName "input", Parameters {a:"1"}, ResultParameters
            // [id] gives mutation X { X( input: { a: "1" } ) { id  } }.
            var query = "mutation " + Command + " { " + Command + "( " + ParameterName + ": { " + inputParameters + " } )";
            if (!string.IsNullOrEmpty(resultParameters))
            {
                query += " { " + resultParameters + " }";
            }

            return query + " }";
        }
    }
}
