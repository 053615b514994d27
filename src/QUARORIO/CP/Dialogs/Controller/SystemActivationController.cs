/*
 * Drives the dialog that activates a printer, media, calibration set and standards or spot colors
 * in one pass. Init reads the OS region, builds the model from an optional tree node, validates it
 * and binds the view. Each later view change comes back through UpdateModelFromView, which
 * rebuilds the Printer → Media → CaliSet → Details chain. While this happens, _newPrinter holds a
 * temporary printer that has not been saved. On Save, the chosen entities are activated on a pool
 * thread, wrapped in start and end notifications. The user may then be asked to start a
 * calibration, and the answer is recorded in CaliParams.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using System.Linq;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Controller;
using QUARORIO.CP.DatabaseTab;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CP.Printer;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.CaliWizard;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.CPTypes.Interfaces.Controller.Dialogs;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CP.Definitions;
using QUARORIO.CPTypes.Interfaces.ImpositionProofer;
using QUARORIO.CPTypes.Enums;
using QUARORIO.BasicTypes.States;
using QUARORIO.Controls;
using QUARORIO.Localized.Resources.Properties;
using OEMPartners = QUARORIO.CPTypes.ProductInfo.OEMPartners;

#endregion

namespace QUARORIO.CP.Dialogs.Controller
{
    #region

	/// <summary>
	/// The constructor flag decides whether the details list shows standards or spot colors. That
	/// choice controls which pool PrepareDetails reads, whether defaults are preselected, and
	/// whether spot colors are activated on Save.
	/// </summary>
	public class SystemActivationController : DialogController, ISystemActivationDialogController
    {
        #region Fields
        /// <summary>
        /// Owner window passed to the detail removal handler when unchecked details are deactivated
        /// on Save.
        /// </summary>
        private IWin32Window _owner;
        /// <summary>
        /// View and model are set in Init and used by every later update. The model keeps the
        /// current selections, lists and errors between view round trips.
        /// </summary>
        private ISystemActivationDialogView _view;
        private ISystemActivationModel _model;
        /// <summary>
        /// Supplies region- and printer-specific default paper, calibration and standard IDs,
        /// looked up with _currentRegion.
        /// </summary>
        private IDefaultEntitiesSelector _defaultEntitiesSelector;

        /// <summary>
        /// Temporary printer built for a printer that is not yet installed. It is created by
        /// UpdateTempPrinterInstance, changed by the edit dialog and the paper selection, and saved
        /// in ApplyDialogResults. It stays null while an installed printer is selected.
        /// </summary>
        private PrinterBase _newPrinter;
        private CalibrationParams _caliParams;//indicates if calibration is needed

        /// <summary>
        /// True shows standards; false shows spot colors. Set once in the constructor.
        /// </summary>
        private bool _isStandardController = true;
        /// <summary>
        /// Warning objects are built once and reused, so Validate can test the Errors list with
        /// Contains against the same instances.
        /// </summary>
        private readonly IWarningDescription _noPrinterSelected;
        private readonly IWarningDescription _printerInstanceNotReady;
        private readonly IWarningDescription _noMediaForSelectedPrinterType;
        private readonly IWarningDescription _noCalisetForSelectedPrinterMedia;
        private readonly IWarningDescription _noDetailsForSelectedPrinterMediaCali;
        /// <summary>
        /// Name of the OS current region. Every default lookup on _defaultEntitiesSelector passes
        /// it.
        /// </summary>
        private string _currentRegion;
        #endregion

        #region Constructor & Init

        /// <summary>
        /// The base call passes false as its third argument. The details warning text is picked
        /// here according to the standards or spot colors mode.
        /// </summary>
        public SystemActivationController(ControllerFactory factory, IWin32Window owner, bool isStandardsController, DialogAccessLevel dlgAccessLevel) : base(factory, dlgAccessLevel, false)
        {
            _owner = owner;
            _isStandardController = isStandardsController;

            _noPrinterSelected = new QuarorioWarningDescription(Resources.DBTab_ActivationDlg_ErrorMsg_NoPrinterSelectd, WarningType.Warning, Resources.DBTab_ActivationDlg_ErrorMsg_NoPrinterSelectd);
            _printerInstanceNotReady = new QuarorioWarningDescription(Resources.DBTab_ActivationDlg_ErrorMsg_PrinterInstanceNtReady, WarningType.Warning, Resources.DBTab_ActivationDlg_ErrorMsg_PrinterInstanceNtReady);
            _noMediaForSelectedPrinterType = new QuarorioWarningDescription(Resources.DBTab_ActivationDlg_ErrorMsg_NoMediaForSelectedPrinterType, WarningType.Warning, Resources.DBTab_ActivationDlg_ErrorMsg_NoMediaForSelectedPrinterType);
            _noCalisetForSelectedPrinterMedia = new QuarorioWarningDescription(Resources.DBTab_ActivationDlg_ErrorMsg_NoCaliForSelectedPrinterMedia, WarningType.Error, Resources.DBTab_ActivationDlg_ErrorMsg_NoCaliForSelectedPrinterMedia);

            if (_isStandardController)
                _noDetailsForSelectedPrinterMediaCali = new QuarorioWarningDescription(Resources.DBTab_ActivationDlg_ErrorMsg_NoStandardForSelectedPrinterMediaCali, WarningType.Error, Resources.DBTab_ActivationDlg_ErrorMsg_NoStandardForSelectedPrinterMediaCali);
            else
                _noDetailsForSelectedPrinterMediaCali = new QuarorioWarningDescription(Resources.DBTab_ActivationDlg_ErrorMsg_NoSpotColorsForSelectedPrinterMediaCali, WarningType.Error, Resources.DBTab_ActivationDlg_ErrorMsg_NoSpotColorsForSelectedPrinterMediaCali);

        }

        /// <summary>
        /// Order matters. The region is read first because PrepareModel uses it for default
        /// selections. Validate must run after PrepareModel has filled the lists. The view is bound
        /// and refreshed last, so it sees the finished model.
        /// </summary>
        public void Init(ISystemActivationDialogView view, ISystemActivationModel model, IDefaultEntitiesSelector defaultEntitiesSelector, object sender)
        {
            GetOperatingSystemRegionalSettings();

            // Clears any calibration request left over before the dialog can set it again on Save.
            _caliParams.IsCalibrationNeeded = false;

            _view = view;
            _model = model;
            _defaultEntitiesSelector = defaultEntitiesSelector;

            // sender may be a tree node; when it is, PrepareModel preselects that node and makes
            // it read-only.
            PrepareModel(model, sender);
            Validate(model);

            _view.Init(this);
            _view.UpdateViewFromModel(model);
        }
        #endregion
        #region Operative Methods

        /// <summary>
        /// The view sends a model copy with an Action. Edit opens the printer dialog, Save applies
        /// and activates everything, and any other action refreshes the selection chain. Save
        /// returns at once without validating or refreshing the view. The other paths re-validate
        /// and push the controller's own _model back to the view.
        /// </summary>
        public void UpdateModelFromView(ISystemActivationModel model)
        {
            switch (model.Action)
            {
                case SystemActivationModel.ViewAction.Edit:
                    EditPrinterSettings(model);
                    break;
                case SystemActivationModel.ViewAction.Save:
                    ApplyDialogResults(model);
                    return;
                default:
                    UpdateModel(model);
                    break;
            }

            // Validation and refresh use the stored _model, not the argument, because UpdateModel
            // copies the view's choices into _model.
            Validate(_model);
            _view.UpdateViewFromModel(_model);
        }
        #endregion
        #region Properties
        /// <summary>
        /// Read after the dialog closes to see whether the user asked for a calibration. It is
        /// filled only by CheckIfCalibrationNeeded during Save.
        /// </summary>
        public CalibrationParams CaliParams
        {
            get { return _caliParams; }
        }
        #endregion

        #region Task Methods

        /// <summary>
        /// Reads the region on a separate named thread. Join waits at most one second, and Init
        /// then goes on whether or not _currentRegion has been set.
        /// </summary>
        private void GetOperatingSystemRegionalSettings()
        {
            var regionalSettingsReaderThread = new Thread(GetOperatingSystemRegionalSettingsThread) {Name = "RegionalSettingsReaderThread"};
            regionalSettingsReaderThread.Start();
            regionalSettingsReaderThread.Join(1000); //Wait 1 second for task to finish, Thread should have finished only a few moments later
        }

        private void GetOperatingSystemRegionalSettingsThread()
        {
            _currentRegion = RegionInfo.CurrentRegion.Name;
        }
        /// <summary>
        /// Tag tells the kinds of combo entry apart. A null Tag is a bare printer type, which
        /// counts as existing only when it was preselected read-only from the tree. A
        /// NetworkPrinter tag is a discovered printer that is not installed yet. Any other tag is
        /// an installed printer.
        /// </summary>
        private bool IsPrinterExistInSystem(IComboItem item)
        {
            return item.Tag == null ? _model.SelectedPrinterReadOnly : !(item.Tag is NetworkPrinter);
        }
        /// <summary>
        /// With no temporary printer (an installed printer is selected), there is nothing to check,
        /// so the method reports valid. Otherwise the name must be unique among installed printers
        /// and the printer's own Validate must pass.
        /// </summary>
        private bool IsPrinterNameAndConnectionValid()
        {
            if (_newPrinter != null)
                return IsPrinterNameUnique() && _newPrinter.Validate();//Both checks must be done
            return true;//allow opperation if not has to be viewed has no connection issue
        }
        /// <summary>
        /// A printer with the same name only conflicts when it has a different PrinterID, so the
        /// temporary printer never clashes with itself.
        /// </summary>
        private bool IsPrinterNameUnique()
        {
            PrinterBase[] printers = Pools.PrinterPool.GetAllPrinters();

            #region Check if this printers name is unique in all installed printers

            foreach (PrinterBase printer in printers)
            {
                if (_newPrinter.PrinterName.Equals(printer.PrinterName) && _newPrinter.PrinterID != printer.PrinterID)
                {
                    return false;
                }
            }

            #endregion

            return true;
        }
        /// <summary>
        /// Skips a null selection and the empty separator entry (Guid.Empty). It also skips
        /// reselecting the same temporary printer, so edits already made to _newPrinter are not
        /// thrown away.
        /// </summary>
        private void UpdateTempPrinterInstance(ISystemActivationModel model)
        {
            if (model.SelectedPrinter == null)
                return;

            if (model.SelectedPrinter.ID == Guid.Empty)
                return;

            if (!IsUpdatePrinterInstanceAllowed(model.SelectedPrinter))
                return;

            //The printer instance is to be installed
            if (model.SelectedPrinter.Tag == null && !model.SelectedPrinterReadOnly)
            {
                // A bare printer type gets a fresh instance of that type, and its settings may
                // then be edited.
                _newPrinter = CPSystem.SystemPools.PrinterPool.CreateNewPrinter(model.SelectedPrinter.ID, true);
                model.IsEditPrinterAllowed = true;
            }
            else if (IsPrinterExistInSystem(model.SelectedPrinter))
            {
                // Installed printers are used as they are and can't be edited here; _newPrinter
                // keeps its previous value.
                model.IsEditPrinterAllowed = false;
            }
            else
            {
                // A discovered network printer is turned into a new instance of its type. It takes
                // the discovered name, and the discovered IP address is copied into every Ethernet
                // connection.
                var networkPrinter = (NetworkPrinter)model.SelectedPrinter.Tag;

                _newPrinter = CPSystem.SystemPools.PrinterPool.CreateNewPrinter(
                    networkPrinter.PrinterTypeID,
                    true);

                _newPrinter.PrinterName = networkPrinter.PrinterName;

                model.IsEditPrinterAllowed = true;

                //update ip address
                foreach (IPrinterConnectionBase connection in _newPrinter.ConnectionTypes)
                {
                    if (connection.ConnectType == ConnectionType.ETHERNET)
                    {
                        ((PrinterTcpipConnection)connection).TcpIpAddress = networkPrinter.IpAddress;
                    }
                }
            }
        }
        /// <summary>
        /// Copies the chosen paper type into the temporary printer, plus the size when a size node
        /// is chosen. A paper-type node or group header has Guid.Empty as its ID, so it leaves the
        /// size unchanged. The IsInstanceForActivationDlg flag is cleared again in
        /// ApplyDialogResults.
        /// </summary>
        private void UpdatePaperInPrinterTempInstance(IComboTreeItem selectedMedia)
        {
            if (_newPrinter != null)
            {
                _newPrinter.Media.IsInstanceForActivationDlg = true;
                _newPrinter.Media.NewPaperNameInUse = (selectedMedia.TopParent.Tag as PaperTypeClass).NewPaperNameInUse;
                _newPrinter.Media.PaperType = selectedMedia.TopParent.ID;

                if (selectedMedia.ID != Guid.Empty)
                {
                    _newPrinter.Media.PaperSize = selectedMedia.ID;
                }
            }
        }
        /// <summary>
        /// Returns false only when the temporary printer exists, has the same type ID, and the
        /// selected entry's tag is an installed PrinterBase with the same PrinterID. Every other
        /// case allows building a new instance. For example, reselecting a bare type whose ID
        /// matches _newPrinter's type still returns true, because its Tag is null.
        /// </summary>
        private bool IsUpdatePrinterInstanceAllowed(IComboItem selectedPrinter)
        {
            if (_newPrinter == null) return true;

            if (_newPrinter.PrinterTypeID != selectedPrinter.ID) return true;

            if (_newPrinter.PrinterTypeID == selectedPrinter.ID)
            {
                if (selectedPrinter.Tag != null)
                {
                    if (selectedPrinter.Tag is PrinterBase)
                    {
                        if (((PrinterBase)selectedPrinter.Tag).PrinterID != _newPrinter.PrinterID)
                            return true;
                    }
                    else return true;
                }
                else return true;
            }

            return false;
        }

        /// <summary>
        /// Edits a clone, so cancelling the printer dialog leaves _newPrinter as it was. Only OK
        /// replaces it with the edited clone. Saving is turned off in the dialog, so the printer is
        /// stored only in ApplyDialogResults.
        /// </summary>
        private void EditPrinterSettings(ISystemActivationModel model)
        {
            if (_newPrinter != null)
            {
                PrinterBase clonedPrinter = Pools.PrinterPool.ClonePrinter(_newPrinter);

                IPrinterDialogController printerController =
                    Factory.GetPrinterController(clonedPrinter, DialogAccessLevel.DBTAB, true);

                printerController.SetPrinterWithPrinterType(clonedPrinter);
                printerController.PrepareDialogToShowFromDBTab();
                printerController.AllowToSavePrinter = false;
                model.PrinterDialog.Init(printerController);
                DialogResult printerDlgRes = model.PrinterDialog.ShowDialog(_view as Form);

                if (printerDlgRes == DialogResult.OK)
                    _newPrinter = clonedPrinter;
            }
        }

        /// <summary>
        /// Applies the view's changes in cascade order: printer, then media, then calibration set,
        /// then details. Each Prepare step clears and rebuilds the lists below it. The view's
        /// selection is copied in after the list is built, and only if it is non-null.
        /// </summary>
        private void UpdateModel(ISystemActivationModel modelFromView)
        {
            /* Updating model from view for select change PrinterType-MediaType-Calibration-Standards 
             * When user makes selection the update deletes the cache for the following nodes
             * after check of changing nodes */
            _model.SelectedDetails = modelFromView.SelectedDetails;
            // These flags record which lower level the user changed. The Prepare methods read them
            // to decide whether a previous selection is kept or replaced by defaults.
            _model.IsMediaChangedByUser = modelFromView.IsMediaChangedByUser;
            _model.IsCaliChangedByUser = modelFromView.IsCaliChangedByUser;
            _model.IsStandardListChangedByUser = modelFromView.IsStandardListChangedByUser;
            
            // A printer entry comes back with every view update. Without this check, a media,
            // calibration or standards change would also clear the lower selections.
            bool isUserMadeSelectionChange = _model.IsMediaChangedByUser || _model.IsCaliChangedByUser || _model.IsStandardListChangedByUser;
            
            if (modelFromView.SelectedPrinter != null)
            {
                _model.SelectedPrinter = modelFromView.SelectedPrinter;
                
                if (!isUserMadeSelectionChange)
                {
                    // A real printer change resets everything below it, so PrepareMedia falls back
                    // to default media.
                    _model.SelectedMedia = null;
                    _model.SelectedCaliSet = null;
                    _model.SelectedDetails = new List<Guid>();
                }
                
                UpdateTempPrinterInstance(_model);
                PrepareMedia(_model);
            }

            // When the view sends a media choice it overrides the default PrepareMedia picked. The
            // rebuild then goes on from the stored selection.
            if (modelFromView.SelectedMedia != null)
                _model.SelectedMedia = modelFromView.SelectedMedia;

            if (_model.SelectedMedia != null)
            {
                UpdatePaperInPrinterTempInstance(_model.SelectedMedia);
                PrepareCaliSets(_model);
            }

            if (modelFromView.SelectedCaliSet != null)
                _model.SelectedCaliSet = modelFromView.SelectedCaliSet;

            if (_model.SelectedCaliSet != null)
                PrepareDetails(_model);
        }

        /// <summary>
        /// Walks from the clicked tree node up through its parents. A calibration set node also
        /// preselects its media and printer, and a media node also preselects its printer. Each
        /// preselected level becomes read-only. With no node (sender null), the printer list is
        /// built in add-new-printer mode.
        /// </summary>
        private void PrepareModel(ISystemActivationModel model, object sender)
        {
            HierarchicalDataNode node = sender as HierarchicalDataNode;

            #region Check if a specific node is selected

            if (node is CaliSetNode)
            {
                // The combo items take the node tag's ID and original name as both name and
                // description.
                model.SelectedCaliSet = new ComboItem(node.Tag.ID, node.Tag.OrigName, node.Tag.OrigName);
				model.SelectedCaliSetReadOnly = true;

                node = node.Parent;
            }

            if (node is MediaNode)
            {
                model.SelectedMedia = new ComboTreeItem(node.Tag.ID, node.Tag.OrigName, node.Tag.OrigName);
                model.SelectedMediaReadOnly = true;

                node = node.Parent;
            }

            if (node is PrinterNode)
            {
                model.SelectedPrinter = new ComboItem(node.Tag.ID, node.Tag.OrigName, node.Tag.OrigName);
                model.SelectedPrinterReadOnly = true;

                node = node.Parent;
            }

            #endregion
            #region prepare printers

            // sender null means the dialog was opened without a tree context, so only types
            // suitable for adding a new printer are offered.
            PreparePrinters(model, sender == null);

            // Builds the same cascade as UpdateModel does, but each lower level is only prepared
            // when a selection exists at the level above.
            if (model.SelectedPrinter != null)
            {
                UpdateTempPrinterInstance(model);
                PrepareMedia(model);

                if (model.SelectedMedia != null)
                {
                    UpdatePaperInPrinterTempInstance(model.SelectedMedia);

                    PrepareCaliSets(model);

                    if (model.SelectedCaliSet != null)
                        PrepareDetails(model);
                }
            }

            #endregion
        }
        /// <summary>
        /// Fills the printer combo in three blocks. First come installed printers and
        /// not-yet-installed network printers, sorted together by Name. Then an empty separator
        /// entry, added only if that first block has entries. Then all printer types from the pool,
        /// in pool order. Every entry's ID is a printer type ID, so an installed printer and its
        /// bare type share the same ID.
        /// </summary>
        private void PreparePrinters(ISystemActivationModel model, bool isNewPrinter)
        {
            bool found = false;
            bool itemsTreated = false;

            #region Installed printer list

            foreach (IPrinterBaseInfo printer in CPSystem.SystemPools.PrinterPool.GetAllPrinters())
            {
                // Disabled printers and the imposition proofer type are left out.
                if (printer.PrinterStatus != QueueStatus.PC_Disabled && printer.PrinterTypeID != ImpositionProoferConstants.ImpositionProoferTypeId)
                {
                    // Records that at least one installed printer was listed; only then may the
                    // first entry be chosen as a fallback.
                    itemsTreated = true;
                    ComboItem item = new ComboItem(printer.PrinterTypeID,
                                                         string.Format("{0} {1}", printer.PrinterName, Resources.Dialog_AddRemove_AlreadyInstalled),
                                                         printer.PrinterTypeName) { Tag = printer };
                    model.Printers.Add(item);
                }
            }

            #endregion

            #region Network printer list

            IPrinterBaseInfo[] nwPrinters = CPSystem.SystemPools.PrinterPool.GetNetworkDiscoveredPrinters();
            foreach (IPrinterBaseInfo printer in nwPrinters)
            {
                // A discovered printer is left out when an installed printer of the same type uses
                // a TcpIp connection whose description ends with the discovered printer's
                // connection description. Both descriptions are trimmed first.
                if (
                    !CPSystem.SystemPools.PrinterPool.GetAllPrinters(new List<Guid> { printer.PrinterTypeID }).Any(
                        dbPrinter => (dbPrinter.Connection.Equals("TcpIp") &&
                                           dbPrinter.GetConnectionDescription().Trim().EndsWith(
                                               printer.GetConnectionDescription().Trim()))))
                {
                    ComboItem item = new ComboItem(printer.PrinterTypeID, printer.PrinterName, printer.PrinterTypeName) { Tag = printer };
                    model.Printers.Add(item);
                }
            }

            if (model.Printers.Count > 0)
            {
                List<IComboItem> newPrinterList = model.Printers
                    .OrderBy(x => x.Name)
                    .ToList();

                model.Printers = newPrinterList;

                model.Printers.Add(new ComboItem(Guid.Empty, "", ""));
            }

            #endregion

            // Types come from the add-printer or the open-printer filter, depending on the mode;
            // the imposition proofer type is again left out.
            foreach (KeyValuePair<string, Guid> printerType in isNewPrinter
                                                   ? CPSystem.SystemPools.PrinterTypePool.GetFilteredPrinterTypeIds(PrinterTypeFilter.ADD_PRINTER)
                                                   : CPSystem.SystemPools.PrinterTypePool.GetFilteredPrinterTypeIds(PrinterTypeFilter.OPEN_PRINTER))
            {
                if (printerType.Value != ImpositionProoferConstants.ImpositionProoferTypeId)
                {
                    ComboItem item = new ComboItem(
                        printerType.Value,
                        printerType.Key,
                        printerType.Key);

                    // A preselected printer is replaced by the first type entry with the same ID,
                    // so the selection points at an item that really is in the list.
                    if (!found && model.SelectedPrinter != null && model.SelectedPrinter.ID == item.ID)
                    {
                        found = true;
                        model.SelectedPrinter = item;
                    }

                    model.Printers.Add(item);
                }
            }

            // When no type entry matched, and installed printers exist, and this is not add-new
            // mode, the first listed entry is selected. After sorting, that is the first installed
            // or network printer by Name.
            if (!found && itemsTreated && !isNewPrinter)
                model.SelectedPrinter = model.Printers.FirstOrDefault();
        }
        /// <summary>
        /// Rebuilds the media list for the selected printer type and clears the lower lists. It
        /// then tries to keep the previous paper type (picking the same or the biggest size) and
        /// falls back to the region default when the rules below require it. If the pool returns no
        /// papers, the lists stay empty and the selection is left as it was.
        /// </summary>
        private void PrepareMedia(ISystemActivationModel model)
        {
            model.Media.Clear();
            model.CaliSets.Clear();
            model.Details.Clear();

            PaperTypeClass[] paperArray = CPSystem.SystemPools.PaperPool.GetAllPaperTypesArrayFilteredByPrinterType(model.SelectedPrinter.ID);
            List<PaperTypeClass> papers = paperArray != null ? paperArray.ToList() : null;

            bool matchingEntryFound = false;

            if (papers != null)
            {
                PaperTypeClass.PaperComparerQuarorioFirst comparer = new PaperTypeClass.PaperComparerQuarorioFirst();
                // For this OEM partner the comparer gets an extra flag before sorting.
                if (CPSystem.ProductInfo.OEMPartner == OEMPartners.TALVOTO)
                    comparer.SetFFGSOEM(true);
                
                papers.Sort(comparer);
                // New printers show a size tree under each paper. Installed printers show only the
                // paper type, using the name that matches the printer's paper-name setting.
                bool isNewPrinter = !IsPrinterExistInSystem(model.SelectedPrinter);

                foreach (PaperTypeClass paper in papers)
                {
                    // Only papers created by the two creator IDs shown here are offered.
                    if (paper.Creator == PaperTypeClass.QuarorioCreatorID ||
                        paper.Creator == PaperTypeClass.AssemblyCreatorID)
                    {
                        ComboTreeItem item = new ComboTreeItem(paper.ID, paper.Name)
                        {
                            Tag = paper,
                            Expanded = isNewPrinter
                        };

                        if (isNewPrinter)
                        {
                            // Sizes are ordered by width, so the last one is the widest. Its ID
                            // marks which group, roll or sheet, holds the largest size.
                            List<PaperSizeSettings> papersSizes = CPSystem.SystemPools.PaperPool.GetPaperSizesArrayFilteredByPrinterTypeAndPaperType(model.SelectedPrinter.ID, paper.ID).
                                OrderBy(x => x.Width).ToList();

                            Guid largestPaperId = papersSizes.Last().ID;

                            List<PaperSizeSettings> rollSizes = new List<PaperSizeSettings>();
                            List<PaperSizeSettings> sheetsSizes = new List<PaperSizeSettings>();

                            foreach (PaperSizeSettings setting in papersSizes)
                            {
                                if (setting.Roll)
                                    rollSizes.Add(setting);
                                else
                                    sheetsSizes.Add(setting);
                            }

                            // Roll sizes are added before sheet sizes, so when both exist the roll
                            // group is Items[0] and the sheet group is Items[1].
                            if (rollSizes.Count > 0)
                                AddPaperSizes(item, largestPaperId, rollSizes, Resources.DB_StandardTab_AddMediaCB_TitleInPaperComboForRollPaper);

                            if (sheetsSizes.Count > 0)
                                AddPaperSizes(item, largestPaperId, sheetsSizes, Resources.DB_StandardTab_AddMediaCB_TitleInPaperComboForSheetPaper);
                        }
                        else if (model.SelectedPrinter.Tag != null)
                        {
                            // An installed printer's tag is its PrinterBase. The new paper name is
                            // shown only if the printer uses new names and the paper has one;
                            // otherwise the original name is shown.
                            item.Text = item.Description = item.Name =
                                       ((PrinterBase)model.SelectedPrinter.Tag).Media.NewPaperNameInUse && !string.IsNullOrEmpty(paper.NewPaperName)
                                           ? paper.NewPaperName
                                           : paper.OrgPaperName;
                        }

                        model.Media.Add(item);
                    }
                }

                #region Select last used media node

                // Matches the previous selection by paper type (TopParent), so a size node can be
                // mapped onto the rebuilt tree.
                foreach (IComboTreeItem paper in model.Media)
                {
                    if (model.SelectedMedia != null &&
                        paper.TopParent.ID == model.SelectedMedia.TopParent.ID)
                    {
                        matchingEntryFound = true;

                        model.SelectedMedia = GetSameOrBiggestPaperSizeForPaperTypeItem(model, model.SelectedMedia.ID, paper);
                    }
                }

                #endregion

                #region Select default media node

                bool wasSelectNodeChangedByUser = model.IsMediaChangedByUser || model.IsCaliChangedByUser || model.IsStandardListChangedByUser;

                // Defaults replace the previous media when it was neither read-only nor a user
                // choice in this update, or when its paper type is gone from the new list. A
                // read-only media that is still in the list is kept.
                if ((!model.SelectedMediaReadOnly && !wasSelectNodeChangedByUser) || !matchingEntryFound)
                {
                    Guid defaultPaper = _defaultEntitiesSelector.GetDefaultPaperId(_currentRegion, model.SelectedPrinter.ID);

                    model.SelectedMedia = GetDefaultMediaNode(model, defaultPaper);

                    // Passing Guid.Empty matches no paper, so GetDefaultMediaNode falls back to
                    // the first paper and its biggest size.
                    if (model.SelectedMedia == null)//If no default node found, try to get a paperType
                    {
                        model.SelectedMedia = GetDefaultMediaNode(model, Guid.Empty);
                    }
                }

                #endregion
            }
        }

        /// <summary>
        /// Rebuilds the calibration set list for the selected printer type and paper type and
        /// clears the details list. Only containers flagged IsQUARORIOCaliContainer are offered, in
        /// name-first order. The previous selection is kept when it is still listed and the default
        /// rules below allow it.
        /// </summary>
        private void PrepareCaliSets(ISystemActivationModel model)
        {
            model.CaliSets.Clear();
            model.Details.Clear();

            List<CaliContainer> calibrations = CPSystem.SystemPools.CaliContainers.GetCaliContainers(model.SelectedPrinter.ID, model.SelectedMedia.TopParent.ID, string.Empty, string.Empty).ToList();
            calibrations.Sort(new CaliContainer.CalibrationComparerQuarorioNameFirst());
            bool matchingEntryFound = false;

            foreach (CaliContainer calibration in calibrations)
            {
                if (calibration.IsQUARORIOCaliContainer)
                {
                    ComboItem item = new ComboItem(calibration.ID, calibration.Name, calibration.Description)
                    {
                        Tag = calibration
                    };

                    if (model.SelectedCaliSet != null &&
                        item.ID == model.SelectedCaliSet.ID)
                    {
                        matchingEntryFound = true;
                        // Points the selection at the rebuilt item, whose Tag is the CaliContainer
                        // that ActivateCaliSet later uses.
                        model.SelectedCaliSet = item;
                    }

                    model.CaliSets.Add(item);
                }
            }

            #region Select default caliNode

            bool wasSelectNodeChangedByUser = model.IsMediaChangedByUser || model.IsCaliChangedByUser || model.IsStandardListChangedByUser;

            // Same rule as for media. Defaults win unless the previous set was read-only or a user
            // choice and is still in the list.
            if ((!model.SelectedCaliSetReadOnly && !wasSelectNodeChangedByUser) || !matchingEntryFound)
            {
                Guid defaultCali = _defaultEntitiesSelector.GetDefaultCalibrationId(_currentRegion, model.SelectedPrinter.ID, model.SelectedMedia.TopParent.ID);

                model.SelectedCaliSet = model.CaliSets.FirstOrDefault(x => x.ID == defaultCali);

                // If the region has no listed default, and any container has an installation date
                // other than the fixed one compared here, the list is re-sorted with the
                // installation-date comparer. Its first entry is then selected, but only if that
                // container is one of the listed QUARORIO sets.
                if (model.SelectedCaliSet == null && calibrations.Any(x => x.InstallationDate != new DateTime(2000, 1, 1)))//If no default cali found check installation dates
                {
                    calibrations.Sort(new CaliContainer.CalibrationComparerInstallationDate());
                    model.SelectedCaliSet = model.CaliSets.FirstOrDefault(x => x.ID == calibrations[0].ID);
                }

                // The last fallback is the first listed set, or null when the list is empty;
                // Validate then reports the missing calibration.
                if (model.SelectedCaliSet == null)//If no default node found, try to get the first caliNode in the list
                {
                    model.SelectedCaliSet = model.CaliSets.FirstOrDefault();
                }
            }

            #endregion
        }
        /// <summary>
        /// Lists the standards or spot colors that use the selected calibration container, sorted
        /// by ParentName. An entry starts checked when it is already activated or was checked in
        /// the view before.
        /// </summary>
        private void PrepareDetails(ISystemActivationModel model)
        {
            model.Details.Clear();

            List<IDetail> details = _isStandardController ? new List<IDetail>(Pools.StdPool.DetailsUseCaliContainer(model.SelectedCaliSet.ID)) : new List<IDetail>(Pools.SpotColorPool.DetailsUseCaliContainer(model.SelectedCaliSet.ID));

            // CompareTo throws if a ParentName is null, so every detail needs a parent name.
            details.Sort((x, y) => x.ParentName.CompareTo(y.ParentName));

            foreach (IDetail detail in details)
            {
                ListItem item = new ListItem(
                           detail.ParentName + " " + detail.Version)
                {
                    Checked = detail.ActivationStatus == ActivationStatus.Activated ||
                           model.SelectedDetails.Contains(detail.ID),
                    ParentName = detail.ParentName,
                    Version = detail.Version,
                    InstallationDate = detail.InstallationDate,
                    Tag = detail
                };

                // Only details flagged IsQUARORIO are shown, and only shown items take part in
                // activation on Save.
                if (detail.IsQUARORIO)
                {
                    model.Details.Add(item);
                }
            }

            #region Select default standards if no details is to select and in later Activate details on Save

            // Defaults are preselected for standards only, and only when nothing is checked. They
            // apply either when no selection was changed by the user or when the user changed the
            // calibration set. A user change to media or to the standard list alone does not bring
            // defaults back.
            if (_isStandardController)
            {
                if (!model.Details.Any(x => x.Checked))
                {
                    bool wasSelectNodeChangedByUser = model.IsMediaChangedByUser || model.IsCaliChangedByUser || model.IsStandardListChangedByUser;

                    if ((!wasSelectNodeChangedByUser) || model.IsCaliChangedByUser)
                    {
                        PreselectDefaultDetails(model);
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Activates the printer type by the selected entry's ID, which is always a type ID. This
        /// runs for installed printers too.
        /// </summary>
        private void ActivatePrinter(IComboItem selectedPrinter)
        {
            if (selectedPrinter != null)
            {
                Factory
                    .GetPrinterTypeController()
                        .UpdateActivation(new List<Guid> { selectedPrinter.ID }, ActivationStatus.Activated);
            }
        }

        /// <summary>
        /// Called with the paper-type node (TopParent), whose Tag is the PaperTypeClass. Size nodes
        /// carry PaperSizeSettings and would fail the type check.
        /// </summary>
        private void ActivatePaper(IComboTreeItem selectedMedia)
        {
            if (selectedMedia != null &&
                selectedMedia.Tag is PaperTypeClass)
            {
                Factory
                    .GetMediaController()
                        .UpdateActivation(new List<PaperTypeClass> { selectedMedia.Tag as PaperTypeClass }, ActivationStatus.Activated);
            }
        }

        /// <summary>
        /// The Tag is the CaliContainer set in PrepareCaliSets.
        /// </summary>
        private void ActivateCaliSet(IComboItem selectedCaliSet)
        {
            if (selectedCaliSet != null &&
                selectedCaliSet.Tag != null)
            {
                Factory
                    .GetCaliContainerController()
                        .UpdateActivation(new List<CaliContainer> { selectedCaliSet.Tag as CaliContainer }, ActivationStatus.Activated);
            }
        }

        /// <summary>
        /// Checks the region's default standards for the selected printer type. Each listed version
        /// is checked by exact ParentName and Version match. The value "Latest" instead checks the
        /// entry with the newest installation date for that standard.
        /// </summary>
        private void PreselectDefaultDetails(ISystemActivationModel model)
        {
            foreach (KeyValuePair<string, IList<string>> defaultStandard in _defaultEntitiesSelector.GetDefaultStandardsAndVersions(_currentRegion, model.SelectedPrinter.ID))
            {
                foreach (string standardVersion in defaultStandard.Value)
                {
                    if (!standardVersion.Equals("Latest"))
                    {
                        model.Details
                            .Where(x => x.ParentName.Equals(defaultStandard.Key) && x.Version.Equals(standardVersion))
                                .ToList()
                                .ForEach(x => x.Checked = true);
                    }
                    else
                    {
                        // Example: if standard S has items 1.0 (installed first) and 2.0
                        // (installed later), "Latest" finds version 2.0 and checks only that item.
                        IEnumerable<ListItem> matchingItems = model.Details.Where(x => x.ParentName.Equals(defaultStandard.Key)).ToList();

                        if (matchingItems.Any())
                        {
                            string latestVersion = GetLatestDetailVersion(matchingItems);

                            model.Details
                               .Where(x => x.ParentName.Equals(defaultStandard.Key) && x.Version.Equals(latestVersion))
                                .ToList()
                                .ForEach(x => x.Checked = true);
                        }
                    }
                }
            }


        }
        /// <summary>
        /// Keeps the version of the item with the strictly latest InstallationDate, so on a tie the
        /// first item in list order wins. Empty input returns an empty string, but the only caller
        /// checks Any first.
        /// </summary>
        private string GetLatestDetailVersion(IEnumerable<ListItem> matchingItems)
        {
            var latestDetailVersion = string.Empty;
            var latestInstallationDateTime = DateTime.MinValue;

            foreach (ListItem item in matchingItems)
            {
                if (item.InstallationDate > latestInstallationDateTime)
                {
                    latestInstallationDateTime = item.InstallationDate;
                    latestDetailVersion = item.Version;
                }
            }
            return latestDetailVersion;
        }

        /// <summary>
        /// Only the listed items take part. Checked items are activated. Unchecked items go to the
        /// shared remove/deactivate handler, which gets the owner window and the references dialog.
        /// Activation happens before deactivation.
        /// </summary>
        private void ActivateDeactivateDetails(IList<ListItem> details, IQuarorioShowReferencesDialog QuarorioShowReferencesDialog)
        {
            #region Create lists to (De)activate collected details

            var lstToBeActivated = new List<IDetail>();
            var lstToBeDeactivated = new List<IDetail>();

            #endregion
            #region Grouping the details

            foreach (ListItem item in details)
            {
                if (item.Checked)
                {
                    lstToBeActivated.Add(item.Tag as IDetail);
                }
                else
                {
                    lstToBeDeactivated.Add(item.Tag as IDetail);
                }
            }

            #endregion

            if (lstToBeActivated.Count > 0)
            {
                UpdateActivation(lstToBeActivated, ActivationStatus.Activated);
            }

            if (lstToBeDeactivated.Count > 0)
            {
                var profilesDeactivated = new List<Guid>(0);
                // profilesDeactivated is a ref list that the handler may fill; it is not used
                // after the call.
                RemoveItemsActionHandler.RemoveDeactivateDetails(Factory, null, QuarorioShowReferencesDialog, _owner, lstToBeDeactivated, new List<IDetail>(), ref profilesDeactivated, null, null, null, false, false, false);
            }
        }

        /// <summary>
        /// Activates every spot color detail bound to the chosen calibration container. This list
        /// is not filtered by IsQUARORIO.
        /// </summary>
        private void ActivateSpotColors(IComboItem selectedCaliSet)
        {
            if (selectedCaliSet != null)
            {
                var lstToBeActivated = new List<IDetail>(CPSystem.SystemPools.SpotColorPool.DetailsUseCaliContainer(selectedCaliSet.ID));
                if (lstToBeActivated.Count > 0)
                {
                    UpdateActivation(lstToBeActivated, ActivationStatus.Activated);
                }
            }
        }

        /// <summary>
        /// Passes straight to the details controller from the factory.
        /// </summary>
        private void UpdateActivation(List<IDetail> details, ActivationStatus activationStatus)
        {
            Factory.GetDetailsController().UpdateActivation(details, activationStatus);
        }

        /// <summary>
        /// Finds the size with the given ID in the roll group, then in the sheet group (or in the
        /// single group). If the size is missing, or the paper has no groups (installed-printer
        /// mode), it falls back to GetDefaultMediaNode for this paper. That fallback returns the
        /// biggest size, or the paper node itself when there are no groups.
        /// </summary>
        private IComboTreeItem GetSameOrBiggestPaperSizeForPaperTypeItem(ISystemActivationModel model, Guid sizeId, IComboTreeItem paperItem)
        {
            IComboTreeItem sizeItem = null;

            if (paperItem.Items.Count == 2)
            {
                sizeItem = paperItem.Items[0].Items.FirstOrDefault(x => x.ID == sizeId);
                if (sizeItem == null)
                {
                    sizeItem = paperItem.Items[1].Items.FirstOrDefault(x => x.ID == sizeId);
                }
            }
            else if (paperItem.Items.Count == 1)
            {
                sizeItem = paperItem.Items[0].Items.FirstOrDefault(x => x.ID == sizeId);
            }

            if (sizeItem == null)
            {
                sizeItem = GetDefaultMediaNode(model, paperItem.ID);
            }

            return sizeItem;
        }

        /// <summary>
        /// Adds a header node with an empty ID under the paper, titled with the roll or sheet
        /// label, and adds the sizes below it in the width order given. The header's Tag is set
        /// only if this group holds the overall widest size; GetDefaultMediaNode uses this to
        /// choose the group.
        /// </summary>
        private static void AddPaperSizes(ComboTreeItem paperItem, Guid largestPaperId, List<PaperSizeSettings> sizes, string type)
        {
            var isRollPaperItem = new ComboTreeItem(Guid.Empty, type)
            {
                Name = string.Empty,
                Expanded = true
            };

            foreach (var settingsItem in sizes)
            {
                var setting =
                    new ComboTreeItem(settingsItem.ID, settingsItem.Name)
                    {
                        Tag = settingsItem,
                        Expanded = true
                    };

                isRollPaperItem.Items.Add(setting);

                if (settingsItem.ID == largestPaperId)
                {
                    isRollPaperItem.Tag = settingsItem;
                }
            }

            paperItem.Items.Add(isRollPaperItem);
        }
        /// <summary>
        /// Picks the paper with the given ID, or the first paper, and goes down to the last size of
        /// the group whose Tag is set. Example: roll sizes 300 and 600 and sheet size 400 make 600
        /// the widest. The roll group is tagged, so its last node, 600, is returned. With a paper
        /// that has no groups, the paper node itself is returned. With an empty media list, the
        /// result is null.
        /// </summary>
        private IComboTreeItem GetDefaultMediaNode(ISystemActivationModel model, Guid defaultPaper)
        {
            IComboTreeItem selectedMedia = model.Media.FirstOrDefault(x => x.ID == defaultPaper);

            if (selectedMedia == null && model.Media.Count > 0)
            {
                selectedMedia = model.Media.First();//default is first media
            }

            if (selectedMedia != null)
            {
                if (selectedMedia.Items.Count == 2)
                {
                    if (selectedMedia.Items[0].Tag != null)
                    {
                        selectedMedia = selectedMedia.Items[0].Items[selectedMedia.Items[0].Items.Count - 1];//take biggest roll node
                    }
                    else if (selectedMedia.Items[1].Tag != null)
                    {
                        selectedMedia = selectedMedia.Items[1].Items[selectedMedia.Items[1].Items.Count - 1];//take biggest sheet node
                    }
                }
                else if (selectedMedia.Items.Count == 1)
                {
                    selectedMedia = selectedMedia.Items[0].Items[selectedMedia.Items[0].Items.Count - 1];//take biggest node
                }
            }

            return selectedMedia;
        }

        /// <summary>
        /// Errors are rebuilt from nothing on every call. Only the first missing level, media then
        /// calibration set then details, is reported. Printer readiness is checked separately and
        /// only for a printer that is not read-only.
        /// </summary>
        private void Validate(ISystemActivationModel model)
        {
            model.Errors.Clear();

            if (model.SelectedPrinter == null)
            {
                if (!model.Errors.Contains(_noPrinterSelected))
                    model.Errors.Add(_noPrinterSelected);
            }
            else
            {
                if (!model.SelectedPrinterReadOnly && !IsPrinterNameAndConnectionValid() && !model.Errors.Contains(_printerInstanceNotReady))
                {
                    model.Errors.Add(_printerInstanceNotReady);
                }

                if (model.Media.Count == 0)
                {
                    if (!model.Errors.Contains(_noMediaForSelectedPrinterType))
                        model.Errors.Add(_noMediaForSelectedPrinterType);
                }
                else if (model.CaliSets.Count == 0)
                {
                    if (!model.Errors.Contains(_noCalisetForSelectedPrinterMedia))
                        model.Errors.Add(_noCalisetForSelectedPrinterMedia);
                }
                else if (model.Details.Count == 0)
                {
                    if (!model.Errors.Contains(_noDetailsForSelectedPrinterMediaCali))
                        model.Errors.Add(_noDetailsForSelectedPrinterMediaCali);
                }
            }
        }
        /// <summary>
        /// Runs only when the chosen container was a candidate before Save. If the linked printer
        /// calibration is outdated, the user is asked whether to calibrate. A Yes stores the
        /// printer, set and calibration IDs in CaliParams, unless the printer ID is empty. If no
        /// calibration is needed, the request flag is cleared.
        /// </summary>
        private void CheckIfCalibrationNeeded(IComboItem SelectedCaliSet)
        {
            PrinterCali selectedPrinterCali;
            if (IsCalibrationNeeded(SelectedCaliSet, out selectedPrinterCali))
            {
                string messageToDisplay = string.Format("{0}\n\n{1}",
                    Resources.DbTab_AddPrinterMediaCaliStandardDlg_AfterClickAdd_AskUserForStartCalibrationIfNeeded_QuestionTextOnMsgBox,
                    Resources.DbTab_AddPrinterMediaCaliStandardDlg_AfterClickAdd_AskUserForStartCalibrationIfNeeded_ExplanationTextOnMsgBox);

                if (MessageBox.Show(messageToDisplay,
                    Resources.DbTab_AddPrinterMediaCaliStandardDlg_AfterClickAdd_AskUserForStartCalibrationIfNeeded_TitleForMsgeBox,
                    MessageBoxButtons.YesNo, MessageBoxIcon.None) == DialogResult.Yes)
                {
                    // The variable named paperTypeId holds the selected calibration set ID, and
                    // that is what goes into CaliSetID.
                    Guid paperTypeId = SelectedCaliSet.ID;
                    // _newPrinter is non-null here, because IsCalibrationNeeded can only return
                    // true after GetPrinterCaliForSelectedCaliContainer found a calibration for
                    // _newPrinter.
                    Guid printerId = _newPrinter.PrinterID;

                    if (printerId == Guid.Empty)
                        return;

                    _caliParams.IsCalibrationNeeded = true;
                    _caliParams.SelectedPrinterID = printerId;
                    _caliParams.CaliSetID = paperTypeId;
                    _caliParams.PrinterCaliID = selectedPrinterCali.ID;
                }
            }
            else
            {
                _caliParams.IsCalibrationNeeded = false;
            }
        }
        /// <summary>
        /// A calibration is needed only when the temporary printer has a calibration linked to the
        /// selected container and that calibration is flagged outdated.
        /// </summary>
        private bool IsCalibrationNeeded(IComboItem SelectedCaliSet, out PrinterCali printerCali)
        {
            printerCali = GetPrinterCaliForSelectedCaliContainer(SelectedCaliSet);
            return printerCali != null && printerCali.CalibrationOutdated;
        }

        /// <summary>
        /// Goes through the temporary printer's calibrations and returns the first whose container
        /// detail resolves to a container with the selected set's ID. It returns null when there is
        /// no temporary printer, when the pool lookup fails, or when nothing matches.
        /// </summary>
        private PrinterCali GetPrinterCaliForSelectedCaliContainer(IComboItem SelectedCaliSet)
        {
            PrinterCali printerCaliSelected = null;
            var PrinterCaliList = new PrinterCaliColection();

            if (_newPrinter != null && CPSystem.SystemPools.PrinterCalibrationPool.GetPrinterCaliForPrinter(_newPrinter.PrinterID, out PrinterCaliList).Succeeded)
            {
                foreach (PrinterCali printerCali in PrinterCaliList)
                {
                    CaliContainer caliContainer = null;

                    if (printerCali.CaliContainerDetail != Guid.Empty)
                        caliContainer = CPSystem.SystemPools.CaliContainers.GetCaliContainerDetail(printerCali.CaliContainerDetail);

                    if (caliContainer != null && caliContainer.ID == SelectedCaliSet.ID)
                    {
                        printerCaliSelected = printerCali;
                        break;
                    }
                }
            }

            return printerCaliSelected;
        }
        #endregion

        #region Add, Remove Dialog Result Methods
        /// <summary>
        /// Saves a printer that is not installed yet, then queues activation of every selection on
        /// the thread pool and returns without waiting. A calibration prompt, if one is needed, may
        /// therefore appear while the queued activation is still running.
        /// </summary>
        private void ApplyDialogResults(ISystemActivationModel model)
        {
            /* Handling of new printer:
             * -Add the new printer if not exist
             * -before editing the PrinterType settings via printer properties dialog
             */
            if (_newPrinter != null)
            {
                // The temporary instance stops being marked as a dialog instance before it is
                // saved.
                _newPrinter.Media.IsInstanceForActivationDlg = false;
            }

            // Covers bare types and discovered network printers. The printer dialog controller is
            // used only to save _newPrinter, with saving turned on.
            if (!IsPrinterExistInSystem(model.SelectedPrinter))
            {
                IPrinterDialogController printerController =
                        Factory.GetPrinterController(_newPrinter, DialogAccessLevel.DBTAB, true);

                printerController.SetPrinterWithPrinterType(_newPrinter);
                printerController.PrepareDialogToShowFromDBTab();
                printerController.AllowToSavePrinter = true;

                printerController.Save();
            }

            bool calibrationActivated = false;

            if ((model.SelectedCaliSet != null) && (model.SelectedCaliSet.Tag != null))
            {
                // Recorded before the queued activation can change the status: true only if the
                // chosen container is still a CANDIDATE.
                calibrationActivated = ((CaliContainer)model.SelectedCaliSet.Tag).ActivationStatus == ActivationStatus.CANDIDATE;
            }

            // The queued work reads model directly; exceptions are logged and not passed on, so a
            // failed activation does not reach the dialog.
            ThreadPool.QueueUserWorkItem(data =>
            {
                try
                {
                    //Notification for disabling image classification if an activation has occured
                    CPSystem.EntityUpdate.Activation.SendActivationStartedNotification();

                    ActivatePrinter(model.SelectedPrinter);
                    // TopParent is the paper-type node, so a chosen size still activates its paper
                    // type.
                    ActivatePaper(model.SelectedMedia.TopParent);
                    ActivateCaliSet(model.SelectedCaliSet);
                    ActivateDeactivateDetails(model.Details, model.QuarorioShowReferencesDialog);

                    //Activate the spot colors once the printer type is activated for the first time
                    if (_isStandardController && IsNewPrinterType((model.SelectedPrinter).Description))
                    {
                        ActivateSpotColors(model.SelectedCaliSet);
                    }
                }
                catch (Exception ex)
                {
                    Logging.LogException(ex);
                }
                finally
                {
                    // The end notification is sent in finally, so the started notification is
                    // always matched even after an exception.
                    if (CPSystem != null && CPSystem.EntityUpdate != null)
                    {
                        //Notification for enabling image classification if an activation has been finished
                        CPSystem.EntityUpdate.Activation.SendActivationEndedNotification();
                    }
                }
            });

            // The calibration prompt is offered only for a container that was not active before
            // this Save.
            if (calibrationActivated)
            {
                CheckIfCalibrationNeeded(model.SelectedCaliSet);
            }
        }

        /// <summary>
        /// Counts installed printers whose PrinterTypeName equals the given text. It returns true
        /// for a count of 0 or 1 and false for 2 or more. The caller passes the selected entry's
        /// Description.
        /// </summary>
        private bool IsNewPrinterType(string printerName)
        {
            var printers = Pools.PrinterPool.GetAllPrinters();
            var count =0;
            foreach (var printer in printers)
            {
                 if(printerName.Equals(printer.PrinterTypeName))
                 {
                    count++; 
                 }
            }
            if(count>1)
            {
                return false;
            }
            return true;
        } 
        #endregion
    }
    #endregion
}
