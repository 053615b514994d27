/*
 * Builds a strip-management toolbar as a WinForms user control and turns each button click into a
 * string command for the application's menu control. The constructor first runs the designer
 * setup, which creates the button groups and loads their layout from resources. It then swaps in
 * the palette background, creates the seven icon buttons and files them into groups. All buttons
 * share one click handler, which forwards the control's Name plus the button's command id to
 * AppForm.MenuControl. Callers switch single buttons on or off through write-only properties, and
 * the ShowAllItems app setting decides whether btnAddTD gets a group at all.
 */
namespace QUARORIO.CP.GUIElements
{
    #region Using Directives

    using Controller;
    using QUARORIO.CPTypes;
    using QUARORIO.Localized.Resources.Properties;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    #endregion Using Directives

    /// <summary>
    /// The only links outside this control are the static AppForm.Controller, read for
    /// configuration during construction, and AppForm.MenuControl, checked on every click.
    /// </summary>
    public class SystemStripsToolbar : UserControl
    {
        #region Toolbar buttons names constants

        /// <summary>
        /// These ids are what OnToolBarButtonClick passes on to the menu command handler, so
        /// renaming one changes the command that gets sent.
        /// </summary>
        private const string STRIP_ADD_STR = "Strips.Add";
        /// <summary>
        /// Strips.AddTD can only be sent from btnAddTD, which is placed in a group only when
        /// ShowAllItems is true.
        /// </summary>
        private const string STRIP_ADD_TD_STR = "Strips.AddTD";
        private const string STRIP_IMPORT_STR = "Strips.Import";
        private const string STRIP_EXPORT_STR = "Strips.Export";
        private const string STRIP_EDIT_CONTROL_STRIP_STR = "Strips.EditControlStrip";
        private const string STRIP_EDIT_STR = "Strips.Edit";
       private const string STRIP_REMOVE_STR = "Strips.Remove";
        #endregion

        #region Toolbar TabButtons names constants

        /// <summary>
        /// Control names given to the buttons. Each matches its field name as spelled, including
        /// "bntEditControlStrip".
        /// </summary>
        private const string STRIP_ADD_TAB_BUTTON_STR = "btnAdd";
        private const string STRIP_ADD_TD_TAB_BUTTON_STR = "btnAddTD";
        private const string STRIP_IMPORT_TAB_BUTTON_STR = "btnImport";
        private const string STRIP_EXPORT_TAB_BUTTON_STR = "btnExport";
        private const string STRIP_EDIT_CONTROL_STRIP_TAB_BUTTON_STR = "bntEditControlStrip";
        private const string STRIP_EDIT_TAB_BUTTON_STR = "btnEdit";
        private const string STRIP_REMOVE_TAB_BUTTON_STR = "btnRemove";
        #endregion

        #region private Members

        /// <summary>
        /// The button fields stay null through InitializeComponent and Init and are assigned only
        /// in CreateButtons, so any code that touches them must run after that step.
        /// </summary>
        private QUARORIO.Controls.QUARORIOTabButton btnAdd;
        private QUARORIO.Controls.QUARORIOTabButton bntEditControlStrip;
        private QUARORIO.Controls.QUARORIOTabButton btnImport;
        private QUARORIO.Controls.QUARORIOTabButton btnExport;
        private QUARORIO.Controls.QUARORIOTabButton btnRemove;
        private QUARORIO.Controls.QUARORIOTabButton btnEdit;
        private QUARORIO.Controls.QUARORIOTabButton btnAddTD;

        private System.ComponentModel.IContainer components;
        private QUARORIO.Controls.QuarorioButtonGroup btnGroupEdit;
        private QUARORIO.Controls.QuarorioButtonGroup btnGroupRemove;
        private System.Windows.Forms.Timer mFilterTimer;
        private QUARORIO.Controls.QuarorioButtonGroup btnGroupStandard;
        private QUARORIO.Controls.QuarorioButtonGroup btnGroupAddTD;
        private QUARORIO.Controls.QuarorioButtonGroup btnGroupEditDev;

