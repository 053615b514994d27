/*
 * Implements the colour column through three overrides of ChannelViewComboBoxCellBase: the cell
 * text, the list of choices and the reaction to a picked entry. A picked entry is routed by its
 * Key. Three fixed keys open the spot colour browser, the define spot colour dialog or the cut
 * channel dialog, using settings from GetContext; any other key copies the colour definition of
 * the entry's channel. Each path yields a new colour definition or null, and only a non-null
 * result reaches the row through SetRowValue, so a cancelled dialog leaves the row untouched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Colors.SpotColors.Dialogs;
using QUARORIO.Controls;
using QUARORIO.CP.Channels.Interfaces;
using QUARORIO.CP.Channels.Model;
using QUARORIO.CP.CutDefinitionViews;
using QUARORIO.CP.SpotColors;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.Channels.View
{
    /// <summary>
    /// Colour cell of a channel row (bound to ColorDef). The list holds the row's colour choices:
    /// the entries that pick a spot colour from the spot colour sets, define one, or define a cut
    /// channel open their dialogs; any other entry (a proof profile channel) takes over that
    /// channel's colour definition.
    /// </summary>
    internal class ChannelViewColorComboBoxCell : ChannelViewComboBoxCellBase
    {
        protected override string GetDisplayText(IChannelTableItem item)
        {
            return item.ColorDisplayName;
        }

        protected override IList GetChoices(IChannelTableItem item)
        {
            // The row's own list is returned when its items already form an IList. Otherwise they
            // are copied into a new list, and a row without items gives null.
            return item.ColorComboBoxItems as IList ?? (item.ColorComboBoxItems != null ? new List<ColorComboItemModel>(item.ColorComboBoxItems) : null);
        }

        protected override void OnItemChosen(IChannelTableItem item, object choice)
        {
            ColorComboItemModel model = choice as ColorComboItemModel;
            if (model == null)
                return;

            ColorComboContext context = GetContext();
            IColorDefinitionAdmin newColorDefinition = null;
            switch (model.Key)
            {
                case "ChooseSpotColor":
                    newColorDefinition = ChooseSpotColor(item, context);
                    break;
                case "DefineSpotColor":
                    newColorDefinition = DefineSpotColor(item, context);
                    break;
                case "DefineCutChannel":
                    newColorDefinition = DefineCutChannel(item, context);
                    break;
                // Any key other than the three above counts as a profile channel entry, so such an
                // entry must carry a channel. The row is related to that channel at once, unlike
                // the dialog paths, which leave RelatedProfileOrDBChannel as it was.
                default:
                    newColorDefinition = new ColorDefinitionModel(model.Channel.ColorDefinition);
                    item.RelatedProfileOrDBChannel = model.Channel;
                    break;
            }

            if (newColorDefinition != null)
            {
                SetRowValue(item, newColorDefinition);
            }
        }

        private IColorDefinitionAdmin ChooseSpotColor(IChannelTableItem item, ColorComboContext context)
        {
            if (context == null)
                return null;

            List<ISpotSetItem> spotSets = context.AvailableJobSpotSets != null ? new List<ISpotSetItem>(context.AvailableJobSpotSets) : new List<ISpotSetItem>();
            // With no spot sets available for the job, an error message is shown and the browser
            // is not opened.
            if (spotSets.Count == 0)
            {
                MessageBox.Show(Resources.ErrMsg_Channel_AllSpotSetsNotActive, context.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            using (SpotColorBrowser spotBrowser = new SpotColorBrowser())
            {
                // The row's current colour, when it has one, is passed to the browser as the
                // active item.
                ISpotSetItem activeItem = item.ColorDef != null ? new SpotSetItem(0, true, item.ColorDef) : null;
                spotBrowser.Init(context.ProductInfo, context.SpotColorCache, context.SpotColorPool, context.Db3Connector, context.SpotSetTool, spotSets, activeItem,
                    context.SpotColorGamutFile, context.PrinterColorDomain.ManagedInkColorDomain, context.PrinterColorDomain.UnmanagedInkColorDomain);
                try
                {
                    spotBrowser.ShowDialog();
                }
                catch (Exception ex)
                {
                    // An exception from the dialog is shown as a message and counts as no choice.
                    MessageBox.Show(ex.Message);
                    return null;
                }

                // Only OK with a selected colour changes the row; the using block disposes the
                // browser either way.
                if (spotBrowser.DialogResult == DialogResult.OK && spotBrowser.SelectedColorItem != null)
                {
                    return new ColorDefinitionModel(spotBrowser.SelectedColorItem.ColorDef);
                }
            }
            return null;
        }

        private IColorDefinitionAdmin DefineSpotColor(IChannelTableItem item, ColorComboContext context)
        {
            if (context == null)
                return null;

            DefineSpotColorDialog dialog = DefineSpotColorDialog.Create(true, context.PrinterColorDomain.ManagedInkColorDomain, context.PrinterColorDomain.UnmanagedInkColorDomain);
            if (item.ColorDef != null)
            {
                // The dialog starts from the row's current colour definition when there is one.
                dialog.CurrentColDef = item.ColorDef;
            }
            if (dialog.ShowDialog() == DialogResult.OK && dialog.CreatedColorItem != null)
            {
                return new ColorDefinitionModel(dialog.CreatedColorItem.ColorDef);
            }
            return null;
        }

        private IColorDefinitionAdmin DefineCutChannel(IChannelTableItem item, ColorComboContext context)
        {
            // Without context or cutting options no dialog opens and the row stays as it is.
            if (context == null || context.CuttingChannelOptions == null)
                return null;

            using (CutChannelDialog dialog = new CutChannelDialog())
            {
                dialog.Init(context.CuttingChannelOptions);
                dialog.UpdateData();
                if (dialog.ShowDialog() != DialogResult.OK)
                    return null;

                // The cut definition is built from the row's current definition, then takes the
                // cut type, the dialog's name and description, and is enabled.
                CutColorDefinitionModel cutColorDefinition = new CutColorDefinitionModel(item.ColorDef);
                cutColorDefinition.ChannelColor = ChannelType.Cut;
                cutColorDefinition.ColorName = dialog.CutChannelName;
                cutColorDefinition.CutDescription = dialog.CutDescription;
                cutColorDefinition.CutEnabled = true;
                return cutColorDefinition;
            }
        }
    }
}
