using System;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CP.Channels.Model
{
    /// <seealso cref="IChannel" />
    /// <seealso cref="ICloneable" />
    /// <seealso cref="IComparable" />
    internal class ChannelModel : IChannel, ICloneable, IComparable
    {
        #region Member Variables

        /// <summary>
        /// Defaults to Guid.Empty when built with the parameterless constructor; only the copy
        /// constructor or the ID setter assigns it.
        /// </summary>
        private Guid _id;
        private string _channelName;
        private IColorDefinitionAdmin _colorDefinition;
        private IColorDefinitionAdmin _cxfColorDefinition;
        private bool _enabled;
        private bool _inverted;
        private IScreenInfo _screenInfo;
        private bool _isMultiICC;
        private string _multiICCChannelName;
        private ChannelEnabledChanged _enableChanged;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelModel"/> class.
        /// </summary>
        public ChannelModel()
        {
            // Starts with an Unknown, unnamed color definition so ColorDefinition is never null on
            // a fresh model; the CxF definition stays null.
            _colorDefinition = new ColorDefinitionModel();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelModel"/> class with property values copied from an object 
        /// that implements the <see cref="IChannel"/> interface.
        /// </summary>
        /// <param name="channel">The channel.</param>
        public ChannelModel(IChannel channel)
        {
            // Copies every field of the source channel, including its pending EnabledChanged
            // state, so a clone reports the same pending change as its source.
            _id = channel.ID;
            _channelName = channel.ChannelName;
            // The color definition is deep-copied, so edits on this model do not reach the source
            // channel's definition.
            _colorDefinition = new ColorDefinitionModel(channel.ColorDefinition);
            // The CxF definition is optional; it is copied only when present and otherwise left
            // null.
            if (channel.CxFColorDefinition != null)
            {
                _cxfColorDefinition = new QUARORIO.CPTypes.ColorDefinition.ColorDefinition(channel.CxFColorDefinition);
            }
            // A Cut channel needs the cut-specific definition type, so the plain copy made above
            // is replaced. The source definition must then implement ICutColorDefinition, or the
            // casts below throw InvalidCastException.
            if (_colorDefinition.ChannelColor == QUARORIO.BasicTypes.Types.ChannelType.Cut)
            {
                CutColorDefinitionModel cutColorDefinition = new CutColorDefinitionModel(channel.ColorDefinition);
                cutColorDefinition.CutDescription = ((ICutColorDefinition)channel.ColorDefinition).CutDescription;
                cutColorDefinition.CutEnabled = ((ICutColorDefinition)channel.ColorDefinition).CutEnabled;
                this.ColorDefinition = cutColorDefinition;
            }
            _enabled = channel.Enabled;
            _inverted = channel.Inverted;
            // ScreenInfo is taken as the same reference, not copied, so both models share it.
            _screenInfo = channel.ScreenInfo;
            _isMultiICC = channel.IsMultiICC;
            _multiICCChannelName = channel.MultiICCChannelName;
            _enableChanged = channel.EnabledChanged;
        }

        #endregion

        #region Getters and Setters

        /// <summary>
        /// Gets or sets the ID 
        /// of the channel.
        /// </summary>
        /// <value>The I d.</value>
        public Guid ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                // Any edit other than Enabled clears the pending enable/disable state, so
                // EnabledChanged only reflects an Enabled write that came last.
                _enableChanged = ChannelEnabledChanged.NoChange;
            }
        }

        /// <summary>
        /// Gets or sets the name 
        /// of the channel.
        /// </summary>
        /// <value>The name of the channel.</value>
        public string ChannelName
        {
            get
            {
                return _channelName;
            }
            set
            {
                _channelName = value;
                _enableChanged = ChannelEnabledChanged.NoChange;
            }
        }

        /// <summary>
        /// Gets or sets the color definition 
        /// of the channel.
        /// </summary>
        /// <value>The color definition.</value>
        public IColorDefinitionAdmin ColorDefinition
        {
            get
            {
                return _colorDefinition;
            }
            set
            {
                _colorDefinition = value;
            }
        }

        /// <summary>
        /// Gets or sets the CxF color definition.
        /// </summary>
        /// <value>The CxF color definition.</value>
        public IColorDefinitionAdmin CxFColorDefinition
        {
            get
            {
                return _cxfColorDefinition;
            }
            set
            {
                _cxfColorDefinition = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ChannelModel"/> is enabled for processing.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                // Compares against the current value before storing. Writing the same value
                // records UNCHANGED, so setting Enabled twice to true leaves no pending change.
                if (Enabled != value)
                {
                    // false records TO_DISABLE and true records TO_ENABLE, which tells callers
                    // which process to run.
                    _enableChanged = (value == false) ? ChannelEnabledChanged.FromEnable2Disable : ChannelEnabledChanged.FromDisable2Enable;
                }
                else
                {
                    _enableChanged = ChannelEnabledChanged.NoChange;
                }

                _enabled = value;
            }
        }

        /// <summary>
        /// Gets the type of change to the <see cref="Enabled"/> property. This is useful 
        /// in determining which process 
        /// to run when this property has been modified.
        /// </summary>
        /// <value>The enabled changed.</value>
        public ChannelEnabledChanged EnabledChanged
        {
            get
            {
                return _enableChanged;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ChannelModel"/> is inverted.
        /// </summary>
        /// <value><c>true</c> if inverted; otherwise, <c>false</c>.</value>
        public bool Inverted
        {
            get
            {
                return _inverted;
            }
            set
            {
                _inverted = value;
                // Inverting counts as a non-enable edit and clears any pending enable/disable
                // state.
                _enableChanged = ChannelEnabledChanged.NoChange;
            }
        }

        /// <summary>
        /// Gets the information about a halftone/screen.
        /// </summary>
        /// <value>The information about the halftone.</value>
        public IScreenInfo ScreenInfo
        {
            get
            {
                return _screenInfo;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is a Multi ICC channel.
        /// </summary>
        /// <value><c>true</c> if this instance is multi ICC; otherwise, <c>false</c>.</value>
        public bool IsMultiICC
        {
            get
            {
                return _isMultiICC;
            }
        }

        /// <summary>
        /// Gets the name of the Multi ICC channel.
        /// </summary>
        /// <value>The name of the multi ICC channel.</value>
        public string MultiICCChannelName
        {
            get
            {
                return _multiICCChannelName;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adding information about the halftone/screen is not supported by this model.
        /// </summary>
        public bool AddScreenInfo()
        {
            // Screen info is read-only on this model; callers must not rely on adding or removing
            // it here.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Removing information about the halftone/screen is not supported by this model.
        /// </summary>
        public bool DeleteScreenInfo()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns the deep copy of this object.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The copy constructor does the deep copy, so anything it skips is also missing from
            // the clone.
            return new ChannelModel(this);
        }

        /// <summary>
        /// Compares the current object with another object of the same type.
        /// </summary>
        /// <param name="obj">An object to compare with this object.</param>
        /// <returns>
        /// A 32-bit signed integer that indicates the relative order of the objects being compared. 
        /// The return value has the following meanings: Value Meaning Less than zero This object is less than the <paramref name="obj"/> parameter.Zero This object is equal to <paramref name="obj"/>. Greater than zero This object is greater than <paramref name="obj"/>.
        /// </returns>
        /// <exception cref="ArgumentException">object is not a ChannelModel</exception>
        public int CompareTo(object obj)
        {
            // Only ChannelModel instances are comparable; any other type, including null, ends in
            // ArgumentException.
            ChannelModel cm = obj as ChannelModel;
            if (cm != null)
            {
                //Multi ICC channels are always at the end
                if (ChannelName.StartsWith("Multi ICC: ") && !cm.ChannelName.StartsWith("Multi ICC: "))
                {
                    return 1;
                }
                if (!ChannelName.StartsWith("Multi ICC: ") && cm.ChannelName.StartsWith("Multi ICC: "))
                {
                    return -1;
                }

                // Two Multi ICC channels are ordered by name alone. If their names are equal, they
                // fall through to the channel-type comparison below.
                if (ChannelName.StartsWith("Multi ICC: ") && cm.ChannelName.StartsWith("Multi ICC: ") && ChannelName.CompareTo(cm.ChannelName) != 0)
                {
                    return ChannelName.CompareTo(cm.ChannelName);
                }

                // Other channels sort by their channel type's enum value first, then by name. For
                // example, two Spot channels named "B" and "A" order as "A", "B".
                if (this.ColorDefinition.ChannelColor.CompareTo(cm.ColorDefinition.ChannelColor) != 0)
                {
                    return ColorDefinition.ChannelColor.CompareTo(cm.ColorDefinition.ChannelColor);
                }
                else if (this.ChannelName.CompareTo(cm.ChannelName) != 0)
                {
                    // string.CompareTo is culture-sensitive, so name order can depend on the
                    // current culture.
                    return ChannelName.CompareTo(cm.ChannelName);
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                throw new ArgumentException("object is not a ChannelModel");
            }
        }
        #endregion
    }
}
