/*
 * Builds the GraphQL query that lists CP actions, paged by an optional limit and next token, and
 * returns each action's id, creation time, name, CP id and parameters.
 */
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CP.Amazon.Interfaces;

namespace QUARORIO.CP.Amazon
{
    internal class GraphQLActionListRequest : GraphQLQuery
    {
        public GraphQLActionListRequest(int? limit, string nextToken = null)
        {
            InputParameter = ToGraphQLInput(limit, nextToken);
        }
        public override string CreateQuery()
        {
            // An empty input leaves out the argument parentheses.
            string inputs = string.IsNullOrEmpty(InputParameter) ? string.Empty : $"({InputParameter})";
            return "query listCpActions { listCpActions" + inputs +
                " { nextToken, items { id, created, action, cpId, actionParams { name, value } } } }";
        }
    }
}
