/*
 * Table row for an ICC proof channel. It changes nothing from ChannelTableItemBase.
 */
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CP.Channels.Model
{
    /// <seealso cref="ChannelTableItemBase" />
    internal class ChannelTableItemICCProof : ChannelTableItemBase
    {
        /// <summary>
        /// Passes every argument to the base constructor unchanged.
        /// </summary>
        public ChannelTableItemICCProof(IChannel channel, IList<ColorComboItemModel> colorComboBoxItems, IList<GradationComboItemModel> gradationComboBoxItems, bool showGradationCombo) : 
            base(channel, colorComboBoxItems, gradationComboBoxItems, showGradationCombo)
        {

        }
    }
}
