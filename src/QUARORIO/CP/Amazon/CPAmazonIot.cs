/*
 * Keeps a WebSocket connection to an IoT broker alive, subscribes it to the topics of a set of
 * handlers, and routes incoming messages to the handler whose topic filter matches. CPAmazonIot
 * creates the socket, connects, subscribes and waits for the broker's acknowledgment. While a step
 * is unfinished or has failed, it keeps a timer task registered that calls Reconnect.
 * CPAmazonIotTopicFilter turns each subscription's topic into an exact string or a regex and
 * caches topic-to-handler lookups. CPAmazonIotActions supplies the ping-reply and license
 * handlers, and gives them a publisher proxy that CPAmazonIot fills in.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using QUARORIO.CP.Amazon;
using QUARORIO.CP.Amazon.Interfaces;
using BasicTools.Logging;
using AWSSignatureV4_S3_Sample.Util;
using Newtonsoft.Json;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Cloud.Publisher.Dispatcher;
using QUARORIO.CP.Amazon.Tasks;
using System.Diagnostics;

namespace QUARORIO.CP.Amazon
{
    public class IotMessage
    {
        public string Topic;
        public byte[] Message;
    }

    /// <summary>
    /// Setup must run before Forward; until then no filters exist, so messages are traced and then
    /// dropped.
    /// </summary>
    class CPAmazonIotTopicFilter : AmazonBase
    {
        List<FilterExp> _topicFilters;

        /// <summary>
        /// These are the MQTT multi-level and single-level wildcards; a filter containing neither
        /// is compared as an exact string.
        /// </summary>
        static readonly char[] s_wildcards = new char[] { '#', '+' };

        class FilterExp
        {
            System.Text.RegularExpressions.Regex _regex;

            public FilterExp(string topicFilter, IIotSubscription sub)
            {
                Plain = topicFilter;
                if (-1 != topicFilter.IndexOfAny(CPAmazonIotTopicFilter.s_wildcards))
                {
                    // Example: 'cmd/+/ping' becomes \Acmd\/[a-zA-Z0-9 _.-]*\/ping\z, which matches
                    // 'cmd/x1/ping' but not 'cmd/a/b/ping', because '/' is outside the '+' class.
                    // The '#' class also admits '/', so '#' spans levels. '/' is replaced before
                    // the wildcards, so the slashes inside the '#' class are not escaped again.
                    string regExp = @"\A" + topicFilter
                            .Replace(@"/", @"\/")
                            .Replace(@"+", @"[a-zA-Z0-9 _.-]*")
                            .Replace(@"#", @"[a-zA-Z0-9 \/_#+.-]*") + @"\z";
                
                    _regex = new System.Text.RegularExpressions.Regex(regExp);
                }
                Sub = sub;
            }
            public bool IsMatch(string topicCandidate)
            {
                // Without wildcards no regex is built, and the match falls back to string equality
                // with the plain filter.
                return _regex != null ? _regex.IsMatch(topicCandidate) : topicCandidate == Plain;
            }

            public IIotSubscription Sub { get; private set; }
            public string Plain { get; private set; }
        }

        public void Setup(string thingName, IIotSubscriber subscriber)
        {
            // A null subscriber or a null subscription list leaves _topicFilters null, which makes
            // TopicFilters null and makes Forward find nothing.
            _topicFilters = subscriber?.Subscriptions?.Select(s => new FilterExp(s.GetTopic(thingName), s)).ToList();
            // The cache is cleared because its entries were resolved against the previous filter
            // set.
            _topicCache.Clear();
        }

        public string[] TopicFilters => _topicFilters?.Select(f => f.Plain).ToArray();
        private Dictionary<string, IIotSubscription> _topicCache = new Dictionary<string, IIotSubscription>();
        public void Forward(IotMessage m)
        {
            Trace(TraceLevels.Info, @"Got iot message on "+ m.Topic);
            IIotSubscription sub = null;
            // Only a successful match is cached, so an unmatched topic is searched again on every
            // message.
            if (!_topicCache.TryGetValue(m.Topic, out sub))
            {
                // Find takes the first matching filter in subscription order, so when filters
                // overlap the earliest subscription wins.
                var filter = _topicFilters?.Find(f => f.IsMatch(m.Topic));
                if (filter != null)
                {
                    sub = filter.Sub;
                    _topicCache.Add(m.Topic, sub);
                }
            }
            // Handler exceptions are traced and swallowed here so they do not propagate into the
            // socket's receive event.
            try
            {
                sub?.ProcessMessage(m);
            }
            catch (Exception e)
            {
                Trace(e, @"Iot message processing exception");
            }
        }
    }
    public class CPAmazonIot : AmazonBase, IIotPublisher, IDisposable
    {
        public event EventHandler ConnectionChanged;
        private readonly object _lock = new object();
        CPAmazonIotTopicFilter _filter = new CPAmazonIotTopicFilter();
        /// <summary>
        /// This is read only when a socket is created, so a change takes effect with the next
        /// socket.
        /// </summary>
        public uint KeepAliveSec { get; set; } = 30;

        /// <summary>
        /// Failed means the socket could not be created, connected or subscribed. Pending means the
        /// lock was busy or the acknowledgment is still outstanding. Succeeded means the broker
        /// acknowledged the subscription.
        /// </summary>
        private enum ReconnectStatus
        {
            Failed,
            Pending,
            Succeeded
        }
        private readonly CpAmazonAppService _env;
        public CPAmazonIot(CpAmazonAppService env, IIotSubscriber subscriber) 
        {
            _env = env;
            _reconnector = new ReconnectIotTimerTask(this);
            _subscriber = subscriber;
            // The subscriber gets this instance as its publisher so its handlers can reply through
            // Publish; Dispose clears it again.
            _subscriber?.SetPublisher(this);
        }

        public void Start()
        {
            Trace(TraceLevels.Info, @"Start"); 
            _isStarted = true;
            // Any existing socket is discarded first, so a repeated Start does not reuse an old
            // socket.
            DisposeConnection();
            // Pending counts as success here, so the reconnect task is unregistered while the
            // acknowledgment may still be outstanding. _sws_OnConnectionClosed registers the task
            // again if the connection drops.
            if(CreateConnection())
                _env.Dispatcher.UnregisterTask(_reconnector);
            else
                _env.Dispatcher.RegisterTask(_reconnector);
        }

        public void Stop()
        {
            Trace(TraceLevels.Info, @"Stop"); 
            // Once this is cleared, later timer ticks return from Reconnect at once.
            _isStarted = false;
            _env.Dispatcher.UnregisterTask(_reconnector); 
            DisposeConnection();
        }

        public void Reconnect()
        {
            if (!_isStarted)
                return;
            // Only a confirmed subscription stops the timer. Failed and Pending leave it
            // registered, so the next tick resumes from the unfinished step.
            if (ReconnectStatus.Succeeded == TryReconnectResubscribe())
                _env.Dispatcher.UnregisterTask(_reconnector); 
        }
        /// <summary>
        /// Counts connect attempts. It is incremented before each connect of a disconnected socket,
        /// whether or not the connect works.
        /// </summary>
        public ulong GetConnectCount { get; private set; }

        private bool CreateConnection()
        {
            // The caller holds _lock here, and the reentrant TryEnter inside
            // TryReconnectResubscribe succeeds on the same thread, so this attempt is never
            // skipped as busy.
            lock (_lock)
                return ReconnectStatus.Failed != TryReconnectResubscribe();
        }
        void CreateSocket()
        {
            try
            {
                //the `_env` contextual properties might throw exceptions, e.g. during service long shutdown
                if(_env == null || _env.System == null || _env.System.ProductInfo == null)
                    return;
            }
            catch (Exception)
            {
                return;
            }
            // The thing name comes from the product serial number. It is passed to the socket and
            // substituted into every subscription topic through Setup.
            string thingName = _env.Auth.Settings.BuildIotThingName(_env.System.ProductInfo.SerialNumber);
            _filter.Setup(thingName, _subscriber);
            // Subscription state is reset because the new socket holds no subscription yet.
            _subscriptionAcknowledgment = null;
            _subscriptionId = 0;
            _sws = new SubscriptionIotWebSocket(
                _env.Auth.GetIotGatewayUrl(),
                thingName,
                KeepAliveSec);
            _sws.OnConnectionClosed += _sws_OnConnectionClosed;
            _sws.OnSubscribed += _sws_OnSubscribed;
            // Incoming messages go straight to the topic filter, which dispatches each one to its
            // matching subscription.
            _sws.OnReceive += _filter.Forward;
        }

        /// <summary>
        /// Moves the connection one step toward a confirmed subscription: create the socket if
        /// needed, connect if disconnected, subscribe if no id is held, then report whether the
        /// broker has acknowledged. Repeated calls resume from whichever step is unfinished.
        /// </summary>
        private ReconnectStatus TryReconnectResubscribe()
        {
            bool gainedLock = false;

            try
            {
                // A zero timeout means a caller that finds another thread holding _lock returns
                // Pending at once instead of blocking, for example a timer tick during
                // DisposeConnection.
                System.Threading.Monitor.TryEnter(_lock, 0, ref gainedLock);
                if (gainedLock)
                {
                    if (_sws == null)
                        CreateSocket();
                    
                    if (_sws == null)
                        return ReconnectStatus.Failed;
                    
                    if (!_sws.IsConnected)
                    {
                        // The old connection is torn down and subscription state is reset, so the
                        // subscribe step below runs again on the new connection.
                        _sws.Disconnect();
                        ++GetConnectCount;
                        _subscriptionId = 0;
                        _subscriptionAcknowledgment = null;

                        if (!_sws.Connect())
                            return ReconnectStatus.Failed;
                        
                        if (!_sws.IsConnected)
                        {
                            Trace(TraceLevels.Error, "Connection to IoT broker is not confirmed");
                            return ReconnectStatus.Failed;
                        }
                    }
                    
                    //need to subscribe, if no subscription active
                    if (_subscriptionId == 0)
                    {
                        var topics = _filter.TopicFilters;
                        //be lazy - no need to contact IoT broker if we don't like to subscribe
                        if (topics == null || topics.Length == 0)
                        {
                            // With no topics, an id of 1 and a true acknowledgment mark the
                            // subscription as done without a broker round-trip, so this call
                            // returns Succeeded.
                            _subscriptionId = 1;
                            _subscriptionAcknowledgment = true; //directly acknowledged, no need to wait
                        }
                        else
                        {
                            _subscriptionAcknowledgment = null;
                            // A zero id is treated as a failed subscribe below; a nonzero id is
                            // later compared with the id that _sws_OnSubscribed receives.
                            _subscriptionId = _sws.Subscribe(topics);

                            //compensating a race condition of SubscriptionIotWebSocket - it might not have subscribed and 
                            //validated back to us already: recall the OnSubscribed handler if missed already
                            _sws.ReceiveSubscription(_subscriptionId);

                            if (_subscriptionId == 0)
                            {
                                Trace(TraceLevels.Error, "Subscription to IoT broker failed");
                                return ReconnectStatus.Failed;
                            }
                        }
                    }
                    //linger till reliable subscription is confirmed by the message loop
                    if (_subscriptionAcknowledgment == null || !_subscriptionAcknowledgment.Value)
                        return ReconnectStatus.Pending;
                    
                    return ReconnectStatus.Succeeded;
                }
                // Reached only when TryEnter did not get the lock because another thread is
                // mid-attempt or disposing, so the caller retries later.
                return ReconnectStatus.Pending;
            }
            catch (SubscriptionIotWebSocket.ConnectException)
            {
                Trace(TraceLevels.Warning, "Connect failure during (re-)connection to IoT broker, prepare to recreate socket");
                // The socket is disposed so that the next call builds a new one through
                // CreateSocket.
                DisposeConnection();
                return ReconnectStatus.Failed;
            }
            catch (Exception ex)
            {
                Trace(ex, "Unexpected failure during (re-)connection/(re-)subscription to IoT broker");
                return ReconnectStatus.Failed;
            }
            finally
            {
                // The lock is released only if it was taken, since Monitor.Exit on a lock the
                // thread does not hold throws.
                if(gainedLock)
                    System.Threading.Monitor.Exit(_lock);
            }
        }

        void DisposeConnection()
        {
            // Taking _lock waits for a running attempt on another thread to finish, so the socket
            // is not disposed in the middle of a connect.
            lock (_lock)
                if (_sws != null)
                {
                    _sws.OnConnectionClosed -= _sws_OnConnectionClosed;
                    _sws.OnReceive -= _sws_OnReceiveMessage;
                    _sws.Dispose();
                    _sws = null;
                    _subscriptionAcknowledgment = null;
                    _subscriptionId = 0;
                }
        }


        public override string ToString() => "Iot";

        private AWSSignatureV4_S3_Sample.Util.SubscriptionIotWebSocket _sws;
        private bool _isStarted;
        readonly ReconnectIotTimerTask _reconnector;
        IIotSubscriber _subscriber;
        /// <summary>
        /// True only when the socket reports connected and the broker has acknowledged the current
        /// subscription id.
        /// </summary>
        public bool IsConnectedAndSubscribed => (_sws?.IsConnected??false) && _subscriptionAcknowledgment != null && _subscriptionAcknowledgment.Value;

        /// <summary>
        /// Zero means no subscription is held; any other value is the id returned by Subscribe, or
        /// 1 when there was nothing to subscribe to.
        /// </summary>
        private ushort _subscriptionId;
        /// <summary>
        /// Null while the acknowledgment is awaited, true once it has arrived.
        /// </summary>
        private bool? _subscriptionAcknowledgment;
        void _sws_OnConnectionClosed(EventArgs obj)
        {
            try
            {
                ConnectionChanged?.Invoke(this, new EventArgs());
                // A close while an id is held but still unacknowledged suggests the broker
                // rejected the subscribe, hence the permission hint.
                if (_subscriptionAcknowledgment == null && _subscriptionId != 0)
                    Trace(TraceLevels.Verbose, @"Iot disconnect was probably triggered by the subscription -> check permissions");
                else
                    Trace(TraceLevels.Info, @"Connection Closed");
                // Registering the task makes the timer call Reconnect, which reconnects and
                // resubscribes the existing socket.
                _env.Dispatcher.RegisterTask(_reconnector);
            }
            catch(Exception ex)
            {
                Trace(ex, nameof(_sws_OnConnectionClosed));
            }
        }

        void _sws_OnSubscribed(ushort msgId)
        {
            // Acknowledgments for any other id are ignored for state, but listeners are still
            // notified.
            if(msgId == _subscriptionId)
            {
                _subscriptionAcknowledgment = true;
                _env.Dispatcher.UnregisterTask(_reconnector);
            }    
            ConnectionChanged?.Invoke(this, new EventArgs());
        }

        public void _sws_OnReceiveMessage(IotMessage m)
        {
            try
            {
                Trace(TraceLevels.Info, m.ToString());
            }
            catch (Exception ex)
            {
                Trace(ex, "Sub_OnReceiveAddAction");
            }
        }

        public void Publish(IotMessage message)
        {
            // A message published while no socket exists is dropped.
            _sws?.Publish(message.Topic, message.Message);
        }

        #region IDisposable
        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // With CPAmazonIotActions as the subscriber, this clears the proxy target, so
                    // later replies from its handlers are dropped.
                    _subscriber?.SetPublisher(null);
                    DisposeConnection();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
        }
        #endregion
    }

    /// <summary>
    /// Stays registered with the dispatcher until the connection is confirmed, and calls Reconnect
    /// on each run.
    /// </summary>
    class ReconnectIotTimerTask : TimerTask
    {
        CPAmazonIot _iot;
        public ReconnectIotTimerTask(CPAmazonIot iot) : base(5000)
        {
            _iot = iot;
        }

        public override void Process()
        {
            base.Process();
            if (Result == TaskResult.Init) 
                Result = TaskResult.Pending;
        }

        protected override TaskResult ProcessInternal()
        {
            _iot.Reconnect();
            return base.ProcessInternal();
        }
        
    }
    class IotReactOnPing : AmazonBase, IIotSubscription
    {
        IIotPublisher _publisher;
        public IotReactOnPing(IIotPublisher publisher)
        {
            _publisher = publisher;
        }

        /// <summary>
        /// The thing name is part of the topic, so each device subscribes only to its own ping
        /// topic.
        /// </summary>
        public string GetTopic(string iotThingName) => $@"cmd/cp/reserved/{iotThingName}/ping";

        public void ProcessMessage(IotMessage message)
        {
            PingPayload p = JsonConvert.DeserializeObject<PingPayload>(UTF8Encoding.UTF8.GetString(message.Message));
            Trace(TraceLevels.Info, $@"Pinged, message id=""{p.MessageId}"" response topic=""{p.ResponseTopic}"" ");
            // Only a ping that names a response topic gets a reply; the pong echoes the message id
            // and the payload object unchanged.
            if (p?.IsValid == true)
            {
                PongPayload response = new PongPayload {MessageId = p.MessageId, Payload = p.Payload};
                IotMessage m = new IotMessage {Topic = p.ResponseTopic, Message = UTF8Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(response))};
                _publisher.Publish(m);
            }
        }

        class PingPayload
        {
            [JsonProperty(@"msgId")]
            public string MessageId;

            [JsonProperty(@"resTopic")]
            public string ResponseTopic;

            [JsonProperty(@"payload")]
            public object Payload;

            public bool IsValid => !string.IsNullOrEmpty(ResponseTopic);
        }

        class PongPayload
        {
           
            [JsonProperty(@"msgId")]
            public string MessageId;

            [JsonProperty(@"payload")]
            public object Payload;
        }
    }

    class IotReactOnLicenseChange : AmazonBase, IIotSubscription
    {
        private IIotPublisher _publisher;
        private IAmazonTaskEnvironment _env;
        public IotReactOnLicenseChange(IIotPublisher publisher, IAmazonTaskEnvironment env)
        {
            _publisher = publisher;
            _env = env;
        }

        public string GetTopic(string iotThingName) => $@"cmd/cp/reserved/{iotThingName}/license";

        public void ProcessMessage(IotMessage message)
        {
            LicensePayload p = JsonConvert.DeserializeObject<LicensePayload>(UTF8Encoding.UTF8.GetString(message.Message));
            Trace(TraceLevels.Info, $@"License update signalled, id=""{p.MessageId}"", new licensing status =""{p.IsLicensed}""");
            // A missing or null isLicensed field sets Licensed to false rather than leaving it
            // unchanged.
            _env.Auth.Settings.Licensed = p?.IsLicensed ?? false;
        }

        class LicensePayload
        {
            [JsonProperty(@"msgId")]
            public string MessageId;

            [JsonProperty(@"isLicensed")]
            public bool? IsLicensed;
        }
    }
    public class CPAmazonIotActions : AmazonBase, IIotSubscriber
    {
        IIotSubscription[] _subscriptions;
        public IEnumerable<IIotSubscription> Subscriptions => _subscriptions;

        /// <summary>
        /// The proxy exists before the subscriptions are built, so both handlers hold a reference
        /// to it. SetPublisher can then swap or clear the real publisher without rebuilding them.
        /// </summary>
        private readonly PublisherProxy _proxy = new PublisherProxy();
        public CPAmazonIotActions(IAmazonTaskEnvironment env)
        {
            _subscriptions = new IIotSubscription[]
            {
                new IotReactOnPing(_proxy),
                new IotReactOnLicenseChange(_proxy, env)
            };
        }

        public void SetPublisher(IIotPublisher p)
        {
            _proxy._impl = p;
        }
         
        class PublisherProxy : IIotPublisher
        {
            public IIotPublisher _impl;
            public void Publish(IotMessage message)
            {
                // Publish calls are dropped while no target is set.
                _impl?.Publish(message);
            }
        }
    }
}
