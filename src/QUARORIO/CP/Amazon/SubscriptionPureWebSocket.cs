/*
 * Keeps a GraphQL subscription open over one WebSocket and passes every data message to OnReceive
 * subscribers. Start connects with a signed header in the URI, sends connection_init and consumes
 * the first reply, sends a signed start message for the query, then launches Run, which receives
 * messages one at a time until an error, a timeout or a close frame ends it. RunProtocol
 * interprets each reply: connection_ack can raise the per-receive timeout, start_ack sets the
 * connection id, complete clears it. Dispose sends stop when a connection id exists, closes and
 * disposes the socket, cancels the token and raises OnConnectionClosed; Run calls it itself when
 * the loop ends.
 */
using AWSSignatureV4_S3_Sample.Util;
using BasicTools.Logging;
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.CP.Amazon.Tools;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using HttpResponse = AWSSignatureV4_S3_Sample.Util.HttpResponse;

namespace QUARORIO.CP.Amazon
{
    public class SubscriptionPureWebSocket : AmazonBase , ISubscription, IDisposable
    {
        /// <summary>
        /// Null until StartIntern creates it and again once Dispose has taken it; StartIntern
        /// refuses to run while it is set.
        /// </summary>
        ClientWebSocket _socket;
        IWebSocketSettings _settings;
        public const int TimeoutDefault = 1000;

        private string _credAccessKey;
        private string _credSecretKey;
        private string _credToken;
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Taken from the start_ack id; cleared by complete, by Dispose, and by StopProtocol when
        /// the socket is no longer open.
        /// </summary>
        private Guid _connectionId;
        bool _receiving;
        /// <summary>
        /// Milliseconds each receive may wait; reset to the default per connection and raised only
        /// by connection_ack.
        /// </summary>
        private int _currentTimeout = TimeoutDefault;

        /// <summary>
        /// Thrown by Receive when the server sends a close frame; Run treats it as an ordinary end
        /// and logs it at info level.
        /// </summary>
        private class SocketClosingException : InvalidOperationException
        {
            public SocketClosingException() : base("Socket is closing")
            {
            }
        }
        public abstract class Message
        {
            public string type;
        }

        /// <summary>
        /// Shape into which every server message is deserialized, whatever its type.
        /// </summary>
        protected class Acknowledgement : Message
        {
            public class Payload
            {
                public class Error
                {
                    public int errorCode;
                    public string errorType = string.Empty;
                    public string message = string.Empty;

                    public override string ToString()
                    {
                        return errorType + "[" + errorCode + "]: " + message;
                    }
                }

                public List<Error> errors;

                [JsonProperty]
                public object data;

                /// <summary>
                /// Stays -1 when the message has no such field, which leaves the timeout unchanged
                /// because it is not above the default.
                /// </summary>
                public int connectionTimeoutMs = -1;
            }

            public Guid id = Guid.Empty;
            public Payload payload;
        }
        /// <summary>
        /// Keeps the credentials for signing both the connect header and the subscription's
        /// authorization.
        /// </summary>
        public SubscriptionPureWebSocket(IWebSocketSettings settings, string credAccessKey, string credSecretKey, string credToken)
        {
            _settings = settings;
            _credAccessKey = credAccessKey;
            _credSecretKey = credSecretKey;
            _credToken = credToken;
            _cancellationTokenSource = new CancellationTokenSource();
        }

        private SubscriptionWebSocketHeader CreateHeader(string url, string data)
        {
            return HttpHelpers.CreateWebsocketHeaders(new Uri(url), data, HttpMethod.POST, AWSServices.appsync, 
                _settings.AmazonRegion, _credAccessKey, 
                _credSecretKey, _credToken);
        }

        public override string ToString()
        {
            return "WebSocket " + _settings.AmazonRealTimeSyncUri;
        }

        /// <summary>
        /// The returned outer task completes once setup and the connection wait are done; its
        /// result is the Run task, which ends when receiving stops.
        /// </summary>
        public async Task<Task> Start(string query)
        {
            await this.StartIntern();
            await this.SendSubscription(query);
            var task = Run();

            // Wait gives up after 10 seconds without throwing, so the Run task is returned even if
            // IsConnected is still false.
            WaitForConnection().Wait(10000); //wait for Acknownledge
            return task;
        }

        /// <summary>
        /// Polls every 10 ms on a pool thread until a start_ack id is set while Run is receiving.
        /// </summary>
        private Task WaitForConnection()
        {
            return Task.Run(() =>
            {
                while (!this.IsConnected)
                {
                    System.Threading.Thread.Sleep(10);
                }
            });
        }


