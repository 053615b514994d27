/*
 * Sends cache requests to the pipe named FileParamsCacheBridge. Each public method builds one
 * FileGetParamCachePipeMessage with its own action tag, sends it through a PipeClient that all
 * calls share, and reduces the PipeResponse to a bool or a string. Because the client is shared, a
 * connect timeout in one method starts PipeClient's reconnect throttle for this pipe name. Any
 * call made to the same pipe inside that window then fails at once, whichever method makes it.
 */
namespace QUARORIO.ServiceTools.Remoting.Connection
{
    public class FileGetParamCacheServiceClient
    {
        private readonly PipeClient<FileGetParamCachePipeMessage, string> _pipeClient;
        private string _serverName = "FileParamsCacheBridge";

        public FileGetParamCacheServiceClient()
        {
            _pipeClient = new PipeClient<FileGetParamCachePipeMessage, string>();
        }

        public bool StoreDataClient(string finalFileName, bool getcompleteinfo, bool getrasterinfo, string finalData)
        {
            FileGetParamCachePipeMessage message = new FileGetParamCachePipeMessage
            {
                ActionType = FileGetParamCacheActions.StoreData,
                finalFileName = finalFileName,
                getcompleteinfo = getcompleteinfo,
                getrasterinfo = getrasterinfo,
                dataString = finalData
            };
            // The third argument is the connect timeout in milliseconds. PipeClient also uses it
            // as the length of the no-reconnect window after a timeout.
            PipeResponse<string> result = _pipeClient.Send(message, _serverName, 1007);
            return result.ResponseStatus == PipeResponseStatus.Success;
        }

        public bool RemoveDataFromFileClient(string finalFileName)
        {
            // Only the file name is sent. Both flags keep their default false and dataString stays
            // null.
            FileGetParamCachePipeMessage message = new FileGetParamCachePipeMessage { ActionType = FileGetParamCacheActions.RemoveDataFromFile, finalFileName = finalFileName };
            PipeResponse<string> result = _pipeClient.Send(message, _serverName, 1008);
            return result.ResponseStatus == PipeResponseStatus.Success;
        }

        public string TryGetDataClient(string finalFileName, bool getcompleteinfo, bool getrasterinfo)
        {
            FileGetParamCachePipeMessage message = new FileGetParamCachePipeMessage
            {
                ActionType = FileGetParamCacheActions.TryGetData,
                finalFileName = finalFileName,
                getcompleteinfo = getcompleteinfo,
                getrasterinfo = getrasterinfo
            };
            // The 1009 ms timeout applies here. Throttling, a connect failure or a serializer
            // error all come back as a non-Success status.
            var result = _pipeClient.Send(message, _serverName, 1009);

            // Every failure maps to string.Empty, so a caller cannot tell a failed call from a
            // successful reply whose result is empty.
            if (result.ResponseStatus != PipeResponseStatus.Success)
                return string.Empty;

            return result.ResponseResult;
        }
    }
}
