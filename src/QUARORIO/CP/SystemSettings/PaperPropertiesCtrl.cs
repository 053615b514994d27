/*
 * Edits one paper type: its name, the media sizes it supports and the printer types it may be used
 * with. Init must run first. It stores the controller and the in-use lists, fills the sizes list,
 * builds a hidden master list of printer types in _allPrinters and indexes paper names. It then
 * registers the add, remove and show-all commands with the menu controller. The visible printer
 * list is rebuilt from the master list on each view toggle, and check changes are copied back into
 * it, so the master list holds the selection callers read. In-use items stay checked and are drawn
 * gray, and each edit raises ParamsChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using QUARORIO.CPTypes.CommonComparer;

using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CP.Dialogs.Media;
using QUARORIO.CP.GUIElements;
using QUARORIO.CP.Printer;

using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.Interfaces.ImpositionProofer;
using QUARORIO.CPTypes.System;

using PaperSizeSettings = QUARORIO.CPTypes.PaperSettings.PaperSizeSettings;

using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.CP.SystemSettings
{
    public class PaperPropertiesCtrl : UserControl
    {
        #region Members

        //controls' commads
        private const string PAPER_PROPERTIES_ADD_PAPER = "Size.Add";
        /// <summary>
        /// These strings serve both as the ids of the tab buttons built in InitializeComponent and
        /// as the command keys registered in Init. A click goes through OnButtonClick to
        /// ExecuteCommand, which calls the handler registered under the same key.
        /// </summary>
        private const string PAPER_PROPERTIES_DELETE_PAPER = "Size.Remove";
        private const string PAPER_PROPERTIES_SHOW_ALL_PRINTERS = "PaperPropertiesDialog.ShowAllPrinters";

        /// <summary>
        /// Supplies CPSystem, MenuController and IsShowDeactivated; Init sets it, and every other
        /// method assumes it is set.
        /// </summary>
        private QUARORIO.CP.Dialogs.Media.IPaperProperties _controller;

        private QUARORIO.CPTypes.System.ICPSystem _cpSystem;

        /// <summary>
        /// Created in code and never added to Controls, so it is not drawn. It holds one item per
        /// printer type, tagged with TagInfo, and its Checked states are the printer selection that
        /// survives rebuilds of _listPrinters.
        /// </summary>
        private ListView _allPrinters;

        /// <summary>
        /// Together with a non-empty _printerTypeID, makes ReloadPrinterList put that printer type
        /// first and, in the default view, show it alone.
        /// </summary>
        private bool _preselectedPrinter;
        /// <summary>
        /// Set only when a printer item becomes checked; unchecking leaves it as it is. Init resets
        /// it to false after the lists are built.
        /// </summary>
        private bool _printersChanged;
        
        /// <summary>
        /// When set, the paper gets a new ID, sizes are never marked in use by their own flag, and
        /// ReloadPrinterList checks every printer it lists.
        /// </summary>
        private bool _duplicate;
        private bool _readOnly;
        /// <summary>
        /// Passed to Init; combined with the job and workflow lists in InitSizesList, and it locks
        /// the name in SetReadOnly.
        /// </summary>
        private bool _inUse = false;

        /// <summary>
        /// Keeps OnListSizesLostFocus from clearing the selection while the remove loop shows its
        /// confirmation box and focus moves away.
        /// </summary>
        private bool _removeInProgress = false;
        /// <summary>
        /// Flipped on each show-all command instead of being read from a checkbox, because the
        /// handler is reached through the menu controller.
        /// </summary>
        private bool _showAllPrinters = false;

        private Guid _paperID = Guid.Empty;
        /// <summary>
        /// For a duplicate, _paperID is a fresh Guid while this keeps the source paper's ID, so
        /// sizes and printers are still loaded from the source.
        /// </summary>
        private Guid _origPaperID;
        /// <summary>
        /// Preselected printer type; Guid.Empty means none.
        /// </summary>
        private Guid _printerTypeID = Guid.Empty;
        private Guid _creatorID = Guid.Empty;

        //for paper sizes
        private Dictionary<Guid, bool> _beginStateSize = new Dictionary<Guid, bool>();
        /// <summary>
        /// Both maps record, per ID, whether the item was checked when the list was filled. Sizes
        /// are recorded once in InitSizesList; printers are rebuilt from the current master
        /// selection by SetBeginStatePrinter on every reload.
        /// </summary>
        private Dictionary<Guid, bool> _beginStatePrinter = new Dictionary<Guid, bool>();

        /// <summary>
        /// Maps each original name and each non-empty new name of every paper type to its ID;
        /// filled by InitPaperHelper.
        /// </summary>
        private Dictionary<string, Guid> _paperNamesHlp = new Dictionary<string, Guid>();

        //to check if paper is used in job
        private List<Guid> _usedMediaSetsInJobs = new List<Guid>();
        /// <summary>
        /// Read only in InitSizesList, and only when _inUse is true: a size is locked if this
        /// paper's ID is in the sets list and the size's ID is in the matching sizes list.
        /// </summary>
        private List<Guid> _usedMediaSizesInJobs = new List<Guid>();

        /// <summary>
        /// Workflow counterpart of the job lists, checked in the same way.
        /// </summary>
        private List<Guid> _usedMediaSetsInWF = new List<Guid>();
        private List<Guid> _usedMediaSizesInWF = new List<Guid>();
        #endregion

        #region Properties

        /// <summary>
        /// Returns the live dictionary, so changes made by callers affect this control.
        /// </summary>
        public Dictionary<string, Guid> PaperNamesHlp
        {
            get { return _paperNamesHlp; }
        }

        public Guid OrigPaperID
        {
            get { return _origPaperID; }
            set { _origPaperID = value; }
        }
        public Guid CreatorId
        {
            get { return _creatorID; }
        }
        public Guid PaperID
        {
            get { return _paperID; }
            set { _paperID = value; }
        }

        /// <summary>
        /// The hidden master list; read it through GetAllSelectedPrinters for the current printer
        /// selection.
        /// </summary>
        public ListView AllPrinters
        {
            get { return _allPrinters; }
        }

        /// <summary>
        /// Snapshot from the latest ReloadPrinterList, not necessarily from Init.
        /// </summary>
        public Dictionary<Guid, bool> BeginStatePrinter
        {
            get { return _beginStatePrinter; }
        }

        public Dictionary<Guid, bool> BeginStateSize
        {
            get { return _beginStateSize; }
        }

        /// <summary>
        /// Stays true after any printer was checked, even if it was unchecked later.
        /// </summary>
        public bool PrintersChanged
        {
            get { return _printersChanged; }
        }

        public bool ReadOnly
        {
            set
            {
                _readOnly = false;
            }
            get 
            {
                return _readOnly;
            }
        }

        public TextBox PaperName
        {
            get
            {
                return _textBoxMediaName;
            }
        }

        public ListView ListSizes
        {
            get { return _listMediaSizes; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// The palette colors must be set after InitializeComponent, because they replace the fixed
        /// colors the designer code assigns to the tab control.
        /// </summary>
        public PaperPropertiesCtrl()
        {
            InitializeComponent();

            _quarorioTabControlMain.BorderColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.BorderDefaultColor);
            _quarorioTabControlMain.HeaderColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TabHeaderColor);
            _quarorioTabControlMain.HeaderDisabledColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TabHeaderDisabledColor); ;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Call order matters. InitPrinterList must run before ReloadPrinterList, because the
        /// reload reads check and in-use state from _allPrinters. Commands are registered before
        /// SetRemoveSizeBtnState, whose UpdateUI call reaches RemoveSizeUpdate through that
        /// registration.
        /// </summary>
        public void Init(IPaperProperties controller, Guid paperID, Guid creatorID, string paperName, int paperPrior, bool duplicate, 
            DialogAccessLevel dlgAccessLevel, bool inUse, List<Guid> usedMediaSetsInJobs, List<Guid> usedMediaSizesInJobs,
            List<Guid> usedMediaSetsInWF, List<Guid> usedMediaSizesInWF,Guid printerTypeID, bool preselectedPrinter)
        {
            _controller = controller;
            _cpSystem = _controller.CPSystem;

            _paperID = paperID;

            //in case if we are preselecting a printer we want to add the paper to the printer 
            _origPaperID = paperID;

            _creatorID = creatorID;
            _printerTypeID = printerTypeID;
            _preselectedPrinter = preselectedPrinter;

            _duplicate = duplicate;
            if (duplicate)
            {
                // The sizes and printers are still read through _origPaperID, so the copy starts
                // with the source paper's selection under a new ID.
                _paperID = Guid.NewGuid(); //need new paper_id
                _textBoxMediaName.Tag = string.Empty; //need a unique name
            }

            _inUse = inUse;

            _textBoxMediaName.Text = paperName;
            // Tag keeps the name as loaded, separate from the Text the user edits.
            _textBoxMediaName.Tag = paperName; //save original name

            _usedMediaSetsInJobs = usedMediaSetsInJobs;
            _usedMediaSizesInJobs = usedMediaSizesInJobs;

            _usedMediaSetsInWF = usedMediaSetsInWF;
            _usedMediaSizesInWF = usedMediaSizesInWF;
              
            //init
            InitSizesList(_origPaperID);
            // Builds _allPrinters, which ReloadPrinterList and GetAllSelectedPrinters depend on.
            InitPrinterList();
            InitPaperHelper();
            // Cleared here so that only later user checks count as a change.
            _printersChanged = false;
            
            //register command for add/remove
            _controller.MenuController.RegisterForExecuteCommand(PAPER_PROPERTIES_ADD_PAPER, OnAddSizeBtnClick);
            // The remove handler enables or disables the remove button through RemoveSizeUpdate;
            // the show-all handler updates its button through ShowAllPrintersUpdate.
            _controller.MenuController.RegisterForExecuteCommand(PAPER_PROPERTIES_DELETE_PAPER, OnRemoveSizeBtnClick);
            _controller.MenuController.RegisterForExecuteCommand(PAPER_PROPERTIES_SHOW_ALL_PRINTERS, _checkBoxShowAllPrinters_CheckedChanged);
            _controller.MenuController.RegisterForUpdateUI(PAPER_PROPERTIES_DELETE_PAPER, RemoveSizeUpdate);
            _controller.MenuController.RegisterForUpdateUI(PAPER_PROPERTIES_SHOW_ALL_PRINTERS, ShowAllPrintersUpdate);

            //check if the list is in the edit mode
            //if the user clicks on the add/remove buttons the listSizes should be filled with the actual data
            _listMediaSizes.LostFocus += OnListSizesLostFocus;

            // The first fill uses the default view. With a preselected printer it shows and checks
            // only that printer; otherwise it lists printer types with the master selection
            // applied.
            ReloadPrinterList(PrinterTypeFilter.UserDefined, true);

            // Applied after the lists are filled, because it sets the lists' ReadOnly flags as
            // well as the name box.
            SetReadOnly( dlgAccessLevel, inUse);
            SetRemoveSizeBtnState();

            //Select the preselecter printer
            if (printerTypeID != System.Guid.Empty)
            {
                // Only the first visible item whose TagInfo.ID matches is checked. If that printer
                // is not currently shown, nothing is checked.
                foreach (ListViewItem item in _listPrinters.Items)
                {
                    if ((item.Tag as TagInfo).ID == printerTypeID)
                    {
                        item.Checked = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The first paper type to claim a name wins. For example, with A (original "X", new "Y")
        /// followed by B (original "Y"), "X" and "Y" both map to A. B is skipped entirely,
        /// including its own new name, because its original name is already a key.
        /// </summary>
        private void InitPaperHelper()
        {
            QUARORIO.CPTypes.PaperSettings.PaperTypeClass[] paperTypes = _cpSystem.SystemPools.PaperPool.GetPaperTypesArray();
            _paperNamesHlp.Clear();
            for (int i = 0; i < paperTypes.Length; i++)
            {
                // The new name is added only when the original name was free.
                if(!_paperNamesHlp.ContainsKey(paperTypes[i].OrgPaperName))
                {
                    _paperNamesHlp.Add(paperTypes[i].OrgPaperName, paperTypes[i].ID);
                    if (!String.IsNullOrEmpty(paperTypes[i].NewPaperName) && !_paperNamesHlp.ContainsKey(paperTypes[i].NewPaperName))
                    {
                        _paperNamesHlp.Add(paperTypes[i].NewPaperName, paperTypes[i].ID);
                    }
                }

            }
        }

        /// <summary>
        /// Lists every size except proofer-specific ones, sorted, and checks those linked to
        /// oldPaperID. Each item's Tag is the PaperSizeSettings object itself, so InUse set here is
        /// what the ItemCheck handler, the remove button state and the remove loop read later.
        /// </summary>
        private void InitSizesList(Guid oldPaperID)
        {
            List<PaperSizeSettings> aSizes = null;
            PaperSizeSettings[] sizes = _cpSystem.SystemPools.PaperPool.GetPaperSizesArrayFilteredByPaperType(Guid.Empty);

            // Runs before the null test; the result is an array built from a list.
            sizes = RemoveImpositionProoferSpecificMediaSizes(sizes);

            if (sizes == null)
            {
                return;
            }

            //make sortable
            aSizes = new List<PaperSizeSettings>(sizes);
            
            //sort
            if (aSizes != null && aSizes.Count > 0)
            {
                // Sorted before items are added, so the list view shows sizes in the comparer's
                // order.
                aSizes.Sort(new PaperSizeSettingsComparer());

                //for duplication we need all paper sizes in the list view
                PaperSizeSettings[] selSizes = _cpSystem.SystemPools.PaperPool.GetPaperSizesArrayFilteredByPaperType(oldPaperID);

                // Both are cleared so a repeated call does not add duplicate dictionary keys or
                // duplicate rows.
                _beginStateSize.Clear();
                _listMediaSizes.Items.Clear();
                foreach (PaperSizeSettings mediaSize in aSizes)
                {                   
                    // Reset on every size so that only the rule below can mark it in use for this
                    // paper.
                    mediaSize.InUse = false;

                    ListViewItem lwItem = new ListViewItem(mediaSize.Name);

                    // Each size starts unchecked in the snapshot; Add throws if the same size ID
                    // appears twice in the array.
                    _beginStateSize.Add(mediaSize.ID, false);

                    if (selSizes != null)
                    {
                        for (int j = 0; j < selSizes.GetLength(0); j++)
                        {
                            if (mediaSize.ID == selSizes[j].ID)
                            {
                                lwItem.Checked = true;

                                // A size that is checked at load time becomes true in the
                                // snapshot.
                                _beginStateSize[mediaSize.ID] = true;
                                
                                //check if the size is in use in a job
                                if ((!_duplicate && selSizes[j].InUse) || 
                                    (_inUse && _usedMediaSetsInJobs.Contains(_paperID) 
                                    && _usedMediaSizesInJobs.Contains(selSizes[j].ID))
                                    || (_inUse && _usedMediaSetsInWF.Contains(_paperID)
                                    && _usedMediaSizesInWF.Contains(selSizes[j].ID)))
                                {
                                    // A size is locked when, for a non-duplicate, the pool marks
                                    // it in use. It is also locked when the paper is in use and
                                    // both this paper's ID and the size ID appear in the job
                                    // lists, or both appear in the workflow lists. For a
                                    // duplicate, _paperID is the fresh Guid when compared with
                                    // those lists.
                                    lwItem.ForeColor = Color.Gray;
                                    mediaSize.InUse = true;
                                }

                                // Each size ID matches at most once, so the search stops at the
                                // first match.
                                break;
                            }
                        }
                    }
                    lwItem.Tag = mediaSize;                    
                    _listMediaSizes.Items.Add(lwItem);
                }                
            }
        }

        /// <summary>
        /// Drops a size of the proofer paper type only when at least one printer of the proofer
        /// printer type uses that size as its media. For example, with proofer sizes P1 and P2,
        /// where only P1 is loaded on a proofer printer, P1 is removed and P2 stays in the list.
        /// </summary>
        private PaperSizeSettings[] RemoveImpositionProoferSpecificMediaSizes(PaperSizeSettings[] allSizes)
        {
            PaperSizeSettings[] impositionProoferSizes = _cpSystem.SystemPools.PaperPool.GetPaperSizesArrayFilteredByPaperType(ImpositionProoferConstants.ImpositionProoferPaperTypeId);
            List<PaperSizeSettings> theResultSizes = new List<PaperSizeSettings>(allSizes);
            List<PaperSizeSettings> theSizesToBeRemoved = new List<PaperSizeSettings>(impositionProoferSizes);

            foreach (PaperSizeSettings impositionProoferSize in theSizesToBeRemoved)
            {
                // All printers are re-queried for each proofer size.
                var theImpositionProoferPrinters = from p in _cpSystem.SystemPools.PrinterPool.GetAllPrinters()
                 where p.PrinterTypeID == ImpositionProoferConstants.ImpositionProoferTypeId
                 where p.Media.PaperSize == impositionProoferSize.ID
                 select p;

                if (theImpositionProoferPrinters.Any())
                {
                    // Matched by ID rather than by reference, because the two arrays come from
                    // separate pool calls.
                    PaperSizeSettings theResultSize = theResultSizes.FirstOrDefault(x => x.ID == impositionProoferSize.ID);

                    if (theResultSize != null)
                    {
                        theResultSizes.Remove(theResultSize);
                    }
                }
            }

            allSizes = theResultSizes.ToArray();

            return allSizes;
        }

        private void InitPrinterList()
        {
            _allPrinters = new ListView();
            _beginStatePrinter.Clear();

            Guid[] printersTypesIDs = null;

            // With deactivated printers shown, every built-in and user-defined printer type is
            // taken; otherwise only types that have an activated printer.
            if (_controller.IsShowDeactivated)
            {
                printersTypesIDs = _cpSystem.SystemPools.PrinterTypePool.GetFilteredPrinterTypeIds(PrinterTypeFilter.BuildIn | PrinterTypeFilter.UserDefined, false).Values.ToArray();
            }
            else
            {
                printersTypesIDs = _cpSystem.SystemPools.PrinterPool.GetAllActivatedPrinterTypeIDs(PrinterTypeFilter.BuildIn | PrinterTypeFilter.UserDefined);
            }
             
            // When no IDs are found the master list stays empty, so GetAllSelectedPrinters then
            // returns an empty list.
            if (printersTypesIDs == null || printersTypesIDs.Length == 0)
            {
                return;               
            }

            // Printer types linked to the original paper, each with a description that flags
            // whether it is in use.
            GUIControlingElement[] selectedPrinterTypes = _cpSystem.SystemPools.PrinterTypePool.GetPrinterTypesFilteredByPaper(_origPaperID);
            
            for (int i = 0; i < printersTypesIDs.GetLength(0); i++)
            {
                Guid printerTypeId = printersTypesIDs[i];
                // The proofer printer type is never listed.
                if (printerTypeId == ImpositionProoferConstants.ImpositionProoferTypeId)
                {
                    continue;
                }

                ListViewItem lwItem = new ListViewItem(_cpSystem.SystemPools.PrinterTypePool.GetPrinterTypeName(printersTypesIDs[i]));
                lwItem.Tag = new TagInfo(printersTypesIDs[i], false, false);
       
                // Throws if the ID array contains the same printer type twice.
                _beginStatePrinter.Add(printersTypesIDs[i], false);

                if (selectedPrinterTypes != null)
                {
                    for (int j = 0; j < selectedPrinterTypes.GetLength(0); j++)
                    {
                        if (printersTypesIDs[i] == selectedPrinterTypes[j].id)
                        {
                            lwItem.Checked = true;

                            // A linked printer type starts checked in both the item and the
                            // snapshot.
                            _beginStatePrinter[printerTypeId] = true;

                            //check if the size is in use in a job
                            if (!_duplicate && 
                                selectedPrinterTypes[j].description != string.Empty &&
                                selectedPrinterTypes[j].description.ToLower().CompareTo(Boolean.TrueString.ToLower()) == 0)
                            {
                                // Locked when the description equals "true" ignoring case, for
                                // example "True" from bool.ToString. Duplicates are never locked,
                                // so a copy may drop any printer.
                                lwItem.ForeColor = Color.Gray;
                                ((TagInfo)lwItem.Tag).InUse = true;
                            }
                            
                            break;
                        }
                    }
                }
                // Only the hidden master list is filled here; _listPrinters is filled by
                // ReloadPrinterList.
                _allPrinters.Items.Add(lwItem);
            }
        }

        /// <summary>
        /// Rebuilds the visible printer list from the master list. The snapshot is taken first,
        /// from the selection as it stands before the items are cleared.
        /// </summary>
        private void ReloadPrinterList(PrinterTypeFilter filter, bool initCall)
        {
            SetBeginStatePrinter();
            // Ascending sorting keeps the rows ordered by name regardless of the order they are
            // added in.
            _listPrinters.Sorting = SortOrder.Ascending;
            _listPrinters.Items.Clear();

            Guid[] printersTypesIDs = null;
            
            // A duplicate lists only the printer types linked to the source paper, falling back to
            // all types when there are none.
            if (_duplicate)
            {
                //get printer types id from db
                printersTypesIDs = _cpSystem.SystemPools.PrinterPaperPool.GetAllPrinterTypeIDsForPaperType(_origPaperID).ToArray();
            }

            // Same source rule as InitPrinterList: deactivated types are included only when
            // IsShowDeactivated is set.
            if (printersTypesIDs == null || printersTypesIDs.Length == 0)
            {
                if (_controller.IsShowDeactivated)
                {
                    printersTypesIDs = _cpSystem.SystemPools.PrinterTypePool.GetFilteredPrinterTypeIds(PrinterTypeFilter.BuildIn | PrinterTypeFilter.UserDefined, false).Values.ToArray();
                }
                else
                {
                    printersTypesIDs = _cpSystem.SystemPools.PrinterPool.GetAllActivatedPrinterTypeIDs(PrinterTypeFilter.BuildIn | PrinterTypeFilter.UserDefined);
                }

            }
            if (printersTypesIDs == null || printersTypesIDs.Length == 0)
            {
                return;
            }

            // The preselected printer is added first. With the default filter it is the only row
            // shown.
            if (_preselectedPrinter && _printerTypeID != System.Guid.Empty )
            {
                ListViewItem lwPreselectedItem = new ListViewItem(_cpSystem.SystemPools.PrinterTypePool.GetPrinterTypeName(_printerTypeID));
                lwPreselectedItem.Tag = new TagInfo(_printerTypeID, false, false);
                // Added before Checked is set, so the check change reaches the list's ItemChecked
                // handler.
                _listPrinters.Items.Add(lwPreselectedItem);
                // On the first fill the preselected printer starts checked, in the list, so the
                // check reaches the master list. On later fills its state is copied from the
                // master list instead.
                lwPreselectedItem.Checked = initCall;
                
                if (!initCall)
                {
                    // On a later fill, its check and in-use state come from the master list
                    // instead.
                    SetItemSelectedState(lwPreselectedItem, _printerTypeID);
                }

                if (filter == PrinterTypeFilter.UserDefined)
                {
                    return;
                }
            }

            // Skips the proofer type, as InitPrinterList does.
            for (int i = 0; i < printersTypesIDs.GetLength(0); i++)
            {
                Guid printerTypeId = printersTypesIDs[i];
                if (printerTypeId == ImpositionProoferConstants.ImpositionProoferTypeId)
                {
                    continue;
                }

                string sName = _cpSystem.SystemPools.PrinterTypePool.GetPrinterTypeName(printerTypeId);

                // A duplicate checks every listed printer, which are the types linked to the
                // source paper.
                if (_duplicate)
                {
                    ListViewItem lwItem = new ListViewItem(sName);
                    lwItem.Tag = new TagInfo(printerTypeId, false, false);
                    lwItem.Checked = true;
                    _listPrinters.Items.Add(lwItem);
                }
                else
                {
                    if (_preselectedPrinter)
                    {
                        // The preselected type was already added above, so it is skipped here to
                        // avoid listing it twice.
                        if (_printerTypeID != System.Guid.Empty && printerTypeId != _printerTypeID)
                        {
                            ListViewItem lwItem = new ListViewItem(sName);
                            lwItem.Tag = new TagInfo(printerTypeId, false, false);

                            SetItemSelectedState(lwItem, printerTypeId);
                            
                            _listPrinters.Items.Add(lwItem);
                        }
                    }
                    else
                    {
                        // Without preselection, all types are shown, or only _printerTypeID when
                        // one is set.
                        if (_printerTypeID == System.Guid.Empty || printerTypeId == _printerTypeID)
                        {
                            ListViewItem lwItem = new ListViewItem(sName);
                            lwItem.Tag = new TagInfo(printerTypeId, false, false);

                            SetItemSelectedState(lwItem, printerTypeId);

                            _listPrinters.Items.Add(lwItem);  
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies an item's check and in-use state from the master list. GetAllSelectedPrinters
        /// rebuilds the full selection on every call, so a reload does that work once per row.
        /// </summary>
        private void SetItemSelectedState(ListViewItem item, Guid printerTypeID)
        {
            List<GUIControlingElement> selectedPrinters = GetAllSelectedPrinters();
            if (selectedPrinters != null)
            {
                for (int j = 0; j < selectedPrinters.Count; j++)
                {
                    // Item IDs are compared with the selected IDs; the first match decides.
                    if (printerTypeID == selectedPrinters[j].id)
                    {
                        item.Checked = true;

                        //check if the size is in use in a job
                        if (!_duplicate && 
                            selectedPrinters[j].description != string.Empty &&
                            selectedPrinters[j].description.ToLower().CompareTo(Boolean.TrueString.ToLower()) == 0)
                        {
                            // Parses the in-use flag back from the description, which
                            // GetAllSelectedPrinters sets from TagInfo.InUse; duplicates never
                            // lock.
                            item.ForeColor = Color.Gray;
                            ((TagInfo)item.Tag).InUse = true;
                        }

                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Records, for each printer type ID the pool returns, whether the master list currently
        /// has it checked. Unlike InitPrinterList, it does not skip the proofer type.
        /// </summary>
        private void SetBeginStatePrinter()
        {
            _beginStatePrinter.Clear();

            Guid[] printersTypesIDs = null;

            if (_controller.IsShowDeactivated)
            {
                printersTypesIDs = _cpSystem.SystemPools.PrinterTypePool.GetFilteredPrinterTypeIds(PrinterTypeFilter.BuildIn | PrinterTypeFilter.UserDefined, false).Values.ToArray();
            }
            else
            {
                printersTypesIDs = _cpSystem.SystemPools.PrinterPool.GetAllActivatedPrinterTypeIDs(PrinterTypeFilter.BuildIn | PrinterTypeFilter.UserDefined);
            }

            if (printersTypesIDs == null || printersTypesIDs.Length == 0)
            {
                return;
            }
            List<GUIControlingElement> selPrintersTypesIDS = GetAllSelectedPrinters();


            // Unlike InitPrinterList, this loop does not skip the proofer type, and the inner
            // search does not stop at the first match.
            for (int i = 0; i < printersTypesIDs.GetLength(0); i++)
            {
                _beginStatePrinter.Add(printersTypesIDs[i], false);

                if (selPrintersTypesIDS != null)
                {
                    for (int j = 0; j < selPrintersTypesIDS.Count; j++)
                    {
                        if (printersTypesIDs[i] == selPrintersTypesIDS[j].id)
                        {
                            _beginStatePrinter[printersTypesIDs[i]] = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the checked master items in master-list order. Each entry carries the type ID,
        /// the TagInfo.OrigName and the in-use flag as the text "True" or "False" in description;
        /// this is the format that SetItemSelectedState and InitPrinterList parse.
        /// </summary>
        public List<GUIControlingElement> GetAllSelectedPrinters()
        {
            List<GUIControlingElement> selPrintersTypesIDS = new List<GUIControlingElement>();
            for (int i = 0; i < _allPrinters.Items.Count; i++)
            {
                if (_allPrinters.Items[i].Checked)
                {
                    GUIControlingElement newItem = new GUIControlingElement();
                    newItem.id = ((TagInfo)_allPrinters.Items[i].Tag).ID;
                    newItem.name = ((TagInfo)_allPrinters.Items[i].Tag).OrigName;
                    newItem.description = ((TagInfo)_allPrinters.Items[i].Tag).InUse.ToString();
                    newItem.type = GUIControlingType.Dependent; //always
                    selPrintersTypesIDS.Add(newItem);
                }
            }
            return selPrintersTypesIDS;
        }
        /// <summary>
        /// Only the first selected size decides. Remove is enabled only for a user-defined size
        /// that is neither read-only nor in use; the state reaches the button through UpdateUI and
        /// RemoveSizeUpdate.
        /// </summary>
        private void SetRemoveSizeBtnState()
        {
            if (_listMediaSizes.SelectedItems.Count > 0)
            {
                PaperSizeSettings pSize =
                        (PaperSizeSettings)_listMediaSizes.SelectedItems[0].Tag;
                if (pSize.UserDefined && !pSize.ReadOnly && !pSize.InUse)
                {
                    _controller.MenuController.UpdateUI(PAPER_PROPERTIES_DELETE_PAPER, new UpdateUIStruct(true, false, string.Empty));
                }
                else
                {
                    _controller.MenuController.UpdateUI(PAPER_PROPERTIES_DELETE_PAPER, new UpdateUIStruct(false, false, string.Empty));
                }
            }
            else
            {
                _controller.MenuController.UpdateUI(PAPER_PROPERTIES_DELETE_PAPER, new UpdateUIStruct(false, false, string.Empty));
            }
        }

        /// <summary>
        /// ReadOnly access disables the name box and marks both lists read-only. An in-use paper
        /// that is not a duplicate locks only the name. Any other case leaves the designer defaults
        /// unchanged.
        /// </summary>
        private void SetReadOnly(DialogAccessLevel dlgAccessLevel, bool inUse)
        {
             if (dlgAccessLevel == DialogAccessLevel.ReadOnly)
             {
                _textBoxMediaName.Enabled = false;
                _listMediaSizes.ReadOnly = true;
                _listPrinters.ReadOnly = true;
             }
             else if(inUse && !_duplicate)
             {
                _textBoxMediaName.Enabled = false;
                _listMediaSizes.ReadOnly = false;
                _listPrinters.ReadOnly = false;
             }
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Shared by all tab buttons: the button's id is passed as the command key, so the handler
        /// registered in Init runs. Nothing happens while MenuController is null.
        /// </summary>
        private void OnButtonClick(object sender, string descr, string id)
        {
            if (_controller.MenuController != null)
            {
                _controller.MenuController.ExecuteCommand(this.Name, id);
            }
        }
        /// <summary>
        /// The new size gets a fresh ID, an empty name and zero dimensions. The names already in
        /// the list are passed to the dialog so it can keep the new name unique. Only when the
        /// dialog returns OK is the size added, already checked.
        /// </summary>
        private void OnAddSizeBtnClick(object sender, EventArgs e)
        {
            PaperSizeSettings paperSizeSettings =
                    new PaperSizeSettings(Guid.NewGuid(), string.Empty, true, 0.0d, 0.0d, new Guid("316a57fc-eb02-4396-b56a-c7ece96b9617"));

            //set as user defined
            paperSizeSettings.UserDefined = true;

            //used paper sizes for unique name
            List<string> usedSizesNames = new List<string>();
            for (int i = 0; i < _listMediaSizes.Items.Count; i++)
            {
                PaperSizeSettings paperSize =
                    (PaperSizeSettings)_listMediaSizes.Items[i].Tag;
                usedSizesNames.Add(paperSize.Name);
            }
            // The settings are passed by ref, so the name and values read after OK are those left
            // by the dialog.
            using (EditPaperSizeDialog dlg = new EditPaperSizeDialog(_cpSystem, ref paperSizeSettings, usedSizesNames, true))
            {
                dlg.ReadOnly = paperSizeSettings.ReadOnly;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    ListViewItem lwItem = new ListViewItem(paperSizeSettings.Name);
                    lwItem.Tag = paperSizeSettings;
                    lwItem.Checked = true;
                    _listMediaSizes.Items.Add(lwItem);
                }
            }
        }

        /// <summary>
        /// Walks the selection backwards so removing an item does not shift the indices still to be
        /// visited. Each removable size needs its own confirmation.
        /// </summary>
        private void OnRemoveSizeBtnClick(object sender, EventArgs e)
        {
            _removeInProgress = true;
            for (int i = _listMediaSizes.SelectedItems.Count - 1; i >= 0; i--)
            {
                PaperSizeSettings paperSize =
                    (PaperSizeSettings)_listMediaSizes.SelectedItems[i].Tag;

                // One in-use or built-in size stops the whole loop. For example, with selection [A
                // user-defined, B built-in], index 1 (B) is visited first and the method returns
                // before A is even offered for removal.
                if (paperSize.InUse || !paperSize.UserDefined)
                {
                    //do not remove
                    _removeInProgress = false;
                    return;
                }

                if (MessageBox.Show(String.Format(Resources.Dialogs_Papers_DelSizeMsg,
                                                       _listMediaSizes.SelectedItems[i].Text), 
                                                            _cpSystem.ProductInfo.ProductCaption, 
                                                            MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    _listMediaSizes.Items.Remove(_listMediaSizes.SelectedItems[i]);
                }
            }
            // The flag is cleared before the button state is recomputed, so later focus loss
            // clears the selection again.
            _removeInProgress = false;
            SetRemoveSizeBtnState();
            _listMediaSizes.SelectedItems.Clear();
        }

        /// <summary>
        /// Keeps each list's single column as wide as the list minus 23 pixels.
        /// </summary>
        private void OnLayout(object sender, LayoutEventArgs e)
        {
            _columnSizeName.Width = _listMediaSizes.Width - 23;
            _columnPrinterName.Width = _listPrinters.Width - 23;
        }

        /// <summary>
        /// Leaving the sizes list drops its selection and disables Remove, unless the remove loop
        /// is running.
        /// </summary>
        private void OnListSizesLostFocus(object sender, EventArgs e)
        {
            //if the remove button is clicked under processing
            if (_removeInProgress == false)
            {
                //deselect items  
                _listMediaSizes.SelectedItems.Clear();
                _controller.MenuController.UpdateUI(PAPER_PROPERTIES_DELETE_PAPER, new UpdateUIStruct(false, false, string.Empty));
            }
        }

        private void _listMediaSizes_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            //set remove button state
            SetRemoveSizeBtnState();
        }

        /// <summary>
        /// Any size check change is reported as an edit.
        /// </summary>
        private void _listMediaSizes_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            OnParamsChanged(sender);
        }

        /// <summary>
        /// Runs before the check changes. Forcing NewValue to Checked means an in-use size cannot
        /// be unchecked, while other sizes change freely.
        /// </summary>
        private void _listMediaSizes_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            ListView currentListView = (ListView)sender;

            //if the item is in use
            if (((PaperSizeSettings)currentListView.Items[e.Index].Tag).InUse)
            {
                e.NewValue = CheckState.Checked;
            }
        }

        /// <summary>
        /// Same lock for printer types marked in use in their TagInfo.
        /// </summary>
        private void _listPrinters_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            ListView currentListView = (ListView)sender;

            //if the item is in use
            if (((TagInfo)currentListView.Items[e.Index].Tag).InUse)
            {
                e.NewValue = CheckState.Checked;
            }
        }

        /// <summary>
        /// Copies the new check state to the master item with the same TagInfo.ID, so the selection
        /// survives the next reload.
        /// </summary>
        private void _listPrinters_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (e.Item.Checked)
            {
                _printersChanged = true;
            }

            for (int i = 0; i < _allPrinters.Items.Count; i++)
            {
                if (((TagInfo)_allPrinters.Items[i].Tag).ID == ((TagInfo)e.Item.Tag).ID)
                {
                    if (e.Item.Checked)
                    {
                        _allPrinters.Items[i].Checked = true;
                    }
                    else
                    {
                        _allPrinters.Items[i].Checked = false;
                    }
                }

            }
            OnParamsChanged(sender);
        }

        /// <summary>
        /// Switches between the default view and built-in plus user-defined types. The list's
        /// Creating flag is set only while reloading the full view and is cleared afterwards in
        /// either case.
        /// </summary>
        private void _checkBoxShowAllPrinters_CheckedChanged(object sender, EventArgs e)
        {
            _showAllPrinters = !_showAllPrinters;

            
            PrinterTypeFilter filter = PrinterTypeFilter.UserDefined;

            if (_showAllPrinters)
            {
                filter = PrinterTypeFilter.BuildIn | PrinterTypeFilter.UserDefined;
                _listPrinters.Creating = _showAllPrinters;
            }

            // The flag is saved here because reloading checks rows, and each check raises
            // ItemChecked, which can set it.
            bool printersChanged = _printersChanged;
            ReloadPrinterList(filter, false);
            _listPrinters.Creating = false;
            // Restored after the reload, so switching the view alone neither sets nor clears it.
            _printersChanged = printersChanged;
            // UpdateUI reaches ShowAllPrintersUpdate, which checks the button to match the new
            // view.
            _controller.MenuController.UpdateUI(PAPER_PROPERTIES_SHOW_ALL_PRINTERS, new UpdateUIStruct(false, _showAllPrinters, string.Empty));
        }

        /// <summary>
        /// Registered in Init for the remove command's UI updates.
        /// </summary>
        private void RemoveSizeUpdate(UpdateUIStruct uiStruct)
        {
            _buttonRemoveSize.Enabled = uiStruct.Enabled;
        }

        /// <summary>
        /// Registered in Init for the show-all command's UI updates.
        /// </summary>
        private void ShowAllPrintersUpdate(UpdateUIStruct uiStruct)
        {
            _buttonShowAllPrinters.Checked = uiStruct.Checked;
        }

        private void _textBoxMediaName_TextChanged(object sender, EventArgs e)
        {
            OnParamsChanged(sender);
        }

        #endregion

        #region Events
        public event EventHandler ParamsChanged;
        /// <summary>
        /// Raised for name edits and for size and printer check changes; sender is the control that
        /// changed. Without subscribers it does nothing.
        /// </summary>
        private void OnParamsChanged(object sender)
        {
            if (ParamsChanged != null)
            {
                ParamsChanged(sender, new EventArgs());
            }
        }
        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private QUARORIO.Controls.QuarorioTabControl _quarorioTabControlMain;
        private TextBox _textBoxMediaName;
        private TableLayoutPanel _tableLayoutPanelMediaLists;
        private Label _labelAvilablePrinters;
        private QuarorioPaperListView _listPrinters;
        private ColumnHeader _columnPrinterName;
        private Label _labelSupportedMediaSizes;
        private QuarorioPaperListView _listMediaSizes;
        private ColumnHeader _columnSizeName;
        private Label _labelMediaName;
        private QUARORIO.Controls.QUARORIOTabButton _buttonAddSize;
        private QUARORIO.Controls.QUARORIOTabButton _buttonRemoveSize;
        private QUARORIO.Controls.QuarorioButtonGroup _buttonGroupSizes;
        private QUARORIO.Controls.QUARORIOTabButton _buttonShowAllPrinters;
        private QUARORIO.Controls.QuarorioButtonGroup _buttonGroupPrinters;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires the list and text box events that feed OnParamsChanged and the check locks. The
        /// tab control colors set here are replaced by the palette in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PaperPropertiesCtrl));
            this._quarorioTabControlMain = new QUARORIO.Controls.QuarorioTabControl();
            this._textBoxMediaName = new System.Windows.Forms.TextBox();
            this._tableLayoutPanelMediaLists = new System.Windows.Forms.TableLayoutPanel();
            this._labelAvilablePrinters = new System.Windows.Forms.Label();
            this._labelSupportedMediaSizes = new System.Windows.Forms.Label();
            this._labelMediaName = new System.Windows.Forms.Label();
            this._listPrinters = new QuarorioPaperListView();
            this._columnPrinterName = new System.Windows.Forms.ColumnHeader();
            this._listMediaSizes = new QuarorioPaperListView();
            this._columnSizeName = new System.Windows.Forms.ColumnHeader();
            this._buttonAddSize = new QUARORIO.Controls.QUARORIOTabButton(null, Resources.Dialogs_Papers_AddButtonDesc, new QUARORIO.Controls.TabActionHandler(this.OnButtonClick), PAPER_PROPERTIES_ADD_PAPER);
            this._buttonRemoveSize = new QUARORIO.Controls.QUARORIOTabButton(null, Resources.Dialogs_Papers_RemoveButtonDesc, new QUARORIO.Controls.TabActionHandler(this.OnButtonClick), PAPER_PROPERTIES_DELETE_PAPER);
            this._buttonGroupSizes = new QUARORIO.Controls.QuarorioButtonGroup();
            this._buttonShowAllPrinters = new QUARORIO.Controls.QUARORIOTabButton(null, null, new QUARORIO.Controls.TabActionHandler(this.OnButtonClick), PAPER_PROPERTIES_SHOW_ALL_PRINTERS);
            this._buttonGroupPrinters = new QUARORIO.Controls.QuarorioButtonGroup();
            this._tableLayoutPanelMediaLists.SuspendLayout();
            this.SuspendLayout();
            // 
            // _quarorioTabControlMain
            // 
            this._quarorioTabControlMain.BackColor = System.Drawing.Color.Transparent;
            this._quarorioTabControlMain.BorderColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this._quarorioTabControlMain.BorderDisabledColor = System.Drawing.Color.FromArgb(219, 219, 219);
            resources.ApplyResources(this._quarorioTabControlMain, "_quarorioTabControlMain");
            this._quarorioTabControlMain.HeaderColor = System.Drawing.Color.FromArgb(206, 225, 242);
            this._quarorioTabControlMain.HeaderDisabledColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this._quarorioTabControlMain.HeaderDisabledTextColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this._quarorioTabControlMain.HeaderHoverColor = System.Drawing.Color.FromArgb(237, 244, 251);
            this._quarorioTabControlMain.HeaderItemHeight = 2;
            this._quarorioTabControlMain.HeaderSelectedColor = System.Drawing.Color.White;
            this._quarorioTabControlMain.HeaderSelectedTextColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._quarorioTabControlMain.HeaderTextColor = System.Drawing.Color.FromArgb(96, 144, 192);
            this._quarorioTabControlMain.Name = "_quarorioTabControlMain";
            this._quarorioTabControlMain.TabStop = false;
            // 
            // _textBoxMediaName
            // 
            resources.ApplyResources(this._textBoxMediaName, "_textBoxMediaName");
            this._textBoxMediaName.Name = "_textBoxMediaName";
            this._textBoxMediaName.TextChanged += new System.EventHandler(this._textBoxMediaName_TextChanged);
            // 
            // _tableLayoutPanelMediaLists
            // 
            resources.ApplyResources(this._tableLayoutPanelMediaLists, "_tableLayoutPanelMediaLists");
            this._tableLayoutPanelMediaLists.Controls.Add(this._labelAvilablePrinters, 1, 0);
            this._tableLayoutPanelMediaLists.Controls.Add(this._listPrinters, 1, 1);
            this._tableLayoutPanelMediaLists.Controls.Add(this._labelSupportedMediaSizes, 0, 0);
            this._tableLayoutPanelMediaLists.Controls.Add(this._listMediaSizes, 0, 1);
            this._tableLayoutPanelMediaLists.Name = "_tableLayoutPanelMediaLists";
            // 
            // _labelAvilablePrinters
            // 
            resources.ApplyResources(this._labelAvilablePrinters, "_labelAvilablePrinters");
            this._labelAvilablePrinters.Name = "_labelAvilablePrinters";
            // 
            // _labelSupportedMediaSizes
            // 
            resources.ApplyResources(this._labelSupportedMediaSizes, "_labelSupportedMediaSizes");
            this._labelSupportedMediaSizes.Name = "_labelSupportedMediaSizes";
            // 
            // _labelMediaName
            // 
            resources.ApplyResources(this._labelMediaName, "_labelMediaName");
            this._labelMediaName.Name = "_labelMediaName";
            // 
            // _listPrinters
            // 
            resources.ApplyResources(this._listPrinters, "_listPrinters");
            this._listPrinters.CheckBoxes = true;
            this._listPrinters.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._columnPrinterName});
            this._listPrinters.Creating = false;
            this._listPrinters.FullRowSelect = true;
            this._listPrinters.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this._listPrinters.MultiSelect = false;
            this._listPrinters.Name = "_listPrinters";
            this._listPrinters.ReadOnly = false;
            this._listPrinters.UseCompatibleStateImageBehavior = false;
            this._listPrinters.View = System.Windows.Forms.View.Details;
            this._listPrinters.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this._listPrinters_ItemCheck);
            this._listPrinters.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this._listPrinters_ItemChecked);
            // 
            // _listMediaSizes
            // 
            resources.ApplyResources(this._listMediaSizes, "_listMediaSizes");
            this._listMediaSizes.CheckBoxes = true;
            this._listMediaSizes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._columnSizeName});
            this._listMediaSizes.Creating = false;
            this._listMediaSizes.FullRowSelect = true;
            this._listMediaSizes.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this._listMediaSizes.Name = "_listMediaSizes";
            this._listMediaSizes.ReadOnly = false;
            this._listMediaSizes.UseCompatibleStateImageBehavior = false;
            this._listMediaSizes.View = System.Windows.Forms.View.Details;
            this._listMediaSizes.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this._listMediaSizes_ItemCheck);
            this._listMediaSizes.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this._listMediaSizes_ItemChecked);
            this._listMediaSizes.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this._listMediaSizes_ItemSelectionChanged);
            // 
            // _buttonAddSize
            // 
            resources.ApplyResources(this._buttonAddSize, "_buttonAddSize");
            this._buttonAddSize.Name = "_buttonAddSize";
            // 
            // _buttonRemoveSize
            // 
            resources.ApplyResources(this._buttonRemoveSize, "_buttonRemoveSize");
            this._buttonRemoveSize.Name = "_buttonRemoveSize";
            // 
            // _buttonGroupSizes
            // 
            resources.ApplyResources(this._buttonGroupSizes, "_buttonGroupSizes");
            this._buttonGroupSizes.AddButton(this._buttonAddSize);
            this._buttonGroupSizes.AddButton(this._buttonRemoveSize);
            this._buttonGroupSizes.Name = "_buttonGroupSizes";
            // 
            // _buttonShowAllPrinters
            // 
            resources.ApplyResources(this._buttonShowAllPrinters, "_buttonShowAllPrinters");
            this._buttonShowAllPrinters.Name = "_buttonShowAllPrinters";
            // 
            // _buttonGroupPrinters
            // 
            resources.ApplyResources(this._buttonGroupPrinters, "_buttonGroupPrinters");
            this._buttonGroupPrinters.AddButton(this._buttonShowAllPrinters);
            this._buttonGroupPrinters.Name = "_buttonGroupPrinters";
            // 
            // PaperPropertiesCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._labelMediaName);
            this.Controls.Add(this._tableLayoutPanelMediaLists);
            this.Controls.Add(this._buttonGroupSizes);
            this.Controls.Add(this._buttonGroupPrinters);
            this.Controls.Add(this._textBoxMediaName);
            this.Controls.Add(this._quarorioTabControlMain);
            this.Name = "PaperPropertiesCtrl";
            resources.ApplyResources(this, "$this");
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.OnLayout);
            this._tableLayoutPanelMediaLists.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
