/*
 * Wraps an MQTTnet client that talks MQTT over a TLS 1.2 WebSocket (WebSocket4Net) to one
 * endpoint, using the thing name as client id. The constructor builds the options and attaches the
 * receive, connect and disconnect handlers once; callers then call Connect, which must succeed
 * before Subscribe or it throws. Incoming messages are turned into IotMessage and raised through
 * OnReceive, and a dropped connection raises OnConnectionClosed. The public sync methods block on
 * the client's async calls, while StopAsync and Dispose end the connection.
 */
using BasicTools;
using BasicTools.Logging;

using QUARORIO.CP.Amazon;

using MQTTnet;
using MQTTnet.Client;
using MQTTnet.Client.Connecting;
using MQTTnet.Client.Disconnecting;
using MQTTnet.Client.Options;
using MQTTnet.Client.Publishing;
using MQTTnet.Client.Subscribing;
using MQTTnet.Extensions.WebSocket4Net;
using MQTTnet.Protocol;
using MQTTnet.Diagnostics.Logger;

using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace AWSSignatureV4_S3_Sample.Util
{

  public class SubscriptionIotWebSocket : AmazonBase
  {
    /// <summary>
    /// Raised from the client's receive handler on the client's thread, once per incoming message,
    /// with its topic and payload bytes.
    /// </summary>
    public event Action<IotMessage> OnReceive;
    public event Action<EventArgs> OnConnectionClosed;
    /// <summary>
    /// Raised only through ReceiveSubscription; Subscribe itself never raises it.
    /// </summary>
    public event Action<ushort> OnSubscribed;
    public bool IsConnected { get { return _mqttClient.IsConnected; } }
    public string _errorMessage = string.Empty;

    private readonly IMqttClient _mqttClient;
    private readonly IMqttClientOptions _mqttOptions;
    private readonly MqttPacketIdentifierProvider _packetIdentifierProvider = new MqttPacketIdentifierProvider();
    private IMqttClientFactory factory;
    ushort _keepAliveSec;
    string _iotThingName;


    /// <summary>
    /// The same keepAliveSec value sets both the keep-alive period and the communication timeout,
    /// so the default 30 gives 30 seconds for each.
    /// </summary>
    public SubscriptionIotWebSocket(string iotDataEndpointUrl, string iotThingName, uint keepAliveSec = 30)
    {
      _iotThingName = iotThingName;
      Trace(TraceLevels.Verbose, "Create " + iotDataEndpointUrl);
      Trace(TraceLevels.Verbose, "MQTT Keep alive interval is set to: " + keepAliveSec.ToString());
      // A value above 65535 does not fit the ushort; in an unchecked context 70000 keeps its low
      // 16 bits and becomes 4464.
      _keepAliveSec = (ushort)keepAliveSec;

      var logger = CreateMqqtEventLogger();
      factory = new MqttFactory(logger).UseWebSocket4Net();

      _mqttClient = factory.CreateMqttClient();
      _mqttOptions = new MqttClientOptionsBuilder()
          .WithWebSocketServer(iotDataEndpointUrl)
          .WithClientId(_iotThingName)
          .WithKeepAlivePeriod(TimeSpan.FromSeconds(_keepAliveSec))
          .WithCommunicationTimeout(TimeSpan.FromSeconds(_keepAliveSec))
          .WithTls(
              new MqttClientOptionsBuilderTlsParameters()
              {
                UseTls = true,
                SslProtocol = System.Security.Authentication.SslProtocols.Tls12
              })
          .Build();


      _mqttClient.UseApplicationMessageReceivedHandler(_mqttClient_ApplicationMessageReceivedAsync);
      _mqttClient.UseDisconnectedHandler(_mqttClient_DisconnectedAsync);
      _mqttClient.UseConnectedHandler(_mqttClient_ConnectedAsync);


    }

    public override string ToString()
    {
      if (!string.IsNullOrEmpty(_iotThingName))
        return "Iot " + _iotThingName;
      else
        return base.ToString();
    }

    public void Dispose()
    {
      // Waits at most 3000 ms for the disconnect; after that it returns and StopAsync may still be
      // running.
      Task.Run(async () => await StopAsync()).Wait(3000);
    }

    public bool Connect()
    {
      const TraceLevels method = TraceLevels.Verbose;

      try
      {
        Trace(method, "Connect");
        // Blocks the caller until the attempt ends; any exception is traced and rethrown as
        // ConnectException with the original as inner exception.
        _mqttClient.ConnectAsync(_mqttOptions).GetAwaiter().GetResult();

        bool isConnected = IsConnected;

        TraceIf(!isConnected, TraceLevels.Error, "Failed to connect");
        TraceIf(isConnected, method, "Successfully connected");
        return isConnected;

      }
      catch (Exception e)
      {
        TraceBase<AmazonBase>.StaticTrace(TraceLevels.Verbose, e, "SubscriptionIotWebSocket.Connect failure");
        throw new ConnectException(e);
      }
    }

    public void Disconnect()
    {
      Trace(TraceLevels.Verbose, "Disconnect");
      _mqttClient.DisconnectAsync().GetAwaiter();
    }

    public ushort Publish(string topic, byte[] payload)
    {
      Trace(TraceLevels.Verbose, "Publish " + topic);

      var message = new MqttApplicationMessageBuilder()
          .WithTopic(topic)
          .WithPayload(payload)
          .WithQualityOfServiceLevel(MqttQualityOfServiceLevel.AtMostOnce)
          .Build();

      MqttClientPublishResult mqttPublishResult = _mqttClient.PublishAsync(message).GetAwaiter().GetResult();
      // QoS 0 publishes carry no MQTT packet identifier, so GetValueOrDefault turns a missing
      // identifier into 0.
      return mqttPublishResult.PacketIdentifier.GetValueOrDefault();
    }

    public ushort Subscribe(string[] topics)
    {
      Trace(TraceLevels.Verbose, "Subscribe");

      if (!_mqttClient.IsConnected)
      {
        throw new InvalidOperationException("MQTT client is not connected.");
      }
      var subscriptionBuilder = new MqttClientSubscribeOptionsBuilder();
      var subscribeResults = new List<MqttClientSubscribeResult>();
      // The returned identifier comes from this local provider, which restarts on every call.
      _packetIdentifierProvider.Reset();

      foreach (var topic in topics)
      {
        // The builder keeps the filters of earlier iterations, so each request carries every topic
        // added so far: for topics a and b the first request holds a, the second a and b. A
        // failure stops the loop and rethrows, leaving earlier requests in place.
        subscriptionBuilder.WithTopicFilter(f => f.WithTopic(topic).WithQualityOfServiceLevel(MqttQualityOfServiceLevel.AtMostOnce));
        try
        { 
          var result = _mqttClient.SubscribeAsync(subscriptionBuilder.Build(), CancellationToken.None).GetAwaiter().GetResult();
          subscribeResults.Add(result);

        }
        catch (Exception ex)
        {
          Trace(TraceLevels.Warning, $"Failed to subscribe to topic '{topic}': {ex.Message}");
          throw;
        }
      }
      return _packetIdentifierProvider.GetNextPacketIdentifier();
    }

    public void ReceiveSubscription(ushort packetIdentifier)
    {
      OnSubscribed?.Invoke(packetIdentifier);
    }

    private Task _mqttClient_ApplicationMessageReceivedAsync(MqttApplicationMessageReceivedEventArgs e)
    {
      Trace(TraceLevels.Verbose, "MqttMsgPublishReceived");
      var msg = new IotMessage
      {
        Topic = e.ApplicationMessage.Topic,
        Message = e.ApplicationMessage.Payload,
      };
      // Handlers run synchronously here, so a slow OnReceive subscriber delays the handler's
      // completed task.
      OnReceive?.Invoke(msg);

      return Task.CompletedTask;
    }

    private Task _mqttClient_DisconnectedAsync(MqttClientDisconnectedEventArgs arg)
    {
      Trace(TraceLevels.Verbose, "ConnectionClosed");
      // The disconnect reason in arg is not passed on; subscribers only get EventArgs.Empty.
      OnConnectionClosed?.Invoke(EventArgs.Empty);

      return Task.CompletedTask;
    }

    private Task _mqttClient_ConnectedAsync(MqttClientConnectedEventArgs arg)
    {
      Trace(TraceLevels.Verbose, "Connected");

      return Task.CompletedTask;
    }

    public async Task StopAsync()
    {

      // Skips the call when no connection is up, so calling it twice or before Connect does
      // nothing.
      if (_mqttClient.IsConnected)
      {
        await _mqttClient.DisconnectAsync();
      }
    }

    /// <summary>
    /// Routes MQTTnet's own log output into this class's Trace at Verbose, as source, level and
    /// message, with any exception text on the following lines.
    /// </summary>
    private MqttNetEventLogger CreateMqqtEventLogger()
    {
      MqttNetEventLogger logger = new MqttNetEventLogger();
      logger.LogMessagePublished += (sender, args) =>
      {
        StringBuilder trace = new StringBuilder();
        trace.Append($"{args.LogMessage.Source} | {args.LogMessage.Level} | {args.LogMessage.Message}");
        if (args.LogMessage.Exception != null)
        {
          trace.AppendLine();
          trace.AppendLine(args.LogMessage.Exception.ToString());
        }
        Trace(TraceLevels.Verbose, trace.ToString());
      };
      return logger;
    }


    /// <summary>
    /// Thrown only by Connect, wrapping whatever the client threw.
    /// </summary>
    public class ConnectException : ApplicationException
    {
      public ConnectException(Exception inner) : base("Iot connect thrown exception", inner) { }
    }
  }
}
