/*
 * Wraps another property provider. For an object implementing IPropertyInstanceProvider, it lists
 * the properties of the type given by InstanceType instead of the object's own type. Each property
 * is wrapped in an InstanceProviderPropertyInfo, and its InstanceAttribute names are matched
 * against two optional lists of type names: a match in the read-only list removes write access,
 * and a property that names none of the supported types is dropped. GetRelatedAccessors resolves
 * the object that backs a property and wraps the nested accessors for it. Type info and existence
 * checks go straight to the nested provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using QUARORIO.BasicTools.Caches;

namespace QUARORIO.Tools.Attributes
{
    #region InstancePropertyProvider
    public class InstancePropertyProvider : IPropertyProvider
    {
        private IPropertyProvider _nestedProvider;
        /// <summary>
        /// Short names (Type.Name) of the instance types whose properties are kept; null means no
        /// filtering. They are compared with InstanceAttribute.InstanceName.
        /// </summary>
        private List<string> _supportedInstanceTypes;
        /// <summary>
        /// Short names of the instance types whose properties become read-only; null means only the
        /// reflected CanWrite decides.
        /// </summary>
        private List<string> _readOnlyInstanceTypes;

        public InstancePropertyProvider(IPropertyProvider nestedProvider)
        {
            _nestedProvider = nestedProvider;
        }

        public InstancePropertyProvider(
            IPropertyProvider nestedProvider,
            List<Type> supportedInstanceTypes,
            List<Type> readOnlyInstanceTypes)
        {
            _nestedProvider = nestedProvider;
            if (readOnlyInstanceTypes != null)
            {
                // Only the short type name is kept, so types with the same name in different
                // namespaces match the same InstanceName.
                var ary = Array.ConvertAll(readOnlyInstanceTypes.ToArray(), (Type x) => x.Name);
                _readOnlyInstanceTypes = new List<string>(ary);
            }
            if (supportedInstanceTypes != null)
            {
                var ary = Array.ConvertAll(supportedInstanceTypes.ToArray(), (Type x) => x.Name);
                _supportedInstanceTypes = new List<string>(ary);
            }
        }

        public IBasicTypeInfo GetTypeInfoFor(object obj)
        {
            return _nestedProvider.GetTypeInfoFor(obj);
        }

        public IList<IBasicPropertyInfo> GetPropertyInfoFor(object obj)
        {
            List<IBasicPropertyInfo> output = new List<IBasicPropertyInfo>();
            Type type = obj.GetType();
            // For an instance provider the properties come from InstanceType. A null InstanceType
            // yields an empty list, not the provider's own properties.
            if (obj is IPropertyInstanceProvider)
            {
                type = (obj as IPropertyInstanceProvider).InstanceType;
                if (type == null)
                {
                    return output;
                }
            }
            PropertyInfo[] props = ReflectionCache.GetProperties(type);
            if (props == null)
            {
                return output;
            }
            foreach (PropertyInfo prop in props)
            {
                InstanceProviderPropertyInfo propInfo = new InstanceProviderPropertyInfo(prop);
                // Write access is set before the support check and combines the reflected CanWrite
                // with the read-only list.
                propInfo.CanWrite = !IsInstancePropertyReadOnly(propInfo);
                if (IsInstancePropertySupported(propInfo))
                {
                    output.Add(propInfo);
                }
            }
            return output;
        }

        /// <summary>
        /// A property is read-only when it has no setter, or when any of its InstanceAttributes
        /// names a type in the read-only list. With no list or no attributes, only the reflected
        /// CanWrite counts. Example: list {"Pen"} and a writable property marked [Instance("Pen")]
        /// gives read-only.
        /// </summary>
        bool IsInstancePropertyReadOnly(InstanceProviderPropertyInfo instancePropertyInfo)
        {
            if (this._readOnlyInstanceTypes == null)
            {
                return !instancePropertyInfo.CanWrite;
            }
            var instanceAttributes = instancePropertyInfo.InstanceAttributes;
            if (instanceAttributes.Length == 0)
            {
                return !instancePropertyInfo.CanWrite;
            }
            foreach (var instAtt in instanceAttributes)
            {
                if (this._readOnlyInstanceTypes.Contains(instAtt.InstanceName))
                {
                    return true;
                }
            }
            return !instancePropertyInfo.CanWrite;
        }

        /// <summary>
        /// A property is kept when there is no supported list, when it has no InstanceAttribute, or
        /// when at least one of its names is in the list. Example: list {"Pen"} drops a property
        /// marked only [Instance("Brush")].
        /// </summary>
        bool IsInstancePropertySupported(InstanceProviderPropertyInfo instancePropertyInfo)
        {
            if (this._supportedInstanceTypes == null)
            {
                return true;
            }
            var instanceAttributes = instancePropertyInfo.InstanceAttributes;
            if (instanceAttributes.Length == 0)
            {
                return true;
            }
            foreach (var instAtt in instanceAttributes)
            {
                if (this._supportedInstanceTypes.Contains(instAtt.InstanceName))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsPropertyExist(object obj, string propertyName)
        {
            return _nestedProvider.IsPropertyExist(obj, propertyName);
        }

        public IPropertyRelatedAccessors GetRelatedAccessors(object obj, IBasicPropertyInfo propInfo)
        {
            if (obj is IPropertyInstanceProvider)
            {
                object instanceObj = null;
                var instProv = obj as IPropertyInstanceProvider;
                // Only properties wrapped by GetPropertyInfoFor get instance handling. Other
                // property infos go to the nested provider with the original object.
                if (propInfo is InstanceProviderPropertyInfo)
                {
                    InstanceProviderPropertyInfo instanceProviderPropInfo = propInfo as InstanceProviderPropertyInfo;
                    // Attribute names are tried in declaration order. The first name whose list
                    // has an element supplies the backing object; otherwise the provider's default
                    // instance is used.
                    foreach (var att in instanceProviderPropInfo.InstanceAttributes)
                    {
                        var lst = instProv.GetPropertyInstances(att.InstanceName);
                        if (lst != null && lst.Count > 0)
                        {
                            instanceObj = lst[0];
                            break;
                        }
                    }
                    if (instanceObj == null)
                    {
                        instanceObj = instProv.GetDefaultPropertyInstance();
                    }
                    obj = instanceObj;
                    // The nested accessors are built for the resolved object. The provider is
                    // passed through "as IPropertyProviderBuilder", which gives null if it does
                    // not implement that interface.
                    return new InstancePropertyRelatedAccessorsReflection(_nestedProvider.GetRelatedAccessors(obj, propInfo), instProv as IPropertyProviderBuilder, instanceProviderPropInfo);
                }
            }
            return _nestedProvider.GetRelatedAccessors(obj, propInfo);
        }
    }
    #endregion
}
