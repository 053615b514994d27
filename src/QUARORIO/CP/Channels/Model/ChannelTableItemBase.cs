using System.Collections.Generic;
using System.Drawing;
using QUARORIO.CP.Channels.Interfaces;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Printer.Cutting;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Cut;
using QUARORIO.CPTools.Controls.Properties;

namespace QUARORIO.CP.Channels.Model
{
    /// <seealso cref="IChannelTableItem" />
    internal class ChannelTableItemBase : IChannelTableItem
    {        
        #region Private Variables
        /// <summary>
        /// The wrapped channel is shared, not copied, so edits made through this row change the
        /// caller's channel directly.
        /// </summary>
        protected IChannel _channel;
        /// <summary>
        /// Set only by the ColorDef setter. It stays true until a caller resets it through
        /// IsColorChanged.
        /// </summary>
        protected bool _isColorChanged;
        /// <summary>
        /// Set by Enable, Invert and Gradation writes, even when the written value does not differ,
        /// and never cleared here.
        /// </summary>
        protected bool _isChannelChanged;
        protected IList<ColorComboItemModel> _colorComboBoxItems;
        protected IList<GradationComboItemModel> _gradationComboBoxItems;
        protected IChannel _relatedProfileOrDBChannel;
        protected bool _sortPossibilities;
        /// <summary>
        /// null means calibration is unknown; CalibratedImage then shows a blank image instead of a
        /// finished or cancelled icon.
        /// </summary>
        protected bool? _isCalibrated;
        /// <summary>
        /// null by default; only subclasses such as the cut row supply an icon.
        /// </summary>
        protected Image _alternateColorImage;
        protected readonly bool _showGradationCombo;
        #endregion Private Variables

        #region Constructors
        public ChannelTableItemBase(IChannel channel, IList<ColorComboItemModel> colorComboBoxItems, IList<GradationComboItemModel> gradationComboBoxItems, bool showGradationCombo)
        {
            _channel = channel;
            _colorComboBoxItems = colorComboBoxItems;
            _gradationComboBoxItems = gradationComboBoxItems;
            _alternateColorImage = null;
            _showGradationCombo = showGradationCombo;
        }
        #endregion Constructors
        #region Getters and Setters

        public virtual IChannel RelatedProfileOrDBChannel
        {
            set
            {
                _relatedProfileOrDBChannel = value;
            }
            get
            {
                return _relatedProfileOrDBChannel;
            }
        }


        public bool SortPossibilities
        {
            get
            {
                return _sortPossibilities;
            }
            set
            {
                _sortPossibilities = value;
            }
        }


        /// <summary>
        /// Gets the content for the select color combobox.
        /// </summary>
        /// <value>The color combobox callback.</value>
        public virtual IList<ColorComboItemModel> ColorComboBoxItems
        {
            get
            {
                return _colorComboBoxItems;
            }
        }