        #endregion

        #region Public Properties
        /// <summary>
        /// These properties are write-only and only toggle Enabled on the matching button, so
        /// callers cannot read the state back.
        /// </summary>
        public bool AddEnabled
        {
            set { this.btnAdd.Enabled = value; }
        }

        public bool EditControlStripEnabled
        {
            set { this.bntEditControlStrip.Enabled = value; }
        }

        public bool ImportEnabled
        {
            set { this.btnImport.Enabled = value; }
        }

        public bool ExportEnabled
        {
            set { this.btnExport.Enabled = value; }
        }

        public bool RemoveEnabled
        {
            set { this.btnRemove.Enabled = value; }
        }

        public bool EditEnabled
        {
            set { this.btnEdit.Enabled = value; }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// The order matters. InitializeComponent creates the button groups, and Init then
        /// overrides the designer's fixed BackColor. CreateButtons must run before
        /// InitializeButton, because InitializeButton hands the button instances to the groups and
        /// would otherwise pass nulls.
        /// </summary>
        public SystemStripsToolbar()
        {
            this.InitializeComponent();

            this.Init();

            this.CreateButtons();
            // InitializeButton reads configuration through AppForm.Controller, so that chain must
            // already be set up when this toolbar is constructed; a null anywhere along it throws
            // out of the constructor.
            this.InitializeButton();
        }
        #endregion

        #region Private Methods/Functions

        /// <summary>
        /// The palette colour is read once here, and nothing in this class reads it again, so a
        /// later change to ProductPalette.Current does not update a toolbar that already exists.
        /// </summary>
        private void Init()
        {
            // This must run after InitializeComponent, which sets BackColor to a fixed colour; the
            // current product palette colour replaces it.
            this.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(global::QUARORIO.CPTypes.ProductInfo.ProductColors.SubTabControlBGColor);
        }

        /// <summary>
        /// Every button goes into exactly one group, except btnAddTD, which gets its group only
        /// under the ShowAllItems setting. btnGroupEditDev still receives btnEdit even though
        /// CreateButtons has already hidden that group.
        /// </summary>
        private void InitializeButton()
        {
            btnGroupStandard.AddButton(btnExport);
            btnGroupStandard.AddButton(btnImport);
            btnGroupStandard.AddButton(btnAdd);

            btnGroupRemove.AddButton(btnRemove);
            btnGroupEdit.AddButton(bntEditControlStrip);
            btnGroupEditDev.AddButton(btnEdit);

            // A missing "ShowAllItems" key or a value that isn't "true" or "false"
            // (case-insensitive) leaves this false. TryParse also writes false when parsing fails.
            bool blnAllItems = false;
            // Example values: "True" or "TRUE" turn the extra group on, while "1", "yes" or an
            // empty value leave it off.
            if (AppForm.Controller.CPSystem.SystemDefaults.Config.AppSettings.Settings["ShowAllItems"] != null)
            {
                bool.TryParse(AppForm.Controller.CPSystem.SystemDefaults.Config.AppSettings.Settings["ShowAllItems"].Value, out blnAllItems);
            }
            // Only here is the factory-strip group made visible and given its button, so btnAddTD
            // appears only when the setting is true.
            if (blnAllItems)
            {
                btnGroupAddTD.Visible = true;
                btnGroupAddTD.AddButton(btnAddTD);
            }
        }

        /// <summary>
        /// All seven buttons share OnToolBarButtonClick as their handler and are told apart only by
        /// the command id passed last. None is put into a group here; InitializeButton does that
        /// next.
        /// </summary>
        private void CreateButtons()
        {
            // Add
            btnAdd = new QUARORIO.Controls.QUARORIOTabButton(global::QUARORIO.CP.Properties.Resources._0320_070612_system_add, Resources.CreateNewStrip, new QUARORIO.Controls.TabActionHandler(this.OnToolBarButtonClick), STRIP_ADD_STR);
            // Alignment, Checked, Margin, Size and Type are the same on every button below. Only
            // the image, text, command id, Name, Location and TabIndex vary.
            this.btnAdd.Alignment = System.Windows.Forms.TabAlignment.Top;
            this.btnAdd.Checked = false;
            this.btnAdd.Location = new System.Drawing.Point(0, 0);
            this.btnAdd.Margin = new System.Windows.Forms.Padding(0);
            this.btnAdd.Name = STRIP_ADD_TAB_BUTTON_STR;
            this.btnAdd.Size = new System.Drawing.Size(25, 25);
            this.btnAdd.TabIndex = 5;
            this.btnAdd.Type = QUARORIO.Controls.ButtonTypeTabCtrl.IconOnly;

            // Add TD
            btnAddTD = new QUARORIO.Controls.QUARORIOTabButton(global::QUARORIO.CP.Properties.Resources._0320_070612_system_add_TD, "New QUARORIO Control Strip", new QUARORIO.Controls.TabActionHandler(this.OnToolBarButtonClick), STRIP_ADD_TD_STR);
            this.btnAddTD.Alignment = System.Windows.Forms.TabAlignment.Top;
            this.btnAddTD.Checked = false;
            this.btnAddTD.Location = new System.Drawing.Point(0, 0);
            this.btnAddTD.Margin = new System.Windows.Forms.Padding(0);
            this.btnAddTD.Name = STRIP_ADD_TD_TAB_BUTTON_STR;
            this.btnAddTD.Size = new System.Drawing.Size(25, 25);
            // btnAddTD shares TabIndex 5 with btnAdd, but the two sit in different groups.
            this.btnAddTD.TabIndex = 5;
            this.btnAddTD.Type = QUARORIO.Controls.ButtonTypeTabCtrl.IconOnly;
            
            // Import
            btnImport = new QUARORIO.Controls.QUARORIOTabButton(global::QUARORIO.CP.Properties.Resources._0320_070612_system_import, Resources.ImportStrip, new QUARORIO.Controls.TabActionHandler(this.OnToolBarButtonClick), STRIP_IMPORT_STR);

            this.btnImport.Alignment = System.Windows.Forms.TabAlignment.Top;
            this.btnImport.Checked = false;
            // With 25-pixel-wide buttons, Import starts at x = 50 and Export at 50 + 25 = 75,
            // directly after it.
            this.btnImport.Location = new System.Drawing.Point(50 + 0, 0);
            this.btnImport.Margin = new System.Windows.Forms.Padding(0);
            this.btnImport.Name = STRIP_IMPORT_TAB_BUTTON_STR;
            this.btnImport.Size = new System.Drawing.Size(25, 25);
            this.btnImport.TabIndex = 7;
            this.btnImport.Type = QUARORIO.Controls.ButtonTypeTabCtrl.IconOnly;

            // Export

            btnExport = new QUARORIO.Controls.QUARORIOTabButton(global::QUARORIO.CP.Properties.Resources._0320_070612_system_export, Resources.ExportStrip, new QUARORIO.Controls.TabActionHandler(this.OnToolBarButtonClick), STRIP_EXPORT_STR);

            this.btnExport.Alignment = System.Windows.Forms.TabAlignment.Top;
            this.btnExport.Checked = false;
            this.btnExport.Location = new System.Drawing.Point(50 + 25, 0);
            this.btnExport.Margin = new System.Windows.Forms.Padding(0);
            this.btnExport.Name = STRIP_EXPORT_TAB_BUTTON_STR;
            this.btnExport.Size = new System.Drawing.Size(25, 25);
            this.btnExport.TabIndex = 8;
            this.btnExport.Type = QUARORIO.Controls.ButtonTypeTabCtrl.IconOnly;

            // Remove
            btnRemove = new QUARORIO.Controls.QUARORIOTabButton(global::QUARORIO.CP.Properties.Resources._0320_070612_system_remove, Resources.Remove, new QUARORIO.Controls.TabActionHandler(this.OnToolBarButtonClick), STRIP_REMOVE_STR);

            this.btnRemove.Alignment = System.Windows.Forms.TabAlignment.Top;
            this.btnRemove.Checked = false;
            this.btnRemove.Location = new System.Drawing.Point(0, 0);
            this.btnRemove.Margin = new System.Windows.Forms.Padding(0);
            this.btnRemove.Name = STRIP_REMOVE_TAB_BUTTON_STR;
            this.btnRemove.Size = new System.Drawing.Size(25, 25);
            this.btnRemove.TabIndex = 20;
            this.btnRemove.Type = QUARORIO.Controls.ButtonTypeTabCtrl.IconOnly;
            

            bntEditControlStrip = new QUARORIO.Controls.QUARORIOTabButton(global::QUARORIO.CP.Properties.Resources.hotfolder_edit , Resources.EditControlStrip, new QUARORIO.Controls.TabActionHandler(this.OnToolBarButtonClick), STRIP_EDIT_CONTROL_STRIP_STR);
            this.bntEditControlStrip.Alignment = System.Windows.Forms.TabAlignment.Top;
            this.bntEditControlStrip.Checked = false;
            this.bntEditControlStrip.Location = new System.Drawing.Point(0, 0);
            this.bntEditControlStrip.Margin = new System.Windows.Forms.Padding(0);
            this.bntEditControlStrip.Name = STRIP_EDIT_CONTROL_STRIP_TAB_BUTTON_STR ;
            this.bntEditControlStrip.Size = new System.Drawing.Size(25, 25);
            this.bntEditControlStrip.TabIndex = 19;
            this.bntEditControlStrip.Type = QUARORIO.Controls.ButtonTypeTabCtrl.IconOnly;

            // btnEdit uses the same hotfolder_edit image as bntEditControlStrip, so the two look
            // alike. They differ only in text, command id and group.
            btnEdit = new QUARORIO.Controls.QUARORIOTabButton(global::QUARORIO.CP.Properties.Resources.hotfolder_edit , Resources.Menu_Standard_Edit, new QUARORIO.Controls.TabActionHandler(this.OnToolBarButtonClick), STRIP_EDIT_STR);
            this.btnEdit.Alignment = System.Windows.Forms.TabAlignment.Top;
            this.btnEdit.Checked = false;
            this.btnEdit.Location = new System.Drawing.Point(0, 0);
            this.btnEdit.Margin = new System.Windows.Forms.Padding(0);
            this.btnEdit.Name = STRIP_EDIT_TAB_BUTTON_STR ;
            this.btnEdit.Size = new System.Drawing.Size(25, 25);
            this.btnEdit.TabIndex = 20;
            this.btnEdit.Type = QUARORIO.Controls.ButtonTypeTabCtrl.IconOnly;

            // btnEdit's group is hidden here and is not set visible anywhere in this class.
            // EditEnabled still changes btnEdit.Enabled.
            this.btnGroupEditDev.Visible = false;

        }

        /// <summary>
        /// The id is the last constructor argument of the clicked button, one of the STRIP_*_STR
        /// constants. The command is tagged with this control's Name, which is
        /// "SystemStripsToolbar" unless a parent renames it.
        /// </summary>
        private void OnToolBarButtonClick(object sender, string descr, string id)
        {
            // When no menu control exists, the click is dropped without any feedback.
            if (AppForm.MenuControl != null)
            {
                // Example: clicking Import calls ExecuteCommand("SystemStripsToolbar",
                // "Strips.Import"). The sender and descr arguments are not used.
                AppForm.MenuControl.ExecuteCommand(this.Name, id);
            }
        }
        #endregion
        #region Dispose
        protected override void Dispose(bool disposing)
        {
            // components holds the designer-created timer. It is disposed only on an explicit
            // Dispose, not on the finalizer path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // base.Dispose also disposes the child controls in Controls, which are the four groups
            // added in InitializeComponent.
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Each group and the control itself take the rest of their layout from the form's resource
        /// file through ApplyResources, so sizes and positions are edited there rather than in
        /// code. The groups share one frame and shadow colour scheme. SuspendLayout and
        /// ResumeLayout(false) batch the property changes without forcing an immediate layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SystemStripsToolbar));
            this.btnGroupEdit = new QUARORIO.Controls.QuarorioButtonGroup();
            this.btnGroupRemove = new QUARORIO.Controls.QuarorioButtonGroup();
            this.mFilterTimer = new System.Windows.Forms.Timer(this.components);
            this.btnGroupStandard = new QUARORIO.Controls.QuarorioButtonGroup();
            this.btnGroupAddTD = new QUARORIO.Controls.QuarorioButtonGroup();
            this.btnGroupEditDev = new QUARORIO.Controls.QuarorioButtonGroup();
            this.SuspendLayout();
            // 
            // btnGroupEditDev
            // 
            this.btnGroupEditDev.FrameColor = System.Drawing.Color.FromArgb(136, 155, 172);
            this.btnGroupEditDev.InnerShadowColor = System.Drawing.Color.FromArgb(124, 140, 156);
            resources.ApplyResources(this.btnGroupEditDev, "btnGroupEditDev");
            this.btnGroupEditDev.Name = "btnGroupEditDev";
            this.btnGroupEditDev.OuterShadowColor = System.Drawing.Color.FromArgb(224, 233, 242);
            this.btnGroupEditDev.TabStop = false;
            // 
            // btnGroupEdit
            // 
            this.btnGroupEdit.FrameColor = System.Drawing.Color.FromArgb(136, 155, 172);
            this.btnGroupEdit.InnerShadowColor = System.Drawing.Color.FromArgb(124, 140, 156);
            resources.ApplyResources(this.btnGroupEdit, "btnGroupEdit");
            this.btnGroupEdit.Name = "btnGroupEdit";
            this.btnGroupEdit.OuterShadowColor = System.Drawing.Color.FromArgb(224, 233, 242);
            this.btnGroupEdit.TabStop = false;
            // 
            // btnGroupRemove
            // 
            this.btnGroupRemove.FrameColor = System.Drawing.Color.FromArgb(136, 155, 172);
            this.btnGroupRemove.InnerShadowColor = System.Drawing.Color.FromArgb(124, 140, 156);
            resources.ApplyResources(this.btnGroupRemove, "btnGroupRemove");
            this.btnGroupRemove.Name = "btnGroupRemove";
            this.btnGroupRemove.OuterShadowColor = System.Drawing.Color.FromArgb(224, 233, 242);
            this.btnGroupRemove.TabStop = false;
            // 
            // mFilterTimer
            // 
            this.mFilterTimer.Interval = 600;
            // 
            // btnGroupStandard
            // 
            this.btnGroupStandard.FrameColor = System.Drawing.Color.FromArgb(136, 155, 172);
            this.btnGroupStandard.InnerShadowColor = System.Drawing.Color.FromArgb(124, 140, 156);
            resources.ApplyResources(this.btnGroupStandard, "btnGroupStandard");
            this.btnGroupStandard.Name = "btnGroupStandard";
            this.btnGroupStandard.OuterShadowColor = System.Drawing.Color.FromArgb(224, 233, 242);
            this.btnGroupStandard.TabStop = false;
            // 
            // btnGroupAddTD
            // 
            this.btnGroupAddTD.FrameColor = System.Drawing.Color.FromArgb(136, 155, 172);
            this.btnGroupAddTD.InnerShadowColor = System.Drawing.Color.FromArgb(124, 140, 156);
            resources.ApplyResources(this.btnGroupAddTD, "btnGroupAddTD");
            this.btnGroupAddTD.Name = "btnGroupAddTD";
            this.btnGroupAddTD.OuterShadowColor = System.Drawing.Color.FromArgb(224, 233, 242);
            this.btnGroupAddTD.TabStop = false;
            // 
            // SystemStripsToolbar
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(223, 233, 242);
            this.Controls.Add(this.btnGroupAddTD);
            this.Controls.Add(this.btnGroupEdit);
            this.Controls.Add(this.btnGroupRemove);
            this.Controls.Add(this.btnGroupStandard);
            resources.ApplyResources(this, "$this");
            this.Name = "SystemStripsToolbar";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
