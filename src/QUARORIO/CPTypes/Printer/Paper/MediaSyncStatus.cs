/*
 * Lists media synchronization states. The first six carry display labels found by resource key,
 * and their duplicate and invalid-name variants reuse the base label, while the later members have
 * no label attribute.
 */
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.Properties;

namespace QUARORIO.CPTypes.Printer.Paper
{
    public enum MediaSyncStatus
    {
        [QUARORIOLabelAttribute("Ready For Sync", ResourceType = typeof(Resources), SearchValue = "MediaSyncStatus_ReadyForSync")]
        ReadyForSync,

        /// <summary>
        /// Shares the label and key of ReadyForSync, so the displayed text alone cannot tell these
        /// two apart.
        /// </summary>
        [QUARORIOLabelAttribute("Ready For Sync", ResourceType = typeof(Resources), SearchValue = "MediaSyncStatus_ReadyForSync")]
        ReadyForSyncWithDuplicates,

        [QUARORIOLabelAttribute("Sync Not Possible", ResourceType = typeof(Resources), SearchValue = "MediaSyncStatus_SyncNotPossible")]
        SyncNotPossible,

        [QUARORIOLabelAttribute("Sync Not Possible", ResourceType = typeof(Resources), SearchValue = "MediaSyncStatus_SyncNotPossible")]
        SyncNotPossibleWithDuplicates,

        /// <summary>
        /// Three members map to the same Sync Not Possible label.
        /// </summary>
        [QUARORIOLabelAttribute("Sync Not Possible", ResourceType = typeof(Resources), SearchValue = "MediaSyncStatus_SyncNotPossible")]
        SyncNotPossibleWithInvalidName,

        [QUARORIOLabelAttribute("No Sync Needed", ResourceType = typeof(Resources), SearchValue = "MediaSyncStatus_NoSyncNeeded")]
        NoSyncNeeded,
        Ok,
        SlotEmpty,
        NameContainsInvalidChar,
        ConfigurationIgnored,
        /// <summary>
        /// Values are implicit, so None is 10, not 0, and default(MediaSyncStatus) is ReadyForSync.
        /// Inserting a member shifts every later value.
        /// </summary>
        None,
        Synchronized,
        InvalidName,
        ExactParent
    }
}
