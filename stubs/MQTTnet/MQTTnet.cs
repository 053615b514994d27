// Small replacement for MQTTnet 3 and its WebSocket4Net extension (only MQTTnet 5 is served, not for
// net48). Only what the cloud (IoT) code calls, written from those calls: an MQTT 3.1.1 client over
// a WebSocket (subprotocol "mqtt"), which connects, publishes and subscribes with QoS 0/1, keeps the
// connection alive with PINGREQ, and reports received messages, connects and disconnects to the
// handlers set with the Use...Handler extensions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet.Client;
using MQTTnet.Client.Connecting;
using MQTTnet.Client.Disconnecting;
using MQTTnet.Client.Options;
using MQTTnet.Client.Publishing;
using MQTTnet.Client.Receiving;
using MQTTnet.Client.Subscribing;
using MQTTnet.Diagnostics.Logger;
using MQTTnet.Protocol;

namespace MQTTnet.Protocol
{
    public enum MqttQualityOfServiceLevel
    {
        AtMostOnce = 0,
        AtLeastOnce = 1,
        ExactlyOnce = 2
    }
}

namespace MQTTnet.Diagnostics.Logger
{
    public enum MqttNetLogLevel
    {
        Verbose,
        Info,
        Warning,
        Error
    }

    public class MqttNetLogMessage
    {
        public string Source { get; set; }
        public MqttNetLogLevel Level { get; set; }
        public string Message { get; set; }
        public Exception Exception { get; set; }
    }

    public class MqttNetLogMessagePublishedEventArgs : EventArgs
    {
        public MqttNetLogMessagePublishedEventArgs(MqttNetLogMessage logMessage)
        {
            LogMessage = logMessage;
        }

        public MqttNetLogMessage LogMessage { get; }
    }

    public interface IMqttNetLogger
    {
        void Publish(MqttNetLogLevel level, string source, string message, Exception exception);
    }

    /// <summary>
    /// Raises every log line of the client as an event.
    /// </summary>
    public class MqttNetEventLogger : IMqttNetLogger
    {
        public event EventHandler<MqttNetLogMessagePublishedEventArgs> LogMessagePublished;

        public void Publish(MqttNetLogLevel level, string source, string message, Exception exception)
        {
            LogMessagePublished?.Invoke(this, new MqttNetLogMessagePublishedEventArgs(
                new MqttNetLogMessage { Level = level, Source = source, Message = message, Exception = exception }));
        }
    }
}

namespace MQTTnet
{
    public class MqttApplicationMessage
    {
        public string Topic { get; set; }
        public byte[] Payload { get; set; }
        public MqttQualityOfServiceLevel QualityOfServiceLevel { get; set; }
    }

    public class MqttApplicationMessageBuilder
    {
        private readonly MqttApplicationMessage _message = new MqttApplicationMessage();

        public MqttApplicationMessageBuilder WithTopic(string topic) { _message.Topic = topic; return this; }
        public MqttApplicationMessageBuilder WithPayload(byte[] payload) { _message.Payload = payload; return this; }
        public MqttApplicationMessageBuilder WithQualityOfServiceLevel(MqttQualityOfServiceLevel level) { _message.QualityOfServiceLevel = level; return this; }
        public MqttApplicationMessage Build() { return _message; }
    }

    public class MqttApplicationMessageReceivedEventArgs : EventArgs
    {
        public MqttApplicationMessageReceivedEventArgs(MqttApplicationMessage message)
        {
            ApplicationMessage = message;
        }

        public MqttApplicationMessage ApplicationMessage { get; }
    }

    public class MqttTopicFilter
    {
        public string Topic { get; set; }
        public MqttQualityOfServiceLevel QualityOfServiceLevel { get; set; }
    }

    public class MqttTopicFilterBuilder
    {
        private readonly MqttTopicFilter _filter = new MqttTopicFilter();

        public MqttTopicFilterBuilder WithTopic(string topic) { _filter.Topic = topic; return this; }
        public MqttTopicFilterBuilder WithQualityOfServiceLevel(MqttQualityOfServiceLevel level) { _filter.QualityOfServiceLevel = level; return this; }
        public MqttTopicFilter Build() { return _filter; }
    }

