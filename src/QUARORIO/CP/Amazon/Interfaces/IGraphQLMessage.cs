/*
 * Exposes a GraphQL message's query text as a read-only property.
 */
namespace QUARORIO.CP.Amazon.Interfaces
{
    public interface IGraphQLMessage
    {
        string Query { get; }
    }
}
