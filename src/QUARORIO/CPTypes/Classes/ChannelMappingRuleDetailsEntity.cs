using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Tools.XML;
using System.Xml.Serialization;
using QUARORIO.CPTypes.Properties;
using BasicTools.Logging;

namespace QUARORIO.CPTypes.Classes
{
    /// <summary>
    /// Enumeration marking the type of action associated with a Channel Mapping Rule Detail
    /// </summary>
    [TypeConverter(typeof(ChannelMappingRuleActionTypeTypeConverter))]
    public enum ChannelMappingRuleActionType
    {
        /// <summary>
        /// Replaces the channel (with CMYK or Lab value)
        /// </summary>
        ReplaceRuleDetail,
        /// <summary>
        /// Don't put that channel on the sheet
        /// </summary>
        DontPrintRuleDetail,
        /// <summary>
        /// Map the spot color channel to DeviceN channel
        /// </summary>
        MapToDb3,
        /// <summary>
        /// Special attributes may be needed for DeviceN color spaces since PDF 1.6.
        /// </summary>
        DefineRuleDetail,
        /// <summary>
        /// Invert the spot channel
        /// </summary>
        Invert,
        ColorRemap,
        AdvancedRemap,
        AbsoluteColorRemap,
        ChangeOrder,
        Exclude,
        RelativeColorRemap,
    }

    /// <summary>
    /// Type Converted for ChannelMappingRuleActionType, used when displaying it in GUIs
    /// </summary>
    public class ChannelMappingRuleActionTypeTypeConverter : TypeConverter
    {
        /// <summary>
        /// Only strings can be converted in, which lets a property grid edit the value as text.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;

            return false;
        }