    /// <summary>
    /// Packet identifiers 1 … 65535, then again from 1.
    /// </summary>
    public class MqttPacketIdentifierProvider
    {
        private readonly object _lock = new object();
        private ushort _value;

        public void Reset()
        {
            lock (_lock) _value = 0;
        }

        public ushort GetNextPacketIdentifier()
        {
            lock (_lock)
            {
                _value++;
                if (_value == 0)
                    _value = 1;
                return _value;
            }
        }
    }

    public interface IMqttClientFactory
    {
        IMqttClient CreateMqttClient();
    }

    public class MqttFactory : IMqttClientFactory
    {
        private readonly IMqttNetLogger _logger;

        public MqttFactory() : this(null)
        {
        }

        public MqttFactory(IMqttNetLogger logger)
        {
            _logger = logger;
        }

        public IMqttClient CreateMqttClient()
        {
            return new MqttClient(_logger);
        }
    }
}

namespace MQTTnet.Extensions.WebSocket4Net
{
    public static class MqttFactoryExtensions
    {
        /// <summary>
        /// The clients of this replacement always talk over the framework's WebSocket.
        /// </summary>
        public static IMqttClientFactory UseWebSocket4Net(this IMqttClientFactory factory)
        {
            return factory;
        }
    }
}

namespace MQTTnet.Client.Connecting
{
    public class MqttClientConnectedEventArgs : EventArgs
    {
    }
}

namespace MQTTnet.Client.Disconnecting
{
    public class MqttClientDisconnectedEventArgs : EventArgs
    {
        public MqttClientDisconnectedEventArgs(bool clientWasConnected, Exception exception)
        {
            ClientWasConnected = clientWasConnected;
            Exception = exception;
        }

        public bool ClientWasConnected { get; }
        public Exception Exception { get; }
    }
}

namespace MQTTnet.Client.Publishing
{
    public class MqttClientPublishResult
    {
        public ushort? PacketIdentifier { get; set; }
    }
}

namespace MQTTnet.Client.Subscribing
{
    public class MqttClientSubscribeOptions
    {
        public List<MqttTopicFilter> TopicFilters { get; } = new List<MqttTopicFilter>();
    }

    public class MqttClientSubscribeOptionsBuilder
    {
        private readonly MqttClientSubscribeOptions _options = new MqttClientSubscribeOptions();

        public MqttClientSubscribeOptionsBuilder WithTopicFilter(Action<MqttTopicFilterBuilder> topicFilterBuilder)
        {
            var builder = new MqttTopicFilterBuilder();
            topicFilterBuilder(builder);
            _options.TopicFilters.Add(builder.Build());
            return this;
        }

        public MqttClientSubscribeOptions Build()
        {
            return _options;
        }
    }

    public class MqttClientSubscribeResult
    {
        public ushort PacketIdentifier { get; set; }
        /// <summary>The return codes of the SUBACK, one per topic filter (0x80 = failure).</summary>
        public List<byte> ReturnCodes { get; } = new List<byte>();
    }
}

namespace MQTTnet.Client.Receiving
{
}

namespace MQTTnet.Client.Options
{
    public interface IMqttClientOptions
    {
        string ClientId { get; }
        string WebSocketUri { get; }
        TimeSpan KeepAlivePeriod { get; }
        TimeSpan CommunicationTimeout { get; }
        MqttClientOptionsBuilderTlsParameters TlsOptions { get; }
    }

    public class MqttClientOptionsBuilderTlsParameters
    {
        public bool UseTls { get; set; }
        public System.Security.Authentication.SslProtocols SslProtocol { get; set; }
    }

    internal class MqttClientOptions : IMqttClientOptions
    {
        public string ClientId { get; set; } = Guid.NewGuid().ToString("N");
        public string WebSocketUri { get; set; }
        public TimeSpan KeepAlivePeriod { get; set; } = TimeSpan.FromSeconds(15);
        public TimeSpan CommunicationTimeout { get; set; } = TimeSpan.FromSeconds(10);
        public MqttClientOptionsBuilderTlsParameters TlsOptions { get; set; }
    }

