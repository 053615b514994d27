using System;

namespace QUARORIO.PrnShared.Common
{
    /// <summary>
    /// SNMPv3 user, context and security settings of a network printer; the algorithms are kept as
    /// their names (e.g. "SHA", "DES").
    /// </summary>
    [Serializable]
    public class SNMPV3Properties
    {
        public string UserName { get; set; }
        public string ContextName { get; set; }
        public string AuthenticationAlgorithm { get; set; }
        public string AuthenticationPassword { get; set; }
        public string EncryptionAlgorithm { get; set; }
        public string EncryptionPassword { get; set; }
    }
}
