using System;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnShared.Common
{
    /// <summary>
    /// Base of the connection settings; the connection type is fixed by the derived class and is not
    /// serialized.
    /// </summary>
    [Serializable]
    public abstract class ConnectionSettingsBase : IConnectionSettings
    {
        [NonSerialized]
        private readonly ICapConnection _connectionType;

        protected ConnectionSettingsBase(ICapConnection connectionType)
        {
            _connectionType = connectionType;
        }

        [XmlIgnore]
        public ICapConnection ConnectionType
        {
            get { return _connectionType; }
        }
    }
}
