/*
 * Holds a coating background setup for an element: an intensity, a background mode, a list of
 * channels and an ID. The copy constructor and SetBackgroundChannelsFromSource take over values
 * from another IBackgroundChannels and wrap each source channel in a new Channel.
 * AddBackgroundChannel, SetChannel and RemoveBackgroundChannel each replace the whole channel
 * list, leaving one channel or none. AddSpotColorVal fills the channels with color values, and
 * Validate reports channels that have none. XML serialization of the channels goes through
 * ChannelsSerialize, because Channels itself is marked XmlIgnore.
 */
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Proxy;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.Tools.QuarorioResult;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.XML;

namespace QUARORIO.CacheStructure
{
    /// <summary>
    /// This class contains basic information about the coatings.
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class BackgroundChannels : SyncItemBase, IBackgroundChannels, ICloneable, IElement, IValidator<IElement>
    {
        private double _intensity;
        private BackgroundModeType _backgroundMode = BackgroundModeType.Printable;
        /// <summary>
        /// Starts as an empty list, so a new instance has no channels rather than null. The
        /// Channels and ChannelsSerialize setters can still assign another collection.
        /// </summary>
        private ICollection<IChannel> _channels = new List<IChannel>();
        private Guid _ID = Guid.Empty;

        public BackgroundChannels()
        {
            // Each new instance gets its own ID. The copy constructor instead keeps the source's
            // ID, so a clone has the same identity as the original.
            _ID = Guid.NewGuid();
        }

        public BackgroundChannels(IBackgroundChannels src)
        {
            // The ID is read through IElement, so the source must also implement IElement or the
            // cast throws InvalidCastException.
            _ID = ((IElement)src).ID;
            _intensity = src.Intensity;
            _backgroundMode = src.BackgroundMode;

            // A new list of new Channel objects is built, so adding or removing channels here does
            // not change the source's collection. A null source collection yields an empty list.
            var chs = new List<IChannel>();
            if (src.Channels != null)
            {
                foreach (var c in src.Channels)
                {
                    var ch = new Channel(c);
                    chs.Add(ch);
                }
            }

            _channels = chs;
        }

        /// <summary>
        /// Does the same as the copy constructor but keeps this instance's own ID. It always
        /// reports success.
        /// </summary>
        public IQuarorioResult SetBackgroundChannelsFromSource(IBackgroundChannels src)
        {
            _intensity = src.Intensity;
            _backgroundMode = src.BackgroundMode;

            var chs = new List<IChannel>();
            if (src.Channels != null)
            {
                foreach (var c in src.Channels)
                {
                    var ch = new Channel(c);
                    chs.Add(ch);
                }
            }

            _channels = chs;

            return QuarorioResultFactory.GetSuccess();
        }
        #region IBackgroundChannels Members
        /// <summary>
        /// Gets or sets the intensity.
        /// </summary>
        public double Intensity
        {
            get { return _intensity; }
            set { _intensity = value; }
        }
        /// <summary>
        /// Gets or sets the background visualization mode.
        /// </summary>
        /// <value>The background mode.</value>
        public BackgroundModeType BackgroundMode
        {
            get { return _backgroundMode; }
            set { _backgroundMode = value; }
        }

        /// <summary>
        /// Gets or sets the channels.
        /// </summary>
        [XmlIgnore]
        public ICollection<IChannel> Channels
        {
            get { return _channels; }
            set { _channels = value; }
        }

        /// <summary>
        /// The getter wraps the current list in a new serializer on every read. The setter replaces
        /// the list only when the deserialized Node is non-null; otherwise the existing channels
        /// stay.
        /// </summary>
        [XmlElement("BackgroundChannels")]
        [SyncParentIgnore]
        public CollectionInterfaceSerializer<ICollection<IChannel>, IChannel> ChannelsSerialize
        {
            set
            {
                if (value.Node != null)
                {
                    _channels = value.Node;
                }
            }
            get { return new CollectionInterfaceSerializer<ICollection<IChannel>, IChannel>(_channels); }
        }

        /// <summary>
        /// Discards any existing channels and installs a single spot channel with an empty ColorVal
        /// list. It also sets the mode to Ink and the intensity to 100. Until AddSpotColorVal adds
        /// values, Validate reports this channel as an error because its list is empty.
        /// </summary>
        public IQuarorioResult AddBackgroundChannel()
        {
            var cols = new List<IChannel>();
            var channel = new Channel();
            channel.ChannelName = Resources.CoatingChannel;
            channel.ColorDefinition.ChannelColor = ChannelType.Spot;
            channel.ColorDefinition.ColorVal = new List<ColorVal>();
            channel.ColorDefinition.FoundInDB = false;
            channel.ColorDefinition.WithPrinterCalibration = true;
            channel.ColorDefinition.CombineType = SpotCombineType.ctAdd;
            cols.Add(channel);
            _channels = cols;

            _backgroundMode = BackgroundModeType.Ink;
            _intensity = 100;
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult AddSpotColorVal(string ink)
        {
            // Every entry is cast to Channel, so an IChannel of another type throws
            // InvalidCastException. Each call appends five values: zero cyan, magenta, yellow and
            // black, plus a spot value of 100 for the given ink. Calling it twice therefore leaves
            // ten values per channel.
            foreach (Channel cols in _channels)
            {
                cols.ColorDefinition.ChannelColor = ChannelType.Spot;
                if (cols.ColorDefinition.ColorVal == null)
                    cols.ColorDefinition.ColorVal = new List<ColorVal>();
                cols.ColorDefinition.ColorVal.Add(new ColorVal(ChannelType.Cyan, 0));
                cols.ColorDefinition.ColorVal.Add(new ColorVal(ChannelType.Magenta, 0));
                cols.ColorDefinition.ColorVal.Add(new ColorVal(ChannelType.Yellow, 0));
                cols.ColorDefinition.ColorVal.Add(new ColorVal(ChannelType.Black, 0));
                var colorVal = new ColorValForLayer(ChannelType.Spot, 100);
                colorVal.Ink = ink;
                cols.ColorDefinition.ColorVal.Add(colorVal);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Replaces the list with one new Channel built from srcChannel. Its name is overridden
        /// with the coating channel resource, and the mode and intensity are left as they are.
        /// </summary>
        public IQuarorioResult SetChannel(IChannel srcChannel)
        {
            var cols = new List<IChannel>();
            var channel = new Channel(srcChannel);
            channel.ChannelName = Resources.CoatingChannel;
            cols.Add(channel);
            _channels = cols;

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Removes the background channel.
        /// </summary>
        /// <returns>The result of the operation.</returns>
        public IQuarorioResult RemoveBackgroundChannel()
        {
            // A fresh empty list is assigned rather than clearing the old one, so a collection
            // obtained earlier from Channels keeps its entries.
            var cols = new List<IChannel>();
            _channels = cols;

            _backgroundMode = BackgroundModeType.PrintAllway;
            _intensity = 0;

            return QuarorioResultFactory.GetSuccess();
        }
        #endregion

        #region IValidator<IElement> Members
        /// <summary>
        /// Checks this instance's channels but attributes every error to the passed element. Each
        /// channel whose ColorDefinition exists but has a null or empty ColorVal list adds its own
        /// ValidationResult with one error. Channels without a ColorDefinition are skipped. The
        /// return value is always success, so errors are visible only in valResults, which must be
        /// non-null whenever an error is found.
        /// </summary>
        public QUARORIO.CPTypes.QuarorioResult.IQuarorioResult Validate(IElement element, ref IList<IValidatorResult<IElement>> valResults)
        {
            if (Channels != null)
            {
                foreach (var ch in Channels)
                {
                    if (ch.ColorDefinition != null)
                    {
                        if (ch.ColorDefinition.ColorVal == null || ch.ColorDefinition.ColorVal.Count == 0)
                        {
                            var error = new BackgroundChannelsError<IElement>(element);
                            var valRes = new ValidationResult<IElement>(element, UpdateGroup.Error);
                            valResults.Add(valRes);
                            valRes.errors.Add(error);
                        }
                    }
                }
            }

            return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();
        }

        public Validatorgroup Group => Validatorgroup.No;

        #endregion

        #region ICloneable Members
        object ICloneable.Clone()
        {
            // Cloning goes through the copy constructor, so the clone shares this ID and gets its
            // own channel list.
            var edual = new BackgroundChannels(this);
            return edual;
        }

        #endregion

        #region Inner classes
        /// <summary>
        /// BackgroundChannels error class
        /// </summary>
        /// <typeparam name="T">Type parameter</typeparam>
        [Serializable]
        public class BackgroundChannelsError<T> : ErrorBase<T> where T : IElement
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="BackgroundChannelsError&lt;T&gt;"/> class.
            /// </summary>
            /// <param name="item">The item.</param>
            public BackgroundChannelsError(T item)
                : base(item)
            {
                // Fixed classification: the BackgroundChannels group, rank Error, priority 1.
                _groupID = UpdateGroup.BackgroundChannels;
                _msgRank = UIErrorUpdater.MsgRank.Error;
                _description = "internal message: invalid color values";
                _priority = 1;
                _item = item;
            }
        }
        #endregion

        /// <summary>
        /// Not serialized. XmlSerializer creates instances through the parameterless constructor,
        /// so a deserialized instance carries a newly generated ID unless it is set afterwards.
        /// </summary>
        [XmlIgnore]
        public Guid ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
    }
}
