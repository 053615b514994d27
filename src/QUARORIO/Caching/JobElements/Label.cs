/*
 * Holds a job's label strip: a set of label elements copied from a shared catalog, plus layout,
 * channels, font, colours and sizing settings. The catalog is parsed once, in the static
 * constructor, from the XML that LabelTypeList.GetLabelList returns. Each instance starts from a
 * copy of that catalog. Its methods then toggle Enabled and Visible, or set text and image paths,
 * on elements chosen by content type, and RefreshDynamicLabels shows the dynamic elements named in
 * a separate XML. For XML serialization the elements travel through a helper list:
 * BeforeSerialization fills it before writing, and AfterDeserialization copies its state back onto
 * catalog elements after reading.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.Tools.QUARORIOFont;
using QUARORIO.Tools.XML;
using QUARORIO.Util.Interfaces;

namespace QUARORIO.Caching.JobElements
{
    [Serializable]
    public class Label : SyncItemBase, ILabel, IJobElement, IElement, ICloneable, IVisited, ISerializeEventProvider
    {
        /// <summary>
        /// Shared catalog of label definitions, built once by the static constructor. It is null
        /// when building failed, and CloneStaticLabelList then reports false.
        /// </summary>
        private static readonly List<LabelElementConst> s_labelList;

        /// <summary>
        /// Group priorities from the same XML, keyed by the string LabelTypeList.GetGroupName
        /// returns for each group rather than by the enum value.
        /// </summary>
        private static readonly Dictionary<string, int> s_groupsPriority;

        /// <summary>
        /// A fresh id for each new instance; the copy constructor overwrites it with the source's
        /// id, so a clone shares its original's ID.
        /// </summary>
        protected Guid _id = Guid.NewGuid();

        protected Guid _labelTemplateId = Guid.Empty;

        protected double _customerLogoWidth;

        protected double _customerLogoHeight;

        protected List<ILabelElement> _labelList;

        protected ILayout _layout;

        protected ICollection<IChannel> _channels;

        protected LabelStripPosition _position = LabelStripPosition.BottomRight;

        protected QUARORIOFont _font = new QUARORIOFont();

        protected List<ColorVal> _colorVal = new List<ColorVal>();

        protected LabelSizeRoot _ncse;

        protected LabelStyle _style;

        /// <summary>
        /// Starts at 6.0, the same floor the LabelMinSize setter enforces.
        /// </summary>
        protected double _labelMinSize = 6.0;

        protected double _labelHeight = 5.0;

        protected string _labelDesignerFilePath;

        protected LengthUnit _customerLogoUnit;

        protected LabelDesignVersion _designVersion;

        /// <summary>
        /// The dynamic-label XML last applied in full; RefreshDynamicLabels skips any call that
        /// passes exactly this string again.
        /// </summary>
        protected string _oldDynXML = string.Empty;

        /// <summary>
        /// Snapshot of the elements written to and read from XML through LabelElementsSerialize,
        /// kept apart from _labelList.
        /// </summary>
        protected List<LabelElement> _serializationHelper = new List<LabelElement>();

        protected string _localization = string.Empty;

        /// <summary>
        /// Returns a fresh copy of the catalog with proxy use disabled on each element, filtered by
        /// category, and fills retGroupsPriority with a copy of the group priorities. If the
        /// priorities can't be copied, it returns null and leaves retGroupsPriority as it was; if
        /// the label list can't be copied, it also sets retGroupsPriority to null.
        /// </summary>
        public static List<ILabelElement> GetLabelList(LabelCategoryType categoryType, ref Dictionary<string, int> retGroupsPriority)
        {
            if (!CloneStaticPriorityList(ref retGroupsPriority))
            {
                return null;
            }
            List<ILabelElement> list = new List<ILabelElement>();
            if (!CloneStaticLabelList(ref list, categoryType, disableProxy: true))
            {
                retGroupsPriority = null;
                return null;
            }
            return list;
        }

        /// <summary>
        /// When catalog building reports failure, both statics are nulled so that every later clone
        /// sees "no catalog" rather than a half-filled list.
        /// </summary>
        static Label()
        {
            if (!MakeStaticLabelList(out s_labelList, out s_groupsPriority))
            {
                s_labelList = null;
                s_groupsPriority = null;
            }
        }

        /// <summary>
        /// Passing NullValue as the filter takes every catalog entry, and proxy use stays enabled
        /// on the new elements.
        /// </summary>
        public Label()
        {
            CloneStaticLabelList(ref _labelList, LabelCategoryType.NullValue, disableProxy: false);
        }

        /// <summary>
        /// Copy constructor used by Clone. Colours, label elements, layout and channels are rebuilt
        /// as new objects, while the remaining settings are assigned directly. The id is copied
        /// too, so the copy keeps the source's identity.
        /// </summary>
        public Label(ILabel source)
        {
            LabelTemplateId = source.LabelTemplateId;
            CustomerLogoWidth = source.CustomerLogoWidth;
            CustomerLogoHeight = source.CustomerLogoHeight;
            Style = source.Style;
            NonChangableSizeElems = source.NonChangableSizeElems;
            Position = source.Position;
            // AsFont yields a temporary Font that is disposed once the new QUARORIOFont has been
            // built from it.
            using (Font font = source.Font.AsFont)
            {
                Font = new QUARORIOFont(font);
            }
            LabelMinSize = source.LabelMinSize;
            LabelSetHeight = source.LabelSetHeight;
            LabelDesignerFilePath = source.LabelDesignerFilePath;
            Localization = source.Localization;
            CustomerLogoUnit = source.CustomerLogoUnit;
            foreach (ColorVal item in source.Color)
            {
                _colorVal.Add(item.Clone());
            }
            _labelList = new List<ILabelElement>();
            foreach (ILabelElement label in source.LabelList)
            {
                _labelList.Add(new LabelElement(label));
            }
            ID = source.ID;
            if (source.Layout != null)
            {
                Layout = new Layout(source.Layout);
            }
            if (source.Channels != null)
            {
                List<IChannel> list = new List<IChannel>();
                foreach (IChannel channel in source.Channels)
                {
                    list.Add(new Channel(channel));
                }
                Channels = list;
            }
            _designVersion = source.DesignVersion;
        }

        /// <summary>
        /// Hides every dynamic element so that RefreshDynamicLabels can re-show only the ones its
        /// XML names. The loop casts each element to LabelElement, so every element in the list
        /// must be one.
        /// </summary>
        private void UnvisibleDynamicLabels()
        {
            foreach (LabelElement label in LabelList)
            {
                if (label.IsDynamic)
                {
                    label.Visible = false;
                }
            }
        }

        public object Clone()
        {
            return new Label(this);
        }

        public Guid ID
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

        public Guid LabelTemplateId
        {
            get
            {
                return _labelTemplateId;
            }
            set
            {
                _labelTemplateId = value;
            }
        }

        /// <summary>
        /// Always reads as null, and assigned values are discarded.
        /// </summary>
        [XmlIgnore]
        public string FilePathName
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Excluded from XML directly because XmlSerializer cannot handle interface-typed members;
        /// LayoutSerialize carries it instead.
        /// </summary>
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

        /// <summary>
        /// Serialized through ChannelsSerialize for the same reason as Layout.
        /// </summary>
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
        /// True as soon as one element is both Visible and Enabled, and false for an empty list;
        /// this gives the same answer as HasEnabledLabelElements.
        /// </summary>
        public bool Active
        {
            get
            {
                foreach (ILabelElement label in LabelList)
                {
                    if (label.Visible && label.Enabled)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Delegates to this label's layout, so Layout must be set before calling.
        /// </summary>
        public bool Intersects(IJobElement elem)
        {
            return _layout.Intersects(elem.Layout);
        }

        [XmlIgnore]
        [SyncParentIgnore]
        public IEnumerable<ILabelElement> LabelElement
        {
            // Lazily yields only the visible elements, whether enabled or not; changes made to the
            // list during enumeration affect the results.
            get
            {
                foreach (ILabelElement label in LabelList)
                {
                    if (label.Visible)
                    {
                        yield return label;
                    }
                }
            }
        }

        [XmlIgnore]
        [SyncParentIgnore]
        public IEnumerable<ILabelElement> EnabledLabelElements
        {
            get
            {
                foreach (ILabelElement label in LabelList)
                {
                    if (label.Visible && label.Enabled)
                    {
                        yield return label;
                    }
                }
            }
        }

        [XmlIgnore]
        public bool HasEnabledLabelElements => _labelList.Exists((ILabelElement x) => x.Visible && x.Enabled);

        /// <summary>
        /// A read-only wrapper over the live list, so callers see element changes but cannot add or
        /// remove elements.
        /// </summary>
        [XmlIgnore]
        [SyncParentIgnore]
        public ReadOnlyCollection<ILabelElement> LabelList => _labelList.AsReadOnly();

        /// <summary>
        /// Unlike LabelList, this exposes the mutable list itself.
        /// </summary>
        [XmlIgnore]
        public List<ILabelElement> LabelsForProxy => _labelList;

        public LabelStripPosition Position
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
            }
        }

        public double CustomerLogoWidth
        {
            get
            {
                return _customerLogoWidth;
            }
            set
            {
                _customerLogoWidth = value;
            }
        }

        public double CustomerLogoHeight
        {
            get
            {
                return _customerLogoHeight;
            }
            set
            {
                _customerLogoHeight = value;
            }
        }

        public string LabelDesignerFilePath
        {
            get
            {
                return _labelDesignerFilePath;
            }
            set
            {
                _labelDesignerFilePath = value;
            }
        }

        public QUARORIOFont Font
        {
            get
            {
                return _font;
            }
            set
            {
                _font = value;
            }
        }

        [XmlArray("Colors")]
        public List<ColorVal> Color
        {
            get
            {
                return _colorVal;
            }
            set
            {
                _colorVal = value;
            }
        }

        [XmlElement("SizeRoot")]
        public LabelSizeRoot NonChangableSizeElems
        {
            get
            {
                return _ncse;
            }
            set
            {
                _ncse = value;
            }
        }

        [XmlElement("LabelStyle")]
        public LabelStyle Style
        {
            get
            {
                return _style;
            }
            set
            {
                _style = value;
            }
        }

        [XmlElement("LabelFontMinSize")]
        public double LabelMinSize
        {
            get
            {
                return _labelMinSize;
            }
            // Clamps values below 6.0 up to 6.0; for example, assigning 4.5 stores 6.0, while 8.0
            // is stored as given.
            set
            {
                _ = _labelMinSize;
                _labelMinSize = value;
                if (_labelMinSize < 6.0)
                {
                    _labelMinSize = 6.0;
                }
            }
        }

        [XmlElement("LabelHeight")]
        public double LabelSetHeight
        {
            get
            {
                return _labelHeight;
            }
            set
            {
                _labelHeight = value;
            }
        }

        public string Localization
        {
            get
            {
                return _localization;
            }
            set
            {
                _localization = value;
            }
        }

        public LengthUnit CustomerLogoUnit
        {
            get
            {
                return _customerLogoUnit;
            }
            set
            {
                _customerLogoUnit = value;
            }
        }

        public LabelDesignVersion DesignVersion
        {
            get
            {
                return _designVersion;
            }
            set
            {
                _designVersion = value;
            }
        }

        /// <summary>
        /// Re-shows dynamic elements named in dynXML. Null or empty input throws
        /// ArgumentNullException, and a string identical to the last one fully applied is ignored.
        /// Otherwise every dynamic element is hidden first, and each consecutive sibling
        /// "dynamicLabels" node then makes visible the elements matching both its content type and
        /// its group type.
        /// </summary>
        public void RefreshDynamicLabels(string dynXML)
        {
            if (string.IsNullOrEmpty(dynXML))
            {
                throw new ArgumentNullException();
            }
            if (!(_oldDynXML == dynXML))
            {
                UnvisibleDynamicLabels();
                // LoadXml sits outside the try block, so malformed XML surfaces as the XML
                // parser's own exception rather than as an ArgumentException.
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(dynXML);
                string text = string.Empty;
                XmlNode xmlNode = xmlDocument.DocumentElement;
                // When the root element is not itself "dynamicLabels", the first such node is
                // looked up beneath it with XmlTool.GetXmlNode.
                if (xmlNode.Name != "dynamicLabels")
                {
                    xmlNode = XmlTool.GetXmlNode(xmlNode, "dynamicLabels");
                }
                // The walk follows NextSibling and stops at the first sibling with a different
                // name, so any "dynamicLabels" nodes after a differently named one are not read.
                while (xmlNode != null && xmlNode.Name == "dynamicLabels")
                {
                    try
                    {
                        text = XmlTool.ReadXmlNode(xmlNode, "LabelType|ContentType");
                        if (string.IsNullOrEmpty(text))
                        {
                            throw new ArgumentException("Invalid XML from GetParams()");
                        }
                        LabelContentType contentType = (LabelContentType)Enum.Parse(typeof(LabelContentType), text, ignoreCase: true);
                        text = XmlTool.ReadXmlNode(xmlNode, "LabelType|GroupType");
                        if (string.IsNullOrEmpty(text))
                        {
                            throw new ArgumentException("Invalid XML from GetParams()");
                        }
                        LabelGroupType groupType = (LabelGroupType)Enum.Parse(typeof(LabelGroupType), text, ignoreCase: true);
                        foreach (LabelElement label in LabelList)
                        {
                            if (label.Type.LabelGroupType != groupType || label.Type.LabelContentType != contentType)
                            {
                                continue;
                            }
                            // A node that names a non-dynamic element is rejected as invalid
                            // input.
                            if (!label.IsDynamic)
                            {
                                throw new ArgumentException("Invalid XML from GetParams()");
                            }
                            label.Visible = true;
                        }
                    }
                    catch (Exception)
                    {
                        // Any failure inside a node, including enum parse errors and the
                        // deliberate throws above, is rethrown as the same ArgumentException.
                        // Because _oldDynXML is only updated after the loop, a failed call leaves
                        // elements partly re-shown and the same XML is processed again on the next
                        // call.
                        throw new ArgumentException("Invalid XML from GetParams()");
                    }
                    xmlNode = xmlNode.NextSibling;
                }
                _oldDynXML = dynXML;
            }
        }

        public void SetFormat(LabelSizeRoot labelSizeRoot, LabelStyle style)
        {
            _ncse = labelSizeRoot;
            _style = style;
        }

        /// <summary>
        /// Acts on the first element of the given content type only: it sets Enabled, makes the
        /// element visible when enabling (disabling leaves Visible unchanged), and stores value as
        /// text or image path depending on the type. For other content types only the flags change.
        /// It returns true once it has updated that element, or false when no element has the type.
        /// </summary>
        public bool UpdateLabelList(LabelContentType contentType, bool enable, string value)
        {
            foreach (ILabelElement label in _labelList)
            {
                if (label.ContentType != contentType)
                {
                    continue;
                }
                label.Enabled = enable;
                if (!label.Visible && enable)
                {
                    label.Visible = true;
                }
                switch (contentType)
                {
                case LabelContentType.Comment:
                    label.Text = value;
                    break;
                case LabelContentType.Logo:
                    label.ImagePathName = value;
                    break;
                case LabelContentType.CustomerLogo:
                    label.ImagePathName = value;
                    break;
                case LabelContentType.OwnerName:
                    label.Text = value;
                    break;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Every element whose content type is in toActivate becomes enabled and visible, and every
        /// other element becomes disabled and hidden. An empty list hides everything, and a null
        /// list throws.
        /// </summary>
        public void ActivateLabels(List<LabelContentType> toActivate)
        {
            foreach (ILabelElement label in _labelList)
            {
                if (toActivate.Contains(label.ContentType))
                {
                    label.Enabled = true;
                    label.Visible = true;
                }
                else
                {
                    label.Enabled = false;
                    label.Visible = false;
                }
            }
        }

        /// <summary>
        /// Unlike UpdateComment, this updates every Comment and CustomerLogo element rather than
        /// just the first, and it returns true whether or not any element matched.
        /// </summary>
        public bool UpdateCommentAndCustomerLogo(string comment, string customerLogoPath)
        {
            foreach (ILabelElement label in _labelList)
            {
                if (label.ContentType == LabelContentType.Comment)
                {
                    label.Text = comment;
                }
                if (label.ContentType == LabelContentType.CustomerLogo)
                {
                    label.ImagePathName = customerLogoPath;
                }
            }
            return true;
        }

        /// <summary>
        /// Only the first Comment element is changed; when none exists the call does nothing.
        /// </summary>
        public void UpdateComment(string comment)
        {
            ILabelElement labelElement = _labelList.Find((ILabelElement x) => x.ContentType == LabelContentType.Comment);
            if (labelElement != null)
            {
                labelElement.Text = comment;
            }
        }

        /// <summary>
        /// Only the first OwnerName element is changed; when none exists the call does nothing.
        /// </summary>
        public void UpdateOwnerName(string ownerName)
        {
            ILabelElement labelElement = _labelList.Find((ILabelElement x) => x.ContentType == LabelContentType.OwnerName);
            if (labelElement != null)
            {
                labelElement.Text = ownerName;
            }
        }

        /// <summary>
        /// Clears Enabled on every element but leaves Visible as it is.
        /// </summary>
        public void DisableAll()
        {
            foreach (ILabelElement label in _labelList)
            {
                label.Enabled = false;
            }
        }

        [XmlElement("Layout")]
        [SyncParentIgnore]
        public InterfaceSerializer<ILayout> LayoutSerialize
        {
            get
            {
                // Wraps _layout in a new InterfaceSerializer on each read so that XmlSerializer
                // can write the interface-typed value; the setter takes the deserialized value
                // back out of Node.
                return new InterfaceSerializer<ILayout>(_layout);
            }
            set
            {
                _layout = value.Node;
            }
        }

        [XmlElement("Channels")]
        [SyncParentIgnore]
        public CollectionInterfaceSerializer<ICollection<IChannel>, IChannel> ChannelsSerialize
        {
            get
            {
                // Works like LayoutSerialize, for the channel collection.
                return new CollectionInterfaceSerializer<ICollection<IChannel>, IChannel>(_channels);
            }
            set
            {
                _channels = value.Node;
            }
        }

        [XmlArray("LabelElements")]
        [XmlArrayItem("LabelElement")]
        [SyncParentIgnore]
        public List<LabelElement> LabelElementsSerialize
        {
            // Returns the helper snapshot rather than _labelList. Its content is only current
            // after BeforeSerialization, and after reading it only takes effect once
            // AfterDeserialization runs.
            get
            {
                return _serializationHelper;
            }
            set
            {
                _serializationHelper = value;
            }
        }

        /// <summary>
        /// The target list is created or cleared before the catalog is checked, so a caller whose
        /// catalog is missing still gets an empty list along with false. An entry is taken when the
        /// filter is NullValue or the entry's own category is NullValue or equals the filter. For
        /// example, filter A takes entries of category A and NullValue but skips category B.
        /// </summary>
        private static bool CloneStaticLabelList(ref List<ILabelElement> labelList, LabelCategoryType categoryTypeFilter, bool disableProxy)
        {
            if (labelList == null)
            {
                labelList = new List<ILabelElement>();
            }
            else
            {
                labelList.Clear();
            }
            if (s_labelList == null)
            {
                return false;
            }
            foreach (LabelElementConst s_label in s_labelList)
            {
                LabelCategoryType category = s_label.Category;
                if (categoryTypeFilter == LabelCategoryType.NullValue || category == LabelCategoryType.NullValue || category == categoryTypeFilter)
                {
                    LabelElement labelElement = new LabelElement(s_label);
                    if (disableProxy)
                    {
                        labelElement.SetIgnoreProxy(disableProxy);
                    }
                    labelList.Add(labelElement);
                }
            }
            return true;
        }

        /// <summary>
        /// Copies the shared priorities into a new dictionary or into the caller's emptied one;
        /// when there is no catalog it returns false and leaves the argument untouched.
        /// </summary>
        private static bool CloneStaticPriorityList(ref Dictionary<string, int> groupsPriority)
        {
            if (s_groupsPriority == null)
            {
                return false;
            }
            if (groupsPriority == null)
            {
                groupsPriority = new Dictionary<string, int>(s_groupsPriority);
            }
            else
            {
                groupsPriority.Clear();
                foreach (KeyValuePair<string, int> entry in s_groupsPriority)
                {
                    groupsPriority.Add(entry.Key, entry.Value);
                }
            }
            return true;
        }

        /// <summary>
        /// Builds the catalog and group priorities from LabelTypeList's XML, returning false for
        /// empty XML. A Labels node missing its content, group or show type makes the whole call
        /// return false with partly filled outputs. An entry whose value fails to parse throws
        /// inside the try, is traced at Info level and skipped, and the walk carries on.
        /// </summary>
        public static bool MakeStaticLabelList(out List<LabelElementConst> labelList, out Dictionary<string, int> groupsPriority)
        {
            labelList = new List<LabelElementConst>();
            groupsPriority = new Dictionary<string, int>();
            string labelXml = LabelTypeList.GetLabelList();
            if (string.IsNullOrEmpty(labelXml))
            {
                return false;
            }
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(labelXml);
            string text = string.Empty;
            XmlNode xmlNode = XmlTool.GetXmlNode(xmlDocument.DocumentElement, "Labels");
            // Walks consecutive sibling "Labels" nodes from the first one found, stopping at the
            // first sibling with another name.
            while (xmlNode != null && !(xmlNode.Name != "Labels"))
            {
                try
                {
                    text = XmlTool.ReadXmlNode(xmlNode, "LabelContentType");
                    if (string.IsNullOrEmpty(text))
                    {
                        return false;
                    }
                    LabelContentType content = (LabelContentType)Enum.Parse(typeof(LabelContentType), text, ignoreCase: true);
                    text = XmlTool.ReadXmlNode(xmlNode, "LabelGroupType");
                    if (string.IsNullOrEmpty(text))
                    {
                        return false;
                    }
                    LabelGroupType group = (LabelGroupType)Enum.Parse(typeof(LabelGroupType), text, ignoreCase: true);
                    text = XmlTool.ReadXmlNode(xmlNode, "LabelShowType");
                    if (string.IsNullOrEmpty(text))
                    {
                        return false;
                    }
                    LabelShowType show = (LabelShowType)Enum.Parse(typeof(LabelShowType), text, ignoreCase: true);
                    text = XmlTool.ReadXmlNode(xmlNode, "LabelCategoryType");
                    LabelCategoryType category = LabelCategoryType.NullValue;
                    // Without a category the entry keeps NullValue, which makes it match every
                    // category filter in CloneStaticLabelList.
                    if (string.IsNullOrEmpty(text))
                    {
                        Trace.TraceError("Label" + "MakeStaticLabelList" + "Your LabelTypes.xml is too old!");
                    }
                    else
                    {
                        category = (LabelCategoryType)Enum.Parse(typeof(LabelCategoryType), text, ignoreCase: true);
                    }
                    text = XmlTool.ReadXmlNode(xmlNode, "Priority");
                    // int.TryParse leaves 0 when the text is missing or unparsable, so Priority,
                    // MinValue and MaxValue default to 0.
                    int.TryParse(text, out var priority);
                    text = XmlTool.ReadXmlNode(xmlNode, "MinValue");
                    int.TryParse(text, out var minValue);
                    text = XmlTool.ReadXmlNode(xmlNode, "MaxValue");
                    int.TryParse(text, out var maxValue);
                    text = XmlTool.ReadXmlNode(xmlNode, "Format");
                    string format = text;
                    if (string.IsNullOrEmpty(text))
                    {
                        format = string.Empty;
                    }
                    bool isDynamic = XmlTool.ReadXmlNodeBool(xmlNode, "IsDynamic", defValue: false);
                    bool visible = XmlTool.ReadXmlNodeBool(xmlNode, "Visible", defValue: true);
                    // Dynamic entries always start hidden, even when the XML says Visible; for
                    // example, IsDynamic true with Visible true yields Visible false until
                    // RefreshDynamicLabels shows the element.
                    if (isDynamic)
                    {
                        visible = false;
                    }
                    LabelElementConst item = new LabelElementConst(show, content, group, category, visible, LabelTypeList.GetLabelName(content), LabelTypeList.GetGroupName(group), isDynamic, priority, minValue, maxValue, format);
                    labelList.Add(item);
                }
                catch (Exception ex)
                {
                    Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ex.Message);
                }
                xmlNode = xmlNode.NextSibling;
            }
            XmlNode groupNode = XmlTool.GetXmlNode(xmlDocument.DocumentElement, "Groups/Group");
            while (groupNode != null && !(groupNode.Name != "Group"))
            {
                try
                {
                    text = XmlTool.ReadXmlNode(groupNode, "GroupName");
                    if (string.IsNullOrEmpty(text))
                    {
                        return false;
                    }
                    LabelGroupType labelGroupType = (LabelGroupType)Enum.Parse(typeof(LabelGroupType), text, ignoreCase: true);
                    text = XmlTool.ReadXmlNode(groupNode, "GroupPriority");
                    int.TryParse(text, out var groupPriority);
                    // Dictionary.Add throws on a repeated group name; the catch traces and skips
                    // it, so the first priority seen for a group is the one kept.
                    groupsPriority.Add(LabelTypeList.GetGroupName(labelGroupType), groupPriority);
                }
                catch (Exception ex)
                {
                    Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ex.Message);
                }
                groupNode = groupNode.NextSibling;
            }
            return true;
        }

        /// <summary>
        /// Parses the same label entries as MakeStaticLabelList, without groups.
        /// SelectNodes("Labels") collects every "Labels" child of the root element, so, unlike the
        /// sibling walk, a differently named node in between does not stop it. It returns false
        /// when there are none, or when a required type field is missing.
        /// </summary>
        public static bool MakeLabelList(out List<LabelElementConst> labelList)
        {
            labelList = new List<LabelElementConst>();
            string labelXml = LabelTypeList.GetLabelList();
            if (string.IsNullOrEmpty(labelXml))
            {
                return false;
            }
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(labelXml);
            XmlNodeList xmlNodeList = xmlDocument.DocumentElement.SelectNodes("Labels");
            if (xmlNodeList == null || xmlNodeList.Count == 0)
            {
                return false;
            }
            foreach (XmlNode item in xmlNodeList)
            {
                try
                {
                    string text = XmlTool.ReadXmlNode(item, "LabelContentType");
                    if (string.IsNullOrEmpty(text))
                    {
                        return false;
                    }
                    LabelContentType content = (LabelContentType)Enum.Parse(typeof(LabelContentType), text, ignoreCase: true);
                    text = XmlTool.ReadXmlNode(item, "LabelGroupType");
                    if (string.IsNullOrEmpty(text))
                    {
                        return false;
                    }
                    LabelGroupType group = (LabelGroupType)Enum.Parse(typeof(LabelGroupType), text, ignoreCase: true);
                    text = XmlTool.ReadXmlNode(item, "LabelShowType");
                    if (string.IsNullOrEmpty(text))
                    {
                        return false;
                    }
                    LabelShowType show = (LabelShowType)Enum.Parse(typeof(LabelShowType), text, ignoreCase: true);
                    text = XmlTool.ReadXmlNode(item, "LabelCategoryType");
                    LabelCategoryType category = LabelCategoryType.NullValue;
                    if (string.IsNullOrEmpty(text))
                    {
                        Trace.TraceError("Label" + "MakeStaticLabelList" + "Your LabelTypes.xml is too old!");
                    }
                    else
                    {
                        category = (LabelCategoryType)Enum.Parse(typeof(LabelCategoryType), text, ignoreCase: true);
                    }
                    text = XmlTool.ReadXmlNode(item, "Priority");
                    int.TryParse(text, out var priority);
                    text = XmlTool.ReadXmlNode(item, "MinValue");
                    int.TryParse(text, out var minValue);
                    text = XmlTool.ReadXmlNode(item, "MaxValue");
                    int.TryParse(text, out var maxValue);
                    text = XmlTool.ReadXmlNode(item, "Format");
                    string format = text;
                    if (string.IsNullOrEmpty(text))
                    {
                        format = string.Empty;
                    }
                    bool isDynamic = XmlTool.ReadXmlNodeBool(item, "IsDynamic", defValue: false);
                    bool visible = XmlTool.ReadXmlNodeBool(item, "Visible", defValue: true);
                    if (isDynamic)
                    {
                        visible = false;
                    }
                    LabelElementConst element = new LabelElementConst(show, content, group, category, visible, LabelTypeList.GetLabelName(content), LabelTypeList.GetGroupName(group), isDynamic, priority, minValue, maxValue, format);
                    labelList.Add(element);
                }
                catch (Exception ex)
                {
                    Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ex.Message);
                }
            }
            return true;
        }

        /// <summary>
        /// Reads only the group priorities, keyed by LabelGroupType rather than by group name. It
        /// returns false for empty XML, for no Group nodes, or for a Group missing its name; a
        /// duplicate group is traced and skipped, keeping the first priority.
        /// </summary>
        public static bool MakeGroupList(out Dictionary<LabelGroupType, int> groups)
        {
            groups = new Dictionary<LabelGroupType, int>();
            string labelList = LabelTypeList.GetLabelList();
            if (string.IsNullOrEmpty(labelList))
            {
                return false;
            }
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(labelList);
            XmlNodeList xmlNodeList = xmlDocument.DocumentElement.SelectNodes("Groups/Group");
            if (xmlNodeList == null || xmlNodeList.Count == 0)
            {
                return false;
            }
            foreach (XmlNode item in xmlNodeList)
            {
                try
                {
                    string text = XmlTool.ReadXmlNode(item, "GroupName");
                    if (string.IsNullOrEmpty(text))
                    {
                        return false;
                    }
                    LabelGroupType key = (LabelGroupType)Enum.Parse(typeof(LabelGroupType), text, ignoreCase: true);
                    text = XmlTool.ReadXmlNode(item, "GroupPriority");
                    int.TryParse(text, out var groupPriority);
                    groups.Add(key, groupPriority);
                }
                catch (Exception ex)
                {
                    Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ex.Message);
                }
            }
            return true;
        }

        /// <summary>
        /// Deserialization fills _labelList from the catalog through the default constructor and
        /// the saved entries through LabelElementsSerialize. This copies Enabled, ImagePathName,
        /// Text and Visible from each saved entry onto the first element with the same content and
        /// group types. Saved entries without a match are ignored, and elements without a saved
        /// entry keep their catalog defaults.
        /// </summary>
        public void AfterDeserialization()
        {
            foreach (LabelElement serializationHelper in _serializationHelper)
            {
                foreach (LabelElement label in LabelList)
                {
                    if (label.Type.LabelContentType == serializationHelper.Type.LabelContentType && label.Type.LabelGroupType == serializationHelper.Type.LabelGroupType)
                    {
                        label.Enabled = serializationHelper.Enabled;
                        label.ImagePathName = serializationHelper.ImagePathName;
                        label.Text = serializationHelper.Text;
                        label.Visible = serializationHelper.Visible;
                        break;
                    }
                }
            }
        }

        public void AfterSerialization()
        {
        }

        /// <summary>
        /// Refreshes the helper snapshot from the current elements; it must run before writing, or
        /// stale or empty element state is serialized.
        /// </summary>
        public void BeforeSerialization()
        {
            _serializationHelper.Clear();
            foreach (LabelElement label in LabelList)
            {
                _serializationHelper.Add(label);
            }
        }
    }
}
