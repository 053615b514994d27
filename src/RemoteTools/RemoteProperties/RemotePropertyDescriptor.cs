/*
 * Adapts one IRemoteProperty to a PropertyDescriptor so a property grid reads and writes through
 * Get and Set. The component argument of every value method is ignored; each call goes to the
 * wrapped property, and ComponentType names RemoteObjectProxy. Name, display text, category, type
 * and read-only state come from the wrapped property, with fixed fallbacks when it is null.
 * Attributes are the collection passed in, not the empty array given to the base. A list converter
 * is supplied only when the property has values.
 */
using System;
using System.ComponentModel;

namespace RemoteTools.RemoteProperties
{
    public class RemotePropertyDescriptor : PropertyDescriptor
    {
        #region CONSTRUCTORS

        public RemotePropertyDescriptor(IRemoteProperty remoteProperty, AttributeCollection attributes)
            : base(remoteProperty.Name, new Attribute[0])
        {
            _property = remoteProperty;
            _attributes = attributes;
        }

        #endregion CONSTRUCTORS

        #region PropertyDescriptor

        public override bool IsReadOnly
        {
            get
            {
                if (_property == null)
                {
                    return true;
                }
                return _property.ReadOnly;
            }
        }

        public override Type PropertyType
        {
            get
            {
                if (_property == null)
                {
                    return typeof(string);
                }

                return _property.PropertyType;
            }
        }

        public override Type ComponentType
        {
            get { return typeof(RemoteObjectProxy); }
        }

        /// <summary>
        /// Returning false makes the grid show every value as not modified, and designer
        /// serialization skips it.
        /// </summary>
        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        /// <summary>
        /// Reset is never offered, so ResetValue is never needed and does nothing.
        /// </summary>
        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override void ResetValue(object component)
        {
            return;
        }

        public override object GetValue(object component)
        {
            if (_property == null)
            {
                return null;
            }

            return _property.Get();
        }

        public override void SetValue(object component, object value)
        {
            if (_property == null)
            {
                return;
            }

            // The value is passed unconverted; with a list converter this is the key that
            // ConvertFrom returned.
            _property.Set(value);
        }

        public override string DisplayName
        {
            get
            {
                if (_property == null)
                {
                    return "Remote Property";
                }
                return _property.DisplayName;
            }
        }

        public override string Description
        {
            get
            {
                if (_property == null)
                {
                    return "Remote Property Description";
                }
                return _property.Description;
            }
        }

        public override string Category
        {
            get
            {
                if (_property == null)
                {
                    return "Remoting";
                }
                return _property.Category;
            }
        }

        public override AttributeCollection Attributes
        {
            get
            {
                if (_attributes == null)
                {
                    return new AttributeCollection(new Attribute[0]);
                }
                return _attributes;
            }
        }

        /// <summary>
        /// A new RemoteListTypeConverter is built on each access once Values has at least one
        /// entry; that converter does its own check of the first item and otherwise behaves like a
        /// plain TypeConverter.
        /// </summary>
        public override TypeConverter Converter
        {
            get
            {
                if (_property == null)
                {
                    return base.Converter;
                }

                if (_property.Values == null)
                {
                    return base.Converter;
                }
                if (_property.Values.Count <= 0)
                {
                    return base.Converter;
                }

                return new RemoteListTypeConverter(_property);
            }
        }

        #endregion PropertyDescriptor

        #region Members

        private IRemoteProperty _property;
        private AttributeCollection _attributes;

        #endregion Members
    }
}
