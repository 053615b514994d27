/*
 * Serves named-pipe requests one client at a time on a single message-mode pipe instance.
 * ListenAsync creates the instance and runs a loop that waits for a connection, handles it and
 * disconnects, so the same instance can accept the next client. Each request is one line of XML
 * deserialized as T and passed to PipeMessage, and the reply is one line of XML holding a
 * PipeResponse<V>. Dispose clears _isActive and closes the instance to end the loop.
 */
using BasicTools;
using BasicTools.Logging;
using QUARORIO.Tools.XML;
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading.Tasks;

namespace QUARORIO.ServiceTools.Remoting.Connection
{
    public class PipeServerAsync<T, V> : TraceBase<PipeServer<T, V>>, IDisposable where T : class, new()
    {
        private bool _isActive;

        public event DelegateMessage<T, V> PipeMessage;

        protected string _pipeName;
        NamedPipeServerStream _pipeStream;

        public PipeServerAsync(string pipeName)
        {
            _pipeName = pipeName;
        }
        public PipeServerAsync()
        {
        }

        /// <summary>
        /// Starts listening without waiting; failures inside ListenAsync are logged rather than
        /// thrown to the caller.
        /// </summary>
        public void Listen()
        {
            if (string.IsNullOrEmpty(_pipeName))
            {
                Logging.Log("Pipe name is not set. Please set the pipe name before calling Listen.");
                return;
            }
            ListenAsync(_pipeName).GetAwaiter();
        }


        public void Listen(string pipeName)
        {
            if (string.IsNullOrEmpty(pipeName))
            {
                Logging.Log("Pipe name is not set. Please set the pipe name before calling Listen.");
                return;
            }
            ListenAsync(pipeName).GetAwaiter();
        }

        public async Task ListenAsync(string pipeName)
        {
            try
            {
                _isActive = true;
                _pipeName = pipeName;
                // Created once; with only this instance, a second client cannot be served until
                // the current one is disconnected.
                _pipeStream = new NamedPipeServerStream(_pipeName, PipeDirection.InOut, -1, PipeTransmissionMode.Message, PipeOptions.Asynchronous);
                // Task.Run unwraps the task that ListenInternal returns, so this await lasts until
                // the loop ends.
                await Task.Run(() => ListenInternal());
            }
            catch (Exception ex)
            {
                Logging.Log(ex.Message);
            }
        }

        async Task ListenInternal()
        {
            while (_isActive)
            {
                try
                {
                    await _pipeStream.WaitForConnectionAsync();
                    // Processing is awaited before the next wait, so requests are handled in
                    // order, one at a time.
                    await ProcessClientThread(_pipeStream);
                }
                catch (System.IO.IOException ex)
                {
                    if (_isActive)
                    {
                        Logging.Log("No more connection is available: " + ex.Message);
                    }
                }
                catch (Exception ex)
                {
                    if (_isActive)
                    {
                        Logging.Log(ex.Message);
                    }
                }
            }
        }

        async Task ProcessClientThread(object o)
        {
            NamedPipeServerStream pipeStream = (NamedPipeServerStream)o;
            try
            {
                // Only the first line is read, so anything after the first line break is not part
                // of the request.
                var val = await new StreamReader(pipeStream).ReadLineAsync();
                var ret = GenericXmlClassSerializer<T>.LoadXmlFromString(val);
                // Without subscribers nothing is written back, and the client is still
                // disconnected below.
                if (PipeMessage != null)
                {
                    PipeResponse<V> responseClass = new PipeResponse<V>();
                    try
                    {
                        var response = PipeMessage(ret);
                        if (response != null)
                        {
                            responseClass = response;
                        }
                        else
                        {
                            responseClass.ResponseStatus = PipeResponseStatus.Success;
                            responseClass.ResponseMessage = "";
                        }

                    }
                    catch (Exception ex)
                    {
                        responseClass.ResponseStatus = PipeResponseStatus.Failed;
                        responseClass.ResponseMessage = ex.Message;
                    }
                    StreamWriter writer = new StreamWriter(pipeStream) { AutoFlush = true };
                    await writer.WriteLineAsync(GenericXmlClassSerializer<PipeResponse<V>>.SaveXmlToString(responseClass));
                }
                pipeStream.Flush();
                // Waits until the client has read the reply, so Disconnect does not discard unread
                // bytes.
                pipeStream.WaitForPipeDrain();
                // Disconnecting lets WaitForConnectionAsync accept the next client on this same
                // instance.
                pipeStream.Disconnect();
            }
            catch (Exception)
            {
                // Any failure still disconnects so the loop can wait again; if Disconnect itself
                // throws, ListenInternal catches it.
                pipeStream.Disconnect();
            }
        }

        /// <summary>
        /// Closing the single instance ends a pending WaitForConnectionAsync, and with _isActive
        /// false the loop exits without logging.
        /// </summary>
        public void Dispose()
        {
            try
            {
                _isActive = false;
                _pipeStream?.Close();
                _pipeStream?.Dispose();
            }
            catch (Exception ex)
            {
                Logging.Log(ex.Message);
            }
        }

    }
}
