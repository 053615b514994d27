/*
 * Holds the settings of one watched folder. These are its path and subfolder options, time-check
 * flags, wait time, a smart-hotfolder ruleset GUID, printer settings (NT spooler, AppleTalk, PPD
 * file), an IFileFilter of ignore entries, cleanup/backup parameters and its current state. Plain
 * values go to XML directly. The interface-typed Filter and CleanupSettings are skipped with
 * XmlIgnore and written through InterfaceSerializer wrapper properties. The copy constructor
 * builds a new FileFilter and new cleanup parameters, and copies everything else by value.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Tools.XML;
using QUARORIO.Types;
using QUARORIO.Caching.JobElements;

namespace QUARORIO.Workflow
{
    [Serializable]
    [ComVisible(false)]
    public class Hotfolder : SyncItemBase, IHotfolder, IVisited
    {
        /// <summary>
        /// new Guid() equals Guid.Empty, and the new int()/new bool() initializers below yield 0
        /// and false.
        /// </summary>
        private Guid _RulesetForSmartHotfolder = new Guid();
        private HotfolderType _HotfolderType = new HotfolderType();
        private string _Name = string.Empty;
        private string _Message = string.Empty;
        /// <summary>
        /// A new hotfolder gets a fresh random ID. The copy constructor overwrites it with the
        /// source's ID, so a copy carries the same ID as its source.
        /// </summary>
        private Guid _Id = Guid.NewGuid();
        /// <summary>
        /// INITIAL STATE = CLOSED!!!!!!
        /// BECAUSE OF INVALID EMULATION PROCESSING DATA ON FIRST START
        /// </summary>
        private HotFolderState _CurrentState = HotFolderState.Closed;
        private string _Path = string.Empty;
        private int _Recursive = new int();
        private bool _searchSubFolder = new bool();
        /// <summary>
        /// Left null until set. The copy constructor copies it without string.Copy, so null passes
        /// through.
        /// </summary>
        private string _subFolderType;
        /// <summary>
        /// Each instance starts with its own cleanup parameters from CleanupBackupParams.Create().
        /// </summary>
        private ICleanupBackupParams _CleanupSettings = CleanupBackupParams.Create();
        private bool _IgnoreCreationTime = new bool();
        private bool _IgnoreModificationTime = new bool();
        private int _WaitBeforeProcessing = new int();
        private bool _useNTPrinter = false;
        private string _NTSpooler = string.Empty;
        private bool _UseAsAppleTalkPrinter = false;
        private string _PPDFile = string.Empty;
        /// <summary>
        /// The default filter starts with three empty ignore lists.
        /// </summary>
        private IFileFilter _Filter = new FileFilter();      

        public Hotfolder()
        {
        }

        /// <summary>
        /// Name, NTSpooler, Path and PPDFile are copied with string.Copy, which throws
        /// ArgumentNullException on null, so those source values must not be null. CurrentState is
        /// copied as is, so a copy starts in the source's state rather than the Closed default.
        /// </summary>
        public Hotfolder(IHotfolder source): this()
        {
            // Filter is copied, so the copy keeps the source's ignore entries without sharing them.
            Filter = new FileFilter(source.Filter);
            ID = source.ID;
            HotfolderType = source.HotfolderType;
            RulesetForSmartHotfolder = source.RulesetForSmartHotfolder;
            CleanupSettings = CleanupBackupParams.Create(source.CleanupSettings);
            CurrentState = source.CurrentState;
            IgnoreCreationTime = source.IgnoreCreationTime;
            IgnoreModificationTime = source.IgnoreModificationTime;
            WaitBeforeProcessing = source.WaitBeforeProcessing;
            Name = string.Copy(source.Name);
            // Writes the backing field directly, which has the same effect as the UseNTPrinter
            // setter.
            _useNTPrinter = source.UseNTPrinter;
            NTSpooler = string.Copy(source.NTSpooler);
            Path = string.Copy(source.Path);
            PPDFile = string.Copy(source.PPDFile);
            SearchSubFolder = source.SearchSubFolder;
            SubFolderType = source.SubFolderType;
            Recursive = source.Recursive;
            UseAsAppleTalkPrinter = source.UseAsAppleTalkPrinter;
            Message = source.Message;
        }

        #region IHotfolder Members
        
        public Guid RulesetForSmartHotfolder
        {
            get
            {
                return _RulesetForSmartHotfolder;
            }

            set
            {
                _RulesetForSmartHotfolder = value;
            }
        }

        public HotfolderType HotfolderType
        {
            get
            {
                return _HotfolderType;
            }

            set
            {
                _HotfolderType = value;
            }
        }

        public string Name
        {
            get
            {
                return _Name;
            }

            set
            {
                _Name = value;
            }
        }

        public string Message
        {
            get
            {
                return _Message;
            }

            set
            {
                _Message = value;
            }
        }

        public Guid ID
        {
            get
            {
                return _Id;
            }

            set
            {
                _Id = value;
            }
        }
        public HotFolderState CurrentState
        {
            get
            {
                return _CurrentState;
            }

            set
            {
                _CurrentState = value;
            }
        }
        public string Path
        {
            get
            {
                return _Path;
            }

            set
            {
                _Path = value;
            }
        }

        /// <summary>
        /// Sets the same field as the Path setter, in method form.
        /// </summary>
        public void SetPath(string path)
        {
            _Path = path;
        }

        public int Recursive
        {
            get
            {
                return _Recursive;
            }
            set
            {
                _Recursive = value;
            }
        }

        public bool SearchSubFolder
        {
            get
            {
                return _searchSubFolder;
            }

            set
            {
                _searchSubFolder = value;
            }
        }

        public string SubFolderType
        {
            get
            {
                return _subFolderType;
            }

            set
            {
                _subFolderType = value;
            }
        }

        public bool IgnoreCreationTime
        {
            get
            {
                return _IgnoreCreationTime;
            }

            set
            {
                _IgnoreCreationTime = value;
            }
        }

        public bool IgnoreModificationTime
        {
            get
            {
                return _IgnoreModificationTime;
            }

            set
            {
                _IgnoreModificationTime = value;
            }
        }

        public int WaitBeforeProcessing
        {
            get
            {
                return _WaitBeforeProcessing;
            }

            set
            {
                _WaitBeforeProcessing = value;
            }
        }

        public bool UseNTPrinter
        {
            get
            {
                return _useNTPrinter;
            }

            set
            {
                _useNTPrinter = value;
            }
        }

        public string NTSpooler
        {
            get
            {
                return _NTSpooler;
            }

            set
            {
                _NTSpooler = value;
            }
        }

        public bool UseAsAppleTalkPrinter
        {
            get
            {
                return _UseAsAppleTalkPrinter;
            }

            set
            {
                _UseAsAppleTalkPrinter = value;
            }
        }

        public string PPDFile
        {
            get
            {
                return _PPDFile;
            }

            set
            {
                _PPDFile = value;
            }
        }

        /// <summary>
        /// XmlSerializer cannot serialize interface-typed members, so this one is hidden and
        /// CleanupSettingsSerialize carries it instead.
        /// </summary>
        [XmlIgnore]
        public ICleanupBackupParams CleanupSettings
        {
            get
            {
                return _CleanupSettings;
            }

            set
            {
                _CleanupSettings = value;
            }
        }

        /// <summary>
        /// The getter wraps the current settings for writing. The setter stores whatever Node the
        /// wrapper holds, with no null check.
        /// </summary>
        [XmlElement("CleanupBackupParams")]
        [SyncParentIgnore]
        public InterfaceSerializer<ICleanupBackupParams> CleanupSettingsSerialize
        {
            get
            {
                return new InterfaceSerializer<ICleanupBackupParams>(_CleanupSettings);
            }
            set
            {
                _CleanupSettings = value.Node;
            }
        }

        /// <summary>
        /// Hidden from XML for the same reason as CleanupSettings; FilterSerialize below writes and
        /// reads it.
        /// </summary>
        [XmlIgnore]
        public IFileFilter Filter
        {
            get
            {
                return _Filter;
            }
            set
            {
                _Filter = value;
            }
        }

        /// <summary>
        /// The getter wraps the current filter each time it is read. The setter makes the wrapper's
        /// Node the folder's filter.
        /// </summary>
        [XmlElement("FileFilter")]
        [SyncParentIgnore]
        public InterfaceSerializer<IFileFilter> FilterSerialize
        {
            get
            {
                return new InterfaceSerializer<IFileFilter>(_Filter);
            }
            set
            {
                _Filter = value.Node;
            }
        }

        #endregion

        #region IVisited Members

        /// <summary>
        /// Always throws, so visiting a hotfolder through IVisited fails at runtime.
        /// </summary>
        IQuarorioResult IVisited.Accept(IVisitor visitor)
        {
            throw new Exception("Critical Error: Not longer used because of proxy problems");
        }

        #endregion
    }
}
