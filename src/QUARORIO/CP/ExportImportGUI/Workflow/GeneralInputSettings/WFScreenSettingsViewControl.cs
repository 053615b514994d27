/*
 * Fills a scrolling, read-only page from a workflow's OneBitSearchModes. For process colours and
 * then spot colours, it shows a standard and a custom radio button with the standard mode's name
 * between them. A list of the one-bit screen set's channels follows, and
 * GetSearchModeDisplayString turns each search mode into text. The Highlight methods colour single
 * fields, except HighlightScreenChannelList, which compares two channel lists through
 * MarkRowsMissingIn and the row key from RowText and colours rows in both.
 */
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.CPTypes.System;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Types;

namespace QUARORIO.CP.ExportImportGUI.Workflow.GeneralInputSettings
{
    /// <summary>
    /// Read-only view of a workflow's screen input settings: how process and spot colour screens
    /// are searched, and the channels of the one-bit screen set. WFScreenSettings highlights what
    /// differs from the stored workflow.
    /// </summary>
    public class WFScreenSettingsViewControl : UserControl
    {
        private RadioButton _autoSearchProcessColoursRadio;
        private RadioButton _customProcessColoursRadio;
        private TextBox _processColoursSearchMode;
        private RadioButton _autoSearchSpotColoursRadio;
        private RadioButton _customSpotColoursRadio;
        private TextBox _spotColoursSearchMode;
        private ListView _screenListView;

        public WFScreenSettingsViewControl(IWorkflow workflow)
        {
            AutoScaleMode = AutoScaleMode.None;
            AutoScroll = true;
            BackColor = Color.White;
            Font = new Font("Verdana", 8.25F);
            Name = "WFScreenSettingsViewControl";
            Size = new Size(587, 447);

            // Only OneBitSearchModes is read from the workflow.
            FillControlFromEntity(workflow.OneBitSearchModes);
        }

        /// <summary>
        /// The screen channels, one row each: name, angle, frequency.
        /// </summary>
        public ListView ScreenListView
        {
            get { return _screenListView; }
        }

        private void FillControlFromEntity(IOneBitSearchModes searchModes)
        {
            ViewControlRows rows = new ViewControlRows(this);
            rows.AddHeader(Resources.ScreenInput);

            // UseAutoSearchMode checks the standard button and its negation checks the custom one,
            // so exactly one of the pair is checked.
            _autoSearchProcessColoursRadio = rows.AddRadioButton(Resources.Dialogs_Workflow_ScreenSerchMode_Standard, searchModes.UseAutoSearchMode);
            // The unlabelled row shows the auto search mode even when custom search is chosen.
            _processColoursSearchMode = rows.AddValue(string.Empty, GetSearchModeDisplayString(searchModes.AutoSearchMode), 1);
            _customProcessColoursRadio = rows.AddRadioButton(Resources.Custom, !searchModes.UseAutoSearchMode);
            rows.AddSpace();

            rows.AddHeader(Resources.SpotColor);
            _autoSearchSpotColoursRadio = rows.AddRadioButton(Resources.Dialogs_Workflow_ScreenSerchMode_Standard, searchModes.UseAutoSearchModeSpotcolor);
            _spotColoursSearchMode = rows.AddValue(string.Empty, GetSearchModeDisplayString(searchModes.AutoSearchModeSpotcolor), 1);
            _customSpotColoursRadio = rows.AddRadioButton(Resources.Custom, !searchModes.UseAutoSearchModeSpotcolor);
            rows.AddSpace();

            // The list is made even without a screen set, so ScreenListView is set after
            // construction and an empty list still compares against the other side.
            _screenListView = rows.AddList("Channel", "Angle", "Frequency");
            if (searchModes.ScreenSetOneBit != null)
            {
                foreach (QUARORIO.Caching.Interfaces.IScreenSetChannel channel in searchModes.ScreenSetOneBit.ScreenChannelList)
                {
                    if (channel == null)
                    {
                        // Null channels are skipped, so the list can have fewer rows than
                        // ScreenChannelList.
                        continue;
                    }

                    ListViewItem item = new ListViewItem(channel.ChannelName);
                    // Angle and frequency use the current culture, e.g. 7.5 shows as 7,5 under a
                    // German culture, and RowText compares these texts.
                    item.SubItems.Add(channel.NominalScreenAngle.ToString(CultureInfo.CurrentCulture));
                    item.SubItems.Add(channel.NominalScreenFrequency.ToString(CultureInfo.CurrentCulture));
                    // Sub-items take the item's colours, so colouring a row in MarkRowsMissingIn
                    // colours all of its cells.
                    item.UseItemStyleForSubItems = true;
                    _screenListView.Items.Add(item);
                }
            }
        }

        private static string GetSearchModeDisplayString(HFSearchMode searchMode)
        {
            switch (searchMode)
            {
                case HFSearchMode.hfsmStandard:
                    return Resources.Dialogs_Workflow_ScreenSerchMode_Standard;
                case HFSearchMode.hfsmFull:
                    return Resources.Dialogs_Workflow_ScreenSerchMode_FullSize;
                case HFSearchMode.hfsmAdaptive:
                    return Resources.Dialogs_Workflow_ScreenSerchMode_Adaptive;
                default:
                    // A mode without a localized name shows its enum name.
                    return searchMode.ToString();
            }
        }

        public void HighlightProcessColorsRadio(Color color)
        {
            _autoSearchProcessColoursRadio.BackColor = color;
            _customProcessColoursRadio.BackColor = color;
        }

        public void HighlightProcessColorsCombo(Color color)
        {
            _processColoursSearchMode.BackColor = color;
        }

        public void HighlightSpotColorsRadio(Color color)
        {
            _autoSearchSpotColoursRadio.BackColor = color;
            _customSpotColoursRadio.BackColor = color;
        }

        public void HighlightSpotColorsCombo(Color color)
        {
            _spotColoursSearchMode.BackColor = color;
        }

        /// <summary>
        /// Marks the rows of the imported list that have no equal row (name, angle and frequency)
        /// in the stored list, and the stored rows that are gone from the imported one.
        /// </summary>
        public void HighlightScreenChannelList(ListView existingList, ListView importedList, Color color)
        {
            // Both directions are needed. The first call marks imported rows that were added or
            // changed, and the second marks stored rows that were dropped or changed. E.g., stored
            // Cyan, 15, 120 against imported Cyan, 75, 120 marks the row on both sides.
            MarkRowsMissingIn(importedList, existingList, color);
            MarkRowsMissingIn(existingList, importedList, color);
        }

        private static void MarkRowsMissingIn(ListView list, ListView other, Color color)
        {
            // A null list has nothing to mark; a null other list leaves found false, so every row
            // of list gets the colour.
            if (list == null)
            {
                return;
            }

            foreach (ListViewItem item in list.Items)
            {
                bool found = false;
                if (other != null)
                {
                    // A linear search per row; a row counts as found when any equal row exists, so
                    // two equal rows on one side both match a single row on the other.
                    foreach (ListViewItem otherItem in other.Items)
                    {
                        if (RowText(item) == RowText(otherItem))
                        {
                            found = true;
                            break;
                        }
                    }
                }

                if (!found)
                {
                    item.BackColor = color;
                }
            }
        }

        private static string RowText(ListViewItem item)
        {
            // Joins all cells with a separator character after each, so equal texts in the same
            // columns give equal keys, and "ab" + "c" does not match "a" + "bc".
            string text = string.Empty;
            foreach (ListViewItem.ListViewSubItem subItem in item.SubItems)
            {
                text += subItem.Text + "\u0001";
            }
            return text;
        }
    }
}
