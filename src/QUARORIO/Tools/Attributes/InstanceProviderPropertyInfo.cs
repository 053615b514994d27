/*
 * Describes one property that can live on several objects at once, identified by the
 * InstanceAttribute names it carries. It is built from another IBasicPropertyInfo or directly from
 * reflection; both constructors copy the descriptive metadata and collect every InstanceAttribute.
 * When the owner implements IPropertyInstanceProvider, GetValue reads from the first resolved
 * instance and SetValue writes the value to every resolved instance, found by asking the owner for
 * each attribute name. Any other owner is used directly. Values are read and written by reflecting
 * a property with the same Name on the instance's runtime type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using QUARORIO.BasicTools.Caches;

namespace QUARORIO.Tools.Attributes
{
    #region InstanceProviderPropertyInfo
    public class InstanceProviderPropertyInfo : BasicPropertyInfo
    {
        private Attribute[] _allAttributes;
        private InstanceAttribute[] _instanceAttributes;
        /// <summary>
        /// The last InstanceAttribute with IsDefaultInstance set, or null when none is marked.
        /// </summary>
        private InstanceAttribute _defaultInstanceAttributte;

        public InstanceProviderPropertyInfo(IBasicPropertyInfo source)
        {
            Name = source.Name;
            PropertyType = source.PropertyType;
            HasReferenceType = source.HasReferenceType;
            HasArrayType = source.HasArrayType;
            CanRead = source.CanRead;
            CanWrite = source.CanWrite;
            Display = source.Display;
            Group = source.Group;
            Converter = source.Converter;
            RefreshProperties = source.RefreshProperties;
            Editor = source.Editor;
            // Instance attributes are taken from the source's full attribute list; when several
            // are marked default, the last one wins.
            _allAttributes = source.AllAttributes;
            var arr = new List<InstanceAttribute>();
            foreach (var att in _allAttributes)
            {
                var instAtt = att as InstanceAttribute;
                if (instAtt != null)
                {
                    arr.Add(instAtt);
                    if (instAtt.IsDefaultInstance)
                    {
                        _defaultInstanceAttributte = instAtt;
                    }
                }
            }
            _instanceAttributes = arr.ToArray();
        }

        public InstanceProviderPropertyInfo(PropertyInfo source)
        {
            Name = source.Name;
            PropertyType = source.PropertyType;
            // Interfaces count as reference types here, in addition to whatever
            // QUARORIOAttribute.IsClass accepts.
            HasReferenceType = QUARORIOAttribute.IsClass(source.PropertyType) || source.PropertyType.IsInterface;
            HasArrayType = QUARORIOAttribute.IsArray(source.PropertyType);
            CanRead = source.CanRead;
            CanWrite = source.CanWrite;
            // GetSingleAttribute returns null when there are zero or several attributes of a kind,
            // so Display, Group, Converter, RefreshProperties and Editor can each be null.
            Display = GetSingleAttribute<QUARORIODisplayAttribute>(source);
            Group = GetSingleAttribute<QUARORIOEnumGroupAttribute>(source);
            Converter = GetSingleAttribute<System.ComponentModel.TypeConverterAttribute>(source);
            RefreshProperties = GetSingleAttribute<System.ComponentModel.RefreshPropertiesAttribute>(source);
            Editor = GetSingleAttribute<System.ComponentModel.EditorAttribute>(source);
            // Inherited attributes are included because GetCustomAttributes is called with true.
            _allAttributes = Array.ConvertAll(source.GetCustomAttributes(true), delegate(object x) { return (Attribute)x; });

            var arr = new List<InstanceAttribute>();
            foreach (var att in _allAttributes)
            {
                var instAtt = att as InstanceAttribute;
                if (instAtt != null)
                {
                    arr.Add(instAtt);
                    if (instAtt.IsDefaultInstance)
                    {
                        _defaultInstanceAttributte = instAtt;
                    }
                }
            }
            _instanceAttributes = arr.ToArray();
        }


        public override Attribute[] AllAttributes
        {
            get { return _allAttributes; }
        }

        public InstanceAttribute[] InstanceAttributes
        {
            get { return _instanceAttributes; }
        }

        public override object GetValue(object instance)
        {
            var instances = GetPropertyInstances(instance);
            object firstInstance;
            // An empty instance list falls back to the owner's default instance; otherwise the
            // first resolved instance supplies the value.
            if (instances != null && instances.Count == 0)
            {
                firstInstance = GetDefaultPropertyInstance(instance);
            }
            else
            {
                firstInstance = instances[0];
            }
            if (firstInstance == null)
            {
                // Reached when the chosen instance is null, for example when the owner's default
                // instance is null.
                throw new ArgumentException("No Instance found");
            }
            var type = firstInstance.GetType();
            // The property is looked up by Name on the runtime type of the chosen instance.
            var prop = type.GetProperty(Name);
            return prop.GetValue(firstInstance, null);
        }

        public override void SetValue(object instance, object value)
        {
            var instances = GetPropertyInstances(instance);
            // The first instance fixes the type. Every later instance must have exactly that type,
            // or ArgumentException is thrown after the earlier instances have already been
            // written.
            var type = instances[0].GetType();
            var prop = type.GetProperty(Name);
            foreach (var item in instances)
            {
                if (type != item.GetType())
                {
                    throw new ArgumentException("Instance has wrong type");
                }
                prop.SetValue(item, value, null);
            }
        }

        /// <summary>
        /// The index is ignored, so an indexed write behaves like a plain SetValue.
        /// </summary>
        public override void SetValue(object instance, object value, object[] index)
        {
            SetValue(instance, value);
        }

        /// <summary>
        /// An object that is not an instance provider is its own default instance.
        /// </summary>
        object GetDefaultPropertyInstance(object instance)
        {
            var instanceProvider = instance as IPropertyInstanceProvider;
            if (instanceProvider == null)
            {
                return instance;
            }
            return instanceProvider.GetDefaultPropertyInstance();
        }

        /// <summary>
        /// Builds the ordered list of target objects. For a provider with InstanceAttributes, it
        /// merges the lists for each name in declaration order and drops repeats: names A and B
        /// returning [x, y] and [y, z] give [x, y, z]. Otherwise the list holds one element, the
        /// default instance.
        /// </summary>
        List<object> GetPropertyInstances(object instance)
        {
            var instanceProvider = instance as IPropertyInstanceProvider;
            var output = new List<object>();
            if (instanceProvider == null || _instanceAttributes == null || _instanceAttributes.Length == 0)
            {
                output.Add(GetDefaultPropertyInstance(instance));
            }
            else
            {
                foreach (var item in _instanceAttributes)
                {
                    var instances = instanceProvider.GetPropertyInstances(item.InstanceName);
                    if (instances == null && instances.Count == 0)
                    {
                        throw new ArgumentException("No instance to change.");
                    }
                    foreach (var inst in instances)
                    {
                        // Skips a duplicate and goes on with the later instances of that same
                        // list.
                        if (output.Contains(inst))
                        {
                            continue;
                        }
                        output.Add(inst);
                    }
                }
            }
            return output;
        }

        /// <summary>
        /// Returns the attribute only when ReflectionCache finds exactly one of type T, inherited
        /// ones included; none or several give default(T), which is null.
        /// </summary>
        private T GetSingleAttribute<T>(PropertyInfo prop) where T : Attribute
        {
            object[] atts = ReflectionCache.GetCustomAttributes(prop, typeof(T), true);
            if (null != atts && atts.Length == 1)
            {
                return (T)atts[0];
            }
            return default(T);
        }

    }
    #endregion
}
