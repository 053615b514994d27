/*
 * Memoizes reflection lookups per Type, PropertyInfo and MethodInfo, and routes property writes
 * through a generated proxy per type. Each public method finds or creates the item for its key in
 * a static dictionary and then asks that item. The item caches GetProperties once, and
 * GetCustomAttributes per attribute type in separate dictionaries for inherit true and false.
 * SetValue picks a proxy by the property's ReflectedType, built once through the lazily created
 * ProxyFactory. It falls back to PropertyInfo.SetValue when the proxy could not be built or
 * reports that it did not handle the property.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace QUARORIO.BasicTools.Caches
{
    public static class ReflectionCache
    {
        /// <summary>
        /// Per-type cache entry; it keeps the proxy holder even when creation failed, so a type
        /// whose proxy cannot be built is not compiled again.
        /// </summary>
        private class TypeItem
        {
            private Type _theType;
            private Dictionary<Type, object[]> _resultGetCustomAttributesAll = new Dictionary<Type, object[]>();
            private Dictionary<Type, object[]> _resultGetCustomAttributesOwn = new Dictionary<Type, object[]>();
            private bool _cachedGetProperties;
            private PropertyInfo[] _resultGetProperties;
            private IProxyHolder _proxy;

            public TypeItem(Type t)
            {
                _theType = t;
            }

            /// <summary>
            /// Filled on first call without a lock, so two simultaneous first calls may both query
            /// reflection; afterwards every caller receives the same array instance.
            /// </summary>
            public PropertyInfo[] GetProperties()
            {
                if (_cachedGetProperties == false)
                {
                    _resultGetProperties = _theType.GetProperties();
                    _cachedGetProperties = true;
                }
                return _resultGetProperties;
            }

            /// <summary>
            /// Results for inherit true and false are kept apart because the attribute sets can
            /// differ, and each dictionary is locked on itself; a null attrType makes the
            /// dictionary lookup throw ArgumentNullException.
            /// </summary>
            public object[] GetCustomAttributes(Type attrType, bool inherit)
            {
                object[] result = null;

                if (inherit == false)
                {
                    lock (_resultGetCustomAttributesOwn)
                    {
                        if (_resultGetCustomAttributesOwn.TryGetValue(attrType, out result) == false)
                        {
                            result = _theType.GetCustomAttributes(attrType, inherit);
                            _resultGetCustomAttributesOwn.Add(attrType, result);
                        }
                    }
                }
                else
                {
                    lock (_resultGetCustomAttributesAll)
                    {
                        if (_resultGetCustomAttributesAll.TryGetValue(attrType, out result) == false)
                        {
                            result = _theType.GetCustomAttributes(attrType, inherit);
                            _resultGetCustomAttributesAll.Add(attrType, result);
                        }
                    }
                }

                return result;
            }

            /// <summary>
            /// Builds the holder on first call, then returns either its proxy or the shared slow
            /// fallback. Its only caller, GetOrCreateAccessProxy, holds the _cacheAccessProxy lock,
            /// which also serializes proxy compilation.
            /// </summary>
            public IAccessProxy GetAccessProxy()
            {
                if (_proxy == null)
                {
                    _proxy = TheProxyFactory.CreateProxy(_theType);
                }

                if (_proxy.HasValidProxy == false)
                {
                    return ReflectionCache._fallbackProxy;
                }

                return _proxy.ProxyInstance;
            }
        }

        /// <summary>
        /// Same two-dictionary attribute cache as TypeItem, for one PropertyInfo.
        /// </summary>
        private class PropertyItem
        {
            private PropertyInfo _thePI;
            private Dictionary<Type, object[]> _resultGetCustomAttributesAll = new Dictionary<Type, object[]>();
            private Dictionary<Type, object[]> _resultGetCustomAttributesOwn = new Dictionary<Type, object[]>();

            public PropertyItem(PropertyInfo pi)
            {
                _thePI = pi;
            }

            public object[] GetCustomAttributes(Type attrType, bool inherit)
            {
                object[] result = null;

                if (inherit == false)
                {
                    lock (_resultGetCustomAttributesOwn)
                    {
                        if (_resultGetCustomAttributesOwn.TryGetValue(attrType, out result) == false)
                        {
                            result = _thePI.GetCustomAttributes(attrType, inherit);
                            _resultGetCustomAttributesOwn.Add(attrType, result);
                        }
                    }
                }
                else
                {
                    lock (_resultGetCustomAttributesAll)
                    {
                        if (_resultGetCustomAttributesAll.TryGetValue(attrType, out result) == false)
                        {
                            result = _thePI.GetCustomAttributes(attrType, inherit);
                            _resultGetCustomAttributesAll.Add(attrType, result);
                        }
                    }
                }

                return result;
            }
        }

        private class MethodItem
        {
            private MethodInfo _theMI;
            private Dictionary<Type, object[]> _resultGetCustomAttributesAll = new Dictionary<Type, object[]>();
            private Dictionary<Type, object[]> _resultGetCustomAttributesOwn = new Dictionary<Type, object[]>();

            public MethodItem(MethodInfo mi)
            {
                _theMI = mi;
            }

            public object[] GetCustomAttributes(Type attrType, bool inherit)
            {
                object[] result = null;

                if (inherit == false)
                {
                    lock (_resultGetCustomAttributesOwn)
                    {
                        if (_resultGetCustomAttributesOwn.TryGetValue(attrType, out result) == false)
                        {
                            result = _theMI.GetCustomAttributes(attrType, inherit);
                            _resultGetCustomAttributesOwn.Add(attrType, result);
                        }
                    }
                }
                else
                {
                    lock (_resultGetCustomAttributesAll)
                    {
                        if (_resultGetCustomAttributesAll.TryGetValue(attrType, out result) == false)
                        {
                            result = _theMI.GetCustomAttributes(attrType, inherit);
                            _resultGetCustomAttributesAll.Add(attrType, result);
                        }
                    }
                }

                return result;
            }
        }

        private static Dictionary<Type, TypeItem> _cacheTypes = new Dictionary<Type, TypeItem>();
        private static Dictionary<PropertyInfo, PropertyItem> _cachePropertyInfos = new Dictionary<PropertyInfo, PropertyItem>();
        private static Dictionary<MethodInfo, MethodItem> _cacheMethodInfos = new Dictionary<MethodInfo, MethodItem>();

        /// <summary>
        /// Maps a type to the proxy SetValue should use, which is either a generated proxy or
        /// _fallbackProxy.
        /// </summary>
        private static Dictionary<Type, IAccessProxy> _cacheAccessProxy = new Dictionary<Type, IAccessProxy>();

        public static PropertyInfo[] GetProperties(Type classType)
        {
           return GetOrCreateCacheItem( classType).GetProperties();
        }

        public static object[] GetCustomAttributes(Type classType, Type attrType, bool inherit)
        {
            return GetOrCreateCacheItem(classType).GetCustomAttributes(attrType, inherit);
        }

        public static object[] GetCustomAttributes(PropertyInfo pi, Type attrType, bool inherit)
        {
            return GetOrCreateCacheItem(pi).GetCustomAttributes(attrType, inherit);
        }

        public static object[] GetCustomAttributes(MethodInfo pi, Type attrType, bool inherit)
        {
            return GetOrCreateCacheItem(pi).GetCustomAttributes(attrType, inherit);
        }

        /// <summary>
        /// The proxy is chosen by ReflectedType, the type the PropertyInfo was obtained from, not
        /// by obj's runtime type: a prop taken from Base with obj a Derived uses Base's proxy. The
        /// generated proxy matches prop by reference, so a PropertyInfo instance it did not store
        /// makes it return false.
        /// </summary>
        public static void SetValue(PropertyInfo prop, object obj, object value, object[] index)
        {
            Type objType = prop.ReflectedType;
            IAccessProxy proxy = GetOrCreateAccessProxy(objType);

            // Only a generated proxy can return false here, since the fallback always returns
            // true; the write then goes through reflection.
            if (proxy.SetValue(prop, obj, value, index) == false)
            {
                _fallbackProxy.SetValue(prop, obj, value, index);
            }
        }

        /// <summary>
        /// Finds or adds the entry under the _cacheTypes lock, so concurrent first calls for one
        /// type share a single TypeItem.
        /// </summary>
        private static TypeItem GetOrCreateCacheItem(Type t)
        {
            TypeItem item = null;
            lock (_cacheTypes)
            {
                if (_cacheTypes.TryGetValue(t, out item) == false)
                {
                    item = new TypeItem(t);
                    _cacheTypes.Add(t, item);
                }
            }
            return item;
        }

        private static PropertyItem GetOrCreateCacheItem(PropertyInfo t)
        {
            PropertyItem item = null;
            lock (_cachePropertyInfos)
            {
                if (_cachePropertyInfos.TryGetValue(t, out item) == false)
                {
                    item = new PropertyItem(t);
                    _cachePropertyInfos.Add(t, item);
                }
            }
            return item;
        }

        private static MethodItem GetOrCreateCacheItem(MethodInfo t)
        {
            MethodItem item = null;
            lock (_cacheMethodInfos)
            {
                if (_cacheMethodInfos.TryGetValue(t, out item) == false)
                {
                    item = new MethodItem(t);
                    _cacheMethodInfos.Add(t, item);
                }
            }
            return item;
        }

        /// <summary>
        /// Holds _cacheAccessProxy while taking _cacheTypes inside GetOrCreateCacheItem and while a
        /// proxy may be compiled, so other SetValue callers wait until this finishes. The result is
        /// stored even when it is the fallback.
        /// </summary>
        private static IAccessProxy GetOrCreateAccessProxy(Type t)
        {
            IAccessProxy proxy = null;
            lock (_cacheAccessProxy)
            {
                if (_cacheAccessProxy.TryGetValue(t, out proxy) == false)
                {
                    TypeItem item = GetOrCreateCacheItem(t);
                    proxy = item.GetAccessProxy();
                    _cacheAccessProxy.Add(t, proxy);
                }
            }
            return proxy;
        }

        /// <summary>
        /// Empties the four dictionaries one lock at a time and drops the factory, so the next
        /// proxy request creates a new ProxyFactory with an empty assembly map.
        /// </summary>
        public static void ResetCacheToInitialState_ForTest()
        {
            lock (_cacheTypes)
            {
                _cacheTypes.Clear();
            }
            lock (_cachePropertyInfos)
            {
                _cachePropertyInfos.Clear();
            }
            lock (_cacheMethodInfos)
            {
                _cacheMethodInfos.Clear();
            }
            lock (_cacheAccessProxy)
            {
                _cacheAccessProxy.Clear();
            }
            _proxyFactory = null;
        }

        private static ProxyFactory _proxyFactory = null;
        /// <summary>
        /// Creates the factory on first use, without a lock.
        /// </summary>
        private static ProxyFactory TheProxyFactory
        {
            get
            {
                if (_proxyFactory == null)
                {
                    _proxyFactory = new ProxyFactory();
                }

                return _proxyFactory;
            }
        }


        /// <summary>
        /// Single shared instance, used both when proxy creation failed and when a generated proxy
        /// returns false.
        /// </summary>
        private static AccessProxySlowFallback _fallbackProxy = new AccessProxySlowFallback();
        private class AccessProxySlowFallback : IAccessProxy
        {
            #region IAccessProxy Members

            /// <summary>
            /// Always reports success; any exception from PropertyInfo.SetValue, such as a wrong
            /// target or value type, reaches the caller.
            /// </summary>
            public bool SetValue(PropertyInfo prop, object obj, object value, object[] index)
            {
                prop.SetValue(obj, value, index);
                return true;
            }

            #endregion
        }
    }
}
