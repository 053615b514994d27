/*
 * Holds one colour channel of a job: its ID, name, colour definition, optional CxF colour
 * definition, enabled and inverted flags, and optional screen information. Setting ChannelName
 * also derives IsMultiICC and MultiICCChannelName, so these two read-only values follow the name
 * after construction, copying or XML deserialization. The copy constructor, which Clone uses,
 * passes the source's colour and screen objects to new ColorDefinition, CutColorDefinition and
 * ScreenInfo instances instead of assigning them. CompareTo orders channels for sorting. The
 * wrapper properties at the end carry the interface-typed members through XML serialization, since
 * XmlSerializer cannot handle interface members directly.
 */
using System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.ColorDefinition;
using System.Xml;
using System.Xml.Serialization;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Image;
using ICloneable = System.ICloneable;
using IComparable = System.IComparable;

namespace QUARORIO.Caching.JobElements
{
    /// <summary>
    /// channel structure for using between server and proof viewer
    /// </summary>
    /// 
    [Serializable]
    public class Channel : QUARORIO.CP.Proxy.SyncItemBase, IChannel, ICloneable, IComparable
    {
        protected System.Guid _channelID = System.Guid.Empty;
        protected string _channelName = string.Empty;
        /// <summary>
        /// Starts as a new ColorDefinition, so ColorDefinition is never null on a fresh channel;
        /// the CxF colour below starts null and stays null until it is set.
        /// </summary>
        protected IColorDefinitionAdmin _color = new ColorDefinition();
        protected IColorDefinitionAdmin _cxfColor;
        protected bool _enabled = true;
        protected bool _inverted;
        protected bool _isMultiICC;
        protected string _multiICCChannelName = string.Empty;
        /// <summary>
        /// NonSerialized makes binary serialization skip the delegate. EnabledChanged only has a
        /// getter, so it is not written as XML either. Only the copy constructor sets this field.
        /// </summary>
        [NonSerialized]
        private ChannelEnabledChanged _enableChanged;
        protected IScreenInfo _screenInfo;

        public Channel()
        {
        }

        public Channel(IChannel source)
            : this()
        {
            this.ID = source.ID;
            // Going through the ChannelName setter recomputes IsMultiICC and MultiICCChannelName
            // for the copy.
            this.ChannelName = source.ChannelName;
            this.ColorDefinition = new ColorDefinition(source.ColorDefinition);
            if (source.CxFColorDefinition != null)
            {
                this.CxFColorDefinition = new ColorDefinition(source.CxFColorDefinition);
            }
            // A Cut channel replaces the plain copy made above with a CutColorDefinition that also
            // carries the cut description and flag; the source's colour definition must then
            // implement ICutColorDefinition.
            if (source.ColorDefinition.ChannelColor == BasicTypes.Types.ChannelType.Cut)
            {
                CutColorDefinition cut = new CutColorDefinition(source.ColorDefinition);
                cut.CutDescription = (source.ColorDefinition as ICutColorDefinition).CutDescription;
                cut.CutEnabled = (source.ColorDefinition as ICutColorDefinition).CutEnabled;
                this.ColorDefinition = cut;
            }
            this.Enabled = source.Enabled;
            // The delegate reference is shared with the source, so both channels refer to the same
            // handler.
            this._enableChanged = source.EnabledChanged;
            this.Inverted = source.Inverted;
            if (source.ScreenInfo != null)
            {
                this.ScreenInfo = new ScreenInfo(source.ScreenInfo);
            }
        }

        public System.Guid ID
        {
            get
            {
                return _channelID;
            }
            set
            {
                _channelID = value;
            }
        }

        public string ChannelName
        {
            get
            {
                return _channelName;
            }
            set
            {
                _channelName = value;
                // Collapses a doubled prefix before the Multi ICC fields are derived, so "Multi
                // ICC: Multi ICC: Black" is stored as "Multi ICC: Black".
                if (value.Contains("Multi ICC: Multi ICC: "))
                    _channelName = _channelName.Replace("Multi ICC: Multi ICC: ", "Multi ICC: ");
                SetMultiICCChanelName(_channelName);
            }
        }

        [XmlIgnore]
        public IColorDefinitionAdmin ColorDefinition
        {
            get
            {
                return _color;
            }
            set
            {
                _color = value;
            }
        }

