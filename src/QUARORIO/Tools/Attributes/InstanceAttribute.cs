/*
 * Marks a property with the name of an instance it belongs to, and can flag that instance as the
 * default. InstanceProviderPropertyInfo collects these marks, and InstancePropertyProvider
 * compares InstanceName with the short type names in its supported and read-only lists.
 */
using System;

namespace QUARORIO.Tools.Attributes
{
    #region InstanceAttribute
    public class InstanceAttribute
        : Attribute
    {
        private bool _isDefaultInstance;
        private string _instanceName;

        public InstanceAttribute(string instanceName)
        {
            _instanceName = instanceName;
        }

        public InstanceAttribute(string instanceName, bool isDefaultInstance)
        {
            _isDefaultInstance = isDefaultInstance;
            _instanceName = instanceName;
        }

        public bool IsDefaultInstance
        {
            get { return _isDefaultInstance; }
            set { _isDefaultInstance = value; }
        }

        public string InstanceName
        {
            get { return _instanceName; }
            set { _instanceName = value; }
        }
    }
    #endregion
}
