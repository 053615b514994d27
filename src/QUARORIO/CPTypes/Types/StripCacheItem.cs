/*
 * Describes one cached strip: its identifiers, source file paths, physical size and unit, type,
 * screening name and colour channels. It also holds an optional lock stream and XML text that
 * callers attach. The constructors fix most values, and the one-bit state is derived once from the
 * first one-bit file path. The static helpers build channel lists, either a default four-channel
 * process set or one read from a strip's XML. The nested channel classes carry each channel's
 * colour and, when descreening data exists, its screen parameters.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using QUARORIO.CPTypes.Classes;
using QUARORIO.Tools.XML;
using System.IO;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.CPTypes.Types
{
    public class StripCacheItem
    {
        #region Variables
        private Guid _stripID;
        private Guid _measDevID;
        private string _name;
        private string _filePathName;
        private string _filePathNamePdf;
        private double _width;
        private double _height;
        private LengthUnit _unit;
        private string _xml;
        private StripType _stripType;
        /// <summary>
        /// Held as assigned; this class neither opens nor disposes the stream.
        /// </summary>
        private FileStream _lockStream;
        private bool _userDefined;
        private Guid _contextId = Guid.Empty;
        private string _proofControlDefinitionFilePathName;
        private string _screeningType;
        private string _firstOneBitFile;
        private bool _isOneBit;
        /// <summary>
        /// Stored by reference, not copied, so changes made through the caller's list show here.
        /// After the parameterless constructor it is null, and ChannelCount then throws
        /// NullReferenceException.
        /// </summary>
        private List<StripCacheChannel> _channels;
        #endregion

        /// <summary>
        /// Leaves every field at its default, including a null channel list and a false IsOneBit.
        /// </summary>
        public StripCacheItem()
        {
        }

        public StripCacheItem(Guid id, Guid measDevID, string name, string filePathName, string filePathNamePdf, double width,
                              double height, LengthUnit unit, StripType type, bool userDefined,
                              string proofControlDefinitionFilePathName, string screeningType, List<StripCacheChannel> channels, string firstOneBitFile)
        {
            _stripID = id;
            _measDevID = measDevID;
            _name = name;
            _filePathName = filePathName;
            _filePathNamePdf = filePathNamePdf;
            _width = width;
            _height = height;
            _unit = unit;
            _stripType = type;
            _userDefined = userDefined;
            _proofControlDefinitionFilePathName = proofControlDefinitionFilePathName;
            _screeningType = screeningType;
            _channels = channels;

            _firstOneBitFile = firstOneBitFile;
            // Derived once here. Because FirstOneBitFile has no setter, the flag cannot drift from
            // the path later.
            _isOneBit = !string.IsNullOrEmpty(firstOneBitFile);
        }

        /// <summary>
        /// Same as the main constructor, then sets the context ID; without this constructor or the
        /// ContextID setter it stays Guid.Empty.
        /// </summary>
        public StripCacheItem(Guid id, Guid measDevID, string name, string filePathName, string filePathNamePDF, double width, double height, LengthUnit unit,
                              StripType type, bool userDefined, Guid contextId, string proofControlDefinitionFilePathName, string screeningType, List<StripCacheChannel> channels, string firstOneBitFile)
            :
                this(id, measDevID, name, filePathName, filePathNamePDF, width, height, unit, type, userDefined, proofControlDefinitionFilePathName, screeningType, channels, firstOneBitFile)
        {
            _contextId = contextId;
        }

        public string Xml
        {
            get => this._xml;
            set => this._xml = value;
        }

        public FileStream LockStream
        {
            get => this._lockStream;
            set => this._lockStream = value;
        }

        public string FilePathName
        {
            get => this._filePathName;
            set => this._filePathName = value;
        }

        public string FirstOneBitFile
        {
            get => this._firstOneBitFile;
        }

        public bool IsOneBit
        {
            get => this._isOneBit;
        }

        public string FilePathNamePDF
        {
            get => this._filePathNamePdf;
            set => this._filePathNamePdf = value;
        }

        public string ProofControlDefinitionFilePathName
        {
            get => this._proofControlDefinitionFilePathName;
            set => this._proofControlDefinitionFilePathName = value;
        }

        public double Width
        {
            get => this._width;
        }

        public double Height
        {
            get => this._height;
        }
        
        public LengthUnit Unit
        {
            get => this._unit;
        }

        public Guid ID
        {
            get => this._stripID;
            set => this._stripID = value;
        }

        public string Name
        {
            get => this._name;
            set => this._name = value;
        }

        public Guid MeasDevID
        {
            get => this._measDevID;
        }

        public StripType Type
        {
            get => this._stripType;
        }

        public bool UserDefined
        {
            get => this._userDefined;
        }

        public Guid ContextID
        {
            get => this._contextId;
            set => this._contextId = value;
        }

        /// <summary>
        /// Returns the screening of the strip as string.
        /// If it returns an empty string the strip will not be used for screening the job.
        /// </summary>
        public string Screening
        {
            get => this._screeningType;
            set => this._screeningType = value;
        }

        /// <summary>
        /// Gets the count of channels
        /// </summary>
        public int ChannelCount
        {
            get => _channels.Count;
        }

        public List<StripCacheChannel> Channels { get => _channels; }

        /// <summary>
        /// Returns a new list on each call, so one caller's changes do not reach another. The four
        /// entries are cyan, magenta, yellow and black, with empty colour names.
        /// </summary>
        public static List<StripCacheChannel> GetDefaultStripChannels()
        {
            return new List<StripCacheChannel>()
            {
                new StripCacheChannel("ch_cyan", ChannelType.cCyan, string.Empty),
                new StripCacheChannel("ch_magenta", ChannelType.cMagenta, string.Empty),
                new StripCacheChannel("ch_yellow", ChannelType.cYellow, string.Empty),
                new StripCacheChannel("ch_black", ChannelType.cBlack, string.Empty)
            };
        }


        /// <summary>
        /// Starts at the node found at Params/Preview/Images/Channels and walks the following
        /// siblings while each is named Channels, so the first sibling with any other name ends the
        /// list. Each channel's name is its color text, e.g. cCyan, unlike the ch_cyan names of the
        /// default channels.
        /// </summary>
        public static List<StripCacheChannel> ReadStripChannels(XmlNode stripNode)
        {
            var channelValues = new List<StripCacheChannel>();

            var channelsNode = XmlTool.GetXmlNode(stripNode, @"Params/Preview/Images/Channels");

            while (channelsNode != null && channelsNode.Name == "Channels")
            {
                var colorString = XmlTool.ReadXmlNode(channelsNode, "color");
                var color = ChannelType.cSpot3;
                var colorName = string.Empty;
                // Enum.TryParse is case-sensitive here, and a color that does not parse skips just
                // that element. TryParse always overwrites the cSpot3 initial value.
                if (!Enum.TryParse(colorString, out color))
                {
                    channelsNode = channelsNode.NextSibling;
                    continue;
                }

                // Only cSpot3 channels read a colour name from their Spotcolor child; all other
                // channels keep an empty name.
                if (color == ChannelType.cSpot3)
                    colorName = XmlTool.ReadXmlNode(XmlTool.GetXmlNode(channelsNode, "Spotcolor"), "colorName");

                StripCacheChannel channelItem = null;
                var ScreeningNode = XmlTool.GetXmlNode(channelsNode, "Descreening");
                // A Descreening child makes a screened channel. Its numbers go through XmlConvert,
                // so they must be in invariant XML form, e.g. 150.5. A missing or unknown enum
                // text makes Enum.Parse throw out of the method, ending the whole read.
                if (ScreeningNode != null)
                {
                    var ScreeningFreqstring = XmlConvert.ToDouble(XmlTool.ReadXmlNode(ScreeningNode, "ScreenFreq")); // in float format
                    var ScreeningAnglestring = XmlConvert.ToDouble(XmlTool.ReadXmlNode(ScreeningNode, "ScreenAngle"));
                    var FreqUnitTypestring = (ScreenSizeUnit)Enum.Parse(typeof(ScreenSizeUnit), XmlTool.ReadXmlNode(ScreeningNode, "FreqUnit"));
                    // Go by the types: the ScreenType element yields the ScreenState passed as
                    // screenType, and ModeOfLastSearch yields the SearchMode passed as
                    // hfSearchModeType, whatever the local names suggest.
                    var HfSearchModeTypetring = (ScreenState)Enum.Parse(typeof(ScreenState), XmlTool.ReadXmlNode(ScreeningNode, "ScreenType"));
                    var ScreenTypeValuestring = (SearchMode)Enum.Parse(typeof(SearchMode), XmlTool.ReadXmlNode(ScreeningNode, "ModeOfLastSearch"));

                    channelItem = new ScreenedStripCacheChannel(colorString, color, colorName, ScreeningFreqstring, ScreeningAnglestring, FreqUnitTypestring, HfSearchModeTypetring, ScreenTypeValuestring);
                }
                else
                {
                    channelItem = new StripCacheChannel(colorString, color, colorName);
                }

                channelValues.Add(channelItem);

                // Advancing on every path, including the skip above, is what lets the loop end.
                channelsNode = channelsNode.NextSibling;
            }
            return channelValues;
        }

        /// <summary>
        /// Read-only channel description; the properties have no setters, so values are fixed at
        /// construction, and the parameterless constructor leaves all of them at their defaults.
        /// </summary>
        public class StripCacheChannel
        {
            #region ColorValue Variable
            private string _channelName;
            private string _colorName;
            private ChannelType _channelType;
            #endregion
            public StripCacheChannel()
            { }

            public StripCacheChannel(string channelName, ChannelType channelType, string colorName)
            {
                _channelType = channelType;
                _colorName = colorName;
                _channelName = channelName;
            }

            public string ChannelName
            {
                get => this._channelName;
            }
            public string ColorName
            {
                get => this._colorName;
            }

            public ChannelType ChannelType
            {
                get => this._channelType;
            }
        }

        /// <summary>
        /// Carries the descreening values that ReadStripChannels reads. It is returned in the same
        /// list as plain channels, so callers tell the two apart by type.
        /// </summary>
        public class ScreenedStripCacheChannel : StripCacheChannel
        {
            #region ScreenValue Variables
            private double _screenFreq;
            private double _screenAngle;
            private ScreenSizeUnit _freqUnitType;
            private ScreenState _screenType;
            private SearchMode _hfSearchModeType;
            #endregion
            public ScreenedStripCacheChannel(string channelName, ChannelType channelType, string colorName, double screenFreq, double screenAngle, ScreenSizeUnit freqUnitType, ScreenState screenType, SearchMode hfSearchModeType)
                : base(channelName, channelType, colorName)
            {
                _screenFreq = screenFreq;
                _screenAngle = screenAngle;
                _freqUnitType = freqUnitType;
                _screenType = screenType;
                _hfSearchModeType = hfSearchModeType;
            }

            public double ScreenFreq
            {
                get => this._screenFreq;
            }
            public double ScreenAngle
            {
                get => this._screenAngle;
            }
            public ScreenSizeUnit FreqUnitType
            {
                get => this._freqUnitType;
            }
            public ScreenState ScreenType
            {
                get => this._screenType;
            }
            public SearchMode HfSearchModeType
            {
                get => this._hfSearchModeType;
            }
        }
    }
}