        /// <summary>
        /// Exclusive: a property grid lets the user pick only from the listed values, not type
        /// others.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Only the Replace and Don't-print texts are offered as choices. The other three
            // actions still convert both ways but cannot be picked from this list.
            return new StandardValuesCollection(new[] 
            {
                Resources.ChannelMappingRule_ActionReplace,
                Resources.ChannelMappingRule_ActionDontPrint,
            });
        }

        /// <summary>
        /// Accepts either the invariant text or the localized resource text, matched exactly and
        /// case-sensitively; an action without a resource text is read by its name. Anything
        /// unrecognized yields null rather than an exception, so callers must check for null
        /// before unboxing.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value == null)
                return null;

            string parseString = value.ToString();

            if (parseString.Equals("ReplaceRuleDetail") || parseString.Equals(Resources.ChannelMappingRule_ActionReplace))
                return ChannelMappingRuleActionType.ReplaceRuleDetail;

            if (parseString.Equals("DontPrintRuleDetail") || parseString.Equals(Resources.ChannelMappingRule_ActionDontPrint))
                return ChannelMappingRuleActionType.DontPrintRuleDetail;

            if (parseString.Equals("MapToDb3") || parseString.Equals(Resources.ChannelMappingRule_MapToDb3))
                return ChannelMappingRuleActionType.MapToDb3;

            if (parseString.Equals("DefineSpotColor") || parseString.Equals(Resources.ChannelMappingRule_DefineSpotColor))
                return ChannelMappingRuleActionType.DefineRuleDetail;

            if (parseString.Equals("Invert") || parseString.Equals(Resources.ChannelMappingRule_Invert))
                return ChannelMappingRuleActionType.Invert;

            if (Enum.IsDefined(typeof(ChannelMappingRuleActionType), parseString))
                return Enum.Parse(typeof(ChannelMappingRuleActionType), parseString);

            return null;
        }

        /// <summary>
        /// Always returns a string whatever destinationType is. A recognized enum name or localized
        /// text gives the localized text, an action without a resource text its name; null or
        /// anything unrecognized gives "".
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value == null)
                return "";

            string parseString = value.ToString();

            if (parseString.Equals("ReplaceRuleDetail") || parseString.Equals(Resources.ChannelMappingRule_ActionReplace))
                return Resources.ChannelMappingRule_ActionReplace;

            if (parseString.Equals("DontPrintRuleDetail") || parseString.Equals(Resources.ChannelMappingRule_ActionDontPrint))
                return Resources.ChannelMappingRule_ActionDontPrint;

            if (parseString.Equals("MapToDb3") || parseString.Equals(Resources.ChannelMappingRule_MapToDb3))
                return Resources.ChannelMappingRule_MapToDb3;

            if (parseString.Equals("Invert") || parseString.Equals(Resources.ChannelMappingRule_Invert))
                return Resources.ChannelMappingRule_Invert;

            if (parseString.Equals("DefineRuleDetail") || parseString.Equals(Resources.ChannelMappingRule_DefineSpotColor))
                return Resources.ChannelMappingRule_DefineSpotColor;

            if (Enum.IsDefined(typeof(ChannelMappingRuleActionType), parseString))
                return parseString;

            return "";
        }
    }

    [Serializable]
    [XmlRoot(ElementName = "Context")]
    public class ChannelMappingRuleDetailEntityContext
    {
        /// <summary>
        /// Defaults: CombineBeforeHT, opacity 0, no color profile, and channel position unset.
        /// </summary>
        private SpotCombineType _combineType = SpotCombineType.CombineBeforeHT;
        private double _opacity;
        private bool _withColorProfile;
        /// <summary>
        /// int.MaxValue marks the channel position as unset; it is not a real position.
        /// </summary>
        private readonly int _invalidPosition = int.MaxValue;
        private int _positionRelativeToProfile = Int32.MaxValue;

        public ChannelMappingRuleDetailEntityContext()
        {
        }

        [XmlElement(ElementName = "CombineType")]
        public SpotCombineType CombineType
        {
            get { return _combineType; }
            set { _combineType = value; }
        }
        [XmlElement(ElementName = "Opacity")]
        public double Opacity
        {
            get { return _opacity; }
            set { _opacity = value; }
        }
        [XmlElement(ElementName = "WithColorProfile")]
        public bool WithColorProfile
        {
            get { return _withColorProfile; }
            set { _withColorProfile = value; }
        }

        [XmlIgnore]
        public int InvalidPosition
        {
            get { return this._invalidPosition; }
        }

        public int ChannelPositionRelativeToProfile
        {
            get { return this._positionRelativeToProfile; }
            set { this._positionRelativeToProfile = value; }
        }

        /// <summary>
        /// XmlSerializer honours this ShouldSerialize method, so an unset position is left out of
        /// the XML and reads back as int.MaxValue.
        /// </summary>
        public bool ShouldSerializeChannelPositionRelativeToProfile()
        {
            return ChannelPositionRelativeToProfile != this.InvalidPosition;
        }
    }

    /// <summary>
    /// Class carrying information about one channel in a Channel Mapping Rule
    /// </summary>
    [XmlRoot(ElementName = "ChannelMappingRuleDetail")]
    public class ChannelMappingRuleDetailsEntity
    {
        #region Nested type: ActionTypeEventArgs
        /// <summary>
        /// A handler of ActionType_Updating can set Canceled to veto the change.
        /// </summary>
        public class ActionTypeEventArgs : EventArgs
        {
            public ActionTypeEventArgs()
            {
            }

            public ActionTypeEventArgs(ChannelMappingRuleActionType oldActionType, ChannelMappingRuleActionType newActionType)
            {
                OldActionType = oldActionType;
                NewActionType = newActionType;
            }

            public ChannelMappingRuleActionType OldActionType { get; private set; }
            public ChannelMappingRuleActionType NewActionType { get; private set; }
            public bool Canceled { get; set; }
        }

        #endregion

        #region Delegates

        /// <summary>
        /// Although typed as EventArgs, ActionType_Updated receives the same ActionTypeEventArgs
        /// instance, so handlers can cast it to read the old and new values.
        /// </summary>
        public delegate void ActionTypeUpdated(object sender, EventArgs e);
        public delegate void ActionTypeUpdating(object sender, ActionTypeEventArgs e);

        #endregion

        private Guid _id;
        private Guid _ruleSetId;
        /// <summary>
        /// Context starts non-null, but the setter accepts null.
        /// </summary>
        private ChannelMappingRuleDetailEntityContext _context = new ChannelMappingRuleDetailEntityContext();
        private String _inputChannelName;
        private String _aliasName;
        private ChannelMappingRuleActionType _actionType;
        private int _priority;
        private int _printOrder;
        private CMYK _cmyk;
        private Lab _lab;
        private Guid _spotColorId;
        private ScreenInfoRule _screenInfoRule;

        [XmlElement(ElementName = "Context")]
        public ChannelMappingRuleDetailEntityContext Context
        {
            get
            {
                return this._context;
            }
            set
            {
                this._context = value;
            }
        }

        [XmlElement(ElementName = "id")]
        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// Guid.Empty counts as unset and is omitted from the XML; a missing element leaves
        /// Guid.Empty on load.
        /// </summary>
        public bool ShouldSerializeID()
        {
            return ID != Guid.Empty;
        }

        public Guid RuleSetId
        {
            get { return _ruleSetId; }
            set { _ruleSetId = value; }
        }
        public bool ShouldSerializeRuleSetId()
        {
            return RuleSetId != Guid.Empty;
        }

        /// <summary>
        /// Gets or sets the name of the input channel 
        /// </summary>
        public String InputChannelName
        {
            get { return _inputChannelName; }
            set { _inputChannelName = value; }
        }
        /// <summary>
        /// Gets or sets the output alias name for the channel in the specific context
        /// </summary>
        public String AliasName
        {
            get { return _aliasName; }
            set { _aliasName = value; }
        }
        /// <summary>
        /// Gets or sets the type of output action for the channel in some output context
        /// </summary>
        public ChannelMappingRuleActionType ActionType
        {
            get
            {
                return _actionType;
            }
            // Updating is raised before the field changes, even when the new value equals the
            // current one. If a handler sets Canceled, the old value stays and Updated is not
            // raised.
            set
            {
                ActionTypeEventArgs eventArgs = new ActionTypeEventArgs(_actionType, value);
                if (null != ActionType_Updating)
                    ActionType_Updating(this, eventArgs);

                if (!eventArgs.Canceled)
                {
                    _actionType = value;

                    if (null != ActionType_Updated)
                        ActionType_Updated(this, eventArgs);
                }
            }
        }
        public int Priority
        {
            get { return _priority; }
            set { _priority = value; }
        }

        public int PrintOrder
        {
            get { return _printOrder; }
            set { _printOrder = value; }
        }

        /// <summary>
        /// Zero means no priority assigned. It is omitted from the XML, and
        /// ChannelMappingRuleEntity.SetXml numbers such details on load.
        /// </summary>
        public bool ShouldSerializePriority()
        {
            return Priority != 0;
        }
        /// <summary>
        /// Gets or sets the ActionType of CMYK if ActionType is "ReplaceRuleDetail"
        /// </summary>
        [XmlElement(IsNullable=true)]
        public CMYK CMYK
        {
            get { return _cmyk; }
            set { _cmyk = value; }
        }
        /// <summary>
        /// A null CMYK is left out entirely rather than written as a nil element, despite
        /// IsNullable; Lab and ScreenInfoRule behave the same way.
        /// </summary>
        public bool ShouldSerializeCMYK()
        {
            return CMYK != null;
        }
        /// <summary>
        /// Gets or sets the ActionType of Lab if ActionType is ReplaceRuleDetail
        /// </summary>
        [XmlElement(IsNullable = true)]
        public Lab Lab
        {
            get { return _lab; }
            set { _lab = value; }
        }
        public bool ShouldSerializeLab()
        {
            return Lab != null; 
        }
        /// <summary>
        /// Gets / Set the SpotColorId of the ActionType of MapToDb3 if ActionType is MapToDb3
        /// </summary>
        public Guid SpotColorId
        {
            get { return _spotColorId; }
            set { _spotColorId = value; }           
        }
        /// <summary>
        /// Guid.Empty means no spot color is mapped and is left out of the XML.
        /// </summary>
        public bool ShouldSerializeSpotColorId()
        {
            return SpotColorId != Guid.Empty;
        }
        /// <summary>
        /// Gets / Set the ActionType of DefineRuleDetail if ActionType is DefineRuleDetail
        /// </summary>
        [XmlElement(IsNullable = true)]
        public ScreenInfoRule ScreenInfoRule
        {
            get { return _screenInfoRule; }
            set { _screenInfoRule = value; }
        }
        
        public bool ShouldSerializeScreenInfoRule()
        {
            if (ScreenInfoRule == null)
                return false;

            return true;
        }
        /// <summary>
        /// Event triggered when the value for ActionType is changing
        /// </summary>
        public event ActionTypeUpdating ActionType_Updating;
        /// <summary>
        /// Event triggered when the value for ActionType was changed
        /// </summary>
        public event ActionTypeUpdated ActionType_Updated;

    }

    /// <summary>
    /// Class carrying information about a Channel Mapping Rule
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "ChannelMappingRule")]
    public class ChannelMappingRuleEntity
    {        
        /// <summary>
        /// Orders details by InputChannelName using the culture-sensitive string.CompareTo. A null
        /// entry compares equal to anything; a null InputChannelName on x throws
        /// NullReferenceException.
        /// </summary>
        private class ChannelMappingDetailComparerByChannelName : IComparer<ChannelMappingRuleDetailsEntity>
        {
            public int Compare(ChannelMappingRuleDetailsEntity x, ChannelMappingRuleDetailsEntity y)
            {
                if (x != null && y != null)
                    return x.InputChannelName.CompareTo(y.InputChannelName);
                else
                    return 0;
            }
        }

        private Guid _id;
        private String _name;
        private DateTime _created;
        private List<ChannelMappingRuleDetailsEntity> _ruleMappingDetails;

        /// <summary>
        /// Gets or sets the ID of this instance.
        /// </summary>
        [XmlElement(ElementName = "id")]
        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }
        public bool ShouldSerializeID()
        {
            return ID != Guid.Empty;
        }

        [XmlElement(ElementName = "name")]
        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Gets the creation property with string data type format. This property is used by GenericXmlTypeClassSerializer.
        /// </summary>
        [XmlElement(ElementName = "created")]
        public String CreatedXml
        {
            get
            {

                // The invariant "d" format is MM/dd/yyyy, so the time of day is dropped and does
                // not survive a round trip through XML.
                return _created.ToString(@"d", CultureInfo.InvariantCulture);
            }
            set
            {
                // Parsed with the invariant culture to match the getter; text that does not parse
                // throws FormatException.
                _created = DateTime.Parse(value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// DateTime.MinValue means unset; the element is then omitted and reads back as MinValue.
        /// </summary>
        public bool ShouldSerializeCreatedXml()
        {
            return _created != DateTime.MinValue;
        }

        /// <summary>
        /// Gets the creation property with DateTime data type format.
        /// </summary>
        [XmlIgnore]
        public DateTime Created
        {
            get { return _created; }
            set { _created = value; }
        }

        [XmlArray(ElementName = "ChannelMappingRuleDetails")]
        [XmlArrayItem(ElementName = "ChannelMappingRuleDetail")]
        public List<ChannelMappingRuleDetailsEntity> RuleMappingDetails
        {
            get { return _ruleMappingDetails; }
            set { _ruleMappingDetails = value; }
        }

        /// <summary>
        /// Initializes the instance, used in serialization operations
        /// </summary>
        public ChannelMappingRuleEntity()
        {
            _ruleMappingDetails = new List<ChannelMappingRuleDetailsEntity>();
        }

       /// <summary>
        /// Sets the properties of current ChannelMappingRuleEntity instance based on a specified xml containing serialized Channel Mapping properties
        /// </summary>
        public bool SetXml(string xml)
        {
            try
            {
                // Only an exact, attribute-free "<ChannelMappingRule>" root tag is rewritten to
                // carry the namespace, assembly and type attributes. A root that already has
                // attributes reaches the serializer unchanged.
                xml = xml.Replace(@"<ChannelMappingRule>",
                    @"<ChannelMappingRule xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" " +
                    @"assembly=""" + typeof(ChannelMappingRuleEntity).Assembly.GetName().Name + @""" type=""QUARORIO.CPTypes.Classes.ChannelMappingRuleEntity"">");

                ChannelMappingRuleEntity channelMappingRuleEntity = (ChannelMappingRuleEntity)GenericXmlTypeClassSerializer.LoadXmlFromString(xml);

                // ID, name and creation date are overwritten, but loaded details are appended to
                // the existing list, so calling SetXml twice on one instance duplicates them.
                this._id = channelMappingRuleEntity.ID;
                this._name = channelMappingRuleEntity.Name;
                this._created = channelMappingRuleEntity.Created;

                if (channelMappingRuleEntity.RuleMappingDetails.Count > 0)
                {
                    // If any detail has no priority, the whole list is first sorted by channel
                    // name, so generated numbers follow name order.
                    if (channelMappingRuleEntity.RuleMappingDetails.Any(x => x.Priority == 0))
                    {
                        channelMappingRuleEntity.RuleMappingDetails.Sort(new ChannelMappingDetailComparerByChannelName());
                    }

                    // Numbering starts at 1 and ignores priorities already present, so it can
                    // repeat one. Example: A(2), B(0), C(0) after sorting gives B 1 and C 2, the
                    // same as A.
                    int priority = 1;

                    foreach (ChannelMappingRuleDetailsEntity channelMappingRuleDetailsEntity in channelMappingRuleEntity.RuleMappingDetails)
                    {
                        if (channelMappingRuleDetailsEntity.Priority == 0)
                        {
                            channelMappingRuleDetailsEntity.Priority = priority++;
                        }

                        this._ruleMappingDetails.Add(channelMappingRuleDetailsEntity);
                    }
                }


                return true;
            }
            catch (Exception ex)
            {
               // Any failure, including a null xml or a loaded object of another type, is logged
               // together with the rewritten xml and returns false. Fields assigned before the
               // failure keep their new values.
               Logging.LogException(ex);
               Logging.LogMessage(xml);
               return false;
            }
        }
        /// <summary>
        /// Gets the instance xml.
        /// </summary>
        /// <returns></returns>
        public String GetXml()
        {
            return GenericXmlTypeClassSerializer.SaveXmlToString(this);  
        }

        /// <summary>
        /// Returns the root element's outer XML without the XML declaration, or an empty string if
        /// serializing or parsing fails.
        /// </summary>
        public string GetXmlDocumentElement()
        {
            string documentElement = string.Empty;

            try
            {
                var xmlDoc = new global::System.Xml.XmlDocument();
                xmlDoc.LoadXml(GetXml());
                documentElement = xmlDoc.DocumentElement.OuterXml;
            }
            catch
            {
                documentElement = string.Empty;
            }
            return documentElement;
        }

    }
}
