/*
 * Holds one frame of a job: a list of child job elements guarded by a lock on the list itself,
 * paper-tint settings, marks, layout and channels. The flat paper-tint properties all read and
 * write through the one PaperTint object the default constructor creates. The copy constructor
 * builds a deep copy through the public setters, and Clone uses it. For Xml, each interface-typed
 * member goes through a wrapper property that carries SyncParentIgnore, so SyncReflector reaches
 * those members only through their plain properties. AfterDeserialization then gives an enabled
 * paper-tint area a type.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;
using System.Xml;
using System.Xml.Serialization;
using ICloneable = System.ICloneable;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.MarkerTypes;
using BasicTools.Version;

namespace QUARORIO.Caching.JobElements
{
    /// <summary>
    ///				Include Infos about Frame ( Importpath, PapertintSettings
    ///									Markdescription for BruttoMarks, NettoMarks, MidlleMarks etc
    /// </summary>
    ///
    [Serializable]
    public class Frame : QUARORIO.CP.Proxy.SyncItemBase, IFrame, IVisited, System.ICloneable, QUARORIO.Util.Interfaces.ISerializeEventProvider
    {
        #region Member
        protected System.Guid _contextId = System.Guid.Empty;
        /// <summary>
        /// Each new frame gets a fresh Guid, but the copy constructor overwrites it with the source
        /// ID, so a clone keeps the ID of its original.
        /// </summary>
        protected System.Guid _id = Guid.NewGuid();
        protected string _filePathName = String.Empty;
        /// <summary>
        /// The list is also the lock object for every add, remove and snapshot, so the field must
        /// keep the same list instance for the locking to cover all callers.
        /// </summary>
        protected List<IJobElement> _childsList = new List<IJobElement>();
        protected string _serialNr = String.Empty;
        protected string _sizeXml = string.Empty;
        /// <summary>
        /// State carries XmlIgnore, so a deserialized frame starts as NotBusy whatever state it was
        /// saved in.
        /// </summary>
        protected FrameState _state = FrameState.NotBusy;
        string _importPath;

        /// <summary>
        /// Created in the default constructor and replaced only through the PaperTint setter; every
        /// paper-tint accessor below dereferences it.
        /// </summary>
        PaperTint _paperTint;
        protected ILayout _layout;
        /// <summary>
        /// Null until set; the copy constructor leaves it null when the source has no channels.
        /// </summary>
        protected ICollection<IChannel> _channels;

        protected double _x0, _x1, _y0, _y1;

        protected IMarkDescription _markDescription;

        protected IMarker _brutto;
        protected INettoMarker _netto;
        protected IMiddleMarker _middle;

        protected object _pdfArtBoxMarker;

        private System.Guid _workflowID = Guid.Empty;
        /// <summary>
        /// Read from the running product on every construction; XmlSerializer then overwrites it
        /// through the VersionBuild setter when the element is present.
        /// </summary>
        private String _versionBuild=new VersionReader().ProductVersion.ToString();

        #endregion

        #region Concrete
        [XmlIgnore]
        [QUARORIO.CP.Proxy.SyncParentIgnore]
        public IList<IJobElement> ReadOnlyChildsList
        {
            get
            {
                List<IJobElement> tempList = null;

                // The lock guards only this copy; callers get a snapshot they can iterate while
                // other threads add or remove children.
                lock (_childsList)
                {
                    // Copying into a new list means later changes to _childsList never show up in
                    // a list already returned.
                    tempList = new List<IJobElement>(_childsList);
                }
                return tempList;
            }
        }

        [XmlIgnore]
        public IList<IJobElement> ChildsList
        {
            get
            {
                // Returns the live list without locking, so callers iterating it can race with
                // AddChild or RemoveChild on other threads.
                return _childsList;
            }
        }

        public bool AddChild(IJobElement jobElement)
        {
            lock (_childsList)
            {
                // There is no null or duplicate check: adding the same element twice stores it
                // twice, and the result is always true.
                _childsList.Add(jobElement);
            }
            return true;
        }

        public bool AddChilds(IList<IJobElement> childs)
        {
            lock (_childsList)
            {
                // A null argument throws from AddRange; otherwise every element is appended in
                // order and the result is always true.
                _childsList.AddRange(childs);
            }
            return true;
        }

        public bool RemoveChild(IJobElement jobElement)
        {
            bool result = false;
            lock (_childsList)
            {
                // List.Remove takes out only the first occurrence, so a child added twice needs
                // two calls to be removed completely.
                result = _childsList.Remove(jobElement);
            }
            return result;
        }

        public bool RemoveChilds(IList<IJobElement> childs)
        {
            // An empty childs list never enters the loop and so returns false. Example: for [a, x,
            // b] where x is absent, a is removed, the loop stops at x, b stays, and the result is
            // false.
            bool result = false;
            lock (_childsList)
            {

                foreach (IJobElement element in childs)
                {
                    // Stops at the first child not found and returns false; children removed
                    // before that point stay removed.
                    result = _childsList.Remove(element);
                    if (result == false)
                        break;
                }
            }
            return result;
        }

        public bool RemoveAll()
        {
            lock (_childsList)
            {
                // Always returns true, also when the list was already empty.
                _childsList.Clear();
            }
            return true;
        }

        public System.Guid ContextID
        {
            get
            {
                return _contextId;
            }
            set
            {
                _contextId = value;
            }
        }

        public string ImportPath
        {
            get
            {
                return _importPath;
            }
            set
            {
                _importPath = value;
            }
        }

        [XmlIgnore]
        public FrameState State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }

        /// <summary>
        /// Es kann fest gelegt werden, ob sich die Angaben auf die Seitengrösse oder die Papiergrösse beziehen
        /// </summary>
        [XmlIgnore]
        public bool UseArea
        {
            get
            {
                // All paper-tint accessors go through _paperTint, so they throw if PaperTint was
                // set to null.
                return _paperTint.PaperTintArea.UseArea;
            }
            set
            {
                _paperTint.PaperTintArea.UseArea = value;
            }
        }
        /// <summary>
        /// X0 Koordinate eines Papiertons in der Papiergrösse.
        /// </summary>
        [XmlIgnore]
        public double X0
        {
            get
            {
                return _paperTint.PaperTintArea.X0;
            }
            set
            {
                _paperTint.PaperTintArea.X0 = value;
            }
        }
        /// <summary>
        /// X1 Koordinate eines Papiertons in der Papiergrösse.
        /// </summary>
        [XmlIgnore]
        public double X1
        {
            get
            {
                return _paperTint.PaperTintArea.X1;
            }
            set
            {
                _paperTint.PaperTintArea.X1 = value;
            }
        }
        /// <summary>
        /// Y0 Koordinate eines Papiertons in der Papiergrösse.
        /// </summary>
        [XmlIgnore]
        public double Y0
        {
            get
            {
                return _paperTint.PaperTintArea.Y0;
            }
            set
            {
                _paperTint.PaperTintArea.Y0 = value;
            }
        }
        /// <summary>
        /// Y1 Koordinate eines Papiertons in der Papiergrösse.
        /// </summary>
        [XmlIgnore]
        public double Y1
        {
            get
            {
                return _paperTint.PaperTintArea.Y1;
            }
            set
            {
                _paperTint.PaperTintArea.Y1 = value;
            }
        }
        /// <summary>
        /// Papiertonfarbe als ColorVal
        /// </summary>
        [XmlIgnore]
        public List<QUARORIO.CPTypes.ColorDefinition.ColorVal> PaperTintColor
        {
            get
            {
                return _paperTint.PaperTintColor;
            }
            set
            {
                _paperTint.PaperTintColor = value;
            }
        }

        [XmlIgnore]
        public Clip PaperTintArea
        {
            get
            {
                return _paperTint.PaperTintArea;
            }
            set
            {
                _paperTint.PaperTintArea = value;
            }
        }

        [XmlIgnore]
        public QUARORIO.CPTypes.Types.PaperTintAreaType PaperTintAreaType
        {
            get
            {
                return this._paperTint.PaperTintArea.PaperTintAreaType;
            }
            set
            {
                this._paperTint.PaperTintArea.PaperTintAreaType = value;
            }
        }


        [XmlIgnore]
        public IMarkDescription MarkDescription
        {
            get
            {
                return _markDescription;
            }
            set
            {
                _markDescription = value;
            }
        }
        [XmlIgnore]
        public IMarker BruttoMark
        {
            get
            {
                return _brutto;
            }
            set
            {
                _brutto = value;
            }
        }
        [XmlIgnore]
        public INettoMarker NettoMark
        {
            get
            {
                return _netto;
            }
            set
            {
                _netto = value;
            }
        }
        [XmlIgnore]
        public IMiddleMarker MiddleMark
        {
            get
            {
                return _middle;
            }
            set
            {
                _middle = value;
            }
        }

        public string SerialNumber
        {
            get
            {
                return _serialNr;
            }
            set
            {
                _serialNr = value;
            }
        }

        [XmlIgnore]
        public string SizeXml
        {
            get
            {
                return _sizeXml;
            }
            set
            {
                _sizeXml = value;
            }
        }

        public System.Guid WorkflowID
        {
            get
            {
                return _workflowID;
            }
            set
            {
                _workflowID = value;
            }
        }

        public string VersionBuild
        {
            get { return _versionBuild; }
            set { _versionBuild = value; }
        }
        /// <summary>
        /// Each ReadOnlyChildsList access takes a separate snapshot under the lock, so the count
        /// check and the indexed read work on different copies of the list.
        /// </summary>
        public IColorProcessStandard TryToGetColorProcessStandard()
        {
            // Only the first child is checked; if it is not an IImage the result is null even when
            // later children are images.
            return this.ReadOnlyChildsList != null
                && this.ReadOnlyChildsList.Count > 0
         && this.ReadOnlyChildsList[0] is IImage
         ? ((IImage)this.ReadOnlyChildsList[0]).ColorProcess
         : null;
        }

        public System.Guid ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        [XmlIgnore]
        public string FilePathName
        {
            get
            {
                return _filePathName;
            }
            set
            {
                _filePathName = value;
            }
        }

        [XmlIgnore]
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

        [XmlIgnore]
        public ICollection<IChannel> Channels
        {
            get
            {
                return _channels;
            }
            set
            {
                _channels = value;
            }
        }

        /// <summary>
        /// The value is fixed at true and has no setter, so a frame cannot be marked inactive.
        /// </summary>
        public bool Active
        {
            get
            {
                return true;
            }
        }

        public bool Intersects(IJobElement elem)
        {
            // Throws if this frame or the other element has no layout, as neither is checked for
            // null.
            return _layout.Intersects(elem.Layout);
        }
        #endregion

        #region Constructor
        public Frame()
        {
            // The mark description is created here, so it is non-null unless replaced; the copy
            // constructor keeps this default when the source has none.
            _markDescription = new MarkDescripiton();
            _paperTint = new PaperTint();
        }

        public Frame(IFrame source)
            : this()
        {
            // Every value is written through the public setters, so the paper-tint values land on
            // the PaperTint the default constructor just created.
            this.State = source.State;
            // UseArea, the coordinates and the area type are first written onto the default area
            // object; when PaperTintArea is replaced by the Clip copy further down, that copy
            // holds the final area.
            this.UseArea = source.UseArea;
            this.X0 = source.X0;
            this.X1 = source.X1;
            this.Y0 = source.Y0;
            this.Y1 = source.Y1;
            this.PaperTintAreaType = source.PaperTintAreaType;
            // Colours are appended to the list the default constructor created, then the area is
            // replaced with a copy of the source area.
            foreach (QUARORIO.CPTypes.ColorDefinition.ColorVal color in source.PaperTintColor)
            {
                this.PaperTintColor.Add(color.Clone());
            }

            // Replaces the whole area object, so the copy shares no Clip instance with the source.
            this.PaperTintArea = new Clip(source.PaperTintArea);
            if (source.MarkDescription != null)
            {
                this.MarkDescription = new MarkDescripiton(source.MarkDescription);
            }
            if (source.BruttoMark != null)
            {
                // Marks are rebuilt as the concrete BruttoMarker, NettoMarker and MiddleMarker
                // types, whatever the runtime type of the source mark is; a null source mark
                // leaves the field null.
                this.BruttoMark = new BruttoMarker(source.BruttoMark);
            }
            if (source.NettoMark != null)
            {
                this.NettoMark = new NettoMarker(source.NettoMark);
            }
            if (source.MiddleMark != null)
            {
                this.MiddleMark = new MiddleMarker(source.MiddleMark);
            }
            this.SerialNumber = source.SerialNumber;
            this.SizeXml = source.SizeXml;
            // The copy keeps the source ID and ContextID, so the original and its clone cannot be
            // told apart by ID.
            this.ID = source.ID;
            this.FilePathName = source.FilePathName;
            this.ContextID = source.ContextID;
            this.ImportPath = source.ImportPath;
            // Layout and Channels stay null when the source has none, rather than becoming empty
            // objects.
            if (source.Layout != null)
            {
                this.Layout = new Layout(source.Layout);
            }
            if (source.Channels != null)
            {
                // The source collection type is not kept: channels always end up in a
                // List<IChannel>, each one copied by the Channel copy constructor.
                List<IChannel> channels = new List<IChannel>();
                foreach (IChannel chan in source.Channels)
                {
                    channels.Add(new Channel(chan));
                }
                this.Channels = channels;
            }

            // Reads the source children through the locked snapshot, so changes to the source list
            // during the copy do not disturb the loop.
            foreach (IJobElement element in source.ReadOnlyChildsList)
            {
                // Every child must implement ICloneable; one that does not aborts the copy with
                // InvalidCastException.
                if (element is ICloneable)
                {
                    // Clones are appended to _childsList directly rather than through AddChild,
                    // because no other thread can hold the half-built frame yet.
                    _childsList.Add((IJobElement)((ICloneable)element).Clone());
                }
                else
                {
                    throw new InvalidCastException();
                }
            }
            this._workflowID = source.WorkflowID;
            // Keeps the source's build string instead of the one read from the running product in
            // the field initializer.
            this._versionBuild = source.VersionBuild;
        }
        #endregion

        #region SyncProxyImplementation

        /// <summary>
        /// Interface-typed members cannot be written by XmlSerializer directly, so each one is
        /// wrapped in a serializer property under a fixed element name; the plain properties carry
        /// XmlIgnore.
        /// </summary>
        [XmlElement("MarkDescription")]
        [QUARORIO.CP.Proxy.SyncParentIgnore]
        public QUARORIO.Tools.XML.InterfaceSerializer<IMarkDescription> MarkDescriptionSerializer
        {
            get
            {
                // Each get wraps the current field in a new serializer object, so the wrapper
                // never keeps a stale reference after the field changes.
                return new QUARORIO.Tools.XML.InterfaceSerializer<IMarkDescription>(_markDescription);
            }
            set
            {
                // Only the wrapped node is kept; a null wrapper from the serializer would throw
                // here.
                _markDescription = value.Node;
            }
        }

        [XmlElement("BruttoMark")]
        [QUARORIO.CP.Proxy.SyncParentIgnore]
        public QUARORIO.Tools.XML.InterfaceSerializer<IMarker> BrutoMarkerSerializer
        {
            get
            {
                return new QUARORIO.Tools.XML.InterfaceSerializer<IMarker>(_brutto);
            }
            set
            {
                _brutto = value.Node;
            }
        }

        [XmlElement("NettoMark")]
        [QUARORIO.CP.Proxy.SyncParentIgnore]
        public QUARORIO.Tools.XML.InterfaceSerializer<INettoMarker> NettoMarkerSerializer
        {
            get
            {
                return new QUARORIO.Tools.XML.InterfaceSerializer<INettoMarker>(_netto);
            }
            set
            {
                _netto = value.Node;
            }
        }

        [XmlElement("MiddleMark")]
        [QUARORIO.CP.Proxy.SyncParentIgnore]
        public QUARORIO.Tools.XML.InterfaceSerializer<IMiddleMarker> MiddleMarkerSerializer
        {
            get
            {
                return new QUARORIO.Tools.XML.InterfaceSerializer<IMiddleMarker>(_middle);
            }
            set
            {
                _middle = value.Node;
            }
        }

        [XmlElement("Layout")]
        [QUARORIO.CP.Proxy.SyncParentIgnore]
        public QUARORIO.Tools.XML.InterfaceSerializer<ILayout> LayoutSerialize
        {
            get
            {
                // Same wrapper pattern as the marks: the layout is written under the element name
                // Layout and read back into _layout.
                return new QUARORIO.Tools.XML.InterfaceSerializer<ILayout>(_layout);
            }
            set
            {
                _layout = value.Node;
            }
        }

        [XmlElement("Channels")]
        [QUARORIO.CP.Proxy.SyncParentIgnore]
        public QUARORIO.Tools.XML.CollectionInterfaceSerializer<ICollection<IChannel>, IChannel> ChannelsSerialize
        {
            get
            {
                // A null _channels is handed to the collection wrapper as it is, so a frame
                // without channels can still be serialized.
                return new QUARORIO.Tools.XML.CollectionInterfaceSerializer<ICollection<IChannel>, IChannel>(_channels);
            }
            set
            {
                _channels = value.Node;
            }
        }

        /// <summary>
        /// Unlike the other members, this property is not marked SyncParentIgnore; the flat
        /// paper-tint accessors above carry XmlIgnore, so this is the only place the paper tint is
        /// written to Xml.
        /// </summary>
        [XmlElement("PaperTint")]
        public PaperTint PaperTint
        {
            get
            {
                return _paperTint;
            }
            set
            {
                _paperTint = value;
            }
        }

        #region ICloneable Members

        public Object Clone()
        {
            // Gives a deep copy through the copy constructor, including clones of all children; a
            // child that is not ICloneable makes Clone throw.
            return new Frame(this);
        }
        #endregion

        #region ISerializeEventProvider Members

        /// <summary>
        /// The frame needs no work before or after writing; only AfterDeserialization changes
        /// state.
        /// </summary>
        public void BeforeSerialization()
        {
        }

        public void AfterSerialization()
        {
        }

        public void AfterDeserialization()
        {
            // Data where UseArea is set but the area type is None is read back as UserDefined, so
            // an enabled area always has a type.
            if (this.PaperTint.PaperTintArea.UseArea && this.PaperTint.PaperTintArea.PaperTintAreaType == QUARORIO.CPTypes.Types.PaperTintAreaType.NoPaperTintArea)
            {
                this.PaperTint.PaperTintArea.PaperTintAreaType = QUARORIO.CPTypes.Types.PaperTintAreaType.UserDefined;
            }
        }
        #endregion
        #endregion
    }
}