    public class MqttClientOptionsBuilder
    {
        private readonly MqttClientOptions _options = new MqttClientOptions();

        public MqttClientOptionsBuilder WithWebSocketServer(string uri) { _options.WebSocketUri = uri; return this; }
        public MqttClientOptionsBuilder WithClientId(string clientId) { _options.ClientId = clientId; return this; }
        public MqttClientOptionsBuilder WithKeepAlivePeriod(TimeSpan period) { _options.KeepAlivePeriod = period; return this; }
        public MqttClientOptionsBuilder WithCommunicationTimeout(TimeSpan timeout) { _options.CommunicationTimeout = timeout; return this; }
        public MqttClientOptionsBuilder WithTls(MqttClientOptionsBuilderTlsParameters parameters) { _options.TlsOptions = parameters; return this; }
        public IMqttClientOptions Build() { return _options; }
    }
}

namespace MQTTnet.Client
{
    public interface IMqttClient : IDisposable
    {
        bool IsConnected { get; }
        Func<MqttApplicationMessageReceivedEventArgs, Task> ApplicationMessageReceivedHandler { get; set; }
        Func<MqttClientConnectedEventArgs, Task> ConnectedHandler { get; set; }
        Func<MqttClientDisconnectedEventArgs, Task> DisconnectedHandler { get; set; }
        Task ConnectAsync(IMqttClientOptions options);
        Task DisconnectAsync();
        Task<MqttClientPublishResult> PublishAsync(MqttApplicationMessage message);
        Task<MqttClientSubscribeResult> SubscribeAsync(MqttClientSubscribeOptions options, CancellationToken cancellationToken);
    }

    public static class MqttClientExtensions
    {
        public static IMqttClient UseApplicationMessageReceivedHandler(this IMqttClient client, Func<MqttApplicationMessageReceivedEventArgs, Task> handler)
        {
            client.ApplicationMessageReceivedHandler = handler;
            return client;
        }

        public static IMqttClient UseConnectedHandler(this IMqttClient client, Func<MqttClientConnectedEventArgs, Task> handler)
        {
            client.ConnectedHandler = handler;
            return client;
        }

        public static IMqttClient UseDisconnectedHandler(this IMqttClient client, Func<MqttClientDisconnectedEventArgs, Task> handler)
        {
            client.DisconnectedHandler = handler;
            return client;
        }
    }

    /// <summary>
    /// MQTT 3.1.1 over a WebSocket. One reader task receives packets; writes are serialised.
    /// </summary>
    public class MqttClient : IMqttClient
    {
        private const byte CONNECT = 1, CONNACK = 2, PUBLISH = 3, PUBACK = 4, SUBSCRIBE = 8, SUBACK = 9, PINGREQ = 12, PINGRESP = 13, DISCONNECT = 14;

        private readonly IMqttNetLogger _logger;
        private readonly SemaphoreSlim _sendLock = new SemaphoreSlim(1, 1);
        private readonly MqttPacketIdentifierProvider _ids = new MqttPacketIdentifierProvider();
        private readonly Dictionary<ushort, TaskCompletionSource<byte[]>> _pending = new Dictionary<ushort, TaskCompletionSource<byte[]>>();
        private ClientWebSocket _socket;
        private CancellationTokenSource _cts;
        private Timer _keepAlive;
        private TimeSpan _timeout = TimeSpan.FromSeconds(10);
        private volatile bool _connected;

        public MqttClient(IMqttNetLogger logger)
        {
            _logger = logger;
        }

        public bool IsConnected => _connected;
        public Func<MqttApplicationMessageReceivedEventArgs, Task> ApplicationMessageReceivedHandler { get; set; }
        public Func<MqttClientConnectedEventArgs, Task> ConnectedHandler { get; set; }
        public Func<MqttClientDisconnectedEventArgs, Task> DisconnectedHandler { get; set; }

        private void Log(MqttNetLogLevel level, string message, Exception ex = null)
        {
            _logger?.Publish(level, nameof(MqttClient), message, ex);
        }

