/*
 * Keeps at most one live subscription per SubscriptionType in a dictionary. Subscribe adds the
 * caller's AWS user id to the request, opens a web socket through the auth object, blocks until
 * its start finishes, and stores the socket only if it ends up connected. Stop, and Dispose()
 * through it, dispose every stored subscription and then empty the map. Dispose(type) drops a
 * single entry, while Start only traces.
 */
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.CP.Amazon.Tools;
using QUARORIO.CPTypes.QuarorioResult;
using System;
using System.Collections.Generic;

namespace QUARORIO.CP.Amazon
{
    public class AmazonAppSync : AmazonBase, IDisposable
    {
        protected IAmazonAuth _auth;
        /// <summary>
        /// Keyed by SubscriptionType, so a second Subscribe for a type that is already stored
        /// throws in Add, and the catch in Subscribe turns that into an error result.
        /// </summary>
        protected Dictionary<SubscriptionType, ISubscription> _subscriptions = new Dictionary<SubscriptionType, ISubscription>();

        public AmazonAppSync(IAmazonAuth auth)
        {
            _auth = auth;
        }

        public void Start()
        {
            Trace(global::BasicTools.Logging.TraceLevels.Verbose, "Start");
        }

        public void Stop()
        {
            Trace(global::BasicTools.Logging.TraceLevels.Verbose, "Stop");

            try
            {
                // A failure while disposing one subscription is swallowed so that the rest still
                // get disposed.
                foreach (var subscrInfo in _subscriptions)
                {
                    try
                    {
                        subscrInfo.Value.Dispose();
                    }
                    catch (Exception e)
                    {
                        //*Do nothing
                    }
                }
            }
            catch (InvalidOperationException e)
            {
                // unable to enumerate dictionary because it was modified while it was being enumerated - this cannot really be handled...
            }

            // This runs even when the enumeration above was aborted, so the map is empty after any
            // Stop.
            _subscriptions.Clear();
        }

        public void Dispose(SubscriptionType action)
        {
            if (_subscriptions.ContainsKey(action))
            {
                // Only a connected subscription is disposed, but the entry is removed in either
                // case.
                if (_subscriptions[action].IsConnected)
                {
                    _subscriptions[action].Dispose();
                }

                _subscriptions.Remove(action);
            }
        }

        public bool IsConnected(SubscriptionType action)
        {
            return _subscriptions.ContainsKey(action) && _subscriptions[action].IsConnected;
        }

        public ISubscription GetSubscription(SubscriptionType action)
        {
            if (_subscriptions.ContainsKey(action))
            {
                return _subscriptions[action];
            }
            return null;
        }

        public void Dispose()
        {
            Stop();
        }

        public override string ToString()
        {
            return "AppSync";
        }

        public IQuarorioResult Subscribe(GraphQLSubscription request, IWebSocketSettings settings)
        {
            try
            {
                Trace(global::BasicTools.Logging.TraceLevels.Verbose, "Subscribe " + request.Query);

                request.Parameters.Add("cpId", _auth.AwsUserId);

                var subscr = _auth.CreateWebSocket(settings);
                // Wait blocks the caller until the socket start completes; a fault in that task
                // surfaces as an exception and is returned as an error result by the catch below.
                subscr.Start(request.Query).Wait();
                if (!subscr.IsConnected)
                {
                    return QuarorioResultFactory.GetCustomError("Unable to connect.");
                }
                _subscriptions.Add(request.SubscriptionType, subscr);

                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception e)
            {
                return QuarorioResultFactory.GetErrorFromException(e);
            }
        }
    }
}
