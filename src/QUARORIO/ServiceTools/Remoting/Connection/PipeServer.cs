/*
 * Runs a named-pipe request/response server on background threads. Listen starts a thread that
 * repeatedly opens a new pipe instance, waits for a client and hands the connected instance to its
 * own worker thread before opening the next. Each worker reads one length-prefixed UTF-8 XML
 * request, deserializes it as T, passes it to the PipeMessage handlers and writes back a
 * length-prefixed XML PipeResponse<V>. The _isActive flag, cleared by Dispose, stops the loop and
 * keeps the IOException from closing the waiting instance out of the log.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.Tools.XML;

namespace QUARORIO.ServiceTools.Remoting.Connection
{
    [Log("PipeServer")]
    public class PipeServer<T, V> : TraceBase<PipeServer<T, V>>, IDisposable where T : class, new()
    {
        /// <summary>
        /// Cleared by Dispose and read by the listening and worker threads without a lock.
        /// </summary>
        private bool _isActive;

        public event DelegateMessage<T, V> PipeMessage;

        protected string _pipeName;

        /// <summary>
        /// The instance currently waiting for a client; it is replaced on every loop pass, so
        /// Dispose only reaches the unconnected one.
        /// </summary>
        NamedPipeServerStream _pipeStream;
        object _lock = new object();
        Thread _runningThread;
        /// <summary>
        /// Leaves the pipe name unset, so use Listen(string) with this constructor, since Listen()
        /// reuses the stored name.
        /// </summary>
        public PipeServer()
        {

        }

        public void Listen()
        {
            Listen(_pipeName);
        }

        public PipeServer(string pipeName)
        {
            _pipeName = pipeName;
        }

        public void Listen(string pipeName)
        {
            try
            {
                _isActive = true;
                _pipeName = pipeName;
                // Returns at once; clients are accepted on this new thread, which is a foreground
                // thread and so keeps the process alive while it runs.
                _runningThread = new Thread(ListenInternal);
                _runningThread.Start();
            }
            catch (Exception ex)
            {
                Logging.Log("Exception during Listen: " + ex.Message);
            }
        }

        void ListenInternal()
        {
            while (_isActive)
            {
                try
                {
                    lock (_lock)
                    {
                        // A maximum-instances value of -1 asks for the system maximum, so several
                        // clients can be connected at once, each on its own instance.
                        _pipeStream = new NamedPipeServerStream(_pipeName, PipeDirection.InOut, -1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                        // Dispose may have run before this stream was made; it would not close it.
                        if (!_isActive)
                        {
                            _pipeStream.Dispose();
                            break;
                        }
                        // Blocks until a client connects; Dispose closing this instance ends the
                        // wait with an exception.
                        _pipeStream.WaitForConnection();
                        // Each client gets its own thread, so PipeMessage handlers can run
                        // concurrently.
                        Thread t = new Thread(ProcessClientThread);
                        t.Start(_pipeStream);
                    }
                }
                catch (System.IO.IOException ex)
                {
                    if(_isActive)
                    {
                        Logging.Log("No more connection is available(" + _pipeName + "): " + ex.Message);
                    }                       
                }
                catch (StackOverflowException exss)
                {
                    if (_isActive)
                    {
                        Logging.Log("StackOverflowException(" + _pipeName + "): " + exss.Message + "");
                    }
                }
                catch (Exception ex)
                {
                    if(!_isActive)
                    {
                        Logging.LogException(ex);
                    }
                }
            }
            if (_isActive)
            {
                ListenInternal();
            }
        }

        void ProcessClientThread(object o)
        {
            NamedPipeServerStream pipeStream = (NamedPipeServerStream)o;
            try
            {
                if(!_isActive)
                {
                    return;
                }
                // Byte mode: a message is its length (Int32) followed by its UTF-8 bytes.
                BinaryReader reader = new BinaryReader(pipeStream);
                // Example: a 300-byte request arrives as the four bytes of Int32 300 followed by
                // those 300 bytes.
                string request = Encoding.UTF8.GetString(reader.ReadBytes(reader.ReadInt32()));

                var ret = GenericXmlClassSerializer<T>.LoadXmlFromString(request);
                // With no subscribers no reply is written, and the client only sees the pipe
                // close.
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
                            // A null handler result still counts as success with an empty message.
                            responseClass.ResponseStatus = PipeResponseStatus.Success;
                            responseClass.ResponseMessage = "";
                        }

                    }
                    catch (Exception ex)
                    {
                        // A handler exception becomes a Failed reply, so the client still gets an
                        // answer.
                        responseClass.ResponseStatus = PipeResponseStatus.Failed;
                        responseClass.ResponseMessage = ex.Message;
                    }
                    var xmlResponse = GenericXmlClassSerializer<PipeResponse<V>>.SaveXmlToString(responseClass);
                    var byteResponse = UTF8Encoding.UTF8.GetBytes(xmlResponse);
                    BinaryWriter writer = new BinaryWriter(pipeStream);
                    // Uses the same framing as the request: an Int32 byte count, then the UTF-8
                    // XML bytes.
                    writer.Write(byteResponse.Length);
                    writer.Write(byteResponse);
                    writer.Flush();
                }

            }
            catch (Exception ex)
            {
                Logging.LogException(ex);                
            }
            finally
            {
                // Under Mono the pipe instances share one listening socket, which Dispose below
                // can only close once every answered instance is closed too.
                pipeStream.Dispose();
            }
        }

        /// <summary>
        /// Stops the loop and closes only the waiting instance; connections already handed to
        /// worker threads finish on their own.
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
