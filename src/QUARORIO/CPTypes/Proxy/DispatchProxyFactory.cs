using System;
using System.Reflection;
using QUARORIO.CP.Proxy;
using System.Collections.Generic;
using BasicTools.Logging;
using System.Reflection.Emit;
using QUARORIO.Tools;
using BasicTools;

namespace QUARORIO.CPTypes.Proxy
{
    /// <summary>
    /// Wraps sync items in a DispatchProxyDecorator built for the one contract interface that
    /// carries ValidationUseCase attributes.
    /// </summary>
    public class DispatchProxyFactory : TraceBase<DispatchProxyFactory>
    {
                
        /// <summary>
        /// Returns the single interface to proxy, or null when none qualifies. Throws when more
        /// than one is left.
        /// </summary>
        private static Type GetProxyInterface(Type objectType)
        {

            var interfaces = new List<Type>(objectType.GetInterfaces());

            // We use contract interfaces that are marked with a ValidationUseCase attribute.
            var proxyinterfaces = interfaces.FindAll((i) => new List<PropertyInfo>(i.GetProperties()).Exists((p) => new List<CustomAttributeData>(p.CustomAttributes).Exists((a)=> a.AttributeType==typeof(ValidationUseCase))));
            // Adds interfaces that have attributed methods but no attributed properties, so no
            // interface is listed twice.
            proxyinterfaces.AddRange(interfaces.FindAll((i) => proxyinterfaces.Contains(i) == false).FindAll((i) => new List<MethodInfo>(i.GetMethods()).Exists((m) => new List<CustomAttributeData>(m.CustomAttributes).Exists((a) => a.AttributeType == typeof(ValidationUseCase)))));
                        
            // If a prop interface is derived by an other prop interface then only the most derived interface will be taken.
            proxyinterfaces = proxyinterfaces.FindAll((i) => proxyinterfaces.Exists((pi) => new List<Type>(pi.GetInterfaces()).Contains(i))==false);

            // If several interfaces remain, take the single interface that derives from all of them.
            if (proxyinterfaces.Count > 1)
            {
                // For example, if IA and IB remain and the type implements IAB : IA, IB, then IAB
                // alone is used. With zero or several such candidates the list stays as it is.
                var combinedInterfaces = interfaces.FindAll((i) => proxyinterfaces.FindAll((pi) => new List<Type>(i.GetInterfaces()).Contains(pi)).Count == proxyinterfaces.Count);
                if (combinedInterfaces.Count == 1)
                    proxyinterfaces = combinedInterfaces;
            }

            // There should be only one interface.
            // For debugging purpose we log them.
            proxyinterfaces.ForEach((i) => StaticTrace(TraceLevels.Verbose, i.ToString()));

            if (proxyinterfaces.Count>1)
                throw new Exception("Too many interfaces for proxy " + objectType.Name + ": " + proxyinterfaces.Count);

            if (proxyinterfaces.Count==0)
            {
                StaticTrace(TraceLevels.Verbose, "No proxy interface found. Ignore proxy for " + objectType.Name);
                return null;
            }

            return proxyinterfaces[0];
        }

        

        public static ISyncItemAdmin GetProxy(ISyncItemAdmin element)
        {
            // Already in proxy state
            if (element is DispatchProxyDecorator)
                return element;

            var type = GetProxyInterface(element.GetType());

            // No type for proxy, return element itself
            if (type==null)
                return element;

            var typeDecorator = typeof(DispatchProxyDecorator<>).MakeGenericType(new Type[] { type });

            // DispatchProxy.Create<T, TProxy> is generic, so it is called by reflection once the
            // interface is known at run time. It is static, so the instance passed to Invoke is
            // ignored.
            var proxy = typeof(DispatchProxy).GetMethod("Create").MakeGenericMethod(type, typeDecorator).Invoke(element, null) as ISyncItemAdmin;
            (proxy as DispatchProxyDecorator).SetTarget(element as SyncItemBase);
            return proxy;
        }
    }
}
