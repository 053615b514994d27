/*
 * Table row for an Mx proof channel. It changes nothing from ChannelTableItemBase.
 */
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CP.Channels.Model
{
    /// <seealso cref="ChannelTableItemBase" />
    internal class ChannelTableItemMxProof : ChannelTableItemBase
    {
        /// <summary>
        /// Passes every argument to the base constructor unchanged.
        /// </summary>
        public ChannelTableItemMxProof(IChannel channel, IList<ColorComboItemModel> colorComboBoxItems, IList<GradationComboItemModel> gradationComboBoxItems, bool showGradationCombo) :
            base(channel, colorComboBoxItems, gradationComboBoxItems, showGradationCombo)
        {

        }
    }
}
