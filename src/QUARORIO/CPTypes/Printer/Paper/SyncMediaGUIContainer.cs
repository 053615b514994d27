/*
 * Describes one media slot for a media synchronization view. The full constructor sets the slot,
 * names, IDs, print-settings timestamp, EMX presence and status. HasEMX, MediaID and
 * MediaPrintSettingsTimeStamp have no setters, so only that constructor fills them; the
 * parameterless constructor leaves them false, 0 and null. MediaInfo turns the current status into
 * a localized message on each read, so changing MediaStatus changes the message.
 */
using QUARORIO.CPTypes.Properties;
using System;

namespace QUARORIO.CPTypes.Printer.Paper
{
    public class SyncMediaGUIContainer
    {
        private int _mediaSlotNo;
        /// <summary>
        /// The two synchronize flags are set only through their properties; no constructor touches
        /// them, so they start false.
        /// </summary>
        private bool _synchronizeMedium;
        private bool _synchronizeEMX;
        private string _mediaName;
        private string _parentPaperName;
        private Guid _parentPaperId;
        private MediaSyncStatus _mediaStatus;
        private bool _hasEMX;
        private int _mediaId;
        private string _mediaPrintSettingsTimeStamp;

        #region public properties

        public int MediaSlotNo
        {
            get { return _mediaSlotNo; }
            set { _mediaSlotNo = value; }
        }

        public bool SynchronizeMedium
        {
            get { return _synchronizeMedium; }
            set { _synchronizeMedium = value; }
        }

        public bool SynchronizeEMX
        {
            get { return _synchronizeEMX; }
            set { _synchronizeEMX = value; }
        }

        public string MediaName
        {
            get { return _mediaName; }
            set { _mediaName = value; }
        }

        public string ParentPaperName
        {
            get { return _parentPaperName; }
            set { _parentPaperName = value; }
        }

        public Guid ParentPaperId
        {
            get { return _parentPaperId; }
            set { _parentPaperId = value; }
        }

        public MediaSyncStatus MediaStatus
        {
            get { return _mediaStatus; }
            set { _mediaStatus = value; }
        }

        public string MediaInfo
        {
            get
            {
                // ReadyForSync is split on HasEMX, and SyncNotPossible on whether the media name
                // is null or empty. For example, SyncNotPossible with an empty name gives the
                // name-not-defined text, and with a non-empty name the name-already-used text.
                switch (_mediaStatus)
                {
                    case MediaSyncStatus.ReadyForSync:
                        if (HasEMX)
                        {
                            return Resources.SyncMedia_Info_MediaReadyForImport;
                        }
                        else
                        {
                            return Resources.SyncMedia_Info_NoEMX;
                        }
                    case MediaSyncStatus.ReadyForSyncWithDuplicates:
                        return Resources.SyncMedia_Info_DuplicateNames;
                    case MediaSyncStatus.SyncNotPossible:
                        if (String.IsNullOrEmpty(_mediaName))
                        {
                            return Resources.SyncMedia_Error_NameNotDefined;
                        }
                        else
                        {
                            return Resources.SyncMedia_Error_NameAlreadyUsed;
                        }
                    case MediaSyncStatus.SyncNotPossibleWithInvalidName:
                        return Resources.SyncMedia_Error_NameHasInvalidChar;
                    case MediaSyncStatus.SyncNotPossibleWithDuplicates:
                        return Resources.SyncMedia_Error_DuplicateNames;
                    case MediaSyncStatus.NoSyncNeeded:
                        return Resources.SyncMedia_Info_MediaAlreadyImported;
                    // Any status not listed above gets the ready-for-import text, the same as
                    // ReadyForSync with EMX.
                    default:
                        return Resources.SyncMedia_Info_MediaReadyForImport;
                }
            }
        }

        public bool HasEMX
        {
            get { return _hasEMX; }
        }


        public Int32 MediaID
        {
            get { return _mediaId; }
        }

        public String MediaPrintSettingsTimeStamp
        {
            get { return _mediaPrintSettingsTimeStamp; }
        }
        #endregion

        #region constructors

        public SyncMediaGUIContainer()
        {
        }

        /// <summary>
        /// The parameter order differs from the field order: mediaId comes third and the timestamp
        /// sixth, before hasEMX and the status.
        /// </summary>
        public SyncMediaGUIContainer(int mediaSlotNo, string mediaName, int mediaId, string parentPaperName, Guid parentPaperId,String mediaPrintSettingsTimeStamp, bool hasEMX,MediaSyncStatus mediaStatus)
        {
            _mediaSlotNo = mediaSlotNo;
            _mediaName = mediaName;
            _mediaId = mediaId;
            _parentPaperName = parentPaperName;
            _parentPaperId = parentPaperId;
            _mediaPrintSettingsTimeStamp = mediaPrintSettingsTimeStamp;
            _hasEMX = hasEMX;
            _mediaStatus = mediaStatus;
        }
        #endregion
    }
}
