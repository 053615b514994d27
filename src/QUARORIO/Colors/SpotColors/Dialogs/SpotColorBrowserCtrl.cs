/*
 * Lets the user pick a spot color set from a combo box, browse and search its colors, and see the
 * selected color's Lab, CMYK, opacity and flag values. Init stores the services and the usable
 * sets, fills the combo box and runs the selection handler. That handler either shows the set's
 * cached colors or lists the bare names at once and fills each color's data on a BackgroundWorker,
 * whose completion saves the list to the cache. The _loading flag disables the combo box, search
 * field and refresh button while a load or filter runs, and _refireSpotSetChange restarts a
 * selection that arrived while the worker was busy. Nothing is shown until Init has run with its
 * services set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Runtime.CompilerServices;
using BasicTools.Logging;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CP;
using QUARORIO.CP.ColorList;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.Colors;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Channels.Model;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Controls;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Localized.Resources;
using ISpotSetItem = QUARORIO.CP.SpotColors.ISpotSetItem;
using Properties = QUARORIO.CP.Properties.Settings;
using LocalizedResources = QUARORIO.Localized.Resources.Properties.Resources;
using QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.Colors.SpotColors.Dialogs
{
    public partial class SpotColorBrowserCtrl : UserControl
    {
        #region Fields

        #region Constants

        /// <summary>
        /// Every value label shows this until a loaded color is selected, and each extra ink label
        /// falls back to it when no channel matches.
        /// </summary>
        private const string ZERO_STR = "0";
        /// <summary>
        /// Two decimal places, used for the Lab and opacity labels; 51.234 shows as 51.23 under a
        /// culture with a dot decimal separator.
        /// </summary>
        private const string NUMBER_FORMAT_STR = "{0:F2}";
        /// <summary>
        /// Put in front of every color name that RequestColorSet passes to GetColor.
        /// </summary>
        private const string WITHOUTSUB_STR = "WITHOUT_SUB:";

        #endregion

        #region Service

        /// <summary>
        /// Reads set names, color names and full color definitions; used by Init, the selection
        /// handler, ReloadSpotColor and the worker thread.
        /// </summary>
        private IDb3Connector _spotDb3Connector;
        /// <summary>
        /// Gives a set's detail record, whose Version forms the combo text "Name : Version".
        /// </summary>
        private ISpotColorPool _spotColorPool;
        /// <summary>
        /// May be null; when set, it supplies lists already loaded for a database and set, and
        /// finished loads are saved back to it.
        /// </summary>
        private ISpotColorCache _spotColorCache;
        /// <summary>
        /// Consulted only when Init ran without a set list; see GetSpotSetItems.
        /// </summary>
        private ISpotSetTool _spotSetTool;

        #endregion

        #region Other
        
        

        /// <summary>
        /// Passed through unchanged to every GetColor call.
        /// </summary>
        private string _spotColorGamutFile = string.Empty;
        /// <summary>
        /// Color last picked in the list; the selection handler, ReloadSpotColor and the worker
        /// thread also lock on it, and the worker fills it first if it is not loaded yet.
        /// </summary>
        private IColorItem _selectedColorItem;
        /// <summary>
        /// Usable sets in the order of their "Name : Version" keys, matching the combo box items;
        /// when null, GetSpotSetItems asks the set tool instead.
        /// </summary>
        private List<ISpotSetItem> _spotSetItemList;
        /// <summary>
        /// The set whose database and internal name decide which combo entry Init selects; both are
        /// blanked when no usable default exists.
        /// </summary>
        private ISpotSetItem _preSelectedItem;
        /// <summary>
        /// True from the start of a set load or filter until it ends; RefreshControls uses it to
        /// disable input, and PageUp/PageDown skip moving the scroll bar while it is set.
        /// </summary>
        private bool _loading;
        /// <summary>
        /// Set when a new selection arrives while the worker is busy; the completed handler then
        /// runs the selection again after the cancel.
        /// </summary>
        private bool _refireSpotSetChange;
        /// <summary>
        /// Counts progress reports since the last selection or color click; the list redraws on the
        /// eighth one only.
        /// </summary>
        private int _refreshCounter;
        /// <summary>
        /// Set by the refresh button so the next selection skips the cache once and reads from the
        /// database.
        /// </summary>
        private bool _reload;
        /// <summary>
        /// Value labels added by ExpandForUnmanagedColors, each tagged with its ink name; null
        /// until that method runs.
        /// </summary>
        private IList<Label> _unmanagedLabelValueCollection;

        #endregion

        #endregion

        #region Construction

        /// <summary>
        /// Runs after InitializeComponent so that the palette colors, localized texts and zero
        /// values replace those the designer applied.
        /// </summary>
        public SpotColorBrowserCtrl()
        {
            InitializeComponent();

            SetColorPalette();

            _labelColorTables.Text = LocalizedResources.SpotSet;
            _labelSearchColor.Text =  LocalizedResources.SearchColor;
            _labelOpacity.Text = LocalizedResources.Opacity;
            _cbMultiply.Text = LocalizedResources.MultiplyChannels;
            _cbWithCali.Text = LocalizedResources.WithCali;
            _cbWithProfile.Text = LocalizedResources.WithProfile;
            _label_L.Text = ZERO_STR;
            _label_a.Text = ZERO_STR;
            _label_b.Text = ZERO_STR;
            _label_C.Text = ZERO_STR;
            _label_M.Text = ZERO_STR;
            _label_Y.Text = ZERO_STR;
            _label_K.Text = ZERO_STR;
            _labelOpacityVal.Text = ZERO_STR;
        }

        /// <summary>
        /// Replaces the fixed designer colors with the current product palette: the light color for
        /// the value grid and its labels, the dark color for borders and the scroll tracker fill.
        /// </summary>
        private void SetColorPalette()
        {
            label1.BackColor = ProductPalette.Current.GetColor(ProductColors.ControlLightLight);
            label2.BackColor = ProductPalette.Current.GetColor(ProductColors.ControlLightLight);
            label3.BackColor = ProductPalette.Current.GetColor(ProductColors.ControlLightLight);
            label4.BackColor = ProductPalette.Current.GetColor(ProductColors.ControlLightLight);
            label5.BackColor = ProductPalette.Current.GetColor(ProductColors.ControlLightLight);
            label6.BackColor = ProductPalette.Current.GetColor(ProductColors.ControlLightLight);
            label7.BackColor = ProductPalette.Current.GetColor(ProductColors.ControlLightLight);

            _label_L.BackColor = ProductPalette.Current.GetColor(ProductColors.ControlLightLight);             
            _label_a.BackColor = ProductPalette.Current.GetColor(ProductColors.ControlLightLight);
            _label_b.BackColor = ProductPalette.Current.GetColor(ProductColors.ControlLightLight);
            _label_C.BackColor = ProductPalette.Current.GetColor(ProductColors.ControlLightLight);
            _label_M.BackColor = ProductPalette.Current.GetColor(ProductColors.ControlLightLight);
            _label_Y.BackColor = ProductPalette.Current.GetColor(ProductColors.ControlLightLight);
            _label_K.BackColor = ProductPalette.Current.GetColor(ProductColors.ControlLightLight);

            _tableLayoutPanel.BackColor = ProductPalette.Current.GetColor(ProductColors.ControlLightLight);
            _colorField.ColorFieldBorder = ProductPalette.Current.GetColor(ProductColors.ControlDark);
            
            _colorScrollBar.BorderColor = ProductPalette.Current.GetColor(ProductColors.ControlDark);
            _colorScrollBar.TrackerFillColor = ProductPalette.Current.GetColor(ProductColors.ControlDark);

            _colorList.BorderColor = ProductPalette.Current.GetColor(ProductColors.ControlDark);
            
        }

        #endregion

        #region Events

        /// <summary>
        /// Forwarded from every worker progress report, carrying the percentage and, as user state,
        /// a localized progress text or an error text.
        /// </summary>
        public event ProgressChangedEventHandler ProgressChangedEvent;
        /// <summary>
        /// Raised only when a set must be read from the database, not when cached colors are shown.
        /// </summary>
        public event EventHandler StartLoadingEvent;
        /// <summary>
        /// Raised at the end of the worker's completion handler, unless the finished set no longer
        /// matches a combo entry.
        /// </summary>
        public event EventHandler FinishedLoadingEvent;
        /// <summary>
        /// Raised on a double click in the list, and only when a color is selected.
        /// </summary>
        public event EventHandler OnSpotSelected;
      
        #endregion

        #region Cleanup

        /// <summary>
        /// Called from Dispose; it asks a running load to stop but does not wait for it.
        /// </summary>
        private void CleanUp()
        {
            Cancel();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Wraps the single set in a list and passes no preselection, so the set saved in settings
        /// is preselected when it matches.
        /// </summary>
        public bool Init(ISpotColorCache spotColorCache, ISpotColorPool spotColorPool, IDb3Connector spotDb3Connector, ISpotSetTool spotSetTool, ISpotSetItem spotSetItem, string spotColorGamutFile)
        {
            List<ISpotSetItem> spotSetItems = new List<ISpotSetItem>();
            spotSetItems.Add(spotSetItem);
            return Init(spotColorCache, spotColorPool, spotDb3Connector, spotSetTool, spotSetItems, null, spotColorGamutFile);
        }
        
        /// <summary>
        /// Stores the services, works out the set to preselect and keeps only sets present in their
        /// database, then fills the combo box through Init() and returns its result.
        /// </summary>
        public bool Init(ISpotColorCache spotColorCache, ISpotColorPool spotColorPool, IDb3Connector spotDb3Connector, ISpotSetTool spotSetTool, IList<ISpotSetItem> spotSetItems, ISpotSetItem preSelectedItem, string spotColorGamutFile)
        {
            _spotColorCache = spotColorCache;
            _spotColorPool = spotColorPool;
            _spotDb3Connector = spotDb3Connector;
            _spotSetTool = spotSetTool;
            _spotColorGamutFile = spotColorGamutFile;
            _preSelectedItem = preSelectedItem;

            // Without a full preselection, the database and set saved in settings from the last
            // choice are used. If either is empty, or the source is neither a file nor a folder,
            // both are blanked so no combo entry matches and Init selects index 0.
            if (preSelectedItem == null || string.IsNullOrEmpty(preSelectedItem.SpotDBSource) || string.IsNullOrEmpty(preSelectedItem.InternalSetName))
            {
                _preSelectedItem = new SpotSetItem(0, true, string.Empty, QUARORIO.CP.Properties.Settings.Default.SpotColorDB, QUARORIO.CP.Properties.Settings.Default.SpotColorSet, true, string.Empty, SpotDbType.System, Guid.Empty);
                if (string.IsNullOrEmpty(_preSelectedItem.InternalSetName) || string.IsNullOrEmpty(_preSelectedItem.SpotDBSource)
                    || (!File.Exists(_preSelectedItem.SpotDBSource) && !Directory.Exists(_preSelectedItem.SpotDBSource)))
                {
                    _preSelectedItem.SpotDBSource = string.Empty;
                    _preSelectedItem.InternalSetName = string.Empty;
                }
            }

            List<ISpotSetItem> setItems = new List<ISpotSetItem>();
            // Keyed by "Name : Version", so duplicates keep the first item seen and the result is
            // sorted by that text.
            SortedList<string, ISpotSetItem> setBySetWithVersion = new SortedList<string, ISpotSetItem>();
          
            foreach (ISpotSetItem spotSetItem in spotSetItems)
            {
                try
                {
                    // PMX and SmartPlate sets and items without a database source are left out of
                    // the list.
                    if (spotSetItem.SpotSetType == SpotDbType.PMX || spotSetItem.SpotSetType == SpotDbType.SmartPlate)
                    {
                        continue;
                    }
                  
                    if (String.IsNullOrEmpty(spotSetItem.SpotDBSource))
                    {
                        continue;
                    }
                    // An item is kept only if its database lists its internal set name; a lookup
                    // that throws is logged and that item is skipped.
                    if (_spotDb3Connector.GetExistingSets(spotSetItem.SpotDBSource).Contains(spotSetItem.InternalSetName))
                    {
                        //---------gets set with version
                        string setWithVersion = spotSetItem.Name;
                        SpotColorDetail detail = _spotColorPool.GetDetail(spotSetItem.SpotSetDetailID);
                        if (detail != null)
                        {
                            // A set "Basic" with version "2" gets the key "Basic : 2"; Init()
                            // builds the same text for the combo box and GetSetFromList parses it
                            // back.
                            setWithVersion = setWithVersion + " : " + detail.Version;
                        }
                        if (!setBySetWithVersion.ContainsKey(setWithVersion))
                        {
                            setBySetWithVersion.Add(setWithVersion, spotSetItem);
                        }
                    }
                }
                catch (Exception exception)
                {
                    Logging.Log(exception);
                }
            }

            // Copying in key order makes this list line up with the combo box entries that Init()
            // adds.
            foreach (KeyValuePair<string, ISpotSetItem> setPair in setBySetWithVersion)
            {
                setItems.Add(setPair.Value);               
            }

            _spotSetItemList = setItems;
            return Init();
        }

        /// <summary>
        /// Null when nothing is selected; otherwise the selected item's definition, which may
        /// itself be null while the item is not loaded.
        /// </summary>
        public IColorDefinitionAdmin SelectedColorDefinition
        {
            get
            {
                if (_selectedColorItem == null)
                {
                    return null;
                }
                return _selectedColorItem.ColorDef;
            }
        }

        public IColorItem SelectedColorItem
        {
            get
            {
                return _selectedColorItem;
            }
        }

        /// <summary>
        /// Only requests cancellation; RequestColorSet checks the request before each color, and
        /// the completed handler then takes its cancelled branch.
        /// </summary>
        public void Cancel()
        {
            if (_backgroundWorker == null)
            {
                return;
            }
            _backgroundWorker.CancelAsync();
        }

        /// <summary>
        /// Fills the selected color's data on demand when the background load has not reached it
        /// yet, holding the same lock that the worker takes on that item.
        /// </summary>
        public void ReloadSpotColor()
        {
            if (_selectedColorItem != null)
            {
                lock (_selectedColorItem)
                {
                    if (!_selectedColorItem.IsLoaded)
                    {
                        // This lookup uses the set selected in the combo box and the plain name. The background
                        // load uses the set being loaded and the WITHOUT_SUB: prefix.
                        ISpotSetItem currentSetItem = _cbSpotSet.SelectedItem != null ? GetSetFromList(_cbSpotSet.SelectedItem.ToString(), GetSpotSetItems()) : null;
                        ColorDefinition colorDefinition = _spotDb3Connector.GetColor(_selectedColorItem.ColorName, currentSetItem ?? _preSelectedItem, _spotColorGamutFile);
                        if (colorDefinition != null)
                        {
                            // Only ColorListItem entries are filled, through their inner
                            // ColorItem; other item types are left unloaded.
                            ColorListItem colorListItem = _selectedColorItem as ColorListItem;
                            if (colorListItem != null)
                            {
                                SpotColorTool.FillColorItem(colorListItem.ColorItem as ColorItem, new ColorDefinitionModel(colorDefinition));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one name row and one value row per extra ink below the four fixed rows of the CMYK
        /// grid, and grows the top-level window to fit them. Returns at once on null.
        /// </summary>
        public void ExpandForUnmanagedColors(IList<string> unmanagedColors)
        {
            if (unmanagedColors == null) { return; }

            _unmanagedLabelValueCollection = new List<Label>();
            // Rows 0 to 3 hold C, M, Y and K, so new rows start at 4, and the row height is the
            // grid height split over those four rows.
            int rowIndex = 4;
            int rowHeigh = tableLayoutPanel2.Height / rowIndex;

            // With a grid 80 pixels high the row height is 20, so two inks add 2*20 + 20/4 = 45
            // pixels; the minimum height is raised to the new height so the window cannot shrink
            // back.
            this.TopLevelControl.Height += (unmanagedColors.Count * rowHeigh) + (rowHeigh / 4);
            this.TopLevelControl.MinimumSize = new Size(this.TopLevelControl.MinimumSize.Width, this.TopLevelControl.Height);
            foreach (string unmanagedComponent in unmanagedColors)
            {
                Label nameLabel = new Label();
                // Copies the designer layout of label7 and _label_K so that the new cells look
                // like the K row.
                ComponentResourceManager resources = new ComponentResourceManager(typeof(SpotColorBrowserCtrl));
                resources.ApplyResources(nameLabel, "label7");
                nameLabel.BackColor = ProductPalette.Current.GetColor(ProductColors.ControlLightLight);
                nameLabel.ForeColor = Color.FromArgb(45, 80, 111);
                nameLabel.Name = unmanagedComponent + "Label";
                nameLabel.Text = InkColorDomainFactory.GetShortUIStringForDomainComponent(unmanagedComponent);

                Label valueLabel = new Label();
                resources.ApplyResources(valueLabel, "_label_K");
                valueLabel.BackColor = ProductPalette.Current.GetColor(ProductColors.ControlLightLight);
                valueLabel.ForeColor = Color.FromArgb(45, 80, 111);
                valueLabel.Name = unmanagedComponent + "ValueLabel";
                valueLabel.Text = ZERO_STR;
                // The tag holds the ink name that TryUpdateLabelTextFromColorVal compares with
                // each layer's Ink.
                valueLabel.Tag = unmanagedComponent;
                _unmanagedLabelValueCollection.Add(valueLabel);

                tableLayoutPanel2.Controls.Add(nameLabel, 0, rowIndex);
                tableLayoutPanel2.Controls.Add(valueLabel, 1, rowIndex);

                // Each new row copies the size type and height of row 0.
                tableLayoutPanel2.RowStyles.Add(new RowStyle(tableLayoutPanel2.RowStyles[0].SizeType, tableLayoutPanel2.RowStyles[0].Height));
                rowIndex++;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Rebuilds the combo box from the current set list, selects the entry matching the
        /// preselected set or else index 0, and makes sure the selection handler runs even when the
        /// index does not change. Returns false without touching the combo box if a needed service
        /// is missing.
        /// </summary>
        private bool Init()
        {
            if (_spotColorPool == null || _spotDb3Connector == null || _spotSetTool == null)
            {
                return false;
            }

            _cbSpotSet.Items.Clear();
            List<ISpotSetItem> setItems = GetSpotSetItems();
            int selectIndex = 0;
            int index = 0;
            if (setItems != null)
            {                
                foreach (ISpotSetItem spotSetItem in setItems)
                {
                    // A match needs both the database and the internal set name to be equal; with
                    // several matches the last one wins.
                    if (!string.IsNullOrEmpty(_preSelectedItem.SpotDBSource)
                        && !string.IsNullOrEmpty(_preSelectedItem.InternalSetName)
                        && spotSetItem.SpotDBSource == _preSelectedItem.SpotDBSource
                        && spotSetItem.InternalSetName == _preSelectedItem.InternalSetName)
                    {
                        selectIndex = index;
                    }
                    //---------gets set with version
                    string setWithVersion = spotSetItem.Name;
                    SpotColorDetail detail = _spotColorPool.GetDetail(spotSetItem.SpotSetDetailID);
                    if (detail != null)
                    {
                        setWithVersion = setWithVersion + " : " + detail.Version;
                    }
                    _cbSpotSet.Items.Add(setWithVersion);
                    index++;
                }
            }
            if (_cbSpotSet.Items.Count > 0)
            {
                // Assigning SelectedIndex its current value raises no event, so the handler is
                // called directly to load the set.
                if (_cbSpotSet.SelectedIndex == selectIndex)
                {
                    _cbSpotSet_SelectedIndexChanged(this, new EventArgs());
                }
                else
                {
                    _cbSpotSet.SelectedIndex = selectIndex;
                }
            }
            return true; 
        }

        /// <summary>
        /// Returns the list given to Init when there is one, otherwise the set tool's list,
        /// otherwise null.
        /// </summary>
        private List<ISpotSetItem> GetSpotSetItems()
        {
            List<ISpotSetItem> spotSetItems = null;
            if (_spotSetItemList == null)
            {
                if (_spotSetTool != null)
                {                    
                    spotSetItems = _spotSetTool.GetAvailableSpotSets(_spotColorPool);
                }
            }
            else
            {
                spotSetItems = _spotSetItemList;
            }
            return spotSetItems;
        }

        /// <summary>
        /// Runs on the worker thread: for each listed color it reads the full definition from the
        /// database and fills the item if it is not yet loaded, reporting progress as it goes.
        /// Returns the same list when all colors are read, or null on cancel or at the first color
        /// the database cannot supply.
        /// </summary>
        private List<ColorItem> RequestColorSet(BackgroundWorker bw, List<ColorItem> colors, ISpotSetItem setItem)
        {
            if (colors == null)
            {
                return null;
            }
            // Each color adds 100/count percent; with 4 colors the reports are 25, 50, 75 and 100,
            // while with 300 colors the first steps truncate to 0 and are not reported.
            double stepWidth = 100/(double)colors.Count;
            double progress = 0.0;
            foreach (ColorItem colorItem in colors)
            {
                if (bw.CancellationPending)
                {
                    return null;
                }
                // Before each color, the currently selected item is filled first if it is still
                // unloaded, so the detail panel does not wait for that item's turn in the list.
                if (_selectedColorItem != null)
                {
                    lock (_selectedColorItem)
                    {
                        if (!_selectedColorItem.IsLoaded)
                        {
                            ColorDefinition colorDefinition = _spotDb3Connector.GetColor(WITHOUTSUB_STR + _selectedColorItem.ColorName, setItem, _spotColorGamutFile);
                            if (colorDefinition != null)
                            {
                                ColorListItem colorListItem = _selectedColorItem as ColorListItem;
                                if (colorListItem != null)
                                {
                                    SpotColorTool.FillColorItem(colorListItem.ColorItem as ColorItem, new ColorDefinitionModel(colorDefinition));
                                }
                            }
                        }
                    }
                }
                ColorDefinition item = _spotDb3Connector.GetColor(WITHOUTSUB_STR + colorItem.ColorName, setItem, _spotColorGamutFile);
                if (item != null)
                {
                    if (!colorItem.IsLoaded)
                    {
                        SpotColorTool.FillColorItem(colorItem, new ColorDefinitionModel(item));
                    }
                }
                else
                {
                    // A missing definition stops the whole load: an error text is reported at the
                    // current percentage and null becomes the worker's result.
                    Logging.LogException(new ArgumentNullException("No spotcolor read"));
                    _backgroundWorker.ReportProgress((int)progress, "Internal String: Error reading from database");
                    return null;
                }
                progress = progress + stepWidth;
                int pro = (int)progress;
                var process = string.Format(LocalizedResources.PercentLoadingFormat, pro.ToString(), colorItem.ColorName);
                // A zero percentage is not reported.
                if (pro > 0)
                {
                    _backgroundWorker.ReportProgress(pro, process);
                }
            }
            return colors;
        }

        /// <summary>
        /// Gives the channel value of the first entry carrying a white layer ink; returns false
        /// with 0.0 when there is none or the list is null.
        /// </summary>
        private static bool ContainsProcessWhite(IList<ColorVal> list, out double value)
        {
            value = 0.0;
            if (list == null)
            {
                return false;
            }
            foreach (ColorVal colorVal in list)
            {
               if (ColorContextTool.HasWhiteLayerInk(colorVal))
                {
                    value = colorVal.ChannelValue;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Applies the search filter, sorts by name and hands the same list to the scroll bar and
        /// the color list; does nothing when the filtered result is null. With no search text the
        /// input list itself is sorted in place.
        /// </summary>
        private void Refresh(List<ColorItem> colorItems)
        {
            List<ColorItem> items = ColorListFiltering(colorItems);
            if (items != null)
            {
                items.Sort(new CPTypes.CommonComparer.ColorItemNameComparer());
                _colorScrollBar.ColorItems = items;
                _colorScrollBar.Refresh();
                _colorList.ColorItems = items;
            }
        }

        /// <summary>
        /// The input controls are enabled exactly when no load or filter is running.
        /// </summary>
        private void RefreshControls()
        {
            _cbSpotSet.Enabled = !_loading;
            _searchField.Enabled = !_loading;
            btnRefresh.Enabled = !_loading;
        }

        /// <summary>
        /// Hides the value grid for PMX and SmartPlate sets and shows it for any other type; a null
        /// item leaves it as it is.
        /// </summary>
        private void SetSpotSetItemControls(ISpotSetItem spotSetItem)
        {
            if (spotSetItem != null)
            {
                if (spotSetItem.SpotSetType == SpotDbType.PMX || spotSetItem.SpotSetType == SpotDbType.SmartPlate)
                {
                    tableLayoutPanel2.Visible = false;
                    return;
                }
                tableLayoutPanel2.Visible = true;
            }
        }

        /// <summary>
        /// Finds the set for a combo text: either its name equals the whole text, or the text split
        /// at ':' gives the name and the detail version. "Basic : 2" splits into "Basic " and " 2",
        /// which trim to "Basic" and "2".
        /// </summary>
        private ISpotSetItem GetSetFromList(string nameAndVersion, List<ISpotSetItem> list)
        {
            if (list == null)
            {
                return null;
            }
            string[] nameAndVersionArray = nameAndVersion.Split(':');
            try
            {
                foreach (ISpotSetItem setItem in list)
                {
                    // A text without a colon matches only by full name; for a set whose name
                    // differs, reading part 1 throws, and the exception is logged and null
                    // returned.
                    if (setItem.Name == nameAndVersion || (nameAndVersionArray[0].Trim() == setItem.Name && nameAndVersionArray[1].Trim() == _spotColorPool.GetDetail(setItem.SpotSetDetailID).Version))
                    {
                        return setItem;
                    }
                }
            }
            catch (Exception exception)
            {
                Logging.LogException(exception);
            }
            return null;
        }

        /// <summary>
        /// Returns the colors of the set selected in the combo box, taken from the cache only and
        /// filtered by the search text; null when no set matches or the cache has no list.
        /// </summary>
        private List<ColorItem> GetColorItems()
        {
            List<ColorItem> colors = null;
            List<ISpotSetItem> setItems = GetSpotSetItems();
            if (setItems != null)
            {
                string selectedItem = _cbSpotSet.SelectedItem.ToString();
                ISpotSetItem systemSetItem = GetSetFromList(selectedItem, setItems);
                if (systemSetItem != null)
                {
                    if (_spotColorCache != null)
                    {
                        colors = _spotColorCache.GetListFromCache(systemSetItem.SpotDBSource, systemSetItem.InternalSetName);
                    }
                }
            }
            colors = ColorListFiltering(colors);
            return colors;
        }

        /// <summary>
        /// Index of the first item flagged as selected, or -1 when none is.
        /// </summary>
        private int GetIndexSelectedItem(List<ColorItem> colorItems)
        {
            int index = -1;
            for (int i = 0; i < colorItems.Count; i++)
            {
                if (colorItems[i].IsSelected)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Checks whether an item with the same name is among the color list's child controls, each
        /// taken as a ColorListItem.
        /// </summary>
        private bool IsSelectedColorItemVisible(ColorItem item)
        {
            bool isVisible = false;
            for (int i = 0; i < _colorList.Controls.Count; i++)
            {
                if (String.Equals(item.ColorName, (_colorList.Controls[i] as ColorListItem).ColorName))
                {
                    isVisible = true;
                    break;
                }
            }

            return isVisible;
        }

        /// <summary>
        /// Case-insensitive substring match on the color name, so "blu" keeps "Reflex Blue". With
        /// no search text or a null list the input is returned itself, not a copy.
        /// </summary>
        private List<ColorItem> ColorListFiltering(List<ColorItem> colors)
        {
            List<ColorItem> items = new List<ColorItem>();
            if (!string.IsNullOrEmpty(_searchField.Text) && colors != null)
            {
                for (int i = 0; i < colors.Count; i++)
                {
                    if(colors[i].ColorName.ToLower().Contains(_searchField.Text.ToLower()))
                    {
                        items.Add(colors[i]);
                    }
                }
            }
            // no filter added. just add all elements of the original list
            else
            {
                items = colors;
            }
            return items;
        }

        #endregion

        #region Controls event handler

        #region spotset events
        /// <summary>
        /// Loads the chosen set: clears the search, saves the choice to settings, then shows cached
        /// colors at once or lists the names and starts the worker to fill them. Init, the refresh
        /// button and the completed handler also call it directly.
        /// </summary>
        private void _cbSpotSet_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_cbSpotSet.SelectedItem == null)
            {
                return;
            }
            try
            {
                _refreshCounter = 0;
                if (!string.IsNullOrEmpty(_searchField.Text))
                {
                    // The handler is detached while the text is cleared so the search timer does
                    // not start for this change.
                    _searchField.TextChanged -= _searchField_TextChanged;
                    _searchField.Text = string.Empty;
                    _searchField.TextChanged += _searchField_TextChanged;
                }

                _loading = true;
                RefreshControls();
            
                List<ISpotSetItem> setItems = GetSpotSetItems();
                if (setItems == null)
                {
                    _loading = false;
                    RefreshControls();
                    return;
                }
                
                //---------------------------------
                string selectedItem = _cbSpotSet.SelectedItem.ToString();
                ISpotSetItem systemSetItem = GetSetFromList(selectedItem, setItems);
                if (systemSetItem == null)
                {
                    _loading = false;
                    RefreshControls();
                    return;
                }
                SetSpotSetItemControls(systemSetItem);
                //---------------------------------

                if (QUARORIO.CP.Properties.Settings.Default.SpotColorDB != systemSetItem.SpotDBSource || QUARORIO.CP.Properties.Settings.Default.SpotColorSet != systemSetItem.InternalSetName)
                {
                    QUARORIO.CP.Properties.Settings.Default.SpotColorSet = systemSetItem.InternalSetName;
                    QUARORIO.CP.Properties.Settings.Default.SpotColorDB = systemSetItem.SpotDBSource;
                    QUARORIO.CP.Properties.Settings.Default.Save();
                }
                //---------------------------------
                List<ColorItem> colors = null;
                // After the refresh button the cache is skipped once; _reload is cleared whatever
                // happens next.
                if (_spotColorCache != null && !_reload)
                {
                    colors = _spotColorCache.GetListFromCache(systemSetItem.SpotDBSource, systemSetItem.InternalSetName);
                }
                //---------------------------------
                _reload = false;
                if (colors == null)
                {
                    // A busy worker cannot start again, so it is cancelled and the completed
                    // handler runs this method again; _loading stays true meanwhile.
                    if (_backgroundWorker.IsBusy)
                    {
                        _refireSpotSetChange = true;
                        _backgroundWorker.CancelAsync();
                        return;
                    }

                    if (StartLoadingEvent != null)
                    {
                        StartLoadingEvent(this, EventArgs.Empty);
                    }

                    List<String> list = _spotDb3Connector.GetColorNames(systemSetItem.SpotDBSource, systemSetItem.InternalSetName);
                    List<ColorItem> items = new List<ColorItem>();
                    if (list != null && list.Count > 0)
                    {
                        foreach (string name in list)
                        {
                            ColorItem colorItem = SpotColorTool.MakeColorItem(name);
                            items.Add(colorItem);
                        }
                                                
                        // The names appear at once as unloaded items so the list fills while the
                        // worker reads their data; _loading stays true until the worker completes.
                        Refresh(items);

                        _backgroundWorker.RunWorkerAsync(new ThreadArgument(systemSetItem,items));
                        return;
                    }
                    // A set with no color names ends here with the list unchanged;
                    // StartLoadingEvent has fired but no worker runs, so FinishedLoadingEvent is
                    // not raised.
                    _loading = false;
                    RefreshControls();
                }
                else
                {
                    Refresh(colors);
                    _loading = false;
                    RefreshControls();    
                }                
            }
            catch (Exception exception)
            {
                // Any failure is logged and the input controls are enabled again.
                Logging.LogException(exception);
                _loading = false;
                RefreshControls();
            }
        }
        #endregion
        #region colorlist events
        /// <summary>
        /// Makes the clicked item the selection and, if it is loaded, shows its color, Lab, CMYK,
        /// extra ink values, opacity and flags. An unloaded item only becomes the selection, and
        /// the fields keep their previous values.
        /// </summary>
        private void _colorList_ColorItemSelected(object sender, ColorItemEventArgs e)
        {
            IColorItem oldColorItem = e.ColorItem;
            //--------
            _colorList.Focus();
            //----------
            if (_selectedColorItem != null)
            {
                // Locking the previous item makes the switch wait while the worker or
                // ReloadSpotColor is filling that item.
                lock (_selectedColorItem)
                {
                    _selectedColorItem = e.ColorItem;
                }
            }
            else
            {
                _selectedColorItem = e.ColorItem;
            }
            //----------
            _refreshCounter = 0;
            if (oldColorItem == null || !oldColorItem.IsLoaded)
            {
                return;
            }
            _colorList.UpdateDisplayedItems();
            _colorField.BackColor = oldColorItem.Color;

            // Lab values show two decimals, while CMYK values go through Convert.ToString with no
            // fixed format.
            _label_L.Text = string.Format(NUMBER_FORMAT_STR, oldColorItem.Lab.L);   
            _label_a.Text = string.Format(NUMBER_FORMAT_STR, oldColorItem.Lab.a);   
            _label_b.Text = string.Format(NUMBER_FORMAT_STR, oldColorItem.Lab.b);

            _label_C.Text = Convert.ToString(oldColorItem.CMYK.c);   
            _label_M.Text = Convert.ToString(oldColorItem.CMYK.m);   
            _label_Y.Text = Convert.ToString(oldColorItem.CMYK.y);   
            _label_K.Text = Convert.ToString(oldColorItem.CMYK.k);

            // Extra ink labels are updated before the null check on the definition, and any of
            // them may turn the color field gray.
            if (_unmanagedLabelValueCollection != null && oldColorItem.ColorDef != null)
            {
                foreach (Label label in _unmanagedLabelValueCollection)
                {
                    if (label.Tag is string)
                    {                        
                        TryUpdateLabelTextFromColorVal(label, oldColorItem.ColorDef.ColorVal);
                    }
                }
            }

            // Without a definition, opacity and the check boxes keep the values of the color shown
            // before.
            if (oldColorItem.ColorDef == null)
            {
                return;
            }

            _labelOpacityVal.Text = string.Format(NUMBER_FORMAT_STR, oldColorItem.ColorDef.Opacity);
            _optimizedCb.Checked = oldColorItem.ColorDef.IsSpotColorOptimized;
            _cbWithCali.Checked = oldColorItem.ColorDef.WithPrinterCalibration;
            _cbWithProfile.Checked = oldColorItem.ColorDef.WithColorProfile;
            // The multiply box is checked only for ctMultiply.
            if (oldColorItem.ColorDef.CombineType == SpotCombineType.ctMultiply)
            {
                _cbMultiply.Checked = true;
                return;
            }
            _cbMultiply.Checked = false;
        }

        /// <summary>
        /// Searches for the desired <see cref="ColorVal"/> in <paramref name="colorValCollection"/>.
        /// If found, sets its <see cref="ColorVal.ChannelValue"/> for last found <see cref="ColorValForLayer.Ink"/> in the <paramref name="valLabel"/>.
        /// Otherwise sets the <paramref name="valLabel"/> value to zero.
        /// </summary>
        /// <param name="valLabel">The <see cref="Label"/> to be updated.</param>
        /// <param name="colorValCollection">The collection of <see cref="ColorVal"/></param>
        private void TryUpdateLabelTextFromColorVal(Label valLabel, IList<ColorVal> colorValCollection)
        {
            string requestedColor = valLabel.Tag as string;
            valLabel.Text = ZERO_STR;
            bool isContained = false;
            foreach (ColorVal colorValItem in colorValCollection)
            {
                if (colorValItem is ColorValForLayer)
                {
                    ColorValForLayer colorVal = colorValItem as ColorValForLayer;
                    // Each matching layer overwrites the text, so the last match is shown; a
                    // positive value paints the color field light gray over the color the caller
                    // set. The comparison is case-sensitive.
                    if (String.Compare(colorVal.Ink, requestedColor) == 0)
                    {
                        valLabel.Text = colorVal.ChannelValue.ToString();
                        isContained = true;
                        if (colorVal.ChannelValue > 0)
                        {                            
                            _colorField.BackColor = Color.LightGray;
                        }
                    }
                }
            }
            if (!isContained)
            {
                valLabel.Text = ZERO_STR;
            }
        }

        private void _colorItem_DoubleClick(object sender, System.EventArgs e)
        {
            if (_selectedColorItem == null)
            {
                return;
            }
            if (OnSpotSelected != null)
            {
                OnSpotSelected(this, new EventArgs());
            }
        }

        /// <summary>
        /// Scroll bar movement is passed on to the list so both stay in step.
        /// </summary>
        private void _colorScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            _colorList.ScrollView(sender, e);
        }

        /// <summary>
        /// Each keystroke restarts the 300 ms timer, so filtering runs once typing pauses.
        /// </summary>
        private void _searchField_TextChanged(object sender, EventArgs e)
        {
            searchTimer.Stop();
            searchTimer.Start();
        }

        /// <summary>
        /// Filters the current set's cached colors, moves the scroll bar to the first match of the
        /// search text and returns focus to the search field. A set with no cached list leaves the
        /// shown list as it is.
        /// </summary>
        private void searchTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                _loading = true;
                RefreshControls();

                List<ColorItem> colors = GetColorItems();
                if (colors != null)
                {
                    Refresh(colors);
                }
                _loading = false;
                RefreshControls();
            }
            catch (Exception)
            {
                // A failure resets only the flag, without calling RefreshControls.
                _loading = false;
            }
            _colorScrollBar.Find(_searchField.Text);
            // Stopping here makes the timer fire once per pause.
            searchTimer.Stop();
            _searchField.Select();
        }

        #endregion
        #region backgroundworker events
        /// <summary>
        /// Runs on the worker thread; it leaves no result when the argument, its set, its color
        /// list or the connector is missing.
        /// </summary>
        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            ThreadArgument argument = e.Argument as ThreadArgument;
            if (argument == null)
            {
                return;
            }
            ISpotSetItem spotSet = argument.SpotSet;
            List<ColorItem> colors = argument.Colors;
            if (spotSet == null || colors == null)
            {
                return;
            }           
            if (_spotDb3Connector == null)
            {
                return;
            }           
            List<ColorItem> resultItems = RequestColorSet(bw, colors, spotSet);
            e.Result = resultItems;
            // Marking the run as cancelled sends the completed handler to its cancelled branch
            // instead of reading the result.
            if (bw.CancellationPending)
            {
                e.Cancel = true;
            }            
        }

        /// <summary>
        /// Runs on the UI thread. The list redraws once, on the eighth report since the last
        /// selection, and every report is forwarded to ProgressChangedEvent.
        /// </summary>
        private void _backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            _refreshCounter++;
            if (_refreshCounter == 8)
            {
                _colorList.UpdateDisplayedItems();
            }
            if (ProgressChangedEvent != null)
            {
                ProgressChangedEvent(sender, e);
            }
        }

        /// <summary>
        /// On cancel it reruns a selection that came in while the worker was busy; on success it
        /// matches the combo entry again, saves the list to the cache and shows it.
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            List<ColorItem> items = null;

            if (e.Cancelled)
            {
                if (_refireSpotSetChange)
                {
                    _refireSpotSetChange = false;
                    _cbSpotSet_SelectedIndexChanged(this, EventArgs.Empty);
                }         
            }
            else if (e.Error != null)
            {
                string.Format("SpotColorBrowser: An error occurred: {0}", e.Error.Message);
            }
            else
            {
                items = e.Result as List<ColorItem>;
                string selectedItem = _cbSpotSet.SelectedItem.ToString();

                List<ISpotSetItem> setItems = GetSpotSetItems();
                ISpotSetItem systemSetItem = GetSetFromList(selectedItem, setItems);
                // If the combo text no longer matches a set, the list is shown and the method
                // returns before RefreshControls and FinishedLoadingEvent.
                if (systemSetItem == null)
                {
                    _loading = false;
                    Refresh(items);
                   return;
                }
                SetSpotSetItemControls(systemSetItem);
                if (systemSetItem != null && _spotColorCache != null)
                {
                    // The cache key is the database source plus the internal set name, the same
                    // pair the selection handler and GetColorItems read back.
                    _spotColorCache.SaveListToCache(systemSetItem.SpotDBSource, systemSetItem.InternalSetName, items);
                }
                Refresh(items);
            }
            _loading = false;
            RefreshControls();
            
            if (FinishedLoadingEvent != null)
            {
                FinishedLoadingEvent(this, EventArgs.Empty);
            }
        }
        #endregion
        #region general events
        /// <summary>
        /// While the list has focus and a color is selected, the arrow keys move the selection by
        /// one and PageUp/PageDown by the number of shown rows, clamped to the list ends.
        /// Exceptions in this handling are swallowed, and the key is then passed to the base class.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
        	try
        	{                
                if (ActiveControl == _colorList && _selectedColorItem != null)
                {
                    // Indices come from the current set's cached, filtered list.
                    List<ColorItem> colors = GetColorItems();
                    int index = GetIndexSelectedItem(colors);
                    if (Keys.Down == keyData)
                    {
                        // With no item flagged, index is -1 and Down selects the first color.
                        if (index < colors.Count - 1) { index++; }
                        _colorList.SelectItem(colors[index]);

                        if (!IsSelectedColorItemVisible(colors[index]))
                        {
                            // The scroll bar moves a step only when the new item is not among the
                            // shown rows.
                            _colorScrollBar.ScrollOneStepDown();
                        }
                    }
                    else if (Keys.Up == keyData)
                    {
                        if (index > 0) { index--; }
                        _colorList.SelectItem(colors[index]);

                        if (!IsSelectedColorItemVisible(colors[index]))
                        {
                            _colorScrollBar.ScrollOneStepUp();
                        }
                    }
                    else if (Keys.PageUp == keyData)
                    {
                        // With 10 shown rows and index 25, PageUp selects 15 and PageDown 35,
                        // clamped to 0 and to the last index.
                        int pageIndex = index - _colorList.Controls.Count;
                        if (pageIndex < 0) { pageIndex = 0; }
                        _colorList.SelectItem(colors[pageIndex]);
                        if(!_loading)
                            _colorScrollBar.Find(colors[pageIndex].ColorName);
                    }
                    else if (Keys.PageDown == keyData)
                    {
                        int pageIndex = index + _colorList.Controls.Count;
                        if (pageIndex >= colors.Count) { pageIndex = colors.Count - 1; }
                        _colorList.SelectItem(colors[pageIndex]);
                        if (!_loading)
                            _colorScrollBar.Find(colors[pageIndex].ColorName);
                    }
                }
        	}
        	catch(Exception)
        	{	
        	}

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// A positive delta scrolls up one step; zero or negative scrolls down.
        /// </summary>
        private void _colorList_ColorListMouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta > 0)
            {
                _colorScrollBar.ScrollOneStepUp();
            }
            else
            {
                _colorScrollBar.ScrollOneStepDown();
            }
        }

        /// <summary>
        /// Reads the current set from the database again instead of from the cache.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            _reload = true;
            _cbSpotSet_SelectedIndexChanged(sender, e);
        }
        #endregion
        #endregion

        /// <summary>
        /// Carries the set and its unloaded color list to the worker thread; RequestColorSet fills
        /// the items of that list and returns the list as the result.
        /// </summary>
        internal class ThreadArgument
        {
            private ISpotSetItem _spotset;
            private List<ColorItem> _colors;

            public ThreadArgument(ISpotSetItem spotSet, List<ColorItem> colors)
            {
                _spotset = spotSet;
                _colors = colors;
            }

            public ISpotSetItem SpotSet
            {
                get { return _spotset; }
            }

            public List<ColorItem> Colors
            {
                get { return _colors; }
            }
        };
    }
}
