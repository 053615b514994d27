/*
 * Adapts a reflected property to the BasicPropertyInfo base by forwarding value reads and writes
 * straight to the wrapped PropertyInfo and by exposing its custom attributes, inherited ones
 * included, as an Attribute array. The raw PropertyInfo stays reachable so that reflection-based
 * accessors can hand it to the methods they invoke.
 */
using System;
using System.Reflection;

namespace QUARORIO.Tools.Attributes
{
    /// <summary>
    /// Reflection based basic property informataion about one property.
    /// </summary>
    class BasicPropertyInfoReflection : BasicPropertyInfo
    {
        private readonly System.Reflection.PropertyInfo _pi;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pi">Property.</param>
        public BasicPropertyInfoReflection(System.Reflection.PropertyInfo pi)
        {
            _pi = pi;
        }

        public override object GetValue(object instance)
        {
            // A null index array reads the property as a plain, non-indexed property.
            return _pi.GetValue(instance, null);
        }

        public override void SetValue(object instance, object value)
        {
            _pi.SetValue(instance, value, null);
        }

        public override void SetValue(object instance, object value, object[] index)
        {
            // The index values go through unchanged, so their count and types must match the
            // property's index parameters.
            _pi.SetValue(instance, value, index);
        }

        public override Attribute[] AllAttributes
        {
            get
            {
                // Passing true also collects attributes declared on inherited members.
                object[] allAttributes = _pi.GetCustomAttributes(true);
                return allAttributes != null ? 
                    Array.ConvertAll<object, Attribute>(allAttributes, x => (Attribute)x) : null;
            }
        }

        /// <summary>
        /// Provides access the the raw property due to reflection.
        /// </summary>
        public PropertyInfo ReflectionPropertyInfo
        {
            get
            {
                return _pi;
            }
        }
    }
}
