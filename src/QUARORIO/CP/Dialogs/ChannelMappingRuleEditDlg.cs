/*
 * Dialog that creates, edits or duplicates a channel mapping rule set: a name plus an ordered list
 * of detail rows, each with an input channel, an action and an alias. The four-argument
 * constructor stores the system, rule, mode and the other rule set names, and Load fills the grid.
 * The grid is filled by loading the rule's details once into a master list and copying the rows
 * that pass the toolbar filter into a visible list, which is bound to the grid. Every edit,
 * whether a name change, cell change, add, delete, reorder or action change, ends in ValidateAll,
 * which refills the error observer and enables Save only while no Error-type entry exists. Save
 * serializes the master list, including rows hidden by the filter, to XML and either updates the
 * edited rule set or adds a new one.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BasicTools.Help;
using BasicTools.Logging;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Colors;
using QUARORIO.Colors.SpotColors.Dialogs;
using QUARORIO.Controls;
using QUARORIO.CP.QuarorioComboBoxes;
using QUARORIO.CP.Properties;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.Dialogs;
using QUARORIO.GUITools.CustomGridView;
using QUARORIO.UIErrorUpdater;
using CPTools.ProductInfo.Boundaries;
using LocalizedResources = QUARORIO.Localized.Resources.Properties.Resources;
using XMLDocument = System.Xml.XmlDocument;

#endregion

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// Form for one rule set's details; the parameterless constructor only builds controls, and the
    /// methods that reach _cpSystem or _errorObserver assume the four-argument constructor has run.
    /// </summary>
    public class ChannelMappingRuleEditDlg : QuarorioPersistentForm
    {
        #region Constants

        /// <summary>
        /// Matches any run of the characters &lt; &gt; : " / \ | ? * ; ValidateAll flags the
        /// trimmed rule set name when any of them appears.
        /// </summary>
        private const string FORBIDDEN_CHARACTERS_REGEX = "[<>:\"/\\\\|?*]+";

        #endregion

        #region Fields

        /// <summary>
        /// Source of the database, the workflow pool, product info and the product icon; only the
        /// four-argument constructor sets it.
        /// </summary>
        private ICPSystem _cpSystem;
        /// <summary>
        /// Wraps _channelMappingDetails for the grid; after that list changes, ResetBinding has to
        /// run before the grid shows the change.
        /// </summary>
        private BindingSource _bindingSource = new BindingSource();
        /// <summary>
        /// Visible, filtered subset in grid order: after InitDataGridView sorts it, row r of the
        /// grid is item r here, which delete and the text-sync handler rely on.
        /// </summary>
        List<ChannelMappingRuleDetailsEntity> _channelMappingDetails = new List<ChannelMappingRuleDetailsEntity>();
        /// <summary>
        /// Every detail of the rule set whether the filter shows it or not; both save paths write
        /// this list, so hidden rows are kept on save.
        /// </summary>
        private List<ChannelMappingRuleDetailsEntity> _allChannelMappingDetails = new List<ChannelMappingRuleDetailsEntity>();
        /// <summary>
        /// Set after the first fill so that later rebuilds triggered by the filter neither reload
        /// the details nor overwrite the name typed by the user.
        /// </summary>
        private bool _detailsLoaded;
        /// <summary>
        /// Names of other rule sets used for the duplicate-name check; in Edit mode the edited
        /// rule's own name is removed from this same list object passed in by the caller.
        /// </summary>
        private List<string> _existingRuleSets;
        /// <summary>
        /// Rule being edited or used as the source of a duplicate; the New-mode paths do not read
        /// it.
        /// </summary>
        private ChannelMappingRuleEntity _ruleForEdit;
        private ChannelMappingRuleDialogMode _dialogMode;
        /// <summary>
        /// Color painted behind the error visualizer cell; it starts at the error color and
        /// UpdateErrorVisualiser switches it after each validation.
        /// </summary>
        private Color _errorVisualizerBackColor = Color.FromArgb(255, 214, 177);
        /// <summary>
        /// Holds the current validation entries; ValidateAll empties and refills it, and the
        /// visualizer is initialised with it.
        /// </summary>
        private DbDialogsErrorObserver _errorObserver;

        #endregion

        #region Controls

        private IContainer components;
        private Panel panel;
        private Panel panelBottom;
        private Panel panelTop;
        private QUARORIOCustomTable dgvRuleDetails;
        private Label lblRuleSetName;
        private TextBox tbRuleSetName;
        private TableLayoutPanel tableLayoutPanel;
        private ToolStrip toolStrip;
        private QuarorioToolStripButton saveToolStripButton;
        private QuarorioToolStripButton cancelToolStripButton;
        private QuarorioToolStripButtonSeparator quarorioToolStripButtonSeparator1;
        private QuarorioToolStripButtonSeparator quarorioToolStripButtonSeparator2;
        private QuarorioToolStripButton helpToolStripButton;
        private ManualJobManagerErrorVisualizer channelMappingRuleSetsErrorVisualizer;
        private MenuStrip mainMenu;
        private ToolStripMenuItem cmrsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem addToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem showHelpToolStripMenuItem;
        private QuarorioToolStripButton addToolStripButton;
        private QuarorioToolStripButton deleteToolStripButton;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripMenuItem cancelToolStripMenuItem;
        private QuarorioComboBoxWithRecentItems mFilterCombo;
        private PictureBox mFilterPicture;
        private QUARORIOTabButton mClearFilterBtn;
        private System.Windows.Forms.Timer mFilterTimer;

        #endregion

        #region Warning descriptions

        /// <summary>
        /// Shared descriptions, each added at most once per validation pass; the same resource text
        /// serves as message and detail. Only the workflow-usage entry below is Information type,
        /// which UpdateErrorVisualiser does not count against saving.
        /// </summary>
        private IWarningDescription _emptyRuleSetNameWarningDescription = new QuarorioWarningDescription(Resources.ChannelMappingRule_EmptyRuleSetNameWarning, WarningType.Error, Resources.ChannelMappingRule_EmptyRuleSetNameWarning);
        private IWarningDescription _existingRuleSetNameWarningDescription = new QuarorioWarningDescription(Resources.ChannelMappingRule_ExistingRuleSetNameWarning, WarningType.Error, Resources.ChannelMappingRule_ExistingRuleSetNameWarning);
        private IWarningDescription _missingRuleDetailsWarningDescription = new QuarorioWarningDescription(Resources.ChannelMappingRule_MissingRuleDetailsWarning, WarningType.Error, Resources.ChannelMappingRule_MissingRuleDetailsWarning);
        private IWarningDescription _missingInputChannelNameWarningDescription = new QuarorioWarningDescription(Resources.ChannelMappingRule_MissingInputChannelNameWarning, WarningType.Error, Resources.ChannelMappingRule_MissingInputChannelNameWarning);
        private IWarningDescription _missingAliasNameWarningDescription = new QuarorioWarningDescription(Resources.ChannelMappingRule_MissingAliasNameWarning, WarningType.Error, Resources.ChannelMappingRule_MissingAliasNameWarning);
        private IWarningDescription _sameInputChannelNameWarningDescription = new QuarorioWarningDescription(Resources.ChannelMappingRule_SameInputChannelNameWarning, WarningType.Error, Resources.ChannelMappingRule_SameInputChannelNameWarning);
        private IWarningDescription _editedRuleIsUsedByWorkflow = new QuarorioWarningDescription(Resources.ChannelMappingRule_EditRuleIsUsedByWorkflowWarning, WarningType.Information, Resources.ChannelMappingRule_EditRuleIsUsedByWorkflowWarning);
        private IWarningDescription _sameInputChannelNameAndAliasNameWarningDescription = new QuarorioWarningDescription(Resources.ChannelMappingRuel_SameInputChannelNameAndAliasNameWarning, WarningType.Error, Resources.ChannelMappingRuel_SameInputChannelNameAndAliasNameWarning);
        private IWarningDescription _forbiddenCharactersInNameError = new QuarorioWarningDescription(LocalizedResources.ChannelMappingRule_ForbiddenCharactersInName, WarningType.Error, LocalizedResources.ChannelMappingRule_ForbiddenCharactersInName);

        #endregion

        #region Public members

        /// <summary>
        /// Builds controls and applies palette colors; the filter TextChanged handler is attached
        /// only after the initial filter text is set, so startup does not start the filter timer.
        /// </summary>
        public ChannelMappingRuleEditDlg()
        {
            InitializeComponent();
            Init();

            // Workaround for filter combo to avoid filter timer run-up and propagate filtered results

            mFilterCombo.TextChanged -= OnFilterTextChanged;
            // Sets the "all rules" label, which InitDataGridView and the tick handler treat as no
            // filter.
            InitFilterCombo();
            mFilterCombo.TextChanged += OnFilterTextChanged;
        }

        /// <summary>
        /// Chains to this() so all controls exist before the fields are set; the grid itself is
        /// only filled on Load, after these fields are in place.
        /// </summary>
        public ChannelMappingRuleEditDlg(ICPSystem cpSystem, ChannelMappingRuleEntity rule, ChannelMappingRuleDialogMode mode, List<string> existingChannelMappingRules) : this()
        {
            _cpSystem = cpSystem;
            _dialogMode = mode;
            _ruleForEdit = rule;
            _existingRuleSets = existingChannelMappingRules;
            // Gives initial focus to the add button.
            addToolStripButton.Select();
            // The observer is created before Load, because Load's ValidateAll calls CleanUp and
            // AddError on it.
            _errorObserver = new DbDialogsErrorObserver();
            channelMappingRuleSetsErrorVisualizer.Init(_errorObserver);            
        }

        /// <summary>
        /// Replaces designer-fixed colors of the grid edge, menus and tool strip with the current
        /// product palette.
        /// </summary>
        private void Init()
        {
            dgvRuleDetails.EdgeColor = ProductPalette.Current.GetColor(ProductColors.DialogItemBackground_rulesOverview);
            cmrsToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.MenuTextColor);
            helpToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.MenuTextColor);
            toolStrip.BackColor = ProductPalette.Current.GetColor(ProductColors.DialogItemBackground_menuWindows);
        }

        /// <summary>
        /// Copies the edited, not yet committed text of the InputChannelName and AliasName cells of
        /// each row into the entity at the same index of _channelMappingDetails, assuming rows and
        /// list share order and count.
        /// </summary>
        private void dgvRuleDetails_textBoxValueChanged(object sender, EventArgs e)
        {
            QUARORIOCustomTable dgvRuleDetails = sender as QUARORIOCustomTable;
            if (dgvRuleDetails.Rows.Count > 0)
            {
                for (int r = 0; r < dgvRuleDetails.Rows.Count; r++)
                {
                     _channelMappingDetails[r].InputChannelName = dgvRuleDetails.Rows[r].Cells["InputChannelName"].EditedFormattedValue.ToString();
                     _channelMappingDetails[r].AliasName = dgvRuleDetails.Rows[r].Cells["AliasName"].EditedFormattedValue.ToString();
                }
            }
        }

        
        /// <summary>
        /// Callback of the clear-filter tab button; resets the filter combo to its first item.
        /// </summary>
        private void OnClearFilter(object sender, string descr, string id)
        {
            mFilterCombo.SetSelectedIndexZero();
        }

        /// <summary>
        /// Fires once after the last filter keystroke; stopping first keeps it from repeating, then
        /// the clear button is enabled only for a real filter and the grid is rebuilt with the new
        /// text.
        /// </summary>
        private void OnFilterTimerTick(object sender, EventArgs e)
        {
            mFilterTimer.Stop();
            mClearFilterBtn.Enabled = !string.IsNullOrEmpty(mFilterCombo.Text) && mFilterCombo.Text != LocalizedResources.JobFilter_AllRules;
            InitDataGridView();
        }

        /// <summary>
        /// Sets the filter back to the "all rules" label and rebuilds at once; when this changes
        /// the text, TextChanged also restarts the timer, so the tick rebuilds once more.
        /// </summary>
        private void mClearFilterBtn_Clicked(object sender, EventArgs e)
        {
            mFilterCombo.Text = LocalizedResources.JobFilter_AllRules;
            InitDataGridView();
        }
        #endregion

        #region Private methods

        private void helpToolStripButton_Click(object sender, EventArgs e)
        {
            // Opens context help with a fixed topic id.
            QuarorioRipHelp.Instance.ShowContextHelp(null, "92");
        }

        /// <summary>
        /// Filling the grid first puts the rule name into tbRuleSetName, so the title is formatted
        /// with it; New mode leaves the title unchanged because the box is still empty.
        /// </summary>
        private void ChannelMappingRuleEditDlg_Load(object sender, EventArgs e)
        {
            InitDataGridView();

            if (!string.IsNullOrEmpty(tbRuleSetName.Text))
            {
                this.Text = string.Format(Resources.EditChannelMappingRulesSetDialogTitle, tbRuleSetName.Text);
            }
            // Validates right away so Save is disabled and warnings are shown before the first
            // edit.
            ValidateAll();
        }

        /// <summary>
        /// Debounce: each change restarts the 600 ms countdown, so typing "cyan" quickly causes one
        /// rebuild, 600 ms after the final "n".
        /// </summary>
        private void OnFilterTextChanged(object sender, EventArgs e)
        {
            if (mFilterTimer.Enabled)
            {
                mFilterTimer.Stop();
            }
            mFilterTimer.Start();
        }

        private void InitFilterCombo()
        {
            mFilterCombo.Text = LocalizedResources.JobFilter_AllRules;
        }

        /// <summary>
        /// Closes without saving; details already changed through grid binding are the same objects
        /// held by the rule.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Shared by the Save button and menu item. Edit mode with a rule updates that rule set in
        /// place; every other case, New or Duplicate, goes through AddRuleSet. Only the add path is
        /// wrapped, so its failure shows a message and keeps the dialog open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (_ruleForEdit != null && _dialogMode == ChannelMappingRuleDialogMode.Edit)
            {
                XMLDocument doc = new XMLDocument();

                _ruleForEdit.Name = tbRuleSetName.Text;
                // Rebuilds the rule's detail list from the master list, so rows hidden by the
                // filter stay and deleted rows drop out.
                _ruleForEdit.RuleMappingDetails.Clear();
                foreach (ChannelMappingRuleDetailsEntity mappingDetail in _allChannelMappingDetails)
                {
                    _ruleForEdit.RuleMappingDetails.Add(mappingDetail);
                }

                // The entity renders itself as XML text, which is parsed into a document because
                // the database call takes an XmlDocument.
                doc.LoadXml(_ruleForEdit.GetXml());
                _cpSystem.SystemDB.DBCommon.UpdateChannelMappingRuleSet(doc);
            }
            else
            {
                try
                {
                    AddRuleSet();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            // Reached only on success; the add-failure branch returns before this.
            Close();
        }

        /// <summary>
        /// New row defaults to ColorRemap with empty names and a fresh ID. Its priority starts as
        /// the current row count and SetPriority then renumbers: with 3 rows it gets 3, then
        /// becomes 4 as the fourth grid row.
        /// </summary>
        private void btnAddRuleDetail_Click(object sender, EventArgs e)
        {
            ChannelMappingRuleDetailsEntity ruleDetailItem = new ChannelMappingRuleDetailsEntity();
            ruleDetailItem.ActionType = CPTypes.Classes.ChannelMappingRuleActionType.ColorRemap;
            ruleDetailItem.AliasName = string.Empty;
            ruleDetailItem.ID = Guid.NewGuid();
            ruleDetailItem.InputChannelName = string.Empty;
            ruleDetailItem.Priority = dgvRuleDetails.Rows.Count;

            // Added to both lists so it shows in the grid even under an active filter and is
            // saved.
            _channelMappingDetails.Add(ruleDetailItem);
            _allChannelMappingDetails.Add(ruleDetailItem);
            // Subscribes so that picking another action in the grid passes through the dialog's
            // handlers.
            ruleDetailItem.ActionType_Updating += new ChannelMappingRuleDetailsEntity.ActionTypeUpdating(detail_ActionType_Updating);
            ruleDetailItem.ActionType_Updated += new ChannelMappingRuleDetailsEntity.ActionTypeUpdated(detail_ActionType_Updated);

            // ResetBinding runs first so the grid already contains the new row when SetPriority
            // reads the rows.
            ResetBinding();
            SetPriority();
            ValidateAll();
        }

        /// <summary>
        /// Runs before an action change takes effect. For AdvancedRemap it opens the spot color
        /// dialog prefilled from the detail; OK stores the chosen color and its text as alias, and
        /// Cancel reports back through e.Canceled. Other changes clear the alias as below.
        /// Exceptions are logged and not passed on.
        /// </summary>
        void detail_ActionType_Updating(object sender, ChannelMappingRuleDetailsEntity.ActionTypeEventArgs e)
        {
            try
            {
                ChannelMappingRuleDetailsEntity ruleDetail = sender as ChannelMappingRuleDetailsEntity;
                if (e.NewActionType == ChannelMappingRuleActionType.AdvancedRemap)
                {
                    using (DefineSpotColorDialog dlg = DefineSpotColorDialog.Create(true, new List<string>(), new List<string>()))
                    {
                        // Starting definition for the dialog; when the detail has both CMYK and
                        // Lab, the CMYK branch wins and Lab is not passed.
                        ColorDefinition colorDef = new ColorDefinition(ChannelType.NotApplicable, -1024);
                        
                        if (ruleDetail.CMYK != null)
                        {
                            colorDef.ColorVal.Add(new ColorVal(ChannelType.Cyan, ruleDetail.CMYK.c));
                            colorDef.ColorVal.Add(new ColorVal(ChannelType.Magenta, ruleDetail.CMYK.m));
                            colorDef.ColorVal.Add(new ColorVal(ChannelType.Yellow, ruleDetail.CMYK.y));
                            colorDef.ColorVal.Add(new ColorVal(ChannelType.Black, ruleDetail.CMYK.k));
                        }
                        else if (ruleDetail.Lab != null)
                        {
                            // Lab values switch the definition to CIELAB and pass the stored
                            // target.
                            colorDef.ColorType = ColorDefinition.colorType.CIELAB;
                            colorDef.TargetLab = ruleDetail.Lab;
                        }
                        
                        // Opacity, combine type and profile flag come from the detail's context in
                        // either case.
                        colorDef.Opacity = ruleDetail.Context.Opacity;
                        colorDef.CombineType = ruleDetail.Context.CombineType;
                        colorDef.WithColorProfile = ruleDetail.Context.WithColorProfile;
                        
                        dlg.CurrentColDef = colorDef;
                        dlg.Icon = _cpSystem.ProductInfo.ProductIcon;
                        dlg.ShowDialog();
                        if (dlg.DialogResult == DialogResult.OK)
                        {
                            IColorItem colorDefinitionItem = dlg.CreatedColorItem;
                            if (colorDefinitionItem != null)
                            {
                                // When Lab.L is not -1 the Lab result is kept and CMYK cleared,
                                // otherwise CMYK is kept and Lab cleared, so the detail ends up
                                // with only one of the two.
                                if (colorDefinitionItem.Lab.L != -1)
                                {
                                    ruleDetail.AliasName = colorDefinitionItem.Lab.ToString();
                                    ruleDetail.Lab = colorDefinitionItem.Lab;
                                    ruleDetail.CMYK = null;
                                }
                                else
                                {
                                    ruleDetail.AliasName = colorDefinitionItem.CMYK.ToString();
                                    ruleDetail.CMYK = colorDefinitionItem.CMYK;
                                    ruleDetail.Lab = null;
                                }
                               
                                ruleDetail.Context.CombineType = colorDefinitionItem.ColorDef.CombineType;
                                // KnockOut forces opacity to 0 whatever the dialog returned; other
                                // combine types take the dialog's opacity.
                                if (colorDefinitionItem.ColorDef.CombineType == SpotCombineType.KnockOut)
                                {
                                    ruleDetail.Context.Opacity = 0d;
                                }
                                else
                                {
                                    ruleDetail.Context.Opacity = colorDefinitionItem.ColorDef.Opacity;
                                }
                                ruleDetail.Context.WithColorProfile = colorDefinitionItem.ColorDef.WithColorProfile;
                            }
                        }
                        else
                        {
                            // Cancelling the color dialog marks the change as cancelled and leaves
                            // the detail's color untouched.
                            e.Canceled = true;
                        }
                    }
                }
                else if (e.NewActionType != ChannelMappingRuleActionType.ColorRemap)
                {
                    // if the action is changed then clear the alias name
                    ruleDetail.AliasName = string.Empty;
                }
                else if (e.NewActionType == ChannelMappingRuleActionType.ColorRemap && e.OldActionType != ChannelMappingRuleActionType.ColorRemap)
                {
                    ruleDetail.AliasName = string.Empty;
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// After the action has changed, the alias cell's read-only state is reapplied and the rule
        /// set is revalidated.
        /// </summary>
        void detail_ActionType_Updated(object sender, EventArgs e)
        {
            DisableAliasNameColumn();
            ValidateAll();
        }

        /// <summary>
        /// Collects the indices of the selected rows, sorts them descending and removes from the
        /// highest down, so earlier removals do not shift later indices: selected 1 and 3 remove 3
        /// first, then 1.
        /// </summary>
        private void btnDeleteRuleDetail_Click(object sender, EventArgs e)
        {
            if (dgvRuleDetails.SelectedRows.Count > 0)
            {
                ArrayList itemToRemove = new ArrayList();
                for (int i = 0; i < dgvRuleDetails.SelectedRows.Count; i++)
                {
                    itemToRemove.Add(dgvRuleDetails.SelectedRows[i].Index);
                }

                itemToRemove.Sort();
                itemToRemove.Reverse();

                foreach (int index in itemToRemove)
                {
                    // Unsubscribes before removal so removed entities no longer call back into
                    // this dialog.
                    _channelMappingDetails[index].ActionType_Updating -= new ChannelMappingRuleDetailsEntity.ActionTypeUpdating(detail_ActionType_Updating);
                    _channelMappingDetails[index].ActionType_Updated -= new ChannelMappingRuleDetailsEntity.ActionTypeUpdated(detail_ActionType_Updated);

                    // Removal from the master list is by reference, and from the visible list by
                    // index.
                    _allChannelMappingDetails.Remove(_channelMappingDetails[index]);
                    _channelMappingDetails.RemoveAt(index);
                }

                ResetBinding();
                SetPriority();
                ValidateAll();
            }
        }


        /// <summary>
        /// Each committed cell change revalidates.
        /// </summary>
        private void dgvRuleDetails_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            ValidateAll();
        }

        /// <summary>
        /// The reorder buttons have already moved the row; priorities are renumbered from the new
        /// grid order before rebinding, so the priority column shows the new numbers.
        /// </summary>
        private void dgvRuleDetails_OrderPositionChangedEvent(object sender, QUARORIOCustomTablePosButtonEventArgs e)
        {
            SetPriority();
            ResetBinding();
            ValidateAll();
        }

        /// <summary>
        /// Maps each grid row back to its entity by ID and sets Priority to the 1-based row index.
        /// Only visible rows are renumbered; details hidden by the filter keep their previous
        /// priority.
        /// </summary>
        private void SetPriority()
        {
            foreach (DataGridViewRow row in dgvRuleDetails.Rows)
            {
                ChannelMappingRuleDetailsEntity mapping = row.DataBoundItem as ChannelMappingRuleDetailsEntity;
                foreach (ChannelMappingRuleDetailsEntity mappingDetail in _channelMappingDetails)
                {
                    if (mapping.ID == mappingDetail.ID)
                    {
                        mappingDetail.Priority = row.Index + 1;
                        break;
                    }
                }
            }
        }

        private void tbRuleSetName_TextChanged(object sender, EventArgs e)
        {
            ValidateAll();
        }

        /// <summary>
        /// Column 0, row 2 holds the error visualizer, which is transparent, so filling that cell
        /// with the current status color shows through it.
        /// </summary>
        private void tableLayoutPanel_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            if (e.Column == 0 && e.Row == 2)
            {
                using (SolidBrush brush = new SolidBrush(_errorVisualizerBackColor))
                {
                    e.Graphics.FillRectangle(brush, e.CellBounds);
                }
            }
        }        

        /// <summary>
        /// Exact, case-sensitive comparison against the other rule set names; used to find a free
        /// name for a duplicate.
        /// </summary>
        private bool IsRuleNameInUse(string ruleName)
        {
            bool ruleNameInUse = false;

            foreach (string s in _existingRuleSets)
            {
                if (ruleName.Equals(s))
                {
                    ruleNameInUse = true;
                    break;
                }
            }

            return ruleNameInUse;
        }


        /// <summary>
        /// Delete is enabled only while the grid has rows; rows alternate white and the palette's
        /// settings background. ValidateAll calls this after each change.
        /// </summary>
        private void SetupDataGridView()
        {
            if (dgvRuleDetails.Rows.Count == 0)
            {
                deleteToolStripButton.Enabled = false;
                deleteToolStripMenuItem.Enabled = false;
            }            
            else
            {
                deleteToolStripButton.Enabled = true;
                deleteToolStripMenuItem.Enabled = true;
            }

            for (int i = 0; i < dgvRuleDetails.Rows.Count; i++)
            {
                if (i % 2 == 0)
                {
                    dgvRuleDetails.Rows[i].DefaultCellStyle.BackColor = Color.FromArgb(255, 255, 255);
                }
                else
                {
                    dgvRuleDetails.Rows[i].DefaultCellStyle.BackColor = ProductPalette.Current.GetColor(ProductColors.DialogItemBackground_settingsWindows);
                }
            }
        }

        /// <summary>
        /// Search entity by regular expressions and returns true when any string type property contains the keyword, otherwise return false
        /// </summary>
        /// <param name="entity">Entity to be serach</param>
        /// <param name="keyword">Keyword for search</param>
        /// <returns>Returns true if any string type property contains the keyword, otherwise return false</returns>
        public static bool SearchEntityByRegex(ChannelMappingRuleDetailsEntity entity, string keyword)
        {
            // The keyword is escaped, so regex characters match literally and the test is a
            // case-insensitive substring search over the public string properties: "c*" matches
            // only text containing "c*". An empty keyword matches any non-null string.
            Type type = entity.GetType();
            // Iterate object properties
            System.Reflection.PropertyInfo[] props = type.GetProperties();
            foreach (System.Reflection.PropertyInfo prop in props)
            {
                // Only try to check string type
                if (prop.PropertyType == typeof(string))
                {
                    // Properties whose value is null are skipped instead of being matched.
                    string value = (string)prop.GetValue(entity, null);
                    if (value != null)
                    {
                        // Check if value contains filter using regular expression - ignore case
                        Match match = Regex.Match(value, Regex.Escape(keyword), RegexOptions.IgnoreCase);
                        if (match.Success)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Rebuilds columns, action choices and the visible list. New mode skips the loading and
        /// filtering block, so the visible list keeps only the rows added in this dialog and the
        /// filter is not applied. Other modes load once, then refilter the master list on every
        /// call.
        /// </summary>
        private void InitDataGridView() 
        {
            dgvRuleDetails.AutoGenerateColumns = false;

            if (_dialogMode != ChannelMappingRuleDialogMode.New)
            {
                if (_dialogMode == ChannelMappingRuleDialogMode.Edit)
                {
                    // Without removing the rule's own name, keeping it unchanged would raise the
                    // duplicate-name error; the Contains check makes repeated rebuilds harmless.
                    if (_existingRuleSets.Contains(_ruleForEdit.Name))
                    {
                        _existingRuleSets.Remove(_ruleForEdit.Name); // remove the edited rule from the existing rules
                    }

                    if (!_detailsLoaded)
                    {
                        tbRuleSetName.Text = _ruleForEdit.Name;
                    }

                    // An edited rule used by any workflow gets an Information entry, which does
                    // not disable Save.
                    IList<string> rulesUsedByWorkflows = _cpSystem.SystemPools.WorkflowPool.InUseChannelMappingRule(_ruleForEdit.ID);
                    if (rulesUsedByWorkflows.Count > 0)
                    {
                        _errorObserver.AddError(_editedRuleIsUsedByWorkflow);
                    }
                }
                else if (_dialogMode == ChannelMappingRuleDialogMode.Duplicate && !_detailsLoaded)
                {
                   // Finds the first free name: if the prefix plus name is taken, suffix 1 is
                   // tried, then 2 and so on, e.g. "<prefix> A" is taken, then "<prefix> A 1",
                   // then "<prefix> A 2" is chosen.
                   int sufix = 1;
                   string duplicatedRuleName = LocalizedResources.Dialogs_Image_CopyOf + " " + _ruleForEdit.Name;
                   while (IsRuleNameInUse(duplicatedRuleName))
                   {
                       duplicatedRuleName = LocalizedResources.Dialogs_Image_CopyOf + " " + _ruleForEdit.Name + " " + sufix.ToString();
                       sufix++;
                   }

                   tbRuleSetName.Text = duplicatedRuleName;
                }

                if (!_detailsLoaded)
                {
                    // The master list holds the same entity objects as the rule, so grid edits
                    // change the rule's details directly.
                    _allChannelMappingDetails.AddRange(_ruleForEdit.RuleMappingDetails);
                    _detailsLoaded = true;
                }

                // The visible list is rebuilt from the master list on each call.
                _channelMappingDetails.Clear();

                #region Filter

                string filter = mFilterCombo.Text;
                // No filtering when the text is empty or equals the "all rules" label.
                bool isFiltered = !string.IsNullOrEmpty(filter) && (mFilterCombo.Text != LocalizedResources.JobFilter_AllRules);

                foreach (ChannelMappingRuleDetailsEntity ruleDetailItem in _allChannelMappingDetails)
                {
                    // Removing before adding leaves each entity with exactly one subscription per
                    // handler, however many times the grid is rebuilt.
                    ruleDetailItem.ActionType_Updating -= new ChannelMappingRuleDetailsEntity.ActionTypeUpdating(detail_ActionType_Updating);
                    ruleDetailItem.ActionType_Updated -= new ChannelMappingRuleDetailsEntity.ActionTypeUpdated(detail_ActionType_Updated);
                    ruleDetailItem.ActionType_Updating += new ChannelMappingRuleDetailsEntity.ActionTypeUpdating(detail_ActionType_Updating);
                    ruleDetailItem.ActionType_Updated += new ChannelMappingRuleDetailsEntity.ActionTypeUpdated(detail_ActionType_Updated);

                    #region Filter

                    var actionTypeName = ruleDetailItem.ActionType.ToString();

                    // Search defined by regex or action type
                    var isRegexMatch = SearchEntityByRegex(ruleDetailItem, filter);
                    var isActionTypeMatch = actionTypeName.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0;
                    // The non-short-circuit | runs both searches even when unfiltered. With a
                    // filter, an item is kept when any string property or its action name contains
                    // the text ignoring case, e.g. "excl" keeps Exclude rows.
                    var foundMatch = !isFiltered | isRegexMatch | isActionTypeMatch;

                    #endregion

                    // only add matched items
                    if (foundMatch)
                    {
                        _channelMappingDetails.Add(ruleDetailItem);
                    }

                    #endregion
                }
            }
            
            // Columns are recreated on every rebuild.
            CreateColumns();

            // Dropdown choices in this order; RelativeColorRemap appears only when the
            // AdvancedColorMapping license is available.
            List<ChannelMappingRuleActionType> actions = new List<ChannelMappingRuleActionType>
                                                         {
                                                             ChannelMappingRuleActionType.ColorRemap,
                                                             ChannelMappingRuleActionType.Exclude
                                                         };

            if (_cpSystem.ProductInfo.IsLicenseAvailable(Licenses.AdvancedColorMapping))
            {
                actions.Add(ChannelMappingRuleActionType.RelativeColorRemap);
            }
            
            actions.Add(ChannelMappingRuleActionType.AbsoluteColorRemap);
            actions.Add(ChannelMappingRuleActionType.AdvancedRemap);

            ((DataGridViewComboBoxColumn)dgvRuleDetails.Columns["Action"]).DataSource = actions;

            // Sorting by priority before binding makes the grid show the rows in priority order.
            _channelMappingDetails.Sort(new ChannelMappingDetailComparerByPriority());
            _bindingSource.DataSource = _channelMappingDetails;
            dgvRuleDetails.DataSource = _bindingSource;
            ResetBinding();
            dgvRuleDetails.RefreshData();
            // Reapplies alias read-only state after the refresh.
            DisableAliasNameColumn();
        }

        /// <summary>
        /// Creates four columns: read-only priority, input channel, the action combo named "Action"
        /// and the alias. The names "InputChannelName" and "AliasName" are used by cell lookups,
        /// and the action column lands at index 2, which DisableAliasNameColumn reads. Sorting is
        /// disabled so row order stays priority order.
        /// </summary>
        private void CreateColumns()
        {
            dgvRuleDetails.Columns.Clear();
            DataGridViewTextBoxColumn priorityColumn = new DataGridViewTextBoxColumn();
            priorityColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            priorityColumn.ReadOnly = true;
            priorityColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            priorityColumn.DataPropertyName = "Priority";
            priorityColumn.HeaderCell = new CustomGridHeaderCell();
            priorityColumn.HeaderText = string.Empty;
            priorityColumn.MinimumWidth = 35;
            priorityColumn.ToolTipText = LocalizedResources.Priority;
            dgvRuleDetails.Columns.Add(priorityColumn);

            DataGridViewTextBoxColumn inputChannelNameColumn = new DataGridViewTextBoxColumn();
            inputChannelNameColumn.Resizable = DataGridViewTriState.True;
            inputChannelNameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            inputChannelNameColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            inputChannelNameColumn.DataPropertyName = "InputChannelName";
            inputChannelNameColumn.HeaderCell = new CustomGridHeaderCell();
            inputChannelNameColumn.Name = "InputChannelName";
            inputChannelNameColumn.HeaderText = LocalizedResources.DataGridViewHeaderText_ChannelMappingEditDialog_InputChannelName;
            inputChannelNameColumn.ToolTipText = inputChannelNameColumn.HeaderText;
            inputChannelNameColumn.FillWeight = 200;
            inputChannelNameColumn.MinimumWidth = 200;
            dgvRuleDetails.Columns.Add(inputChannelNameColumn);

            DataGridViewComboBoxColumn actionTypeColumn = new DataGridViewComboBoxColumn();
            actionTypeColumn.Resizable = DataGridViewTriState.True;
            actionTypeColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            actionTypeColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
            actionTypeColumn.FlatStyle = FlatStyle.Flat;
            actionTypeColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            actionTypeColumn.DataPropertyName = "ActionType";
            actionTypeColumn.HeaderCell = new CustomGridHeaderCell();
            actionTypeColumn.Name = "Action";
            actionTypeColumn.HeaderText = LocalizedResources.DataGridViewHeaderText_ChannelMappingEditDialog_ActionType;
            actionTypeColumn.ToolTipText = actionTypeColumn.HeaderText;
            actionTypeColumn.FillWeight = 110;
            actionTypeColumn.MinimumWidth = 110;
            dgvRuleDetails.Columns.Add(actionTypeColumn);

            DataGridViewTextBoxColumn aliasNameColumn = new DataGridViewTextBoxColumn();
            aliasNameColumn.Resizable = DataGridViewTriState.True;
            aliasNameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            aliasNameColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            aliasNameColumn.HeaderCell = new CustomGridHeaderCell();
            aliasNameColumn.DataPropertyName = "AliasName";
            aliasNameColumn.Name = "AliasName";
            aliasNameColumn.HeaderText = LocalizedResources.DataGridViewHeaderText_ChannelMappingEditDialog_AliasName;
            aliasNameColumn.ToolTipText = aliasNameColumn.HeaderText;
            aliasNameColumn.FillWeight = 110;
            aliasNameColumn.MinimumWidth = 110;
            dgvRuleDetails.Columns.Add(aliasNameColumn);
        }

        /// <summary>
        /// Reads each row's action cell at column index 2, parses its value's text as the enum
        /// ignoring case, and leaves the alias editable only for ColorRemap. A cell whose value is
        /// null throws inside the try, which logs it and leaves the remaining rows as they were.
        /// </summary>
        private void DisableAliasNameColumn()
        {
            try
            {
                foreach (DataGridViewRow gridRow in dgvRuleDetails.Rows)
                {
                    foreach (DataGridViewCell cell in gridRow.Cells)
                    {
                        if (cell.ColumnIndex == 2)
                        {
                            DataGridViewComboBoxCell combo = (DataGridViewComboBoxCell)cell;
                            ChannelMappingRuleActionType actionName = (ChannelMappingRuleActionType)Enum.Parse(typeof(ChannelMappingRuleActionType), combo.Value.ToString(), true);
                            if (actionName == ChannelMappingRuleActionType.ColorRemap)
                            {
                                dgvRuleDetails.Rows[gridRow.Index].Cells["AliasName"].ReadOnly = false;
                            }
                            else
                            {
                                dgvRuleDetails.Rows[gridRow.Index].Cells["AliasName"].ReadOnly = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Builds a new rule set with a fresh ID, name and creation time, and gives every detail in
        /// the master list that set's ID and a new detail ID, so a duplicate shares no IDs with its
        /// source. These are the loaded entity objects, so in Duplicate mode the source rule's
        /// details are changed too. Exceptions are logged and rethrown.
        /// </summary>
        private void AddRuleSet()
        {
            try
            {
                Guid ruleSetGuid = Guid.NewGuid();

                ChannelMappingRuleEntity rule = new ChannelMappingRuleEntity();
                rule.Name = tbRuleSetName.Text;
                rule.ID = ruleSetGuid;
                rule.Created = DateTime.Now;

                foreach (ChannelMappingRuleDetailsEntity mappingDetail in _allChannelMappingDetails)
                {
                    mappingDetail.RuleSetId = ruleSetGuid;
                    mappingDetail.ID = Guid.NewGuid();
                    rule.RuleMappingDetails.Add(mappingDetail);
                }

                string xml = rule.GetXml();
                XMLDocument doc = new XMLDocument();
                doc.LoadXml(xml);
                _cpSystem.SystemDB.DBCommon.AddChannelMappingRuleSet(doc);
            }
            catch (Exception ex)
            {
                // Failures are logged and passed on to btnOK_Click, which reports them and keeps
                // the dialog open.
                Logging.LogException(ex);
                throw;
            }
        }

        /// <summary>
        /// Rebuilds all entries from scratch. Name, detail presence and wildcard checks add entries
        /// directly, with a wildcard entry for each offending name; the other per-detail checks
        /// only set flags, so each of those kinds is reported once however many rows fail. Only the
        /// visible list is checked, so under a filter hidden rows are skipped, and a filter that
        /// matches nothing raises the missing-details error.
        /// </summary>
        private void ValidateAll()
        {
            _errorObserver.CleanUp();

            bool emptyInputChannelName = false;
            bool emptyAliasName = false;
            bool sameInputChannelName = false;
            bool isSameInputChannNameAndAliasName = false;

            // Null, empty or whitespace-only names are errors; forbidden characters are checked
            // only on a non-blank name.
            if (string.IsNullOrEmpty(tbRuleSetName.Text) || string.IsNullOrEmpty(tbRuleSetName.Text.Trim()))
            {
                _errorObserver.AddError(_emptyRuleSetNameWarningDescription);
            }
            else
            {
                Regex forbiddenCharactersRegex = new Regex(FORBIDDEN_CHARACTERS_REGEX);
                if (forbiddenCharactersRegex.IsMatch(tbRuleSetName.Text.Trim()))
                {
                    _errorObserver.AddError(_forbiddenCharactersInNameError);
                }
            }

            // Checks both the raw and trimmed name, so "A " is rejected when "A" exists;
            // comparison is case-sensitive.
            if (_existingRuleSets != null)
            {
                if (_existingRuleSets.Contains(tbRuleSetName.Text) || _existingRuleSets.Contains(tbRuleSetName.Text.Trim()))
                {
                    _errorObserver.AddError(_existingRuleSetNameWarningDescription);
                }
            }

            if (_channelMappingDetails == null || _channelMappingDetails.Count == 0)
            {
                _errorObserver.AddError(_missingRuleDetailsWarningDescription);
            }

            foreach (ChannelMappingRuleDetailsEntity ruleDetail in _channelMappingDetails)
            {
                if (string.IsNullOrEmpty(ruleDetail.InputChannelName) || string.IsNullOrEmpty(ruleDetail.InputChannelName.Trim()))
                {
                    emptyInputChannelName = true;
                }

                // An alias is required only for ColorRemap rows.
                if (ruleDetail.ActionType == ChannelMappingRuleActionType.ColorRemap)
                {
                    if (string.IsNullOrEmpty(ruleDetail.AliasName) || string.IsNullOrEmpty(ruleDetail.AliasName.Trim()))
                    {
                        emptyAliasName = true;
                    }
                }

                if (!string.IsNullOrEmpty(ruleDetail.InputChannelName))
                {
                    // At most one '*' per input name: "C*y*" produces an error naming it.
                    int countWildCardChar = ruleDetail.InputChannelName.Count(c => c == '*');
                    if (countWildCardChar > 1)
                        _errorObserver.AddError(new QuarorioWarningDescription(string.Format(Resources.ValidatorMessage_ChannelMappingRuleDialog_NotAllowedNumberOfWildCardCharacters,
                                                                                          ruleDetail.InputChannelName), 
                                                                            WarningType.Error,
                                                                            string.Format(Resources.ValidatorMessage_ChannelMappingRuleDialog_NotAllowedNumberOfWildCardCharacters,
                                                                                          ruleDetail.InputChannelName)));
                }
                if (!string.IsNullOrEmpty(ruleDetail.AliasName))
                {
                    int countWildCardChar = ruleDetail.AliasName.Count(c => c == '*');
                    if (countWildCardChar > 1)
                        _errorObserver.AddError(new QuarorioWarningDescription(string.Format(Resources.ValidatorMessage_ChannelMappingRuleDialog_NotAllowedNumberOfWildCardCharacters,
                                                                                          ruleDetail.AliasName),
                                                                            WarningType.Error,
                                                                            string.Format(Resources.ValidatorMessage_ChannelMappingRuleDialog_NotAllowedNumberOfWildCardCharacters,
                                                                                          ruleDetail.AliasName)));
                }
                if (!string.IsNullOrEmpty(ruleDetail.InputChannelName) && !string.IsNullOrEmpty(ruleDetail.AliasName))
                {
                    // An alias may contain '*' only if its input does: "Cyan" to "C*" is an error,
                    // "C*" to "X*" is allowed.
                    if (!ruleDetail.InputChannelName.Contains("*") && ruleDetail.AliasName.Contains("*"))
                    _errorObserver.AddError(new QuarorioWarningDescription(string.Format(Resources.ValidatorMessage_ChannelMappingRuleDialog_NotAllowedCombinationOfWildCardCharacters,
                                                                                          ruleDetail.AliasName),
                                                                            WarningType.Error,
                                                                            string.Format(Resources.ValidatorMessage_ChannelMappingRuleDialog_NotAllowedCombinationOfWildCardCharacters,
                                                                                          ruleDetail.AliasName)));
                }

                // Trimmed, case-insensitive comparison: input " Cyan" with alias "CYAN" is
                // flagged.
                if (!string.IsNullOrEmpty(ruleDetail.InputChannelName) && !string.IsNullOrEmpty(ruleDetail.InputChannelName.Trim()) &&
                    !string.IsNullOrEmpty(ruleDetail.AliasName) && !string.IsNullOrEmpty(ruleDetail.AliasName.Trim()) &&
                    ruleDetail.InputChannelName.Trim().Equals(ruleDetail.AliasName.Trim(), StringComparison.InvariantCultureIgnoreCase) )
                {
                    isSameInputChannNameAndAliasName = true;
                }

            }

            // Compares every pair i < j once, trimmed and ignoring case; n rows take n(n-1)/2
            // comparisons.
            for (int i = 0; i < _channelMappingDetails.Count - 1; i++)
            {
                for (int j = i + 1; j < _channelMappingDetails.Count; j++)
                {
                    if (!string.IsNullOrEmpty(_channelMappingDetails[i].InputChannelName) && !string.IsNullOrEmpty(_channelMappingDetails[i].InputChannelName.Trim()) &&
                        !string.IsNullOrEmpty(_channelMappingDetails[j].InputChannelName) && !string.IsNullOrEmpty(_channelMappingDetails[j].InputChannelName.Trim()) &&
                        _channelMappingDetails[i].InputChannelName.Trim().Equals(_channelMappingDetails[j].InputChannelName.Trim(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        sameInputChannelName = true;         
                    }
                }
            }

            if (emptyInputChannelName)
            {
                _errorObserver.AddError(_missingInputChannelNameWarningDescription);
            }
            if (emptyAliasName)
            {
                _errorObserver.AddError(_missingAliasNameWarningDescription);
            }
            if (sameInputChannelName)
            {
                _errorObserver.AddError(_sameInputChannelNameWarningDescription);
            }
            if (isSameInputChannNameAndAliasName)
            {
                _errorObserver.AddError(_sameInputChannelNameAndAliasNameWarningDescription);
            }

            // Grid styling and delete state first, then Save state and color, then listeners are
            // told the list changed.
            SetupDataGridView();
            UpdateErrorVisualiser();
            _errorObserver.ErrorListChangedFireUp();
        }
        
        /// <summary>
        /// Save is enabled when no Error-type entry exists. The loop stops at the first Error;
        /// Warning entries set hasWarning, Information entries affect neither. Status color is
        /// green without entries that matter, lemon chiffon with warnings, and orange with errors.
        /// </summary>
        private void UpdateErrorVisualiser()
        {
            List<IWarningDescription> allErrors = _errorObserver.GetAllErrors();

            bool validationPassed = true;
            bool hasWarning = false;
            if (allErrors != null)
            {
                foreach (IWarningDescription warning in allErrors)
                {
                    if (warning.Type == WarningType.Error)
                    {
                        validationPassed = false;
                        break;
                    }

                    if (warning.Type == WarningType.Warning)
                    {
                        hasWarning = true;
                    }
                }
            }

            saveToolStripButton.Enabled = validationPassed;
            saveToolStripMenuItem.Enabled = validationPassed;
            // The visualizer can be reached by Tab only while errors exist.
            channelMappingRuleSetsErrorVisualizer.TabStop = !validationPassed;
            if (validationPassed)
            {
                if (hasWarning)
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

            // Repainting the table makes CellPaint use the new color.
            tableLayoutPanel.Refresh();
        }

        /// <summary>
        /// ResetBindings(false) re-reads the items without a schema change; alias read-only state
        /// is reapplied afterwards, and the reorder buttons are enabled only with two or more
        /// visible rows.
        /// </summary>
        private void ResetBinding()
        {
            _bindingSource.ResetBindings(false);
            DisableAliasNameColumn();

            dgvRuleDetails.EnableOrderPositionButtons(_channelMappingDetails.Count > 1);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes the designer container, which owns the tool strip buttons and separators
        /// created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: menu, tool strip, error visualizer and main panel stacked in the
        /// table; the Save button and menu item both call btnOK_Click, and Add, Delete, Cancel and
        /// Help are wired the same way. The filter picture, combo and clear button are hosted in
        /// the tool strip, and the timer's 600 ms interval drives the filter debounce.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ChannelMappingRuleEditDlg));
            panel = new Panel();
            panelBottom = new Panel();
            panelTop = new Panel();
            dgvRuleDetails = new QUARORIOCustomTable();
            lblRuleSetName = new Label();
            tbRuleSetName = new TextBox();
            tableLayoutPanel = new TableLayoutPanel();
            mainMenu = new MenuStrip();
            cmrsToolStripMenuItem = new ToolStripMenuItem();
            saveToolStripMenuItem = new ToolStripMenuItem();
            cancelToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            addToolStripMenuItem = new ToolStripMenuItem();
            deleteToolStripMenuItem = new ToolStripMenuItem();
            helpToolStripMenuItem = new ToolStripMenuItem();
            showHelpToolStripMenuItem = new ToolStripMenuItem();
            channelMappingRuleSetsErrorVisualizer = new ManualJobManagerErrorVisualizer();
            toolStrip = new ToolStrip();
            saveToolStripButton = new QuarorioToolStripButton(components);
            cancelToolStripButton = new QuarorioToolStripButton(components);
            quarorioToolStripButtonSeparator1 = new QuarorioToolStripButtonSeparator(components);
            addToolStripButton = new QuarorioToolStripButton(components);
            deleteToolStripButton = new QuarorioToolStripButton(components);
            quarorioToolStripButtonSeparator2 = new QuarorioToolStripButtonSeparator(components);
            helpToolStripButton = new QuarorioToolStripButton(components);
            mFilterCombo = new QuarorioComboBoxWithRecentItems();
            mFilterPicture = new PictureBox();
            ((ISupportInitialize)mFilterPicture).BeginInit();
            mClearFilterBtn = new QUARORIOTabButton(Resources.search_display_clear, "Clear Filter", new TabActionHandler(OnClearFilter), string.Empty);
            mFilterTimer = new System.Windows.Forms.Timer();
            panel.SuspendLayout();
            panelBottom.SuspendLayout();
            panelTop.SuspendLayout();
            tableLayoutPanel.SuspendLayout();
            mainMenu.SuspendLayout();
            toolStrip.SuspendLayout();
            SuspendLayout();

            // panel
            panel.Controls.Add(panelBottom);
            panel.Controls.Add(lblRuleSetName);
            panel.Controls.Add(tbRuleSetName);
            resources.ApplyResources(panel, "panel");
            panel.Name = "panel";

            // panelBottom
            resources.ApplyResources(panelBottom, "panelBottom");
            panelBottom.BackColor = Color.FromArgb(174, 198, 222);
            panelBottom.Controls.Add(panelTop);
            panelBottom.Name = "panelBottom";

            // panelTop
            resources.ApplyResources(panelTop, "panelTop");
            panelTop.BackColor = Color.White;
            panelTop.Controls.Add(dgvRuleDetails);
            panelTop.Name = "panelTop";

            // dgvRuleDetails
            resources.ApplyResources(dgvRuleDetails, "dgvRuleDetails");
            dgvRuleDetails.AutoGenerateColumns = false;
            dgvRuleDetails.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvRuleDetails.BackColor = Color.FromArgb(96, 144, 190);
            dgvRuleDetails.BackgroundColor = Color.White;
            dgvRuleDetails.ColumnHeadersHeight = 24;
            dgvRuleDetails.EdgeColor = Color.FromArgb(181, 203, 224);
            dgvRuleDetails.ForeColor = Color.Black;
            dgvRuleDetails.Name = "dgvRuleDetails";
            dgvRuleDetails.OwnerSortable = false;
            dgvRuleDetails.ResizeLastColumnBeyondRightEdge = false;
            dgvRuleDetails.ShowCellToolTips = true;
            dgvRuleDetails.ShowSortBar = true;
            dgvRuleDetails.OrderPositionChangedEvent += new EventHandler<QUARORIOCustomTablePosButtonEventArgs>(dgvRuleDetails_OrderPositionChangedEvent);
            dgvRuleDetails.CellValueChanged += new DataGridViewCellEventHandler(dgvRuleDetails_CellValueChanged);

            // lblRuleSetName
            resources.ApplyResources(lblRuleSetName, "lblRuleSetName");
            lblRuleSetName.ForeColor = Color.FromArgb(0, 70, 185);
            lblRuleSetName.Name = "lblRuleSetName";

            // tbRuleSetName
            resources.ApplyResources(tbRuleSetName, "tbRuleSetName");
            tbRuleSetName.Name = "tbRuleSetName";
            tbRuleSetName.TextChanged += new EventHandler(tbRuleSetName_TextChanged);

            // tableLayoutPanel
            resources.ApplyResources(tableLayoutPanel, "tableLayoutPanel");
            tableLayoutPanel.Controls.Add(mainMenu, 0, 0);
            tableLayoutPanel.Controls.Add(channelMappingRuleSetsErrorVisualizer, 0, 2);
            tableLayoutPanel.Controls.Add(panel, 0, 3);
            tableLayoutPanel.Controls.Add(toolStrip, 0, 1);
            tableLayoutPanel.Name = "tableLayoutPanel";
            tableLayoutPanel.CellPaint += new TableLayoutCellPaintEventHandler(tableLayoutPanel_CellPaint);

            // mainMenu
            mainMenu.BackColor = Color.LightGray;
            resources.ApplyResources(mainMenu, "mainMenu");
            mainMenu.Items.AddRange(new ToolStripItem[] { cmrsToolStripMenuItem, helpToolStripMenuItem });
            mainMenu.Name = "mainMenu";

            // cmrsToolStripMenuItem
            cmrsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { saveToolStripMenuItem, cancelToolStripMenuItem, toolStripSeparator1, addToolStripMenuItem, deleteToolStripMenuItem });
            cmrsToolStripMenuItem.ForeColor = Color.Black;
            cmrsToolStripMenuItem.Name = "cmrsToolStripMenuItem";
            cmrsToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            resources.ApplyResources(cmrsToolStripMenuItem, "cmrsToolStripMenuItem");

            // saveToolStripMenuItem
            resources.ApplyResources(saveToolStripMenuItem, "saveToolStripMenuItem");
            saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            saveToolStripMenuItem.Click += new EventHandler(btnOK_Click);

            // cancelToolStripMenuItem
            cancelToolStripMenuItem.Name = "cancelToolStripMenuItem";
            resources.ApplyResources(cancelToolStripMenuItem, "cancelToolStripMenuItem");
            cancelToolStripMenuItem.Click += new EventHandler(btnCancel_Click);

            // mFilterTimer
            mFilterTimer.Enabled = false;
            mFilterTimer.Interval = 600;
            mFilterTimer.Tick += new EventHandler(OnFilterTimerTick);

            // toolStripSeparator1
            toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");

            // addToolStripMenuItem
            addToolStripMenuItem.Name = "addToolStripMenuItem";
            resources.ApplyResources(addToolStripMenuItem, "addToolStripMenuItem");
            addToolStripMenuItem.Click += new EventHandler(btnAddRuleDetail_Click);

            // deleteToolStripMenuItem
            deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            resources.ApplyResources(deleteToolStripMenuItem, "deleteToolStripMenuItem");
            deleteToolStripMenuItem.Click += new EventHandler(btnDeleteRuleDetail_Click);

            // helpToolStripMenuItem
            helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { showHelpToolStripMenuItem });
            helpToolStripMenuItem.ForeColor = Color.Black;
            helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            helpToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            resources.ApplyResources(helpToolStripMenuItem, "helpToolStripMenuItem");

            // showHelpToolStripMenuItem
            showHelpToolStripMenuItem.Name = "showHelpToolStripMenuItem";
            resources.ApplyResources(showHelpToolStripMenuItem, "showHelpToolStripMenuItem");
            showHelpToolStripMenuItem.Click += new EventHandler(helpToolStripButton_Click);

            // channelMappingRuleSetsErrorVisualizer
            channelMappingRuleSetsErrorVisualizer.BackColor = Color.Transparent;
            channelMappingRuleSetsErrorVisualizer.DefaultReadyMessage = "Ready.";
            resources.ApplyResources(channelMappingRuleSetsErrorVisualizer, "channelMappingRuleSetsErrorVisualizer");
            channelMappingRuleSetsErrorVisualizer.Name = "channelMappingRuleSetsErrorVisualizer";

            // mFilterCombo
            mFilterCombo = new QuarorioComboBoxWithRecentItems();
            mFilterCombo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            mFilterCombo.Name = "mFilterCombo";
            mFilterCombo.Size = new Size(200, 21);
            mFilterCombo.MRUListType = MRUListType.ChannelMappingRuleFilter;
            mFilterCombo.IsFilterComboBox = true;
            mFilterCombo.Dock = DockStyle.Fill;
            ToolStripControlHost filterComboHost = new ToolStripControlHost(mFilterCombo);
            filterComboHost.Size = new Size(220, 21);
            filterComboHost.AutoSize = false;

            // mClearFilterBtn
            mClearFilterBtn.ActiveColorA = Color.FromArgb(131, 150, 166);
            mClearFilterBtn.ActiveColorB = Color.FromArgb(181, 203, 224);
            mClearFilterBtn.BackColor = Color.FromArgb(181, 203, 224);
            mClearFilterBtn.Checked = false;
            mClearFilterBtn.Enabled = false;
            mClearFilterBtn.HoverColorA = Color.FromArgb(236, 242, 247);
            mClearFilterBtn.HoverColorB = Color.FromArgb(192, 192, 192);
            mClearFilterBtn.InsensitiveColor = Color.LightGray;
            mClearFilterBtn.LineColorA = Color.FromArgb(224, 233, 242);
            mClearFilterBtn.LineColorB = Color.FromArgb(124, 140, 156);
            mClearFilterBtn.Name = "mClearFilterBtn";
            mClearFilterBtn.Margin = new Padding(0);
            mClearFilterBtn.Size = new Size(20, 20);
            mClearFilterBtn.Type = ButtonTypeTabCtrl.ImageButton;
            mClearFilterBtn.Click += new EventHandler(mClearFilterBtn_Clicked);
            ToolStripControlHost clearFilterHost = new ToolStripControlHost(mClearFilterBtn);
            clearFilterHost.AutoSize = false;
            clearFilterHost.Margin = new Padding(5, 0, 0, 0);

            // mFilterPicture
            mFilterPicture.BackgroundImage = Resources.search_display_show;
            mFilterPicture.BackgroundImageLayout = ImageLayout.Center;
            mFilterPicture.Margin = new Padding(0);
            mFilterPicture.Size = new Size(16, 16);
            mFilterPicture.TabStop = false;
            ToolStripControlHost filterPictureHost = new ToolStripControlHost(mFilterPicture);
            filterPictureHost.Size = new Size(21, 21);
            filterPictureHost.AutoSize = false;
            filterPictureHost.Margin = new Padding(15, 0, 5, 0);

            // toolStrip
            resources.ApplyResources(toolStrip, "toolStrip");
            toolStrip.BackColor = Color.FromArgb(223, 233, 242);
            toolStrip.ImageScalingSize = new Size(32, 32);
            toolStrip.Items.AddRange(new ToolStripItem[] { saveToolStripButton, cancelToolStripButton, quarorioToolStripButtonSeparator1, addToolStripButton, deleteToolStripButton, quarorioToolStripButtonSeparator2, helpToolStripButton, filterPictureHost, filterComboHost, clearFilterHost });
            toolStrip.Name = "toolStrip";

            // saveToolStripButton
            resources.ApplyResources(saveToolStripButton, "saveToolStripButton");
            saveToolStripButton.AutoToolTip = false;
            saveToolStripButton.Image = Resources.mjm_save;
            saveToolStripButton.Name = "saveToolStripButton";
            saveToolStripButton.Click += new EventHandler(btnOK_Click);

            // cancelToolStripButton
            resources.ApplyResources(cancelToolStripButton, "cancelToolStripButton");
            cancelToolStripButton.AutoToolTip = false;
            cancelToolStripButton.Image = Resources.mjm_cancel_job;
            cancelToolStripButton.Name = "cancelToolStripButton";
            cancelToolStripButton.Click += new EventHandler(btnCancel_Click);

            // quarorioToolStripButtonSeparator1
            resources.ApplyResources(quarorioToolStripButtonSeparator1, "quarorioToolStripButtonSeparator1");
            quarorioToolStripButtonSeparator1.Margin = new Padding(10, 0, 0, 0);
            quarorioToolStripButtonSeparator1.Name = "quarorioToolStripButtonSeparator1";

            // addToolStripButton
            resources.ApplyResources(addToolStripButton, "addToolStripButton");
            addToolStripButton.AutoToolTip = false;
            addToolStripButton.Image = Resources.tb_32x32px_Add;
            addToolStripButton.Name = "addToolStripButton";
            addToolStripButton.Click += new EventHandler(btnAddRuleDetail_Click);

            // deleteToolStripButton
            resources.ApplyResources(deleteToolStripButton, "deleteToolStripButton");
            deleteToolStripButton.AutoToolTip = false;
            deleteToolStripButton.Image = Resources.tb_32x32px_Delete;
            deleteToolStripButton.Name = "deleteToolStripButton";
            deleteToolStripButton.Click += new EventHandler(btnDeleteRuleDetail_Click);

            // quarorioToolStripButtonSeparator2
            resources.ApplyResources(quarorioToolStripButtonSeparator2, "quarorioToolStripButtonSeparator2");
            quarorioToolStripButtonSeparator2.Margin = new Padding(10, 0, 0, 0);
            quarorioToolStripButtonSeparator2.Name = "quarorioToolStripButtonSeparator2";

            // helpToolStripButton
            resources.ApplyResources(helpToolStripButton, "helpToolStripButton");
            helpToolStripButton.AutoToolTip = false;
            helpToolStripButton.Image = Resources.mjm_show_help;
            helpToolStripButton.Name = "helpToolStripButton";
            helpToolStripButton.Click += new EventHandler(helpToolStripButton_Click);

            // ChannelMappingRuleEditDlg
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Controls.Add(tableLayoutPanel);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Name = "ChannelMappingRuleEditDlg";
            ShowInTaskbar = false;
            Load += new EventHandler(ChannelMappingRuleEditDlg_Load);
            panel.ResumeLayout(false);
            panel.PerformLayout();
            panelBottom.ResumeLayout(false);
            panelTop.ResumeLayout(false);
            tableLayoutPanel.ResumeLayout(false);
            tableLayoutPanel.PerformLayout();
            mainMenu.ResumeLayout(false);
            mainMenu.PerformLayout();
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
