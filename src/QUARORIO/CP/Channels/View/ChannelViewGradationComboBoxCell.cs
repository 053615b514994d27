using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using QUARORIO.CP.Channels.Interfaces;
using QUARORIO.CP.Channels.Model;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.Channels.View
{
    /// <summary>
    /// Gradation cell of a channel row (bound to Gradation). Rows without a gradation show
    /// nothing; rows whose gradation can be chosen offer the row's gradation list: a file picked
    /// from disk, linear (no gradation file) or one of the gradation files already in use.
    /// </summary>
    internal class ChannelViewGradationComboBoxCell : ChannelViewComboBoxCellBase
    {
        protected override string GetDisplayText(IChannelTableItem item)
        {
            if (!item.DisplayGradation)
                return string.Empty;
            string gradation = item.Channel.ColorDefinition.Gradation;
            return string.IsNullOrEmpty(gradation) ? Resources.GradationCombo_Linear : Path.GetFileName(gradation);
        }

        protected override IList GetChoices(IChannelTableItem item)
        {
            if (!item.DisplayGradation || !item.ShowGradationCombo || item.GradationComboBoxItems == null)
                return null;
            return new List<GradationComboItemModel>(item.GradationComboBoxItems);
        }

        protected override void OnItemChosen(IChannelTableItem item, object choice)
        {
            GradationComboItemModel model = choice as GradationComboItemModel;
            if (model == null)
                return;

            string gradation;
            switch (model.Key)
            {
                case "ChooseGradationFile":
                    using (OpenFileDialog dialog = new OpenFileDialog())
                    {
                        if (dialog.ShowDialog() != DialogResult.OK)
                            return;
                        gradation = dialog.FileName;
                    }
                    break;
                case "Linear":
                    gradation = string.Empty;
                    break;
                default:
                    gradation = model.Key;
                    break;
            }

            ChannelModel channel = new ChannelModel(item.Channel);
            channel.ColorDefinition.Gradation = gradation;
            SetRowValue(item, channel);
        }
    }
}
