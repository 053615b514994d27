using System.ComponentModel;

namespace QUARORIO.Controls.PropertyControls.Grid
{
    /// <summary>
    /// A property descriptor together with the object it describes a property of: one link of the
    /// chain from a nested row back to the objects that own its value.
    /// </summary>
    public class DescriptorPropertyObject
    {
        private readonly PropertyDescriptor _descriptor;
        private readonly object _propertyObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="DescriptorPropertyObject"/> class.
        /// </summary>
        /// <param name="descriptor">The property descriptor.</param>
        /// <param name="propertyObject">The object whose property it describes.</param>
        public DescriptorPropertyObject(PropertyDescriptor descriptor, object propertyObject)
        {
            _descriptor = descriptor;
            _propertyObject = propertyObject;
        }

        /// <summary>
        /// Gets the property descriptor.
        /// </summary>
        public PropertyDescriptor Descriptor
        {
            get { return _descriptor; }
        }

        /// <summary>
        /// Gets the object whose property <see cref="Descriptor"/> describes.
        /// </summary>
        public object PropertyObject
        {
            get { return _propertyObject; }
        }
    }
}
