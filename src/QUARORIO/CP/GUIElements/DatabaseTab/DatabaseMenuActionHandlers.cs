/*
 * Wires the database tab's menu commands to handlers through IMenuController. Init registers an
 * execute callback for each command name, plus update callbacks that enable or disable the
 * matching UI. The handlers read the selection from Selected, which is assigned from outside and
 * cleaned by SelectionChanged, and find the active page from the two tab pages. They then open
 * dialogs, wizards or export and import tasks against the pools of the CP system reached through
 * the ControllerFactory. Init must run before any command fires, since every handler uses
 * _controller. Removal and printer type deactivation run on a started Task, while the other
 * handlers run on the calling thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Controller;
using QUARORIO.CP.DatabaseTab;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.Dialogs.CaliContainers;
using QUARORIO.CP.Dialogs.Controller;
using QUARORIO.CP.Printer;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.Wizard.UploadWizard;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.UploadContainerWizard;

namespace QUARORIO.CP.GUIElements.DatabaseTab
{
    /// <summary>
    /// Commands of the database tab toolbar: expand and collapse the active page, and remove the
    /// selected media, calibration sets, standards or spot colours (items that come with the
    /// product are deactivated instead). The commands work on the selection handed in through
    /// Selected.
    /// </summary>
    public class DatabaseMenuActionHandlers
    {
        #region Constants
        /// <summary>
        /// Command names for the Database.* registrations in Init. Each of these seven names keys
        /// both an execute callback and an update callback.
        /// </summary>
        private const string DATABASE_EXPAND_STR = "Database.Expand";
        private const string DATABASE_COLLAPSE_STR = "Database.Collapse";
        private const string DATABASE_REMOVE_STR = "Database.Remove";
        private const string DATABASE_EDIT_STR = "Database.Edit";
        private const string DATABASE_DUPLICATE_STR = "Database.Duplicate";
        private const string DATABASE_EXPORT_STR = "Database.Export";
        private const string DATABASE_IMPORT_STR = "Database.Import";
        #endregion

        #region Fields
        private ControllerFactory _controller;
        private DatabaseTabPage _standardsPage;
        private DatabaseTabPage _spotColorsPage;
        /// <summary>
        /// Starts as an empty list, and the setter replaces null with an empty list. Handlers can
        /// therefore read Count on the list without a null check, though single entries may still
        /// be null until SelectionChanged runs.
        /// </summary>
        private IList<HierarchicalDataNode> _selected = new List<HierarchicalDataNode>();
        #endregion

        /// <summary>
        /// The nodes selected on the active page.
        /// </summary>
        public IList<HierarchicalDataNode> Selected
        {
            get { return _selected; }
            // A null assignment becomes an empty list, so _selected is never null for any handler.
            set { _selected = value ?? new List<HierarchicalDataNode>(); }
        }

        /// <summary>
        /// Stores the controller and both pages, then registers every command. Either page may be
        /// null; ActivePage skips a null page, so the page-dependent commands stay disabled.
        /// </summary>
        public void Init(ControllerFactory controller, DatabaseTabPage standardsPage, DatabaseTabPage spotColorsPage)
        {
            _controller = controller;
            _standardsPage = standardsPage;
            _spotColorsPage = spotColorsPage;

            IMenuController menu = controller.MenuController;
            menu.RegisterForExecuteCommand(DATABASE_EXPAND_STR, OnExpand);
            menu.RegisterForExecuteCommand(DATABASE_COLLAPSE_STR, OnCollapse);
            menu.RegisterForExecuteCommand(DATABASE_REMOVE_STR, OnRemove);
            // Expand and Collapse share one update callback: both are enabled whenever one of the
            // two pages is active.
            menu.RegisterForUpdateUI(DATABASE_EXPAND_STR, UpdateExpandCollapse);
            menu.RegisterForUpdateUI(DATABASE_COLLAPSE_STR, UpdateExpandCollapse);
            menu.RegisterForUpdateUI(DATABASE_REMOVE_STR, UpdateRemove);
            // The area-specific Remove commands all reach OnRemove. They are therefore bound by
            // the same admin-mode and single-kind check in UpdateRemove, whichever area raised
            // them.
            foreach (string area in new string[] { "Standard", "SpotColor", "Papers", "CaliContainer" })
                menu.RegisterForExecuteCommand(area + ".Remove", OnRemove);
            menu.RegisterForExecuteCommand(DATABASE_EDIT_STR, OnEdit);
            menu.RegisterForExecuteCommand("Standard.Properties", OnEdit);
            menu.RegisterForExecuteCommand("SpotColor.Properties", OnEdit);
            // These lambdas read SelectedNode when the command fires, not at registration. The
            // is-checks also rule out null, because SelectedNode is null unless exactly one node
            // with a Tag is selected.
            menu.RegisterForExecuteCommand("Standard.TDProperties", (s, e) => { if (SelectedNode is StandardNode) ShowStandardDialog(_controller.StandardDialog.EditTDStandard(SelectedNode.Tag.ID, SelectedNode.Tag.ID2, false)); });
            menu.RegisterForExecuteCommand(DATABASE_DUPLICATE_STR, OnDuplicate);
            menu.RegisterForExecuteCommand("Standard.Duplicate", OnDuplicate);
            // SelectedCaliSetId is Guid.Empty unless a calibration set node is the single
            // selection. A new standard is therefore tied to a set only when one is selected.
            menu.RegisterForExecuteCommand("Standard.Add", (s, e) => ShowStandardDialog(_controller.StandardDialog.CreateNewStandard(false, SelectedCaliSetId)));
            menu.RegisterForExecuteCommand("Standard.AddMcp", (s, e) => ShowStandardDialog(_controller.StandardDialog.CreateNewMCPStandard(false)));
            menu.RegisterForExecuteCommand("Standard.TDAddQUARORIO", (s, e) => ShowStandardDialog(_controller.StandardDialog.CreateTDNewQuarorioStandard(false, SelectedCaliSetId)));
            // A fresh spot colour from the pool opens as new, at Manager level and with Guid.Empty
            // as the detail ID.
            menu.RegisterForExecuteCommand("SpotColor.Add", (s, e) => ShowSpotColorDialog(_controller.CPSystem.SystemPools.SpotColorPool.CreateSpotColor(), Guid.Empty, DialogAccessLevel.Manager, true));
            // A new random ID has no paper in the pool. ShowPaperDialog then sees a null paper and
            // passes an empty name and priority 0.
            menu.RegisterForExecuteCommand("Papers.Add", (s, e) => ShowPaperDialog(Guid.NewGuid(), false, Localized.Resources.Properties.Resources.Dialogs_Papers_NewPaper));
            menu.RegisterForExecuteCommand("Papers.Properties", (s, e) => { if (SelectedNode is MediaNode) ShowPaperDialog(SelectedNode.Tag.ID, false, Localized.Resources.Properties.Resources.Dialogs_Papers_PaperProperties); });
            menu.RegisterForExecuteCommand("Papers.Duplicate", (s, e) => { if (SelectedNode is MediaNode) ShowPaperDialog(SelectedNode.Tag.ID, true, Localized.Resources.Properties.Resources.Dialogs_Papers_Duplicate); });
            // Without a selected medium the ID is Guid.Empty, which AddPaperSize treats as adding
            // a size without assigning it to a paper.
            menu.RegisterForExecuteCommand("Papers.Sizes", (s, e) => AddPaperSize(SelectedNode is MediaNode ? SelectedNode.Tag.ID : Guid.Empty));
            // The advanced settings need the printer type too, so the medium must sit directly
            // under a printer node; otherwise the command does nothing.
            menu.RegisterForExecuteCommand("Papers.Advanced", (s, e) => { if (SelectedNode is MediaNode && SelectedNode.Parent is PrinterNode) ShowAdvancedPaper(SelectedNode.Parent.Tag.ID, SelectedNode.Tag.ID); });
            menu.RegisterForExecuteCommand("CaliContainer.Properties", (s, e) => { if (SelectedNode is CaliSetNode) EditCaliContainer(SelectedNode.Tag.ID, false); });
            menu.RegisterForExecuteCommand("CaliContainer.Duplicate", (s, e) => { if (SelectedNode is CaliSetNode) EditCaliContainer(SelectedNode.Tag.ID, true); });
            // A newly constructed, empty CaliContainer opens at Manager level as new and not as a
            // duplicate.
            menu.RegisterForExecuteCommand("CaliContainer.Add", (s, e) => ShowCaliContainerDialog(new CaliContainer(), DialogAccessLevel.Manager, true, false));
            menu.RegisterForExecuteCommand("CaliContainer.StartCaliCreationWizard", (s, e) => StartCaliCreationWizard());
            // The iteration is looked up by the node's ID2, not its ID, and the wizard is shown
            // over the active form.
            menu.RegisterForExecuteCommand("SpotColor.Optimize", (s, e) => { if (SelectedNode is SpotColorNode) ControlFactory.ShowSpotColorIterationWizard(_controller.GetSpotColorIteration(SelectedNode.Tag.ID2), Form.ActiveForm); });
            menu.RegisterForExecuteCommand("SpotColor.Duplicate", (s, e) => { if (SelectedNode is SpotColorNode) DuplicateSpotColor(SelectedNode.Tag.ID, SelectedNode.Tag.ID2); });
            // Edit is enabled only for exactly one standard or spot colour node on an active page.
            // OnEdit repeats these checks itself, because Standard.Properties and
            // SpotColor.Properties reach it without this callback.
            menu.RegisterForUpdateUI(DATABASE_EDIT_STR, uiStruct => uiStruct.Enabled = ActivePage != null && (SelectedNode is StandardNode || SelectedNode is SpotColorNode));
            menu.RegisterForUpdateUI(DATABASE_DUPLICATE_STR, uiStruct => uiStruct.Enabled = ActivePage != null && SelectedNode is StandardNode);

            menu.RegisterForExecuteCommand(DATABASE_EXPORT_STR, OnExport);
            menu.RegisterForExecuteCommand(DATABASE_IMPORT_STR, OnImport);
            menu.RegisterForUpdateUI(DATABASE_EXPORT_STR, UpdateExport);
            // Import needs only an active page and admin mode. The selection does not matter,
            // because OnImport falls back to standards or spot colours by page.
            menu.RegisterForUpdateUI(DATABASE_IMPORT_STR, uiStruct => uiStruct.Enabled = ActivePage != null && _controller.CPSystem.AdminMode);
            // The area Export commands check only the kind of the first node. OnExport then reruns
            // UpdateExport, so admin mode, same kind and the single-medium rule still apply.
            menu.RegisterForExecuteCommand("Standard.Export", (s, e) => { if (_selected.Count > 0 && _selected[0] is StandardNode) OnExport(s, e); });
            menu.RegisterForExecuteCommand("SpotColor.Export", (s, e) => { if (_selected.Count > 0 && _selected[0] is SpotColorNode) OnExport(s, e); });
            menu.RegisterForExecuteCommand("Papers.Export", (s, e) => { if (_selected.Count > 0 && _selected[0] is MediaNode) OnExport(s, e); });
            menu.RegisterForExecuteCommand("CaliContainer.Export", (s, e) => { if (_selected.Count > 0 && _selected[0] is CaliSetNode) OnExport(s, e); });
            // Area imports pick the task kind directly and bypass OnImport's page logic.
            // ImportItems still checks admin mode.
            menu.RegisterForExecuteCommand("Standard.Import", (s, e) => ImportItems(typeof(StandardNode)));
            menu.RegisterForExecuteCommand("SpotColor.Import", (s, e) => ImportItems(typeof(SpotColorNode)));
            menu.RegisterForExecuteCommand("Papers.Import", (s, e) => ImportItems(typeof(MediaNode)));
            menu.RegisterForExecuteCommand("CaliContainer.Import", (s, e) => ImportItems(typeof(CaliSetNode)));
            menu.RegisterForExecuteCommand("Standard.Upload", (s, e) => Upload(GUIControlingType.standard, typeof(StandardNode)));
            menu.RegisterForExecuteCommand("SpotColor.Upload", (s, e) => Upload(GUIControlingType.spotColor, typeof(SpotColorNode)));
            // Upload is enabled when the first selected node is a standard or spot colour. Upload
            // itself keeps only nodes of the requested type, so a mixed selection uploads just the
            // matching ones.
            menu.RegisterForUpdateUI("Database.Upload", uiStruct => uiStruct.Enabled = ActivePage != null && _selected.Count > 0 && (_selected[0] is StandardNode || _selected[0] is SpotColorNode));
            // Any selection whose first node is not a spot colour goes to the standard upload,
            // including an empty selection. That upload returns early when no standard nodes are
            // selected.
            menu.RegisterForExecuteCommand("Database.Upload", (s, e) => { if (_selected.Count > 0 && _selected[0] is SpotColorNode) Upload(GUIControlingType.spotColor, typeof(SpotColorNode)); else Upload(GUIControlingType.standard, typeof(StandardNode)); });
            // With a medium selected, its parent printer node is used. Any other node is used only
            // if it is a printer node; otherwise null reaches AddPrinterType and the dialog opens
            // without a fixed node.
            menu.RegisterForExecuteCommand("Papers.AddQUARORIO", (s, e) => AddPrinterType(SelectedNode is MediaNode ? SelectedNode.Parent as PrinterNode : SelectedNode as PrinterNode));
            // Here the parent of a calibration set is passed whatever its kind, and any other
            // single node is passed as is.
            menu.RegisterForExecuteCommand("CaliContainer.AddQUARORIO", (s, e) => AddPrinterType(SelectedNode is CaliSetNode ? SelectedNode.Parent : SelectedNode));
            // The standard and spot colour variants set the standards flag explicitly. The
            // one-argument overload used elsewhere derives it from the active page instead.
            menu.RegisterForExecuteCommand("Standard.AddQUARORIO", (s, e) => AddPrinterType(SelectedNode is StandardNode ? SelectedNode.Parent : SelectedNode, true));
            menu.RegisterForExecuteCommand("SpotColor.AddQUARORIO", (s, e) => AddPrinterType(SelectedNode is SpotColorNode ? SelectedNode.Parent : SelectedNode, false));
            menu.RegisterForExecuteCommand("Papers.ImportEmx", (s, e) => ImportEmx(SelectedNode is MediaNode ? SelectedNode.Parent as PrinterNode : SelectedNode as PrinterNode));
            menu.RegisterForExecuteCommand("PrinterTypes.Add", (s, e) => AddPrinterType(SelectedNode as PrinterNode));
            menu.RegisterForExecuteCommand("PrinterTypes.Deactivate", OnDeactivatePrinterType);
        }

        /// <summary>
        /// The one node selected on the active page (null when none or several are).
        /// </summary>
        private HierarchicalDataNode SelectedNode
        {
            // Example: two selected nodes give null, and so does one node whose Tag is null. Every
            // SelectedNode is X check is then false, so single-node commands do nothing.
            get { return _selected.Count == 1 && _selected[0].Tag != null ? _selected[0] : null; }
        }

        /// <summary>
        /// The calibration set a new standard is created for: the selected one, else none.
        /// </summary>
        private Guid SelectedCaliSetId
        {
            // Tag.ID is read only after the is-check passed, which implies a single selection with
            // a non-null Tag.
            get { return SelectedNode is CaliSetNode ? SelectedNode.Tag.ID : Guid.Empty; }
        }

        /// <summary>
        /// Drops selected nodes that are no longer part of the active page.
        /// </summary>
        public void SelectionChanged()
        {
            // Builds a new list that keeps the order of the remaining nodes and removes null
            // entries and AddMoreNode entries. A list the caller passed in through Selected is not
            // modified.
            _selected = _selected.Where(n => n != null && !(n is AddMoreNode)).ToList();
        }

        /// <summary>
        /// The standards page wins if both report Active. Null when neither is active, which
        /// disables every command that checks ActivePage.
        /// </summary>
        private DatabaseTabPage ActivePage
        {
            get
            {
                if (_standardsPage != null && _standardsPage.Active)
                {
                    return _standardsPage;
                }
                if (_spotColorsPage != null && _spotColorsPage.Active)
                {
                    return _spotColorsPage;
                }
                return null;
            }
        }

        #region Expand / collapse
        private void UpdateExpandCollapse(UpdateUIStruct uiStruct)
        {
            uiStruct.Enabled = ActivePage != null;
        }

        private void OnExpand(object sender, EventArgs e)
        {
            DatabaseTabPage page = ActivePage;
            if (page != null)
            {
                page.ExpandCollapseAll(true);
            }
        }

        private void OnCollapse(object sender, EventArgs e)
        {
            DatabaseTabPage page = ActivePage;
            if (page != null)
            {
                page.ExpandCollapseAll(false);
            }
        }
        #endregion

        #region Edit / duplicate
        /// <summary>
        /// Opens the dialog of the selected standard or spot colour; the dialog stores the changes
        /// on OK and sets its own access level (read-only outside admin mode).
        /// </summary>
        private void OnEdit(object sender, EventArgs e)
        {
            // On an inactive tab node stays null, so neither branch runs.
            HierarchicalDataNode node = ActivePage != null ? SelectedNode : null;
            if (node is StandardNode)
            {
                ShowStandardDialog(_controller.StandardDialog.EditStandard(node.Tag.ID, node.Tag.ID2));
            }
            else if (node is SpotColorNode)
            {
                // Asks for a copy by the node's ID and detail ID2. A null copy ends the command
                // without a dialog.
                SpotColor spotColor = _controller.CPSystem.SystemPools.SpotColorPool.GetSpotColorCopy(node.Tag.ID, node.Tag.ID2, false);
                if (spotColor == null)
                {
                    return;
                }
                // Outside admin mode the dialog opens read-only; the detail ID is passed so the
                // dialog opens on that detail.
                ShowSpotColorDialog(spotColor, node.Tag.ID2, _controller.CPSystem.AdminMode ? DialogAccessLevel.Manager : DialogAccessLevel.ReadOnly, false);
            }
        }

        private void ShowSpotColorDialog(SpotColor spotColor, Guid spotColorDetailID, DialogAccessLevel accessLevel, bool isNew, bool duplicate = false)
        {
            // Every caller shares this controller setup and varies only the colour, detail ID,
            // access level, new flag and duplicate flag. The spot colour files path comes from the
            // application settings.
            SpotColorDialogController spotColorController = new SpotColorDialogController(_controller, spotColor, spotColorDetailID, null, Guid.Empty,
                accessLevel, false, isNew, Properties.Settings.Default.Default_SpotColors_Files_Path);
            // A duplicate works on its own copy of the spot colour file.
            spotColorController.IsDuplicated = duplicate;
            // The dialog is disposed once ShowDialog returns. Its result is not read here, so any
            // saving happens inside the dialog and its controller.
            using (SpotColorDialog dialog = new SpotColorDialog())
            {
                dialog.Init(spotColorController);
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// A copy of the selected spot colour with the selected detail, opened as a new
        /// spot colour at Manager level.
        /// </summary>
        private void DuplicateSpotColor(Guid spotColorID, Guid detailID)
        {
            SpotColor copy = _controller.CPSystem.SystemPools.SpotColorPool.GetSpotColorCopy(spotColorID, detailID, false);
            if (copy != null)
            {
                // The dialog gives the duplicate a new spot colour ID on save; its detail gets its own here.
                copy.ChangeDetailID(copy.GetFirstDetail().ID, _controller.CPSystem.SystemPools.CaliContainers);
                // Guid.Empty as the detail ID, with isNew and duplicate both true, opens the copy
                // as a new spot colour.
                ShowSpotColorDialog(copy, Guid.Empty, DialogAccessLevel.Manager, true, true);
            }
        }

        /// <summary>
        /// The creation wizard for the printer type and medium of the selected node (a printer
        /// type alone: the printer's loaded medium).
        /// </summary>
        private void StartCaliCreationWizard()
        {
            // Walks up from the selection: a calibration set is replaced by its parent, and a
            // medium by its parent. Example: a set under medium M under printer P starts the
            // wizard with P and M; a selected printer P gives P and Guid.Empty; no selection gives
            // two Guid.Empty values.
            HierarchicalDataNode node = SelectedNode;
            if (node is CaliSetNode)
            {
                node = node.Parent;
            }
            Guid paperTypeID = node is MediaNode ? node.Tag.ID : Guid.Empty;
            if (node is MediaNode)
            {
                node = node.Parent;
            }
            Guid printerTypeID = node is PrinterNode && node.Tag != null ? node.Tag.ID : Guid.Empty;
            CalibrationStartForActionHandlers.StartCaliCreationWizard(printerTypeID, paperTypeID, _controller.CPSystem, false);
        }

        /// <summary>
        /// Uploads the selected standards or spot colours (id and detail ids) through the upload
        /// wizard; without a selection nothing is uploaded.
        /// </summary>
        private void Upload(GUIControlingType type, Type nodeType)
        {
            Dictionary<Guid, List<Guid>> ids = new Dictionary<Guid, List<Guid>>();
            // Only nodes of exactly nodeType count, because GetType is compared for equality
            // rather than tested with is. Nodes of other kinds and nodes without a Tag are
            // skipped.
            foreach (HierarchicalDataNode node in _selected.Where(n => n != null && n.Tag != null && n.GetType() == nodeType))
            {
                // Groups detail IDs under their parent ID. Example: details D1 and D2 of standard
                // S and detail D3 of T give S→[D1, D2] and T→[D3].
                if (!ids.ContainsKey(node.Tag.ID))
                    ids.Add(node.Tag.ID, new List<Guid>());
                ids[node.Tag.ID].Add(node.Tag.ID2);
            }
            if (ids.Count == 0)
                return;
            // The type decides which selection property the model carries; the other one stays
            // unset.
            UploadContainerWizardModel model = new UploadContainerWizardModel { EntityType = type };
            if (type == GUIControlingType.standard)
                model.SelectedStandards = ids;
            else
                model.SelectedSpotColors = ids;
            using (UploadContainerWizard wizard = new UploadContainerWizard(_controller.GetUploadController(model)))
            {
                wizard.ShowDialog(Form.ActiveForm);
            }
        }

        /// <summary>
        /// Imports the media and calibration sets of an EMX file through the model of the selected
        /// printer type (only models that read EMX files do).
        /// </summary>
        private void ImportEmx(PrinterNode node)
        {
            // The command stops silently when there is no tagged printer node or when the model's
            // capabilities do not implement IEmxFileManager.
            IEmxFileManager emxManager = node != null && node.Tag != null ? _controller.CPSystem.SystemPools.PrinterTypePool.GetPrinterModelCapabilities(node.Tag.ID) as IEmxFileManager : null;
            if (emxManager == null)
                return;
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "EMX (*.emx)|*.emx" })
            {
                if (dialog.ShowDialog(Form.ActiveForm) != DialogResult.OK)
                    return;
                // Only failures are reported, with the result's user message; a successful import
                // shows nothing.
                IQuarorioResult result = emxManager.ImportEmx(_controller.CPSystem, dialog.FileName);
                if (!result.Succeeded)
                    MessageBox.Show(result.UserMessage);
            }
        }

        private void OnDuplicate(object sender, EventArgs e)
        {
            // Only standards can be duplicated here; spot colours use the separate
            // SpotColor.Duplicate command.
            HierarchicalDataNode node = ActivePage != null ? SelectedNode : null;
            if (node is StandardNode)
            {
                ShowStandardDialog(_controller.StandardDialog.CreateDuplicateStandard(node.Tag.ID, node.Tag.ID2, false));
            }
        }

        /// <summary>
        /// Opens the paper dialog on the given paper (a new ID: a new paper; duplicate: a copy of
        /// it) for the printer type of the selected media node; the dialog stores it on OK.
        /// </summary>
        private void ShowPaperDialog(Guid paperID, bool duplicate, string title)
        {
            // The paper may be null, for example for a new random ID. The dialog then gets an
            // empty name and priority 0.
            PaperTypeClass paper = _controller.CPSystem.SystemPools.PaperPool.GetPaperType(paperID);
            // The printer type comes from the selected medium's parent. It is Guid.Empty unless a
            // medium with a tagged parent is the single selection.
            Guid printerTypeID = SelectedNode is MediaNode && SelectedNode.Parent != null && SelectedNode.Parent.Tag != null ? SelectedNode.Parent.Tag.ID : Guid.Empty;
            DialogAccessLevel accessLevel = _controller.CPSystem.AdminMode ? DialogAccessLevel.Manager : DialogAccessLevel.ReadOnly;
            // The same paper properties controller serves new, edit and duplicate. The duplicate
            // flag and the title tell the dialog which case it is.
            using (SystemSettings.PaperPropertiesDialog dialog = new SystemSettings.PaperPropertiesDialog(_controller.GetPaperProperties(accessLevel, false), paperID,
                paper == null ? string.Empty : paper.Name, paper == null ? 0 : paper.Priority, duplicate, title, printerTypeID))
            {
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Adds a user defined size as the printer dialog does; with a paper selected the size is
        /// also assigned to it.
        /// </summary>
        private void AddPaperSize(Guid paperID)
        {
            DialogAccessLevel accessLevel = _controller.CPSystem.AdminMode ? DialogAccessLevel.Manager : DialogAccessLevel.ReadOnly;
            // Guid.Empty picks the controller overload without a paper, so the size goes only into
            // the general list.
            IMediaSizeDialogController sizeController = paperID == Guid.Empty ? _controller.GetMediaSize(accessLevel) : _controller.GetMediaSize(paperID, accessLevel);
            SystemSettings.AddRemovePaperSizesDialog dialog = new SystemSettings.AddRemovePaperSizesDialog();
            dialog.Init(sizeController);
            // The new size is assigned to the paper only on OK and only when a paper was given.
            if (dialog.ShowDialog(Form.ActiveForm) == DialogResult.OK && paperID != Guid.Empty)
            {
                sizeController.UpdateMediaSizes(dialog.NewSize);
            }
        }

        /// <summary>
        /// The advanced (printer specific) settings of the selected paper for its printer type.
        /// </summary>
        private void ShowAdvancedPaper(Guid printerTypeID, Guid paperID)
        {
            // A missing paper passes an empty name; the printer type and paper IDs are still
            // handed to the advanced media controller.
            PaperTypeClass paper = _controller.CPSystem.SystemPools.PaperPool.GetPaperType(paperID);
            DialogAccessLevel accessLevel = _controller.CPSystem.AdminMode ? DialogAccessLevel.Manager : DialogAccessLevel.ReadOnly;
            using (SystemSettings.AdvancedMediaProperties dialog = new SystemSettings.AdvancedMediaProperties())
            {
                dialog.Init(_controller.GetAdvancedMedia(printerTypeID, paperID, paper == null ? string.Empty : paper.Name, false, accessLevel));
                dialog.ShowDialog(Form.ActiveForm);
            }
        }

        /// <summary>
        /// Opens the calibration set dialog on a copy of the pooled set: read-only unless in admin
        /// mode and not a QUARORIO set; a duplicate is a new set (new IDs, own creator, "copy of"
        /// version) at Manager level, as for standards.
        /// </summary>
        private void EditCaliContainer(Guid caliContainerID, bool duplicate)
        {
            // With no pooled set for this ID, the command ends without a dialog.
            CaliContainer pooled = _controller.CPSystem.SystemPools.CaliContainers.Get(caliContainerID);
            if (pooled == null)
            {
                return;
            }
            if (duplicate)
            {
                // The copy has its Creator cleared and opens as a new set at Manager level,
                // whatever the admin mode.
                CaliContainer copy = pooled.Copy();
                copy.Creator = Guid.Empty;
                ShowCaliContainerDialog(copy, DialogAccessLevel.Manager, true, true);
            }
            else
            {
                // Edits go to a new CaliContainer built from the pooled one, so the pool changes
                // only when ShowCaliContainerDialog stores the result. QUARORIO sets stay
                // read-only even in admin mode.
                ShowCaliContainerDialog(new CaliContainer(pooled), !pooled.IsQUARORIOCaliContainer && _controller.CPSystem.AdminMode ? DialogAccessLevel.Manager : DialogAccessLevel.ReadOnly, false, false);
            }
        }

        /// <summary>
        /// Shows the calibration set dialog; on OK (not read-only) the saved set is stored in the
        /// pool and the standards and spot colours that use it are refreshed.
        /// </summary>
        private void ShowCaliContainerDialog(CaliContainer caliContainer, DialogAccessLevel accessLevel, bool isNew, bool duplicate)
        {
            ICaliContainerDialog caliController = _controller.CreateCaliContainerDialogController(accessLevel, false);
            caliController.Container = caliContainer;
            if (duplicate)
            {
                // Duplicates use InitDuplicate instead of Init. Their version string is computed
                // from every set now in the pool, so it can differ from all of them.
                caliController.InitDuplicate(true);
                caliContainer.Version = caliController.GetVersionString(_controller.CPSystem.SystemPools.CaliContainers.Get());
            }
            else
            {
                caliController.Init(isNew);
            }
            using (QuarorioNewCaliContainerDialog dialog = new QuarorioNewCaliContainerDialog())
            {
                dialog.Init(caliController, null, isNew);
                // A read-only dialog never writes back, even when it closes with OK.
                if (dialog.ShowDialog() != DialogResult.OK || accessLevel == DialogAccessLevel.ReadOnly)
                {
                    return;
                }
                // Stores the dialog's container, not the one passed in. On failure the message is
                // shown and the standards and spot colours are not rechecked.
                IQuarorioResult result = _controller.CPSystem.SystemPools.CaliContainers.Set(dialog.CaliContainer);
                if (!result.Succeeded)
                {
                    MessageBox.Show(result.UserMessage);
                    return;
                }
                // Runs only after a successful store, so both rechecks see the saved set.
                caliController.CheckStandardCalis();
                caliController.CheckSpotColorCalis();
            }
        }

        private static void ShowStandardDialog(StandardDialogController standardController)
        {
            // The controller and the dialog are both disposed when the dialog closes, the dialog
            // first.
            using (standardController)
            using (QUARORIOStandardSettingsDialog dialog = new QUARORIOStandardSettingsDialog())
            {
                dialog.Init(standardController);
                dialog.ShowDialog();
            }
        }
        #endregion

        #region Export / import
        /// <summary>
        /// Admin mode only (as for strips), and only for one kind of exportable node: standards or
        /// spot colours (several), a medium or a calibration set (one, the engine task holds one).
        /// </summary>
        private void UpdateExport(UpdateUIStruct uiStruct)
        {
            // Example: three standard nodes pass. A standard mixed with a spot colour fails the
            // same-type check, two media fail the Count == 1 rule, and any node with a null Tag
            // fails.
            uiStruct.Enabled = ActivePage != null && _controller.CPSystem.AdminMode && _selected.Count > 0
                && _selected.All(n => n.GetType() == _selected[0].GetType() && n.Tag != null)
                && (_selected[0] is StandardNode || _selected[0] is SpotColorNode
                    || (_selected.Count == 1 && (_selected[0] is MediaNode || _selected[0] is CaliSetNode)));
        }

        /// <summary>
        /// Exports the selection with the engine's task for its kind: standards and spot colours as
        /// export copies restricted to the selected details, a medium or a calibration set as is.
        /// </summary>
        private void OnExport(object sender, EventArgs e)
        {
            // Reruns the update check, because the area Export commands call this method directly
            // and the menu may not have checked.
            UpdateUIStruct check = new UpdateUIStruct(false, false, string.Empty);
            UpdateExport(check);
            if (!check.Enabled)
            {
                return;
            }

            ICPSystemPools pools = _controller.CPSystem.SystemPools;
            IExportImportEngine engine = _controller.CPSystem.ExportImportEngine;
            if (_selected[0] is StandardNode)
            {
                List<QUARORIO.CP.Standard.Standard> standards = new List<QUARORIO.CP.Standard.Standard>();
                // Nodes are grouped by parent ID, so each standard is exported once, restricted to
                // the details selected for it. Example: (S, D1) and (S, D2) give one copy of S
                // with D1 and D2, while a lone node with ID2 Guid.Empty gives the whole standard.
                // If a group mixes both, the detail IDs win.
                foreach (IGrouping<Guid, HierarchicalDataNode> group in _selected.GroupBy(n => n.Tag.ID))
                {
                    List<Guid> detailIds = group.Select(n => n.Tag.ID2).Where(id => id != Guid.Empty).Distinct().ToList();
                    QUARORIO.CP.Standard.Standard standard = detailIds.Count > 0
                        ? pools.StdPool.GetRestrictedStandardCopy(group.Key, detailIds, true)
                        : pools.StdPool.GetStandardCopy(group.Key, true);
                    // Standards missing from the pool are skipped; if all of them are missing,
                    // nothing is exported.
                    if (standard != null)
                    {
                        standards.Add(standard);
                    }
                }
                if (standards.Count == 0)
                {
                    return;
                }
                IExportImportStandard task = engine.CreateExportImportStandard();
                task.Standards = standards;
                // For every kind here, the name of the first exported item is the third argument
                // to ExportTask.
                WorkflowActionHandler.ExportTask(_controller.CPSystem, task, standards[0].Name);
            }
            else if (_selected[0] is SpotColorNode)
            {
                List<SpotColor> spotColors = new List<SpotColor>();
                foreach (IGrouping<Guid, HierarchicalDataNode> group in _selected.GroupBy(n => n.Tag.ID))
                {
                    List<Guid> detailIds = group.Select(n => n.Tag.ID2).Where(id => id != Guid.Empty).Distinct().ToList();
                    // Same grouping as for standards. With no detail IDs, the overload is called
                    // with Guid.Empty as the detail.
                    SpotColor spotColor = detailIds.Count > 0
                        ? pools.SpotColorPool.GetSpotColorCopy(group.Key, detailIds, true)
                        : pools.SpotColorPool.GetSpotColorCopy(group.Key, Guid.Empty, true);
                    if (spotColor != null)
                    {
                        spotColors.Add(spotColor);
                    }
                }
                if (spotColors.Count == 0)
                {
                    return;
                }
                IExportImportSpot task = engine.CreateExportImportSpot();
                task.SpotColors = spotColors;
                WorkflowActionHandler.ExportTask(_controller.CPSystem, task, spotColors[0].Name);
            }
            else if (_selected[0] is MediaNode)
            {
                // UpdateExport allows only one medium or calibration set, so index 0 is the whole
                // selection.
                PaperTypeClass media = pools.PaperPool.GetPaperType(_selected[0].Tag.ID);
                if (media == null)
                {
                    return;
                }
                IExportImportMedia task = engine.CreateExportImportMedia();
                task.Media = media;
                WorkflowActionHandler.ExportTask(_controller.CPSystem, task, media.Name);
            }
            else if (_selected[0] is CaliSetNode)
            {
                CaliContainer caliContainer = pools.CaliContainers.Get(_selected[0].Tag.ID);
                if (caliContainer == null)
                {
                    return;
                }
                IExportImportCaliSets task = engine.CreateExportImportCaliSets();
                task.CaliContainer = caliContainer;
                WorkflowActionHandler.ExportTask(_controller.CPSystem, task, caliContainer.Name);
            }
        }

        /// <summary>
        /// Database.Import: spot colours on the spot colour page; on the standards page the kind of
        /// the selected node (medium, calibration set), else standards.
        /// </summary>
        private void OnImport(object sender, EventArgs e)
        {
            DatabaseTabPage page = ActivePage;
            if (page == null)
            {
                return;
            }
            // The page reference decides spot colours. On the standards page, a first selected
            // medium or calibration set chooses that kind, and anything else imports standards.
            if (page == _spotColorsPage)
            {
                ImportItems(typeof(SpotColorNode));
            }
            else if (_selected.Count > 0 && (_selected[0] is MediaNode || _selected[0] is CaliSetNode))
            {
                ImportItems(_selected[0].GetType());
            }
            else
            {
                ImportItems(typeof(StandardNode));
            }
        }

        /// <summary>
        /// Admin mode only (as for strips): picks the file, then the progress dialog runs the
        /// engine's import for the kind; the engine stores the imported elements through the pools.
        /// </summary>
        private void ImportItems(Type nodeType)
        {
            // Checked here as well as in the Import update callback, because the area Import
            // commands reach this method directly.
            if (!_controller.CPSystem.AdminMode)
            {
                return;
            }
            IExportImportEngine engine = _controller.CPSystem.ExportImportEngine;
            // Any type not matched below, including StandardNode, gets the standard task.
            IExportImportTask task;
            if (nodeType == typeof(SpotColorNode))
            {
                task = engine.CreateExportImportSpot();
            }
            else if (nodeType == typeof(MediaNode))
            {
                task = engine.CreateExportImportMedia();
            }
            else if (nodeType == typeof(CaliSetNode))
            {
                task = engine.CreateExportImportCaliSets();
            }
            else
            {
                task = engine.CreateExportImportStandard();
            }

            WorkflowActionHandler.ImportTask(_controller.CPSystem, task);
        }
        #endregion

        #region Printer types
        /// <summary>
        /// The activation dialog: for the selected printer type, medium or calibration set (the
        /// dialog fixes these) its media, calibration sets and standards or spot colours; without
        /// one, a new printer of a type to choose.
        /// </summary>
        private void AddPrinterType(HierarchicalDataNode node)
        {
            // Derives standards from the page: true on the standards page or when no page is
            // active, and false only on the spot colour page.
            AddPrinterType(node, ActivePage != _spotColorsPage);
        }

        private void AddPrinterType(HierarchicalDataNode node, bool standards)
        {
            using (SystemActivationDialog dialog = new SystemActivationDialog(standards))
            {
                // The controller gets DialogAccessLevel.Add and the active form as owner. Init
                // fills the dialog with a new model, the default entity selector and the given
                // node, which may be null.
                SystemActivationController controller = new SystemActivationController(_controller, Form.ActiveForm, standards, DialogAccessLevel.Add);
                controller.Init(dialog, new SystemActivationModel(), new global::CPTools.Controller.SystemActivationDialog.DefaultEntitiesSelectorXml(), node);
                // Calibration starts only when the dialog ends with OK and the controller reports
                // that one is needed.
                if (dialog.ShowDialog(Form.ActiveForm) == DialogResult.OK && controller.CaliParams.IsCalibrationNeeded)
                {
                    CalibrationStartForActionHandlers.StartCalibration(controller.CaliParams, _controller.CPSystem);
                }
            }
        }

        private void OnDeactivatePrinterType(object sender, EventArgs e)
        {
            // Only a single selected printer node proceeds.
            PrinterNode node = SelectedNode as PrinterNode;
            if (node == null)
            {
                return;
            }

            // The owner and the ID list are captured before the task starts, so the worker never
            // reads Form.ActiveForm or the selection itself.
            IWin32Window owner = Form.ActiveForm;
            List<Guid> printerTypes = new List<Guid> { node.Tag.ID };
            Task deactivateTask = new Task(() => RemoveItemsActionHandler.RemoveDeactivatePrinterTypes(_controller, new ProgressDialog(ProgressBarStyle.Marquee, false),
                new QuarorioShowReferencesDialog(), owner, null, printerTypes));
            // Started and not awaited, so the handler returns at once while the deactivation and
            // its marquee progress dialog run.
            deactivateTask.Start();
        }
        #endregion

        #region Remove
        /// <summary>
        /// Admin mode only, and only for one kind of node: media, calibration sets, standards or
        /// spot colours. Printer types are removed on the output tab.
        /// </summary>
        private void UpdateRemove(UpdateUIStruct uiStruct)
        {
            // Example: two calibration sets pass. A printer node in first place fails, and a
            // calibration set mixed with a standard fails the same-type check.
            uiStruct.Enabled = ActivePage != null && _controller.CPSystem.AdminMode && _selected.Count > 0
                && !(_selected[0] is PrinterNode)
                && _selected.All(n => n.GetType() == _selected[0].GetType() && n.Tag != null);
        }

        private void OnRemove(object sender, EventArgs e)
        {
            // Reruns the update check, because the area Remove commands reach OnRemove directly.
            UpdateUIStruct check = new UpdateUIStruct(false, false, string.Empty);
            UpdateRemove(check);
            if (!check.Enabled)
            {
                return;
            }

            // Copies the selection, so a later Selected assignment does not change what the worker
            // removes.
            List<HierarchicalDataNode> nodes = new List<HierarchicalDataNode>(_selected);
            IWin32Window owner = Form.ActiveForm;
            ICPSystemPools pools = _controller.CPSystem.SystemPools;

            // The removal runs on a worker task so that the marquee progress dialog can show.
            Task removeTask = new Task(() =>
            {
                List<Guid> removedItemIds = new List<Guid>();
                if (nodes[0] is MediaNode)
                {
                    // Papers missing from the pool are dropped and Distinct applied. The rest are
                    // split by creator into papers created by QUARORIO and all others, passed as
                    // two lists.
                    List<PaperTypeClass> papers = nodes.Select(n => pools.PaperPool.GetPaperType(n.Tag.ID)).Where(p => p != null).Distinct().ToList();
                    RemoveItemsActionHandler.RemoveDeactivateMedia(_controller, new ProgressDialog(ProgressBarStyle.Marquee, false), new QuarorioShowReferencesDialog(), owner,
                        papers.Where(p => p.Creator == PaperTypeClass.QuarorioCreatorID).ToList(),
                        papers.Where(p => p.Creator != PaperTypeClass.QuarorioCreatorID).ToList(),
                        ref removedItemIds);
                }
                else if (nodes[0] is CaliSetNode)
                {
                    // Calibration sets get the same treatment, split by IsQUARORIOCaliContainer.
                    List<CaliContainer> caliSets = nodes.Select(n => pools.CaliContainers.Get(n.Tag.ID)).Where(c => c != null).Distinct().ToList();
                    RemoveItemsActionHandler.RemoveDeactivateCaliSets(_controller, new ProgressDialog(ProgressBarStyle.Marquee, false), new QuarorioShowReferencesDialog(), owner,
                        caliSets.Where(c => c.IsQUARORIOCaliContainer).ToList(),
                        caliSets.Where(c => !c.IsQUARORIOCaliContainer).ToList(),
                        ref removedItemIds);
                }
                else
                {
                    // Standards and spot colours are removed per detail, looked up by ID2. The
                    // node kind picks the pool; because UpdateRemove allows one kind only, all
                    // details come from the same pool before the IsQUARORIO split.
                    List<IDetail> details = nodes.Select(n => n is StandardNode
                            ? (IDetail)pools.StdPool.GetDetail(n.Tag.ID2)
                            : (IDetail)pools.SpotColorPool.GetDetail(n.Tag.ID2))
                        .Where(d => d != null).Distinct().ToList();
                    RemoveItemsActionHandler.RemoveDeactivateDetails(_controller, new ProgressDialog(ProgressBarStyle.Marquee, false), new QuarorioShowReferencesDialog(), owner,
                        details.Where(d => d.IsQUARORIO).ToList(),
                        details.Where(d => !d.IsQUARORIO).ToList(),
                        ref removedItemIds, null, null, null, true);
                }
            });
            // Not awaited, so OnRemove returns while the removal and its progress dialog run.
            removeTask.Start();
        }
        #endregion
    }
}
