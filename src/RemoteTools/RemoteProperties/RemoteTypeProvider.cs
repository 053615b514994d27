/*
 * Swaps in a RemoteTypeDescriptor for instances that implement IRemoteTypeProviderCapable and
 * delegates every other query to the default provider for object, which it wraps as its parent.
 */
using System;
using System.ComponentModel;

namespace RemoteTools.RemoteProperties
{
    public class RemoteTypeProvider : TypeDescriptionProvider
    {
        /// <summary>
        /// Chaining to the provider for object makes every base call return the standard
        /// reflection-based description.
        /// </summary>
        public RemoteTypeProvider()
            : base(TypeDescriptor.GetProvider(typeof(object)))
        {}

        /// <summary>
        /// Objects that do not implement IRemoteTypeProviderCapable, and type-only queries, get the
        /// default reflection description.
        /// </summary>
        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            if (instance == null)
            {
                return base.GetTypeDescriptor(objectType, instance);
            }

            IRemoteTypeProviderCapable targetObj = instance as IRemoteTypeProviderCapable;
            if (targetObj == null)
            {
                return base.GetTypeDescriptor(objectType, instance);
            }

            return new RemoteTypeDescriptor(targetObj);
        }
    }
}
