/*
 * Represents a job element tied to a main job by ID, carrying purpose, print order, status,
 * progress, a message, option names, a layout, channels and a list of child job elements. Most
 * child-list members lock on the list object, and ReadOnlyChildsList hands out snapshots. The copy
 * constructor, also used by Clone, rebuilds layout, channels and children but keeps the source's
 * ID. For XML, interface-typed members are hidden and exposed through serializer wrappers;
 * channels, file path and children are not serialized.
 */
using QUARORIO.CP.Proxy;

using System;
using System.Collections.Generic;

using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.Tools.XML;
using QUARORIO.BasicTypes.States;

namespace QUARORIO.Caching.JobElements
{
    [Serializable, System.Runtime.InteropServices.ComVisible(false)]
    public class SideJob : SyncItemBase, ISideJob
    {
        private Guid _mainJobID;
        private PrintJobPurpose _purpose = PrintJobPurpose.PJP_DEFAULT;
        private int _printOrder = 1;
        private string _message = @"internal message: initial side job message";
        private SideJobStatus _state;
        private int _progress;
        private IList<string> _optionCollection = new List<string>();

        /// <summary>
        /// Each new instance gets a fresh Guid, but the copy constructor overwrites it with the
        /// source's ID, so a clone and its original share an ID.
        /// </summary>
        protected Guid _id = Guid.NewGuid();

        protected ILayout _layout;

        protected string _filePathName = string.Empty;

        protected ICollection<IChannel> _channels = new List<IChannel>();

        /// <summary>
        /// Also the lock object for the child-list members that lock; ChildsList returns it without
        /// locking.
        /// </summary>
        protected List<IJobElement> _childsList = new List<IJobElement>();

        #region contructors
        public SideJob()
        { 
        }

        /// <summary>
        /// The field initializers and this() run first, then values are copied. Layout and each
        /// channel are rebuilt through their copy constructors. Children are cloned from a snapshot
        /// taken under the source's lock, so the source can change its list during the loop without
        /// disturbing it. Options are copied into this instance's own list.
        /// </summary>
        public SideJob(ISideJob source) : this()
        {
            this.ID = source.ID;
            this.FilePathName = source.FilePathName;

            this.Layout = new Layout(source.Layout);

            // When source.Channels is null, this keeps the empty list from the field initializer.
            if (source.Channels != null)
            {
                List<IChannel> tempChannelCollection = new List<IChannel>( );
                foreach (IChannel sourceChannel in source.Channels)
                    tempChannelCollection.Add(new Channel(sourceChannel));

                this.Channels = tempChannelCollection;
            }

            foreach (IJobElement jobElemnt in source.ReadOnlyChildsList)
            {
                // A child without ICloneable aborts the copy with InvalidCastException; children
                // cloned before it sit only in the half-built object, which the throw discards.
                if (false == (jobElemnt is ICloneable))
                    throw new System.InvalidCastException();

                _childsList.Add((IJobElement)((ICloneable)jobElemnt).Clone( ));
            }

            _mainJobID = source.MainJobID;
            _purpose = source.Purpose;
            _printOrder = source.PrintOrder;
            _message = source.Message;
            _state = source.State;
            _progress = source.Progress;

            foreach (string optionName in source.OptionCollection)
                _optionCollection.Add(optionName);
        }
        #endregion

        public Guid MainJobID { 
            get { return _mainJobID;  }
            set { _mainJobID = value; } 
        }
        public PrintJobPurpose Purpose { 
            get { return _purpose; }
            set { _purpose = value; }
        }
        public int PrintOrder { 
            get { return _printOrder; }
            set { _printOrder = value; }
        }
        public string Message { 
            get { return _message; }
            set { _message = value; }
        }
        public SideJobStatus State { 
            get { return _state; }
            set { _state = value; }
        }
        public int Progress { 
            get { return _progress; }
            set { _progress = value; }
        }


        #region IChilds

        /// <summary>
        /// XmlSerializer cannot handle interface-typed members, so this one is skipped and the list
        /// travels through OptionCollectionSerialize under the element name OptionCollection.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public IList<string> OptionCollection {
            get { return _optionCollection; }
            set { _optionCollection = value; }
        }

