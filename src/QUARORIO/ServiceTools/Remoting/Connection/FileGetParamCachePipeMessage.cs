/*
 * Request sent over the FileParamsCacheBridge pipe. It holds an action tag, a file name, two flags
 * and an optional data string, and PipeClient turns it into XML.
 */
namespace QUARORIO.ServiceTools.Remoting.Connection
{
    public class FileGetParamCachePipeMessage
    {
        public FileGetParamCachePipeMessage()
        { }

        public FileGetParamCacheActions ActionType { get; set; }

        public string finalFileName { get; set; }

        public bool getcompleteinfo { get; set; }

        public bool getrasterinfo { get; set; }

        public string dataString { get; set; }
    }
}
