/*
 * Sends manual normalizer requests to a named pipe on the local machine and returns the replies.
 * Each public method fills a QuarorioManualNormalizerMessage with an action type and its
 * arguments, then passes it to one shared PipeClient, which serializes it to XML and sends it with
 * the 10 s timeout. Only NormalizeJobClient turns the reply into a result object, and it builds a
 * failed result when no reply text comes back. The other three methods return the raw reply
 * string.
 */
using System;

namespace QUARORIO.ServiceTools.Remoting.Connection
{
    /// <summary>
    /// All calls share one client, so a timeout throttles every action on this pipe for 10 s.
    /// </summary>
    public class ManualNormalizerPipeClient
    {
        /// <summary>
        /// Keeps the record of the last timed-out pipe between calls, so replacing this instance
        /// resets the throttling.
        /// </summary>
        PipeClient<QuarorioManualNormalizerMessage, string> _pipeClient;
        /// <summary>
        /// Passed as serverName, which PipeClient uses as the pipe name on the local machine.
        /// </summary>
        private string _serverName = "QuarorioManualNormalizer";
        /// <summary>
        /// Used as both the 10 s connect timeout and the throttle window.
        /// </summary>
        private readonly int timeout = 10000;

        public ManualNormalizerPipeClient()
        {
            // Created once here. The null checks in the send methods create a new client only if
            // this field has become null.
            _pipeClient = new PipeClient<QuarorioManualNormalizerMessage, string>();
        }

        public QuarorioManualNormalizerResult NormalizeJobClient(String inputFileName, 
                                                            String outputLocation, 
                                                            String outputFileName,
                                                            String defaultFontDirectory, 
                                                            String normalizerPropertiesXml)
        {
            QuarorioManualNormalizerMessage message = new QuarorioManualNormalizerMessage
            {
                ActionType = ManualNormalizerActions.NormalizeJob,
                inputFileName = inputFileName,
                outputLocation = outputLocation,
                outputFileName = outputFileName,
                defaultFontDirectory = defaultFontDirectory,
                normalizerPropertiesXml = normalizerPropertiesXml
            };

            if (_pipeClient == null)
            {
                _pipeClient = new PipeClient<QuarorioManualNormalizerMessage, string>();
            }
            // Send does not throw. When the connection fails, an error is thrown or the send is
            // throttled, it returns a Failed response whose ResponseMessage holds the reason.
            PipeResponse<string> response = _pipeClient.Send(message, serverName: _serverName, TimeOut: timeout);
            // The reply text is parsed as QuarorioManualNormalizerResult XML; a failed send
            // provides no ResponseResult to parse.
            if (response.ResponseResult == null)
            {
                // The failure is reported against inputFileName with the pipe's message, for
                // example "throttling reconnects" while the throttle window is open.
                return QuarorioManualNormalizerResult.CreateFailed(inputFileName, response.ResponseMessage);
            }
            return QUARORIO.Tools.XML.GenericXmlClassSerializer<QuarorioManualNormalizerResult>.LoadXmlFromString(response.ResponseResult);
           
        }

        public string GetNormalizedFileFromCacheClient(
           String inputFileName, QuarorioManualNormalizerProperties manualNormalizerProperties)
        {
            // The properties travel as XML inside the message, made by the generic serializer.
            QuarorioManualNormalizerMessage message = new QuarorioManualNormalizerMessage
            {

                ActionType = ManualNormalizerActions.GetNormalizedFileFromCache,
                inputFileName = inputFileName,
                manualNormalizerProperties = (QUARORIO.Tools.XML.GenericXmlClassSerializer<QuarorioManualNormalizerProperties>.SaveXmlToString(manualNormalizerProperties)),
            };
            if (_pipeClient == null)
            {
                _pipeClient = new PipeClient<QuarorioManualNormalizerMessage, string>();
            }
            PipeResponse<string> response = _pipeClient.Send(message, serverName: _serverName, TimeOut: timeout);
            // The reply text is not parsed here. A failed response built by PipeClient sets no
            // ResponseResult, so the caller must handle that case.
            return response.ResponseResult;
        }
        public string InsertFileInCacheClient(
             String inputFileName, String outputFile, QuarorioManualNormalizerProperties manualNormalizerProperties
            )
        {
            QuarorioManualNormalizerMessage message = new QuarorioManualNormalizerMessage
            {
                ActionType = ManualNormalizerActions.InsertFileInCache,
                inputFileName = inputFileName,
                outputFileName = outputFile,
                manualNormalizerProperties = (QUARORIO.Tools.XML.GenericXmlClassSerializer<QuarorioManualNormalizerProperties>.SaveXmlToString(manualNormalizerProperties)),
            };

            if (_pipeClient == null)
            {
                _pipeClient = new PipeClient<QuarorioManualNormalizerMessage, string>();
            }
            PipeResponse<string> response = _pipeClient.Send(message, serverName: _serverName, TimeOut: timeout);
            // The caller receives the raw reply text, as in GetNormalizedFileFromCacheClient.
            return response.ResponseResult;
        }
        public string GetTm2FolderPathClient()
        {
            // Only the action type is set, so no file names or properties are sent with this
            // request.
            QuarorioManualNormalizerMessage message = new QuarorioManualNormalizerMessage
                                                 {
                                                     ActionType = ManualNormalizerActions.GetTm2FolderPath
                                                 };
           // The constructor always sets _pipeClient.
           PipeResponse<string> response = _pipeClient.Send(message, serverName: _serverName, TimeOut: timeout);
           // A failed send is not turned into a result object here, unlike in NormalizeJobClient.
           return response.ResponseResult;
        }
    }
}
