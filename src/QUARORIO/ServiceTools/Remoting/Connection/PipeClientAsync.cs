/*
 * Asynchronous request and reply client. SendAsync serializes the request to XML and opens an
 * asynchronous local pipe. It writes the request as one UTF-8 line, switches to message read mode,
 * reads until the stream ends and parses the text as a PipeResponse<V>. Unlike PipeClient, it uses
 * no length prefix and no reconnect throttle. Failures come back as a Failed response carrying the
 * error text.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading.Tasks;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.Tools.XML;

namespace QUARORIO.ServiceTools.Remoting.Connection
{
    public class PipeClientAsync<T, V> : TraceBase<PipeClient<T, V>>, IDisposable
        where T : class, new()
    {

        /// <summary>
        /// Points at the pipe of the latest call so Dispose can close it. The using block in
        /// SendMessageInternal disposes the same stream when the call ends.
        /// </summary>
        NamedPipeClientStream _pipeStream;

        /// <summary>
        /// The default 1000 ms is the connect timeout.
        /// </summary>
        public async Task<PipeResponse<V>> SendAsync(T message, string serverName, int timeOut = 1000)
        {
            try
            {
                string sendStr = GenericXmlClassSerializer<T>.SaveXmlToString(message);
                return await SendMessageInternal(sendStr, serverName, timeOut);
            }
            catch(Exception e)
            {
                // The message object is logged through its ToString.
                Logging.Log(string.Format("MessageAsync ({0}) sending faild({1})", message, serverName));
                Logging.LogException(e);
                return new PipeResponse<V> { ResponseStatus = PipeResponseStatus.Failed, ResponseMessage = e.Message };
            }
        }

        private async Task<PipeResponse<V>> SendMessageInternal(string sendStr, string pipeName, int timeOut)
        {
            try
            {
                // Pipe will be clown after using.
                using (NamedPipeClientStream pipeStream = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut, PipeOptions.Asynchronous))
                {
                    _pipeStream = pipeStream;
                    await pipeStream.ConnectAsync(timeOut);

                    // leaveOpen true keeps the pipe usable after the writer is disposed. AutoFlush
                    // pushes the line out at once, so the server sees the request before the read
                    // starts.
                    using (StreamWriter writer = new StreamWriter(pipeStream, Encoding.UTF8, 1024, true) { AutoFlush = true })
                    {
                        await writer.WriteLineAsync(sendStr);
                    }

                    // Switches reading to message mode before the reply is read. An exception
                    // raised here is caught below and returned as Failed.
                    pipeStream.ReadMode = PipeTransmissionMode.Message;
                    using (StreamReader reader = new StreamReader(pipeStream))
                    {
                        // ReadToEndAsync finishes only when the server ends the stream. A server
                        // that keeps the pipe open makes this call wait.
                        return GenericXmlClassSerializer<PipeResponse<V>>.LoadXmlFromString(await reader.ReadToEndAsync());
                    }
                }
            }
            catch (Exception e)
            {
                Logging.Log("MessageInternal sending faild(" + pipeName + ")");
                Logging.LogException(e);
                return new PipeResponse<V> { ResponseStatus = PipeResponseStatus.Failed, ResponseMessage = e.Message };
            }
        }

        /// <summary>
        /// Clears the field after disposing, so a second Dispose call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (_pipeStream != null)
            {
                _pipeStream.Dispose();
                _pipeStream = null;
            }
        }
    }
}
