/*
 * Table row for a spot channel. It uses the base label rules, including the unmanaged-database
 * branch.
 */
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.ColorDefinition;

namespace QUARORIO.CP.Channels.Model
{
    /// <seealso cref="ChannelTableItemBase" />
    internal class ChannelTableItemSpot : ChannelTableItemBase
    {
        /// <summary>
        /// Passes every argument to the base constructor unchanged.
        /// </summary>
        public ChannelTableItemSpot(IChannel channel, IList<ColorComboItemModel> colorComboBoxItems, IList<GradationComboItemModel> gradationComboBoxItems, bool showGradationCombo) :
            base(channel, colorComboBoxItems, gradationComboBoxItems, showGradationCombo)
        {

        }
    }
}