        public async Task ConnectAsync(IMqttClientOptions options)
        {
            if (_connected)
                throw new InvalidOperationException("The client is already connected.");
            _timeout = options.CommunicationTimeout > TimeSpan.Zero ? options.CommunicationTimeout : _timeout;
            _socket = new ClientWebSocket();
            _socket.Options.AddSubProtocol("mqtt");
            _cts = new CancellationTokenSource();
            Log(MqttNetLogLevel.Verbose, "Connecting " + options.WebSocketUri);
            using (var timeout = new CancellationTokenSource(_timeout))
                await _socket.ConnectAsync(new Uri(options.WebSocketUri), timeout.Token).ConfigureAwait(false);

            // CONNECT: protocol "MQTT" level 4, clean session, keep alive in seconds
            var body = new MemoryStream();
            WriteString(body, "MQTT");
            body.WriteByte(4);
            body.WriteByte(0x02);
            ushort keepAlive = (ushort)Math.Min(ushort.MaxValue, options.KeepAlivePeriod.TotalSeconds);
            body.WriteByte((byte)(keepAlive >> 8));
            body.WriteByte((byte)keepAlive);
            WriteString(body, options.ClientId ?? string.Empty);

            var connack = new TaskCompletionSource<byte[]>();
            lock (_pending) _pending[0] = connack;
            var reader = Task.Run(() => ReadLoop(_cts.Token));
            await SendAsync(CONNECT << 4, body.ToArray()).ConfigureAwait(false);
            byte[] ack = await WaitAsync(connack.Task).ConfigureAwait(false);
            if (ack.Length < 2 || ack[1] != 0)
            {
                await CloseAsync(null).ConfigureAwait(false);
                // A refused connection ends here with IOException carrying the CONNACK return
                // code; MQTTnet 3 throws MqttConnectingFailedException instead.
                throw new IOException("Connection refused by the broker (code " + (ack.Length > 1 ? ack[1] : -1) + ").");
            }
            _connected = true;
            if (keepAlive > 0)
            {
                var period = TimeSpan.FromSeconds(keepAlive * 0.75);
                _keepAlive = new Timer(_ => SendPing(), null, period, period);
            }
            Log(MqttNetLogLevel.Info, "Connected");
            if (ConnectedHandler != null)
                await ConnectedHandler(new MqttClientConnectedEventArgs()).ConfigureAwait(false);
        }

        public async Task DisconnectAsync()
        {
            if (_connected && _socket != null && _socket.State == WebSocketState.Open)
            {
                try { await SendAsync(DISCONNECT << 4, new byte[0]).ConfigureAwait(false); }
                catch (Exception ex) { Log(MqttNetLogLevel.Warning, "DISCONNECT not sent", ex); }
            }
            await CloseAsync(null).ConfigureAwait(false);
        }

        public async Task<MqttClientPublishResult> PublishAsync(MqttApplicationMessage message)
        {
            EnsureConnected();
            // QoS 2 is sent as QoS 1: ExactlyOnce (2) gives Math.Min(1, 2) = 1 and a wait for
            // PUBACK. MQTTnet 3 runs the PUBREC, PUBREL, PUBCOMP exchange for QoS 2.
            int qos = Math.Min(1, (int)message.QualityOfServiceLevel);
            var body = new MemoryStream();
            WriteString(body, message.Topic);
            ushort id = 0;
            TaskCompletionSource<byte[]> ack = null;
            if (qos > 0)
            {
                id = _ids.GetNextPacketIdentifier();
                body.WriteByte((byte)(id >> 8));
                body.WriteByte((byte)id);
                ack = new TaskCompletionSource<byte[]>();
                lock (_pending) _pending[id] = ack;
            }
            byte[] payload = message.Payload ?? new byte[0];
            body.Write(payload, 0, payload.Length);
            await SendAsync((PUBLISH << 4) | (qos << 1), body.ToArray()).ConfigureAwait(false);
            if (ack != null)
                await WaitAsync(ack.Task).ConfigureAwait(false);
            return new MqttClientPublishResult { PacketIdentifier = qos > 0 ? id : (ushort?)null };
        }

