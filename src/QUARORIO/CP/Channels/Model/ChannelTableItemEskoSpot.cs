/*
 * Table row for a spot channel whose color label can carry the name of the spot color database
 * set. Everything else is inherited from ChannelTableItemBase.
 */
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.ColorDefinition;

namespace QUARORIO.CP.Channels.Model
{
    /// <seealso cref="ChannelTableItemBase" />
    internal class ChannelTableItemEskoSpot : ChannelTableItemBase
    {
        public ChannelTableItemEskoSpot(IChannel channel, IList<ColorComboItemModel> colorComboBoxItems, IList<GradationComboItemModel> gradationComboBoxItems, bool showGradationCombo) :
            base(channel, colorComboBoxItems, gradationComboBoxItems, showGradationCombo)
        {

        }


        /// <summary>
        /// Gets the display name for the color of the channel.
        /// </summary>
        /// <value>The display name.</value>
        public override string ColorDisplayName
        {
            get
            {
                // Non-tint colors put the set's UI name in front when it is non-empty, so set "S"
                // and color "C" give "S C". Tints show the related channel's name, which needs
                // RelatedProfileOrDBChannel set first. There is no unmanaged branch here.
                if (_channel.ColorDefinition.ColorType != ColorDefinition.colorType.TINT)
                    if (!string.IsNullOrEmpty(_channel.ColorDefinition.SpotColorDbSetUIName))
                        return string.Format("{0} {1}", _channel.ColorDefinition.SpotColorDbSetUIName, _channel.ColorDefinition.ColorName);
                    else
                        return _channel.ColorDefinition.ColorName;
                else
                    return _relatedProfileOrDBChannel.ChannelName;
            }
        }
    }
}
