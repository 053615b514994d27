/*
 * Local object that a property grid can show for a remote object. The TypeDescriptionProvider
 * attribute routes type description away from reflection on this class. The constructor wraps each
 * remote property in a RemotePropertyDescriptor once, and PropertyDescriptors then returns that
 * fixed collection. Subclasses can attach attributes per property through CreateAttributes.
 */
using System;
using System.ComponentModel;

namespace RemoteTools.RemoteProperties
{
    [TypeDescriptionProvider(typeof(RemoteTypeProvider))]
    public class RemoteObjectProxy : IRemoteTypeProviderCapable
    {
        #region CONSTRUCTORS

        public RemoteObjectProxy(IRemoteObject remoteObj)
        {
            _remoteObj = remoteObj;

            // Must run after _remoteObj is set, because InitProperties reads it; it yields null
            // when there is no object or it has no properties.
            PropertyDescriptor[] aProps = InitProperties();
            _properties = new PropertyDescriptorCollection(aProps);
        }

        #endregion CONSTRUCTORS

        #region IRemoteTypeProviderCapable

        /// <summary>
        /// Hidden from the grid so the collection itself is not listed as a property of the proxy.
        /// </summary>
        [Browsable(false)]
        public PropertyDescriptorCollection PropertyDescriptors
        {
            get { return _properties; }
        }

        #endregion IRemoteTypeProviderCapable

        #region Customization

        /// <summary>
        /// Hook called once per remote property during construction; the default attaches no
        /// attributes.
        /// </summary>
        protected virtual AttributeCollection CreateAttributes(IRemoteProperty remoteProperty)
        {
            AttributeCollection aAttributes = new AttributeCollection(new Attribute[0]);
            return aAttributes;
        }

        #endregion Customization

        #region Helpers

        private PropertyDescriptor[] InitProperties()
        {
            if (_remoteObj == null)
            {
                return null;
            }

            if (_remoteObj.Properties == null)
            {
                return null;
            }

            int nProps = _remoteObj.Properties.Count;
            if (nProps <= 0)
            {
                return null;
            }

            PropertyDescriptor[] aProps = new PropertyDescriptor[nProps];
            for (int i = 0; i < nProps; i++)
            {
                AttributeCollection aAttributes = CreateAttributes(_remoteObj.Properties[i]);
                // Descriptors keep the order of the remote Properties list, so the first remote
                // property becomes the default property.
                aProps[i] = new RemotePropertyDescriptor(_remoteObj.Properties[i], aAttributes);
            }
            return aProps;
        }

        #endregion Helpers

        #region Members

        private IRemoteObject _remoteObj;
        private PropertyDescriptorCollection _properties;

        #endregion Members
    }
}
