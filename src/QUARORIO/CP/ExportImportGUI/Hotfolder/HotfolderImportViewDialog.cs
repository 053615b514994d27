/*
 * Shows an imported hotfolder next to its database copy in a navigation control with three pages:
 * input settings, workflow order and backup cleanup. Each page control gets both hotfolders and
 * the import compare result. The constructor stores its arguments before calling Init, because
 * CreatePages reads those fields to build the pages. OK closes the dialog with DialogResult.OK,
 * Escape closes it with Cancel, and F1 opens context help.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.JobImageDlg;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Types;
using BasicTools.Help;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.Dialogs;
using System.ComponentModel;
using QUARORIO.Tools.ControlUtilties;
using CPTools.ProductInfo;

namespace QUARORIO.CP.ExportImportGUI.Hotfolder
{
    public partial class HotfolderImportViewDialog : QuarorioPersistentForm
    {
        #region Fields

        /// <summary>
        /// Hosts the page list from CreatePages. Init creates it and adds it to _panelCenter, so it
        /// is disposed along with that panel.
        /// </summary>
        private SettingsControlImportViewControl<IWorkflowElement> _settingsControl;

        /// <summary>
        /// Only the workflow order page uses this.
        /// </summary>
        private IList<IWorkflow> _relatedWorkflowCollection;

        /// <summary>
        /// The WorkflowOrderViewControl we build lazily
        /// </summary>
        private HFWorkflowOrderViewControl _wfOCtrl;

        /// <summary>
        /// May be null. Init checks for null before reading DataTypeDifferences, and the value is
        /// passed unchanged to all three pages.
        /// </summary>
        private IQuarorioImportCompareResult _quarorioImportCompareResult;

        /// <summary>
        /// The stored hotfolder. Every page receives it together with _hotfolder so both versions
        /// can be shown side by side.
        /// </summary>
        private IHotfolder _hotfolderFromDb;

        private IHotfolder _hotfolder;

        /// <summary>
        /// The CP the control is displayed in, interface definition
        /// </summary>
        private ICPSystem _cpSystem;

        #endregion

        #region ctor

        /// <summary>
        /// The fields are assigned first because Init builds the pages from them. Namer is applied
        /// last, so the pages added in Init are already in the control tree.
        /// </summary>
        public HotfolderImportViewDialog(IHotfolder hotfolderFromDb, IHotfolder hotfolder, List<IWorkflow> relatedWorkflowCollection, ICPSystem cpSystem, IQuarorioImportCompareResult quarorioImportCompareResult)
        {
            _quarorioImportCompareResult = quarorioImportCompareResult;

            _hotfolder = hotfolder;
            _hotfolderFromDb = hotfolderFromDb;

            _cpSystem = cpSystem;

            _relatedWorkflowCollection = relatedWorkflowCollection;

            InitializeComponent();

            Init();

            QATools.Namer.ApplyTo(this);
        }

        #endregion

        #region Destructor

        /// <summary>
        /// Cleanup all of our components
        /// </summary>
        private void CleanUp()
        {
            // Disposes each direct child, _panelCenter and panelBottom. In WinForms, disposing a
            // parent also disposes its children, including the settings control.
            foreach (Control ctrl in Controls)
            {
                ctrl.Dispose();
            }

            if (_wfOCtrl != null)
            {
                _wfOCtrl.Dispose();
            }
        }

        #endregion

        #region Init

        /// <summary>
        /// Initialize the Dialog
        /// </summary>
        public void Init()
        {
            _settingsControl = new SettingsControlImportViewControl<IWorkflowElement>();
            // All pages are created here, before the control is docked and added to the center
            // panel.
            _settingsControl.Init(CreatePages(), 0);
            _settingsControl.Dock = DockStyle.Fill;
            _settingsControl.NavigationBarWidth = 172;
            _settingsControl.TabIndex = 2;
            _panelCenter.Controls.Add(_settingsControl);

            InitializeProduct();

            //Adjust the Size of Import_DataTypeDif is there are any additinal entries to show
            if (_quarorioImportCompareResult != null && _quarorioImportCompareResult.DataTypeDifferences.Count > 0)
            {
                // Widens the dialog when there are data type differences and fixes the minimum
                // size to the new width and current height. For example, a 600 pixel high dialog
                // gets a minimum size of 1050 by 600.
                Width = 1050;
                MinimumSize = new System.Drawing.Size(Width, Height);
            }
        }

        /// <summary>
        /// Initialize the GUI with the colors and icons of the current product
        /// </summary>
        private void InitializeProduct()
        {
            Icon = _cpSystem.ProductInfo.ProductIcon;

            // Runs after InitializeComponent, so this palette color replaces the white background
            // set there.
            BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.GeneralCP_BG);
        }

        /// <summary>
        /// Create the list of the pages to display
        /// </summary>
        /// <returns></returns>
        private List<SettingsControlPageHelper<IWorkflowElement>> CreatePages()
        {
            // Pages are added in a fixed sequence: input settings, then workflow order, then
            // cleanup.
            List<SettingsControlPageHelper<IWorkflowElement>> pageList = new List<SettingsControlPageHelper<IWorkflowElement>>();
            AddPage
                (
                    QUARORIO.Localized.Resources.Properties.Resources.Hotfolder_InputSettings_TabTitle,
                    QUARORIO.Localized.Resources.Properties.Resources.InputSettings,
                    new HFInputSettings(_hotfolderFromDb,_hotfolder, _cpSystem, _quarorioImportCompareResult),
                    new System.Drawing.Bitmap(QUARORIO.CP.Properties.Resources.tab_inputSettings),
                    null, null, ref pageList
                );
            AddPage
                (
                    QUARORIO.Localized.Resources.Properties.Resources.Hotfolder_WFOrder_TabTitle,
                    QUARORIO.Localized.Resources.Properties.Resources.WFOrder,
                    new HFWorkflowOrder(_hotfolderFromDb, _hotfolder, _cpSystem, _relatedWorkflowCollection, _quarorioImportCompareResult),
                    new System.Drawing.Bitmap(QUARORIO.CP.Properties.Resources.tab_main_workflows),
                    null, null, ref pageList
                );
            AddPage
                (
                    QUARORIO.Localized.Resources.Properties.Resources.Hotfolder_Cleanup_TabTitle,
                    QUARORIO.Localized.Resources.Properties.Resources.Hotfolder_Dialog_Cleanup_ButtonText,
                    new HFBackupCleanup(_hotfolderFromDb, _hotfolder, _quarorioImportCompareResult),
                    new System.Drawing.Bitmap(QUARORIO.CP.Properties.Resources.tab_main_CleanUp),
                    null, null, ref pageList
                );

            return pageList;
        }

        #endregion

        #region Add Page

        /// <summary>
        /// Fills the page with ctrl, formats the group name, and wraps ctrl through
        /// TabInitHelper.Create with the given licenses and checker. Every caller here passes null
        /// for both. A null ctrl skips docking but still produces a page.
        /// </summary>
        private void AddPage(string pageName, string groupName, Control ctrl, System.Drawing.Bitmap image, List<Licenses> lics, IAdditionalTabChecking<IWorkflowElement> checker, ref List<SettingsControlPageHelper<IWorkflowElement>> pageList)
        {
            if (ctrl != null)
                ctrl.Dock = DockStyle.Fill;
            groupName = QUARORIO.Controls.QuarorioNavigationButtonControl.FormatResourceString(groupName);
            SettingsControlPageHelper<IWorkflowElement> page = new SettingsControlPageHelper<IWorkflowElement>(pageName, groupName, TabInitHelper<IWorkflowElement>.Create(ctrl, lics, checker), image);
            pageList.Add(page);
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Also runs when Enter is pressed, because _okButton is the form's AcceptButton.
        /// </summary>
        private void _okButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                // Returning true marks F1 as handled, so it is not passed on to the focused
                // control or the base class.
                QuarorioRipHelp.Instance.ShowContextHelp(null, "23");
                return true;
            }

            // Sets Cancel and closes, but does not return. The key still goes through
            // base.ProcessCmdKey afterwards.
            if (keyData == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The child controls are cleaned up only on an explicit dispose. A finalizer call,
                // with disposing set to false, goes straight to the base.
                CleanUp();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Designer
        private Panel panelBottom;

        /// <summary>
        /// Set as AcceptButton in InitializeComponent and wired to _okButton_Click.
        /// </summary>
        private Button _okButton;

        private System.Windows.Forms.Panel _panelCenter;


        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Auto generated code")]
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(HotfolderImportViewDialog));
            this.panelBottom = new System.Windows.Forms.Panel();
            this._okButton = new System.Windows.Forms.Button();
            this._panelCenter = new System.Windows.Forms.Panel();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            this.panelBottom.BackColor = System.Drawing.Color.White;
            this.panelBottom.Controls.Add(this._okButton);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            resources.ApplyResources(this._okButton, "_okButton");
            this._okButton.Image = global::QUARORIO.CP.Properties.Resources.Right_Enabled;
            this._okButton.Name = "_okButton";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this._okButton_Click);
            resources.ApplyResources(this._panelCenter, "_panelCenter");
            this._panelCenter.Name = "_panelCenter";
            this.AcceptButton = this._okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this._panelCenter);
            this.Controls.Add(this.panelBottom);
            this.Name = "HotfolderImportViewDialog";
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
