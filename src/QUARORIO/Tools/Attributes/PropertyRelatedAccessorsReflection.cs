/*
 * Resolves, for one property, the optional helper methods named in its display attribute, such as
 * the allowed values, short description, dynamic read-only check, default, minimum, maximum and
 * increment step, plus a bool property for an inactive checkbox. All lookups run once, in the
 * constructor, and the results are stored. Each Has member reports whether its lookup found
 * something, and the matching Get member invokes the stored method on the given instance.
 */
using System;
using System.Reflection;

namespace QUARORIO.Tools.Attributes
{
    /// <summary>
    /// Delivers functions related to a specific property for attribute based reflection property grids.
    /// </summary>
    class PropertyRelatedAccessorsReflection : IPropertyRelatedAccessors
    {
        /// <summary>
        /// The property which values are accessed (if reflection).
        /// </summary>
        private readonly System.Reflection.PropertyInfo _pi;

        /// <summary>
        /// The method to get allowed values.
        /// </summary>
        private readonly MethodInfo _allowedValueList;

        /// <summary>
        /// Method to get short property description.
        /// </summary>
        private readonly MethodInfo _shortDescription;

        /// <summary>
        /// Dynamic read only check.
        /// </summary>
        private readonly MethodInfo _dynamicReadOnly;

        /// <summary>
        /// Property is wotj boolean type and the check box should tell if another proeberty is set.
        /// </summary>
        private readonly PropertyInfo _inactivePropertyCheckedValue;

        /// <summary>
        /// Method to get default value.
        /// </summary>
        private readonly MethodInfo _defaultValue;

        /// <summary>
        /// Method to get minimum value.
        /// </summary>
        private readonly MethodInfo _minimumValue;

        /// <summary>
        /// Method to get maximum value.
        /// </summary>
        private readonly MethodInfo _maximumValue;

        /// <summary>
        /// Method to get increment step.
        /// </summary>
        private readonly MethodInfo _incrementStep;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type">type of the object the property should be accessed for.</param>
        /// <param name="pir">The property which values are provided by the property information.</param>
        public PropertyRelatedAccessorsReflection(Type type, IBasicPropertyInfo pir)
        {
            // Both arguments are dereferenced below, so a missing one fails here with an
            // ArgumentNullException and not later.
            if (type == null || pir == null)
            {
                throw new ArgumentNullException();
            }

            // For other IBasicPropertyInfo implementations _pi stays null, and that null is what
            // the two-argument helper methods receive as their PropertyInfo argument.
            if (pir is BasicPropertyInfoReflection)
            {
                _pi = ((BasicPropertyInfoReflection)pir).ReflectionPropertyInfo;
            }

            // A null result makes HasShortDescription false; the same holds for every lookup
            // below.
            _shortDescription = AccessorTools.ReflectSignatur(type, pir.Display.ShortDescSource, typeof(string));

            // The allowed-value method must return QUARORIOPropertyItemCollection and take
            // (object, PropertyInfo).
            _allowedValueList = AccessorTools.ReflectSignatur(type, pir.Display.SourceName, typeof(QUARORIOPropertyItemCollection), typeof(object), typeof(PropertyInfo));

            // The read-only check must return bool and take (object, PropertyInfo), matching how
            // InvokeSignatur3 calls it.
            _dynamicReadOnly = AccessorTools.ReflectSignatur(type, pir.Display.ReadOnlySource, typeof(bool), typeof(object), typeof(PropertyInfo));

            // This is a property lookup, not a method lookup; its value is read and written
            // directly by the checkbox accessors further down.
            _inactivePropertyCheckedValue = AccessorTools.ReflectProperty(type, pir.Display.CheckBoxInactivePropertyCheckedPropertyName, typeof(bool));

            // Default, minimum, maximum and increment are all resolved as methods that return
            // string.
            _defaultValue = AccessorTools.ReflectSignatur(type, pir.Display.DefaultValueMethod, typeof(string));
            _minimumValue = AccessorTools.ReflectSignatur(type, pir.Display.MinimumValueMethod, typeof(string));
            _maximumValue = AccessorTools.ReflectSignatur(type, pir.Display.MaximumValueMethod, typeof(string));
            _incrementStep = AccessorTools.ReflectSignatur(type, pir.Display.IncrementValueMethod, typeof(string));
        }

