/*
 * Lets a property opt out of synchronization. ShouldSynchronize reads the first
 * SyncPropertyAttribute declared on a property and returns its flag.
 */
using System;
using QUARORIO.BasicTools.Caches;
using System.Reflection;

namespace QUARORIO.CP.Proxy
{
    [AttributeUsage(AttributeTargets.Property)]
    public class SyncPropertyAttribute : Attribute
    {
        private bool _sync = true;

        public SyncPropertyAttribute(bool synchronize)
        {
            _sync = synchronize;
        }

        public bool Synchronize
        {
            get
            {
                return _sync;
            }
        }

        public static bool ShouldSynchronize(PropertyInfo pi)
        {
            if(pi == null)
            {
                return false;
            }

            // The inherit argument is false, so only attributes declared on this exact
            // PropertyInfo are considered.
            object[] attributes = ReflectionCache.GetCustomAttributes(pi, typeof(SyncPropertyAttribute), false);
            if (attributes == null)
                return true;
            // A property with no SyncPropertyAttribute is synchronized by default, and a null
            // PropertyInfo yields false.
            if(attributes.Length < 1)
            {
                return true;
            }
            if (attributes[0] == null)
            {
                return false;
            }
            SyncPropertyAttribute spa = (SyncPropertyAttribute)attributes[0];
            return spa.Synchronize;
        }        
    }
}
