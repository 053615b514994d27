using System;
using QUARORIO.CP.Zeroconfig.Interfaces;
using QUARORIO.BasicTypes;

namespace QUARORIO.CP.Zeroconfig
{
    #region Enums

    /// <summary>
    /// Codes follow the DNS-SD status convention: 0 is success, Waiting is the only positive value,
    /// and errors count down from -65537. The values must equal those returned by the native
    /// service, so keep them unchanged.
    /// </summary>
    public enum ServiceError
    {
        mStatus_Waiting = 1,
        mStatus_NoError = 0,
        mStatus_UnknownErr = -65537,              // 0xFFFE FFFF
        mStatus_NoSuchNameErr = -65538,           // 0xFFFE FFFE
        mStatus_NoMemoryErr = -65539,             // 0xFFFE FFFD
        mStatus_BadParamErr = -65540,             // 0xFFFE FFFC
        mStatus_BadReferenceErr = -65541,         // 0xFFFE FFFB
        mStatus_BadStateErr = -65542,             // 0xFFFE FFFA
        mStatus_BadFlagsErr = -65543,             // 0xFFFE FFF9
        mStatus_UnsupportedErr = -65544,          // 0xFFFE FFF8
        mStatus_NotInitializedErr = -65545,       // 0xFFFE FFF7
        mStatus_NoCache = -65546,                 // 0xFFFE FFF6
        mStatus_AlreadyRegistered = -65547,       // 0xFFFE FFF5
        mStatus_NameConflict = -65548,            // 0xFFFE FFF4
        mStatus_Invalid = -65549,                 // 0xFFFE FFF3
        mStatus_Firewall = -65550,                // 0xFFFE FFF2
        mStatus_Incompatible = -65551,            // 0xFFFE FFF1
        mStatus_BadInterfaceErr = -65552,         // 0xFFFE FFF0
        mStatus_Refused = -65553,                 // 0xFFFE FFEF
        mStatus_NoSuchRecord = -65554,            // 0xFFFE FFEE
        mStatus_NoAuth = -65555,                  // 0xFFFE FFED
        mStatus_NoSuchKey = -65556,               // 0xFFFE FFEC
        mStatus_NATTraversal = -65557,            // 0xFFFE FFEB
        mStatus_DoubleNAT = -65558,               // 0xFFFE FFEA
        mStatus_BadTime = -65559,                 // 0xFFFE FFE9
        mStatus_BadSig = -65560,                  // 0xFFFE FFE8
        mStatus_BadKey = -65561,                  // 0xFFFE FFE7
        mStatus_TransientErr = -65562,            // 0xFFFE FFE6
        mStatus_ServiceNotRunning = -65563,       // 0xFFFE FFE5
        mStatus_NATPortMappingUnsupported = -65564, // 0xFFFE FFE4
        mStatus_NATPortMappingDisabled = -65565,  // 0xFFFE FFE3
        mStatus_NoRouter = -65566,                // 0xFFFE FFE2
        mStatus_PollingMode = -65567,             // 0xFFFE FFE1
        mStatus_Timeout = -65568,                 // 0xFFFE FFE0

        /// <summary>
        /// These status codes sit in a separate range from -65787 downward and do not continue the
        /// error list above.
        /// </summary>
        mStatus_ConnPending = -65787,
        mStatus_ConnFailed = -65788,
        mStatus_ConnEstablished = -65789,         // Client side mDNS Connection established

        mStatus_GrowCache = -65790,
        mStatus_ConfigChanged = -65791,
        mStatus_MemFree = -65792,
    }

    /// <summary>
    /// Combine bits with |. None is 0, so test a flag with (flags &amp; X) != 0 rather than by
    /// equality.
    /// </summary>
    [Flags]
    public enum ServiceFlags
    {
        None = 0,
        MoreComing = (1 << 0),	/* MoreComing indicates to the client that the application layer expects
						   another++ callback delivering further results.  This should be set
						   for all but the last in a series of callbacks from the core.
						*/
        Add = (1 << 1),
        Default = (1 << 2),
        NoAutoRename = (1 << 3),
        Shared = (1 << 4),
        Unique = (1 << 5),
        BrowseDomains = (1 << 6),
        RegistrationDomains = (1 << 7),

        LongLivedQuery = (1 << 8), /* Indicates slow recurring query is desired, as opposed to
										  traditional one-shot queries traditionally used for service discovery */

        AllowRemoteQuery = (1 << 9),	// Tell daemon to multicast unicast-domain queries too

        ForceMulticast = (1 << 10),	// Set by client to advertise solely on LocalOnly interface.
        // Normally, LocalOnly records are advertised on all interfaces.
        // When ForceMulticast is set, the record is not flagged as kDNSRecordTypePacketUniqueMask,
        // which means uDNS responder will never assert it's non-existance for this record
    }

    /// <summary>
    /// ushort, so the value fits the 16-bit class field of a DNS record.
    /// </summary>
    public enum ServiceClass : ushort
    {
        IN = 1 // Class IN (Internet) 
    }

    #endregion

    #region Public Delegates
    public delegate void ServiceResolvedEventHandler(object o, ServiceResolvedEventArgs args);
    public delegate void ServiceBrowseEventHandler(object o, ServiceBrowseEventArgs args);

    #endregion






    /// <summary>
    /// Any is 0 and so the default.
    /// </summary>
    public enum AddressProtocol
    {
        Any,
        IPv4,
        IPv6,
    }

    
    #region Private Interfaces
    /// <summary>
    /// ProcessSingle returns a ServiceError, so mStatus_NoError (0) marks success.
    /// </summary>
    internal interface IProcessSingle
    {
        ServiceError ProcessSingle();
    }
    #endregion
}
