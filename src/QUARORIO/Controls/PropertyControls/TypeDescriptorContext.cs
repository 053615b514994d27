using System;
using System.ComponentModel;

namespace QUARORIO.Controls.PropertyControls
{
    /// <summary>
    /// Context for type converters of the property editor: the object being edited and the
    /// descriptor of the property. It offers no services and no container.
    /// </summary>
    public class TypeDescriptorContext : ITypeDescriptorContext
    {
        private readonly object _instance;
        private readonly PropertyDescriptor _propertyDescriptor;

        /// <summary>
        /// Initializes a new instance of the <see cref="TypeDescriptorContext"/> class.
        /// </summary>
        /// <param name="instance">The object whose property is edited.</param>
        /// <param name="propertyDescriptor">The descriptor of the edited property.</param>
        public TypeDescriptorContext(object instance, PropertyDescriptor propertyDescriptor)
        {
            _instance = instance;
            _propertyDescriptor = propertyDescriptor;
        }

        /// <summary>Gets no container.</summary>
        public IContainer Container
        {
            get { return null; }
        }

        /// <summary>Gets the object whose property is edited.</summary>
        public object Instance
        {
            get { return _instance; }
        }

        /// <summary>Gets the descriptor of the edited property.</summary>
        public PropertyDescriptor PropertyDescriptor
        {
            get { return _propertyDescriptor; }
        }

        /// <summary>Changes may always be made.</summary>
        public bool OnComponentChanging()
        {
            return true;
        }

        /// <summary>Nothing needs to be told of a change.</summary>
        public void OnComponentChanged()
        {
        }

        /// <summary>Offers no services.</summary>
        public object GetService(Type serviceType)
        {
            return null;
        }
    }
}
