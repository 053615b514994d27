using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Proxy;
using System.Collections.Generic;
using QUARORIO.Tools.XML;
using System.Xml.Schema;
using System.Xml;


namespace QUARORIO.Caching.JobElements
{
    /// <summary>
    /// This class is representing a CutImage Tag inside the _JobInfoCache.xml.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class CutImage : SyncItemBase, ICutImage
    {
        #region local fields

        /// <summary>
        /// This attribute represents the visible bounding box of the geometry.
        /// </summary>
        protected Caching.Interfaces.ILayout _layout;
        /// <summary>
        /// This attribute represents a guid holding the ID information.
        /// </summary>
        protected System.Guid _id = System.Guid.NewGuid();
        /// <summary>
        /// This attribute represents a filePath or a pathName of the ImageTank.
        /// </summary>
        protected string _filePathName = string.Empty;
        /// <summary>
        /// This attribute represents represents the channel information.
        /// </summary>
        protected ICollection<IChannel> _channels = new List<IChannel>();
        /// <summary>
        /// This attribute represents the child elements.
        /// </summary>
        protected List<IJobElement> _childsList = new List<IJobElement>();
        /// <summary>
        /// This attribute represents the RipProperties.
        /// </summary>
        protected IRipProperties _ripProperties = new RipProperties();
        /// <summary>
        /// This attribute represents the page number.
        /// </summary>
        protected String _pageNumber = String.Empty;
        /// <summary>
        /// This attribute represents tree path transformations.
        /// </summary>
        protected IList<ILayout> _treePathTransformations = new List<ILayout>();
        /// <summary>
        /// This attribute represents the cut constraints.
        /// </summary>
        protected String _cutConstraints = @"internal message: initial cut constraints";
        /// <summary>
        /// This attribute represents cut path description.
        /// </summary>
        protected String _cutPathDescription = String.Empty;
        /// <summary>
        /// The cutimages parent frame.
        /// </summary>
        protected Guid _relatedFrameID = Guid.Empty;
        #endregion

        /// <summary>
        /// Create an empty CutImage element.
        /// </summary>
        public CutImage() { }

        /// <summary>
        /// Create a CutImage instance based on a existing CutImage.
        /// </summary>
        /// <param name="source">Instance of CutImage.</param>
        public CutImage(ICutImage source)
            : this()
        {
            // copy the Attribute of the passed CutImage into this one.
            this.ID = source.ID;
            this.FilePathName = source.FilePathName;
            // Unlike LayerJob, this does not check for null, so a source without a layout leads
            // into the Layout copy with a null argument.
            this.Layout = new Layout(source.Layout);
            if (source.Channels != null)
            {
                List<IChannel> chList = new List<IChannel>();
                foreach (IChannel c in source.Channels)
                {
                    chList.Add(new Channel(c));
                }
                Channels = chList;
            }
            // Reading the source's ReadOnlyChildsList works on a snapshot, so the source can
            // change during the copy without breaking the loop.
            foreach (IJobElement childElement in source.ReadOnlyChildsList)
            {
                if (!(childElement is ICloneable))
                {
                    // Every child must support deep copying; one that does not aborts the whole
                    // copy.
                    throw new InvalidCastException();
                }
                this._childsList.Add((IJobElement)((ICloneable)childElement).Clone());
            }
            this.RipProperties = new RipProperties(source.RipProperties);
            this.PageNumber = source.PageNumber;
            foreach (ILayout iLayout in source.TreePathTransformations)
            {
                _treePathTransformations.Add(new Layout(iLayout));
            }
            this._cutPathDescription = source.CutPathDescription;
            this._relatedFrameID = source.RelatedFrameID;
            // The constraints are copied as well, so a copy never falls back to the initial
            // placeholder text.
            this._cutConstraints = source.CutConstraints;
        }

        [XmlIgnore]
        public IRipProperties RipProperties
        {
            get
            {
                return this._ripProperties;
            }
            set
            {
                this._ripProperties = value;
            }
        }

        [XmlElement("RipProperties")]
        [SyncParentIgnore]
        public InterfaceSerializer<IRipProperties> RipPropertiesSerialize
        {
            get { return new InterfaceSerializer<IRipProperties>(this._ripProperties); }
            set { this._ripProperties = value.Node; }
        }

        public String PageNumber
        {
            get
            {
                return this._pageNumber;
            }
            set
            {
                this._pageNumber = value;
            }
        }

        [XmlIgnore]
        public IList<ILayout> TreePathTransformations
        {
            get { return _treePathTransformations; }
            set { _treePathTransformations = value; }
        }

        [XmlElement("TreePathTransformationList")]
        [SyncParentIgnore]
        public TreePathTransformationListSerializer TreePathTransformationsSerialize
        {
            get { return new TreePathTransformationListSerializer(_treePathTransformations); }
            set { _treePathTransformations = value.TreePathTransformations; }
        }

        public String CutConstraints
        {
            get
            {
                return _cutConstraints;
            }
            set
            {
                _cutConstraints = value;
            }
        }

        public String CutPathDescription
        {
            get
            {
                return _cutPathDescription;
            }
            set
            {
                _cutPathDescription = value;
            }
        }

        public Guid RelatedFrameID
        {
            get
            {
                return _relatedFrameID;
            }
            set
            {
                _relatedFrameID = value;
            }
        }

        /// <summary>
        /// Get a list of child elements.
        /// </summary>
        [XmlIgnore]
        [SyncParentIgnore]
        public IList<IJobElement> ReadOnlyChildsList
        {
            // Returns a copy of the list made under lock; changes to the returned list do not
            // reach this element.
            get
            {
                List<IJobElement> jobElements = null;
                // simple lock will be sufficient
                lock (this._childsList)
                {
                    jobElements = new List<IJobElement>(this._childsList);
                }
                return jobElements;
            }
        }

        [XmlIgnore]
        public IList<IJobElement> ChildsList
        {
            // Also returns the snapshot, so adding to it does not add a child; use AddChild
            // instead.
            get { return this.ReadOnlyChildsList; }
        }

        #region Child Manipulation
        /// <summary>
        /// Add a child element to the CutImage element list.
        /// </summary>
        /// <param name="jobElement">The child element to be add to the CutImage.</param>
        /// <returns>True if successfully else false.</returns>
        public bool AddChild(IJobElement jobElement)
        {
            // simple lock will be sufficient
            lock (this._childsList)
            {
                this._childsList.Add(jobElement);
            }
            return true;
        }

        public bool AddChilds(IList<QUARORIO.Caching.Interfaces.IJobElement> childs)
        {
            // simple lock will be sufficient
            lock (this._childsList)
            {
                // Adds all children at once under a single lock; a null list throws.
                this._childsList.AddRange(childs);
            }
            return true;
        }

        /// <summary>
        /// Remove a child element from the CutImage element list.
        /// </summary>
        /// <param name="jobElement">The child element to be removed.</param>
        /// <returns>True if successfully else false.</returns>
        public bool RemoveChild(IJobElement jobElement)
        {
            bool ret = false;

            // simple lock will be sufficient
            lock (this._childsList)
            {
                ret = this._childsList.Remove(jobElement);
            }
            return ret;
        }

        /// <summary>
        /// Stops at the first element that is not found and returns false; elements removed before
        /// that stay removed.
        /// </summary>
        public bool RemoveChilds(IList<QUARORIO.Caching.Interfaces.IJobElement> childs)
        {
            bool ret = false;
            // simple lock will be sufficient
            lock (this._childsList)
            {
                foreach (IJobElement element in childs)
                {
                    ret = this._childsList.Remove(element);
                    if (!ret)
                    {
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Remove all child elements.
        /// </summary>
        /// <returns>True if successfully else false.</returns>
        public bool RemoveAll()
        {
            // simple lock will be sufficient
            lock (this._childsList)
            {
                this._childsList.Clear();
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Get and Set the ID attribute of a JobElement.
        /// </summary>
        public Guid ID
        {
            get { return this._id; }
            set { this._id = value; }
        }

        [XmlIgnore]
        public string FilePathName
        {
            get { return this._filePathName; }
            set { this._filePathName = value; }
        }

        [XmlIgnore]
        public ILayout Layout
        {
            get { return this._layout; }
            set { this._layout = value; }
        }

        [XmlIgnore]
        public ICollection<IChannel> Channels
        {
            get { return this._channels; }
            set { this._channels = value; }
        }

        /// <summary>
        /// Get a bool statement if the CutImage childElement is activ.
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
            // Throws if the layout was never set, because _layout has no default.
            return (this._layout.Intersects(elem.Layout));
        }

        #region XMLSerialisation
        /// <summary>
        /// Get-/Set method for serialising the CutImage element Layout.
        /// </summary>
        [XmlElement("Layout")]
        [SyncParentIgnore]
        public InterfaceSerializer<ILayout> LayoutSerialize
        {
            get { return new InterfaceSerializer<ILayout>(this._layout); }
            set { this._layout = value.Node; }
        }

        /// <summary>
        /// Get-/Set method for serialising the CutImage element Channels.
        /// </summary>
        [XmlElement("Channels")]
        [SyncParentIgnore]
        public CollectionInterfaceSerializer<ICollection<IChannel>, IChannel> ChannelsSerialize
        {
            get { return new CollectionInterfaceSerializer<ICollection<IChannel>, IChannel>(this._channels); }
            set { this._channels = value.Node; }
        }
        #endregion

        #region ICloneable

        public object Clone()
        {
            return new CutImage(this);
        }

        #endregion
    }

    /// <summary>
    /// Use a custom serializer for the tree path transformations. Since they are
    /// only supposed to be compared in memory the xml serializer will only serialize
    /// the object as the base class "Layout" which is the class of one path transformation.
    /// </summary>
    [ComVisible(false)]
    public class TreePathTransformationListSerializer : IXmlSerializable
    {
        IList<ILayout> _treePathTransformations = new List<ILayout>();

        public TreePathTransformationListSerializer() { }

        public TreePathTransformationListSerializer(IList<ILayout> treePathTransformations)
        {
            _treePathTransformations = treePathTransformations;
        }

        public IList<ILayout> TreePathTransformations
        {
            get { return _treePathTransformations; }
        }

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// The count attribute decides how many Layout elements are read; if it is missing,
        /// nothing is read and the reader is not advanced; if it is zero, the element is skipped.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            string strNumPoints = reader.GetAttribute("TreePathTransformationListCount");
            if (String.IsNullOrEmpty(strNumPoints))
            {
                return;
            }

            // A count that is not a number throws here, outside the try block.
            Int32 numPoints = XmlConvert.ToInt32(strNumPoints);
            if (numPoints == 0)
            {
                reader.Skip();
                return;
            }

            try
            {
                reader.ReadStartElement();
                for (int i = 0; i < numPoints; i++)
                {
                    // Each entry is read back as a Layout, whatever ILayout type was written.
                    Layout element = (Layout)new System.Xml.Serialization.XmlSerializer(typeof(Layout)).Deserialize(reader);
                    if (element == null)
                    {
                        return;
                    }
                    _treePathTransformations.Add(element);
                }
                reader.ReadEndElement();
            }
            catch (Exception ex)
            {
                // A read error is only traced, so the list may be partly filled and the reader
                // left in the middle of the element.
                System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType().ToString(), "ReadXml", ex.Message));
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // The count is written first so that ReadXml knows how many entries follow.
            writer.WriteAttributeString("TreePathTransformationListCount", _treePathTransformations.Count.ToString());
            if (_treePathTransformations.Count > 0)
            {
                // The cast in the foreach throws for any ILayout that is not a Layout, and that
                // error is not caught by the try inside the loop.
                foreach (Layout path in _treePathTransformations)
                {
                    try
                    {
                        GenericXmlClassSerializer<Layout>.SaveXmlToWriter(path, writer);
                    }
                    catch (Exception ex)
                    {
                        // A failed entry is skipped, but the count was already written, so reading
                        // back may no longer match.
                        System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType().ToString(), "WriteXml", ex.Message));
                    }
                }
            }
        }

        #endregion
    }
}