        [System.Xml.Serialization.XmlElement("OptionCollection")]
        [QUARORIO.CP.Proxy.SyncParentIgnore]
        public CollectionInterfaceSerializer<IList<string>, string> OptionCollectionSerialize {
            // Each get wraps the live list in a new serializer object; the set replaces
            // _optionCollection with the list the serializer read back.
            get { return new CollectionInterfaceSerializer<IList<string>, string>(_optionCollection); }
            set { _optionCollection = value.Node; }
        }

        #region IChilds implementatoin
        [System.Xml.Serialization.XmlIgnore]
        [QUARORIO.CP.Proxy.SyncParentIgnore]
        public IList<IJobElement> ReadOnlyChildsList
        {
            // Copies under the lock so callers can enumerate without holding it; only references
            // are copied, so the child elements themselves are shared.
            get
            {
                List<IJobElement> childListCopy = null;
                lock (this._childsList)
                {
                    childListCopy = new List<IJobElement>( this._childsList );
                }
                return  childListCopy;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public IList<IJobElement> ChildsList
        {
            // Returns the live list with no lock or copy, unlike ReadOnlyChildsList.
            get
            {
                return _childsList;
            }
        }

        /// <summary>
        /// Returns true in every case; null and duplicate elements are appended as given.
        /// </summary>
        public bool AddChild(IJobElement jobElement)
        {
            lock (this._childsList)
            {
                _childsList.Add(jobElement);
            }

            return true;
        }

        /// <summary>
        /// A null childs list throws from AddRange; otherwise returns true.
        /// </summary>
        public bool AddChilds(IList<IJobElement> childs)
        {
            lock (this._childsList)
            {
                _childsList.AddRange(childs);
            }
            return true;
        }

        public bool RemoveChild(IJobElement jobElement)
        {
            bool retvalue = false;
            lock (this._childsList)
            {
                retvalue = _childsList.Remove(jobElement);
            }
            return retvalue;
        }

        /// <summary>
        /// Removes in order and stops at the first child not found, returning false, while earlier
        /// removals stay in effect. For example, with [a, b] where only a is present, a is removed
        /// and false is returned. An empty childs list also returns false.
        /// </summary>
        public bool RemoveChilds(IList<IJobElement> childs)
        {
            bool retvalue = false;
            lock (this._childsList)
            {
                foreach (IJobElement child in childs)
                {
                    retvalue = _childsList.Remove(child);
                    if (retvalue == false) break;
                }
            }
        
            return retvalue;
        }

        public bool RemoveAll()
        {
            lock (this._childsList)
            {
                _childsList.Clear();
            }
            return true;
        }
        #endregion
        #endregion

        #region IJobElement implementation

        public Guid ID
        {
            get { return _id;  }
            set { _id = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string FilePathName
        {
            get { return _filePathName;  }
            set { _filePathName = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public ILayout Layout
        {
            get
            {
                return _layout; 
            }
            set 
            {
                _layout = value; 
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public  System.Collections.Generic.ICollection<IChannel> Channels
        {
            get { return _channels;  }
            set { _channels = value; }
        }

        /// <summary>
        /// Constant: a side job always reports itself as active.
        /// </summary>
        public bool Active
        {
            get { return true; }
        }

        /// <summary>
        /// Delegates to this job's layout, comparing it against the other element's layout.
        /// </summary>
        public bool Intersects( IJobElement elem )
        {
            return _layout.Intersects( elem.Layout );
        }

        /// <summary>
        /// XML form of Layout: the get wraps the current layout, and the set replaces it with the
        /// deserialized node.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Layout")]
        [QUARORIO.CP.Proxy.SyncParentIgnore]
        public InterfaceSerializer<ILayout> LayoutSerialize
        {
            get { return new InterfaceSerializer<ILayout>( _layout ); }
            set { _layout = value.Node; }
        }
        #endregion

        #region ICloneable
        //-------------------------------------------------------------------------------
        ///<summary>
        ///<para>Creates a new object that is a copy of the current instance.</para>
        ///</summary>
        //-------------------------------------------------------------------------------
        public object Clone( )
        {
            // Delegates to the copy constructor, so the clone gets its own layout, channels and
            // cloned children but keeps the same ID.
            return 
                        new SideJob( this );
        }
        #endregion //ICloneable implementation
    }
}
