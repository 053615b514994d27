using System;
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;
using QUARORIO.XmlClasses;
using QUARORIO.CP;
using QUARORIO.CPTypes;
using System.Collections;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.ColorProcessing;

using BasicTools.Logging;

using QUARORIO.CP.Proxy;
using System.Runtime.InteropServices;
using QUARORIO.Tools.XML;
using QUARORIO.CP.Printer;
using QUARORIO.Caching.Managers;
using System.Xml.Serialization;

namespace QUARORIO.Caching.JobElements
{
    /// <summary>
    /// This class is representing a LayerJob Tag inside the _JobInfoCache.xml.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class LayerJob : SyncItemBase, ICloneable, ILayerJob
    {
        #region local fields

        protected ILayout _layout;
        /// <summary>
        /// int.MinValue marks a layer that has no order yet; UpdateLayerOrder replaces it with the
        /// ink default.
        /// </summary>
        int _layerOrder = -2147483648;
        uint _repetitions = 1;
        String _settings = String.Empty;
        String _printerAdvanced = String.Empty;
        /// <summary>
        /// This attribute represents a guid holding the ID information.
        /// </summary>
        protected Guid _id = System.Guid.NewGuid();
        /// <summary>
        /// This attribute represents a filePath or a pathName. It depends what kind of information the CacheStructureXml structure holds.
        /// </summary>
        protected string _filePathName = string.Empty;
        /// <summary>
        /// This attribute represents the channel information.
        /// </summary>
        protected ICollection<IChannel> _channels = new List<IChannel>();
        /// <summary>
        /// This attribute represents the related layers.
        /// </summary>
        protected List<Guid> _relatedLayers = new List<Guid>();
        /// <summary>
        /// This attribute represents the related layer.
        /// </summary>
        protected Guid _relatedTo = Guid.Empty;
        #endregion

        /// <summary>
        /// Create an empty LayerJob element.
        /// </summary>
        public LayerJob() { }

        /// <summary>
        /// Create a LayerJob instance based on a existing LayerJob.
        /// </summary>
        /// <param name="source">Instance of LayerJob.</param>
        public LayerJob(ILayerJob source)
            : this()
        {
            // copy the Attribute of the passed LayerJob into this one.
            this.ID = source.ID;
            this.FilePathName = source.FilePathName;
            if (source.Layout != null)
            {
                // Layout and channels are copied deeply, so changes to the copy do not reach the
                // source.
                this.Layout = new Layout(source.Layout);
            }
            if (source.Channels != null)
            {
                List<IChannel> chList = new List<IChannel>();
                foreach (IChannel c in source.Channels)
                {
                    chList.Add(new Channel(c));
                }
                Channels = chList;
            }
            // Related layer ids are Guid values, so copying the list entries is enough to make it
            // independent.
            if (source.RelatedLayers != null)
            {
                List<Guid> list = new List<Guid>();
                foreach (Guid id in source.RelatedLayers)
                {
                    list.Add(id);
                }
                RelatedLayers = list;
            }
            this.RelatedTo = source.RelatedTo;
            this.LayerOrder = source.LayerOrder;
            this.Repetitions = source.Repetitions;
            this.PrinterAdvanced = source.PrinterAdvanced;
            this.Settings = source.Settings;
        }

        #region ILayerJob Members

        public int LayerOrder
        {
            get { return _layerOrder; }
            set { _layerOrder = value; }
        }

        public uint Repetitions
        {
            get { return _repetitions; }
            set { _repetitions = value; }
        }

        [XmlIgnore]
        public String Settings
        {
            get
            {
                return _settings;
            }
            set
            {
                // The value is only written when it differs from the current one.
                if (_settings != value)
                {
                    _settings = value;
                }
            }
        }

        [XmlIgnore]
        public String PrinterAdvanced
        {
            get
            {
                return _printerAdvanced;
            }
            set
            {
                if (_printerAdvanced != value)
                {
                    _printerAdvanced = value;
                }
            }
        }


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

        public List<Guid> RelatedLayers
        {
            get
            {
                return _relatedLayers;
            }
            set
            {
                _relatedLayers = value;
            }
        }

        public Guid RelatedTo
        {
            get
            {
                return _relatedTo;
            }
            set
            {
                _relatedTo = value;
            }
        }

        /// <summary>
        /// Get a bool statement if the _JobInfoCache childElement is activ.
        /// </summary>
        public bool Active
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Throws if this layer has no layout, because _layout is null unless it was set or copied.
        /// </summary>
        public bool Intersects(IJobElement elem)
        {
            return (this._layout.Intersects(elem.Layout));
        }
        #endregion

        #region XMLSerialisation

        /// <summary>
        /// Get-/Set method for serialising the _JobInfoCache element Channels.
        /// </summary>
        [XmlElement("Channels")]
        [SyncParentIgnore]
        public CollectionInterfaceSerializer<ICollection<IChannel>, IChannel> ChannelsSerialize
        {
            // A new wrapper is built on each get and shares the live channel collection, so the
            // setter replaces that collection.
            get { return new CollectionInterfaceSerializer<ICollection<IChannel>, IChannel>(this._channels); }
            set { this._channels = value.Node; }
        }

        /// <summary>
        /// Get-/Set method for serialising the _JobInfoCache element Layout.
        /// </summary>
        [XmlElement("Layout")]
        [SyncParentIgnore]
        public InterfaceSerializer<ILayout> LayoutSerialize
        {
            get { return new InterfaceSerializer<ILayout>(this._layout); }
            set { this._layout = value.Node; }
        }

        [XmlElement("Settings")]
        public SubXmlString SettingsSubXml
        {
            // Settings is written to XML through this wrapper, because the plain property is
            // ignored by the serializer.
            get { return new SubXmlString(_settings); }
            set { _settings = value.SubXml; }
        }

        [XmlElement("Extra")]
        public SubXmlString ExtraSubXml
        {
            get { return new SubXmlString(_printerAdvanced); }
            set { _printerAdvanced = value.SubXml; }
        }

        #endregion

        #region ICloneable

        public object Clone()
        {
            return new LayerJob(this);
        }

        #endregion
    }
}
