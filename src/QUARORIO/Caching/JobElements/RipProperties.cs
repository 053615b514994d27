/*
 * Models the settings and structure of a print job: rip settings with their screen channels, paper
 * settings, and a root job element that holds child elements. Each class has a copy constructor
 * that takes an interface-typed source and builds new nested objects instead of sharing the
 * source's references. Rip settings and channels also have IsEqual methods that compare by value.
 * Interface-typed members are marked XmlIgnore and reach XML through wrapper properties: the
 * getter wraps the current field, and the setter takes back the wrapper's Node or SubXml.
 * RipPropertiesDefaultsSetter fills part of a rip settings object from fixed choices and from the
 * application's default settings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Controllers;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes.Rip;
using QUARORIO.CPTypes.Types;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;

namespace QUARORIO.Caching.JobElements
{
    #region Rip Properties

    /// <summary>
    /// Rip settings for one job: output mode, screen set id, a list of screen channels, resolution
    /// and its unit, antialiasing, the Photoshop EPS flag, and nested advanced settings, extra XML
    /// and page layout. In XML the channels, advanced settings and extra XML appear under the
    /// element names RipChannels, AdvancedRipProperties and ExtraRipSettings, written by the
    /// wrapper properties further down.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    [XmlRoot("RipProperties")]
    public class RipProperties : SyncItemBase, IRipProperties
    {
        #region Attributes

        private RipOutputMode _ripOutputMode;
        private Guid _screenSet;
        /// <summary>
        /// Starts as an empty list, so the copy constructor and Add/Insert can append without a
        /// null check. RipChannels and ChannelsSerialize can swap in another list instance.
        /// </summary>
        private IList<IScreenSetChannel> _ripChannels = new List<IScreenSetChannel>();
        private ResolutionUnit _resoulutionUnit;
        private bool _antialiasing;
        /// <summary>
        /// The default of 4 only lasts on instances built by the parameterless constructor and
        /// never assigned afterwards; the copy constructor overwrites it with the source's value.
        /// </summary>
        private int _antialiasingQuality = 4;
        private AntialiasFilter _antialiasingFilter;
        private bool _dontRipPhotoshopEps;
        private double _resoulution;
        /// <summary>
        /// Created up front, so a new instance already has advanced settings for IsEqual to compare
        /// and for AdvancedRipPropertiesSerialize to wrap.
        /// </summary>
        private IAdvancedRipProperties _advancedRipProperties = new AdvancedRipProperties();
        private string _extraRipSettingsXml;
        /// <summary>
        /// Created up front, so a new instance has a layout rather than null; PageLayoutsEqual
        /// still handles a null assigned later.
        /// </summary>
        private QUARORIO.CPTypes.Rip.RipPageLayout _ripPageLayout = new RipPageLayout();

        #endregion


        #region Constructors

        public RipProperties()
        {
        }


        /// <summary>
        /// Scalars are copied by value. Channels, advanced settings and page layout are rebuilt
        /// through their own copy constructors, so this instance holds new objects and not the
        /// source's references.
        /// </summary>
        public RipProperties(IRipProperties source)
            : this()
        {
            // These three go through property setters and the rest write straight to fields; the
            // setters shown only assign, so both routes give the same result.
            DontRipPhotoshopEps = source.DontRipPhotoshopEps;
            RipOutputMode = source.RipOutputMode;
            ScreenSet = source.ScreenSet;

            // A null source list leaves this list empty rather than null. Each channel is rebuilt
            // as a new ScreenSetChannel, whatever its concrete type in the source.
            if (source.RipChannels != null)
                foreach (IScreenSetChannel channel in source.RipChannels)
                    _ripChannels.Add(new ScreenSetChannel(channel));

            _antialiasing = source.Antialiasing;
            _antialiasingQuality = source.AntialiasingQuality;
            _antialiasingFilter = source.AntialiasingFilter;
            _resoulution = source.Resolution;
            _resoulutionUnit = source.ResoulutionUnit;
            _advancedRipProperties = new AdvancedRipProperties(source.AdvancedRipProperties);
            _extraRipSettingsXml = source.ExtraRipSettingsXml;
            _ripPageLayout = new QUARORIO.CPTypes.Rip.RipPageLayout(source.RipPageLayout);
        }

        #endregion


        #region IRipPageLayout Members

        public RipPageLayout RipPageLayout
        {
            get
            {
                return _ripPageLayout;
            }

            set
            {
                _ripPageLayout = value;
            }
        }

        #endregion


        #region IRipProperties Members

        public RipOutputMode RipOutputMode
        {
            get { return _ripOutputMode; }
            set { _ripOutputMode = value; }
        }

        public Guid ScreenSet
        {
            get { return _screenSet; }
            set { _screenSet = value; }
        }

        /// <summary>
        /// XmlSerializer cannot handle an interface-typed member, so this is hidden from it;
        /// ChannelsSerialize carries the list in XML instead.
        /// </summary>
        [XmlIgnore]
        public IList<IScreenSetChannel> RipChannels
        {
            get { return _ripChannels; }
            set { _ripChannels = value; }
        }


        public ResolutionUnit ResoulutionUnit
        {
            get { return _resoulutionUnit; }
            set { _resoulutionUnit = value; }
        }

        public Boolean Antialiasing
        {
            get { return _antialiasing; }
            set { _antialiasing = value; }
        }

        public int AntialiasingQuality
        {
            get { return _antialiasingQuality; }
            set { _antialiasingQuality = value; }
        }

        public AntialiasFilter AntialiasingFilter
        {
            get { return _antialiasingFilter; }
            set { _antialiasingFilter = value; }
        }

        [QUARORIODisplay("Do Not Rip Photoshop EPS/DCS files", "Rip Settings", "Photoshop EPS/DCS files will not be Ripped.", ResourceType = typeof(Resources), DisplayNameSearchValue = "DontRipPhotoshopFiles", CategoryNameSearchValue = "RIPSettings", DisplayDescriptionSearchValue = "PhotoshopFileNotRipped")]
        [QUARORIOEnumGroup(new[] { "Rip Settings" }, Priority = 15)]
        public Boolean DontRipPhotoshopEps
        {
            get { return _dontRipPhotoshopEps; }
            set { _dontRipPhotoshopEps = value; }
        }

        public Double Resolution
        {
            get { return _resoulution; }
            set { _resoulution = value; }
        }

        [XmlIgnore]
        public IAdvancedRipProperties AdvancedRipProperties
        {
            get { return _advancedRipProperties; }
            set { _advancedRipProperties = value; }
        }

        [XmlIgnore]
        public string ExtraRipSettingsXml
        {
            get { return _extraRipSettingsXml; }
            set { _extraRipSettingsXml = value; }
        }

        #endregion

        #region Setters Getters

        /// <summary>
        /// Appends with no duplicate check, unlike InsertRipScreenSetChannel.
        /// </summary>
        public void AddRipScreenSetChannel(IScreenSetChannel iScreenSetChannel)
        {
            _ripChannels.Add(iScreenSetChannel);
        }

        /// <summary>
        /// Inserts only when Contains does not already find the channel; a channel that is already
        /// present is silently ignored. The index is not checked here and goes straight to
        /// IList.Insert, so a value outside 0..Count is left for the list to reject.
        /// </summary>
        public void InsertRipScreenSetChannel(int iIndex, IScreenSetChannel iScreenSetChannel)
        {
            if (!_ripChannels.Contains(iScreenSetChannel))
                _ripChannels.Insert(iIndex, iScreenSetChannel);
        }

        /// <summary>
        /// Indexes out of range, negatives included, are ignored without an error. With 3 channels,
        /// for example, index 3 does nothing and index 2 removes the last one.
        /// </summary>
        public void RemoveRipScreenSetChannel(int iIndex)
        {
            if (iIndex >= 0 && iIndex < _ripChannels.Count)
                _ripChannels.RemoveAt(iIndex);
        }

        /// <summary>
        /// XML form of RipChannels. Each read builds a new wrapper around the current list. On
        /// write the list is replaced only when the wrapper's Node is non-null; otherwise the
        /// existing list is kept.
        /// </summary>
        [XmlElement("RipChannels")]
        [SyncParentIgnore]
        public CollectionInterfaceSerializer<IList<IScreenSetChannel>, IScreenSetChannel> ChannelsSerialize
        {
            get
            {
                return new CollectionInterfaceSerializer<IList<IScreenSetChannel>, IScreenSetChannel>(_ripChannels);
            }
            set
            {
                if (value.Node != null)
                    _ripChannels = value.Node;
            }
        }

        /// <summary>
        /// XML form of AdvancedRipProperties. Unlike ChannelsSerialize, the setter takes value.Node
        /// directly, so whatever the wrapper holds after reading replaces the current settings.
        /// </summary>
        [XmlElement("AdvancedRipProperties")]
        [SyncParentIgnore]
        public InterfaceSerializer<IAdvancedRipProperties> AdvancedRipPropertiesSerialize
        {
            get
            {
                return new InterfaceSerializer<IAdvancedRipProperties>(_advancedRipProperties);
            }
            set
            {
                _advancedRipProperties = value.Node;
            }
        }

        /// <summary>
        /// The getter returns null for a null or empty string. With IsNullable = false,
        /// XmlSerializer then writes no ExtraRipSettings element, and on reading the setter is
        /// never called, so the field keeps its prior value, which is null on a new instance. For
        /// example, "" is written as nothing and read back as null.
        /// </summary>
        [XmlElement("ExtraRipSettings", IsNullable = false)]
        public SubXmlString ExtraRipSettingsXmlSerializer
        {
            get
            {
                SubXmlString ret = null;

                if (!string.IsNullOrEmpty(_extraRipSettingsXml))
                    ret = new SubXmlString(_extraRipSettingsXml);

                return ret;
            }

            set
            {
                _extraRipSettingsXml = value.SubXml;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Channel lists must have the same length, and every channel of the argument must match
        /// some channel here by its IsEqual. Order therefore does not matter: [A, B] equals [B, A].
        /// Doubles such as Resolution are compared exactly, with no tolerance.
        /// </summary>
        public bool IsEqual(IRipProperties ripProperties)
        {
            // Equality is value-based for every scalar setting, and the page layout is compared by
            // its values, so equal but separate layout objects compare equal.
            if (!AdvancedRipProperties.IsEqual(ripProperties.AdvancedRipProperties) ||
                Antialiasing != ripProperties.Antialiasing ||
                AntialiasingFilter != ripProperties.AntialiasingFilter ||
                AntialiasingQuality != ripProperties.AntialiasingQuality ||
                DontRipPhotoshopEps != ripProperties.DontRipPhotoshopEps ||
                ExtraRipSettingsXml != ripProperties.ExtraRipSettingsXml ||
                Resolution != ripProperties.Resolution ||
                ResoulutionUnit != ripProperties.ResoulutionUnit ||
                RipOutputMode != ripProperties.RipOutputMode ||
                ScreenSet != ripProperties.ScreenSet ||
                !PageLayoutsEqual(RipPageLayout, ripProperties.RipPageLayout))
                return false;

            // Runs before the nested search, so lists of different length fail without the search
            // over every pair.
            if (RipChannels.Count != ripProperties.RipChannels.Count)
                return false;

            foreach (IScreenSetChannel sourceRipChannel in ripProperties.RipChannels)
            {
                bool found = false;
                // Linear search over this instance's channels; the first match ends the inner
                // loop.
                foreach (IScreenSetChannel destRipChannel in RipChannels)
                {
                    if (destRipChannel.IsEqual(sourceRipChannel))
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Casting to object forces reference comparison and bypasses any == overload on
        /// RipPageLayout. The same instance, or two nulls, counts as equal; exactly one null counts
        /// as unequal; otherwise the layouts' own IsEqual decides.
        /// </summary>
        private static bool PageLayoutsEqual(RipPageLayout first, RipPageLayout second)
        {
            if ((object)first == (object)second)
                return true;
            if ((object)first == null || (object)second == null)
                return false;

            return first.IsEqual(second);
        }
        #endregion
    }

    /// <summary>
    /// One channel of a screen set: actual and nominal screen angle and frequency, resolution, dot
    /// form, file path, name, size unit, and a display colour stored as three bytes. ShowColor and
    /// DisplayColorOrIcon are computed from those bytes and marked XmlIgnore, so the colour is held
    /// only as R, G and B.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class ScreenSetChannel : SyncItemBase, IScreenSetChannel
    {
        #region Attributes
        private Guid _setID;
        private double _nominalAngle;
        private double _nominalScreenFrequency;
        private double _screenAngle;
        private double _screenFrequency;
        private double _resolution;
        private DotForm _dotForm;
        private string _filepathname;
        private string _channelName;
        private ScreenSizeUnit _unit;
        /// <summary>
        /// Colour components of the display colour; no alpha is stored.
        /// </summary>
        private Byte _r, _g, _b;
        #endregion

        #region Constructors
        /// <summary>
        /// The name starts empty rather than null, which DisplayColorOrIcon relies on when it
        /// lowercases it; the unit defaults to Microns.
        /// </summary>
        public ScreenSetChannel()
        {
            _channelName = string.Empty;
            _unit = ScreenSizeUnit.Microns;
        }

        /// <summary>
        /// Copies every value from the source. ShowColor and the R, G, B assignments write the same
        /// three bytes.
        /// </summary>
        public ScreenSetChannel(IScreenSetChannel source)
            : this()
        {
            ShowColor = source.ShowColor;

            R = source.R;
            G = source.G;
            B = source.B;
            ChannelName = source.ChannelName;
            NominalScreenAngle = source.NominalScreenAngle;
            NominalScreenFrequency = source.NominalScreenFrequency;
            ScreenAngle = source.ScreenAngle;
            ScreenFrequency = source.ScreenFrequency;
            Unit = source.Unit;
            Resolution = source.Resolution;
            DotForm = source.DotForm;
            FilePathName = source.FilePathName;
            SetID = source.SetID;
        }
        #endregion


        #region IScreenSetChannel Members

        public Guid SetID
        {
            get { return _setID; }
            set { _setID = value; }
        }

        public double NominalScreenAngle
        {
            get { return _nominalAngle; }
            set { _nominalAngle = value; }
        }

        public double NominalScreenFrequency
        {
            get { return _nominalScreenFrequency; }
            set { _nominalScreenFrequency = value; }
        }

        public double ScreenAngle
        {
            get { return _screenAngle; }
            set { _screenAngle = value; }
        }

        public double ScreenFrequency
        {
            get { return _screenFrequency; }
            set { _screenFrequency = value; }
        }

        public double Resolution
        {
            get { return _resolution; }
            set { _resolution = value; }
        }

        public DotForm DotForm
        {
            get { return _dotForm; }
            set { _dotForm = value; }
        }

        public string FilePathName
        {
            get { return _filepathname; }
            set { _filepathname = value; }
        }

        public string ChannelName
        {
            get { return _channelName; }
            set { _channelName = value; }
        }

        public ScreenSizeUnit Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }

        public Byte R
        {
            get { return _r; }
            set { _r = value; }
        }

        public Byte G
        {
            get { return _g; }
            set { _g = value; }
        }

        public Byte B
        {
            get { return _b; }
            set { _b = value; }
        }

        /// <summary>
        /// Each read builds the colour from the stored bytes at full opacity. The setter keeps only
        /// R, G and B, so a half-transparent red reads back fully opaque.
        /// </summary>
        [XmlIgnore]
        public System.Drawing.Color ShowColor
        {
            get { return System.Drawing.Color.FromArgb(_r, _g, _b); }
            set
            {
                _r = value.R;
                _g = value.G;
                _b = value.B;
            }
        }

        [XmlIgnore]
        public object DisplayColorOrIcon
        {
            // Returns the string "MXN" or "MXD" when the channel name starts with those letters in
            // any case, and the display colour otherwise. For example, "mxd Cyan" gives "MXD" and
            // "Black" gives the Color, so callers must handle both a string and a Color.
            get
            {
                object color = System.Drawing.Color.FromArgb(_r, _g, _b);

                if (_channelName.ToLowerInvariant().StartsWith("mxn"))
                    color = "MXN";
                else if (_channelName.ToLowerInvariant().StartsWith("mxd"))
                    color = "MXD";

                return color;
            }
            // Assigned values are discarded; the getter always derives the result from the name
            // and the colour bytes.
            set
            {
                // empty
            }
        }

        /// <summary>
        /// Builds the copy with the copy constructor. Only when sync is true does it then pass the
        /// copy and this instance to SyncReflector.Clone. The new channel is returned in both
        /// cases.
        /// </summary>
        public IScreenSetChannel GetClonedChannel(bool sync)
        {
            ScreenSetChannel clonedChannel = new ScreenSetChannel(this);

            if (sync)
                SyncReflector.Clone(clonedChannel, this);

            return clonedChannel;
        }

        /// <summary>
        /// Sets the actual and nominal angle together in one call.
        /// </summary>
        public void SetScreenAngles(double angle, double nominalAngle)
        {
            _screenAngle = angle;
            _nominalAngle = nominalAngle;
        }

        #endregion

        /// <summary>
        /// True only when every listed value matches exactly, including unit and set id. Doubles
        /// use exact equality, so 15.0 and 15.0000001 differ.
        /// </summary>
        public bool IsEqual(IScreenSetChannel screenSetChannel)
        {
            if (R != screenSetChannel.R ||
                G != screenSetChannel.G ||
                B != screenSetChannel.B ||
                ChannelName != screenSetChannel.ChannelName ||
                DotForm != screenSetChannel.DotForm ||
                FilePathName != screenSetChannel.FilePathName ||
                NominalScreenAngle != screenSetChannel.NominalScreenAngle ||
                NominalScreenFrequency != screenSetChannel.NominalScreenFrequency ||
                Resolution != screenSetChannel.Resolution ||
                ScreenAngle != screenSetChannel.ScreenAngle ||
                ScreenFrequency != screenSetChannel.ScreenFrequency ||
                ShowColor != screenSetChannel.ShowColor ||
                Unit != screenSetChannel.Unit ||
                SetID != screenSetChannel.SetID)
                return false;

            return true;
        }
    }

    /// <summary>
    /// Overwrites seven values of a rip settings object. Output mode, resolution unit and filter
    /// are fixed; antialiasing, its quality, the Photoshop EPS flag and the resolution come from
    /// the application's default settings. Screen set, channels, advanced settings, extra XML and
    /// page layout are left as they were.
    /// </summary>
    public static class RipPropertiesDefaultsSetter
    {
        /// <summary>
        /// Sets the rip mode to direct rip.
        /// Rip Property
        /// - Change Resolution Ulnit To Inches
        /// - Anti-Aliasing and its quality from the settings
        /// - Filter Box
        /// - Do Not Rip Photoshop EPS/DSC Files from the settings
        /// - Resolution from the settings
        /// </summary>
        /// <param name="props">QUARORIO.Caching.Interfaces.IRipProperties</param>
        public static void SetDefaultValues(IRipProperties props)
        {
            props.RipOutputMode = RipOutputMode.DirectRip;
            props.ResoulutionUnit = ResolutionUnit.dpi;
            props.Antialiasing = QUARORIO.CacheStructure.Properties.Settings.Default.Antialiasing;
            props.AntialiasingQuality = QUARORIO.CacheStructure.Properties.Settings.Default.AntialiasingQuality;
            props.AntialiasingFilter = AntialiasFilter.box;
            props.DontRipPhotoshopEps = QUARORIO.CacheStructure.Properties.Settings.Default.DontRipPhotoshopEps;
            props.Resolution = QUARORIO.CacheStructure.Properties.Settings.Default.Resoulution;
        }
    }
    #endregion

    #region Paper Settings

    /// <summary>
    /// JobPaperSettings class.
    /// </summary>
    [Serializable]
    [XmlRoot("PaperSettings")]
    public class JobPaperSettings : SyncItemBase, IJobPaperSettings
    {
        /// <summary>
        /// Fixed length
        /// </summary>
        private bool _fixedLength;

        /// <summary>
        /// Fixed length size value
        /// </summary>
        private double _fixedLengthSize = 1500;

        /// <summary>
        /// Max Fixed length /*By default it is 30000 mm as 30000mm is 30 mtrs which is a practical limit*/
        /// </summary>
        private double _maxFixedLength = 30000;

        /// <summary>
        /// PaperOrientation
        /// </summary>
        private QUARORIO.CP.Printer.PaperOrientation _paperOrientation;

        /// <summary>
        /// HorizontalBorderless flag
        /// </summary>
        private bool _horizontalBorderless;

        /// <summary>
        /// VerticalBorderless flag
        /// </summary>
        private bool _verticalBorderless;

        /// <summary>
        /// TopMargin
        /// </summary>
        private double _topMargin;

        /// <summary>
        /// BottomMargin
        /// </summary>
        private double _bottomMargin;

        /// <summary>
        /// LeftMargin
        /// </summary>
        private double _leftMargin;

        /// <summary>
        /// RightMargin
        /// </summary>
        private double _rightMargin;

        /// <summary>
        /// BorderlessTopMargin
        /// </summary>
        private double _borderlessTopMargin;

        /// <summary>
        /// BorderlessBottomMargin
        /// </summary>
        private double _borderlessBottomMargin;

        /// <summary>
        /// BorderlessLeftMargin
        /// </summary>
        private double _borderlessLeftMargin;

        /// <summary>
        /// BorderlessRightMargin
        /// </summary>
        private double _borderlessRightMargin;

        /// <summary>
        /// PrinterTopMargin
        /// </summary>
        private double _printerTopMargin;

        /// <summary>
        /// PrinterBottomMargin
        /// </summary>
        private double _printerBottomMargin;

        /// <summary>
        /// PrinterLeftMargin
        /// </summary>
        private double _printerLeftMargin;

        /// <summary>
        /// PrinterRightMargin
        /// </summary>
        private double _printerRightMargin;

        /// <summary>
        /// Constructor.
        /// </summary>
        public JobPaperSettings()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="source">Source paper settings to copy parameter values from.</param>
        public JobPaperSettings(IJobPaperSettings source)
        {
            // Copies all seventeen settable values. MaxFixedLength has no setter and keeps 30000
            // from its field initializer, which runs even though this constructor does not chain
            // to the parameterless one.
            FixedLength = source.FixedLength;
            FixedLengthSize = source.FixedLengthSize;
            PaperOrientation = source.PaperOrientation;
            HorizontalBorderless = source.HorizontalBorderless;
            VerticalBorderless = source.VerticalBorderless;
            TopMargin = source.TopMargin;
            BottomMargin = source.BottomMargin;
            LeftMargin = source.LeftMargin;
            RightMargin = source.RightMargin;
            BorderlessTopMargin = source.BorderlessTopMargin;
            BorderlessBottomMargin = source.BorderlessBottomMargin;
            BorderlessLeftMargin = source.BorderlessLeftMargin;
            BorderlessRightMargin = source.BorderlessRightMargin;
            PrinterTopMargin = source.PrinterTopMargin;
            PrinterBottomMargin = source.PrinterBottomMargin;
            PrinterLeftMargin = source.PrinterLeftMargin;
            PrinterRightMargin = source.PrinterRightMargin;
        }

        #region IJobPaperSettings Members

        /// <summary>
        /// Indicates fixed length or no.
        /// </summary>
        public bool FixedLength
        {
            get { return _fixedLength; }
            set { _fixedLength = value; }
        }

        /// <summary>
        /// FixedLengthSize value
        /// </summary>
        public double FixedLengthSize
        {
            // Starts at 1500 from the field initializer. Values are stored exactly as given, with
            // no check against MaxFixedLength.
            get { return _fixedLengthSize; }
            set { _fixedLengthSize = value; }
        }

        /// <summary>
        /// Max fixed length value
        /// </summary>
        public double MaxFixedLength
        {
            // Only the initializer assigns the field, so this always returns 30000. Having no
            // setter, it is also skipped by XmlSerializer.
            get { return _maxFixedLength; }
        }

        /// <summary>
        /// PaperOrientation
        /// </summary>
        public QUARORIO.CP.Printer.PaperOrientation PaperOrientation
        {
            get { return _paperOrientation; }
            set { _paperOrientation = value; }
        }

        /// <summary>
        /// HorizontalBorderless flag
        /// </summary>
        public bool HorizontalBorderless
        {
            get { return _horizontalBorderless; }
            set { _horizontalBorderless = value; }
        }

        /// <summary>
        /// VerticalBorderless flag
        /// </summary>
        public bool VerticalBorderless
        {
            get { return _verticalBorderless; }
            set { _verticalBorderless = value; }
        }

        /// <summary>
        /// TopMargin
        /// </summary>
        public double TopMargin
        {
            get { return _topMargin; }
            set { _topMargin = value; }
        }

        /// <summary>
        /// BottomMargin
        /// </summary>
        public double BottomMargin
        {
            get { return _bottomMargin; }
            set { _bottomMargin = value; }
        }

        /// <summary>
        /// LeftMargin
        /// </summary>
        public double LeftMargin
        {
            get { return _leftMargin; }
            set { _leftMargin = value; }
        }

        /// <summary>
        /// RightMargin
        /// </summary>
        public double RightMargin
        {
            get { return _rightMargin; }
            set { _rightMargin = value; }
        }

        /// <summary>
        /// BorderlessTopMargin
        /// </summary>
        public double BorderlessTopMargin
        {
            get { return _borderlessTopMargin; }
            set { _borderlessTopMargin = value; }
        }

        /// <summary>
        /// BorderlessBottomMargin
        /// </summary>
        public double BorderlessBottomMargin
        {
            get { return _borderlessBottomMargin; }
            set { _borderlessBottomMargin = value; }
        }

        /// <summary>
        /// BorderlessLeftMargin
        /// </summary>
        public double BorderlessLeftMargin
        {
            get { return _borderlessLeftMargin; }
            set { _borderlessLeftMargin = value; }
        }

        /// <summary>
        /// BorderlessRightMargin
        /// </summary>
        public double BorderlessRightMargin
        {
            get { return _borderlessRightMargin; }
            set { _borderlessRightMargin = value; }
        }

        /// <summary>
        /// PrinterTopMargin
        /// </summary>
        public double PrinterTopMargin
        {
            get { return _printerTopMargin; }
            set { _printerTopMargin = value; }
        }

        /// <summary>
        /// PrinterBottomMargin
        /// </summary>
        public double PrinterBottomMargin
        {
            get { return _printerBottomMargin; }
            set { _printerBottomMargin = value; }
        }

        /// <summary>
        /// PrinterLeftMargin
        /// </summary>
        public double PrinterLeftMargin
        {
            get { return _printerLeftMargin; }
            set { _printerLeftMargin = value; }
        }

        /// <summary>
        /// PrinterRightMargin
        /// </summary>
        public double PrinterRightMargin
        {
            get { return _printerRightMargin; }
            set { _printerRightMargin = value; }
        }

        #endregion
    }

    #endregion

    #region Job Element

    /// <summary>
    /// Root of a job's element tree: an id, a file path, an optional layout and channel collection,
    /// and a list of child job elements guarded by a lock on that list. Layout and Channels reach
    /// XML through LayoutSerialize and ChannelsSerialize. No public member of this class exposes
    /// the children to XmlSerializer.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class JobRoot : SyncItemBase, IJobRoot
    {
        string _filepathname;
        ILayout _layout;
        ICollection<IChannel> _channels;
        /// <summary>
        /// Also the lock object for every child edit and snapshot here. It is created once in the
        /// constructor and never replaced in this class, so all locks use the same object.
        /// </summary>
        protected List<IJobElement> _childsList;
        private System.Guid _id;

        #region Constructors

        public JobRoot()
        {
            // Every new root gets a fresh id; the copy constructor then overwrites it with the
            // source's id.
            _id = Guid.NewGuid();
            _childsList = new System.Collections.Generic.List<IJobElement>();
        }

        /// <summary>
        /// A copy keeps the source's ID, so a clone and its source share identity. Layout, channels
        /// and children are rebuilt as new objects.
        /// </summary>
        public JobRoot(IJobRoot source)
            : this()
        {
            ID = source.ID;
            FilePathName = source.FilePathName;

            // A null source layout leaves Layout null.
            if (source.Layout != null)
                Layout = new Layout(source.Layout);

            // A null channel collection stays null; otherwise each channel is rebuilt as a new
            // Channel inside a new List.
            if (source.Channels != null)
            {
                List<IChannel> channels = new List<IChannel>();
                foreach (IChannel channel in source.Channels)
                {
                    channels.Add(new Channel(channel));
                }

                Channels = channels;
            }

            // Reads the source's ReadOnlyChildsList, which for a JobRoot is a copy taken under its
            // lock, so later changes to the source's children do not disturb this loop.
            foreach (IJobElement element in source.ReadOnlyChildsList)
            {
                // The assert only fires in debug builds. In release, a child that is not
                // ICloneable fails at the cast with InvalidCastException.
                System.Diagnostics.Debug.Assert(element is ICloneable);
                _childsList.Add((IJobElement)((ICloneable)element).Clone());
            }
        }
        #endregion


        #region IJobElement Members

        public System.Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public string FilePathName
        {
            get { return _filepathname; }
            set { _filepathname = value; }
        }

        [XmlIgnore]
        public ILayout Layout
        {
            get { return _layout; }
            set { _layout = value; }
        }

        [XmlIgnore]
        public ICollection<IChannel> Channels
        {
            get { return _channels; }
            set { _channels = value; }
        }

        public bool Active
        {
            get { return true; }
        }

        /// <summary>
        /// Delegates to this root's layout, so Layout must be set before calling; the other
        /// element's Layout is passed on unchanged.
        /// </summary>
        public bool Intersects(IJobElement elem)
        {
            return _layout.Intersects(elem.Layout);
        }
        #endregion


        #region IChilds Members

        [XmlIgnore]
        [SyncParentIgnore]
        public System.Collections.Generic.IList<IJobElement> ReadOnlyChildsList
        {
            // Each read returns a new List copied under the lock. Changes to that copy do not
            // affect this root.
            get
            {
                List<IJobElement> list = null;
                lock (_childsList)
                {
                    list = new List<IJobElement>(_childsList);
                }
                return list;
            }
        }

        /// <summary>
        /// Returns the shared list itself, not a copy. Edits through it change this root's children
        /// without taking the lock the other members use.
        /// </summary>
        [XmlIgnore]
        public System.Collections.Generic.IList<IJobElement> ChildsList
        {
            get { return _childsList; }
        }

        /// <summary>
        /// Always returns true; duplicates and null are accepted.
        /// </summary>
        public bool AddChild(IJobElement jobElement)
        {
            lock (_childsList)
            {
                _childsList.Add(jobElement);
            }
            return true;
        }

        /// <summary>
        /// Appends the whole list in order under a single lock, and returns true whenever it
        /// returns.
        /// </summary>
        public bool AddChilds(IList<IJobElement> childs)
        {
            lock (_childsList)
            {
                _childsList.AddRange(childs);
            }
            return true;
        }

        /// <summary>
        /// Removes the first equal entry, as List&lt;T&gt;.Remove does, and reports whether one was
        /// found.
        /// </summary>
        public bool RemoveChild(IJobElement jobElement)
        {
            bool result = false;

            lock (_childsList)
            {
                result = _childsList.Remove(jobElement);
            }

            return result;
        }

        /// <summary>
        /// Stops at the first element that is not found and returns false, keeping the removals
        /// made before it. For example, children [a, b] with input [a, x, b] remove a, stop at x,
        /// keep b and return false. An empty input also returns false.
        /// </summary>
        public bool RemoveChilds(IList<IJobElement> childs)
        {
            bool result = false;

            lock (_childsList)
            {
                foreach (IJobElement element in childs)
                {
                    result = _childsList.Remove(element);
                    if (!result)
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Clears under the lock and always returns true.
        /// </summary>
        public bool RemoveAll()
        {
            lock (_childsList)
            {
                _childsList.Clear();
            }

            return true;
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// The copy constructor rebuilds layout, channels and children, and the copy keeps this
        /// root's ID.
        /// </summary>
        public object Clone()
        {
            return new JobRoot(this);
        }
        #endregion


        #region Layout
        /// <summary>
        /// Each read builds a new wrapper around the current layout. The setter takes value.Node
        /// directly, so after reading, Layout is whatever the wrapper holds.
        /// </summary>
        [XmlElement("Layout")]
        [SyncParentIgnore]
        public InterfaceSerializer<ILayout> LayoutSerialize
        {
            get
            {
                return new InterfaceSerializer<ILayout>(_layout);
            }
            set
            {
                _layout = value.Node;
            }
        }
        #endregion

        #region Channel

        /// <summary>
        /// XML form of Channels under the element name Channels. As with LayoutSerialize, the
        /// setter takes value.Node directly, replacing the current collection.
        /// </summary>
        [XmlElement("Channels")]
        [SyncParentIgnore]
        public CollectionInterfaceSerializer<ICollection<IChannel>, IChannel> ChannelsSerialize
        {
            get
            {
                return new CollectionInterfaceSerializer<ICollection<IChannel>, IChannel>(_channels);
            }
            set
            {
                _channels = value.Node;
            }
        }
        #endregion
    }

    #endregion
}
