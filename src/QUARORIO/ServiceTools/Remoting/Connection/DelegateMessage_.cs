/*
 * Handler signature for the pipe servers, mapping a deserialized request to a response.
 */
namespace QUARORIO.ServiceTools.Remoting.Connection
{
    public delegate PipeResponse<V> DelegateMessage<T, V>(T reply);
}
