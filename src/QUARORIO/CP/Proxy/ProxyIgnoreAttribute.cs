/*
 * Marks a method with a flag that carries no data beyond its presence.
 */
using System;

namespace QUARORIO.CP.Proxy
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ProxyIgnoreAttribute : Attribute
    {
        public ProxyIgnoreAttribute()
        {
        }
    }
}
