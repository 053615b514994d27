/*
 * Shows the calibration containers that pass a filter built from three combo boxes (printer type,
 * paper type and a preset filter) and lets the user tick the ones to add. Init must run first;
 * until it does, UpdateUI returns at once. UpdateUI refills the printer combo, then the paper
 * combo, whose entries depend on the chosen printer, then rebuilds the grid from both, then
 * refreshes the detail pane. Ticked rows are copied into _currentContainerList only by
 * AddSelectedItem, which OK, Apply, cell edits and filter changes call; SelectedCaliContainer and
 * ApplyChange listeners read that list. Changing a filter while containers are ticked asks the
 * user whether to apply them first, and can undo the change.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.CaliContainers.Interfaces;
using CP = QUARORIO.CP;
using Dialogs = QUARORIO.CP.Dialogs.Interfaces;
using GD = QUARORIO.Dialogs;
using QUARORIO.CP.Dialogs;
using QUARORIO.CPTypes.Types;
using CPTypes = QUARORIO.CPTypes;
using System.Collections;
using System.Linq;
using QUARORIO.GUITools.CustomGridView;
using BasicTools.Logging;
using BasicTools.Help;
using System.ComponentModel;
using QUARORIO.Tools.Attributes;
using general = global::CPTools.ProductInfo.Boundaries;

namespace QUARORIO.CP.Dialogs
{
    [QUARORIOContextHelp("158")]
    public partial class AddCaliSetDialog : GD.QuarorioPersistentForm
    {
        #region nested classes

        /// <summary>
        /// Grid row that binds the checkbox column to IsSelected and the name column to Name,
        /// keeping the container itself in Tag.
        /// </summary>
        private class SelectableItem : IComparable, IComparable<SelectableItem>
        {
            #region Variables

            private bool _isSelected;
            private string _name;
            private Object _tag;

            #endregion

            #region Initialization

            public SelectableItem(CaliContainer container)
            {
                Name = container.Name;
                Tag = container;
            }

            #endregion

            #region properties

            public bool IsSelected
            {
                get { return _isSelected; }
                set { _isSelected = value; }
            }

            public string Name
            {
                get { return _name; }
                set { _name = value; }
            }

            public object Tag
            {
                get { return _tag; }
                set { _tag = value; }
            }

            #endregion

            #region Overrides

            public override string ToString()
            {
                return Name;
            }

            #endregion

            #region IComparable<SelectableItem> Members

            /// <summary>
            /// Rows sort by Name with the string's own culture-aware comparison; a null argument
            /// counts as smaller, so this item sorts after it.
            /// </summary>
            public int CompareTo(SelectableItem other)
            {
                if (other == null)
                    return 1;

                return Name.CompareTo(other.Name);
            }

            #endregion

            #region IComparable Members

            /// <summary>
            /// Anything that is not a SelectableItem becomes null through the "as" cast and so
            /// compares as smaller than this item.
            /// </summary>
            public int CompareTo(object obj)
            {
                return CompareTo(obj as SelectableItem);
            }

            #endregion
        }

        #endregion

        #region Variables

        /// <summary>
        /// Supplies pools, the related containers, OC detail mode and tracing; stays null until
        /// Init, which UpdateUI checks.
        /// </summary>
        private Dialogs.Interfaces.ICaliSetCtrlController _controller;
        /// <summary>
        /// Shared filter object; UpdateCaliContainerView resets it before each rebuild, so no
        /// setting carries over from the previous filter.
        /// </summary>
        private ICaliContainerFilter _filter;
        /// <summary>
        /// Printer type IDs treated as "installed", filled once in Init; it drives the
        /// installed-printer filter entry and the default selection.
        /// </summary>
        private List<Guid> _installedPrinterList;
        /// <summary>
        /// Containers the user has ticked, as of the last AddSelectedItem call; it is also what
        /// SelectedCaliContainer returns.
        /// </summary>
        private List<CaliContainer> _currentContainerList;
        /// <summary>
        /// Containers already in the set; they are always excluded from the grid and feed the "from
        /// selected set" filter.
        /// </summary>
        private List<CaliContainer> _relatedContainers;
        /// <summary>
        /// Grid data source, rebuilt in place on every filter change so the binding keeps pointing
        /// at the same list.
        /// </summary>
        private List<SelectableItem> _currentSelectedContainers;
        /// <summary>
        /// Preset entries of the custom filter combo, kept so Init can remove them and code can
        /// compare the selection by reference.
        /// </summary>
        private GuiComboItem _selectedCaliSetItem;
        private GuiComboItem _installedPrinterItem;
        private GuiComboItem _quarorioCaliSetItem;
        private GuiComboItem _customCaliSetItem;
        /// <summary>
        /// The filter entries the grid was last built with. A refused filter change puts the
        /// changed combo back to its entry here.
        /// </summary>
        private GuiComboItem _shownPaperItem;
        private GuiComboItem _shownPrinterItem;
        private GuiComboItem _shownFilterItem;
        /// <summary>
        /// Label text taken from the designer and used as a format string, with the number of grid
        /// rows as its argument.
        /// </summary>
        private string _foundCaliSetsTxt;

        /// <summary>
        /// Fixed IDs that mark which preset entry of the custom filter combo is selected;
        /// UpdateCaliContainerView switches on them.
        /// </summary>
        private static readonly Guid _installedPrinterSelection = new Guid("CF6C41BB-3E10-4021-8A31-D1B1E8156112");
        private static readonly Guid _customCaliSetSelection = new Guid("CE4EB1F3-B706-4e07-B632-30DB965EAF5C");
        private static readonly Guid _selectedCaliSetSelection = new Guid("AC3672ED-7020-478b-9342-9067AC21EDE1");
        private static readonly Guid _quarorioCaliSetSelection = new Guid("{8D504AC0-3C66-487a-89E6-A163B5194CD5}");
        /// <summary>
        /// One shared "all" entry with an empty ID, added to all three combos and compared by
        /// reference to detect "no restriction".
        /// </summary>
        private static readonly GuiComboItem unItem = new GuiComboItem(CPTools.Controls.Properties.Resources.AddCaliSetDialog_Filter_All, Guid.Empty);

        #endregion

        #region Events

        /// <summary>
        /// Raised when ticked containers should be applied without closing: on Apply, or on Yes in
        /// the filter-change question.
        /// </summary>
        public event EventHandler<EventArgs> ApplyChange;

        #endregion

        #region Initialization Constructor/Destructor

        public AddCaliSetDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            //
            //Modify some colors
            //
            _leftTabControl.BorderColor = general.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Boundary_B2);
            // Palette colours replace the fixed designer colours for tab borders, headers, the
            // split container and the grid edges.
            _leftTabControl.HeaderColor = general.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Background_B5);
            _leftTabControl.HeaderDisabledColor = general.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Boundary_B5);

            _rightTabControl.BorderColor = general.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Boundary_B2);
            _rightTabControl.HeaderColor = general.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Background_B5);
            _rightTabControl.HeaderDisabledColor = general.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Boundary_B5);

            _splitContainer.BackColor = general.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Boundary_B2);

            quarorioCustomTable1.BackColor = general.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Boundary_B2);
            quarorioCustomTable1.EdgeColor = general.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Boundary_B2);

            // The lists must exist before the grid binds to _currentSelectedContainers below and
            // before Init fills the others.
            _currentContainerList = new List<CaliContainer>();
            _installedPrinterList = new List<Guid>();
            _currentSelectedContainers = new List<SelectableItem>();
            // Read before any UpdateDetails call overwrites the label with a formatted count.
            _foundCaliSetsTxt = _foundCalisLbl.Text;

            // Starts with an empty detail pane; it is filled only once a grid row is selected.
            _calibrationSetFastAreaGeneral.Clear();

            quarorioCustomTable1.ColumnHeadersHeight = 24;

            // Replacing a header cell clears its text, so each column's text is saved and written
            // back onto the custom header cell.
            string name = dataGridViewColumn1.HeaderText;
            dataGridViewColumn1.HeaderCell = new CustomGridHeaderCell();
            dataGridViewColumn1.HeaderText = name;

            name = dataGridViewColumn2.HeaderText;
            dataGridViewColumn2.HeaderCell = new CustomGridHeaderCell();
            dataGridViewColumn2.HeaderText = name;

            // Columns are added here in code; the designer sets AutoGenerateColumns to false, so
            // only these two columns appear.
            quarorioCustomTable1.Columns.Add(dataGridViewColumn1);
            quarorioCustomTable1.Columns.Add(dataGridViewColumn2);
            // A plain List raises no change notifications, so each rebuild calls RefreshData on
            // the grid after refilling it.
            quarorioCustomTable1.DataSource = _currentSelectedContainers;

            //Adding Filter cb items
            _customFilterCb.Items.Add(unItem);
            // The separator sits after the "all" entry at index 0, before the preset entries.
            _customFilterCb.AddSeparator(1);
            _selectedCaliSetItem = new GuiComboItem(QUARORIO.Localized.Resources.Properties.Resources.AddCaliSetDialog_Filter_PrinterPaperFromSelectedCaliSet, _selectedCaliSetSelection);
            _customFilterCb.Items.Add(_selectedCaliSetItem); 
            _installedPrinterItem = new GuiComboItem(CPTools.Controls.Properties.Resources.AddCaliSetDialog_Filter_InstalledPrinterCalis, _installedPrinterSelection);
            _customFilterCb.Items.Add(_installedPrinterItem); 
            _quarorioCaliSetItem = new GuiComboItem(CPTools.Controls.Properties.Resources.AddCaliSetDialog_Filter_QUARORIOCalis, _quarorioCaliSetSelection);
            _customFilterCb.Items.Add(_quarorioCaliSetItem); 
            _customCaliSetItem = new GuiComboItem(CPTools.Controls.Properties.Resources.AddCaliSetDialog_Filter_CustomCalis, _customCaliSetSelection);
            // All four presets are added here; Init removes those that do not apply once the
            // controller is known.
            _customFilterCb.Items.Add(_customCaliSetItem); 
        }

        #endregion

        #region Init/UpdateUI

        /// <summary>
        /// Must be called once before the dialog is used; it stores the controller, takes its
        /// filter, fills the installed printer list, trims the preset entries and then runs the
        /// first UpdateUI.
        /// </summary>
        public void Init(Dialogs.Interfaces.ICaliSetCtrlController controller)
        {
            controller.Trace(TraceLevels.Verbose, "Init");
            _controller = controller;
            _filter = controller.CaliContainersFilter;
            _calibrationSetFastAreaGeneral.Init(_controller.Pools);

            // In OC detail mode the uninstalled open color printer types count as installed;
            // otherwise, or when there are none, all activated regular printer types do.
            Guid[] installedPrinterTypes = new Guid[0]; 

            if (_controller.IsOCDetail)
            {
                installedPrinterTypes = _controller.EntityUpdates.GetUninstalledOpenColorItemPrinterTypes();
            }

            // if we do not have uninstalled open color devices use all activated printers.
            if (installedPrinterTypes.Length == 0)
            {
                installedPrinterTypes = _controller.Pools.PrinterPool.GetAllActivatedPrinterTypeIDs(CPTypes.System.PrinterTypeFilter.AllActivatedRegular);
            }
            
            _relatedContainers = _controller.RelatedCaliContainers.GetCaliContainers();
            // AddRange runs only when a non-null array came back, so a null result leaves the
            // installed list empty.
            if (installedPrinterTypes != null)
            {
                _installedPrinterList.AddRange(installedPrinterTypes);
            }

            // Icon comes from the controller, so it can only be set here and not in the
            // constructor.
            Icon = controller.ProductIcon;

            // A preset that would match nothing is taken out: no related containers removes "from
            // selected set", no installed printers removes "installed printers".
            if (_relatedContainers.Count == 0)
                _customFilterCb.Items.Remove(_selectedCaliSetItem);
            if (_installedPrinterList.Count == 0)
                _customFilterCb.Items.Remove(_installedPrinterItem);

            // In OC detail mode the filter is instead forced to QUARORIO sets in
            // UpdateCaliContainerView.
            if (_controller.IsOCDetail)
            {
                _customFilterCb.Items.Remove(_customCaliSetItem);
                _customFilterCb.Items.Remove(_quarorioCaliSetItem);
            }


            _controller.Trace(TraceLevels.Verbose, "End Init");
            // Picks the default filter before UpdateUI, because all three lists and the grid read
            // the custom filter's selection.
            InitCustomComboBox();
            UpdateUI();
        }

        /// <summary>
        /// Chooses the first default that has data: the related set's printers and papers, then
        /// installed printers, then "all". An existing selection is kept.
        /// </summary>
        private void InitCustomComboBox()
        {
            // Detached so setting the default does not raise the handler, which would ask the
            // filter question and run UpdateUI before Init has finished.
            _customFilterCb.SelectedIndexChanged -= _customFilterCb_SelectedIndexChanged;
                
            //init the combobox selection
            if (_customFilterCb.SelectedItem == null && _customFilterCb.Items.Count > 0)
            {
                if (_relatedContainers.Count > 0)
                {
                    _customFilterCb.SelectedItem = _selectedCaliSetItem;
                }
                else if (_installedPrinterList.Count > 0)
                {
                    _customFilterCb.SelectedItem = _installedPrinterItem;
                }
                else
                {
                    _customFilterCb.SelectedItem = unItem;
                }
            }

            _customFilterCb.SelectedIndexChanged += _customFilterCb_SelectedIndexChanged;
        }

        /// <summary>
        /// Order matters: the paper list reads the printer selection, and the grid reads both, so
        /// they are refilled printer first, then paper, then grid, then details.
        /// </summary>
        public void UpdateUI()
        {
            if (_controller == null)
                return;

            _controller.Trace(TraceLevels.Verbose, "UpdateUI");

            UpdatePrinterComboBox();

            _controller.Trace(TraceLevels.Verbose, "End UpdatePrinterComboBox");

            UpdatePaperComboBox();

            _controller.Trace(TraceLevels.Verbose, "End UpdatePaperComboBox");

            UpdateCaliContainerView(false);

            _controller.Trace(TraceLevels.Verbose, "End UpdateDetails");

            UpdateDetails();

            _controller.Trace(TraceLevels.Verbose, "End UpdateUI");
        }

        /// <summary>
        /// Shows the row count and the container of the current grid row; when GetRow returns -1
        /// the detail pane is cleared.
        /// </summary>
        private void UpdateDetails()
        {
            _foundCalisLbl.Text = String.Format(_foundCaliSetsTxt, _currentSelectedContainers.Count);
            int selectedRow = quarorioCustomTable1.GetRow();

            if (selectedRow == -1)
            {
                _calibrationSetFastAreaGeneral.Clear();
                return;
            }

            // The row index is used directly as an index into _currentSelectedContainers, which
            // holds because the grid is bound to that list.
            _calibrationSetFastAreaGeneral.SetCaliContainer(_currentSelectedContainers[selectedRow].Tag as CaliContainer);
        }

        /// <summary>
        /// Rebuilds the paper list for the current printer and preset, keeping the previous paper
        /// if it is still offered and otherwise falling back to "all". It must run after
        /// UpdatePrinterComboBox, which always leaves an item selected, since a specific printer
        /// selection is read through its ID.
        /// </summary>
        private void UpdatePaperComboBox()
        {
            // Detached because clearing the items and setting SelectedItem would raise the
            // handler, which asks the filter question and calls UpdateUI again.
            _paperTypeCb.SelectedIndexChanged -= _paperTypeCb_SelectedIndexChanged;

            GuiComboItem selectedPrinterItem = _printerTypeCb.SelectedItem as GuiComboItem;
            GuiComboItem selectedPaperItem = _paperTypeCb.SelectedItem as GuiComboItem;
            GuiComboItem selectedCaliSet = _customFilterCb.SelectedItem as GuiComboItem;

            List<CPTypes.Types.GUIControlingElement> papertypes = new List<CPTypes.Types.GUIControlingElement>();

            // With "all" printers and the installed preset, the papers of every installed printer
            // are merged without duplicate IDs; for example, printers offering papers {A,B} and
            // {B,C} give A, B, C.
            if (selectedPrinterItem == unItem)
            {
                if (selectedCaliSet == _installedPrinterItem)
                {
                    foreach (Guid foundinstalledPrintertype in _installedPrinterList)
                    {
                        foreach (CPTypes.Types.GUIControlingElement paperelement in _controller.Pools.PaperPool.GetActivatedPaperTypesFilteredByPrinterType(foundinstalledPrintertype))
                        {
                            if (!papertypes.Exists(item => item.id == paperelement.id))
                            {
                                papertypes.Add(paperelement);
                            }
                        }
                    }
                }
                else
                {
                    papertypes = new List<CPTypes.Types.GUIControlingElement>(_controller.Pools.PaperPool.GetAllActivatedPaperTypes());
                }
            }
            else
            {
                papertypes = new List<CPTypes.Types.GUIControlingElement>(_controller.Pools.PaperPool.GetActivatedPaperTypesFilteredByPrinterType(selectedPrinterItem.ID));
            }

            // Sorting happens before the loop, so entries are added in comparer order after the
            // "all" entry.
            papertypes.Sort(new CPTypes.CommonComparer.GUIControlingElementExtraParamNameComparer());
            _paperTypeCb.Items.Clear();
            _paperTypeCb.Items.Add(unItem);
            GuiComboItem selectedItem = null;

            foreach (GUIControlingElement paper in papertypes)
            {
                // Imposition proofer paper is never listed, whatever the filter.
                if (paper.id == CPTypes.Interfaces.ImpositionProofer.ImpositionProoferConstants.ImpositionProoferPaperTypeId)
                    continue;

                // With the "from selected set" preset, only papers used by the related containers
                // are offered.
                if (selectedCaliSet == _selectedCaliSetItem && !_controller.RelatedCaliContainers.ContainsPaperType(paper.id))
                    continue;

                if (_controller.IsOCDetail && !_controller.EntityUpdates.IsUninstalledOpenColorItemPaperAvaliable(paper.id))
                    continue;

                // The display name is written back onto the pool element before it is wrapped in a
                // combo entry.
                paper.name = _controller.Pools.PaperPool.GetPaperTypeName(paper.id);
                GuiComboItem pwp = new GuiComboItem(paper);

                // Matching is by ID because the entry objects are new on every rebuild, so the old
                // selection cannot be found by reference.
                if (selectedPaperItem != null && paper.id == selectedPaperItem.ID)
                {
                    selectedItem = pwp;
                }
                // Only at the first real entry is the count 1, so one separator goes between "all"
                // and the papers, and none when no paper is listed.
                if (_paperTypeCb.Items.Count == 1)
                {
                    _paperTypeCb.AddSeparator(1);
                }
                _paperTypeCb.Items.Add(pwp);
            }

            if (selectedItem == null)
            {
                selectedItem = unItem;
            }

            _paperTypeCb.SelectedItem = selectedItem;
            _paperTypeCb.SelectedIndexChanged += _paperTypeCb_SelectedIndexChanged;
        }

        /// <summary>
        /// Rebuilds the printer list from activated proof printers (or, in OC detail mode, the
        /// uninstalled open color printer types), sorted by name, keeping the previous choice if it
        /// is still listed.
        /// </summary>
        private void UpdatePrinterComboBox()
        {
            _printerTypeCb.SelectedIndexChanged -= _printerTypeCb_SelectedIndexChanged;

            // On the first call nothing is selected yet; taking "all" means the previous selection
            // read below is never null once items exist.
            if (_printerTypeCb.SelectedItem == null && _printerTypeCb.Items.Count > 0)
            {
                _printerTypeCb.SelectedItem = unItem;
            }
            
            GuiComboItem selectedItem = _printerTypeCb.SelectedItem as GuiComboItem;
            GuiComboItem selectedCaliSet = _customFilterCb.SelectedItem as GuiComboItem;

            Guid[] installedPrinters = Array.Empty<Guid>();

            if (_controller.IsOCDetail)
            {
                installedPrinters = _controller.EntityUpdates.GetUninstalledOpenColorItemPrinterTypes();
            }

            if (installedPrinters.Length == 0)
            {
                installedPrinters = _controller.Pools.PrinterPool.GetAllActivatedPrinterTypeIDs(CPTypes.System.PrinterTypeFilter.AllActivatedProof);
            }

            List<Guid> printerTypeIDs = new List<Guid>();
            if (installedPrinters != null && installedPrinters.Length > 0)
            {
                printerTypeIDs.AddRange(installedPrinters);
            }

            // With the installed preset, IDs not in the installed list from Init are removed. Init
            // used regular printers and this uses proof printers, so the two lists can differ.
            if (selectedCaliSet == _installedPrinterItem)
            {
                // clean up non local uninstalled open color devices from the printer list if the filter is set for installed printers only.
                List<Guid> uninstalledPrinterTypeIds = new List<Guid>();
                foreach (Guid printerTypeId in installedPrinters)
                {
                    if (!_installedPrinterList.Contains(printerTypeId))
                    {
                        uninstalledPrinterTypeIds.Add(printerTypeId);
                    }
                }

                foreach (Guid printerTypeId in uninstalledPrinterTypeIds)
                {
                    printerTypeIDs.Remove(printerTypeId);
                }
            }

            List<Guid> filteredIds = new List<Guid>();
            foreach (Guid printertypeid in printerTypeIDs)
            {
                // The imposition proofer type is never offered.
                if (printertypeid == CPTypes.Interfaces.ImpositionProofer.ImpositionProoferConstants.ImpositionProoferTypeId)
                    continue;

                // With the "from selected set" preset, only printer types supported by the related
                // containers are kept.
                if (selectedCaliSet == _selectedCaliSetItem && !_controller.RelatedCaliContainers.ContainsPrinterType(printertypeid))
                    continue;

                filteredIds.Add(printertypeid);
            }

            // SortedList is keyed by the printer type name, so entries come out in name order.
            SortedList<string, Guid> sortList = new SortedList<string, Guid>();
            foreach (Guid foundedid in filteredIds)
            {
                sortList.Add(_controller.Pools.PrinterTypePool.GetPrinterTypeName(foundedid), foundedid);
            }

            _printerTypeCb.Items.Clear();
            _printerTypeCb.Items.Add(unItem);
            GuiComboItem lastselecteditem = null;

            foreach (KeyValuePair<string, Guid> idandname in sortList)
            {
                GuiComboItem pwp = new GuiComboItem(idandname.Key, idandname.Value);
                if (selectedItem != null && idandname.Value == selectedItem.ID)
                {
                    lastselecteditem = pwp;
                }
                // As with papers, one separator goes after "all", and only when at least one
                // printer follows.
                if (_printerTypeCb.Items.Count == 1)
                {
                    _printerTypeCb.AddSeparator(1);
                }
                _printerTypeCb.Items.Add(pwp);

            }

            if (lastselecteditem == null)
            {
                lastselecteditem = unItem;
            }
            _printerTypeCb.SelectedItem = lastselecteditem;
            _printerTypeCb.SelectedIndexChanged += _printerTypeCb_SelectedIndexChanged;
        }

        /// <summary>
        /// With FALSE the items from the current list are preselected, with TRUE all shown items are selected.
        /// </summary>
        private void UpdateCaliContainerView(bool selectAll)
        {
            // Detached while the grid is refilled so row changes during the rebuild do not update
            // the detail pane; UpdateUI calls UpdateDetails afterwards.
            quarorioCustomTable1.SelectionChanged -= quarorioCustomTable1_SelectionChanged;

            GuiComboItem selectedPaper = _paperTypeCb.SelectedItem as GuiComboItem;
            GuiComboItem selectedPrintertype = _printerTypeCb.SelectedItem as GuiComboItem;
            GuiComboItem selectedItem = _customFilterCb.SelectedItem as GuiComboItem;
            // Remembers the entries this grid is built from, so a refused filter change can put
            // the combo back to them.
            _shownPaperItem = selectedPaper;
            _shownPrinterItem = selectedPrintertype;
            _shownFilterItem = selectedItem;

            _filter.Reset();

            //exclude related
            _filter.ExcludedCaliContainers.AddRange(_relatedContainers);

            // The "all" entry passes its empty ID as well; these two setters run whenever a combo
            // has a selection.
            if (selectedPaper != null)
                _filter.PaperType = selectedPaper.ID;

            if (selectedPrintertype != null)
                _filter.PrinterType = selectedPrintertype.ID;

            if (selectedItem != null)
            {
                //installed printer
                if (selectedItem.ID == _installedPrinterSelection)
                {
                    _filter.IncludePrinterTypes.AddRange(_installedPrinterList);
                }
                //previous selection
                else if (selectedItem.ID == _selectedCaliSetSelection)
                {
                    // The filter takes the union of paper and printer types over all related
                    // containers, so a container matching any of them can appear.
                    foreach (CaliContainer cali in _relatedContainers)
                    {
                        _filter.IncludePaperTypes.AddRange(cali.GetSupportedPaperTypes());
                        _filter.IncludePrinterTypes.AddRange(cali.GetSupportedPrinterTypes());
                    }
                }
                //QUARORIO_Caliset
                else if (selectedItem.ID == _quarorioCaliSetSelection)
                {
                    // Both presets turn on FilterQuarorioCaliSets; QuarorioCaliSets then picks
                    // QUARORIO sets (true) or custom sets (false).
                    _filter.FilterQuarorioCaliSets = true;
                    _filter.QuarorioCaliSets = true;
                }
                //Custom Profile
                else if (selectedItem.ID == _customCaliSetSelection)
                {
                    _filter.FilterQuarorioCaliSets = true;
                    _filter.QuarorioCaliSets = false;
                }
            }
            else if (!string.IsNullOrEmpty(_customFilterCb.Text))
            {
                _filter.FreeText = _customFilterCb.Text;
            }

            // In OC detail mode, QUARORIO sets are forced when IncludeCaliContainers is empty, and
            // the "all" entry narrows the list to uninstalled open color printer types, flagging
            // NoCompatiblePrinters when there are none.
            if (_controller.IsOCDetail)
            {
                if (_filter.IncludeCaliContainers.Count == 0) // no current containers
                {
                    _filter.FilterQuarorioCaliSets = true;
                    _filter.QuarorioCaliSets = true;
                }

                if (selectedItem != null && selectedItem.ID == Guid.Empty)
                {
                    _filter.IncludePrinterTypes.AddRange(_controller.EntityUpdates.GetUninstalledOpenColorItemPrinterTypes());

                    // no open color printers available
                    if (_filter.IncludePrinterTypes.Count == 0)
                    {
                        _filter.NoCompatiblePrinters = true;
                    }
                }
            }

            //Update filter
            _filter.Update();

            // Rows are rebuilt, not updated, so each checkbox comes either from selectAll or from
            // membership in _currentContainerList.
            _currentSelectedContainers.Clear();

            foreach (CaliContainer con in _filter.FilteredCaliContainers)
            {
                SelectableItem newItem = new SelectableItem(con);
                if (selectAll)
                {
                    newItem.IsSelected = true;
                }
                else if (_currentContainerList.Contains(con))
                {
                    newItem.IsSelected = true;
                }

                _currentSelectedContainers.Add(newItem);
            }

            // Rows are sorted by name through SelectableItem.CompareTo before the grid shows them.
            _currentSelectedContainers.Sort();
            quarorioCustomTable1.RefreshData();
            // The first row is selected so the detail pane has a container; an empty list leaves
            // it with none.
            if (_currentSelectedContainers.Count > 0)
            {
                quarorioCustomTable1.SelectRow(0);
            }

            quarorioCustomTable1.SelectionChanged += quarorioCustomTable1_SelectionChanged;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Holds the containers ticked at the last AddSelectedItem, and is the same list object the
        /// dialog keeps updating.
        /// </summary>
        public List<CaliContainer> SelectedCaliContainer
        {
            get
            {
                return _currentContainerList;
            }
        }

        #endregion

        #region Event Handlers

        private void OnApplyChange()
        {
            if (ApplyChange != null)
                ApplyChange(this, new EventArgs());
        }

        #endregion

        #region UI Events

        private void quarorioCustomTable1_SelectionChanged(object sender, EventArgs e)
        {
            UpdateDetails();
        }

        /// <summary>
        /// Each checkbox edit updates the ticked-container list at once, so the filter question and
        /// SelectedCaliContainer see it.
        /// </summary>
        private void quarorioCustomTable1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            AddSelectedItem();
            UpdateDetails();
        }

        /// <summary>
        /// Sets the preset back to "all" after confirmation; the handler is detached so setting it
        /// does not ask again, and reattached here because UpdateUI does not touch this combo's
        /// handler.
        /// </summary>
        private void _resetCustomFilter_Click(object sender, EventArgs e)
        {
            if (_customFilterCb.SelectedItem != unItem )
            {
                if (IsFilterChangeAllowed())
                {
                    _customFilterCb.SelectedIndexChanged -= _customFilterCb_SelectedIndexChanged;
                    _customFilterCb.SelectedItem = unItem;
                    UpdateUI();
                    _customFilterCb.SelectedIndexChanged += _customFilterCb_SelectedIndexChanged;
                }
            }
        }

        /// <summary>
        /// The handler is detached and not reattached here; UpdateUI reattaches it inside
        /// UpdatePrinterComboBox, which removes then adds it.
        /// </summary>
        private void _resetPrinterTypeBtn_Click(object sender, EventArgs e)
        {
            if (_printerTypeCb.SelectedItem != unItem)
            {
                if (IsFilterChangeAllowed())
                {
                    _printerTypeCb.SelectedIndexChanged -= _printerTypeCb_SelectedIndexChanged;
                    _printerTypeCb.SelectedItem = unItem;
                    UpdateUI();
                }
            }
        }

        /// <summary>
        /// As with the printer reset, UpdatePaperComboBox reattaches the paper handler during
        /// UpdateUI.
        /// </summary>
        private void _resetMediaTypeBtn_Click(object sender, EventArgs e)
        {
            if (_paperTypeCb.SelectedItem != unItem)
            {
                if (IsFilterChangeAllowed())
                {
                    _paperTypeCb.SelectedIndexChanged -= _paperTypeCb_SelectedIndexChanged;
                    _paperTypeCb.SelectedItem = unItem;
                    UpdateUI();
                }
            }
        }

        /// <summary>
        /// Syncs the ticks first, then decides. With nothing ticked the change goes ahead silently.
        /// Otherwise Yes raises ApplyChange and allows it, No allows it without applying, and
        /// Cancel or closing the box refuses it.
        /// </summary>
        private bool IsFilterChangeAllowed()
        {
            AddSelectedItem();
            if (_currentContainerList.Count > 0)
            {
                DialogResult question =
                    MessageBox.Show(this, QUARORIO.Localized.Resources.Properties.Resources.Dialogs_AddCaliSet_ChangeFilterMsgBox_Text,
                                    QUARORIO.Localized.Resources.Properties.Resources.Dialogs_AddCaliSet_ChangeFilterMsgBox_Title,
                                    MessageBoxButtons.YesNoCancel,
                                    MessageBoxIcon.Asterisk);
                if (question == DialogResult.Yes)
                {
                    OnApplyChange();
                    return true;
                }
                if (question == DialogResult.No)
                {
                    return true;
                }

                return false;
            }
            return true;
        }

        /// <summary>
        /// Ticks are copied before closing so SelectedCaliContainer holds the final choice for the
        /// caller.
        /// </summary>
        private void _okBtn_Click(object sender, EventArgs e)
        {
            AddSelectedItem();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void _applyBtn_Click(object sender, EventArgs e)
        {
            AddSelectedItem();
            OnApplyChange();
        }

        /// <summary>
        /// Rebuilds the ticked list from the grid only, so a container ticked earlier but hidden by
        /// the current filter is dropped.
        /// </summary>
        private void AddSelectedItem()
        {
            _currentContainerList.Clear();

            foreach (var con in GetSelectedItems())
            {
                if (!_currentContainerList.Contains(con))
                    _currentContainerList.Add(con);
            }
        }

        /// <summary>
        /// Reads checkbox state from each row's bound SelectableItem, not from the cells, and
        /// returns the containers in grid order.
        /// </summary>
        private List<CaliContainer> GetSelectedItems()
        {
            List<CaliContainer> addList = new List<CaliContainer>();
            foreach (DataGridViewRow row in quarorioCustomTable1.Rows)
            {
                SelectableItem currentcali = (SelectableItem)row.DataBoundItem;

                if (currentcali.IsSelected)
                {
                    addList.Add(currentcali.Tag as CaliContainer);
                }
            }
            return addList;
        }

        /// <summary>
        /// The designer also gives this button DialogResult.Cancel and makes it the form's
        /// CancelButton, so Esc ends the dialog the same way.
        /// </summary>
        private void _cancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        #region filter
        /// <summary>
        /// The three filter handlers share one pattern: rebuild on approval, otherwise put the
        /// combo back to the entry the grid still shows.
        /// </summary>
        private void _customFilterCb_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (IsFilterChangeAllowed())
            {
                UpdateUI();
            }
            else
            {
                ShowFilterOfGrid(_customFilterCb, _customFilterCb_SelectedIndexChanged, _shownFilterItem);
            }
        }

        private void _printerTypeCb_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (IsFilterChangeAllowed())
            {
                UpdateUI();
            }
            else
            {
                ShowFilterOfGrid(_printerTypeCb, _printerTypeCb_SelectedIndexChanged, _shownPrinterItem);
            }
        }

        private void _paperTypeCb_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (IsFilterChangeAllowed())
            {
                UpdateUI();
            }
            else
            {
                ShowFilterOfGrid(_paperTypeCb, _paperTypeCb_SelectedIndexChanged, _shownPaperItem);
            }
        }

        /// <summary>
        /// After a refused filter change, puts the combo back to the entry the grid still shows,
        /// without asking again.
        /// </summary>
        private void ShowFilterOfGrid(ComboBox comboBox, EventHandler handler, GuiComboItem shownItem)
        {
            // Detaching around the assignment keeps it from raising this handler and asking the
            // question again.
            comboBox.SelectedIndexChanged -= handler;
            comboBox.SelectedItem = shownItem;
            comboBox.SelectedIndexChanged += handler;
        }
        #endregion
        

        #endregion

        private void AddCaliSetDialog_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            QuarorioRipHelp.Instance.ShowContextHelp(null, this);
        }

        /// <summary>
        /// F1 opens the context help, and returning true marks the key handled so the base
        /// processing never sees it.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case Keys.F1:
                    QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                    return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Click and double-click both collapse the detail panel when the toggle is inactive and
        /// show it when active; the designer starts it active.
        /// </summary>
        private void quarorioToggleImageBtn1_DoubleClick(object sender, EventArgs e)
        {
            _splitContainer.Panel2Collapsed = !quarorioToggleImageBtn1.Active;
        }

        private void quarorioToggleImageBtn1_Click(object sender, EventArgs e)
        {
            _splitContainer.Panel2Collapsed = !quarorioToggleImageBtn1.Active;
        }

        /// <summary>
        /// Typing rebuilds everything at once without the filter question, so ticked rows are not
        /// synced first and may change.
        /// </summary>
        private void _customFilterCb_TextUpdate(object sender, EventArgs e)
        {
            UpdateUI();

        }

        /// <summary>
        /// Rebuilds the grid with every row that passes the current filter ticked; the ticked list
        /// follows only when AddSelectedItem next runs.
        /// </summary>
        private void _buttonSelectAll_Click(object sender, EventArgs e)
        {
            UpdateCaliContainerView(true);
        }
    }
}