        /// <summary>
        /// Any failure to connect or to get the first reply within the timeout propagates out of
        /// Start.
        /// </summary>
        protected async Task StartIntern()
        {
            if (_socket != null)
            {
                throw new InvalidOperationException("Socket already exists");
            }

            _socket = new ClientWebSocket();
            _socket.Options.AddSubProtocol("graphql-ws"); //Required for official Amazon Client
            _currentTimeout = TimeoutDefault;
            _cancellationTokenSource = new CancellationTokenSource();

            //Build header
            var header = CreateHeader(_settings.AmazonJobSyncUri + "/connect", "{}").ToJsonString();
            Trace(TraceLevels.Verbose, "Header created");
            // The signed connect header, as JSON, is base64-encoded to travel in the header query
            // parameter of the real-time URI.
            var headerEncoded = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(header));

            //Build uri with header
            var uri = _settings.AmazonRealTimeSyncUri + "?header=" + headerEncoded + "&payload=e30=";
            Trace(TraceLevels.Verbose, "Start");

            await _socket.ConnectAsync(new Uri(uri), _cancellationTokenSource.Token);

            //Establish connection
            //Without sending connection init, websocket would be closed with reason 1006 (Abnormal closure).
            //Nobody knows why.
            //Workaround: Amazons own websocket client is sending the same messages
            await Send("{\"type\": \"connection_init\"}");
            // Consumes exactly one reply, normally connection_ack, before the subscription is
            // sent.
            await RunProtocol(_socket, _cancellationTokenSource.Token);
        }
        public async Task Send(string message)
        {
            await SendIntern(_socket, message, _cancellationTokenSource.Token);
        }

        /// <summary>
        /// Sends the whole message as a single UTF-8 text frame.
        /// </summary>
        public async Task SendIntern(ClientWebSocket socket, string message, CancellationToken token)
        {
            Trace(TraceLevels.Verbose, "Send: " + message);
            var send = new ArraySegment<byte>(System.Text.Encoding.UTF8.GetBytes(message));
            await socket.SendAsync(send, WebSocketMessageType.Text, true, token);
        }

        public void Dispose()
        {
            if (_socket == null)
            {
                return;
            }
            // Clearing the field first makes a later call return at the null check, so Run's own
            // call and an outside call dispose only once.
            var localSocket = _socket;
            _socket = null;
            try
            {
                // Each closing step waits at most 3 seconds; a failure is logged and the next step
                // still runs.
                StopProtocol(localSocket).Wait(3000);
            }
            catch (Exception exc)
            {
                Trace(exc, "StopProtocol");
            }
            finally
            {
                try
                {
                    CloseSocket(localSocket).Wait(3000);

                    _cancellationTokenSource.Cancel();
                }
                catch (Exception exc)
                {
                    Trace(exc, "CloseSocket");
                }
                finally
                {
                    _connectionId = Guid.Empty;
                    // Raised in a finally block, so subscribers hear of the close even when
                    // closing the socket throws.
                    this.OnConnectionClosed?.Invoke(new EventArgs());
                }
            }
            localSocket.Dispose();
        }

        public Guid ConnectionId
        {
            get
            {
                return _connectionId;
            }
        }

        public bool IsConnected
        {
            get
            {
                // Requires both a subscription id from start_ack and a running receive loop.
                return _connectionId != Guid.Empty && _receiving;
            }
        }
        public int Timeout
        {
            get
            {
                return _currentTimeout;
            }
        }
        public HttpResponse LastResponse 
        {
            get
            {
                // Not available on this transport; reading it always throws.
                throw new NotSupportedException();
            }
        }

        public event Action<HttpResponse> OnReceive;
        public event Action<EventArgs> OnConnectionClosed;

