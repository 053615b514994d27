/*
 * A toolbar control for the database tab that groups image buttons for expand, collapse, export,
 * import, upload, remove, edit and duplicate, plus a "show deactivated" checkbox and an "Activate
 * All" button. The constructor must run its steps in order: the designer code creates the button
 * groups, CreateButtons builds the tab buttons, and InitializeButton then places those buttons
 * into the groups. Every tab button sends its click to OnToolBarButtonClick, which hands a command
 * id to the application's menu control. The checkbox and the Activate All button instead raise
 * this control's own events, with the control's Name as sender. The host turns individual buttons
 * on or off through write-only Enabled properties.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using QUARORIO.Controls;
using QUARORIO.Localized.Resources.Properties;


namespace QUARORIO.CP.GUIElements.DatabaseTab
{
    public partial class Toolbar : UserControl
    {
        /// <summary>
        /// The "Database.*" constants are passed to the button constructors together with the click
        /// handler.
        /// </summary>
        private const string DATABASE_EXPAND_STR = "Database.Expand";
        private const string DATABASE_COLLAPSE_STR = "Database.Collapse";
        private const string DATABASE_IMPORT_STR = "Database.Import";
        private const string DATABASE_EXPORT_STR = "Database.Export";
        private const string DATABASE_UPLOAD_STR = "Database.Upload";
        private const string DATABASE_REMOVE_STR = "Database.Remove";
        private const string DATABASE_EDIT_STR = "Database.Edit";
        /// <summary>
        /// The "btn*" constants are assigned to the buttons' Name properties.
        /// </summary>
        private const string DATABASE_EXPAND_TAB_BUTTON_STR = "btnExpand";
        private const string DATABASE_COLLAPSE_TAB_BUTTON_STR = "btnCollapse";
        private const string DATABASE_IMPORT_TAB_BUTTON_STR = "btnImport";
        private const string DATABASE_EXPORT_TAB_BUTTON_STR = "btnExport";
        private const string DATABASE_UPLOAD_TAB_BUTTON_STR = "btnUpload";
        private const string DATABASE_REMOVE_TAB_BUTTON_STR = "btnRemove";
        private const string DATABASE_EDIT_TAB_BUTTON_STR = "btnEdit";
        private const string DATABASE_DUPLICATE_STR = "Database.Duplicate";

        /// <summary>
        /// Raised when the "show deactivated items" checkbox changes; the sender is this control's
        /// Name string, not the checkbox.
        /// </summary>
        public event EventHandler<CheckChangedEventArgs> CheckedChanged; 

        /// <summary>
        /// Write-only; it reaches a button created in CreateButtons, so it works only after the
        /// constructor has finished.
        /// </summary>
        public bool CollapseEnabled
        {
            set
            {
                btnCollapseAll.Enabled = value;
            }
        }

        public bool ExpandEnabled
        {
            set
            {
                btnExpandAll.Enabled = value;
            }
        }

        public bool ImportEnabled
        {
            set
            {
                btnImport.Enabled = value;
            }
        }

        public bool ExportEnabled
        {
            set
            {
                btnExport.Enabled = value;
            }
        }

        public bool UploadEnabled
        {
            set
            {
                btnUpload.Enabled = value;
            }
        }

        public bool DuplicateEnabled
        {
            set
            {
                btnDuplicate.Enabled = value;
            }
        }

        public bool RemoveEnabled
        {
            set
            {
                btnRemove.Enabled = value;
            }
        }

        public bool EditEnabled
        {
            set
            {
                btnEdit.Enabled = value;
            }
        }

        /// <summary>
        /// Raised by the Activate All button, with this control's Name as sender; that button
        /// starts out hidden.
        /// </summary>
        public event EventHandler ActivateAllClick;

        public Toolbar()
        {
            // Creates the button groups, the checkbox and the Activate All button, which the next
            // two steps need.
            InitializeComponent();
            CreateButtons();
            // Must follow CreateButtons, because AddButton would otherwise receive fields that are
            // still null.
            InitializeButton();
            // Runs last, so this palette color replaces the BackColor the designer code set.
            Init();
        }
        #region Functions

        void Init()
        {
            BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.ColorManagementTab_Bg);
        }

        private void InitializeButton()
        {
            // Each group gets its buttons in the order they are added here.
            btnGroupCollapseExpand.AddButton(btnExpandAll);
            btnGroupCollapseExpand.AddButton(btnCollapseAll);

            btnGroupStandard.AddButton(btnExport);
            btnGroupStandard.AddButton(btnImport);
            btnGroupStandard.AddButton(btnUpload);

            btnGroupRemove.AddButton(btnRemove);

            btnGroupEdit.AddButton(btnEdit);
            btnGroupEdit.AddButton(btnDuplicate);

            // Defaults to false, so the checkbox stays hidden when the "ShowAllItems" key is
            // missing from the app settings.
            bool showAllItems = false;
            if (AppForm.Controller.CPSystem.SystemDefaults.Config.AppSettings.Settings["ShowAllItems"] != null)
            {
                // TryParse leaves showAllItems false when the text does not parse: "True" or
                // "true" shows the checkbox, while "yes" or an empty value hides it.
                Boolean.TryParse(AppForm.Controller.CPSystem.SystemDefaults.Config.AppSettings.Settings["ShowAllItems"].Value, out showAllItems);
            }

            chkShowDisabled.Visible = showAllItems;
            // Hidden whatever the setting is; the host has to make it visible itself.
            btnActivateAll.Visible = false;
        }

        /// <summary>
        /// Builds every tab button in code, not in the designer file, each with an image, a
        /// localized text, OnToolBarButtonClick as handler and one of the "Database.*" constants.
        /// </summary>
        private void CreateButtons()
        {
            btnCollapseAll = new QUARORIOTabButton(Properties.Resources.collapse_all, Resources.DatabaseTab_Toolbar_Button_Collapse,
                OnToolBarButtonClick, DATABASE_COLLAPSE_STR);
            // All buttons share the same setup: top alignment, unchecked, no margin, 25x25 size
            // and the CommandButton type.
            btnCollapseAll.Alignment = TabAlignment.Top;
            btnCollapseAll.Checked = false;
            btnCollapseAll.Location = new System.Drawing.Point(0, 0);
            btnCollapseAll.Margin = new Padding(0);
            btnCollapseAll.Name = DATABASE_COLLAPSE_TAB_BUTTON_STR;
            btnCollapseAll.Size = new System.Drawing.Size(25, 25);
            btnCollapseAll.TabIndex = 5;
            btnCollapseAll.Type = ButtonTypeTabCtrl.CommandButton;


            btnExpandAll = new QUARORIOTabButton(Properties.Resources.expand_all, Resources.DatabaseTab_Toolbar_Button_Expand,
                OnToolBarButtonClick, DATABASE_EXPAND_STR);
            btnExpandAll.Alignment = TabAlignment.Top;
            btnExpandAll.Checked = false;
            btnExpandAll.Location = new System.Drawing.Point(0, 0);
            btnExpandAll.Margin = new Padding(0);
            btnExpandAll.Name = DATABASE_EXPAND_TAB_BUTTON_STR;
            btnExpandAll.Size = new System.Drawing.Size(25, 25);
            btnExpandAll.TabIndex = 5;
            btnExpandAll.Type = ButtonTypeTabCtrl.CommandButton;

            btnImport = new QUARORIOTabButton(Properties.Resources._0320_070612_system_import,
                Resources.DatabaseTab_Toolbar_Button_Import, OnToolBarButtonClick, DATABASE_IMPORT_STR);
            btnImport.Alignment = TabAlignment.Top;
            btnImport.Checked = false;
            btnImport.Location = new System.Drawing.Point(50, 0);
            btnImport.Margin = new Padding(0);
            btnImport.Name = DATABASE_IMPORT_TAB_BUTTON_STR;
            btnImport.Size = new System.Drawing.Size(25, 25);
            btnImport.TabIndex = 7;
            btnImport.Type = ButtonTypeTabCtrl.CommandButton;

            btnExport = new QUARORIOTabButton(Properties.Resources._0320_070612_system_export,
                Resources.DatabaseTab_Toolbar_Button_Export, OnToolBarButtonClick, DATABASE_EXPORT_STR);
            btnExport.Alignment = TabAlignment.Top;
            btnExport.Checked = false;
            btnExport.Location = new System.Drawing.Point(75, 0);
            btnExport.Margin = new Padding(0);
            btnExport.Name = DATABASE_EXPORT_TAB_BUTTON_STR;
            btnExport.Size = new System.Drawing.Size(25, 25);
            btnExport.TabIndex = 8;
            btnExport.Type = ButtonTypeTabCtrl.CommandButton;

            btnDuplicate = new QUARORIOTabButton(Properties.Resources._0320_070612_system_duplicate,
                Resources.DatabaseTab_Toolbar_Button_Duplicate, OnToolBarButtonClick, DATABASE_DUPLICATE_STR);
            btnDuplicate.Alignment = TabAlignment.Top;
            btnDuplicate.Checked = false;
            btnDuplicate.Location = new System.Drawing.Point(100, 0);
            btnDuplicate.Margin = new Padding(0);
            btnDuplicate.Name = DATABASE_DUPLICATE_STR;
            btnDuplicate.Size = new System.Drawing.Size(25, 25);
            btnDuplicate.TabIndex = 9;
            btnDuplicate.Type = ButtonTypeTabCtrl.CommandButton;

            btnUpload = new QUARORIOTabButton(Properties.Resources.Upload_to_Connect,
                Resources.DatabaseTab_Toolbar_Button_Upload, OnToolBarButtonClick, DATABASE_UPLOAD_STR);
            btnUpload.Alignment = TabAlignment.Top;
            btnUpload.Checked = false;
            btnUpload.Location = new System.Drawing.Point(100, 0);
            btnUpload.Margin = new Padding(0);
            btnUpload.Name = DATABASE_UPLOAD_TAB_BUTTON_STR;
            btnUpload.Size = new System.Drawing.Size(25, 25);
            btnUpload.TabIndex = 9;
            btnUpload.Type = ButtonTypeTabCtrl.CommandButton;


            btnRemove = new QUARORIOTabButton(Properties.Resources._0320_070612_system_remove,
                Resources.DatabaseTab_Toolbar_Button_Remove, OnToolBarButtonClick, DATABASE_REMOVE_STR);
            btnRemove.Alignment = TabAlignment.Top;
            btnRemove.Checked = false;
            btnRemove.Location = new System.Drawing.Point(0, 0);
            btnRemove.Margin = new Padding(0);
            btnRemove.Name = DATABASE_REMOVE_TAB_BUTTON_STR;
            btnRemove.Size = new System.Drawing.Size(25, 25);
            btnRemove.TabIndex = 20;
            btnRemove.Type = ButtonTypeTabCtrl.CommandButton;

            btnEdit = new QUARORIOTabButton(Properties.Resources.hotfolder_edit, Resources.DatabaseTab_Toolbar_Button_Edit,
                OnToolBarButtonClick, DATABASE_EDIT_STR);
            btnEdit.Alignment = TabAlignment.Top;
            btnEdit.Checked = false;
            btnEdit.Location = new System.Drawing.Point(0, 0);
            btnEdit.Margin = new Padding(0);
            btnEdit.Name = DATABASE_EDIT_TAB_BUTTON_STR;
            btnEdit.Size = new System.Drawing.Size(25, 25);
            btnEdit.TabIndex = 20;
            btnEdit.Type = ButtonTypeTabCtrl.CommandButton;
        }
        #endregion
        #region Events
        /// <summary>
        /// Hands the id to the menu control's ExecuteCommand together with this toolbar's Name;
        /// descr is not used. If AppForm.MenuControl is null, the click does nothing.
        /// </summary>
        private void OnToolBarButtonClick(object sender, string descr, string id)
        {
            if (AppForm.MenuControl != null)
            {
                AppForm.MenuControl.ExecuteCommand(Name, id);
            }
        }
        /// <summary>
        /// Raises CheckedChanged with the new Checked state; nothing is raised when no handler is
        /// subscribed.
        /// </summary>
        private void chkShowDisabled_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckedChanged != null)
            {
                CheckedChanged(Name, new CheckChangedEventArgs(0, chkShowDisabled.Checked));
            }
        }

        /// <summary>
        /// Forwards the click as ActivateAllClick with a new empty EventArgs, or does nothing when
        /// there are no subscribers.
        /// </summary>
        private void btnActivateAll_Click(object sender, EventArgs e)
        {
            if (ActivateAllClick != null)
            {
                ActivateAllClick(Name, new EventArgs());
            }
        }
        #endregion
    }
}
