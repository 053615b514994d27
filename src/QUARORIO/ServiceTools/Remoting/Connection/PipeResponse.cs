/*
 * Reply envelope for pipe calls: status, message text and a typed result.
 */
namespace QUARORIO.ServiceTools.Remoting.Connection
{
    public class PipeResponse<T>
    {

        public PipeResponseStatus ResponseStatus { get; set; }

        public string ResponseMessage { get; set; }

        public T ResponseResult { get; set; }

    }
}
