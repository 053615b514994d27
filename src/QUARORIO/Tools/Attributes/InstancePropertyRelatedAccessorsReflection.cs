/*
 * Decorates the accessors of one instance-bound property. Every HasX flag comes straight from the
 * wrapped accessor. Every GetX first replaces an IPropertyInstanceProvider argument with its
 * default property instance, so the wrapped accessor sees the object that holds the value. The
 * inactive-checked value works differently: it is read and written through a sibling property of
 * the provider, found once in the constructor by the name in the property's display attribute.
 * InstancePropertyProvider.GetRelatedAccessors creates these objects.
 */
namespace QUARORIO.Tools.Attributes
{
    #region PropertyRelatedAccessorsReflection
    internal class InstancePropertyRelatedAccessorsReflection : IPropertyRelatedAccessors
    {
        private IPropertyRelatedAccessors _accessor;
        private InstanceProviderPropertyInfo _propertyInfo;
        /// <summary>
        /// Provider property named by Display.CheckBoxInactivePropertyCheckedPropertyName. It is
        /// null when no name is set or no property matches.
        /// </summary>
        private IBasicPropertyInfo _checkBoxInactivePropertyCheckedPropertyInfo;

        public InstancePropertyRelatedAccessorsReflection(IPropertyRelatedAccessors accessor, IPropertyProviderBuilder provider, InstanceProviderPropertyInfo propertyInfo)
        {
            _accessor = accessor;
            _propertyInfo = propertyInfo;
            // Must run after _propertyInfo is assigned, because the lookup reads its Display.
            _checkBoxInactivePropertyCheckedPropertyInfo = GetCheckBoxInactivePropertyCheckedPropertyInfo(provider);
        }

        /// <summary>
        /// Asks the builder's own property provider for the properties of the provider object and
        /// returns the first one whose name matches exactly (case-sensitive).
        /// </summary>
        private IBasicPropertyInfo GetCheckBoxInactivePropertyCheckedPropertyInfo(IPropertyProviderBuilder provider)
        {
            if (string.IsNullOrEmpty(_propertyInfo.Display.CheckBoxInactivePropertyCheckedPropertyName))
            {
                return null;
            }
            var all = provider.GetPropertyProvider(null).GetPropertyInfoFor(provider);
            foreach (var prop in all)
            {
                if (prop.Name == _propertyInfo.Display.CheckBoxInactivePropertyCheckedPropertyName)
                {
                    return prop;
                }
            }
            return null;
        }


        #region IPropertyRelatedAccessors Members

        public bool HasAllowedValueList
        {
            get { return _accessor.HasAllowedValueList; }
        }

        /// <summary>
        /// Redirects to the default instance, so allowed values come from the object that holds the
        /// property; any other object passes through unchanged.
        /// </summary>
        public QUARORIOPropertyItemCollection GetAllowedValueList(object instance)
        {
            if (instance is IPropertyInstanceProvider)
            {
                instance = (instance as IPropertyInstanceProvider).GetDefaultPropertyInstance();
            }
            return _accessor.GetAllowedValueList(instance);
        }

        public bool HasShortDescription
        {
            get { return _accessor.HasShortDescription; }
        }

        public string GetShortDescription(object instance)
        {
            if (instance is IPropertyInstanceProvider)
            {
                instance = (instance as IPropertyInstanceProvider).GetDefaultPropertyInstance();
            }
            return _accessor.GetShortDescription(instance);
        }

        public bool HasDynamicReadOnly
        {
            get { return _accessor.HasDynamicReadOnly; }
        }

        public bool GetDynamicReadOnly(object instance)
        {
            if (instance is IPropertyInstanceProvider)
            {
                instance = (instance as IPropertyInstanceProvider).GetDefaultPropertyInstance();
            }
            return _accessor.GetDynamicReadOnly(instance);
        }

        #region InactivePropertyChecked
        public bool HasInactivePropertyCheckedValue
        {
            // The flag comes from the wrapped accessor, while the value itself goes through the
            // sibling property found in the constructor.
            get { return _accessor.HasInactivePropertyCheckedValue; }
        }

        public bool GetInactivePropertyCheckedValue(object instance)
        {
            // Unlike the other getters, this does not redirect the instance: it is passed as given
            // to the sibling property info, and the result is cast to bool.
            return (bool)_checkBoxInactivePropertyCheckedPropertyInfo.GetValue(instance);
        }

        public void SetInactivePropertyCheckedValue(object instance, bool value)
        {
            // Writes through the same sibling property, again without redirecting the instance.
            _checkBoxInactivePropertyCheckedPropertyInfo.SetValue(instance, value);
        }
        #endregion

        #region DefaultValus
        public bool HasDefaultValue
        {
            get { return _accessor.HasDefaultValue; }
        }
        /// <summary>
        /// Same redirection as the other getters: the default value is read from the provider's
        /// default instance.
        /// </summary>
        public string GetDefaultValue(object instance)
        {
            if (instance is IPropertyInstanceProvider)
            {
                instance = (instance as IPropertyInstanceProvider).GetDefaultPropertyInstance();
            }
            return _accessor.GetDefaultValue(instance);
        }
        #endregion

        #region MinimumValueValus
        public bool HasMinimumValue
        {
            get { return _accessor.HasMinimumValue; }
        }
        public string GetMinimumValue(object instance)
        {
            if (instance is IPropertyInstanceProvider)
            {
                instance = (instance as IPropertyInstanceProvider).GetDefaultPropertyInstance();
            }
            return _accessor.GetMinimumValue(instance);
        }
        #endregion

        #region MaximumValueValus
        public bool HasMaximumValue
        {
            get { return _accessor.HasMaximumValue; }
        }
        public string GetMaximumValue(object instance)
        {
            if (instance is IPropertyInstanceProvider)
            {
                instance = (instance as IPropertyInstanceProvider).GetDefaultPropertyInstance();
            }
            return _accessor.GetMaximumValue(instance);
        }
        #endregion

        #region IncrementStepValus
        public bool HasIncrementStep
        {
            get { return _accessor.HasIncrementStep; }
        }
        public string GetIncrementStep(object instance)
        {
            if (instance is IPropertyInstanceProvider)
            {
                instance = (instance as IPropertyInstanceProvider).GetDefaultPropertyInstance();
            }
            return _accessor.GetIncrementStep(instance);
        }
        #endregion

        #endregion
    }
    #endregion
}