        /// <summary>
        /// Replaced on each StartIntern, so an instance obtained earlier does not cancel a later
        /// connection.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                return _cancellationTokenSource;
            }
        }

        //Helper

        private async Task Run()
        {
            // Any exception ends the loop, and every exit path calls Dispose and leaves _receiving
            // false.
            try
            {
                _receiving = true;
                while (true)
                {
                    //If race condition happens,
                    //Any Await is thrown from Timeout
                    await RunProtocol(_socket, _cancellationTokenSource.Token);
                }
            }
            catch (SocketClosingException exc)
            {
                Trace(TraceLevels.Info, exc.Message );
                _receiving = false;
                Dispose();
            }
            catch (Exception exc)
            {
                Trace(exc, "Websocket exception");
                _receiving = false;
                Dispose();
            }
            finally
            {
                _receiving = false;
            }
        }

        private async Task RunProtocol(ClientWebSocket socket, CancellationToken token)
        {
            if (socket == null || socket.State != WebSocketState.Open)
            {
                throw new InvalidOperationException("Socket closed");
            }

            // Because each receive waits at most the current timeout, the server must send
            // something, keep-alives included, within that interval or Run stops.
            var answer = await Receive<Acknowledgement>(socket, _currentTimeout, token);
            if (answer == null)
            {
                throw new NullReferenceException("No data received.");
            }
            switch (answer.type)
            {
                case "connection_ack":
                    // Example: connectionTimeoutMs 300000 makes later receives wait 300000 ms; 500
                    // or the absent value -1 keeps the current 1000 ms.
                    _currentTimeout = answer.payload.connectionTimeoutMs > TimeoutDefault
                            ? answer.payload.connectionTimeoutMs
                            : _currentTimeout;
                    break;
                case "start_ack":
                    // The start_ack id becomes the id used by IsConnected and by the stop message.
                    _connectionId = answer.id;
                    break;
                case "data":
                    if (OnReceive != null)
                    {
                        HttpResponse msg = new HttpSuccessResponse();
                        // The data payload is deserialized as an untyped object, so ToString
                        // yields its JSON text for the handler.
                        msg.Message = answer.payload.data.ToString();
                        OnReceive(msg);
                    }
                    break;
                case "complete":
                    _connectionId = Guid.Empty;
                    break;
                case "ka":
                    // Keep alive - do nothing
                    break;
                default:
                    // An unknown type is only logged; the receive loop carries on.
                    Logging.Log("Unknown ak type " + answer.type);
                    break;
            }
        }

        //https://docs.aws.amazon.com/de_de/appsync/latest/devguide/real-time-websocket-client.html#define-subscription-frame
        private async Task SendSubscription(string query)
        {
            // Escaping lets the query sit inside a JSON string literal, while the authorization
            // header is signed over the raw query text.
            var encodedQuery = HttpUtility.JavaScriptStringEncode(query);
            var header = CreateHeader(_settings.AmazonJobSyncUri, query);
            var sendMessage =

                @"{
                ""id"": """ + Guid.NewGuid().ToString() + @""",
                ""payload"": {
                    ""data"": """ + encodedQuery + @""",
                    ""extensions"": {
                        ""authorization"": " + header.ToJsonString() + @"
                    }
                },
                ""type"": ""start""
            }";

            Trace(TraceLevels.Verbose, "Send: subscription start");
            var send = new ArraySegment<byte>(System.Text.Encoding.UTF8.GetBytes(sendMessage));
            await _socket.SendAsync(send, WebSocketMessageType.Text, true, _cancellationTokenSource.Token);
        }

        private async Task<Acknowledgement> Receive<T>(ClientWebSocket socket, 
            int timeout, CancellationToken token) 
            where T : Acknowledgement
        {
            // The first receive takes at most 1024 bytes; the rest of a larger message, or of one
            // split over several frames, is received below and joined to it.
            var buffer = new byte[1024];
            var receiveTask = socket.ReceiveAsync(new ArraySegment<byte>(buffer), token);
            // The losing receive is not cancelled here; the TimeoutException ends Run, whose
            // Dispose then closes the socket.
            if (await Task.WhenAny(receiveTask, Task.Delay(timeout)) != receiveTask)
            {
                throw new TimeoutException("Current timeout: " + timeout);
            }
            if (receiveTask.IsCanceled)
            {
                throw new InvalidOperationException("Receive was canceled");
            }
            // A close frame ends reception before any payload is read.
            if (receiveTask.Result.CloseStatus != null)
            {
                var exc = new SocketClosingException();
                throw exc;
            }
            var received = new System.IO.MemoryStream();
            var result = receiveTask.Result;
            received.Write(buffer, 0, result.Count);
            while (!result.EndOfMessage)
            {
                result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), token);
                received.Write(buffer, 0, result.Count);
            }
            var message = System.Text.Encoding.UTF8.GetString(received.ToArray());
            Trace(TraceLevels.Verbose, "Receive: " + message);

            return DeserializeResponse(message);
        }

        protected Acknowledgement DeserializeResponse(string message) 
        {
            Acknowledgement answer = null;
            try
            {
                // Unparsable text is rethrown with the received message in the exception text.
                answer = JsonConvert.DeserializeObject<Acknowledgement>(message);
            }
            catch (Exception exc)
            {
                throw new Exception("Received: " + message, exc);
            }
            // Only the first listed error is reported, and it ends the receive loop like any other
            // exception.
            if (answer.payload?.errors?.Count > 0)
            {
                throw new Exception(answer.payload.errors[0].ToString());
            }
            if (answer.type == "error")
            {
                throw new Exception("An error was received");
            }

            return answer;
        }

        /// <summary>
        /// Stop is sent only for an open socket with a known connection id; a socket that is no
        /// longer open just has the id cleared.
        /// </summary>
        private async Task StopProtocol(ClientWebSocket socket)
        {
            if (socket == null)
            {
                return;
            }
            if (socket.State != WebSocketState.Open)
            {
                _connectionId = Guid.Empty;
                return;
            }
            if (_connectionId == Guid.Empty)
            {
                return;
            }

            await SendIntern(socket, "{\"type\": \"stop\", \"id\": \"" + _connectionId + "\" }", CancellationToken.None);
        }

        private async Task CloseSocket(ClientWebSocket socket)
        {
            // Uses no cancellation token, so the close proceeds even after the token source is
            // cancelled; Dispose bounds it with its 3-second wait.
            await socket.CloseAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None);
        }
    }
}