        /// <summary>
        /// The cancellation token is never used, so only the communication timeout ends the wait
        /// for the SUBACK; MQTTnet 3 honours the token.
        /// </summary>
        public async Task<MqttClientSubscribeResult> SubscribeAsync(MqttClientSubscribeOptions options, CancellationToken cancellationToken)
        {
            EnsureConnected();
            ushort id = _ids.GetNextPacketIdentifier();
            var body = new MemoryStream();
            body.WriteByte((byte)(id >> 8));
            body.WriteByte((byte)id);
            foreach (var filter in options.TopicFilters)
            {
                WriteString(body, filter.Topic);
                // A requested ExactlyOnce is asked for as AtLeastOnce, whereas MQTTnet 3 requests
                // QoS 2.
                body.WriteByte((byte)Math.Min(1, (int)filter.QualityOfServiceLevel));
            }
            var ack = new TaskCompletionSource<byte[]>();
            lock (_pending) _pending[id] = ack;
            await SendAsync((SUBSCRIBE << 4) | 0x02, body.ToArray()).ConfigureAwait(false);
            byte[] suback = await WaitAsync(ack.Task).ConfigureAwait(false);
            var result = new MqttClientSubscribeResult { PacketIdentifier = id };
            for (int i = 2; i < suback.Length; i++)
                result.ReturnCodes.Add(suback[i]);
            // A 0x80 in any return code throws IOException here; MQTTnet 3 returns the result and
            // reports the failure per item instead of throwing.
            if (result.ReturnCodes.Contains(0x80))
                throw new IOException("The broker refused the subscription.");
            return result;
        }

        public void Dispose()
        {
            CloseAsync(null).Wait(1000);
        }

        private void EnsureConnected()
        {
            if (!_connected)
                throw new InvalidOperationException("The client is not connected.");
        }

        private void SendPing()
        {
            try
            {
                if (_connected)
                    SendAsync(PINGREQ << 4, new byte[0]).Wait(_timeout);
            }
            catch (Exception ex)
            {
                Log(MqttNetLogLevel.Warning, "PINGREQ failed", ex);
                CloseAsync(ex).Wait(1000);
            }
        }

        private async Task<byte[]> WaitAsync(Task<byte[]> task)
        {
            if (await Task.WhenAny(task, Task.Delay(_timeout)).ConfigureAwait(false) != task)
                throw new TimeoutException("No answer from the broker within " + _timeout + ".");
            return await task.ConfigureAwait(false);
        }

        private async Task SendAsync(int header, byte[] body)
        {
            var packet = new MemoryStream();
            packet.WriteByte((byte)header);
            int length = body.Length;
            do
            {
                byte digit = (byte)(length % 128);
                length /= 128;
                if (length > 0)
                    digit |= 0x80;
                packet.WriteByte(digit);
            } while (length > 0);
            packet.Write(body, 0, body.Length);
            byte[] bytes = packet.ToArray();

            await _sendLock.WaitAsync().ConfigureAwait(false);
            try
            {
                var socket = _socket;
                if (socket == null)
                    throw new InvalidOperationException("The client is not connected.");
                await socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Binary, true, CancellationToken.None).ConfigureAwait(false);
            }
            finally
            {
                _sendLock.Release();
            }
        }

