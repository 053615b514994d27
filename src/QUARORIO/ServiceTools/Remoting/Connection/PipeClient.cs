/*
 * Synchronous named-pipe request and reply client. Send serializes the request to XML. SendMessage
 * then opens a new pipe on the local machine, writes one length-prefixed UTF-8 message, reads one
 * reply in the same framing and parses it as a PipeResponse<V>. Failures come back as a Failed
 * response whose ResponseMessage holds the error text. After a connect timeout, the instance
 * remembers the pipe name and refuses new attempts to that pipe for one timeout period.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.Tools.XML;

namespace QUARORIO.ServiceTools.Remoting.Connection
{
    [LogAttribute("PipeClient")]
    public class PipeClient<T,V> : TraceBase<PipeClient<T,V>>, IDisposable
        where T : class, new()
    {
        public PipeResponse<V> Send(T message, string serverName, int TimeOut)
        {
            try
            {
                string sendStr = GenericXmlClassSerializer<T>.SaveXmlToString(message);
                return SendMessage(sendStr, serverName, TimeOut);
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                return new PipeResponse<V> { ResponseStatus = PipeResponseStatus.Failed, ResponseMessage = e.Message };
            }
        }

        /// <summary>
        /// Holds the last pipe that timed out and when it did. Only one pipe is remembered, so a
        /// timeout on another pipe replaces the entry. The initial null name never equals a real
        /// pipe name.
        /// </summary>
        private (string pipeName, DateTime retryTime) _lastTimeout = (null, DateTime.MinValue);

        private PipeResponse<V> SendMessage(string sendStr, string pipeName, int timeOut)
        {
            // The window uses the current call's timeOut. Example: a timeout is recorded at time t
            // and a call with timeOut 1007 arrives before t + 1007 ms; it returns Failed
            // "throttling reconnects" without connecting. The entry is never cleared and simply
            // stops blocking once the window has passed.
            if (pipeName == _lastTimeout.pipeName)
            {
                // don't connect for x msecs
                if (DateTime.UtcNow < _lastTimeout.retryTime + TimeSpan.FromMilliseconds(timeOut))
                {
                    Logging.Log(string.Format("skipped connection retry({0}, {1} msec)", pipeName, timeOut));
                    return new PipeResponse<V> { ResponseStatus = PipeResponseStatus.Failed, ResponseMessage = "throttling reconnects" };
                }
            }

            try
            {
                // Pipe will be clown after using
                using (NamedPipeClientStream pipeStream = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut))
                {
                    // If no server accepts the connection within timeOut milliseconds, this throws
                    // TimeoutException, which the catch below turns into the throttle.
                    pipeStream.Connect(timeOut);
                    byte[] sendBytes = Encoding.UTF8.GetBytes(sendStr);
                    // Byte mode: a message is its length (Int32) followed by its UTF-8 bytes, as
                    // PipeServer reads and writes it.
                    BinaryWriter writer = new BinaryWriter(pipeStream);
                    // BinaryWriter writes the length as 4 little-endian bytes. Example: a 10-byte
                    // payload goes out as 4 bytes holding 10, followed by the 10 bytes.
                    writer.Write(sendBytes.Length);
                    writer.Write(sendBytes);
                    writer.Flush();

                    BinaryReader reader = new BinaryReader(pipeStream);
                    // Reads the 4-byte length and then that many bytes. If the server closes
                    // early, ReadBytes returns fewer bytes and the XML parse below fails.
                    string reply = Encoding.UTF8.GetString(reader.ReadBytes(reader.ReadInt32()));
                    return GenericXmlClassSerializer<PipeResponse<V>>.LoadXmlFromString(reply);
                }
            }
            catch (IOException e)
            {
                // Only IOExceptions whose message contains the lowercase word "timeout" start the
                // throttle. Other IOExceptions are just logged and reported.
                if (e.Message.Contains("timeout"))
                {
                    Logging.Log(String.Format("temporary stopping connection retries IO ({0} / {1}ms)", pipeName, timeOut));
                    Logging.LogException(e);
                    _lastTimeout = (pipeName, DateTime.UtcNow);
                }
                else
                {
                    Logging.Log("SendMessage sending failed(" + pipeName + ")");
                    Logging.LogException(e);
                }
                return new PipeResponse<V> { ResponseStatus = PipeResponseStatus.Failed, ResponseMessage = e.Message };
            }
            catch (TimeoutException e)
            {
                Logging.Log(String.Format("temporary stopping connection retries Time ({0} / {1}ms)", pipeName, timeOut));
                Logging.LogException(e);
                _lastTimeout = (pipeName, DateTime.UtcNow);
                return new PipeResponse<V> { ResponseStatus = PipeResponseStatus.Failed, ResponseMessage = e.Message };
            }
            catch (Exception e)
            {
                Logging.Log("SendMessage sending failed(" + pipeName + ")");
                Logging.LogException(e);
                return new PipeResponse<V> { ResponseStatus = PipeResponseStatus.Failed, ResponseMessage = e.Message };
            }

        }

        /// <summary>
        /// Dispose does nothing, because every pipe is already disposed by the using block in
        /// SendMessage.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
