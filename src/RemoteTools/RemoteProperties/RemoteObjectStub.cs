/*
 * Server-side holder that exposes a target object's properties as a list of IRemoteProperty,
 * passed by reference and never expiring. Without a provider, the list is built by reflection from
 * the target's public properties that are browsable and not indexed, each wrapped in a
 * RemotePropertyStub. With a provider, the provider's list is used as returned. The readOnly flag
 * is handed to every stub or to the provider. Properties reports null whenever the target is null,
 * even if a provider supplied a list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace RemoteTools.RemoteProperties
{
    public class RemoteObjectStub : MarshalByRefObject, IRemoteObject
    {
        #region CONSTRUCTORS

        public RemoteObjectStub(object target, bool readOnly)
            : this(target, readOnly, null)
        {
        }

        public RemoteObjectStub(object target, bool readOnly, IRemotePropertiesProvider provider)
        {
            _target = target;
            if (provider == null)
            {
                _properties = new List<IRemoteProperty>();
                // The list must exist before InitProperties, which returns early when it is null.
                InitProperties(readOnly);
            }
            else
            {
                _properties = provider.GetProperties(_target, readOnly);
            }
        }

        #endregion CONSTRUCTORS

        #region IRemoteObject

        public IList<IRemoteProperty> Properties
        {
            get
            {
                if (_target == null)
                {
                    return null;
                }
                return _properties;
            }
        }

        #endregion IRemoteObject

        #region Helpers

        private void InitProperties(bool readOnly)
        {
            if (_properties == null)
            {
                return;
            }
            _properties.Clear();

            if (_target == null)
            {
                return;
            }

            Type type = _target.GetType();
            if (type == null)
            {
                return;
            }

            PropertyInfo[] aProps = type.GetProperties();
            if (aProps == null)
            {
                return;
            }

            int nProps = aProps.Length;
            if (nProps <= 0)
            {
                return;
            }

            object[] aAttributes = null;
            int nAttributes = 0;
            BrowsableAttribute browsAttribute = null;
            bool browsable = true;

            // The per-property variables are reset at the end of each pass, so a Browsable(false)
            // on one property does not hide the next.
            for (int i = 0; i < nProps; i++)
            {
                if (aProps[i] != null)
                {
                    aAttributes = aProps[i].GetCustomAttributes(typeof(BrowsableAttribute), false);
                }
                if (aAttributes != null)
                {
                    nAttributes = aAttributes.Length;
                }
                // A browsability value is used only when exactly one BrowsableAttribute is found;
                // with none, the property counts as browsable.
                if (nAttributes == 1)
                {
                    browsAttribute = aAttributes[0] as BrowsableAttribute;
                }
                if (browsAttribute != null)
                {
                    browsable = browsAttribute.Browsable;
                }

                // Indexed properties are skipped; for example, an indexer this[int] has one index
                // parameter and is left out, and a property marked Browsable(false) is left out
                // too.
                if (browsable && (aProps[i] == null || aProps[i].GetIndexParameters().Length == 0))
                {
                    _properties.Add(new RemotePropertyStub(_target, aProps[i], readOnly));
                }

                aAttributes = null;
                nAttributes = 0;
                browsAttribute = null;
                browsable = true;
            }
        }

        #endregion Helpers

        #region Overrides

        public override object InitializeLifetimeService()
        {
            return null;
        }

        #endregion Overrides

        #region Members

        private object _target;
        private IList<IRemoteProperty> _properties;

        #endregion Members
    }
}
