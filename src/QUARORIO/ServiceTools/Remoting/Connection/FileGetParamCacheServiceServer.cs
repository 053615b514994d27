/*
 * Hosts the FileParamsCacheBridge pipe and passes each incoming request to a callback as an XML
 * string. Run must be called to start listening. The callback's XML reply is parsed back into the
 * PipeResponse sent to the client, and Dispose closes the channel.
 */
using System;
using BasicTools;
using BasicTools.Logging;

namespace QUARORIO.ServiceTools.Remoting.Connection
{
    public class FileGetParamCacheServiceServer : IDisposable
    {
        public delegate string FileGetParamCacheServiceServerDel(string str);
        /// <summary>
        /// The callback receives the request serialized as XML and must return a serialized
        /// PipeResponse&lt;string&gt;. It may also return null or empty to get a default response.
        /// </summary>
        private readonly FileGetParamCacheServiceServerDel _todo;

        private PipeServer<FileGetParamCachePipeMessage, string> _serverChannel;
        private readonly string _serverName = "FileParamsCacheBridge";
        public FileGetParamCacheServiceServer(FileGetParamCacheServiceServerDel todo)
        {
            _todo = todo;
        }
        public void Run()
        {
            try
            {
                _serverChannel = new PipeServer<FileGetParamCachePipeMessage, string>();
                _serverChannel.PipeMessage += new DelegateMessage<FileGetParamCachePipeMessage, string>(MessageHandler);
                // Failures while creating or starting the listener are only logged. Run gives the
                // caller no sign of whether the server started.
                _serverChannel.Listen(_serverName);
            }
            catch (Exception e)
            {
                Logging.LogException(e);
            }
        }

        private PipeResponse<string> MessageHandler(FileGetParamCachePipeMessage message)
        {
            PipeResponse<string> result = new PipeResponse<string>();
            var stringDataFromInvokedMethod = _todo(QUARORIO.Tools.XML.GenericXmlClassSerializer<FileGetParamCachePipeMessage>.SaveXmlToString(message));
            // On a null or empty reply the new PipeResponse is returned unchanged. Its
            // ResponseStatus keeps the enum's default value, and its message and result are null.
            if (!string.IsNullOrEmpty(stringDataFromInvokedMethod))
            {
                result = QUARORIO.Tools.XML.GenericXmlClassSerializer<PipeResponse<string>>.LoadXmlFromString(stringDataFromInvokedMethod);
            }

            return result;
        }

        public void Dispose()
        {
            try
            {
                // The null-conditional call lets Dispose run before Run, or after Run failed
                // before the channel was assigned.
                _serverChannel?.Dispose();
            }
            catch (Exception e)
            {
                Logging.LogException(e);
            }
        }
    }
}
