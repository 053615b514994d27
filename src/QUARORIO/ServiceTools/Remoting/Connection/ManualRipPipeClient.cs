/*
 * Sends one manual rip job to the QuarorioManualRip pipe and returns the job result carried in the
 * reply. Every argument is copied into a QuarorioManualRipMessage. The PipeClient is created in
 * the constructor and recreated if the field is found null.
 */
using System;
using QUARORIO.Rip.Manual.Shared;

namespace QUARORIO.ServiceTools.Remoting.Connection
{
    public class ManualRipPipeClient
    {
        PipeClient<QuarorioManualRipMessage, ManualJobDoneEventArgs> _pipeClient;

        public ManualRipPipeClient()
        {
            _pipeClient = new PipeClient<QuarorioManualRipMessage, ManualJobDoneEventArgs>();
        }

        public ManualJobDoneEventArgs RipJobClient(String inputFileName, string password, string outputFileName, string outputLocation,
                                    string tempFolder, String defaultFontDirectory, String ripPropertiesXml, string pageNumber)
        {
            string _serverName = "QuarorioManualRip";
            QuarorioManualRipMessage message = new QuarorioManualRipMessage
            {
                inputFileName = inputFileName,
                password = password, 
                outputFileName = outputFileName,
                outputLocation = outputLocation,
                tempFolder = tempFolder,
                defaultFontDirectory = defaultFontDirectory,
                ripPropertiesXml = ripPropertiesXml,
                pageNumber = pageNumber
            };

            if (_pipeClient == null)
            {
                _pipeClient = new PipeClient<QuarorioManualRipMessage, ManualJobDoneEventArgs>();
            }
            // The connect timeout is 1006 ms. PipeClient reports failures as a Failed response
            // with no result set, so this returns the default value of ManualJobDoneEventArgs
            // instead of throwing. Callers must check for that.
            PipeResponse<ManualJobDoneEventArgs> response = _pipeClient.Send(message, serverName: _serverName, TimeOut: 1006);
            return response.ResponseResult;
        }
    }
}
