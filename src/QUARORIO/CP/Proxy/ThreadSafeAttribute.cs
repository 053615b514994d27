using System;
using System.Reflection;
using QUARORIO.BasicTools.Caches;

namespace QUARORIO.CP.Proxy
{
    /// <summary>
    /// Everything marked with this attribute is ASSUMED to be thread safe.
    /// You are responsible for verifying this. This can be used to increase
    /// performance when no locking is required.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ThreadSafeAttribute : Attribute
    {
        public ThreadSafeAttribute()
        {
        }

        public bool IsSafe
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// True only when exactly one ThreadSafeAttribute is found, inherited ones included. IsSafe
        /// is always true, so the attribute's presence alone decides. A null method gives false.
        /// </summary>
        public static bool IsThreadSafe(MethodInfo methodInfo)
        {
            if(methodInfo == null)
            {
                return false;
            }

            object[] attributes = ReflectionCache.GetCustomAttributes(methodInfo, typeof(ThreadSafeAttribute), true);
            if (attributes == null)
            {
                return false;
            }
            if (attributes.Length != 1)
            {
                return false;
            }
            if (attributes[0] == null)
            {
                return false;
            }
            ThreadSafeAttribute tsa = (ThreadSafeAttribute)attributes[0];
            return tsa.IsSafe;
        }
    }
}
