/*
 * Builds a GraphQL query text from the command name, optional input arguments, an optional
 * wrapping field and the requested result fields.
 */
namespace QUARORIO.CP.Amazon.Interfaces
{
    public class GraphQLQuery : GraphQLCommandRequestBase
    {
        public override string CreateQuery()
        {
            string parameters = string.Empty;
            foreach (string parameter in ResultParameters)
            {
                parameters = parameters + parameter + " ";
            }

            string inputParameters = string.IsNullOrEmpty(InputParameter) ? string.Empty : $"({InputParameter})";

            // With Command "getUser", InputParameter "id: 1", ParameterName empty and fields id,
            // name, the result is "query getUser { getUser(id: 1) { id name  } }".
            string commandResult = string.IsNullOrEmpty(ParameterName) ? parameters : $"{ParameterName} {{{parameters}}}";

            return $"query {Command} {{ {Command}{inputParameters} {{ {commandResult} }} }}";
        }
    }
}
