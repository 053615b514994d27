using QUARORIO.CP.Amazon.Interfaces;

namespace QUARORIO.CP.Amazon
{
    /// <summary>
    /// Lists the cloud flows of this station; the selection matches AmazonFlow.
    /// </summary>
    internal class GraphQLFlowListRequest : GraphQLQuery
    {
        public override string CreateQuery()
        {
            return "query listCpFlows { listCpFlows { items { id, name } } }";
        }
    }
}
