/*
 * Describes an IRemoteTypeProviderCapable object by the descriptors it already holds rather than
 * by reflection on its class. Both GetProperties overloads return the same full collection, and
 * the attribute filter is not applied. The first descriptor serves as the default property, and
 * the target itself is reported as the owner of every property. With no target, or no descriptors,
 * each method falls back to the base CustomTypeDescriptor.
 */
using System;
using System.ComponentModel;

namespace RemoteTools.RemoteProperties
{
    public class RemoteTypeDescriptor : CustomTypeDescriptor
    {
        #region CONSTRUCTORS

        public RemoteTypeDescriptor(IRemoteTypeProviderCapable targetObj)
        {
            _target = targetObj;
        }

        #endregion CONSTRUCTORS

        #region CustomTypeDescriptor

        public override PropertyDescriptor GetDefaultProperty()
        {
            if (_target == null)
            {
                return base.GetDefaultProperty();
            }

            if (_target.PropertyDescriptors == null)
            {
                return base.GetDefaultProperty();
            }
            // An empty collection has no default property, so the base answer is used instead of
            // indexing.
            if (_target.PropertyDescriptors.Count <= 0)
            {
                return base.GetDefaultProperty();
            }
            return _target.PropertyDescriptors[0];
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            if (_target == null)
            {
                return base.GetProperties(attributes);
            }

            if (_target.PropertyDescriptors == null)
            {
                return base.GetProperties(attributes);
            }
            // The attributes filter, such as a grid's browsable filter, is ignored; every
            // descriptor is returned.
            return _target.PropertyDescriptors;
        }

        public override PropertyDescriptorCollection GetProperties()
        {
            if (_target == null)
            {
                return base.GetProperties();
            }

            if (_target.PropertyDescriptors == null)
            {
                return base.GetProperties();
            }
            return _target.PropertyDescriptors;
        }

        /// <summary>
        /// The target is the owner for any descriptor, so value calls receive the proxy as their
        /// component.
        /// </summary>
        public override object GetPropertyOwner(PropertyDescriptor pd)
        {
            if (_target == null)
            {
                return base.GetPropertyOwner(pd);
            }
            return _target;
        }

        #endregion CustomTypeDescriptor

        #region Members

        private IRemoteTypeProviderCapable _target;

        #endregion Members
    }
}
