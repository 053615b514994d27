/*
 * Adapts a QUARORIOProperty to the component-model PropertyDescriptor contract. Name, type,
 * category, description, attributes and read-only state are read from the wrapped property, and
 * GetValue and SetValue go to its PropertyValue instead of the component passed in. A write that
 * changes the value raises PropertyChanged, and OnChange lets another object's event trigger a
 * refresh of the wrapped property.
 */
using System;
using System.ComponentModel;

namespace QUARORIO.Tools.Attributes
{
    /// <summary>
    /// Wraps one QUARORIOProperty so a property grid can show and edit it. Every member falls back
    /// to a neutral value when the wrapped property is null.
    /// </summary>
    public class QUARORIOPropertyDescriptor : PropertyDescriptor
    {
        private QUARORIOProperty _property;

        public QUARORIOPropertyDescriptor(QUARORIOProperty property)
            : base(property.Name, property.Attributes)
        {
            _property = property;
        }

        public QUARORIOProperty Property
        {
            get
            {
                return _property;
            }
        }

        public string UpdatePropertyName
        {
            get
            {
                if (_property == null)
                {
                    return string.Empty;
                }

                return _property.UpdatePropertyName;
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                if (_property == null)
                {
                    return true;
                }

                return !_property.CanWrite;
            }
        }

        public override Type PropertyType
        {
            get
            {
                if (_property == null)
                {
                    return null;
                }

                return _property.PropertyType;
            }
        }

        public override Type ComponentType
        {
            get
            {
                // The component type is fixed to QUARORIOPropertyPage whatever property is
                // wrapped.
                return typeof(QUARORIOPropertyPage);
            }
        }

        public override string DisplayName
        {
            get
            {
                if (_property == null)
                {
                    return string.Empty;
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
                    return string.Empty;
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
                    return "Misc";
                }

                return _property.Category;
            }
        }

        public override AttributeCollection Attributes
        {
            get
            {
                if (_property == null)
                {
                    return base.Attributes;
                }
                // A new AttributeCollection is built on each read from the wrapped property's
                // current attributes, not from the ones handed to the base constructor.
                return new AttributeCollection(_property.Attributes);
            }
        }

        /// <summary>
        /// Matches the EventHandler signature so it can be attached to another object's event;
        /// sender and arguments are ignored.
        /// </summary>
        public void OnChange(object sender, EventArgs e)
        {
            if (_property != null)
            {
                _property.RefreshProperty();
            }
        }

        /// <summary>
        /// Returning false here and in CanResetValue, with ResetValue doing nothing, keeps a
        /// designer from offering a reset and from treating the value as one to persist.
        /// </summary>
        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override void ResetValue(object component)
        {
        }

        /// <summary>
        /// The component argument is ignored; the value is read from the wrapped property.
        /// </summary>
        public override object GetValue(object component)
        {
            if (_property == null)
            {
                return null;
            }

            return _property.PropertyValue;
        }

        public override void SetValue(object component, object value)
        {
            if (_property == null)
            {
                return;
            }

            // On object operands != compares references, so an equal boxed value, such as a new 5
            // against a stored 5, still counts as a change and raises PropertyChanged.
            if (_property.PropertyValue != value)
            {
                _property.PropertyValue = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEvent PropertyChanged;

        protected virtual void OnPropertyChanged()
        {
            OnPropertyChanged(new EventArgs());
        }

        protected virtual void OnPropertyChanged(EventArgs e)
        {
            // Copying the delegate to a local means a handler removed after the null check cannot
            // cause a call through null.
            PropertyChangedEvent ev = PropertyChanged;
            if (ev != null)
            {
                ev(this, e);
            }
        }
    }
}
