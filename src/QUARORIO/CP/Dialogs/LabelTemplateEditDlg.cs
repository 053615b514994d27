/*
 * A dialog for creating, editing, duplicating or repairing a label template. The user enters a
 * name, picks a category, ticks label content items in a property tree, sets a user name on one
 * tree node and can set a designer HTML file. Save writes the result through
 * IDbLabelTemplate.UpdateLabelTemplate. The constructor only builds and colours the controls, so
 * the public Init must run before the dialog is shown; it loads existing templates, fills the
 * dialog's fields and the tree from the mode and source entity, and then validates. Each edit
 * handler updates one field and reruns ValidateAll, which rebuilds the error list, repaints the
 * status strip and enables Save only when no Error-type description remains.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.ProductInfo;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.Db;
using QUARORIO.BasicTypes.Interfaces;
using QUARORIO.CP.Definitions;
using QUARORIO.Tools;
using QUARORIO.Tools.XML;
using QUARORIO.Util.Interfaces;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Controls;
using QUARORIO.Caching.JobElements;
using QUARORIO.Dialogs;
using QUARORIO.UIErrorUpdater;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Linq;
using System.IO;

namespace QUARORIO.CP.Dialogs
{
    public partial class LabelTemplateEditDlg : QuarorioPersistentForm
    {
        #region Static Members
        /// <summary>
        /// One or more of the characters &lt; &gt; : " / \ | ? *; any match anywhere in the trimmed
        /// name adds the forbidden-characters error in ValidateAll.
        /// </summary>
        private const string FORBIDDEN_CHARACTERS_REGEX = @"[<>:""/\\|?*]+";
        #endregion

        #region Members

        /// <summary>
        /// The Win32 message for a left double-click in the window's non-client area, such as the
        /// title bar; WndProc intercepts it.
        /// </summary>
        const int WM_NCLBUTTONDBLCLK = 0xA3;

        /// <summary>
        /// Stored in its token form. New mode translates it to an absolute path only for display in
        /// the file box. CreateFinalLabelTemplateEntity falls back to this same literal when the
        /// field has been emptied. A change in the file box overwrites it with whatever the box
        /// holds.
        /// </summary>
        private string _designerTemplate = @"*FileSystem*\LabelResources\BaseLabelTemplate.html";

        private IDbLabelTemplate _labelTemplatesDbAccess;
        /// <summary>
        /// Names of existing templates, used as keys for the duplicate-name check. In Edit and
        /// Repair mode SetExistingNames removes the source's own name from this dictionary, which
        /// is the same object passed to Init, so keeping the current name is not reported as taken.
        /// </summary>
        private IDictionary<string, string> _existingLabelTemplatesWithUserNames;
        /// <summary>
        /// Top-level group nodes; their ChildList entries are the selectable content items. The
        /// tree event handlers search this list to map an event tag back to a node.
        /// </summary>
        private List<QUARORIOPropertyNode> _listOfNodes;

        private LabelTemplateDialogMode _mode = LabelTemplateDialogMode.New;

        private LabelTemplateEntity _sourcelabelTemplateEntity;
        private IPathTranslate _pathTranslator;
        private LabelCategoryType _selectedCategoryType;
        /// <summary>
        /// Content types currently selected, and serialized as XML on save. After
        /// SetListOfCheckedItems it always holds ProductName, RunDateShort and PageJobName. These
        /// three get no tree node, so no tree event can remove them.
        /// </summary>
        private List<LabelContentType> _listOfCheckedItems;

        private string _templateName;
        /// <summary>
        /// Trimmed text of the UserName tree node. Both duplicate-content checks compare it with an
        /// existing entity's DefinedUserName, so it starts as an empty string rather than null.
        /// </summary>
        private string _definedUserName;

        /// <summary>
        /// Each description is built once and re-added on every validation pass, after CleanUp has
        /// cleared the previous pass; the same resource text is passed for both text arguments.
        /// </summary>
        private QuarorioWarningDescription _emptyLabelTemplateNameWarningDescription = new QuarorioWarningDescription(Properties.Resources.LabelTemplate_EmptyLabelTemplateNameWarning, WarningType.Error, Properties.Resources.LabelTemplate_EmptyLabelTemplateNameWarning);
        private QuarorioWarningDescription _tooLongLabelTemplateNameWarningDescription = new QuarorioWarningDescription(Properties.Resources.LabelTemplate_TooLongLabelTemplateNameWarning, WarningType.Error, Properties.Resources.LabelTemplate_TooLongLabelTemplateNameWarning);
        private QuarorioWarningDescription _existingLabelTemplateNameWarningDescription = new QuarorioWarningDescription(Properties.Resources.LabelTemplate_ExistingLabelTemplateNameWarning, WarningType.Error, Properties.Resources.LabelTemplate_ExistingLabelTemplateNameWarning);
        private QuarorioWarningDescription _emptyLabelTemplateWarning = new QuarorioWarningDescription(Properties.Resources.LabelTemplate_LabelTemplateEmpty, WarningType.Error, Properties.Resources.LabelTemplate_LabelTemplateEmpty);
        private QuarorioWarningDescription _existingLabelTemplateContentWarningDescription = new QuarorioWarningDescription(Properties.Resources.LabelTemplate_ExistingLabelTemplateContentWarning, WarningType.Error, Properties.Resources.LabelTemplate_ExistingLabelTemplateContentWarning);
        private QuarorioWarningDescription _designerFilePathNotFound = new QuarorioWarningDescription(Properties.Resources.LabelTemplate_LabelDesignerFileNotFound, WarningType.Error, Properties.Resources.LabelTemplate_LabelDesignerFileNotFound);
        private QuarorioWarningDescription _forbiddenCharactersInNameError = new QuarorioWarningDescription(QUARORIO.Localized.Resources.Properties.Resources.LabelTemplate_ForbiddenCharactersInName, WarningType.Error, QUARORIO.Localized.Resources.Properties.Resources.LabelTemplate_ForbiddenCharactersInName);

        /// <summary>
        /// Read by tableLayoutPanel_CellPaint for the status row. UpdateErrorVisualiser switches it
        /// between green, lemon and this starting orange.
        /// </summary>
        private Color _errorVisualizerBackColor = Color.FromArgb(255, 214, 177);

        private DbDialogsErrorObserver _errorObserver;

        /// <summary>
        /// Parsed contents of existing templates whose ContextId is Guid.Empty, keyed by template
        /// Id, with LabelsFromPJTV4 removed so they compare like _listOfCheckedItems, which drops
        /// it too. Stays null when the database returns no templates.
        /// </summary>
        private Dictionary<Guid, List<LabelContentType>> _existingLabelTemplatesItems;

        #endregion

        #region Constructor

        /// <summary>
        /// Only builds and colours the controls; nothing is usable for validation until the public
        /// Init overload has run.
        /// </summary>
        public LabelTemplateEditDlg()
        {
            InitializeComponent();
            Init();
            _definedUserName = String.Empty;
        }

        /// <summary>
        /// Replaces the colours fixed in the designer code with the current product palette for the
        /// tree's group rows, the tool strip and the two top menu items.
        /// </summary>
        private void Init()
        {
            _labelTemplateTree.GridColor = ProductPalette.Current.GetColor(ProductColors.PopupBackground);
            _labelTemplateTree.GroupBackColor = ProductPalette.Current.GetColor(ProductColors.PopupBackground);
            _labelTemplateTree.GroupSelectionBackColor = ProductPalette.Current.GetColor(ProductColors.PopupBackground);

            toolStrip.BackColor = ProductPalette.Current.GetColor(ProductColors.ToolBackground);

            editLabelTemplateToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.EnabledMenuText);
            helpToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.EnabledMenuText);
        }

        #endregion
        #region Event handlers

        /// <summary>
        /// Attached only at the end of the public Init, so setting SelectedValue during setup does
        /// not run it. Switching to Job unchecks, disables and drops from the checked list the
        /// seven page-related items. NotDefined and Calibration only re-enable them and leave them
        /// unchecked. The tree is then reloaded and everything revalidated.
        /// </summary>
        private void cmbLabelCategoryTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedValue is the ID member of the ComboItem built in
            // SetCategoryTypesAndDesignerFilepath, so it unboxes straight to the enum.
            _selectedCategoryType = (LabelCategoryType)cmbLabelCategoryTypes.SelectedValue;
            foreach (QUARORIOPropertyNode groupNode in _listOfNodes)
            {
                foreach (QUARORIOPropertyNode node in groupNode.ChildList)
                {
                    if (node.LabelContentType == LabelContentType.PageOrientation || node.LabelContentType == LabelContentType.Preview ||
                        node.LabelContentType == LabelContentType.ModulusX || node.LabelContentType == LabelContentType.ModulusY ||
                        node.LabelContentType == LabelContentType.RandomMarksInCenter || node.LabelContentType == LabelContentType.Ink ||
                        node.LabelContentType == LabelContentType.PageProjectName)
                    {
                        switch (_selectedCategoryType)
                        {
                            case LabelCategoryType.NotDefined:
                            case LabelCategoryType.Calibration:
                                node.Disabled = false;
                                break;
                            case LabelCategoryType.Job:
                                node.CheckValue = CheckState.Unchecked;
                                _listOfCheckedItems.Remove(node.LabelContentType);
                                node.Disabled = true;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            // The node objects were changed in place; passing a fresh list with the same group
            // nodes to SetData makes the tree show the new check and disabled states.
            QUARORIOPropertyNodeList nodes = new QUARORIOPropertyNodeList();
            foreach (QUARORIOPropertyNode node in _listOfNodes)
            {
                ((System.Collections.IList)nodes).Add(node);
            }
            _labelTemplateTree.SetData(nodes);
            ValidateAll();
        }

        private void tbLabelTemplateName_TextChanged(object sender, EventArgs e)
        {
            // The stored name is trimmed, so "  Box  " is validated and saved as "Box".
            _templateName = tbLabelTemplateName.Text.Trim();
            ValidateAll();
        }

        /// <summary>
        /// Keeps _listOfCheckedItems in step with one child checkbox. Only child nodes are
        /// searched, and the loops stop at the first node whose ID matches the event tag. An
        /// Indeterminate state changes nothing.
        /// </summary>
        private void _labelTemplateTree_CheckedEvent(object sender, QUARORIOPropertyNodeDataChangedEventArgs e)
        {
            foreach (QUARORIOPropertyNode groupNode in _listOfNodes)
            {
                bool breakExternal = false;
                foreach (QUARORIOPropertyNode node in groupNode.ChildList)
                {
                    if (e.Tag == node.ID)
                    {
                        if (node.CheckValue == CheckState.Checked)
                        {
                            // Adding only when absent keeps the list free of repeats, which the
                            // count comparisons in ContainsOnlyMandatoryElements and
                            // LabelIdenticalByContent depend on.
                            if (!_listOfCheckedItems.Contains(node.LabelContentType))

                                _listOfCheckedItems.Add(node.LabelContentType);
                        }
                        else if (node.CheckValue == CheckState.Unchecked)
                        {
                            _listOfCheckedItems.Remove(node.LabelContentType);
                        }
                        breakExternal = true;
                        break;
                    }
                }
                if (breakExternal)
                {
                    break;
                }
            }
            ValidateAll();
        }

        /// <summary>
        /// Finds the edited node by its ID string, first among the group nodes and then among every
        /// group's children. Only a change to the UserName node matters; it updates
        /// _definedUserName and revalidates. Events with a null tag or value are ignored.
        /// </summary>
        private void _labelTemplateTree_ChangedEvent(object sender, QUARORIOPropertyNodeDataChangedEventArgs e)
        {
            if (e.Tag == null || e.Value == null)
            {
                return;
            }

            string tagIDString = e.Tag.ToString();

            QUARORIOPropertyNode node = _listOfNodes.FirstOrDefault(x => x.ID == tagIDString);

            if (node == null)
            {
                foreach (QUARORIOPropertyNode groupNode in _listOfNodes)
                {
                    node = groupNode.ChildList.FirstOrDefault(child => child.ID == tagIDString);
                    if (node != null)
                    {
                        break;
                    }
                }
            }

            if (node == null)
            {
                return;
            }

            if (node.LabelContentType == LabelContentType.UserName)
            {
                _definedUserName = node.TextValue.Trim();
                ValidateAll();
            }
        }

        /// <summary>
        /// Whatever the box now holds, including an empty string, becomes the designer path that is
        /// validated and saved.
        /// </summary>
        private void ofbDesignerFilepath_FileNameChanged(object sender, EventArgs e)
        {
            _designerTemplate = ofbDesignerFilepath.fileName;
            ValidateAll();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Wired to both the Save tool button and the Save menu item. It does not validate;
        /// UpdateErrorVisualiser disables both whenever an Error is listed. In Edit or Repair mode
        /// a template that is not user-defined closes without writing anything. Otherwise the same
        /// UpdateLabelTemplate call stores both new and existing templates, told apart only by the
        /// entity Id.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (_mode == LabelTemplateDialogMode.Edit || _mode == LabelTemplateDialogMode.Repair)
            {
                if (!_sourcelabelTemplateEntity.UserDefined)
                {
                    this.Close();
                    return;
                }
            }
            _labelTemplatesDbAccess.UpdateLabelTemplate(CreateFinalLabelTemplateEntity());

            this.Close();
        }

        private void tableLayoutPanel_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            // Cell (0, 2) is the row holding the error visualizer, whose own background is
            // transparent, so this fill shows as the status colour.
            if (e.Column == 0 && e.Row == 2)
            {
                using (SolidBrush br = new SolidBrush(_errorVisualizerBackColor))
                {
                    e.Graphics.FillRectangle(br, e.CellBounds);
                }
            }
        }

        private void helpToolStripButton_Click(object sender, EventArgs e)
        {
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the entity to save from the dialog's fields. The Id is kept in Edit and Repair
        /// mode and freshly generated for New and Duplicate, so a duplicate never overwrites its
        /// source. UserDefined is always true. DefinedUserName is set only when UserName is among
        /// the checked items, and is left at its default otherwise.
        /// </summary>
        private LabelTemplateEntity CreateFinalLabelTemplateEntity()
        {
            LabelTemplateEntity entity = new LabelTemplateEntity();
            entity.Id = _mode == LabelTemplateDialogMode.Edit || _mode == LabelTemplateDialogMode.Repair ? _sourcelabelTemplateEntity.Id : Guid.NewGuid();
            entity.Name = _templateName;
            entity.UserDefined = true;
            entity.LabelTemplateXml = GenericXmlClassSerializer<List<LabelContentType>>.SaveXmlToString(_listOfCheckedItems);
            entity.CategoryType = _selectedCategoryType;
            entity.LabelDesignerFilepath = string.IsNullOrEmpty(_designerTemplate) ? @"*FileSystem*\LabelResources\BaseLabelTemplate.html" : _designerTemplate;
            if (_listOfCheckedItems.Contains(LabelContentType.UserName))
            {
                entity.DefinedUserName = _definedUserName;
            }
            return entity;
        }

        /// <summary>
        /// Must be called once after construction. Setup order matters: the category must be set
        /// before SetupLabelsAndGroups, because it decides which nodes are disabled. The checked
        /// list must exist before SetupLabelsAndGroups, because it decides each node's check state.
        /// The cache of existing templates must exist before any validation.
        /// </summary>
        public void Init(IProductInfo productInfo, IPathTranslate pathTranslator, IDbLabelTemplate labelTemplatesDbAccess, LabelTemplateEntity labelTemplateEntity, LabelTemplateDialogMode mode, IDictionary<string, string> existingLabelTemplatesWithUserNames)
        {
            //setting the observer and visualizer
            _errorObserver = new DbDialogsErrorObserver();
            // The observer has to exist before anything below can run ValidateAll or add errors.
            editLabelTemplateErrorVisualizer.Init(_errorObserver);

            _labelTemplatesDbAccess = labelTemplatesDbAccess;
            _mode = mode;
            _sourcelabelTemplateEntity = labelTemplateEntity;
            _existingLabelTemplatesWithUserNames = existingLabelTemplatesWithUserNames;
            _pathTranslator = pathTranslator;

            // Duplicate mode marks the passed source entity itself as user-defined. As a result
            // SetupUserDefinedUserName copies its user name and the copy is never made read-only.
            if (_mode == LabelTemplateDialogMode.Duplicate && _sourcelabelTemplateEntity != null) _sourcelabelTemplateEntity.UserDefined = true;

            Icon = productInfo.ProductIcon;

            // Every non-New mode reads _sourcelabelTemplateEntity in the calls below, so a source
            // entity is required outside New mode.
            GetAllExistingTemplatedAndCheckedItems();
            SetExistingNames();
            SetLabelTemplateName();
            SetCaption();
            SetListOfCheckedItems();
            SetCategoryTypesAndDesignerFilepath();
            SetupLabelsAndGroups();
            SetupUserDefinedUserName();

            // A built-in template opened for Edit or Repair is locked and not validated. A
            // user-defined one in Repair mode reveals the designer path fields. Every other case
            // validates right away.
            if (_sourcelabelTemplateEntity != null && !_sourcelabelTemplateEntity.UserDefined
                && (_mode == LabelTemplateDialogMode.Edit || _mode == LabelTemplateDialogMode.Repair))
            {
                MakeAllReadOnly();
            }
            else if (_mode == LabelTemplateDialogMode.Repair)
            {
                ShowDesignerTemplate();
            }
            else
            {
                ValidateAll();
            }

            //Register event handlers after validation
            cmbLabelCategoryTypes.SelectedIndexChanged += new EventHandler(cmbLabelCategoryTypes_SelectedIndexChanged);
       }

        /// <summary>
        /// Disables the name, category and file box and makes the tree read-only; Save stays wired,
        /// and btnOK_Click closes without saving for such templates.
        /// </summary>
        private void MakeAllReadOnly()
        {
            tbLabelTemplateName.Enabled = false;
            cmbLabelCategoryTypes.Enabled = false;
            ofbDesignerFilepath.Enabled = false;
            _labelTemplateTree.ReadOnly = true;
        }

        /// <summary>
        /// Fills the cache used by GetLabelTemplateContents and ValidateSelectedLabelElements.
        /// Templates with a non-empty ContextId are left out, so neither duplicate-content check
        /// can ever match them.
        /// </summary>
        private void GetAllExistingTemplatedAndCheckedItems()
        {
            var labelTemplates = _labelTemplatesDbAccess.GetLabelTemplates(false);

            if (labelTemplates != null && labelTemplates.Count > 0)
            {
                _existingLabelTemplatesItems = new Dictionary<Guid, List<LabelContentType>>();

                foreach (LabelTemplateEntity template in labelTemplates)
                {
                    if (template.ContextId == Guid.Empty)
                    {
                        var temp = GenericXmlClassSerializer<List<LabelContentType>>.LoadXmlFromString(template.LabelTemplateXml);
                        temp.Remove(LabelContentType.LabelsFromPJTV4);
                        _existingLabelTemplatesItems.Add(template.Id, temp);
                    }
                }
            }
        }

        /// <summary>
        /// New mode starts empty; every other mode parses the source's XML and drops
        /// LabelsFromPJTV4. The three mandatory types are then appended when absent. A new template
        /// therefore starts as [ProductName, RunDateShort, PageJobName], which
        /// ContainsOnlyMandatoryElements reports as empty.
        /// </summary>
        private void SetListOfCheckedItems()
        {
            switch (_mode)
            {
                case LabelTemplateDialogMode.New:
                    _listOfCheckedItems = new List<LabelContentType>();
                    break;
                case LabelTemplateDialogMode.Edit:
                case LabelTemplateDialogMode.Duplicate:
                case LabelTemplateDialogMode.Repair:
                    {
                        _listOfCheckedItems = GenericXmlClassSerializer<List<LabelContentType>>.LoadXmlFromString(_sourcelabelTemplateEntity.LabelTemplateXml);
                        _listOfCheckedItems.Remove(LabelContentType.LabelsFromPJTV4);
                        break;
                    }
            }

            if(!_listOfCheckedItems.Contains(LabelContentType.ProductName))
            {
                _listOfCheckedItems.Add(LabelContentType.ProductName);
            }
            if (!_listOfCheckedItems.Contains(LabelContentType.RunDateShort))
            {
                _listOfCheckedItems.Add(LabelContentType.RunDateShort);
            }
            if (!_listOfCheckedItems.Contains(LabelContentType.PageJobName))
            {
                _listOfCheckedItems.Add(LabelContentType.PageJobName);
            }
        }

        /// <summary>
        /// New and Duplicate mode keep the caption set in the designer resources; only Edit and
        /// Repair put the source's name into the title.
        /// </summary>
        private void SetCaption()
        {
            if (_mode == LabelTemplateDialogMode.Edit || _mode == LabelTemplateDialogMode.Repair)
            {
                Text = string.Format(Properties.Resources.EditLabelDialogTitle, _sourcelabelTemplateEntity.Name);
            }
        }

        private void SetExistingNames()
        {
            if (_mode == LabelTemplateDialogMode.Edit || _mode == LabelTemplateDialogMode.Repair)
            {
                _existingLabelTemplatesWithUserNames.Remove(_sourcelabelTemplateEntity.Name);
            }
        }

        /// <summary>
        /// Scans the keys with string.Equals, an ordinal, case-sensitive comparison, and stops at
        /// the first match.
        /// </summary>
        private bool IsLabelTemplateNameInUse(string labelTemplateName)
        {
            bool isInUse = false;

            foreach (KeyValuePair<string, string> item in _existingLabelTemplatesWithUserNames)
            {
                if (labelTemplateName.Equals(item.Key))
                {
                    isInUse = true;
                    break;
                }
            }
            return isInUse;
        }

        /// <summary>
        /// Duplicate mode proposes "&lt;copy prefix&gt; &lt;source name&gt;" and, while that name
        /// is taken, appends 1, 2 and so on. If the plain name and the one ending " 1" both exist,
        /// the loop tries the plain name, then " 1", then settles on " 2". New mode leaves
        /// _templateName null, so the box shows empty text.
        /// </summary>
        private void SetLabelTemplateName()
        {
            if (_mode == LabelTemplateDialogMode.Duplicate)
            {
                int index = 1;
                string labelName = CPTypes.Properties.Resources.CopyOfString + " " + _sourcelabelTemplateEntity.Name;

                while (IsLabelTemplateNameInUse(labelName))
                {
                    labelName = CPTypes.Properties.Resources.CopyOfString + " " + _sourcelabelTemplateEntity.Name + " " + index.ToString();
                    index++;
                }
                _templateName = labelName;
            }
            else if (_mode == LabelTemplateDialogMode.Edit || _mode == LabelTemplateDialogMode.Repair)
            {
                _templateName = _sourcelabelTemplateEntity.Name;
            }
            // The handler is detached while the text is set because it would call ValidateAll. At
            // this point _listOfCheckedItems is still null, since SetListOfCheckedItems runs after
            // this method.
            tbLabelTemplateName.TextChanged -= new EventHandler(tbLabelTemplateName_TextChanged);
            tbLabelTemplateName.Text = _templateName;
            tbLabelTemplateName.TextChanged += new EventHandler(tbLabelTemplateName_TextChanged);
        }

        /// <summary>
        /// Offers every LabelCategoryType except ProfileProcessor, with the enum value as ID and
        /// its name as display text. Non-New modes take the category and designer path from the
        /// source and show the path as stored. New mode uses NotDefined and shows the translated
        /// default path, leaving the box empty if translation fails. _designerTemplate keeps its
        /// token form until the box changes.
        /// </summary>
        private void SetCategoryTypesAndDesignerFilepath()
        {
            Array array = System.Enum.GetValues(typeof(LabelCategoryType));
            BindingSource source = new BindingSource();
            foreach (int labelCategoryType in array)
            {
                if (labelCategoryType != (int)LabelCategoryType.ProfileProcessor)
                {
                    ComboItem<LabelCategoryType> item = new ComboItem<LabelCategoryType>((LabelCategoryType)labelCategoryType, ((LabelCategoryType)labelCategoryType).ToString());
                    source.Add(item);
                }
            }
            cmbLabelCategoryTypes.DataSource = source;
            cmbLabelCategoryTypes.ValueMember = "ID";
            cmbLabelCategoryTypes.DisplayMember = "Name";

            if (_mode != LabelTemplateDialogMode.New)
            {
                _selectedCategoryType = (LabelCategoryType)_sourcelabelTemplateEntity.CategoryType;
                _designerTemplate = _sourcelabelTemplateEntity.LabelDesignerFilepath;
                ofbDesignerFilepath.fileName = _designerTemplate;
            }
            else
            {
                _selectedCategoryType = LabelCategoryType.NotDefined;

                string absoluteDesignerPath = string.Empty;
                PathType type = PathType.Network;

                if (_pathTranslator.TranslateToAbsolutePath(_designerTemplate, ref absoluteDesignerPath, ref type))
                {
                    ofbDesignerFilepath.fileName = absoluteDesignerPath;
                }
            }
            // Set while the SelectedIndexChanged handler is still detached, so this choice does
            // not reset any tree nodes.
            cmbLabelCategoryTypes.SelectedValue = _selectedCategoryType;
        }

        /// <summary>
        /// Builds one group node for each group except Labels, using the group's value as its
        /// priority. Under each group it adds one child per member, except for six types: the three
        /// mandatory ones, LabelsFromPJTV4, LabelsFromPJT and JobName. UserName becomes an editable
        /// text node and all others are checkboxes. A child's check state comes from
        /// _listOfCheckedItems, and its priority comes from its label element when one is found,
        /// otherwise from the group.
        /// </summary>
        private void SetupLabelsAndGroups()
        {
            var labelElements = new List<LabelElementConst>();
            var groupElements = new Dictionary<LabelGroupType, int>();

            QUARORIO.Caching.JobElements.Label.MakeLabelList(out labelElements);
            QUARORIO.Caching.JobElements.Label.MakeGroupList(out groupElements);

            _listOfNodes = new List<QUARORIOPropertyNode>();

            foreach (KeyValuePair<LabelGroupType, int> group in groupElements)
            {
                if (group.Key != LabelGroupType.Labels)
                {
                    string groupText = LabelTypeList.GetGroupName(group.Key);
                    var groupNode = new QUARORIOPropertyNode(NodeStyle.None, LabelContentType.Group, groupText, Guid.NewGuid().ToString(), string.Empty, CheckState.Unchecked) { Priority = group.Value };
                    _listOfNodes.Add(groupNode);

                    List<LabelContentType> groupMembers = GetGroupMembers(labelElements, group.Key);

                    foreach (LabelContentType labelNode in groupMembers)
                    {
                       if (labelNode != LabelContentType.LabelsFromPJTV4 && labelNode != LabelContentType.ProductName && labelNode != LabelContentType.RunDateShort && 
                            labelNode != LabelContentType.LabelsFromPJT && labelNode != LabelContentType.JobName && labelNode != LabelContentType.PageJobName)
                        {
                            string nodeText = LabelTypeList.GetLabelName(labelNode);
                            NodeStyle style = labelNode == LabelContentType.UserName ? NodeStyle.MenuEdit : NodeStyle.CheckBox;
                            var childNode = new QUARORIOPropertyNode(style, labelNode, nodeText, Guid.NewGuid().ToString(), string.Empty, (_listOfCheckedItems.Contains(labelNode)) ? CheckState.Checked : CheckState.Unchecked);
                            childNode.Priority = group.Value;
                            if (labelNode == LabelContentType.UserName && _sourcelabelTemplateEntity != null)
                            {
                                childNode.TextValue = _sourcelabelTemplateEntity.DefinedUserName;
                            }

                            LabelElementConst label = labelElements.Find(x => x.Content == labelNode);

                            if(label != null)
                            {
                                childNode.Priority = label.Priority;
                            }

                            // Under Job category the seven page-related items are only disabled
                            // here and keep the check state loaded from the source. The combo
                            // handler, by contrast, also unchecks them.
                            if (childNode.LabelContentType == LabelContentType.PageOrientation || childNode.LabelContentType == LabelContentType.Preview ||
                            childNode.LabelContentType == LabelContentType.ModulusX || childNode.LabelContentType == LabelContentType.ModulusY ||
                            childNode.LabelContentType == LabelContentType.RandomMarksInCenter || childNode.LabelContentType == LabelContentType.Ink ||
                            childNode.LabelContentType == LabelContentType.PageProjectName)
                            {
                                switch (_selectedCategoryType)
                                {
                                    case LabelCategoryType.NotDefined:
                                    case LabelCategoryType.Calibration:
                                        childNode.Disabled = false;
                                        break;
                                    case LabelCategoryType.Job:
                                        childNode.Disabled = true;
                                        break;
                                    default:
                                        break;
                                }

                            }
                            groupNode.ChildList.Add(childNode);
                        }
                    }
                }
            }

            QUARORIOPropertyNodeList nodes = new QUARORIOPropertyNodeList();
            foreach (QUARORIOPropertyNode node in _listOfNodes)
            {
                ((System.Collections.IList)nodes).Add(node);
            }
            _labelTemplateTree.SetData(nodes);
        }

        /// <summary>
        /// Applies to user-defined sources, which include every Duplicate source after Init marks
        /// it; a null stored name becomes an empty string.
        /// </summary>
        private void SetupUserDefinedUserName()
        {
            if (_sourcelabelTemplateEntity != null && _sourcelabelTemplateEntity.UserDefined)
            {
                _definedUserName = _sourcelabelTemplateEntity.DefinedUserName ?? String.Empty;
            }
        }

        private List<LabelContentType> GetGroupMembers(List<LabelElementConst> labelElements, LabelGroupType groupEnum)
        {
            var groupMembers = new List<LabelContentType>();

            foreach (LabelElementConst element in labelElements)
            {
                if (element.Group == groupEnum)
                {
                    groupMembers.Add(element.Content);
                }
            }
            return groupMembers;
        }

        /// <summary>
        /// Runs only while the file box is visible. An empty path, or one that File.Exists does not
        /// find as given, adds the not-found error.
        /// </summary>
        private void ValidateLabelDesignerFilePath()
        {
            if (ofbDesignerFilepath.Visible)
            {
                if (string.IsNullOrEmpty(ofbDesignerFilepath.fileName) || !File.Exists(ofbDesignerFilepath.fileName))
                {
                    _errorObserver.AddError(_designerFilePathNotFound);
                }
            }
        }

        /// <summary>
        /// True only when the list is exactly the three mandatory types. For example, [ProductName,
        /// RunDateShort, PageJobName] gives true, while adding Ink raises the count to 4 and gives
        /// false.
        /// </summary>
        private bool ContainsOnlyMandatoryElements()
        {
            if (_listOfCheckedItems.Count > 3)
            {
                return false;
            }
            else if (_listOfCheckedItems.Count == 3)
            {
                if (_listOfCheckedItems.Exists(x => x == LabelContentType.RunDateShort))
                {
                    if (_listOfCheckedItems.Exists(x => x == LabelContentType.ProductName))
                    {
                        if (_listOfCheckedItems.Exists(x => x == LabelContentType.PageJobName))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Rebuilds the error list from scratch on every call. It checks the name for being empty,
        /// longer than 100 characters, containing forbidden characters or being already taken. It
        /// then checks that at least one non-mandatory item is selected, that the designer path
        /// exists, and that no mode-specific duplicate content is found. Save is enabled by
        /// UpdateErrorVisualiser from the resulting error list, not by entityValid.
        /// </summary>
        private void ValidateAll()
        {
            _errorObserver.CleanUp();
            bool entityValid = true;

            if (string.IsNullOrEmpty(_templateName))
            {
                _errorObserver.AddError(_emptyLabelTemplateNameWarningDescription);
                entityValid = false;
            }
            else
            {
                if (_templateName.Length > 100)
                {
                    _errorObserver.AddError(_tooLongLabelTemplateNameWarningDescription);
                    entityValid = false;
                }

                Regex regex = new Regex(FORBIDDEN_CHARACTERS_REGEX);

                if (regex.IsMatch(_templateName.Trim()))
                {
                    _errorObserver.AddError(_forbiddenCharactersInNameError);
                    entityValid = false;
                }
            }

            // The null guard matters because ContainsKey on a Dictionary throws for a null key,
            // and _templateName is null in New mode until the user types.
            if (_existingLabelTemplatesWithUserNames != null && _templateName != null && _existingLabelTemplatesWithUserNames.ContainsKey(_templateName))
            {
                _errorObserver.AddError(_existingLabelTemplateNameWarningDescription);
                entityValid = false;
            }

            if (ContainsOnlyMandatoryElements())
            {
                _errorObserver.AddError(_emptyLabelTemplateWarning);
                entityValid = false;
            }

            ValidateLabelDesignerFilePath();

            switch (_mode)
            {
                case LabelTemplateDialogMode.New:
                    entityValid &= ValidateNewMode();
                    break;
                case LabelTemplateDialogMode.Duplicate:
                    entityValid &= ValidateDuplicateMode();
                    break;
                case LabelTemplateDialogMode.Edit:
                case LabelTemplateDialogMode.Repair:
                    entityValid &= ValidateSelectedLabelElements();
                    break;
            }

            UpdateErrorVisualiser();
            // Notifies listeners of the new list, including the visualizer attached to this
            // observer in Init.
            _errorObserver.ErrorListChangedFireUp();
        }

        private bool ValidateDuplicateMode()
        {
            return ValidateEntities();
        }

        private bool ValidateNewMode()
        {
            return ValidateEntities();
        }

        /// <summary>
        /// Used by New and Duplicate mode, so every template is compared. It conflicts when a
        /// template has the same contents and the same user name, and either side's category is
        /// NotDefined, or the existing one is Job or Calibration and equals the selected category.
        /// For example, an existing Job template does not clash with a Calibration selection but
        /// does clash with Job. It stops at the first clash.
        /// </summary>
        private bool ValidateEntities()
        {
            bool result = true;

            var allLabelTemplates = _labelTemplatesDbAccess.GetLabelTemplates(false);

            foreach (LabelTemplateEntity entity in allLabelTemplates)
            {
                // Contents come from the cache, so templates left out of it return null here and
                // are skipped.
                var contentTypes = GetLabelTemplateContents(entity.Id);
                if (contentTypes != null && LabelIdenticalByContent(contentTypes))
                {
                    if (_definedUserName.Equals(entity.DefinedUserName))
                    {
                        if (entity.CategoryType == LabelCategoryType.NotDefined || _selectedCategoryType == LabelCategoryType.NotDefined)
                        {
                            _errorObserver.AddError(_existingLabelTemplateContentWarningDescription);
                            result = false;
                        }
                        else if (entity.CategoryType == LabelCategoryType.Job || entity.CategoryType == LabelCategoryType.Calibration)
                        {
                            if (_selectedCategoryType == entity.CategoryType || _selectedCategoryType == LabelCategoryType.NotDefined)
                            {
                                _errorObserver.AddError(_existingLabelTemplateContentWarningDescription);
                                result = false;
                            }
                        }
                    }

                    if (!result)
                    {
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Linear search of the cache by Id; null when the cache is missing or has no such Id.
        /// </summary>
        private List<LabelContentType> GetLabelTemplateContents(Guid id)
        {
            List<LabelContentType> type = null;
            if (_existingLabelTemplatesItems != null && _existingLabelTemplatesItems.Count > 0)
            {
                foreach (KeyValuePair<Guid, List<LabelContentType>> item in _existingLabelTemplatesItems)
                {
                    if (item.Key == id)
                    {
                        type = item.Value;
                    }
                }
            }
            return type;
        }

        /// <summary>
        /// Used in Edit and Repair mode. The source's own Id is removed from a copy of the cache so
        /// the template never clashes with itself. A clash needs the same contents, the same user
        /// name, and either an equal category or NotDefined on either side; the first clash adds
        /// the error and returns false.
        /// </summary>
        private bool ValidateSelectedLabelElements()
        {
            if(_existingLabelTemplatesItems == null || _existingLabelTemplatesItems.Count == 0)
            {
                return true;
            }

            Dictionary<Guid, List<LabelContentType>> existingLabelTemplatesItemsCopy = new Dictionary<Guid, List<LabelContentType>>(_existingLabelTemplatesItems);

            existingLabelTemplatesItemsCopy.Remove(_sourcelabelTemplateEntity.Id);
            foreach (KeyValuePair<Guid, List<LabelContentType>> item in existingLabelTemplatesItemsCopy)
            {
                if (LabelIdenticalByContent(item.Value))
                {
                    LabelTemplateEntity entity = _labelTemplatesDbAccess.GetSingleLabelTemplate(item.Key);
                    if (_definedUserName.Equals(entity.DefinedUserName) && entity != null)
                    {
                        if (entity.CategoryType == _selectedCategoryType || entity.CategoryType == LabelCategoryType.NotDefined
                            || _selectedCategoryType == LabelCategoryType.NotDefined)
                        {
                            _errorObserver.AddError(_existingLabelTemplateContentWarningDescription);
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Scans the errors in order: the first Error disables both Save controls and ends the
        /// scan, so a Warning counts only if it comes before any Error. The strip is green when
        /// clean, lemon with warnings only and orange with an error. The visualizer takes a tab
        /// stop only while something is wrong.
        /// </summary>
        private void UpdateErrorVisualiser()
        {
            var errors = _errorObserver.GetAllErrors();

            bool newOrDuplicateEntityIsValid = true;
            bool isWarning = false;

            if (errors != null)
            {
                foreach (IWarningDescription error in errors)
                {
                    if (error.Type == WarningType.Error)
                    {
                        newOrDuplicateEntityIsValid = false;
                        break;
                    }

                    if (error.Type == WarningType.Warning)
                    {
                        isWarning = true;
                    }
                }
            }

            saveToolStripButton.Enabled = newOrDuplicateEntityIsValid;
            saveToolStripMenuItem.Enabled = newOrDuplicateEntityIsValid;

            editLabelTemplateErrorVisualizer.TabStop = !newOrDuplicateEntityIsValid;

            if (newOrDuplicateEntityIsValid)
            {
                if (isWarning)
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
            // Forces a repaint, so tableLayoutPanel_CellPaint fills the status row with the new
            // colour.
            tableLayoutPanel.Refresh();
        }

        /// <summary>
        /// Order-insensitive: the counts must match and every element of the other list must be
        /// checked. For example, checked [A, B, C] against [C, A, B] gives true, and against [A, B]
        /// gives false.
        /// </summary>
        private bool LabelIdenticalByContent(List<LabelContentType> labelContentTypes)
        {
            if (_listOfCheckedItems.Count != labelContentTypes.Count)
            {
                return false;
            }

            foreach (LabelContentType item in labelContentTypes)
            {
                if (!_listOfCheckedItems.Contains(item))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Acts only while both the label and the file box are hidden, so repeated calls shift the
        /// tree once. The box is editable when there is no source or the source is user-defined.
        /// The tree moves down 35 pixels and loses 35 pixels of height to make room.
        /// </summary>
        private void ShowDesignerTemplate()
        {
            if (!lblDesignerFilepath.Visible && !ofbDesignerFilepath.Visible)
            {
                lblDesignerFilepath.Visible = true;
                ofbDesignerFilepath.Visible = true;

                if (_sourcelabelTemplateEntity != null)
                {
                    ofbDesignerFilepath.Enabled = _sourcelabelTemplateEntity.UserDefined;
                }
                else
                {
                    ofbDesignerFilepath.Enabled = true;
                }
                _labelTemplateTree.Location = new Point(_labelTemplateTree.Location.X, _labelTemplateTree.Location.Y + 35);
                _labelTemplateTree.Height -= 35;
            }
        }
        #endregion

        /// <summary>
        /// A title-bar double-click reveals the designer path fields. Returning before base.WndProc
        /// stops the default handling of that double-click; every other message goes to the base
        /// form.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_NCLBUTTONDBLCLK)
            {
                ShowDesignerTemplate();
                m.Result = IntPtr.Zero;
                return;
            }
            base.WndProc(ref m);
        }
    }
}
