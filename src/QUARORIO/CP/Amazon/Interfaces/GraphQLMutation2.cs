/*
 * Builds a GraphQL mutation text whose argument is the caller's preformatted InputParameter
 * string, such as the output of GraphQLRequest.ToGraphQLInput, followed by an optional selection
 * of result fields.
 */
using System.Collections.Generic;

namespace QUARORIO.CP.Amazon.Interfaces
{
    public class GraphQLMutation2 : GraphQLCommandRequestBase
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

                if (pair.Key == "isCalibrated" || pair.Key == "copies")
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

            // InputParameter is inserted verbatim. Example: Command "X", InputParameter "input:
            // {a: 1}", ResultParameters [id] gives mutation X { X( input: {a: 1}) { id  } }.
            var query = "mutation " + Command + " { " + Command + "( " + InputParameter + ")";
            if (!string.IsNullOrEmpty(resultParameters))
            {
                query += " { " + resultParameters + " }";
            }

            return query + " }";
        }
    }
}
