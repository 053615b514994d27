/*
 * Holds settings for deleting files after a given age and for optionally copying them to a backup
 * folder first. The backup folder has its own age settings. Each age is stored as a value, a
 * TimeUnit and a Min/Max pair, but only the value and the unit are written to XML. After XML
 * reading, the Min/Max pairs therefore keep the constructor's defaults. Create builds either a
 * default instance or a field-by-field copy, and it turns any construction failure into a logged
 * null.
 */
using QUARORIO.CP.Proxy;

using System;

using QUARORIO.Caching.Interfaces;
using QUARORIO.BasicTypes.Types;
using System.Xml.Serialization;


namespace QUARORIO.Caching.JobElements
{
    [Serializable, System.Runtime.InteropServices.ComVisible(false)]
    [XmlRoot("CleanupBackupParams")]
    public sealed class CleanupBackupParams : SyncItemBase, ICleanupBackupParams
    {
        /// <summary>
        /// Whether aged files are deleted at all; the three ints below give the age and its bounds,
        /// read in _deleteFileTimeUnit.
        /// </summary>
        private bool _deleteFile;
        private int _deleteFileTime;
        /// <summary>
        /// Bounds paired with _deleteFileTime; nothing in this class checks the time against them,
        /// and each setter stores any int it is given.
        /// </summary>
        private int _deleteFileTimeMin;
        private int _deleteFileTimeMax;
        private TimeUnit _deleteFileTimeUnit;
        private bool _doBackup;
        private string _destinationFolder;
        private string _backupSuffix;
        private string _backupPrefix;
        private bool _overwrite;
        private bool _deleteFromBackupFolder;
        private int _backupDeleteFileTime;
        private int _backupDeleteFileTimeMin;
        private int _backupDeleteFileTimeMax;
        private TimeUnit _backupDeleteFileTimeUnit;

        /// <summary>
        /// Defaults: deletion off, age 60 minutes within 1 to 10080; backup off with empty folder,
        /// prefix and suffix; backup deletion after 24 hours within 1 to 1440. XmlSerializer calls
        /// this constructor before applying the values it reads, so every field absent from the
        /// XML, including the XmlIgnore'd bounds, keeps these values.
        /// </summary>
        public CleanupBackupParams()
        {
            _deleteFile = false;
            _deleteFileTime = 60;
            _deleteFileTimeMin = 1;
            _deleteFileTimeMax = 10080;
            _deleteFileTimeUnit = TimeUnit.TU_MINUTE;

            _doBackup = false;
            _destinationFolder = string.Empty;
            _backupSuffix = string.Empty;
            _backupPrefix = string.Empty;
            _overwrite = false;
            _deleteFromBackupFolder = false;
            _backupDeleteFileTime = 24;
            _backupDeleteFileTimeMin = 1;
            _backupDeleteFileTimeMax = 1440;
            _backupDeleteFileTimeUnit = TimeUnit.TU_HOUR;
        }

        /// <summary>
        /// Runs the defaults first, then copies all fifteen values through the setters, bounds
        /// included, so a copy keeps bounds that an XML round trip would reset. A null source
        /// throws NullReferenceException on the first read.
        /// </summary>
        public CleanupBackupParams(ICleanupBackupParams source) : this()
        {
            this.DeleteFile = source.DeleteFile;
            this.DeleteFileTime = source.DeleteFileTime;
            this.DeleteFileTimeMin = source.DeleteFileTimeMin;
            this.DeleteFileTimeMax = source.DeleteFileTimeMax;
            this.DeleteFileTimeUnit = source.DeleteFileTimeUnit;
            this.DoBackup = source.DoBackup;
            this.DestinationFolder = source.DestinationFolder;
            this.BackupSuffix = source.BackupSuffix;
            this.BackupPrefix = source.BackupPrefix;
            this.Overwrite = source.Overwrite;
            this.DeleteFromBackupFolder = source.DeleteFromBackupFolder;
            this.BackupDeleteFileTime = source.BackupDeleteFileTime;
            this.BackupDeleteFileTimeMin = source.BackupDeleteFileTimeMin;
            this.BackupDeleteFileTimeMax = source.BackupDeleteFileTimeMax;
            this.BackupDeleteFileTimeUnit = source.BackupDeleteFileTimeUnit;
        }

