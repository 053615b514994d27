/*
 * Presents a modal dialog that lists the nesting templates of the system pool in a checked list
 * box, where a check means the template is visible to clients and an indeterminate check marks a
 * template that a workflow uses. The constructor fills the list with copies of the pooled
 * templates and only then attaches the ItemCheck handler, so filling never writes visibility back.
 * In admin mode the create, edit, delete, import and export buttons open nested dialogs whose
 * results are pushed into the template pool and reflected in the list. Edit and create drive a
 * template dialog through a dialog controller whose data root is a SyncReflector-wrapped copy.
 * Only the Close button invokes the caller's change callback.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Nesting;
using QUARORIO.CP.Workflow.NestingTemplManagement;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.Helpers;
using QUARORIO.Tools.Attributes;
using BasicTools.Logging;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.Controllers;
using QUARORIO.CP.Properties;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.CP.Dialogs.OpenImageDlg;
using QUARORIO.CPTypes.Interfaces;

using BasicTools.Help;
using QUARORIO.Types;
using CPTools.ProductInfo.Boundaries;

namespace QUARORIO.CP.Workflow.NestingTemplManagement
{
    /// <summary>
    /// The same help id is given to the export and import controls, so F1 there leads to the same
    /// help topic as this dialog.
    /// </summary>
    [QUARORIOContextHelp ("42")]
    public class NestingTemplMgmtDlg : System.Windows.Forms.Form
    {
        /// <summary>
        /// Used both as the default extension of the export save dialog and in the export and
        /// import file filters.
        /// </summary>
        private const String NESTING_FILE_EXTENSION = ".nesting";
        /// <summary>
        /// Holds the system the dialog reads from and writes to: admin mode, pools, workflow
        /// manager, defaults and export/import engine.
        /// </summary>
        private readonly ICPSystem _cpSystem;
        /// <summary>
        /// Passed to IsTemplateInUse while listing and to the template dialog; may take part in
        /// deciding which templates count as in use.
        /// </summary>
        private readonly IWorkflow _additionalElement;
        /// <summary>
        /// Invoked only from the Close button and only when not null; closing with Escape skips it.
        /// </summary>
        private readonly QUARORIO.Nesting.NestingTemplateChangedCallback _changeCallback;

        private System.ComponentModel.IContainer components = null;
        private QUARORIO.Controls.QUARORIOTabPage2 quarorioTabPage21;
        private System.Windows.Forms.CheckedListBox _checkedListBox_TemplList;
        private System.Windows.Forms.Button _buttonClose;
        private System.Windows.Forms.Button _button_DeleteTempl;
        private System.Windows.Forms.Button _button_EditTempl;
        private System.Windows.Forms.Button _button_CreateNewTempl;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ImageList _imageList_16;
        private System.Windows.Forms.ToolTip _toolTip;
        private System.Windows.Forms.Button _button_ImportTempl;
        private System.Windows.Forms.Button _button_ExportTempl;

        /// <summary>
        /// Order matters: the list is filled before ItemCheck is subscribed, and button states are
        /// set after the first selection so the admin/user rules below decide the final state.
        /// </summary>
        public NestingTemplMgmtDlg(ICPSystem iSystem, QUARORIO.Nesting.NestingTemplateChangedCallback callback, IWorkflow additionalElement)
        {
            InitializeComponent();
            quarorioTabPage21.FrameColor = ProductPalette.Current.GetColor(ProductColors.Border);
            _checkedListBox_TemplList.BackColor = System.Drawing.Color.White;
            _checkedListBox_TemplList.ForeColor = System.Drawing.Color.Black;

            // fetch initialization parameters
            _cpSystem = iSystem;
            _changeCallback = callback;
            _additionalElement = additionalElement;

            // show templates
            FillTemplateList();

            // register event handler now to avoid unnecessary invocation in the init process above
            _checkedListBox_TemplList.ItemCheck += this._checkedListBox_TemplList_ItemCheck;

            //  and select one item if possible
            if (0 < _checkedListBox_TemplList.Items.Count)
            {
                // Selecting raises SelectedIndexChanged, which is wired in InitializeComponent and
                // already active here.
                _checkedListBox_TemplList.SetSelected(0, true);
            }
            else
            {
                // An empty list takes no focus; Create turns TabStop back on and Delete turns it
                // off when the last item goes.
                _checkedListBox_TemplList.TabStop = false;
            }


            // enable/disable buttons
            if (_cpSystem.AdminMode)
            {
                _button_CreateNewTempl.Enabled = true;
                _button_EditTempl.Enabled = true;
                _button_DeleteTempl.Enabled = true;

                _button_ImportTempl.Enabled = true;
                _button_ExportTempl.Enabled = true;
            }
            else
            {
                // these buttons are only available in admin mode
                _button_CreateNewTempl.Enabled = false;
                _button_EditTempl.Enabled = false;
                _button_DeleteTempl.Enabled = false;

                _button_ImportTempl.Enabled = false;
                _button_ExportTempl.Enabled = false;
            }

            // Without templates there is nothing to edit, delete or export, even for an admin;
            // SelectedIndexChanged enables them again once an item is selected.
            if (0 == _checkedListBox_TemplList.Items.Count)
            {
                _button_EditTempl.Enabled = false;
                _button_DeleteTempl.Enabled = false;
                _button_ExportTempl.Enabled = false;
            }


            QUARORIO.Tools.ControlUtilties.QATools.Namer.ApplyTo(this);
        }

        /// <summary>
        /// Compares excludedName against the display text but collects the plain template names, so
        /// passing an item's ToString excludes exactly that entry even when its text carries the
        /// in-use appendix.
        /// </summary>
        private System.Collections.Generic.IList<string> GetListOfTemplateNames(string excludedName)
        {
            IList<string> list = new List<string>(_checkedListBox_TemplList.Items.Count);

            foreach (Object item in _checkedListBox_TemplList.Items)
            {
                ListItem<INestingTemplate> wrapper = (ListItem<INestingTemplate>) item;
                if (excludedName != wrapper.ToString())
                {
                    list.Add(wrapper.Value.Name);
                }
            }
            return list;
        }

        /// <summary>
        /// Rebuilds the list from the pool; each entry holds a copy, so toggling visibility changes
        /// the pool only through the explicit UpdateNestingTemplatePool call. Runs from the
        /// constructor and after a successful import.
        /// </summary>
        private void FillTemplateList()
        {
            this._checkedListBox_TemplList.Items.Clear();

            INestingTemplate[] templates = _cpSystem.SystemPools.NestingTemplatePool.GetAllNestingTemplates();
            foreach (INestingTemplate t in templates)
            {
                INestingTemplate dolly = t.GetCopy();
                AddTemplateToList(dolly, false); // = populate the list
            }
        }

        /// <summary>
        /// Decides the read-only state from current workflow usage, writes the template into the
        /// pool, and adds a list item only when that write succeeds, so create and edit store their
        /// results through this call.
        /// </summary>
        private void AddTemplateToList(INestingTemplate templ, bool changed)
        {
            string s = templ.Name;
            bool readOnly = false;

            // - templ could be changed from outside, therefore check it again
            if (NestingTemplateHelper.IsTemplateInUse(_additionalElement, templ.ID, _cpSystem.SystemPools.WorkflowPool))
            {
                // The appendix becomes part of the display text only; GetListOfTemplateNames
                // returns the plain template names.
                s = String.Format(Localized.Resources.Properties.Resources.ValueExtaInfoFormat, s,
                                  Localized.Resources.Properties.Resources.NestingTemplInUseAppendix);

                // Read-only blocks visibility toggling and deletion, but not editing.
                readOnly = true;
            }

            // A failed update leaves the template out of the list without any message.
            IQuarorioResult result =
                _cpSystem.SystemPools.NestingTemplatePool.UpdateNestingTemplatePool(templ);

            if (result.Succeeded)
            {
                ListItem<INestingTemplate> item = new ListItem<INestingTemplate>(s, templ);


                // In-use templates show Indeterminate whatever their IsVisibleToClients value is;
                // the ItemCheck handler reverts any click on them.
                if (readOnly)
                {
                    item.IsReadOnly = true;
                    _checkedListBox_TemplList.Items.Add(item, CheckState.Indeterminate);
                    return;
                }

                // The check box mirrors IsVisibleToClients for templates not in use.
                _checkedListBox_TemplList.Items.Add(item, templ.IsVisibleToClients);
            }
        }

        /// <summary>
        /// Looks the entry up by template ID, so a copy of the template finds the item holding
        /// another copy.
        /// </summary>
        private void RemoveItemFromList(INestingTemplate templ)
        {
            int index = GetIndexInList(templ);
            _checkedListBox_TemplList.Items.RemoveAt(index);
        }

        /// <summary>
        /// Removing and re-adding recomputes display text and in-use state, and because the list is
        /// sorted a renamed template moves to its new position.
        /// </summary>
        private void ChangeTemplate(INestingTemplate editedNestingTemplate)
        {
            RemoveItemFromList(editedNestingTemplate);
            AddTemplateToList(editedNestingTemplate, true);
        }

        /// <summary>
        /// Returns null when nothing is selected; callers check for that.
        /// </summary>
        private ListItem<INestingTemplate> GetSelectedTemplate()
        {
            Object selected = _checkedListBox_TemplList.SelectedItem;

            if (selected == null)
            {
                return null;
            }

            ListItem<INestingTemplate> retVal = (ListItem<INestingTemplate>)selected;

            return retVal;
        }

        /// <summary>
        /// Linear scan returning the first index whose template ID equals templ.ID, or -1 if none
        /// matches.
        /// </summary>
        private int GetIndexInList(INestingTemplate templ)
        {
            int retVal = -1;
            for (int i = 0; i < _checkedListBox_TemplList.Items.Count; i++)
            {
                ListItem<INestingTemplate> listItem = (ListItem<INestingTemplate>)_checkedListBox_TemplList.Items[i];
                if (listItem.Value.ID.Equals(templ.ID)) // same ID found
                {
                    retVal = i;
                    break;
                }
            }
            return retVal;
        }

        #region event handling
        /// <summary>
        /// ItemCheck fires before the new state is applied, so setting NewValue is how a change is
        /// cancelled; in admin mode the new visibility is written to the pool at once rather than
        /// on Close.
        /// </summary>
        private void _checkedListBox_TemplList_ItemCheck(Object sender, ItemCheckEventArgs e)
        {
            // the check state of the item template changed, save the new state
            if (_cpSystem.AdminMode)
            {
                // no action in user mode
                // get the new state and save it locally and in cache
                ListItem<INestingTemplate> item = (ListItem<INestingTemplate>)_checkedListBox_TemplList.Items[e.Index];
                if (item.IsReadOnly)
                {
                    e.NewValue = e.CurrentValue; //revert changes
                    return;
                }

                INestingTemplate templ = item.Value;
                // Only Checked counts as visible; Unchecked and Indeterminate both store false.
                templ.IsVisibleToClients = (CheckState.Checked == e.NewValue);
                IQuarorioResult successFlag = _cpSystem.SystemPools.NestingTemplatePool.UpdateNestingTemplatePool(templ);
            }
        }

        /// <summary>
        /// In user mode the buttons keep the disabled state set by the constructor.
        /// </summary>
        private void _checkedListBox_TemplList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_cpSystem.AdminMode)
            {
                // no action in user mode
                Object selected = _checkedListBox_TemplList.SelectedItem;
                bool deleteEnabled = false;
                // Edit and export work on any selection; delete only on templates not in use.
                bool editEnabled = false;
                bool exportEnabled = false;

                if (selected != null)
                {
                    editEnabled = true;
                    exportEnabled = true;
                    ListItem<INestingTemplate> item = (ListItem<INestingTemplate>) selected;
                    deleteEnabled = !item.IsReadOnly;
                }

                _button_DeleteTempl.Enabled = deleteEnabled;
                _button_EditTempl.Enabled = editEnabled;
                _button_ExportTempl.Enabled = exportEnabled;
            }
        }

        /// <summary>
        /// Warns when the template is in use, builds a fresh set of templates with one per
        /// strategy, puts a copy of the selected strategy into the matching one, edits a synced
        /// copy and on OK replaces the list entry.
        /// </summary>
        private void _button_EditTempl_Click(object sender, EventArgs e)
        {
            // get selected template
            ListItem<INestingTemplate> item = GetSelectedTemplate();
            if (item == null)
            {
                return;
            }

            INestingTemplate templ = item.Value;
            // Here null is passed instead of _additionalElement; OK continues editing, Cancel
            // aborts.
            if (NestingTemplateHelper.IsTemplateInUse(null, templ.ID,_cpSystem.SystemPools.WorkflowPool))  
            {
                var workflows = NestingTemplateHelper.GetWFListWhereTemplateIsUsed(templ.ID, _cpSystem.SystemPools.WorkflowPool);

                String definedIn = workflows[0];

                if (workflows.Count > 1)
                {
                    // At most ten workflow names are listed: with 13 workflows, names 0 to 9 are
                    // joined and the ellipsis reports 13 - 10 = 3 more; with ten or fewer all are
                    // joined.
                    if (workflows.Count>10)
                    {
                        for (int i = 1; i < 10; i++)
                        {
                            definedIn = Localized.Resources.Properties.Resources.CommaDelimiterFormatFormat(definedIn, workflows[i]);
                        }
                        definedIn = Localized.Resources.Properties.Resources.MessageBox_ListEllipsisWithNumberOfTruncatedElementsFormat(definedIn, workflows.Count - 10);
                    }
                    else
                    {
                        for (int i = 1; i < workflows.Count; i++)
                        {
                            definedIn = Localized.Resources.Properties.Resources.CommaDelimiterFormatFormat(definedIn, workflows[i]);
                        }
                    }
                    
                }
                String inUseMsg = Localized.Resources.Properties.Resources.CreateMestingDlg_InUseMessageFormat(definedIn);
                if (MessageBox.Show(inUseMsg, _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                    return;
                
            }

            // create a parameters template from scratch
            IQuarorioResult retVal = QuarorioResultFactory.GetSuccess();

            IList<INestingTemplate> templateList = new List<INestingTemplate>();
            // Fills templateList through the ref parameter with new templates in the default unit.
            retVal = _cpSystem.WorkflowManager.CreateNestingTemplates(_cpSystem.SystemDefaults.DefaultUnit, ref templateList);

            if (!retVal.Succeeded)
            {
                MessageBox.Show(this, retVal.UserMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            Type strategyType = templ.Strategy.GetType();

            int idxFound = -1;
            // Every candidate receives the edited template's ID and name so whichever the user
            // ends up with keeps its identity; the loop does not break, so the last matching
            // strategy type wins.
            for (int i = 0; i < templateList.Count; ++i)
            {
                var t = templateList[i];


                t.ID = templ.ID;
                t.Name = templ.Name;

                if (t.Strategy.GetType() == strategyType)
                {
                    idxFound = i;
                }
            }
            if (idxFound >= 0)
            {
                // replace the dumb strategy we just had created by one with useful settings
                templateList[idxFound].Strategy = templ.Strategy.GetCopy(templ.Strategy);
            }
            else
            {
                // No fresh template uses the selected template's strategy type, so the edit is
                // abandoned.
                MessageBox.Show(this, Localized.Resources.Properties.Resources.ERROR_NestingStrategyNotFound, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }


            // configure UI for modifications
            Cursor.Current = Cursors.WaitCursor;
            // Leaves the selected template's own name out of the names handed to the dialog.
            IList<string> templNamesList = GetListOfTemplateNames(item.ToString());
            CreateWorkflowNestingTemplateDialog dialog = CreateWorkflowNestingTemplateDialog.Create(this._cpSystem.SystemDefaults.DefaultUnit,
                                                                                                      templNamesList, templateList, _additionalElement);
            IDialogController<IWorkflowElement> controller = new DialogController<IWorkflowElement>(false);
            IResources res = new DialogResources();
            // Maps each validation message rank to the icon the dialog shows for it.
            res.SetImageStateIcon(UIErrorUpdater.MsgRank.Error, Resources.imgError);
            res.SetImageStateIcon(UIErrorUpdater.MsgRank.None, Resources.imgDots);
            res.SetImageStateIcon(UIErrorUpdater.MsgRank.Warning, Resources.imgWarning);
            retVal = controller.Init(this._cpSystem, _cpSystem.WorkflowManager.CreateValidatorFactory(), null, dialog, 
                _cpSystem.WorkflowAccessor.GetWorkflowBundler(_cpSystem), res);
            if (!retVal.Succeeded)
            {
                MessageBox.Show(this, retVal.UserMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The dialog is bound to the controller before the data root is set, and InitForData
            // runs only after the root exists; create follows the same order.
            dialog.Init(controller);

            // now sync the copy of the selected template to controller.SelectionProvider.DataRoot
            INestingTemplate selected = templ.GetCopy();
            // The dialog edits a synced copy, so cancelling leaves the list entry and pool
            // untouched.
            controller.SelectionProvider.DataRoot = (IWorkflowElement)SyncReflector.StartSync(selected, controller.Bundler);

            // A failed sync ends the edit silently.
            if (controller.SelectionProvider.DataRoot == null)
            {
                return; // this is really BAD since the syncing went wrong (very BAD!)
            }


            dialog.InitForData();

            // show the dialog
            Cursor.Current = Cursors.Arrow;
            dialog.Text = Localized.Resources.Properties.Resources.EditNestingTemplate;
            DialogResult dlgResult = dialog.ShowDialog();
            // screen updates will be performed in modifying method of the SyncReflector (if fired)


            // get the resulting template
            if (DialogResult.OK != dlgResult)
            {
                return; // user aborted
            }

            // The as-cast yields null if the data root is not a nesting template, which is
            // reported as an error.
            INestingTemplate tmplResult = controller.SelectionProvider.DataRoot as INestingTemplate;
            if (null == tmplResult)
            {
                MessageBox.Show(this, Localized.Resources.Properties.Resources.ERROR_CouldNotCreateNestingTemplate, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }


            // replace the old item with the new one in list and caches
            // IMPORTANT: don't use tmplResult for this, since it's not a copy, just a reference to the result
            ChangeTemplate(tmplResult.GetCopy());
        }

        /// <summary>
        /// Builds the per-strategy template set, opens the template dialog on a new
        /// automatic-strategy template, and on OK stores and lists the result.
        /// </summary>
        private void _button_CreateNewTempl_Click(object sender, EventArgs e)
        {
            // create a parameters template from scratch
            IQuarorioResult retVal = QuarorioResultFactory.GetSuccess();

            IList<INestingTemplate> templateList = new List<INestingTemplate>();
            retVal = _cpSystem.WorkflowManager.CreateNestingTemplates(_cpSystem.SystemDefaults.DefaultUnit, ref templateList);

            if (!retVal.Succeeded)
            {
                MessageBox.Show(this, retVal.UserMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // configure UI for 'All' parameters
            Cursor.Current = Cursors.WaitCursor;
            // All current names are passed; only an entry whose display text is empty would be
            // left out.
            IList<string> templNamesList = GetListOfTemplateNames(string.Empty);
            CreateWorkflowNestingTemplateDialog dialog = CreateWorkflowNestingTemplateDialog.Create(this._cpSystem.SystemDefaults.DefaultUnit,templNamesList, templateList, _additionalElement);
            IDialogController<IWorkflowElement> controller = new DialogController<IWorkflowElement>(false);
            IResources res = new DialogResources();
            res.SetImageStateIcon(UIErrorUpdater.MsgRank.Error, Resources.imgError);
            res.SetImageStateIcon(UIErrorUpdater.MsgRank.None, Resources.imgDots);
            res.SetImageStateIcon(UIErrorUpdater.MsgRank.Warning, Resources.imgWarning);
            retVal = controller.Init(this._cpSystem, _cpSystem.WorkflowManager.CreateValidatorFactory(), null, dialog, 
                _cpSystem.WorkflowAccessor.GetWorkflowBundler(_cpSystem), res);
            if (!retVal.Succeeded)
            {
                MessageBox.Show(this, retVal.UserMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // now sync the copy of 'All' template to controller.SelectionProvider.DataRoot
            INestingTemplate allTemplate = null;
            // The starting data is a separate template from CreateNestingTemplateForStrategyAuto,
            // not one of templateList.
            retVal = _cpSystem.WorkflowManager.CreateNestingTemplateForStrategyAuto(_cpSystem.SystemDefaults.DefaultUnit,ref allTemplate);
            if (!retVal.Succeeded)
            {
                MessageBox.Show(this, retVal.UserMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            dialog.Init(controller);
            controller.SelectionProvider.DataRoot = (IWorkflowElement)SyncReflector.StartSync(allTemplate, controller.Bundler);

            if (controller.SelectionProvider.DataRoot == null)
            {
                return; // this is really BAD since the syncing went wrong (very BAD!)
            }


            dialog.InitForData();

            // show the dialog
            Cursor.Current = Cursors.Arrow;
            dialog.Text = Localized.Resources.Properties.Resources.CreateNestingTemplate;
            DialogResult dlgResult = dialog.ShowDialog();
            // screen updates will be performed in modifying method of the SyncReflector (if fired)


            // get the resulting template
            if (DialogResult.OK != dlgResult)
            {
                return; // user aborted
            }

            INestingTemplate tmplResult = controller.SelectionProvider.DataRoot as INestingTemplate;
            if (null == tmplResult)
            {
                MessageBox.Show(this, Localized.Resources.Properties.Resources.ERROR_CouldNotCreateNestingTemplate, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }


            // update the list and grid with the new parameters template
            AddTemplateToList(tmplResult, true);
            // The list now holds at least one item, so it may take focus again.
            _checkedListBox_TemplList.TabStop = true;
        }

        /// <summary>
        /// Deletion needs a selection, a template not in use and a Yes confirmation; the pool entry
        /// is removed by ID, then the list entry.
        /// </summary>
        private void _button_DeleteTempl_Click(object sender, EventArgs e)
        {
            // get selected template
            ListItem<INestingTemplate> item = GetSelectedTemplate();
            if (item == null)
            {
                return;
            }

            // In-use templates cannot be deleted, even if the button was left enabled.
            if (item.IsReadOnly)
            {
                return;
            }

            INestingTemplate templ = item.Value;
            // ask for confirmation
            DialogResult dlgResult = MessageBox.Show(this, Localized.Resources.Properties.Resources.MSG_DeleteNestingTemplateConfirm, Text,
                                                       MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (DialogResult.Yes != dlgResult)
            {
                return; // user aborted
            }

            // user doted on it - delete it
            IQuarorioResult retVal = _cpSystem.SystemPools.NestingTemplatePool.RemoveNestingTemplate(templ.ID);

            // delete the selected item from list box and grid and cache
            RemoveItemFromList(templ);

            // Mirrors the constructor's rule that an empty list takes no focus.
            if (_checkedListBox_TemplList.Items.Count == 0)
            {
                _checkedListBox_TemplList.TabStop = false;
            }
        }

        /// <summary>
        /// Runs the caller's callback before closing with OK, so the caller can reload templates
        /// changed here.
        /// </summary>
        private void _buttonClose_Click(object sender, EventArgs e)
        {
             
            if (_changeCallback != null)
                _changeCallback();

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Lets the user pick a target file, then runs the export of the selected template through
        /// the progress dialog; exceptions are logged, not shown.
        /// </summary>
        private void _button_ExportTempl_Click(object sender, EventArgs e)
        {
            try
            {
                INestingTemplate nestingTemplate = GetSelectedTemplate().Value;
                if (nestingTemplate != null)
                {
                    IExportImportNesting exportImportNesting = _cpSystem.ExportImportEngine.CreateExportImportNesting();

                    using (ExportControl exportControl = new ExportControl(_cpSystem.ProductInfo, exportImportNesting))
                    {
                        exportControl.Title = Localized.Resources.Properties.Resources.NestingTemplMgmtDlg__buttonExport_Click_SaveDialogTitle;
                        exportControl.DefaultExt = NESTING_FILE_EXTENSION;
                        exportControl.SetFileNameForSaveFileDialog(nestingTemplate.Name);
                        exportControl.ContextHelpId = "42";

                        exportControl.ProductIcon = _cpSystem.ProductInfo.ProductIcon;
                        
                        exportControl.HideGroupBoxes();
                        exportControl.Width = 5;
      

                        try
                        {
                            // With the extension ".nesting" the filter reads "<label>
                            // (*.nesting)|*.nesting"; if the setter rejects it, the exception is
                            // logged and the dialog still opens.
                            exportControl.Filter = String.Format("{0} (*{1})|*{2}", Localized.Resources.Properties.Resources.NestingTemplateFileFilter, NESTING_FILE_EXTENSION, NESTING_FILE_EXTENSION);
                        }
                        catch (ArgumentException ex)
                        {
                            Logging.LogException(ex);
                        }

                        if (exportControl.ShowDialog(this) == DialogResult.OK)
                        {
                            // The template is assigned only after the user confirmed a file, just
                            // before the export runs.
                            exportImportNesting.Nesting = nestingTemplate;
                          
                            ShowProgressDialog(exportImportNesting, ExportImportEnum.Export);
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
        /// Lets the user pick a file and imports it through the progress dialog; the list refresh
        /// happens in ShowProgressDialog.
        /// </summary>
        private void _button_ImportTempl_Click(object sender, EventArgs e)
        {
            try
            {
                IExportImportNesting exportImportNesting =
                    _cpSystem.ExportImportEngine.CreateExportImportNesting();
                ImportControl importControl = new ImportControl();
                importControl.OpenDialog.Title = Localized.Resources.Properties.Resources.NestingTemplMgmtDlg__buttonImport_Click_OpenDialogTitle;
                try
                {
                    importControl.OpenDialog.Filter = string.Format("{0} (*{1})|*{2}", Localized.Resources.Properties.Resources.NestingTemplateFileFilter, NESTING_FILE_EXTENSION, NESTING_FILE_EXTENSION);
                }
                catch (ArgumentException ex)
                {
                    Logging.LogException(ex);
                }
                importControl.ProductIcon = _cpSystem.ProductInfo.ProductIcon;
                importControl.ContextHelpId = "42";
                importControl.ExportImportTask = exportImportNesting;
                importControl.OpenImgDlgMode = OpenImageDlg.OpenImageDlgMode.ImportExport;
                if (importControl.ShowDialog(this) == DialogResult.OK)
                {
                    ShowProgressDialog(exportImportNesting, ExportImportEnum.Import);
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Shows the progress dialog modally; only a successful import rebuilds the list from the
        /// pool, since an export changes nothing shown here.
        /// </summary>
        private void ShowProgressDialog(IExportImportNesting exportImportNesting, ExportImportEnum exportOrImport)
        {
            using (QuarorioExportImportProgressDialog dialog = new QuarorioExportImportProgressDialog(_cpSystem, exportImportNesting, exportOrImport))
            {
                dialog.ShowDialog(this);

                if (exportOrImport == ExportImportEnum.Import && dialog.DialogResult == DialogResult.OK)
                {
                    FillTemplateList();
                }
            }
        }
        #endregion
        /// <summary>
        /// Escape closes with Cancel without invoking the change callback; F1 opens context help
        /// and consumes the key.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (Keys.Escape == keyData)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            if (keyData.Equals(Keys.F1))
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Disposes the designer components container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer setup: the list is Sorted, so insertion order does not matter, and
        /// SelectedIndexChanged is wired here while ItemCheck is wired later in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NestingTemplMgmtDlg));
            this.quarorioTabPage21 = new QUARORIO.Controls.QUARORIOTabPage2();
            this._checkedListBox_TemplList = new System.Windows.Forms.CheckedListBox();
            this._buttonClose = new System.Windows.Forms.Button();
            this._imageList_16 = new System.Windows.Forms.ImageList(this.components);
            this._button_DeleteTempl = new System.Windows.Forms.Button();
            this._button_EditTempl = new System.Windows.Forms.Button();
            this._button_CreateNewTempl = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._button_ImportTempl = new System.Windows.Forms.Button();
            this._button_ExportTempl = new System.Windows.Forms.Button();
            this.quarorioTabPage21.SuspendLayout();
            this.SuspendLayout();
            // 
            // quarorioTabPage21
            // 
            resources.ApplyResources(this.quarorioTabPage21, "quarorioTabPage21");
            this.quarorioTabPage21.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.quarorioTabPage21.Controls.Add(this._checkedListBox_TemplList);
            this.quarorioTabPage21.FrameColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.quarorioTabPage21.FrameMargin = 5;
            this.quarorioTabPage21.FuncPanel = null;
            this.quarorioTabPage21.Name = "quarorioTabPage21";
            this.quarorioTabPage21.PageMargin = 5;
            // 
            // _checkedListBox_TemplList
            // 
            resources.ApplyResources(this._checkedListBox_TemplList, "_checkedListBox_TemplList");
            this._checkedListBox_TemplList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._checkedListBox_TemplList.FormattingEnabled = true;
            this._checkedListBox_TemplList.Name = "_checkedListBox_TemplList";
            this._checkedListBox_TemplList.Sorted = true;
            this._checkedListBox_TemplList.SelectedIndexChanged += new System.EventHandler(this._checkedListBox_TemplList_SelectedIndexChanged);
            // 
            // _buttonClose
            // 
            resources.ApplyResources(this._buttonClose, "_buttonClose");
            this._buttonClose.BackColor = System.Drawing.Color.White;
            this._buttonClose.Name = "_buttonClose";
            this._buttonClose.UseVisualStyleBackColor = true;
            this._buttonClose.Click += new System.EventHandler(this._buttonClose_Click);
            // 
            // _imageList_16
            // 
            this._imageList_16.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList_16.ImageStream")));
            this._imageList_16.TransparentColor = System.Drawing.Color.Transparent;
            this._imageList_16.Images.SetKeyName(0, "Accept_Enabled.png");
            this._imageList_16.Images.SetKeyName(1, "Cancel_Enabled.png");
            this._imageList_16.Images.SetKeyName(2, "0320-070612-delete.png");
            this._imageList_16.Images.SetKeyName(3, "RemoveDisabled.png");
            this._imageList_16.Images.SetKeyName(4, "create-nest-temp.PNG");
            this._imageList_16.Images.SetKeyName(5, "edit-nest-temp.PNG");
            // 
            // _button_DeleteTempl
            // 
            resources.ApplyResources(this._button_DeleteTempl, "_button_DeleteTempl");
            this._button_DeleteTempl.ImageList = this._imageList_16;
            this._button_DeleteTempl.Name = "_button_DeleteTempl";
            this._toolTip.SetToolTip(this._button_DeleteTempl, resources.GetString("_button_DeleteTempl.ToolTip"));
            this._button_DeleteTempl.UseVisualStyleBackColor = true;
            this._button_DeleteTempl.Click += new System.EventHandler(this._button_DeleteTempl_Click);
            // 
            // _button_EditTempl
            // 
            resources.ApplyResources(this._button_EditTempl, "_button_EditTempl");
            this._button_EditTempl.ImageList = this._imageList_16;
            this._button_EditTempl.Name = "_button_EditTempl";
            this._toolTip.SetToolTip(this._button_EditTempl, resources.GetString("_button_EditTempl.ToolTip"));
            this._button_EditTempl.UseVisualStyleBackColor = true;
            this._button_EditTempl.Click += new System.EventHandler(this._button_EditTempl_Click);
            // 
            // _button_CreateNewTempl
            // 
            resources.ApplyResources(this._button_CreateNewTempl, "_button_CreateNewTempl");
            this._button_CreateNewTempl.ImageList = this._imageList_16;
            this._button_CreateNewTempl.Name = "_button_CreateNewTempl";
            this._toolTip.SetToolTip(this._button_CreateNewTempl, resources.GetString("_button_CreateNewTempl.ToolTip"));
            this._button_CreateNewTempl.UseVisualStyleBackColor = true;
            this._button_CreateNewTempl.Click += new System.EventHandler(this._button_CreateNewTempl_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _button_ImportTempl
            // 
            resources.ApplyResources(this._button_ImportTempl, "_button_ImportTempl");
            this._button_ImportTempl.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_import;
            this._button_ImportTempl.Name = "_button_ImportTempl";
            this._toolTip.SetToolTip(this._button_ImportTempl, resources.GetString("_button_ImportTempl.ToolTip"));
            this._button_ImportTempl.UseVisualStyleBackColor = true;
            this._button_ImportTempl.Click += new System.EventHandler(this._button_ImportTempl_Click);
            // 
            // _button_ExportTempl
            // 
            resources.ApplyResources(this._button_ExportTempl, "_button_ExportTempl");
            this._button_ExportTempl.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_export;
            this._button_ExportTempl.Name = "_button_ExportTempl";
            this._toolTip.SetToolTip(this._button_ExportTempl, resources.GetString("_button_ExportTempl.ToolTip"));
            this._button_ExportTempl.UseVisualStyleBackColor = true;
            this._button_ExportTempl.Click += new System.EventHandler(this._button_ExportTempl_Click);
            // 
            // NestingTemplMgmtDlg
            // 
            this.AcceptButton = this._buttonClose;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this._button_ExportTempl);
            this.Controls.Add(this._button_ImportTempl);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._button_CreateNewTempl);
            this.Controls.Add(this._button_EditTempl);
            this.Controls.Add(this._button_DeleteTempl);
            this.Controls.Add(this._buttonClose);
            this.Controls.Add(this.quarorioTabPage21);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NestingTemplMgmtDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.quarorioTabPage21.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// wrapper class used for usual GUI list things
        /// </summary>
        internal class ListItem<T>
        {
            /// <summary>
            /// Text shown in the list; may include the in-use appendix, unlike the template's name.
            /// </summary>
            private string _itemName;
            private T _itemValue;
            /// <summary>
            /// Set only for templates that are in use; blocks visibility changes and deletion.
            /// </summary>
            private bool _isReadOnly;

            public ListItem(string itemName, T itemValue)
            {
                _itemName = itemName;
                _itemValue = itemValue;
            }

            public T Value
            {
                get { return _itemValue; }
            }

            /// <summary>
            /// The list displays this text, and GetListOfTemplateNames compares against it to
            /// exclude an entry.
            /// </summary>
            public override string ToString()
            {
                return _itemName;
            }

            public bool IsReadOnly
            {
                get { return _isReadOnly; }
                set { _isReadOnly = value; }
            }
        }
    }
}
