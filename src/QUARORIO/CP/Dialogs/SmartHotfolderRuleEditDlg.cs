/*
 * Runs the modal editor for one smart hotfolder rule: a name, a search type with an optional
 * profile folder, a flag for jobs no rule applies to, and a prioritized grid of image-to-proof
 * matching details. Nearly every control change writes into _model.EditingRule and calls
 * _controller.Validate. The controller answers through SetValidationResults, which redraws the
 * buttons and the colored status strip. The grid is bound to _smartHotfolderRuleDetailsEntityList,
 * which holds the same entity objects as the model's RuleMappingDetails, so cell edits land in the
 * model directly. Init(controller) must come before SetupViewFromModel, because filling the
 * controls fires handlers that use both _model and _controller. A test area runs the rule against
 * a sample image name and bolds the matched parts.
 */
using System.Linq;
using System.Windows.Forms;
using BasicTools.Help;
using BasicTools.Logging;
using QUARORIO.CP.Dialogs.SmartHotfolder.Controller;
using QUARORIO.CP.Dialogs.SmartHotfolder.Model;
using QUARORIO.CP.Dialogs.SmartHotfolder.View;
using QUARORIO.CP.Dialogs.SmartHotfolderRuleSet.Controllers;
using QUARORIO.CP.Dialogs.SmartHotfolderRuleSet.Views;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.System;
using QUARORIO.Localized.Resources.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.IO;
using QUARORIO.Controls;
using QUARORIO.Dialogs;
using QUARORIO.UIErrorUpdater;
using BasicTools.DragDrop;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.GUITools.CustomGridView;
using BasicTypes.Binding;

namespace QUARORIO.CP.Dialogs
{
    public partial class SmartHotfolderRuleEditDlg : QuarorioPersistentForm, ISmartHotfolderRuleEditDlg
    {
        #region Fields
        /// <summary>
        /// Grid data source. It holds the same entity references as
        /// _model.EditingRule.RuleMappingDetails, or only the filtered subset after ApplyFilter
        /// swaps in a new list. Row indexes coming from the grid are used as indexes into this
        /// list.
        /// </summary>
        private SortableBindingList<SmartHotfolderRuleDetailsEntity> _smartHotfolderRuleDetailsEntityList = new SortableBindingList<SmartHotfolderRuleDetailsEntity>();
        /// <summary>
        /// Holds the selected row's entity across a MoveItem call so the selection can be put back
        /// after the bindings reset. RestoreSelection clears it again.
        /// </summary>
        private SmartHotfolderRuleDetailsEntity _selectedEntity;
        /// <summary>
        /// Fill color for the status row of tableLayoutPanel. It starts at the error color and is
        /// reassigned by UpdateErrorVisualiser on each validation round.
        /// </summary>
        private Color _errorVisualizerBackColor = Color.FromArgb(255, 214, 177);
        /// <summary>
        /// Set only by the search box handler, so it is never null by the time ApplyFilter calls
        /// CheckFilterText.
        /// </summary>
        private string _filterText;
        /// <summary>
        /// Set by the constructor. btnOK_Click uses it to choose between updating the rule (Edit)
        /// and adding a new one (any other mode).
        /// </summary>
        private SmartHotfolderRuleDialogMode _dialogMode;
        /// <summary>
        /// Used both to name the spot color button column and to recognize clicks on it.
        /// </summary>
        private readonly string spotColorSetPriorityColumnName = "SpotColorSetPriority";

        private ISmartHotfolderRuleEditController _controller;
        private SmartHotfolderRuleEditModel _model;
        private DbDialogsErrorObserver _errorObserver;
        private ICPSystem _cpSystem;

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the designer layout, applies palette colors and creates the grid columns.
        /// CreateColumns attaches the data source at its end, so the columns exist before any rows
        /// are bound.
        /// </summary>
        public SmartHotfolderRuleEditDlg(Icon icon)
        {
            InitializeComponent();
            Init();
            Icon = icon;
            dgvRuleDetails.AutoGenerateColumns = false;
            // CellEdited and Sorted are hooked here rather than in the designer. CellEdited feeds
            // the wildcard keys into ProofRuleValue.
            dgvRuleDetails.CellEdited += dgvRuleDetails_CellEdited;
            dgvRuleDetails.Sorted += dgvRuleDetails_Sorted;
            CreateColumns();
            
        }