        public virtual IList<GradationComboItemModel> GradationComboBoxItems
        {
            get
            {
                return _gradationComboBoxItems;
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IChannelTableItem"/> is enabled or disabled.
        /// </summary>
        /// <value><c>true</c> if enable; otherwise, <c>false</c>.</value>
        public virtual bool Enable
        {
            set
            {
                // Goes through IChannel.Enabled, so a ChannelModel also records its
                // TO_ENABLE/TO_DISABLE state.
                _channel.Enabled = value;
                _isChannelChanged = true;
            }
            get
            {
                return _channel.Enabled;
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IChannelTableItem"/> is invert.
        /// </summary>
        /// <value><c>true</c> if invert; otherwise, <c>false</c>.</value>
        public virtual bool Invert
        {
            set
            {
                _channel.Inverted = value;
                _isChannelChanged = true;
            }
            get
            {
                return _channel.Inverted;
            }
        }


        /// <summary>
        /// Gets the printing order for this <see cref="IChannelTableItem"/>.
        /// </summary>
        /// <value>The print order.</value>
        public virtual string PrintOrder
        {
            get
            {
                return _channel.ColorDefinition.PrintOrder.ToString();
            }
        }


        /// <summary>
        /// Gets the printing order for this <see cref="IChannelTableItem"/>.
        /// </summary>
        /// <value>The print order int.</value>
        public virtual int PrintOrderInt
        {
            get
            {
                return _channel.ColorDefinition.PrintOrder;
            }
        }


        /// <summary>
        /// Gets the display channel name.
        /// </summary>
        /// <value>The display name.</value>
        public virtual string ChannelDisplayName
        {
            get { return _channel.ChannelName; }
        }


        /// <summary>
        /// Gets the display name for the color of the channel.
        /// </summary>
        /// <value>The display name.</value>
        public virtual string ColorDisplayName
        {
            get 
            {
                // Unmanaged spot colors show the base name taken from the composed color name,
                // wrapped in a localized prefix format.
                if (QUARORIO.CPTypes.SpotColors.SpotDbType.UNMANAGED == _channel.ColorDefinition.SpotColorDbType)
                {
                    string defaultMxProofSpaceName = string.Empty;
                    string sessionDBName = string.Empty;
                    bool isTintValue = false;

                    // Only the base name is used; the other out values are discarded.
                    string baseChannelName = InkColorDomainFactory.DeComposeCannelString(_channel.ColorDefinition.ColorName, 
                                                                                         out defaultMxProofSpaceName, 
                                                                                         out sessionDBName, 
                                                                                         out isTintValue);

                    return string.Format(Resources.ColorManagement_Channel_MxUnmanagedNamePrefix, baseChannelName);
                }
                else
                {
                    // A tint shows the name of its related profile or database channel, so
                    // RelatedProfileOrDBChannel must be set before a tint row is displayed, or a
                    // NullReferenceException follows.
                    if (_channel.ColorDefinition.ColorType != QUARORIO.CPTypes.ColorDefinition.ColorDefinition.colorType.TINT)
                        return _channel.ColorDefinition.ColorName;
                    else
                        return _relatedProfileOrDBChannel.ChannelName;
                }
            }
        }


        /// <summary>
        /// Gets or sets the color def.
        /// </summary>
        /// <value>The color def.</value>
        public virtual IColorDefinitionAdmin ColorDef
        {
            set
            {
                // Replaces the whole definition object on the channel. Edits made to the previous
                // definition instance no longer apply.
                _channel.ColorDefinition = value;
                _isColorChanged = true;
            }
            get
            {
                return _channel.ColorDefinition;
            }
        }


        /// <summary>
        /// Gets the channel.
        /// </summary>
        /// <value>The channel.</value>
        public virtual IChannel Channel
        {
            get { return _channel; }
        }


        public virtual IChannel Gradation
        {
            set
            {
                // Only the gradation string is taken from the given channel; its other color
                // settings are ignored. The value must not be null.
                _channel.ColorDefinition.Gradation = value.ColorDefinition.Gradation;
                _isChannelChanged = true;
            }
            get
            {
                // Returns the wrapped channel itself, so the getter and setter are not symmetric.
                return _channel;
            }
        }


        /// <summary>
        /// Gets the calibrated image for this <see ref="ChannelTableItem"/>.
        /// </summary>
        /// <value>The calibrated image.</value>
        public virtual Image CalibratedImage
        {
            get
            {
                // Unset calibration falls through to the blank image.
                if (_isCalibrated != null)
                {
                    return ((bool)_isCalibrated) ? Resources.Infostatus_finished_small : Resources.Infostatus_cancelled_small;
                }

                return Resources.ChannelTableItemCut_White_image;                    
            }
        }


        /// <summary>
        /// Gets the alternate color image for the channel
        /// </summary>
        /// <value>The alternate color image.</value>
        public virtual Image AlternateColorImage
        {
            get
            {
                return _alternateColorImage;
            }
        }


        public bool? IsCalibrated
        {
            set
            {
                _isCalibrated = value;
            }
        }



        /// <summary>
        /// Gets or sets whether the user has changed the channel color
        /// </summary>
        /// <value><c>true</c> if this instance is color changed; otherwise, <c>false</c>.</value>
        public bool IsColorChanged
        {
            get
            {
                return _isColorChanged;
            }
            set
            {
                _isColorChanged = value;
            }
        }


        /// <summary>
        /// Gets or sets whether the user has changed the channel
        /// </summary>
        /// <value><c>true</c> if this instance is color changed; otherwise, <c>false</c>.</value>
        public bool IsChannelChanged
        {
            get
            {
                return _isChannelChanged;
            }
            set
            {
                _isChannelChanged = value;
            }
        }


        /// <summary>
        /// Gets a value indicating whether a gradation field
        /// should be displayed to the user to indicate the
        /// curve.
        /// </summary>
        /// <value><c>true</c> if [display gradation]; otherwise, <c>false</c>.</value>
        public virtual bool DisplayGradation
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// Gets a value indicating whether a gradation combobox should be shown for the
        /// current profile.
        /// </summary>
        /// <value><c>true</c> if [show gradation combo]; otherwise, <c>false</c>.</value>
        public virtual bool ShowGradationCombo
        {
            get
            {
                return _showGradationCombo;
            }
        }


        /// <summary>
        /// Gets a value indicating whether the user should be able to enable/disable this
        /// channel.
        /// </summary>
        /// <value><c>true</c> if [display enable]; otherwise, <c>false</c>.</value>
        public virtual bool DisplayEnable
        {
            get
            {
                return true;
            }
        }

        #endregion Getters and Setters

    }
}
