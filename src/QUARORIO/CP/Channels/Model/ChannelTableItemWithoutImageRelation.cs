/*
 * Table row for a channel with no relation to the image. It hides both the gradation field and the
 * enable control.
 */
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Channels.Interfaces;

namespace QUARORIO.CP.Channels.Model
{
    /// <seealso cref="ChannelTableItemBase" />
    internal class ChannelTableItemWithoutImageRelation : ChannelTableItemBase
    {
        public ChannelTableItemWithoutImageRelation(IChannel channel, IList<ColorComboItemModel> colorComboBoxItems, IList<GradationComboItemModel> gradationComboBoxItems, bool showGradationCombo) :
            base(channel, colorComboBoxItems, gradationComboBoxItems, showGradationCombo)
        {

        }


        public override bool DisplayGradation
        {
            get
            {
                return false;
            }
        }


        /// <summary>
        /// The inherited Enable setter still writes the channel. This row only tells the view not
        /// to offer that control.
        /// </summary>
        public override bool DisplayEnable
        {
            get
            {
                return false;
            }
        }
    }
}
