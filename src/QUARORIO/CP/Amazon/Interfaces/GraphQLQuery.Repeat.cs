/*
 * Builds a GraphQL query text. The argument is optional, and when ParameterName is set, the result
 * fields are nested under that field.
 */
namespace QUARORIO.CP.Amazon.Interfaces
{
    public class GraphQLQuery : GraphQLCommandRequestBase
    {
        public override string CreateQuery()
        {
            string resultParameters = string.Empty;
            foreach (var parameter in ResultParameters)
            {
                resultParameters = resultParameters + parameter + " ";
            }

            string argument = string.IsNullOrEmpty(InputParameter) ? string.Empty : "(" + InputParameter + ")";
            // Example: Command "getX", no input, ParameterName "items", ResultParameters [id]
            // gives query getX { getX { items {id } } }.
            string parameterName = string.IsNullOrEmpty(ParameterName) ? resultParameters : ParameterName + " {" + resultParameters + "}";

            return "query " + Command + " { " + Command + argument + " { " + parameterName + " } }";
        }
    }
}