        /// <summary>
        /// Wraps the copy constructor. Any exception is written via Trace.TraceError as
        /// "CleanupBackupParams: Create: &lt;message&gt;" and null is returned, so callers must
        /// check for null; for example, Create(null) yields null instead of throwing.
        /// </summary>
        public static ICleanupBackupParams Create(ICleanupBackupParams source)
        {
            try
            {
                return new CleanupBackupParams(source);
            }
            catch (Exception exception)
            {
                System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", "CleanupBackupParams", "Create", exception.Message));
                return null;
            }
        }

        /// <summary>
        /// Same pattern for a default instance: any exception from construction, base class
        /// included, is logged and turned into null.
        /// </summary>
        public static ICleanupBackupParams Create()
        {
            try
            {
                return new CleanupBackupParams();
            }
            catch (Exception exception)
            {
                System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", "CleanupBackupParams", "Create", exception.Message));
                return null;
            }
        }

        public bool DeleteFile
        {
            get { return _deleteFile; }
            set { _deleteFile = value; }
        }
        public int DeleteFileTime
        {
            get { return _deleteFileTime; }
            set { _deleteFileTime = value; }
        }
        /// <summary>
        /// Not written to or read from XML; a deserialized instance gets the constructor's value of
        /// 1.
        /// </summary>
        [XmlIgnore]
        public int DeleteFileTimeMin
        {
            get { return _deleteFileTimeMin; }
            set { _deleteFileTimeMin = value; }
        }
        [XmlIgnore]
        public int DeleteFileTimeMax
        {
            get { return _deleteFileTimeMax; }
            set { _deleteFileTimeMax = value; }
        }
        public TimeUnit DeleteFileTimeUnit
        {
            get { return _deleteFileTimeUnit; }
            set { _deleteFileTimeUnit = value; }
        }
        public bool DoBackup
        {
            get { return _doBackup; }
            set { _doBackup = value; }
        }
        /// <summary>
        /// Stored as given, empty by default; nothing here checks that it is set or exists when
        /// DoBackup is true.
        /// </summary>
        public string DestinationFolder
        {
            get { return _destinationFolder; }
            set { _destinationFolder = value; }
        }
        public string BackupSuffix
        {
            get { return _backupSuffix; }
            set { _backupSuffix = value; }
        }
        public string BackupPrefix
        {
            get { return _backupPrefix; }
            set { _backupPrefix = value; }
        }
        public bool Overwrite
        {
            get { return _overwrite; }
            set { _overwrite = value; }
        }
        public bool DeleteFromBackupFolder
        {
            get { return _deleteFromBackupFolder; }
            set { _deleteFromBackupFolder = value; }
        }
        public int BackupDeleteFileTime
        {
            get { return _backupDeleteFileTime; }
            set { _backupDeleteFileTime = value; }
        }
        /// <summary>
        /// Like DeleteFileTimeMin, excluded from XML; the backup bounds default to 1 and 1440, in
        /// hours.
        /// </summary>
        [XmlIgnore]
        public int BackupDeleteFileTimeMin
        {
            get { return _backupDeleteFileTimeMin; }
            set { _backupDeleteFileTimeMin = value; }
        }
        [XmlIgnore]
        public int BackupDeleteFileTimeMax
        {
            get { return _backupDeleteFileTimeMax; }
            set { _backupDeleteFileTimeMax = value; }
        }
        public TimeUnit BackupDeleteFileTimeUnit
        {
            get { return _backupDeleteFileTimeUnit; }
            set { _backupDeleteFileTimeUnit = value; }
        }
    }
}
