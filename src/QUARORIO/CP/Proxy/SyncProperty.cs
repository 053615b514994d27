/*
 * Wires a Remoting context property into objects whose class carries SyncAttribute. At activation,
 * IsContextOK keeps the caller's context if it already has a property named "SyncProperty".
 * Otherwise GetPropertiesForNewContext adds a fresh SyncProperty, so a new context is created.
 * That property then supplies a ProxySync sink for each object. The sink hands synchronous calls,
 * with the called MethodInfo and the first in-argument, to ProxySyncBase and forwards messages to
 * the next sink. Asynchronous calls are passed straight through.
 */
using System;
using System.Runtime.Remoting.Contexts;
using System.Runtime.Remoting.Messaging;
using System.Threading;

namespace QUARORIO.CP.Proxy
{
    internal sealed class SyncProperty : IContextProperty, IContributeObjectSink
    {
        /// <summary>
        /// Captured when the property is constructed, so every ProxySync created by this property
        /// gets that same thread.
        /// </summary>
        private Thread _owner = Thread.CurrentThread;

        public IMessageSink GetObjectSink(MarshalByRefObject obj, IMessageSink nextSink)
        {
            // A new sink is built for each object, chained in front of nextSink.
            return new ProxySync(obj, nextSink, _owner);
        }

        public string Name
        {
            get
            {
                // Must equal the name that SyncAttribute.IsContextOK looks up with GetProperty.
                return "SyncProperty";
            }
        }

        public bool IsNewContextOK(Context newCtx)
        {
            // Any new context is accepted.
            return true;
        }

        public void Freeze(Context newContext)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SyncAttribute : Attribute, IContextAttribute
    {
        public void GetPropertiesForNewContext(System.Runtime.Remoting.Activation.IConstructionCallMessage msg)
        {
            IContextProperty p = new SyncProperty();
            msg.ContextProperties.Add(p);
        }

        public bool IsContextOK(Context ctx, System.Runtime.Remoting.Activation.IConstructionCallMessage msg)
        {
            // An object activated from inside an existing synced context joins that context
            // instead of getting a new one.
            if (ctx.GetProperty("SyncProperty") != null)
            {
                return true;
            }
            return false;
        }
    }

    internal sealed class ProxySync : ProxySyncBase<IMessage>, IMessageSink
    {
        readonly IMessageSink _nextSink;

        public IMessageSink NextSink
        {
            get
            {
                return _nextSink;
            }
        }

        public ProxySync(MarshalByRefObject target, IMessageSink nextSink, Thread owner)
            :
                base(target, owner)
        {
            _nextSink = nextSink;
            if (_nextSink == null)
            {
                // The sink cannot work without a next sink, so a null one is refused at
                // construction.
                throw new ArgumentException();
            }
        }

        public IMessage SyncProcessMessage(IMessage msg)
        {
            IMethodCallMessage mcm = msg as IMethodCallMessage;
            System.Reflection.MethodInfo mi = null;

            if (mcm != null)
            {
                mi = mcm.MethodBase as System.Reflection.MethodInfo;
            }
            // For a call with arguments, the first in-argument is passed (for a property setter,
            // that is the value); otherwise null is passed.
            return SyncProcessMessage(msg, mi, (mcm.InArgs.Length > 0 ? mcm.InArgs[0] : null));
        }

        protected override IMessage ProcessMessage(IMessage msg)
        {
            // Delivers the message to the rest of the sink chain and returns the reply.
            return _nextSink.SyncProcessMessage(msg);
        }

        public IMessageCtrl AsyncProcessMessage(IMessage msg, IMessageSink replySink)
        {
            // Asynchronous calls skip ProxySyncBase and go straight to the next sink.
            return _nextSink.AsyncProcessMessage(msg, replySink);
        }
    }
}