        /// <summary>
        /// Recolors the grid edge, toolbar and menu headers from the current product palette,
        /// overriding the designer colors. It runs again when a controller is attached.
        /// </summary>
        private void Init()
        {
            dgvRuleDetails.EdgeColor = ProductPalette.Current.GetColor(ProductColors.GridBorder);
            toolStrip.BackColor = ProductPalette.Current.GetColor(ProductColors.LightBackgroung);
            shfrsToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.SkinColor);
            helpToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.SkinColor);
        }

        /// <summary>
        /// Constructor used when the dialog is opened for a mode. The chained constructor has
        /// already built the controls, so the image box placeholder and the error observer can be
        /// set here.
        /// </summary>
        public SmartHotfolderRuleEditDlg(ICPSystem cpSystem, Icon icon, SmartHotfolderRuleDialogMode mode)
            : this(icon)
        {
            _cpSystem = cpSystem;
            _dialogMode = mode;
            // Placeholder text. ffcImageName_Enter and ffcImageName_Leave swap it for an empty
            // string and back.
            ffcImageName.fileName = Resources.SmartHotfolder_ImageNameDefaultText;
            ffcImageName.Enabled = true;
            // The visualizer reads its entries from this observer, which SetupWarningControl
            // refills after each validation.
            _errorObserver = new DbDialogsErrorObserver();
            smartHotfolderRuleSetsErrorVisualizer.Init(_errorObserver);
        }

        #endregion

        #region Implementation of Views

        /// <summary>
        /// Called by the controller to fill the dialog. The caption is the "new" text for New and
        /// Duplicate. Otherwise it is the rule name, " - ", and the "edit" text.
        /// </summary>
        public void SetupViewFromModel(SmartHotfolderRuleEditModel model)
        {
            _model = model;
            this.Text = _model.Mode == SmartHotfolderRuleDialogMode.New || _model.Mode == SmartHotfolderRuleDialogMode.Duplicate
                ? Resources.SmartHotfolder_EditDialog_CaptionNew
                : _model.EditingRule.Name + " - " + Resources.SmartHotfolder_EditDialog_CaptionEdit;

            // Setting the controls raises their change handlers, which write back to the model and
            // run validation. The grid is filled after that.
            SetupEntityPropertyControls();
            SetupDataGridView();
        }

        /// <summary>
        /// Validation callback. SetupButtons sets Save and Delete from the model flags, then
        /// SetupWarningControl recomputes Save from the error list, so for Save the error list
        /// decides.
        /// </summary>
        public void SetValidationResults(SmartHotfolderRuleEditModel model)
        {
            SetupButtons();
            SetupWarningControl();
        }

        public DialogResult CallShowDialog()
        {
            return ShowDialog();
        }

        #endregion

        /// <summary>
        /// Attaches the controller and registers the image name box as a drop target for copied
        /// file info. Must run before SetupViewFromModel.
        /// </summary>
        public void Init(ISmartHotfolderRuleEditController controller)
        {
            Init();
            _controller = controller;
            this.ffcImageName.Tag = Guid.NewGuid();
            DragDropHandler.Instance.MakeReceiver(ffcImageName, HandleDragDrop, DragDropHandler.Instance.FileInfoCopy);
        }

        /// <summary>
        /// Accepts only a List&lt;FileInfo&gt; payload, and only the first file's full path goes
        /// into the test image box. Other payload types are ignored.
        /// </summary>
        private void HandleDragDrop(IDragDropData data)
        {

            if (data.DragItemObject is List<FileInfo> fileInfoList)
            {
                ffcImageName.fileName = fileInfoList[0].FullName;
            }
        }

        /// <summary>
        /// On load the grid redraws its data, and the add-multiple commands are shown or hidden
        /// according to configuration.
        /// </summary>
        private void SmartHotfolderRuleEditDlg_Load(object sender, EventArgs e)
        {
            dgvRuleDetails.RefreshData();
            SetMulitpleRulesButtonAvailability();
        }

        /// <summary>
        /// Each keystroke rebuilds the grid's data source from the model with the new filter.
        /// </summary>
        private void _textBoxSearch_TextChanged(object sender, EventArgs e)
        {
            _filterText = _textBoxSearch.Text;
            ApplyFilter();
        }

        /// <summary>
        /// Both add-multiple commands start hidden and become visible only when the app setting
        /// parses to true. A value that bool.Parse rejects, such as "yes", throws before either
        /// item changes, so the exception is logged and both stay hidden. A missing key also leaves
        /// them hidden.
        /// </summary>
        private void SetMulitpleRulesButtonAvailability()
        {
            addMultipleRuleDetailsToolStripButton.Visible = false;
            addMultipleRuleDetailsToolStripMenuItem.Visible = false;
            try
            {
                if (ConfigurationManager.AppSettings["AlowMulitpleRulesButtonUsage"] != null)
                {
                    addMultipleRuleDetailsToolStripButton.Visible =
                        bool.Parse(ConfigurationManager.AppSettings["AlowMulitpleRulesButtonUsage"]);
                    addMultipleRuleDetailsToolStripMenuItem.Visible =
                        bool.Parse(ConfigurationManager.AppSettings["AlowMulitpleRulesButtonUsage"]);
                }
                
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        #region Event Handler

        /// <summary>
        /// The folder picker is usable only in profile search mode. The two radio buttons form a
        /// pair, so one click fires both this handler and rbtSearchProofStandard_CheckedChanged.
        /// </summary>
        private void rbtSearchProfile_CheckedChanged(object sender, EventArgs e)
        {
            ffcCustomProfileFolder.Enabled = rbtSearchProfile.Checked;
            _model.EditingRule.SearchType = rbtSearchProfile.Checked ? SmartHotfolderRuleSearchType.Profile : SmartHotfolderRuleSearchType.SearchProofStandard;
            _controller.Validate();
        }

        /// <summary>
        /// Closes with Cancel without calling Update or Add on the controller.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// DialogResult is set first so that the caller of CallShowDialog sees OK after Close.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            // In Edit mode the name, folder and search type are read again from the controls, with
            // name and folder trimmed, before Update.
            if (_dialogMode == SmartHotfolderRuleDialogMode.Edit)
            {
                _model.EditingRule.Name = tbRuleSetName.Text.Trim();
                _model.EditingRule.Folder = ffcCustomProfileFolder.folderName.Trim();
                _model.EditingRule.SearchType = rbtSearchProfile.Checked
                    ? SmartHotfolderRuleSearchType.Profile
                    : SmartHotfolderRuleSearchType.SearchProofStandard;
                _controller.Update();
            }
            else
            {
                // Any other mode gets a fresh ID and creation time before Add.
                _model.EditingRule.ID = Guid.NewGuid();
                _model.EditingRule.Created = DateTime.Now;
                _controller.Add();
            }

            Close();
        }

        /// <summary>
        /// Adds an empty detail to both the model and the grid list; the controller creates it
        /// already carrying spot color sets. The grid is then re-sorted by priority. Order buttons
        /// are enabled only when there are at least two rows and the grid is sorted on column 0,
        /// the priority column.
        /// </summary>
        private void btnAddRuleDetail_Click(object sender, EventArgs e)
        {
            var entity = _controller.CreateNewEmptyDetailWithSpotSets();
            _model.EditingRule.RuleMappingDetails.Add(entity);
            _smartHotfolderRuleDetailsEntityList.Add(entity);
            dgvRuleDetails.Sort(dgvRuleDetails.Columns[0], ListSortDirection.Ascending);
            dgvRuleDetails.EnableOrderPositionButtons(_smartHotfolderRuleDetailsEntityList.Count > 1 && dgvRuleDetails.SortedColumn != null && dgvRuleDetails.SortedColumn.Index == 0);
            _controller.Validate();
        }

        private void btnAddMultipleRuleDetails_Click(object sender, EventArgs e)
        {
            using (AddMultipleSmartHotfolderRules smartHotfolderRulesForm = new AddMultipleSmartHotfolderRules
            {
                Icon = Icon
            })
            {
                smartHotfolderRulesForm.ShowDialog();
                if (smartHotfolderRulesForm.DialogResult == DialogResult.OK)
                {
                    // New details are numbered after the existing ones. With 3 details and 2
                    // added, the new ones get priorities 4 and 5.
                    var lastPriority = _model.EditingRule.RuleMappingDetails.Count + 1;
                    foreach (var newRule in smartHotfolderRulesForm.RuleDetails)
                    {
                        newRule.Priority = lastPriority++;
                    }

                    _model.EditingRule.RuleMappingDetails.AddRange(smartHotfolderRulesForm.RuleDetails);
                    smartHotfolderRulesForm.RuleDetails.ToList().ForEach(x => _smartHotfolderRuleDetailsEntityList.Add(x));
                    // Sets the proof ticket template text on every detail of the rule, old and
                    // new.
                    _model.EditingRule.RuleMappingDetails.ForEach(x => x.ProofTicketTemplate = Resources.SmartHotfolder_EditProofTicket);
                    dgvRuleDetails.EnableOrderPositionButtons(_smartHotfolderRuleDetailsEntityList.Count > 1 && dgvRuleDetails.SortedColumn != null && dgvRuleDetails.SortedColumn.Index == 0);
                    _controller.Validate();
                }
            }
        }

        /// <summary>
        /// Removes every selected row from both the model and the grid list, then renumbers
        /// priorities 1..n in model list order and revalidates.
        /// </summary>
        private void btnDeleteRuleDetail_Click(object sender, EventArgs e)
        {
            if (dgvRuleDetails.SelectedRows.Count > 0)
            {
                // Entities are collected into a list first, because removing them from the bound
                // list changes SelectedRows.
                var selectedRules =
                    dgvRuleDetails.SelectedRows.Cast<object>()
                      .Select((t, i) => dgvRuleDetails.SelectedRows[i].DataBoundItem as SmartHotfolderRuleDetailsEntity)
                      .ToList();

                foreach (SmartHotfolderRuleDetailsEntity detail in selectedRules)
                {
                    _model.EditingRule.RuleMappingDetails.Remove(detail);
                    _smartHotfolderRuleDetailsEntityList.Remove(detail);
                }

                SetPriority();
                _controller.Validate();

                // If the removal left nothing selected, the last remaining row becomes selected.
                if (dgvRuleDetails.SelectedRows.Count == 0 && dgvRuleDetails.Rows.Count > 0)
                {
                    dgvRuleDetails.Rows[dgvRuleDetails.Rows.Count - 1].Selected = true;
                }
            }
        }

        /// <summary>
        /// Runs on key presses in the grid. With exactly one row selected, a '?' or '*' is appended
        /// to the ProofRuleValue of each detail whose priority equals that row's column 0 value.
        /// The cast requires that cell to hold an int. Validation runs for every key.
        /// </summary>
        private void dgvRuleDetails_CellEdited(object sender, KeyPressEventArgs e)
        {
            if (dgvRuleDetails.SelectedRows.Count == 1)
            {
                if (e.KeyChar == '?')
                {
                    var priority = (int)dgvRuleDetails.SelectedRows[0].Cells[0].Value;
                    foreach (SmartHotfolderRuleDetailsEntity detail in _model.EditingRule.RuleMappingDetails)
                    {
                        if (detail.Priority == priority)
                        {
                            detail.ProofRuleValue += "?";
                        }
                    }
                }
                if (e.KeyChar == '*')
                {
                    var priority = (int)dgvRuleDetails.SelectedRows[0].Cells[0].Value;
                    foreach (SmartHotfolderRuleDetailsEntity detail in _model.EditingRule.RuleMappingDetails)
                    {
                        if (detail.Priority == priority)
                        {
                            detail.ProofRuleValue += "*";
                        }
                    }
                }
            }

            _controller.Validate();
        }

        /// <summary>
        /// Order buttons only fit a view sorted by priority, so they are checked again after each
        /// sort.
        /// </summary>
        private void dgvRuleDetails_Sorted(object sender, EventArgs e)
        {
            dgvRuleDetails.EnableOrderPositionButtons(_smartHotfolderRuleDetailsEntityList.Count > 1 && dgvRuleDetails.SortedColumn != null && dgvRuleDetails.SortedColumn.Index == 0);
        }

        private void dgvRuleDetails_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// Handles clicks on the spot color button column only; header clicks, with index -1, are
        /// skipped. A fresh detail from the controller supplies the full spot set list, and the
        /// row's current sets are passed as the selection. On OK the row's SpotSets is replaced by
        /// a new list built from the dialog's model.
        /// </summary>
        private void SpotColorPriority_Click(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1 && e.ColumnIndex > -1 && dgvRuleDetails.Columns[e.ColumnIndex].Name == spotColorSetPriorityColumnName)
            {
                var detail = _smartHotfolderRuleDetailsEntityList[e.RowIndex];
                using (var spotColorSetPriorityForm = new SmartHotfolderSpotColorSetPriorityDlg(_cpSystem, Icon))
                {

                    SmartHotfolderRuleDetailsEntity entity = _controller.CreateNewEmptyDetailWithSpotSets();
                    var spotColorSetPriorityController = new SmartHotfolderSpotColorSetPriorityController(entity.SpotSets, detail.SpotSets, spotColorSetPriorityForm);
                    spotColorSetPriorityForm.Init(spotColorSetPriorityController);
                    if (spotColorSetPriorityForm.ShowDialog() == DialogResult.OK)
                    {
                        detail.SpotSets = spotColorSetPriorityController.Model.SpotColorSetItems.ToList();
                    }
                }
            }
        }

        /// <summary>
        /// Any committed cell change, combo or text, triggers validation.
        /// </summary>
        private void dgvRuleDetails_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            _controller.Validate();
        }

        private void dgvRuleDetails_OrderPositionButtonPressedEvent(object sender, QUARORIOCustomTablePosButtonEventArgs e)
        {
            MoveItem(e.RowIndex, e.PositionButton);
        }

        /// <summary>
        /// Renumbers priorities 1, 2, 3... in model list order. Used after deletes to close the
        /// gaps.
        /// </summary>
        private void SetPriority()
        {
            int priority = 1;
            foreach (SmartHotfolderRuleDetailsEntity detail in _model.EditingRule.RuleMappingDetails)
            {
                detail.Priority = priority++;
            }
        }

        /// <summary>
        /// Moves one detail by changing priorities. The model list must be sorted by priority with
        /// values 1..n, because index priority-1 is used to find neighbors; the sort at the end
        /// restores that order. When the grid is sorted descending, top and bottom swap and up and
        /// down swap, so each button acts as seen on screen.
        /// </summary>
        private void MoveItem(int rowIndex, QUARORIOCustomTablePosButtonEventArgs.PosButton positionButton)
        {
            SaveCurrentSelection();
            SmartHotfolderRuleDetailsEntity selectedRuleDetail = _smartHotfolderRuleDetailsEntityList[rowIndex];
            if (dgvRuleDetails.SortOrder == SortOrder.Descending)
            {
                switch (positionButton)
                {
                    case QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonTop:
                        positionButton = QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonBottom;
                        break;
                    case QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonBottom: positionButton = QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonTop;
                        break;
                    case QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonUp: positionButton = QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonDown;
                        break;
                    case QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonDown: positionButton = QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonUp;
                        break;
                }
            }

            // Priority before the move. The shift loops run between this value and the new one.
            int currentPriority = selectedRuleDetail.Priority;

            switch (positionButton)
            {
                case QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonTop:
                    selectedRuleDetail.Priority = 1;
                    break;
                case QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonBottom:
                    selectedRuleDetail.Priority = _model.EditingRule.RuleMappingDetails.Count;
                    break;
                case QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonUp:
                    selectedRuleDetail.Priority -= 1;
                    break;
                case QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonDown:
                    selectedRuleDetail.Priority += 1;
                    break;
            }

            // Example with priorities 1..5: Up from 4 sets the entity to 3, and the detail at
            // index 2 gets 4. Top from 4 sets it to 1, and indexes 0..2 get 2..4. Down from 2 sets
            // it to 3, and index 2 gets 2. Bottom from 2 sets it to 5, and indexes 4, 3, 2 get 4,
            // 3, 2.
            switch (positionButton)
            {
                case QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonTop:
                case QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonUp:
                    for (int oldPriority = selectedRuleDetail.Priority; oldPriority < currentPriority; oldPriority++)
                    {
                        _model.EditingRule.RuleMappingDetails[oldPriority - 1].Priority = oldPriority + 1;
                    }
                    break;
                case QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonDown:
                case QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonBottom:
                    for (int newPriority = selectedRuleDetail.Priority; newPriority > currentPriority; newPriority--)
                        _model.EditingRule.RuleMappingDetails[newPriority - 1].Priority = newPriority - 1;
                    break;
            }
            // Rebinding shows the new priorities. The selection is then found again by entity
            // reference, not by row index.
            _smartHotfolderRuleDetailsEntityList.ResetBindings();
            RestoreSelection();
            _model.EditingRule.RuleMappingDetails.Sort(new SmartHotfolderRuleDetailsComparerByPriority());
        }

        /// <summary>
        /// Stores the entity of the first selected row, if any, for RestoreSelection.
        /// </summary>
        private void SaveCurrentSelection()
        {
            var index = dgvRuleDetails.GetFirstSelectedRowIndex();
            if (index > -1)
            {
                _selectedEntity = _smartHotfolderRuleDetailsEntityList[index];
            }
        }

        private void RestoreSelection()
        {
            if (_selectedEntity != null)
            {
                var index = _smartHotfolderRuleDetailsEntityList.IndexOf(_selectedEntity);
                if (index > -1)
                {
                    dgvRuleDetails.SelectRow(index);
                }

                _selectedEntity = null;
            }
        }

        /// <summary>
        /// Keeps the model's name in step for validation and for New and Duplicate saves, which do
        /// not read the box again.
        /// </summary>
        private void tbRuleSetName_TextChanged(object sender, EventArgs e)
        {
            _model.EditingRule.Name = tbRuleSetName.Text.Trim();
            _controller.Validate();
        }

        #endregion

        /// <summary>
        /// Only relabels the test result caption. The model's search type is written by the profile
        /// radio handler.
        /// </summary>
        private void rbtSearchProofStandard_CheckedChanged(object sender, EventArgs e)
        {

            lblProofStandard.Text = rbtSearchProofStandard.Checked
                                        ? Resources.GUIElements_WorkflowDetails_ProofStandard
                                        : Resources.JobReport_Profile_Header;
        }

        /// <summary>
        /// Copies the current controls into the model, lets the controller test ImageNameForTest
        /// against the rule, and shows the outcome. A non-empty MatchResult means a detail matched.
        /// UsedRuleSetDetail and the wildcard-free rule values are then read to bold the matched
        /// parts.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            _model.EditingRule.Name = tbRuleSetName.Text;
            _model.EditingRule.SearchType = rbtSearchProofStandard.Checked ? SmartHotfolderRuleSearchType.SearchProofStandard : SmartHotfolderRuleSearchType.Profile;
            _model.EditingRule.Folder = ffcCustomProfileFolder.folderName;
            _model.ImageNameForTest = ffcImageName.fileName;
            _controller.RefreshTest();

            if (!string.IsNullOrEmpty(_model.MatchResult))
            {
                #region Formate Image Name

                string imageRule = _model.ImageRuleValueWithoutWildchards;
                rtbImageName.ResetText();
                // The image name is shown without its extension, so highlight positions are
                // counted on that text.
                rtbImageName.Text = Path.GetFileNameWithoutExtension(_model.ImageNameForTest);

                switch (_model.UsedRuleSetDetail.ImageRuleType)
                {
                    case SmartHotfolderRuleSearchMatchImage.BeginsWith:
                        rtbImageName.Select(0, _model.ImageRuleValueWithoutWildchards.Length);
                        break;
                    case SmartHotfolderRuleSearchMatchImage.EndsWith:
                        // EndsWith example: for "photo_cmyk" and rule "cmyk", the selection starts
                        // at 10 - 4 = 6 and spans 4 characters.
                        rtbImageName.Select(rtbImageName.Text.Length - _model.ImageRuleValueWithoutWildchards.Length, _model.ImageRuleValueWithoutWildchards.Length);
                        break;
                    case SmartHotfolderRuleSearchMatchImage.Contains:
                        rtbImageName.Select(rtbImageName.Text.IndexOf(_model.ImageRuleValueWithoutWildchards), _model.ImageRuleValueWithoutWildchards.Length);
                        break;
                }

                rtbImageName.SelectionBackColor = Color.FromKnownColor(KnownColor.ButtonFace);
                rtbImageName.SelectionColor = Color.Black;
                rtbImageName.SelectionFont = new Font(rtbImageName.SelectionFont, System.Drawing.FontStyle.Bold);

                #endregion

                #region Format Proof Name

                string proofRule = _model.ProofRuleValueWithoutWildchards;
                rtbProof.ResetText();
                // The proof name keeps its extension.
                rtbProof.Text = Path.GetFileName(_model.MatchResult);

                switch (_model.UsedRuleSetDetail.ProofRuleType)
                {
                    case SmartHotfolderRuleSearchMatchProof.BeginsWith:
                        rtbProof.Select(0, _model.ProofRuleValueWithoutWildchards.Length);
                        break;
                    case SmartHotfolderRuleSearchMatchProof.EndsWith:
                        // The rule may or may not include the extension. Example: for
                        // "photo_proof.pdf" (15 characters) and rule "proof" there is no
                        // case-insensitive end match, so the start is 15 - (5 + 4) = 6, skipping
                        // ".pdf".
                        if (_model.MatchResult.EndsWith(_model.ProofRuleValueWithoutWildchards, StringComparison.InvariantCultureIgnoreCase))
                        {
                            rtbProof.Select(rtbProof.Text.Length - _model.ProofRuleValueWithoutWildchards.Length, _model.ProofRuleValueWithoutWildchards.Length);
                        }
                        else
                        {
                            rtbProof.Select(rtbProof.Text.Length - (_model.ProofRuleValueWithoutWildchards.Length + Path.GetExtension(_model.MatchResult).Length), _model.ProofRuleValueWithoutWildchards.Length);
                        }
                        break;
                    case SmartHotfolderRuleSearchMatchProof.Contains:
                        rtbProof.Select(rtbProof.Text.IndexOf(_model.ProofRuleValueWithoutWildchards, StringComparison.InvariantCultureIgnoreCase), _model.ProofRuleValueWithoutWildchards.Length);
                        break;
                    case SmartHotfolderRuleSearchMatchProof.Equals:
                        // Equals highlights from 0 for the length of the stored rule value,
                        // wildcards included.
                        rtbProof.Select(0, _model.UsedRuleSetDetail.ProofRuleValue.Length);
                        break;
                }

                rtbProof.SelectionBackColor = Color.FromKnownColor(KnownColor.ButtonFace);
                rtbProof.SelectionColor = Color.Black;
                rtbProof.SelectionFont = new Font(rtbImageName.SelectionFont, System.Drawing.FontStyle.Bold);
                #endregion

                // The template label is cleared and the matching detail's priority is shown.
                lblProofControlTemplate.Text = string.Empty;
                lblPriority.Text = _model.UsedRuleSetDetail.Priority.ToString();
            }
            else
            {
                // With no match the image name is still shown, and the proof, template and
                // priority fields show the not-found text.
                rtbImageName.ResetText();
                rtbImageName.Text = Path.GetFileNameWithoutExtension(_model.ImageNameForTest);

                rtbProof.ResetText();
                rtbProof.Text = Resources.SmartHotfolder_TestPreview_MatchNotFound;
                lblProofControlTemplate.Text = Resources.SmartHotfolder_TestPreview_MatchNotFound;
                lblPriority.Text = Resources.SmartHotfolder_TestPreview_MatchNotFound;
            }
        }

        /// <summary>
        /// Opens context help with a fixed topic id.
        /// </summary>
        private void helpToolStripButton_Click(object sender, EventArgs e)
        {
            QuarorioRipHelp.Instance.ShowContextHelp(null, "93");
        }

        /// <summary>
        /// Clears the placeholder when the box gets focus, so typing starts empty. Leave puts it
        /// back if nothing was entered.
        /// </summary>
        private void ffcImageName_Enter(object sender, EventArgs e)
        {
            if (ffcImageName.fileName == Resources.SmartHotfolder_ImageNameDefaultText)
            {
                ffcImageName.fileName = string.Empty;
            }
        }

        private void ffcImageName_Leave(object sender, EventArgs e)
        {
            if (ffcImageName.fileName == string.Empty)
            {
                ffcImageName.fileName = Resources.SmartHotfolder_ImageNameDefaultText;
            }
        }

        /// <summary>
        /// Any folder change, typed or picked, goes to the model and is revalidated.
        /// </summary>
        private void ffcCustomProfileFolder_FolderNameChanged(object sender, EventArgs e)
        {
            _model.EditingRule.Folder = ffcCustomProfileFolder.folderName;
            _controller.Validate();
        }

        /// <summary>
        /// Row 2, column 0 holds the error visualizer. Its background is painted here with the
        /// status color, since the visualizer itself is transparent.
        /// </summary>
        private void tableLayoutPanel_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            if (e.Column == 0 && e.Row == 2)
            {

                using (var brush = new SolidBrush(_errorVisualizerBackColor))
                {
                    e.Graphics.FillRectangle(brush, e.CellBounds);
                }
            }
        }

        #region Methods

        /// <summary>
        /// Rebuilds the grid list from the full model list, keeping the details that pass
        /// CheckFilterText. The data source is detached first and a new list instance is assigned,
        /// so later index lookups use the filtered rows.
        /// </summary>
        private void ApplyFilter()
        {
            dgvRuleDetails.DataSource = null;
            List<SmartHotfolderRuleDetailsEntity> result = new List<SmartHotfolderRuleDetailsEntity>();

            _model.EditingRule.RuleMappingDetails.Where(CheckFilterText).ToList().ForEach(result.Add);
            _smartHotfolderRuleDetailsEntityList = new SortableBindingList<SmartHotfolderRuleDetailsEntity>(result);
            dgvRuleDetails.DataSource = _smartHotfolderRuleDetailsEntityList;
        }

        /// <summary>
        /// Case-insensitive substring match on priority, both rule type names and both rule values.
        /// Priority is formatted with the invariant culture, so filter "2" matches priorities 2, 12
        /// and 20. An empty filter matches every detail.
        /// </summary>
        private bool CheckFilterText(SmartHotfolderRuleDetailsEntity filterEntity)
        {
            var tc = TypeDescriptor.GetConverter(typeof(SmartHotfolderRuleSearchMatchImage));
            var sImageRuleType = tc.ConvertToString(filterEntity.ImageRuleType);
            var sProofRuleType = tc.ConvertToString(filterEntity.ProofRuleType);

            string smaLowerFilterText = _filterText.ToLowerInvariant();

            return
                filterEntity.Priority.ToString(System.Globalization.CultureInfo.InvariantCulture).Contains(smaLowerFilterText)
                ||
                (!string.IsNullOrEmpty(sImageRuleType) && sImageRuleType.ToLowerInvariant().Contains(smaLowerFilterText))
                ||
                (filterEntity.ImageRuleValue.ToLowerInvariant().Contains(smaLowerFilterText))
                ||
                (!string.IsNullOrEmpty(sProofRuleType) && sProofRuleType.ToLowerInvariant().Contains(smaLowerFilterText))
                ||
                (filterEntity.ProofRuleValue.ToLowerInvariant().Contains(smaLowerFilterText));
        }

        /// <summary>
        /// Copies the rule into the controls. The radio, text and folder assignments fire their
        /// change handlers, which write the same values back and validate.
        /// </summary>
        private void SetupEntityPropertyControls()
        {
            rbtSearchProfile.Checked = _model.EditingRule.SearchType == SmartHotfolderRuleSearchType.Profile ? true : false;
            tbRuleSetName.Text = _model.EditingRule.Name;
            ffcCustomProfileFolder.folderName = _model.EditingRule.Folder;
            chBoxPutJobInError.Checked = _model.EditingRule.PutJobInErrorInCaseNoRuleApplied;
        }

        /// <summary>
        /// Delete availability comes only from the model. Save is set here but recomputed by
        /// UpdateErrorVisualiser right after.
        /// </summary>
        private void SetupButtons()
        {
            saveToolStripButton.Enabled = _model.IsOkEnabled;
            saveToolStripMenuItem.Enabled = _model.IsOkEnabled;
            deleteToolStripButton.Enabled = _model.IsDeleteEnabled;
            deleteToolStripMenuItem.Enabled = _model.IsDeleteEnabled;
        }

        /// <summary>
        /// Replaces the observer's contents with the model's current errors, recolors the status
        /// row, then notifies the visualizer.
        /// </summary>
        private void SetupWarningControl()
        {
            _errorObserver.CleanUp();
            if (_model.Errors.Count > 0)
            {
                foreach (var warning in _model.Errors)
                {
                    _errorObserver.AddError(warning);
                }
            }
            UpdateErrorVisualiser();
            _errorObserver.ErrorListChangedFireUp();
        }

        /// <summary>
        /// Sorts the model by priority, refills the bound list in that order and sorts the grid
        /// ascending on priority. Column 0 is switched from Programmatic to Automatic sorting after
        /// that first sort.
        /// </summary>
        private void SetupDataGridView()
        {
            _model.EditingRule.RuleMappingDetails.Sort(new SmartHotfolderRuleDetailsComparerByPriority());
            _smartHotfolderRuleDetailsEntityList.Clear();
            _model.EditingRule.RuleMappingDetails.ForEach(x => _smartHotfolderRuleDetailsEntityList.Add(x));
            dgvRuleDetails.Sort(dgvRuleDetails.Columns[0], ListSortDirection.Ascending);
            dgvRuleDetails.Columns[0].SortMode = DataGridViewColumnSortMode.Automatic;
        }

        /// <summary>
        /// Builds the six grid columns by hand; AutoGenerateColumns is off, so only these show.
        /// Column 0 must stay the read-only priority column, since sorting, the order buttons and
        /// wildcard handling address it by index. This runs once, from the constructor, so the
        /// click handlers are attached once.
        /// </summary>
        private void CreateColumns()
        {
            dgvRuleDetails.Columns.Clear();
            var colPriority = new DataGridViewTextBoxColumn
            {
                AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells,
                ReadOnly = true,
                SortMode = DataGridViewColumnSortMode.Programmatic,
                DataPropertyName = "Priority",
                HeaderCell = new CustomGridHeaderCell(),
                HeaderText = string.Empty,
                ToolTipText = Resources.Priority,
                MinimumWidth = 35
            };
            dgvRuleDetails.Columns.Add(colPriority);

            var colActionImage = new DataGridViewComboBoxColumn
            {
                Resizable = DataGridViewTriState.True,
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox,
                FlatStyle = FlatStyle.Flat,
                SortMode = DataGridViewColumnSortMode.Automatic,
                HeaderCell = new CustomGridHeaderCell(),
                Name = "Action",
                HeaderText = Resources.SmartHotfolders_DataGridViewColumnHeader_MatchRule,
                ToolTipText = Resources.SmartHotfolders_DataGridViewColumnHeader_MatchRule,
                FillWeight = 100,
                MinimumWidth = 100,
                DataPropertyName = "ImageRuleType",
                DataSource = Enum.GetValues(typeof(SmartHotfolderRuleSearchMatchImage))
            };
            dgvRuleDetails.Columns.Add(colActionImage);

            var colRuleTextImage = new DataGridViewTextBoxColumn()
            {
                Resizable = DataGridViewTriState.True,
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                SortMode = DataGridViewColumnSortMode.Automatic,
                DataPropertyName = "ImageRuleValue",
                HeaderCell = new CustomGridHeaderCell(),
                Name = "InputImageName",
                HeaderText = Resources.DataGridViewHeaderText_SmartHotfolderEditDialog_ImageOrFolderRuleValue,
                ToolTipText = Resources.DataGridViewHeaderText_SmartHotfolderEditDialog_ImageOrFolderRuleValue,
                FillWeight = 200,
                MinimumWidth = 200,
                MaxInputLength = 100
            };
            dgvRuleDetails.Columns.Add(colRuleTextImage);

            var colActionProof = new DataGridViewComboBoxColumn
            {
                Resizable = DataGridViewTriState.True,
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox,
                FlatStyle = FlatStyle.Flat,
                SortMode = DataGridViewColumnSortMode.Automatic,
                HeaderCell = new CustomGridHeaderCell(),
                Name = "Action",
                HeaderText = Resources.SmartHotfolders_DataGridViewColumnHeader_MatchRule,
                ToolTipText = Resources.SmartHotfolders_DataGridViewColumnHeader_MatchRule,
                FillWeight = 100,
                MinimumWidth = 100,
                DataPropertyName = "ProofRuleType",
                DataSource = Enum.GetValues(typeof(SmartHotfolderRuleSearchMatchProof))
            };
            dgvRuleDetails.Columns.Add(colActionProof);

            var colRuleTextProof = new DataGridViewTextBoxColumn()
            {
                Resizable = DataGridViewTriState.True,
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                SortMode = DataGridViewColumnSortMode.Automatic,
                HeaderCell = new CustomGridHeaderCell(),
                DataPropertyName = "ProofRuleValue",
                Name = "OutputProof",
                HeaderText = Resources.DataGridViewHeaderText_SmartHotfolderEditDialog_Proof,
                ToolTipText = Resources.DataGridViewHeaderText_SmartHotfolderEditDialog_Proof,
                FillWeight = 200,
                MinimumWidth = 200,
                MaxInputLength = 100,
            };
            dgvRuleDetails.Columns.Add(colRuleTextProof);

            // The template button column is created hidden.
            var colProofTempalte = new DataGridViewButtonColumn()
            {
                Resizable = DataGridViewTriState.True,
                AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells,
                SortMode = DataGridViewColumnSortMode.NotSortable,
                HeaderCell = new CustomGridHeaderCell(),
                Name = "Template",
                HeaderText = Resources.DataGridViewHeaderText_SmartHotfolderEditDialog_Template,
                ToolTipText = Resources.DataGridViewHeaderText_SmartHotfolderEditDialog_Template,
                MinimumWidth = 150,
                Visible = false
            };
            dgvRuleDetails.Columns.Add(colProofTempalte);
            dgvRuleDetails.CellContentClick += dgvRuleDetails_CellContentClick;

            // One button per row, each with the same caption. Clicks are handled by
            // SpotColorPriority_Click, which matches on this column's name.
            var colSpotColorSetPriority = new DataGridViewButtonColumn()
            {
                Resizable = DataGridViewTriState.True,
                AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells,
                SortMode = DataGridViewColumnSortMode.NotSortable,
                HeaderCell = new CustomGridHeaderCell(),
                Name = spotColorSetPriorityColumnName,
                HeaderText = Resources.DataGridViewHeaderText_SmartHotfolderEditDialog_SpotColorSets_ColumnHeaderText,
                ToolTipText = Resources.DataGridViewHeaderText_SmartHotfolderEditDialog_SpotColorSets_ColumnHeaderText,
                Text = Resources.SmartHotfolderEditDialog_SpotColorSets_EditButtonText,
                UseColumnTextForButtonValue = true,
                MinimumWidth = 150,
                Visible = true
            };
            dgvRuleDetails.Columns.Add(colSpotColorSetPriority);
            dgvRuleDetails.CellContentClick += SpotColorPriority_Click;

            dgvRuleDetails.DataSource = _smartHotfolderRuleDetailsEntityList;
        }

        #endregion

        /// <summary>
        /// Writes the flag for jobs no rule applies to, then revalidates.
        /// </summary>
        private void chBoxPutJobInError_CheckedChanged(object sender, EventArgs e)
        {
            _model.EditingRule.PutJobInErrorInCaseNoRuleApplied = chBoxPutJobInError.Checked;
            _controller.Validate();
        }

        /// <summary>
        /// Save stays enabled unless some entry is an Error; the loop stops at the first Error. The
        /// status color is then the error color, LemonChiffon when there are only warnings, or the
        /// no-issue color otherwise. The visualizer takes tab stops only while saving is blocked.
        /// </summary>
        private void UpdateErrorVisualiser()
        {
            List<IWarningDescription> errors = _errorObserver.GetAllErrors();
            bool bOkEnabled = true;
            bool bWarning = false;

            if (errors != null)
            {
                foreach (IWarningDescription warning in errors)
                {
                    if (warning.Type == WarningType.Error)
                    {
                        bOkEnabled = false;
                        break;
                    }

                    if (warning.Type == WarningType.Warning)
                    {
                        bWarning = true;
                    }
                }
            }

            saveToolStripButton.Enabled = bOkEnabled;
            saveToolStripMenuItem.Enabled = bOkEnabled;

            smartHotfolderRuleSetsErrorVisualizer.TabStop = !bOkEnabled;
            if (bOkEnabled)
            {
                if (bWarning)
                {
                    _errorVisualizerBackColor = Color.LemonChiffon;
                }
                else
                {
                    _errorVisualizerBackColor = Color.FromArgb(187, 255, 184);
                }
            }
            else
            {
                _errorVisualizerBackColor = Color.FromArgb(255, 214, 177);
            }
            // this will forces control to require painting.
            this.tableLayoutPanel.Refresh();
        }
    }
    }
