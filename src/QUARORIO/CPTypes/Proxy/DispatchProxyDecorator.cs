/*
 * Wraps a SyncItemBase target behind a DispatchProxy so that every interface call on the proxy
 * reaches Invoke. Invoke packs the method and arguments into a Message and hands it to a new
 * DispatcherProxySync, which is bound to the target and to the calling thread. That object's
 * ProcessMessage runs the method on the target by reflection. On the way back, results that
 * implement ISyncItemAdmin are wrapped again through DispatchProxyFactory.GetProxy. Dictionaries
 * and lists whose entries all implement ISyncItemAdmin are copied into read-only collections of
 * proxies. SetTarget has to run before any member is used, because every member dereferences
 * _target.
 */
using System;
using System.Reflection;
using QUARORIO.CP.Proxy;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.Proxy
{
    /// <summary>
    /// Non-generic base that holds the wrapped item and forwards the parent, lock and ignore-proxy
    /// calls straight to it. The calls are not routed through Invoke.
    /// </summary>
    public abstract class DispatchProxyDecorator : DispatchProxy, ISyncItemAdmin
    {
        /// <summary>
        /// Null until SetTarget is called, so every forwarding member throws NullReferenceException
        /// before then.
        /// </summary>
        protected SyncItemBase _target { get; set; }

        public SyncItemBase SyncParent
        {
            get
            {
                return _target.SyncParent;
            }
            set
            {
                _target.SyncParent = value;
            }
        }

        /// <summary>
        /// Returns the wrapped object itself rather than a proxy, so calls made on it bypass
        /// Invoke.
        /// </summary>
        [SyncParentIgnore]
        public SyncItemBase Item
        {
            get
            {
                return (_target);
            }
        }

        /// <summary>
        /// Returns whatever the target's Lock returns. Release it with Unlock using the same
        /// forWrite value.
        /// </summary>
        public Boolean Lock(Boolean forWrite)
        {
            return _target.Lock(forWrite);
        }

        public void SetIgnoreProxy(Boolean value)
        {
            _target.SetIgnoreProxy(value);
        }

        public bool Unlock(Boolean forWrite)
        {
            return _target.Unlock(forWrite);
        }

        public void SetTarget(SyncItemBase target)
        {
            _target = target;
        }
    }

    /// <summary>
    /// Generic proxy class whose Invoke handles every interface method call made on the proxy.
    /// </summary>
    public class DispatchProxyDecorator<T> : DispatchProxyDecorator
    {
        public DispatchProxyDecorator()
        {
        }
   
        /// <summary>
        /// The result is the target's return value, sometimes replaced by proxies. An
        /// ISyncItemAdmin result becomes a proxy when the declared return type is an interface. A
        /// non-empty dictionary or list becomes a read-only copy of proxies, but only when every
        /// entry converts. Everything else is returned unchanged.
        /// </summary>
        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            try
            {
                // A fresh sync object is created for each call and tied to the thread that makes
                // the call.
                DispatcherProxySync dSync = new DispatcherProxySync(_target);

                Message msg = new Message();
                msg.targetMethod = targetMethod;
                msg.args = args;
                // The first argument, or null when there are none, is passed separately. The
                // null-conditional handles a null args array, because null > 0 is false.
                Message retval = (Message)dSync.SyncProcessMessage(msg, targetMethod, args?.Length > 0 ? args[0] : null);
                // The wrapping depends on the declared return type. A method declared to return a
                // concrete class gets the raw object even if it implements ISyncItemAdmin.
                if (retval.result != null && retval.result is ISyncItemAdmin && targetMethod.ReturnType.IsInterface)
                {
                    return DispatchProxyFactory.GetProxy(retval.result as ISyncItemAdmin);
                }
                if (retval.result != null && retval.result is IDictionary)
                {
                    // An empty dictionary is handed back as is, with no copy and no read-only
                    // wrapper.
                    if ((retval.result as IDictionary).Count == 0)
                    {
                        return retval.result;
                    }
                    // Key and value types come from the result's own generic arguments. For
                    // example, a Dictionary<Guid, IItem> gives Guid and IItem.
                    Type keyType = retval.result.GetType().GetGenericArguments()[0];
                    Type valueType = retval.result.GetType().GetGenericArguments()[1];
                    var dictionary = Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(keyType, valueType)) as IDictionary;
                    IDictionaryEnumerator iEnumDic = (retval.result as IDictionary).GetEnumerator();
                    while (iEnumDic.MoveNext())
                    {
                        // The conversion is all or nothing. If a single value is not
                        // ISyncItemAdmin, the partly built copy is dropped and the original
                        // dictionary is returned.
                        if (!(iEnumDic.Value is ISyncItemAdmin))
                        {
                            return retval.result;
                        }
                        ISyncItemAdmin sync_obj = DispatchProxyFactory.GetProxy(iEnumDic.Value as ISyncItemAdmin);
                        // The proxy must also fit the declared value type, otherwise the original
                        // dictionary is returned unchanged.
                        if (!valueType.IsInstanceOfType(sync_obj))
                        {
                            return retval.result;
                        }
                        dictionary.Add(iEnumDic.Key, sync_obj);
                    }
                    // The proxies are wrapped in a ReadOnlyDictionary, so callers cannot add or
                    // remove entries in the returned map.
                    return Activator.CreateInstance(typeof(ReadOnlyDictionary<,>).MakeGenericType(keyType, valueType), dictionary) as IDictionary;
                }
                if (retval.result != null && retval.result is IList)
                {
                    // An empty list is returned unchanged, just as an empty dictionary is.
                    if ((retval.result as IList).Count == 0)
                    {
                        return retval.result;
                    }
                    // The element type is taken from the list's first generic argument. For
                    // example, List<IItem> gives IItem.
                    Type elementType = retval.result.GetType().GetGenericArguments()[0];                    
                    Type enumerableType = typeof(List<>).MakeGenericType(elementType);
                    IList iEnumerableObj = Activator.CreateInstance(enumerableType) as IList;
                    IEnumerator iEnumList = (retval.result as IList).GetEnumerator();
                    while (iEnumList.MoveNext())
                    {
                        // As with dictionaries, one element that is not ISyncItemAdmin makes the
                        // whole original list come back unconverted.
                        if (!(iEnumList.Current is ISyncItemAdmin))
                        {
                            return retval.result;
                        }
                        ISyncItemAdmin sync_obj = DispatchProxyFactory.GetProxy(iEnumList.Current as ISyncItemAdmin);
                        // A proxy that is not an instance of the element type also makes the
                        // original list come back.
                        if (!elementType.IsInstanceOfType(sync_obj))
                        {
                            return retval.result;
                        }
                        iEnumerableObj.Add(sync_obj);
                    }

                    // List<T>.AsReadOnly returns a ReadOnlyCollection<T>, so the caller gets a
                    // read-only view of the proxy list.
                    var asReadOnlyMeth = enumerableType.GetMethod("AsReadOnly");
                    return asReadOnlyMeth.Invoke(iEnumerableObj, new object[] { });
                }
                return retval.result;
            }
            catch (TargetInvocationException ex)
            {
                // MethodInfo.Invoke wraps the target's exception in a TargetInvocationException.
                // Throwing the inner one lets callers see the exception the target itself raised.
                throw ex.InnerException;
            }
        }
    }

    /// <summary>
    /// Sync helper whose only added behaviour is running the message's method against the target.
    /// </summary>
    internal sealed class DispatcherProxySync : ProxySyncBase<Message>
    {        
        public DispatcherProxySync(object target)
            : base(target, global::System.Threading.Thread.CurrentThread)
        { }

        protected override Message ProcessMessage(Message msg)
        {
            // The return value is stored back in the same message, and Invoke reads it from
            // msg.result.
            msg.result = msg.targetMethod.Invoke(Target, msg.args);
            return msg;
        }
    }
}