        [XmlIgnore]
        public IColorDefinitionAdmin CxFColorDefinition
        {
            get
            {
                return _cxfColor;
            }
            set
            {
                _cxfColor = value;
            }
        }

        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                _enabled = value;
            }
        }

        public ChannelEnabledChanged EnabledChanged
        {
            get
            {
                return _enableChanged;
            }
        }

        public bool Inverted
        {
            get
            {
                return _inverted;
            }
            set
            {
                _inverted = value;
            }
        }

        [XmlIgnore]
        public IScreenInfo ScreenInfo
        {
            get
            {
                return _screenInfo;
            }
            set
            {
                _screenInfo = value;
            }
        }

        /// <summary>
        /// Read-only and XML-ignored; the value is rebuilt whenever ChannelName is set, including
        /// when deserialization sets it.
        /// </summary>
        [XmlIgnore]
        public bool IsMultiICC
        {
            get
            {
                return _isMultiICC;
            }
        }
        [XmlIgnore]
        public string MultiICCChannelName
        {
            get
            {
                return _multiICCChannelName;
            }
        }


        /// <summary>
        /// Splits the name at spaces into at most three parts and treats it as Multi ICC when the
        /// first two parts are "Multi" and "ICC:". For "Multi ICC: Cyan Light" the parts are
        /// "Multi", "ICC:" and "Cyan Light", giving MultiICCChannelName "Cyan Light". For "Cyan"
        /// there is only one part, so the flag is cleared and the name is emptied.
        /// </summary>
        protected void SetMultiICCChanelName(string channelName)
        {
            char[] Space = { ' ' };
            string[] MultiICCNameSplits = channelName.Split(Space, 3);
            if (MultiICCNameSplits.Length == 3 && (MultiICCNameSplits[0] + " " + MultiICCNameSplits[1] == "Multi ICC: ".Trim()))
            {
                _multiICCChannelName = MultiICCNameSplits[2];
                _isMultiICC = true;
                return;
            }
            _isMultiICC = false;
            _multiICCChannelName = string.Empty;
        }

        /// <summary>
        /// Creates a default ScreenInfo only when none exists. If one already exists, returns false
        /// and keeps it; otherwise returns true.
        /// </summary>
        public bool AddScreenInfo()
        {
            if (_screenInfo != null)
            {
                return false;
            }
            _screenInfo = new ScreenInfo();
            return _screenInfo != null;
        }

        /// <summary>
        /// Returns false when there is nothing to remove and true after clearing it.
        /// </summary>
        public bool DeleteScreenInfo()
        {
            if (_screenInfo == null)
            {
                return false;
            }
            _screenInfo = null;
            return true;
        }

        #region ICloneable Members

        public Object Clone()
        {
            return new Channel(this);
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Sorts channels without the "Multi ICC: " prefix before those with it. Two prefixed
        /// channels with different names are ordered by name. All other pairs are ordered by
        /// ChannelColor, then by name, and 0 means the same colour and name.
        /// </summary>
        public int CompareTo(Object obj)
        {
            Channel c = obj as Channel;

            // obj as Channel yields null for null or any other type, so this test fails and the
            // ArgumentException below is thrown.
            if (c is IChannel)
            {
                if ((this.ChannelName.StartsWith("Multi ICC: ")) && (!c.ChannelName.StartsWith("Multi ICC: ")))
                    return 1;

                if ((!this.ChannelName.StartsWith("Multi ICC: ")) && (c.ChannelName.StartsWith("Multi ICC: ")))
                    return -1;

                if (this.ChannelName.StartsWith("Multi ICC: ") && (c.ChannelName.StartsWith("Multi ICC: ")) && (this.ChannelName.CompareTo(c.ChannelName) != 0))
                    return this.ChannelName.CompareTo(c.ChannelName);

                if (this.ColorDefinition.ChannelColor.CompareTo(c.ColorDefinition.ChannelColor) != 0)
                    return this.ColorDefinition.ChannelColor.CompareTo(c.ColorDefinition.ChannelColor);

                if (this.ChannelName.CompareTo(c.ChannelName) != 0)
                    return this.ChannelName.CompareTo(c.ChannelName);

                return 0;
            }

            throw new ArgumentException("object is not a Channel");
        }

        #endregion

        #region SyncProxyImplementation

        /// <summary>
        /// The getter wraps the current field in a new serializer on every read, and the setter
        /// takes the node produced by XML deserialization under the element name Descreening.
        /// </summary>
        [XmlElement("Descreening")]
        [QUARORIO.CP.Proxy.SyncParentIgnore]
        public QUARORIO.Tools.XML.InterfaceSerializer<IScreenInfo> ScreenInfoSerialize
        {
            get
            {
                return new QUARORIO.Tools.XML.InterfaceSerializer<IScreenInfo>(_screenInfo);
            }
            set
            {
                _screenInfo = (IScreenInfo)value.Node;
            }
        }

        /// <summary>
        /// Uses the same pattern for the main colour definition, with the PrnShared serializer.
        /// </summary>
        [XmlElement("ColorDefinition")]
        [QUARORIO.CP.Proxy.SyncParentIgnore]
        public QUARORIO.Tools.XML.InterfaceSerializerFromPrnShared<IColorDefinitionAdmin> ColorDefinitionAdminSerialize
        {
            get
            {
                return new QUARORIO.Tools.XML.InterfaceSerializerFromPrnShared<IColorDefinitionAdmin>(_color);
            }
            set
            {
                _color = value.Node;
            }
        }

        /// <summary>
        /// Uses the same pattern for the optional CxF colour definition, which may be null.
        /// </summary>
        [XmlElement("CxFColorDefinition")]
        [QUARORIO.CP.Proxy.SyncParentIgnore]
        public QUARORIO.Tools.XML.InterfaceSerializerFromPrnShared<IColorDefinitionAdmin> CxFColorDefinitionAdminSerialize
        {
            get
            {
                return new QUARORIO.Tools.XML.InterfaceSerializerFromPrnShared<IColorDefinitionAdmin>(_cxfColor);
            }
            set
            {
                _cxfColor = value.Node;
            }
        }

        #endregion
    }
}
