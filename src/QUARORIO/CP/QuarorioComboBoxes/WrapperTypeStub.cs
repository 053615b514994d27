namespace QUARORIO.CP.QuarorioComboBoxes
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// Stands as the item type of the internal combo's data source while it has no items: its
    /// properties are those of ComboItemWrapper (UniqueId, the internal value member) together
    /// with those of the caller's item type T, so the display and value member lookups still
    /// find their property descriptors. It is never instantiated.
    /// </summary>
    [TypeDescriptionProvider(typeof(WrapperTypeStubDescriptionProvider))]
    class WrapperTypeStub<T>
    {
        private WrapperTypeStub()
        {
        }
    }

    class WrapperTypeStubDescriptionProvider : TypeDescriptionProvider
    {
        public WrapperTypeStubDescriptionProvider()
            : base(TypeDescriptor.GetProvider(typeof(object)))
        {
        }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            ICustomTypeDescriptor parent = base.GetTypeDescriptor(objectType, instance);
            if (objectType == null || !objectType.IsGenericType || objectType.GetGenericTypeDefinition() != typeof(WrapperTypeStub<>))
                return parent;
            return new StubDescriptor(parent, objectType.GetGenericArguments()[0]);
        }

        private class StubDescriptor : CustomTypeDescriptor
        {
            private readonly Type _itemType;

            public StubDescriptor(ICustomTypeDescriptor parent, Type itemType)
                : base(parent)
            {
                _itemType = itemType;
            }

            public override PropertyDescriptorCollection GetProperties()
            {
                return GetProperties(null);
            }

            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                List<PropertyDescriptor> properties = new List<PropertyDescriptor>();
                HashSet<string> names = new HashSet<string>();
                foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(typeof(ComboItemWrapper)))
                {
                    if (names.Add(pd.Name))
                        properties.Add(pd);
                }
                foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(_itemType))
                {
                    if (names.Add(pd.Name))
                        properties.Add(pd);
                }
                return new PropertyDescriptorCollection(properties.ToArray(), true);
            }
        }
    }
}
