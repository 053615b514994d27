/*
 * Backs the open-image dialog's chain of dependent lists: standards, then printers, then
 * paper/version pairs, then calibration container bindings. Each list is a BindingSource filled
 * from the ICPSystem pools. Setting a selection property refills the lists below it, and every
 * such refill ends in FillCaliContainersCombo, which raises CaliContainersListChanged. In
 * CreateJob mode the lists show every eligible choice. In AddImage mode they are narrowed to the
 * DefaultXxxForAddImage values, so the paper, printer-type and calibration defaults and
 * SelectedCaliContainerBinding must be set before DefaultPrinterForAddImage, whose setter starts
 * the fill. Dispose detaches and releases all four lists.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using QUARORIO.Controls.ImageLayout;
using QUARORIO.CP.Standard;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Definitions;
using QUARORIO.CP.CaliContainers;

using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.CommonComparer;

using QUARORIO.CPTools.Controls.Properties;
using QUARORIO.CPTypes.Interfaces.ImpositionProofer;

namespace QUARORIO.CP.Dialogs.OpenImageDlg
{
    public class OpenImageControler : IDisposable
    {
        #region Helpers
        /// <summary>
        /// Tag attached to each paper/version combo item. It carries the version text, the paper
        /// type ID and the bindings from which FillCaliContainersCombo later builds the calibration
        /// choices.
        /// </summary>
        internal class PaperAndStandardVersionsTag
        {
            public string Version = String.Empty;
            public IList<CaliContainer.Binding> caliContainerBindings = new List<CaliContainer.Binding>();
            public Guid PaperTypeID { get; set; }
            /// <summary>
            /// Appends without clearing, so a caller that reuses a tag must clear
            /// caliContainerBindings first.
            /// </summary>
            public void AddCaliContainerBindings(IEnumerable<CaliContainer.Binding> bindings)
            {
                foreach (CaliContainer.Binding binding in bindings)
                    caliContainerBindings.Add(binding);
            }

            /// <summary>
            /// Returns each parent container ID once, in first-seen order. For example, bindings
            /// whose parents are A, A and B yield [A, B]. The check uses a linear Contains, so the
            /// cost grows with the square of the binding count.
            /// </summary>
            public List<Guid> GetCaliContainerIDs()
            {
                List<Guid> caliContainerIDs = new List<Guid>();
                foreach (CaliContainer.Binding binding in caliContainerBindings)
                    if (!caliContainerIDs.Contains(binding.ParentCaliContainer.ID))
                        caliContainerIDs.Add(binding.ParentCaliContainer.ID);
                return caliContainerIDs;
            }
        }
        #endregion
        #region Consts
        private const string DESCRIPTION_STR = "Description";
        private const string ID_STR = "ID";
        private const string NAME_STR = "Name";
        /// <summary>
        /// Number of info-table slots (Profile0, Profile1, Profile2) that AddCustomStandards reads.
        /// </summary>
        private const int NUMBER_OF_CUSTOM_PROFILES = 3;
        #endregion
        #region Fields
        /// <summary>
        /// Raised at the end of every FillCaliContainersCombo run, including its early exits, so a
        /// listener sees each rebuild of the calibration list, even an empty one.
        /// </summary>
        public event EventHandler CaliContainersListChanged;

        private OpenImageDlg.OpenImageDlgMode _controllerMode = OpenImageDlg.OpenImageDlgMode.CreateJob;
        /// <summary>
        /// Filled once in the constructor with ID to name pairs of the activated paper types. A
        /// duplicate ID would make Dictionary.Add throw.
        /// </summary>
        private Dictionary<Guid, string> _papersHlp = new Dictionary<Guid, string>();
        /// <summary>
        /// ID to name map of every container present in the pool at construction. The calibration
        /// fills use it only as a membership filter, so containers added to the pool later are not
        /// offered.
        /// </summary>
        private Dictionary<Guid, string> _caliContainersHlp = new Dictionary<Guid, string>();
        /// <summary>
        /// AddImage defaults. They are plain values, and only the printer default starts a refill
        /// when set.
        /// </summary>
        private Guid _defaultPaperForAddImage = Guid.Empty;
        private Guid _defaultPrinterForAddImage = Guid.Empty;
        private Guid _defaultPrinterTypeForAddImage = Guid.Empty;
        private Guid _defaultCaliForAddImage = Guid.Empty;
        private QUARORIO.CPTypes.System.ICPSystem _cpSystem;
        private BindingSource _standards = new BindingSource();
        private BindingSource _printers = new BindingSource();
        private BindingSource _caliContainers = new BindingSource();
        private BindingSource _paperAndStandardVersions = new BindingSource();

        private Guid _selectedStandard = Guid.Empty;
        private string _selectedVersion = string.Empty;
        private Guid _selectedPrinter = Guid.Empty;
        private Guid _selectedCaliContainerBinding = Guid.Empty;
        private string _customProfile = string.Empty;
        private string _selectedPaperAndStandardVersion = string.Empty;
        /// <summary>
        /// While true, the SelectedPrinter setter ignores writes, so a write that arrives while a
        /// printer item is being added does not start a nested paper/version refill.
        /// </summary>
        private bool _isIgnoreSelectedPrinterChange = false;
        /// <summary>
        /// Set to true when any standard gets an icon. FillStandardsCombo never resets it, so once
        /// true it stays true across refills.
        /// </summary>
        private bool _hasGlyph = false;
        #endregion
        #region Constructor
        /// <summary>
        /// The selection arguments are only starting preferences. FillStandardsCombo and the fills
        /// it triggers replace each one that no longer matches a listed item. In AddImage mode the
        /// printer default is still empty at this point, so the printer list matches only a printer
        /// whose ID equals Guid.Empty.
        /// </summary>
        public OpenImageControler(
            Guid selectedStandard, 
            Guid selectedPrinter, string selectedPaperAndStandardVersion, 
            Guid selectedCaliContainerBinding, 
            OpenImageDlg.OpenImageDlgMode dlgMode,
            GUIControlingElement[] standardElem,
            QUARORIO.CPTypes.System.ICPSystem cpSystem
            )
        {
            _controllerMode = dlgMode;
            _cpSystem = cpSystem;
            // Giving each BindingSource the ComboItem type as data source produces an empty typed
            // list. Items can then be added, and bound controls learn the Description/ID/Name
            // members before any data exists.
            _standards.DataSource = typeof(ComboItem);
            _printers.DataSource = typeof(ComboItem);
            _paperAndStandardVersions.DataSource = typeof(ComboItem);
            _caliContainers.DataSource = typeof(ComboItem);
            // A null or empty paper array is tolerated and leaves the map empty.
            GUIControlingElement[] papers = _cpSystem.SystemPools.PaperPool.GetAllActivatedPaperTypes();
            if ((papers != null) && (papers.Length != 0))
                for (int i = 0; i < papers.Length; i++)
                    _papersHlp.Add(papers[i].id, papers[i].name);
            // Dictionary.Add throws if the pool returns two containers with the same ID.
            List<CP.CaliContainers.CaliContainer> lstCaliContainers = _cpSystem.SystemPools.CaliContainers.Get();
            for (int i = 0; i < lstCaliContainers.Count; i++)
                _caliContainersHlp.Add(lstCaliContainers[i].ID, lstCaliContainers[i].Name);
            _selectedStandard = selectedStandard;
            _selectedPrinter = selectedPrinter;
            _selectedPaperAndStandardVersion = selectedPaperAndStandardVersion;
            _selectedCaliContainerBinding = selectedCaliContainerBinding;
            // Starts the whole chain once: standards, then printers, then paper/version, then
            // calibration list.
            FillStandardsCombo(standardElem);
        }
        #endregion
        /// <summary>
        /// Walks the current calibration list in display order. It returns the ID of the first
        /// binding whose parent container has a calibration on prn, per PrinterPool.HasCalibration.
        /// Entries that are not CaliContainerBindingComboItem are skipped. Returns Guid.Empty if
        /// the list is empty or nothing is calibrated.
        /// </summary>
        public Guid GetFirstCalibrated(PrinterBase prn)
        {
            Guid id = Guid.Empty;
            if ((this._caliContainers != null) && (_caliContainers.Count > 0))
            {
                foreach (object se in this._caliContainers)
                {
                    bool calibrated = false;
                    CaliContainer.Binding cc = null;
                    if (se is CaliContainerBindingComboItem)
                    {
                        cc = ((CaliContainerBindingComboItem)se).GetCaliContainerBinding();
                            calibrated = _cpSystem.SystemPools.PrinterPool.HasCalibration(cc.ParentCaliContainer, prn);
                    }

                    if ((calibrated) && (cc != null)) 
                    {
                        id = cc.ID; 
                        break;
                        
                    };
                }
            }
            return id;
        }

        public BindingSource Standards 
        {
            get { return _standards; }
            set { _standards = value; }
        }
        #region Helpers
        /// <summary>
        /// Member names for a bound control's DisplayMember/ValueMember. Standards show Description
        /// and bind by ID.
        /// </summary>
        public static string StandardDisplayMember 
        {
            get { return DESCRIPTION_STR; }
        }

        public static string StandardValueMember
        {
            get { return ID_STR; }
        }

        /// <summary>
        /// Only stores the value. FillPaperAndVersionCombo later uses it as the preferred version
        /// when preselecting a paper/version entry. Setting it starts no refill.
        /// </summary>
        public string SelectedVersion
        {
            get { return _selectedVersion; }
            set { _selectedVersion = value; }
        }

        /// <summary>
        /// An equal value is ignored. Otherwise the printer list is rebuilt, which cascades through
        /// paper/version and calibration. In AddImage mode the paper/version list is then rebuilt
        /// again by FillPaperAndVersionCombo4AddImage, which does not refill the calibration list
        /// itself.
        /// </summary>
        public Guid SelectedStandard
        {
            get { return _selectedStandard; }
            set 
            {
                if (_selectedStandard == value)
                    return;
                _selectedStandard = value;                
                FillPrintersCombo();
                if (_controllerMode == OpenImageDlg.OpenImageDlgMode.AddImage)
                    FillPaperAndVersionCombo4AddImage();
            }
        }
        public bool HasGlyph 
	    {
            get { return _hasGlyph; }
	    }
        #endregion

        /// <summary>
        /// Clears and rebuilds the standards list from standardElem, sorted by name. Only standards
        /// that exist in the pool and pass IsActive are kept, and some get icons. Custom entries
        /// follow, then the selection is reconciled and the printer list is refilled. A null
        /// argument returns right after the clear, before the printer refill, so the printer list
        /// keeps its earlier contents.
        /// </summary>
        public void FillStandardsCombo(GUIControlingElement[] standardElem)
        {
            _standards.Clear();
            if (standardElem == null)
                return ;

            List<GUIControlingElement> standerdCtrElemts = new List<GUIControlingElement>(standardElem);
            standerdCtrElemts.Sort(new GUIControlingElementNameComparer());
            
            for (int i = 0; i < standerdCtrElemts.Count; i++)
            {
                Standard.Standard standard = _cpSystem.SystemPools.StdPool.GetStandard(standerdCtrElemts[i].id);
                if ((standard != null) && IsActive(standard))
                {
                    ComboItem item = new ComboItem(standerdCtrElemts[i].id, standerdCtrElemts[i].name, standerdCtrElemts[i].name);
                    // If the first detail has an MXN value, the standard gets a coloured icon,
                    // chosen by that detail's ProofStyle: MxD or any other style. If instead some
                    // detail has an MXNProfile, the same icon is used in grayscale. In both cases
                    // the first detail's ProofStyle picks which icon.
                    if (standard.GetFirstDetail() != null && !String.IsNullOrEmpty(standard.GetFirstDetail().MXN))
                    {
                        if (standard.GetFirstDetail().ProofStyle == QUARORIO.CPTypes.ProofStyle.MxD) // Multitile Image Device Link
                        {
                            _hasGlyph = true;
                            item.Image = Resources.MultiMxdImage_12x12;
                        }
                        else  //Multitile image name link
                        {
                            _hasGlyph = true;
                            item.Image = Resources.MultiMxnImage_12x12;
                        }
                    }
                    else if (standard.GetDetails().Any((det) => {
                        if (!string.IsNullOrEmpty(det.MXNProfile))
                        {
                            return true;
                        }
                        return false;
                    })) 
                    {
                        if(standard.GetFirstDetail().ProofStyle == QUARORIO.CPTypes.ProofStyle.MxD) // Multitile Image Device Link
                        {
                            _hasGlyph = true;
                            item.Image = Helper.ConvertToGrayscale(Resources.MultiMxdImage_12x12);
                        }
                        else  //Multitile image name link
                        {
                            _hasGlyph = true;
                            item.Image = Helper.ConvertToGrayscale(Resources.MultiMxnImage_12x12);
                        }
                    }
                    _standards.Add(item);
                }
            }
            // AddCustomStandards always adds at least the generic Custom entry, so the list is
            // never empty below. With no active standard, Count is 1 and the selection becomes
            // Guid.Empty, the custom path.
            AddCustomStandards();
            if (_standards.Count == 1)
                _selectedStandard = ((IComboItem)_standards[0]).ID;
            else if (_standards.Count > 1)
            {
                // All custom entries share Guid.Empty, so a Guid.Empty selection matches the first
                // of them, the generic Custom entry. A previously selected standard that is no
                // longer listed falls back to row 0.
                int id = FindID(_standards, _selectedStandard);
                if (id == -1)
                    _selectedStandard = ((IComboItem)_standards[0]).ID;
                else
                    _selectedStandard = ((IComboItem)_standards[id]).ID;
            }
            FillPrintersCombo();
        }
        
        /// <summary>
        /// A standard counts as active if it supports, with Activated status, at least one
        /// activated printer type that has papers. The printer-type array is fetched again for
        /// every standard checked.
        /// </summary>
        private bool IsActive(QUARORIO.CP.Standard.Standard standard)
        {
            List<ActivationStatus> supportedStates = new List<ActivationStatus>();
            supportedStates.Add(ActivationStatus.Activated);
            Guid[] printerTypeIDs = _cpSystem.SystemPools.PrinterPool.GetAllActivatedPrinterTypeIDs(PrinterTypeFilter.TypesWithPapaers);
            return Array.Exists(printerTypeIDs, (printerTypeId => { return standard.IsPrinterTypeSupported(printerTypeId, supportedStates); }));
        }

        /// <summary>
        /// Appends the generic Custom entry and then each non-empty profile name read from section
        /// "CustomStandardProfiles", keys Profile0 to Profile2. Every custom entry has ID
        /// Guid.Empty, so they differ only by name, and selecting any of them sends the later fills
        /// down the custom-standard path.
        /// </summary>
        private void AddCustomStandards()
        {
            IComboItem itm =  new ComboItem(Guid.Empty, QUARORIO.Localized.Resources.Properties.Resources.Custom, QUARORIO.Localized.Resources.Properties.Resources.Custom);
            _standards.Add(itm);

            string[] stdInfos = new string[NUMBER_OF_CUSTOM_PROFILES];
            for (int i = 0; i < NUMBER_OF_CUSTOM_PROFILES; i++)
            {
                // An empty or missing slot is skipped, so between one and four custom entries are
                // added.
                _cpSystem.SystemPools.InfoTablePool.ReadInfo("CustomStandardProfiles", "Profile" + i.ToString(), out (stdInfos[i]));
                if (!string.IsNullOrEmpty(stdInfos[i]))
                {
                    IComboItem ciItem = new ComboItem(Guid.Empty, stdInfos[i], stdInfos[i]);
                    _standards.Add(ciItem);
                }
            }
        }

        /// <summary>
        /// Replacing the BindingSource with a different instance rebuilds the paper/version list.
        /// The same instance is ignored.
        /// </summary>
        public BindingSource Printers
        {
            get
            {
                return _printers;
            }
            set
            {
                if (_printers == value)
                    return;
                _printers = value;                
                FillPaperAndVersionCombo();
            }
        }

        /// <summary>
        /// Rebuilds the printer list for the selected standard and then refills paper/version. With
        /// no standards it returns without the cascade. A real standard supplies its activated
        /// printer types. The custom path (Guid.Empty) uses every activated printer type that has
        /// papers. An empty type set adds nothing but still cascades.
        /// </summary>
        private void FillPrintersCombo()
        {
            _printers.Clear();
            if (_standards.Count <= 0)
                return;

            IEnumerable<Guid> guidPrinterTypeList = null;
            if (_selectedStandard != Guid.Empty)
            {
                Standard.Standard standard = _cpSystem.SystemPools.StdPool.GetStandard(_selectedStandard);
                if (standard != null)
                {
                    List<QUARORIO.CPTypes.ActivationStatus> supportedStates = new List<QUARORIO.CPTypes.ActivationStatus>();
                    supportedStates.Add(QUARORIO.CPTypes.ActivationStatus.Activated);
                    guidPrinterTypeList = standard.GetSupportedPrinterTypes(supportedStates);
                }
            }
            else
            {
                guidPrinterTypeList = _cpSystem.SystemPools.PrinterPool.GetAllActivatedPrinterTypeIDs(PrinterTypeFilter.TypesWithPapaers);
            }

            // MoveNext on a fresh enumerator tests for at least one element without building a
            // list.
            if (guidPrinterTypeList != null && guidPrinterTypeList.GetEnumerator().MoveNext())
            {
                PrinterBase[] prs = _cpSystem.SystemPools.PrinterPool.GetAllPrinters(guidPrinterTypeList);
                for (int i = 0; i < prs.Length; i++)
                {
                    // Imposition proofer printers are never offered, in either mode.
                    if (prs[i].PrinterTypeID == ImpositionProoferConstants.ImpositionProoferTypeId)
                        continue; //We don't need Imposition Proofer

                    // Each printer's own type must also be supported by the standard in Activated
                    // state. The standard is fetched again for every printer.
                    if (_selectedStandard != Guid.Empty)
                    {
                        Standard.Standard standard = _cpSystem.SystemPools.StdPool.GetStandard(_selectedStandard);
                        List<QUARORIO.CPTypes.ActivationStatus> supportedStates = new List<QUARORIO.CPTypes.ActivationStatus>();
                        supportedStates.Add(QUARORIO.CPTypes.ActivationStatus.Activated);
                        if (!standard.IsPrinterTypeSupported(prs[i].PrinterTypeID, supportedStates))
                            continue;
                    }

                    // A printer with loaded paper is shown through the resource format, combining
                    // the printer name with the paper name. One without loaded paper shows its
                    // plain name.
                    string pprType = prs[i].Media.GetPaperTypeName();
                    string printerName = prs[i].PrinterName;
                    
                    if (!string.IsNullOrEmpty(pprType))
                        printerName = QUARORIO.Localized.Resources.Properties.Resources.StandardsCombos_PrinterNameFormatFormat(prs[i].PrinterName, pprType);
                    
                    // AddImage offers only the default printer and stops at the first match.
                    if (_controllerMode == OpenImageDlg.OpenImageDlgMode.AddImage)
                    {
                        if (prs[i].PrinterID != this._defaultPrinterForAddImage)
                            continue;
                        ComboItem cmbItem = new ComboItem(prs[i].PrinterID, printerName, printerName);
                        cmbItem.Tag = prs[i];
                        _printers.Add(cmbItem);
                        break;
                    }
                    else
                    {
                        ComboItem cmbItem = new ComboItem(prs[i].PrinterID, printerName, printerName);
                        cmbItem.Tag = prs[i];
                        // The flag brackets the Add, so a selection write raised during it is
                        // dropped by the SelectedPrinter setter.
                        _isIgnoreSelectedPrinterChange = true;
                        _printers.Add(cmbItem);
                        _isIgnoreSelectedPrinterChange = false;
                        continue;
                    }
                }
                // A single printer is always selected. With several, the previous selection is
                // kept if still listed, otherwise row 0 is used. With none, _selectedPrinter is
                // left as is, and FillPaperAndVersionCombo then sees an empty list and clears the
                // lists below.
                if (_printers.Count == 1)
                    _selectedPrinter = ((IComboItem)_printers[0]).ID;
                else if (_printers.Count > 1)
                {
                    if (_selectedPrinter == Guid.Empty)
                        _selectedPrinter = ((IComboItem)_printers[0]).ID;                    
                    else if (FindID(_printers, _selectedPrinter) == -1)
                        _selectedPrinter = ((IComboItem)_printers[0]).ID;
                }
            }
            FillPaperAndVersionCombo();
        }

        /// <summary>
        /// A write equal to the current value, or one made while the ignore flag is set, is
        /// dropped. Otherwise paper/version and calibration are rebuilt.
        /// </summary>
        public Guid SelectedPrinter
        {
            get
            {
                return _selectedPrinter;
            }
            set
            {
                if (_selectedPrinter == value || _isIgnoreSelectedPrinterChange)
                    return;
                _selectedPrinter = value;
                FillPaperAndVersionCombo();
            }
        }
        public BindingSource PaperAndStandardVersions 
        {
            get { return _paperAndStandardVersions; }
            set { _paperAndStandardVersions = value; }
        }

        #region Helpers
        public static string PrinterDisplayMember
        {
            get { return DESCRIPTION_STR; }
        }

        public static string PrinterValueMember
        {
            get { return ID_STR; }
        }

        /// <summary>
        /// Paper/version entries bind by Name rather than ID. Their IDs are combined GUIDs, and all
        /// selection lookups below compare names.
        /// </summary>
        public static string PaperAndStandardVersionDisplayMember
        {
            get { return DESCRIPTION_STR; }
        }

        public static string PaperAndStandardVersionValueMember
        {
            get { return NAME_STR; }
        }

        /// <summary>
        /// The value is an item Name. Setting a new value rebuilds the calibration list, and an
        /// equal value is ignored.
        /// </summary>
        public string SelectedPaperAndStandardVersion
        {
            get
            {
                return _selectedPaperAndStandardVersion;
            }
            set
            {
                if (_selectedPaperAndStandardVersion == value)
                    return;
                _selectedPaperAndStandardVersion = value;
                FillCaliContainersCombo();
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds the paper/version list for the selected printer and standard. Every exit path,
        /// including the early returns for a missing printer, standard or details, ends in
        /// FillCaliContainersCombo, so the calibration list always follows this list.
        /// </summary>
        private void FillPaperAndVersionCombo()
        {
            _paperAndStandardVersions.Clear();
            if (_selectedPrinter == Guid.Empty || _printers.Count == 0)
            {
                FillCaliContainersCombo();
                return;
            }

            PrinterBase prn = _cpSystem.SystemPools.PrinterPool.GetPrinter(_selectedPrinter);
            if (prn == null)
            {
                FillCaliContainersCombo();
                return;
            }
            if (_selectedStandard != Guid.Empty)
            {
                Standard.Standard standard = _cpSystem.SystemPools.StdPool.GetStandard(_selectedStandard);
                if (standard == null)
                {
                    FillCaliContainersCombo();
                    return;
                }
                // In AddImage mode the details are requested for the default paper. Otherwise
                // Guid.Empty is passed as the paper type.
                Guid paperTypeID = Guid.Empty;
                if (_controllerMode == OpenImageDlg.OpenImageDlgMode.AddImage)
                    paperTypeID = _defaultPaperForAddImage;
                StandardDetail[] details = standard.GetActivatedDetails(prn.PrinterTypeID, paperTypeID);
                if (details == null || details.Length == 0)
                {
                    FillCaliContainersCombo();
                    return;
                }
                Dictionary<Guid, bool> paperTypesForStandard = new Dictionary<Guid, bool>();
                foreach (Guid ptId in standard.GetAllPaperTypes())
                {
                    PaperTypeClass ptc = _cpSystem.SystemPools.PaperPool.GetPaperType(ptId);
                    if (ptc != null && ptc.UserDefined)
                    {
                        StandardDetail[] standardDetails = standard.GetActivatedDetails(Guid.Empty, ptId);
                        foreach (StandardDetail sd in standardDetails)
                        {
                            if (!paperTypesForStandard.ContainsKey(sd.ID))
                            {
                                paperTypesForStandard.Add(sd.ID, false);                                
                            }
                        }
                    }
                }
                List<IComboItem> papersAndVersions = new List<IComboItem>();
                List<IComboItem> customPaperTypes = new List<IComboItem>();
                // Maps each (detail ID, destination paper) pair to whether an earlier detail
                // already produced the same (paper, version) pair. Dictionary.Add throws if the
                // same detail/paper pair comes up twice.
                Dictionary<KeyValuePair<Guid, Guid>, bool> stdDet_PaperType_used = new Dictionary<KeyValuePair<Guid, Guid>, bool>();
                List<KeyValuePair<Guid, string>> dstPaper_Version_Array = new List<KeyValuePair<Guid, string>>();
                Dictionary<Guid, StandardDetail> stdDet = new Dictionary<Guid, StandardDetail>();
                foreach (StandardDetail sd in details)
                {
                    if (!stdDet.ContainsKey(sd.ID))
                    {
                        stdDet.Add(sd.ID, sd);
                    }
                    foreach (Guid destinPaperTypesID in sd.GetCaliContainerCollection(_cpSystem.SystemPools.CaliContainers).GetSupportedPaperTypes())
                    {
                        KeyValuePair<Guid, Guid> stdDet_PaperType = new KeyValuePair<Guid, Guid>(sd.ID, destinPaperTypesID);
                        KeyValuePair<Guid, string> dstPaper_Version = new KeyValuePair<Guid, string>(destinPaperTypesID, sd.Version);
                        // Suppose details D1 and D2 both have version V and both support paper P.
                        // D1/P is recorded first as not multiple, and D2/P is marked multiple. The
                        // later loop then gives D2/P's name an extra numeric suffix so the two
                        // entries stay distinguishable.
                        bool multiple = dstPaper_Version_Array.Contains(dstPaper_Version);
                        if (!multiple)
                        {
                            dstPaper_Version_Array.Add(dstPaper_Version);
                        }
                        stdDet_PaperType_used.Add(stdDet_PaperType, multiple);
                    }
                }
                // One counter is shared by all duplicates. The first occurrence of a pair gets no
                // suffix, and the duplicates get 1, 2, 3, and so on, in the dictionary's
                // enumeration order.
                int counter = 1;
                foreach (KeyValuePair<Guid, Guid> stdDetails_PaperType in stdDet_PaperType_used.Keys)
                {
                    StandardDetail sd = stdDet[stdDetails_PaperType.Key];
                    PaperTypeClass ptc = _cpSystem.SystemPools.PaperPool.GetPaperType(stdDetails_PaperType.Value);
                    // Uses the new paper name only when the printer's media uses new names and
                    // that name is non-empty. Otherwise the original name is used.
                    string paperName = prn.Media.NewPaperNameInUse && !string.IsNullOrEmpty(ptc.NewPaperName) ? ptc.NewPaperName : ptc.OrgPaperName;
                    string itemName = QUARORIO.Localized.Resources.Properties.Resources.ColonDelimiterFormatFormat(paperName, sd.Version);
                    if (stdDet_PaperType_used[stdDetails_PaperType])
                    {
                        itemName = QUARORIO.Localized.Resources.Properties.Resources.ColonDelimiterFormatFormat(itemName, counter);
                        counter++;
                    }
                    // The ID XORs the paper type ID with the detail ID, so the same paper under
                    // two details gets two distinct IDs.
                    IComboItem item = new ComboItem(CombineGuids(stdDetails_PaperType.Value, stdDetails_PaperType.Key), itemName, itemName); ;
                    PaperAndStandardVersionsTag it = new PaperAndStandardVersionsTag();
                    it.Version = sd.Version;
                    it.caliContainerBindings.Clear();
                    // Only this detail's bindings for this one paper type are kept.
                    // GetCaliContainersComboForStandard later uses their container IDs to find the
                    // matching detail.
                    it.AddCaliContainerBindings(sd.GetCaliContainerCollection(_cpSystem.SystemPools.CaliContainers).GetBindingsForPaperType(stdDetails_PaperType.Value));
                    it.PaperTypeID = stdDetails_PaperType.Value;
                    item.Tag = it;

                    // Details with a user-defined paper form the second group. Each group is
                    // sorted by name, and the second is appended after the first.
                    if (!paperTypesForStandard.ContainsKey(sd.ID))
                    {
                        papersAndVersions.Add(item);
                    }
                    else
                    {
                        customPaperTypes.Add(item);
                    }
                }
                papersAndVersions.Sort(new CompareComboItemNames());
                customPaperTypes.Sort(new CompareComboItemNames());
                papersAndVersions.AddRange(customPaperTypes);

                foreach (IComboItem item in papersAndVersions)
                    _paperAndStandardVersions.Add(item);
                
                // Keeps the current selection if its name is still listed. Otherwise it prefers an
                // entry that starts with the printer's loaded paper name and the requested
                // version, and finally falls back to row 0.
                SelectPaperAndStandardVersion(prn.Media.GetPaperTypeName(), _selectedVersion);
            }
            else
            {
                // Custom-standard path: one entry per activated paper type of the printer's type.
                // Predefined papers come first and user-defined ones after, each group sorted. The
                // item ID is the plain paper type ID, which
                // GetCaliContainersComboForCustomStandard reads back as the paper.
                PaperTypeClass[] pprs = _cpSystem.SystemPools.PaperPool.GetActivatedPaperTypesArrayFilteredByPrinterType(prn.PrinterTypeID);
                List<PaperTypeClass> predefPapers = new List<PaperTypeClass>();
                List<PaperTypeClass> userDefPapers = new List<PaperTypeClass>();
                foreach (PaperTypeClass paper in pprs)
                {
                    if (!paper.UserDefined)
                        predefPapers.Add(paper);
                    else
                        userDefPapers.Add(paper);
                }
                predefPapers.Sort(new PaperTypeClassComparer());
                userDefPapers.Sort(new PaperTypeClassComparer());
                predefPapers.AddRange(userDefPapers);
                foreach (PaperTypeClass ptc in predefPapers)
                {
                    if (_controllerMode == OpenImageDlg.OpenImageDlgMode.AddImage)
                        if (ptc.ID != this._defaultPaperForAddImage)
                            continue;
                    string itemText = string.Empty;
                    string paperName = prn.Media.NewPaperNameInUse && !string.IsNullOrEmpty(ptc.NewPaperName) ? ptc.NewPaperName : ptc.OrgPaperName;
                    itemText = QUARORIO.Localized.Resources.Properties.Resources.ColonDelimiterFormatFormat(paperName, QUARORIO.Localized.Resources.Properties.Resources.Custom);
                    IComboItem item = new ComboItem(ptc.ID, itemText, itemText); ;
                    PaperAndStandardVersionsTag it = new PaperAndStandardVersionsTag();
                    it.Version = QUARORIO.Localized.Resources.Properties.Resources.Custom;
                    // Bindings for this printer type and paper, with both string filters empty.
                    // Only bindings whose parent container is Activated are kept in the tag.
                    CaliContainer.Binding[] binds = _cpSystem.SystemPools.CaliContainers.GetCaliContainerBindings(prn.PrinterTypeID, ptc.ID, String.Empty, String.Empty);
                    List<CaliContainer.Binding> activeBinds = new List<CaliContainer.Binding>();
                    foreach (CaliContainer.Binding b in binds)
                    {
                        if (b.ParentCaliContainer.ActivationStatus == ActivationStatus.Activated)
                            activeBinds.Add(b);
                    }
                    it.AddCaliContainerBindings(activeBinds);
                    item.Tag = it;
                    _paperAndStandardVersions.Add(item);
                }
                SelectPaperAndStandardVersion(prn.Media.GetPaperTypeName(), _selectedVersion);
            }
            FillCaliContainersCombo();
        }

        /// <summary>
        /// An exact, case-sensitive name match with the previous selection wins immediately.
        /// Otherwise FindNameBeforeColonDelimiter picks the row, with row 0 as fallback. If an
        /// exception occurs during the search, the row stays at its starting value of 0. An empty
        /// list leaves the selection empty.
        /// </summary>
        private void SelectPaperAndStandardVersion(string paperTypeName, string versionStr)
        {
            string curSelStdVersion = _selectedPaperAndStandardVersion;
            _selectedPaperAndStandardVersion = string.Empty;
            if (_paperAndStandardVersions.Count > 0)
            {
                int index = 0;
                try
                {
                    for (int i = 0; i < _paperAndStandardVersions.Count; i++)
                    {
                        if (((IComboItem)_paperAndStandardVersions[i]).Name == curSelStdVersion)
                        {
                            _selectedPaperAndStandardVersion = curSelStdVersion;
                            return;
                        }
                    }
                    index = FindNameBeforeColonDelimiter(_paperAndStandardVersions, paperTypeName, versionStr);
                    if (index == -1)
                        index = 0;
                }
                catch(Exception) { }
                _selectedPaperAndStandardVersion = ((IComboItem)_paperAndStandardVersions[index]).Name;
            }
        }
        #region Helpers
        /// <summary>
        /// Builds combo items for the bindings of one container that match the printer type and
        /// paper type exactly. It returns an empty list if the container is missing or not
        /// Activated. The calibration flag is computed once per container, for the currently
        /// selected printer, and is shared by all of that container's items.
        /// </summary>
        private List<IComboItem> GetCaliContainerBindingsComboItems(
            Guid caliContainerID, 
            Guid printerTypeID, 
            Guid paperTypeID)
        {
            List<IComboItem> lstComboItems = new List<IComboItem>();

            CaliContainer cc = _cpSystem.SystemPools.CaliContainers.Get(caliContainerID);
            if (cc == null)
                return lstComboItems;
            if (cc.ActivationStatus != ActivationStatus.Activated)
                return lstComboItems;

            PrinterBase prn = _cpSystem.SystemPools.PrinterPool.GetPrinter(_selectedPrinter);
            bool calibrated = _cpSystem.SystemPools.PrinterPool.HasCalibration(cc, prn);

            foreach (CaliContainer.Binding binding in cc.Bindings)
            {
                if (binding.PrinterType != printerTypeID)
                    continue;
                if (binding.PaperType != paperTypeID)
                    continue;
                
                CaliContainerBindingComboItem item = new CaliContainerBindingComboItem(binding, calibrated);
                lstComboItems.Add(item);
            }
            return lstComboItems;
        }
        #endregion
        public BindingSource CaliContainers 
        {
            get { return _caliContainers; }
            set { _caliContainers = value; }
        }
        #region Dependent Controlers
        public static string CaliContainerDisplayMember 
        {
            get { return DESCRIPTION_STR; }
        }

        public static string CaliContainerValueMember 
        {
            get { return ID_STR; }
        }

        /// <summary>
        /// A plain store. The calibration fills overwrite it with the default binding they find,
        /// and FillPaperAndVersionCombo4AddImage reads it to filter details.
        /// </summary>
        public Guid SelectedCaliContainerBinding 
        {
            get { return _selectedCaliContainerBinding; }
            set
            {
                _selectedCaliContainerBinding = value;
            }
        }

        /// <summary>
        /// Always read-only in AddImage mode. Otherwise read-only only when exactly one choice
        /// exists, so an empty list stays editable.
        /// </summary>
        public bool IsCaliContainerReadOnly
        {
            get
            {
                if (_controllerMode == OpenImageDlg.OpenImageDlgMode.AddImage)
                    return true;
                return _caliContainers.Count == 1;
            }
        }
        #endregion
        private void OnCaliContainersListChanged()
        {
            if (CaliContainersListChanged != null)
                CaliContainersListChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Rebuilds the calibration list for the selected paper/version entry. An empty
        /// paper/version selection clears the list but keeps the selected binding. A printer with
        /// no type, or an entry not found by case-insensitive name, also resets the binding. A null
        /// result from the standard path does the same.
        /// </summary>
        private void FillCaliContainersCombo()
        {
            _caliContainers.Clear();

            if (String.IsNullOrEmpty(_selectedPaperAndStandardVersion))
            {
                OnCaliContainersListChanged();
                return;
            }
            
            Guid printerTypeID = _cpSystem.SystemPools.PrinterPool.GetPrinterTypeID(_selectedPrinter);

            int index = FindName(_paperAndStandardVersions, _selectedPaperAndStandardVersion);
            // The non-short-circuit | evaluates both comparisons, which has the same result as ||
            // here because neither side has effects.
            if (printerTypeID == Guid.Empty | index == -1)
            {
                _selectedCaliContainerBinding = Guid.Empty;
                this.OnCaliContainersListChanged();
                return;
            }
            // When an AddImage calibration default is set, its binding is resolved so that only
            // its parent container is offered.
            CaliContainer.Binding defaultCalibrationBindingForAddImage = null;
            if (_defaultCaliForAddImage != Guid.Empty)
            {
                defaultCalibrationBindingForAddImage = _cpSystem.SystemPools.CaliContainers.GetCaliContainerBinding(_defaultCaliForAddImage);
            }
            List<IComboItem> caliContainerItemsList = null;
            if (_selectedStandard != Guid.Empty)
            {
                caliContainerItemsList = this.GetCaliContainersComboForStandard(
                    _selectedStandard,
                    printerTypeID,
                    _paperAndStandardVersions[index] as IComboItem,
                    defaultCalibrationBindingForAddImage);
            }
            else
            {
                caliContainerItemsList = this.GetCaliContainersComboForCustomStandard(
                    printerTypeID,
                    _paperAndStandardVersions[index] as IComboItem,
                    defaultCalibrationBindingForAddImage);
            }
            if (caliContainerItemsList == null)
            {
                _selectedCaliContainerBinding = Guid.Empty;
                this.OnCaliContainersListChanged();
                return;
            }

            caliContainerItemsList.Sort(new CompareComboItemNames());
            foreach (IComboItem item in caliContainerItemsList)
            {
                _caliContainers.Add(item);
            }

            // In AddImage mode an empty result is replaced by the single CustomComboItem entry, so
            // the read-only combo still shows a value.
            if (_caliContainers.Count == 0 && _controllerMode == OpenImageDlg.OpenImageDlgMode.AddImage)
            {
                _caliContainers.Add(CaliContainerBindingComboItem.CustomComboItem);
            }
            this.OnCaliContainersListChanged();
        }

        /// <summary>
        /// Finds the single activated detail that matches the printer type, the tag's paper type
        /// and version, and the tag's container IDs. If there is none, it returns null and the
        /// caller resets the binding. Otherwise it gathers the bindings of each detail container
        /// known at construction. StandardTools then picks a default binding, taking the current
        /// selection into account, which replaces the selection when found.
        /// </summary>
        private List<IComboItem> GetCaliContainersComboForStandard(
            Guid standardId,
            Guid printerTypeID, 
            IComboItem currentComboItem,
            CaliContainer.Binding defaultCaliBindingForAddImage)
        {
            List<IComboItem> caliContainerItemsList = new List<IComboItem>();
            PaperAndStandardVersionsTag paperAndStandardTag = (PaperAndStandardVersionsTag)currentComboItem.Tag;
            Guid paperTypeID = paperAndStandardTag.PaperTypeID;
            StandardDetail detail = null;
            Standard.Standard standard = _cpSystem.SystemPools.StdPool.GetStandard(standardId);
            if (standard != null && paperAndStandardTag != null)
                detail = standard.GetActivatedDetail(printerTypeID, paperTypeID, paperAndStandardTag.Version, paperAndStandardTag.GetCaliContainerIDs());
            if (detail == null)
                return null;
            for (int i = 0; i < detail.CaliContainerIDs.Count; i++)
            {
                if (_caliContainersHlp.ContainsKey(detail.CaliContainerIDs[i]))
                {
                    // Outside AddImage mode, or with no calibration default, every known container
                    // is used. Otherwise only the default binding's parent container is used.
                    if ((_controllerMode != OpenImageDlg.OpenImageDlgMode.AddImage) || (defaultCaliBindingForAddImage == null) || (detail.CaliContainerIDs[i] == defaultCaliBindingForAddImage.ParentCaliContainer.ID))
                    {
                        List<IComboItem> il = this.GetCaliContainerBindingsComboItems(detail.CaliContainerIDs[i], printerTypeID, paperTypeID);
                        caliContainerItemsList.AddRange(il);
                    }
                }
            }

            var defaultBinding = StandardTools.GetDefaultBindingForDetail(_cpSystem.SystemPools.CaliContainers, detail, _selectedCaliContainerBinding, printerTypeID, paperTypeID);
            if (defaultBinding != null)
            {
                _selectedCaliContainerBinding = defaultBinding.ID;
            }
            return caliContainerItemsList;
        }

        private List<IComboItem> GetCaliContainersComboForCustomStandard(
            Guid printerTypeID, 
            IComboItem currentComboItem,
            CaliContainer.Binding defaultCaliBindingForAddImage)
        {
            List<IComboItem> caliContainerItemsList = new List<IComboItem>();
            PaperAndStandardVersionsTag paperAndStandardTag = (PaperAndStandardVersionsTag)currentComboItem.Tag;
            Guid paperTypeID = currentComboItem.ID;
            List<Guid> caliContainerIDs = paperAndStandardTag.GetCaliContainerIDs();
            for (int i = 0; i < caliContainerIDs.Count; i++)
            {
                if (_caliContainersHlp.ContainsKey(caliContainerIDs[i]))
                {
                    if ((_controllerMode != OpenImageDlg.OpenImageDlgMode.AddImage) || (defaultCaliBindingForAddImage == null) || (caliContainerIDs[i] == defaultCaliBindingForAddImage.ParentCaliContainer.ID))
                    {                        
                        List<IComboItem> il = this.GetCaliContainerBindingsComboItems(caliContainerIDs[i], printerTypeID, paperTypeID);
                        caliContainerItemsList.AddRange(il);
                        CaliContainer cc = _cpSystem.SystemPools.CaliContainers.Get(caliContainerIDs[i]);
                        CaliContainer.Binding defaultBinding = null;
                        if (cc != null)
                        {                           
                            defaultBinding = cc.GetDefaultBinding(this._selectedCaliContainerBinding, printerTypeID, paperTypeID);
                        }
                        if(defaultBinding != null)
                        {
                            _selectedCaliContainerBinding = defaultBinding.ID;
                        }
                        
                    }
                }
            }
            return caliContainerItemsList;
        }
        #region AddImage Controls
        /// <summary>
        /// Adds the default printer to the printer list, selects row 0 and rebuilds paper/version.
        /// The list is not cleared here. The rebuild filters on _defaultPaperForAddImage, so that
        /// value must already be set.
        /// </summary>
        private void InitFillPrintersCombo4AddImage()
        {
            PrinterBase prn = null;
            prn = _cpSystem.SystemPools.PrinterPool.GetPrinter(_defaultPrinterForAddImage);
            if (prn != null)
            {
                string pprType = prn.Media.GetPaperTypeName();
                string printerName = prn.PrinterName;
                if (!string.IsNullOrEmpty(pprType))
                    printerName = QUARORIO.Localized.Resources.Properties.Resources.StandardsCombos_PrinterNameFormatFormat(prn.PrinterName, pprType);
                ComboItem item = new ComboItem(prn.PrinterID, printerName, printerName);
                item.Tag = prn;
                _printers.Add(item);
            }
            _selectedPrinter = ((IComboItem)_printers[0]).ID;
            this.FillPaperAndVersionCombo();
        }

        /// <summary>
        /// Returns without clearing the list when no standard or printer is selected. A missing
        /// standard or printer, or no details for the default printer type and paper, empties the
        /// selection. The calibration list is not rebuilt here.
        /// </summary>
        public void FillPaperAndVersionCombo4AddImage()
        {
            if (_selectedStandard == Guid.Empty || _selectedPrinter == Guid.Empty)
                return;

            _paperAndStandardVersions.Clear();

            List<IComboItem> papersAndVersions = new List<IComboItem>();

            Standard.Standard standard = _cpSystem.SystemPools.StdPool.GetStandard(_selectedStandard);
            PrinterBase prn = _cpSystem.SystemPools.PrinterPool.GetPrinter(_selectedPrinter);
            if (standard == null || prn == null)
            {
                this._selectedPaperAndStandardVersion = string.Empty;
                return;
            }

            StandardDetail[] details = standard.GetActivatedDetails(_defaultPrinterTypeForAddImage, _defaultPaperForAddImage);
            if (details == null || details.Length == 0)
            {
                _selectedPaperAndStandardVersion = string.Empty;
                return;
            }

            // A detail yields an entry only if it is Activated and its bindings for the default
            // paper include the currently selected binding ID. SelectedCaliContainerBinding must
            // therefore be set before this runs, or no entry is produced.
            foreach (StandardDetail sd in details)
            {
                if (sd.ActivationStatus != ActivationStatus.Activated)
                    continue;
                // The same paper type is fetched on every iteration, so every entry shows the same
                // paper name and differs only by version.
                PaperTypeClass ptc = _cpSystem.SystemPools.PaperPool.GetPaperType(_defaultPaperForAddImage);
                string paperName = prn.Media.NewPaperNameInUse && !string.IsNullOrEmpty(ptc.NewPaperName) ? ptc.NewPaperName : ptc.OrgPaperName;
                string itemName = string.Empty;
                itemName = QUARORIO.Localized.Resources.Properties.Resources.ColonDelimiterFormatFormat(paperName, sd.Version);

                List<CaliContainer.Binding> bindingsForPapers = sd.GetCaliContainerCollection(_cpSystem.SystemPools.CaliContainers).GetBindingsForPaperType(_defaultPaperForAddImage);

                bool caliContainerMatches = bindingsForPapers.Exists((b) =>
                {
                    return b.ID == this._selectedCaliContainerBinding;
                });

                if (caliContainerMatches)
                {
                    // The entry ID is the plain default paper ID, not a combined GUID, so entries
                    // differ only by their names.
                    IComboItem item = new ComboItem(_defaultPaperForAddImage, itemName, itemName); ;
                    PaperAndStandardVersionsTag it = new PaperAndStandardVersionsTag();
                    it.Version = sd.Version;
                    it.AddCaliContainerBindings(bindingsForPapers);
                    it.PaperTypeID = _defaultPaperForAddImage;
                    item.Tag = it;
                    papersAndVersions.Add(item);
                }
            }
            // No match empties the selection, and a single match is selected directly. With
            // several, they are sorted, and the current name is kept if found (case-insensitive),
            // otherwise row 0 is selected.
            if (papersAndVersions.Count == 0)
            {
                this._selectedPaperAndStandardVersion = string.Empty;
            }
            else if (papersAndVersions.Count == 1)
            {
                this._selectedPaperAndStandardVersion = papersAndVersions[0].Name;
                _paperAndStandardVersions.Add(papersAndVersions[0]);
            }
            else 
            {
                papersAndVersions.Sort(new CompareComboItemNames());
                foreach (IComboItem item in papersAndVersions)
                {
                    this._paperAndStandardVersions.Add(item);
                }

                if (string.IsNullOrEmpty(this._selectedPaperAndStandardVersion))
                {
                    if (this._paperAndStandardVersions.Count > 0)
                    {
                        this._selectedPaperAndStandardVersion = ((IComboItem)this._paperAndStandardVersions[0]).Name;
                    }
                }
                else
                {
                    if (FindName(_paperAndStandardVersions, this._selectedPaperAndStandardVersion) == -1)
                    {
                        if (_paperAndStandardVersions.Count > 0)
                        {
                            IComboItem Itm = _paperAndStandardVersions[0] as IComboItem;
                            this._selectedPaperAndStandardVersion = Itm.Name;
                        }
                    }
                }                               
                
            }
        }
        #endregion
        /// <summary>
        /// Plain store, read by the AddImage fills. It must be set before
        /// DefaultPrinterForAddImage, because that setter fills immediately.
        /// </summary>
        public Guid DefaultPaperForAddImage 
        {
            get { return _defaultPaperForAddImage; }
            set { _defaultPaperForAddImage = value; }
        }

        /// <summary>
        /// Setting this runs InitFillPrintersCombo4AddImage at once, which fills printers, then
        /// paper/version and calibration.
        /// </summary>
        public Guid DefaultPrinterForAddImage 
        {
            get { return _defaultPrinterForAddImage; }
            set
            {
                _defaultPrinterForAddImage = value;
                this.InitFillPrintersCombo4AddImage();
            }
        }

        /// <summary>
        /// Plain store, used as the printer type when FillPaperAndVersionCombo4AddImage requests
        /// details.
        /// </summary>
        public Guid DefaultPrinterTypeForAddImage 
        {
            get { return _defaultPrinterTypeForAddImage; }
            set { _defaultPrinterTypeForAddImage = value; }
        }

        /// <summary>
        /// Plain store. FillCaliContainersCombo resolves it to a binding that limits the offered
        /// containers.
        /// </summary>
        public Guid DefaultCaliForAddImage
        {
            get { return _defaultCaliForAddImage; }
            set { _defaultCaliForAddImage = value; }
        }

        #region Helpers
        /// <summary>
        /// XORs the two GUIDs byte by byte over their 16-byte arrays. For example, bytes 0x0F and
        /// 0x33 give 0x3C. XOR is symmetric, so swapping the arguments gives the same GUID.
        /// </summary>
        private Guid CombineGuids(Guid guid1, Guid guid2)
        {
            byte[] resultGuid = new byte[16];
            byte[] guidArray1 = guid1.ToByteArray();
            byte[] guidArray2 = guid2.ToByteArray();
            for (int i = 0; i < 16; i++)
            {
                resultGuid[i] = (byte)(guidArray1[i] ^ guidArray2[i]);
            }
            return new Guid(resultGuid);
        }

        /// <summary>
        /// Returns the first row whose ID equals id, or -1. Every row is cast to IComboItem.
        /// </summary>
        private static int FindID(BindingSource list, Guid id)
        {
            for (int i = 0; i < list.Count; i++)
                if (((IComboItem)list[i]).ID == id)
                    return i;
            return -1;
        }

        /// <summary>
        /// Returns the first row whose Name equals name, ignoring case, or -1.
        /// </summary>
        private static int FindName(BindingSource list, string name)
        {
            for (int i = 0; i < list.Count; i++)
                if (String.Compare(((IComboItem)list[i]).Name, name, true) == 0)
                    return i;
            return -1;
        }

        /// <summary>
        /// Formatting the delimiter format with two empty strings leaves only the delimiter text.
        /// The name is split on it, and the first part plus the delimiter becomes the prefix. For a
        /// name made of paper P, the delimiter and version V, the prefix is P plus the delimiter.
        /// It returns the first row with that prefix whose full name matches case-insensitively,
        /// else the first prefix match, else -1.
        /// </summary>
        private static int FindNameTillColonDelimiter(BindingSource list, string name)
        {
            int result = -1;
            if (String.Empty == name)
                return result;
            string designPattern = string.Format(QUARORIO.Localized.Resources.Properties.Resources.ColonDelimiterFormat, "", "");
            string[] fixedNameArr = name.Split(new string[] { designPattern}, StringSplitOptions.RemoveEmptyEntries);

            if (fixedNameArr.Length == 0)  
                return result;            
            
            string fixedName = string.Format(QUARORIO.Localized.Resources.Properties.Resources.ColonDelimiterFormat, fixedNameArr[0], "");

            for (int i = 0; i < list.Count; i++)
            {
                if (((IComboItem)list[i]).Name.StartsWith(fixedName))
                {
                    if (result == -1)
                        result = i;
                    if (String.Compare(((IComboItem)list[i]).Name, name, true) == 0)
                        return i;
                }
            }
            return result;
        }

        /// <summary>
        /// First pass: looks for a row starting with paper name and version joined by the delimiter
        /// format. Second pass: looks for a row starting with the bare paper name. Both comparisons
        /// use StartsWith without ignoring case. An empty name or no match returns -1, and
        /// SelectPaperAndStandardVersion then falls back to row 0.
        /// </summary>
        private static int FindNameBeforeColonDelimiter(BindingSource list, string name, string versionStr)
        {
            int result = -1;
            if (string.IsNullOrEmpty(name))
                return result;

            string designPattern = string.Format(QUARORIO.Localized.Resources.Properties.Resources.ColonDelimiterFormat, (name), (versionStr));
            for (int i = 0; i < list.Count; i++)
            {
                if (((IComboItem)list[i]).Name.StartsWith(designPattern))
                {
                    return i;
                }
            }

            for (int i = 0; i < list.Count; i++)
            {
                if (((IComboItem)list[i]).Name.StartsWith(name))
                {
                    return i;
                }
            }
            return result;
        }
        #endregion
        #region IDisposable
        /// <summary>
        /// Each BindingSource is detached from its data source, disposed and set to null. The null
        /// checks make a repeated call do nothing. After this the list properties return null.
        /// </summary>
        public void Dispose()
        {
            if (_standards != null)
            {
                _standards.DataSource = null;
                _standards.Dispose();
                _standards = null;
            }

            if (_printers != null)
            {
                _printers.DataSource = null;
                _printers.Dispose();
                _printers = null;
            }

            if (_paperAndStandardVersions != null)
            {
                _paperAndStandardVersions.DataSource = null;
                _paperAndStandardVersions.Dispose();
                _paperAndStandardVersions = null;
            }

            if (_caliContainers != null)
            {
                _caliContainers.DataSource = null;
                _caliContainers.Dispose();
                _caliContainers = null;
            }
        }
        #endregion

        /// <summary>
        /// Stored only. Setting it starts no refill.
        /// </summary>
        public string CustomProfile
        {
            get { return _customProfile; }
            set
            {
                _customProfile = value;
            }
        }
    }
}