        private async Task ReadLoop(CancellationToken token)
        {
            var buffer = new MemoryStream();
            var chunk = new byte[8192];
            Exception error = null;
            try
            {
                while (!token.IsCancellationRequested)
                {
                    var result = await _socket.ReceiveAsync(new ArraySegment<byte>(chunk), token).ConfigureAwait(false);
                    if (result.MessageType == WebSocketMessageType.Close)
                        break;
                    buffer.Write(chunk, 0, result.Count);
                    // A WebSocket message may hold several MQTT packets or a part of one.
                    byte[] data = buffer.ToArray();
                    int offset = 0;
                    while (TryReadPacket(data, ref offset, out byte header, out byte[] body))
                        await HandlePacket(header, body).ConfigureAwait(false);
                    buffer = new MemoryStream();
                    buffer.Write(data, offset, data.Length - offset);
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                error = ex;
                Log(MqttNetLogLevel.Error, "Receiving failed", ex);
            }
            await CloseAsync(error).ConfigureAwait(false);
        }

        private static bool TryReadPacket(byte[] data, ref int offset, out byte header, out byte[] body)
        {
            header = 0;
            body = null;
            if (data.Length - offset < 2)
                return false;
            int pos = offset + 1, length = 0, multiplier = 1;
            byte digit;
            do
            {
                if (pos >= data.Length)
                    return false;
                digit = data[pos++];
                length += (digit & 0x7F) * multiplier;
                multiplier *= 128;
            } while ((digit & 0x80) != 0);
            if (data.Length - pos < length)
                return false;
            header = data[offset];
            body = new byte[length];
            Array.Copy(data, pos, body, 0, length);
            offset = pos + length;
            return true;
        }

        private async Task HandlePacket(byte header, byte[] body)
        {
            int type = header >> 4;
            switch (type)
            {
                case CONNACK:
                    Complete(0, body);
                    break;
                case PUBACK:
                case SUBACK:
                    if (body.Length >= 2)
                        Complete((ushort)((body[0] << 8) | body[1]), body);
                    break;
                case PINGRESP:
                    break;
                case PUBLISH:
                    int qos = (header >> 1) & 0x03;
                    int topicLength = (body[0] << 8) | body[1];
                    string topic = Encoding.UTF8.GetString(body, 2, topicLength);
                    int pos = 2 + topicLength;
                    // Any QoS above 0 is answered with PUBACK, including 2, which MQTTnet 3
                    // answers with PUBREC.
                    if (qos > 0)
                    {
                        var id = new[] { body[pos], body[pos + 1] };
                        pos += 2;
                        await SendAsync(PUBACK << 4, id).ConfigureAwait(false);
                    }
                    var payload = new byte[body.Length - pos];
                    Array.Copy(body, pos, payload, 0, payload.Length);
                    var handler = ApplicationMessageReceivedHandler;
                    // A handler that throws ends ReadLoop through its catch and closes the
                    // connection. MQTTnet 3 catches and logs such an exception and keeps the
                    // connection open.
                    if (handler != null)
                        await handler(new MqttApplicationMessageReceivedEventArgs(new MqttApplicationMessage
                        {
                            Topic = topic,
                            Payload = payload,
                            QualityOfServiceLevel = (MqttQualityOfServiceLevel)qos
                        })).ConfigureAwait(false);
                    break;
                default:
                    Log(MqttNetLogLevel.Verbose, "Ignored packet type " + type);
                    break;
            }
        }

        private void Complete(ushort id, byte[] body)
        {
            TaskCompletionSource<byte[]> waiting;
            lock (_pending)
            {
                if (!_pending.TryGetValue(id, out waiting))
                    return;
                _pending.Remove(id);
            }
            waiting.TrySetResult(body);
        }

        private async Task CloseAsync(Exception error)
        {
            bool wasConnected = _connected;
            _connected = false;
            _keepAlive?.Dispose();
            _keepAlive = null;
            var socket = Interlocked.Exchange(ref _socket, null);
            if (socket == null)
                return;
            _cts?.Cancel();
            try
            {
                if (socket.State == WebSocketState.Open)
                    await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Log(MqttNetLogLevel.Verbose, "Close failed", ex);
            }
            socket.Dispose();
            lock (_pending)
            {
                foreach (var waiting in _pending.Values)
                    waiting.TrySetException(new IOException("Connection closed.", error));
                _pending.Clear();
            }
            Log(MqttNetLogLevel.Info, "Disconnected");
            var handler = DisconnectedHandler;
            if (handler != null)
                await handler(new MqttClientDisconnectedEventArgs(wasConnected, error)).ConfigureAwait(false);
        }

        private static void WriteString(Stream stream, string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            stream.WriteByte((byte)(bytes.Length >> 8));
            stream.WriteByte((byte)bytes.Length);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
