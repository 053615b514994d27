/*
 * Wraps an M2Mqtt client that runs over a WebSocket channel to the connection's url and exposes a
 * single topic subscription through the ISubscription events. Start attaches the client's
 * handlers, then connects and subscribes. Each incoming publish is decoded as UTF-8 into an
 * HttpSuccessResponse, kept as LastResponse and raised through OnReceive, and a closed connection
 * is passed on through OnConnectionClosed. StopAsync disconnects on a pool thread, and Dispose
 * waits a bounded time for that.
 */
using System;
using System.Net.Security;
using System.Text;
using System.Threading.Tasks;
using QUARORIO.CP.Amazon.Interfaces;
using uPLibrary.Networking.M2Mqtt;
using uPLibrary.Networking.M2Mqtt.Messages;

namespace AWSSignatureV4_S3_Sample.Util
{
    public class SubscriptionWebSocket : ISubscription, IDisposable
    {
        private readonly AmazonMqttConnections _connection;
        private readonly MqttClient _mqttClient;

        private ushort _keepAliveSec;

        public event Action<HttpResponse> OnReceive;

        public event Action<EventArgs> OnConnectionClosed;

        public bool IsConnected
        {
            get
            {
                return _mqttClient.IsConnected;
            }
        }

        public HttpResponse LastResponse { get; private set; }

        public string _errorMessage = string.Empty;

        public SubscriptionWebSocket(AmazonMqttConnections connection, int keepAliveSec = 30)
        {
            _connection = connection;
            // The cast keeps only the low 16 bits, so 70000 becomes 4464, while values from 0 to
            // 65535 pass unchanged.
            _keepAliveSec = (ushort)keepAliveSec;

            var webSocket = new WebSocketMqttNetworkChannel(_connection.url, "mqttv3.1", 10000, 30000, false);
            _mqttClient = new MqttClient(null, 443, false, MqttSslProtocols.None, null, null, webSocket);
        }

        public void Dispose()
        {
            // Blocks for at most 3000 ms. If the disconnect takes longer, Dispose returns while
            // the disconnect continues in the background.
            StopAsync().Wait(3000);
        }

        public void Start()
        {
            // Handlers are attached before Connect so that a publish or close arriving right after
            // the handshake is not missed.
            _mqttClient.MqttMsgPublishReceived += MqttClient_MqttMsgPublishReceived;
            _mqttClient.ConnectionClosed += _mqttClient_ConnectionClosed;
            // Connects with the connection's client id, no credentials, no will message, a clean
            // session and the configured keep-alive.
            _mqttClient.Connect(_connection.client, null, null, false, MqttMsgConnect.QOS_LEVEL_AT_MOST_ONCE, false, null, null, true, _keepAliveSec);
            // Only the first topic of the connection is subscribed, at QoS 1 (at least once), so
            // the same message can be delivered more than once.
            _mqttClient.Subscribe(new string[] { _connection.topics[0] }, new byte[] { MqttMsgBase.QOS_LEVEL_AT_LEAST_ONCE });
        }

        private void _mqttClient_ConnectionClosed(object sender, EventArgs e)
        {
            OnConnectionClosed?.Invoke(e);
        }

        void MqttClient_MqttMsgPublishReceived(object sender, MqttMsgPublishEventArgs e)
        {
            var response = new HttpSuccessResponse() { Message = Encoding.UTF8.GetString(e.Message) };
            LastResponse = response;
            OnReceive?.Invoke(response);
        }

        public async Task StopAsync()
        {
            await Task.Run(() =>
            {
                if (_mqttClient.IsConnected)
                {
                    _mqttClient.Disconnect();
                }
            });
        }
    }
}