        #region Implementation of IPropertyRelatedAccessors

        public bool HasAllowedValueList
        {
            get
            {
                return _allowedValueList != null;
            }
        }

        public QUARORIOPropertyItemCollection GetAllowedValueList(object instance)
        {
            return InvokeSignatur2(instance, _allowedValueList);
        }

        public bool HasShortDescription
        {
            get
            {
                return _shortDescription != null;
            }
        }

        public string GetShortDescription(object instance)
        {
            return AccessorTools.InvokeSignatur1(instance, _shortDescription);
        }

        public bool HasDynamicReadOnly
        {
            get
            {
                return _dynamicReadOnly != null;
            }
        }

        public bool GetDynamicReadOnly(object instance)
        {
            return InvokeSignatur3(instance, _dynamicReadOnly);
        }

        public bool HasInactivePropertyCheckedValue
        {
            get
            {
                return _inactivePropertyCheckedValue != null;
            }
        }
        public bool GetInactivePropertyCheckedValue(object instance)
        {
            // Check HasInactivePropertyCheckedValue first: when no property was found the field is
            // null, and this call throws.
            return (bool)_inactivePropertyCheckedValue.GetValue(instance, null);
        }
        public void SetInactivePropertyCheckedValue(object instance, bool value)
        {
            _inactivePropertyCheckedValue.SetValue(instance, value, null);
        }

        public bool HasDefaultValue
        {
            get
            {
                return _defaultValue != null;
            }
        }
        public string GetDefaultValue(object instance)
        {
            return AccessorTools.InvokeSignatur1(instance, _defaultValue);
        }

        public bool HasMinimumValue
        {
            get
            {
                return _minimumValue != null;
            }
        }

        public string GetMinimumValue(object instance)
        {
            return AccessorTools.InvokeSignatur1(instance, _minimumValue);
        }

        public bool HasMaximumValue
        {
            get
            {
                return _maximumValue != null;
            }
        }

        public string GetMaximumValue(object instance)
        {
            return AccessorTools.InvokeSignatur1(instance, _maximumValue);
        }

        public bool HasIncrementStep
        {
            get
            {
                return _incrementStep != null;
            }
        }

        public string GetIncrementStep(object instance)
        {
            return AccessorTools.InvokeSignatur1(instance, _incrementStep);
        }

        #endregion

        #region private methods

        /// <summary>
        /// The instance is passed twice: once as the target of the call and once as the first
        /// argument, followed by the property. A null instance, a missing method or a result that
        /// is not a QUARORIOPropertyItemCollection all yield a new empty collection rather than
        /// null.
        /// </summary>
        private QUARORIOPropertyItemCollection InvokeSignatur2(object instance, MethodInfo method)
        {
            QUARORIOPropertyItemCollection retVal = null;
            if (instance != null && method != null)
            {
                object[] parms = { instance, _pi };
                retVal = method.Invoke(instance, parms) as QUARORIOPropertyItemCollection;
            }
            return retVal ?? new QUARORIOPropertyItemCollection();
        }

        private bool InvokeSignatur3(object instance, MethodInfo method)
        {
            // With a null instance or no method found, the property counts as not read-only.
            bool retVal = false;
            if (instance != null && method != null)
            {
                object[] parms = { instance, _pi };
                // The result is unboxed directly, so the method has to return an actual bool
                // value.
                retVal = (bool)method.Invoke(instance, parms);
            }
            return retVal;
        }

        #endregion
    }
}
