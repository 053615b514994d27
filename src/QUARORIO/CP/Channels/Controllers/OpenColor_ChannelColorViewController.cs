/*
 * Builds the color combo list for OpenColor jobs by taking the base class's items and putting one
 * extra entry at the top. That entry wraps a fresh channel whose name comes from a localized
 * resource and whose color type is MulticolorStandard.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CP.Cut;
using QUARORIO.CP.Channels.Model;
using QUARORIO.CP.Channels.Interfaces;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CP.Validation;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CP.Channels.Controllers
{
    internal class OpenColor_ChannelColorViewController : ChannelColorViewController, IChannelColorViewController
    {
        #region Constructors

        public OpenColor_ChannelColorViewController(IChannelsManager modelUpdater, ISelectionProvider<IJobElement> selectionProvider)
            : base (modelUpdater, selectionProvider)
        {
        }

        #endregion

        #region Public

        public override List<ColorComboItemModel> CreateColorComboBoxItems(CuttingChannelOptions cuttingChannelOptions, IList<IChannel> profileChannelCollection, bool isMxnProfile, bool isMxdProfile)
        {
            // The base list is extended in place, so all of the base items keep their order after
            // the special entry.
            List<ColorComboItemModel> colorModels = base.CreateColorComboBoxItems(cuttingChannelOptions, profileChannelCollection, isMxnProfile, isMxdProfile);
            IChannel channel = new ChannelModel();
            channel.ChannelName = QUARORIO.Localized.Resources.Properties.Resources.ColorBox_ChooseColorFromOpenColor;
            channel.ColorDefinition.ChannelColor = BasicTypes.Types.ChannelType.MulticolorStandard;
            // The key string identifies this entry among the combo items, and the display text is
            // the localized channel name.
            ColorComboItemModel specialColorModel = new ColorComboItemModel("ChooseColorFromMulticolorStandard", channel.ChannelName, channel);
            // Inserting at index 0 shifts every base item down one place, so the special entry is
            // always listed first.
            colorModels.Insert(0, specialColorModel);
            return colorModels;
        }
        #endregion
    }
}
