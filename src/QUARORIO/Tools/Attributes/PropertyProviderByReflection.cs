using System;
using System.Collections.Generic;
using System.Reflection;

namespace QUARORIO.Tools.Attributes
{
    /// <summary>
    /// Implementation for a property provider which bases on attributes and uses reflection.
    /// </summary>
    class PropertyProviderByReflection: IPropertyProvider
    {
        #region Implementation of IPropertyProvider

        /// <summary>
        /// Provides type specific information for a property grid.
        /// </summary>
        /// <param name="obj">Object for which this provider is responsible for.</param>
        /// <returns></returns>
        public IBasicTypeInfo GetTypeInfoFor(object obj)
        {
            // A new type info is built on every call; nothing here caches it.
            BasicTypeInfoReflection typeinfo = new BasicTypeInfoReflection(obj.GetType());
            return typeinfo;
        }

        /// <summary>
        /// Provides property specific information for a property grid.
        /// </summary>
        /// <param name="obj">Object for which this provider is responsible for.</param>
        /// <returns></returns>
        public IList<IBasicPropertyInfo> GetPropertyInfoFor(object obj)
        {
            Type type = obj.GetType();

            // Properties come from the shared reflection cache, so repeated grids for one type
            // avoid re-reflecting.
            PropertyInfo[] props = BasicTools.Caches.ReflectionCache.GetProperties(type);
            if (props == null)
            {
                // Null is returned, not an empty list, when the cache gives no properties; callers
                // must handle both.
                return null;
            }

            List<IBasicPropertyInfo> propertyList = new List<IBasicPropertyInfo>();

            foreach (PropertyInfo prop in props)
            {
                // Properties without a name or type are skipped.
                if (!String.IsNullOrEmpty(prop.Name) && prop.PropertyType != null)
                {
                    QUARORIODisplayAttribute display = GetSingleAttribute<QUARORIODisplayAttribute>(prop);
                    // Only properties marked with QUARORIODisplayAttribute appear in the grid;
                    // unmarked ones are silently left out.
                    if (display != null)
                    {
                        BasicPropertyInfo bpi = new BasicPropertyInfoReflection(prop);

                        bpi.Name = prop.Name;
                        bpi.PropertyType = prop.PropertyType;

                        // Interfaces count as reference types alongside classes.
                        bpi.HasReferenceType = QUARORIOAttribute.IsClass(prop.PropertyType) || prop.PropertyType.IsInterface;
                        bpi.HasArrayType = QUARORIOAttribute.IsArray(prop.PropertyType);
                        bpi.CanRead = prop.CanRead;
                        bpi.CanWrite = prop.CanWrite;

                        bpi.Display = display;

                        // Each optional attribute is null when it is absent or appears more than
                        // once.
                        bpi.Group = GetSingleAttribute<QUARORIOEnumGroupAttribute>(prop);
                        bpi.Converter = GetSingleAttribute<System.ComponentModel.TypeConverterAttribute>(prop);
                        bpi.RefreshProperties = GetSingleAttribute<System.ComponentModel.RefreshPropertiesAttribute>(prop);
                        bpi.Editor = GetSingleAttribute<System.ComponentModel.EditorAttribute>(prop);
                        propertyList.Add(bpi);
                    }
                }
            }

            return propertyList;
        }

        /// <summary>
        /// Checks if a specific properties exists (must be discoverable with this property provider).
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns></returns>
        public bool IsPropertyExist(object obj, string propertyName)
        {
            bool hasProperty = false;
            if (!String.IsNullOrEmpty(propertyName))
            {
                Type type = obj.GetType();
                System.Reflection.PropertyInfo[] props = BasicTools.Caches.ReflectionCache.GetProperties(type);
                if (props != null)
                {
                    // Any property counts here, whether or not it has the display attribute.
                    hasProperty = Array.Exists<System.Reflection.PropertyInfo>(props, x => x != null && propertyName == x.Name);
                }
            }
            return hasProperty;
        }

        /// <summary>
        /// Provides the accessors related to a specific property.
        /// </summary>
        /// <param name="obj">Object the property belongs to.</param>
        /// <param name="propInfo">The property information.</param>
        /// <returns>The related accessors.</returns>
        public IPropertyRelatedAccessors GetRelatedAccessors(object obj, IBasicPropertyInfo propInfo)
        {
            PropertyRelatedAccessorsReflection retVal = new PropertyRelatedAccessorsReflection(obj.GetType(), propInfo);
            return retVal;
        }

        #endregion

        #region private functions

        /// <summary>
        /// Gets a specific attribute instance if it exists.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="prop"></param>
        /// <returns></returns>
        private static T GetSingleAttribute<T>(PropertyInfo prop) where T : Attribute
        {
            object[] attrs = BasicTools.Caches.ReflectionCache.GetCustomAttributes(prop, typeof(T), true);
            // Zero or several matching attributes both give null, so a duplicated attribute acts
            // as if missing.
            if (attrs != null && attrs.Length == 1)
            {
                return (T)attrs[0];
            }
            return default(T);
        }
        #endregion
    }
}
