/*
 * Wraps one reflected property of a target object as an IRemoteProperty passed by reference, with
 * a lease that never expires. Get and Set reflect straight onto the target. Display name,
 * description and category come from the constructor arguments when they are non-empty, otherwise
 * from a single DescriptionAttribute or CategoryAttribute on the property, read once by
 * CheckAttributes at construction. Failing both, they fall back to the property name or
 * "Remoting". A value list is available only when a list provider is given, and the provider is
 * asked again on every read of Values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace RemoteTools.RemoteProperties
{
    public class RemotePropertyStub : MarshalByRefObject, IRemoteProperty
    {
        #region CONSTRUCTORS

        public RemotePropertyStub(object target, PropertyInfo property, bool readOnly)
            : this(target, property, readOnly, null, null, null, null)
        {
        }

        public RemotePropertyStub(object target, PropertyInfo property, bool readOnly,
                                  string displayName, string displayDescription, string displayCategory)
            : this(target, property, readOnly, displayName, displayDescription, displayCategory, null)
        {
        }

        public RemotePropertyStub(object target, PropertyInfo property, bool readOnly,
                                  string displayName, string displayDescription, string displayCategory,
                                  IRemoteListItemProvider listValuesProvider)
        {
            _target = target;
            _property = property;
            _readOnly = readOnly;

            if (!string.IsNullOrEmpty(displayName))
            {
                _name = displayName;
            }
            if (!string.IsNullOrEmpty(displayDescription))
            {
                _desc = displayDescription;
            }
            if (!string.IsNullOrEmpty(displayCategory))
            {
                _cat = displayCategory;
            }
            _values = listValuesProvider;

            // Runs last, after _desc and _cat are set, so explicit arguments take precedence over
            // attributes.
            CheckAttributes();
        }

        #endregion CONSTRUCTORS

        #region IRemoteProperty

        public string Name
        {
            get
            {
                // Without a PropertyInfo, this and the other texts fall back to fixed placeholder
                // strings.
                if (_property == null)
                {
                    return "Name";
                }
                return _property.Name;
            }
        }

        public string DisplayName
        {
            get
            {
                if (_property == null)
                {
                    return " Display Name";
                }
                if (string.IsNullOrEmpty(_name))
                {
                    return _property.Name;
                }
                return _name;
            }
        }

        public string Description
        {
            get
            {
                if (_property == null)
                {
                    return "Desription";
                }
                // With no text, the description repeats the property name; for example, a property
                // Width without a DescriptionAttribute is described as "Width".
                if (string.IsNullOrEmpty(_desc))
                {
                    return _property.Name;
                }
                return _desc;
            }
        }

        public string Category
        {
            get
            {
                if (_property == null)
                {
                    return "Remoting";
                }
                if (string.IsNullOrEmpty(_cat))
                {
                    return "Remoting";
                }
                return _cat;
            }
        }

        /// <summary>
        /// The property is editable only if the forced read-only flag is false and the property has
        /// a set accessor; a getter-only property, or any property with readOnly true, reports
        /// true.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                if (_property == null)
                {
                    return true;
                }
                if (_readOnly)
                {
                    return true;
                }
                if (_property.CanWrite)
                {
                    return false;
                }
                return true;
            }
        }

        public Type PropertyType
        {
            get
            {
                if (_property == null)
                {
                    return typeof(object);
                }
                return _property.PropertyType;
            }
        }

        public IList<RemoteListItem> Values
        {
            get
            {
                if (_property == null)
                {
                    return null;
                }
                if (_values == null)
                {
                    return null;
                }

                // No caching: each read asks the provider, so the list can differ between reads.
                return _values.GetList();
            }
        }

        public void Set(object value)
        {
            if ((_target == null) || (_property == null))
            {
                return;
            }
            // A null index argument is used because indexed properties are not wrapped; the value
            // must be assignable to PropertyType, and reflection reports a failing setter as
            // TargetInvocationException.
            _property.SetValue(_target, value, null);
        }

        public object Get()
        {
            if ((_target == null) || (_property == null))
            {
                return null;
            }

            return _property.GetValue(_target, null);
        }

        #endregion IRemoteProperty

        #region Overrides

        public override object InitializeLifetimeService()
        {
            return null;
        }

        #endregion Overrides

        #region Helpers

        private void CheckAttributes()
        {
            if ((_target == null) || (_property == null))
            {
                return;
            }

            object[] aAttributes = null;
            int nAttributes = 0;
            string text = string.Empty;

            if (string.IsNullOrEmpty(_desc))
            {
                aAttributes = _property.GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (aAttributes != null)
                {
                    nAttributes = aAttributes.Length;
                }
                // Text is taken only when exactly one attribute is found, and empty text is
                // ignored, leaving _desc empty.
                if (nAttributes == 1)
                {
                    DescriptionAttribute descAttribute = aAttributes[0] as DescriptionAttribute;
                    if (descAttribute != null)
                    {
                        text = descAttribute.Description;
                    }
                }
                if (!string.IsNullOrEmpty(text))
                {
                    _desc = text;
                }
                // The locals are reset so the category lookup below starts clean.
                text = string.Empty;
                nAttributes = 0;
                aAttributes = null;
            }

            if (string.IsNullOrEmpty(_cat))
            {
                aAttributes = _property.GetCustomAttributes(typeof(CategoryAttribute), false);
                if (aAttributes != null)
                {
                    nAttributes = aAttributes.Length;
                }
                if (nAttributes == 1)
                {
                    CategoryAttribute catAttribute = aAttributes[0] as CategoryAttribute;
                    if (catAttribute != null)
                    {
                        text = catAttribute.Category;
                    }
                }
                if (!string.IsNullOrEmpty(text))
                {
                    _cat = text;
                }
                text = string.Empty;
                nAttributes = 0;
                aAttributes = null;
            }
        }

        #endregion Helpers

        #region Members

        private object _target;
        private PropertyInfo _property;
        private bool _readOnly;
        private IRemoteListItemProvider _values;
        private string _name = string.Empty;
        private string _desc = string.Empty;
        private string _cat = string.Empty;

        #endregion Members
    }
}
