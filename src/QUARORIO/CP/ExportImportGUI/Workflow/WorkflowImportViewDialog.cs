/*
 * Shows a workflow being imported next to the copy already stored in the database, as a set of
 * navigable settings pages. The constructor stores its inputs and builds the designer controls. It
 * then gathers media, calibration container, standard and spot colors from the related import
 * tasks, and finally creates the page controls and hosts them in a settings view inside the center
 * panel. Each page gets both workflows plus a flag that is true when the compare result reports
 * data type differences. The OK button only closes the form; nothing is written back to either
 * workflow.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.JobImageDlg;
using System.Xml;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.Standard;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CP.ExportImportGUI.General;

namespace QUARORIO.CP.ExportImportGUI.Workflow
{
    /// <summary>
    /// Workflow import view dialog
    /// </summary>
    public class WorkflowImportViewDialog : QUARORIO.Dialogs.QuarorioPersistentForm
    {
        /// <summary>
        /// Hosts the navigation bar and every page built by CreatePages; created in Init and added
        /// to the center panel.
        /// </summary>
        private SettingsControlImportViewControl<QUARORIO.Types.IWorkflowElement> _settingsControl;
        /// <summary>
        /// Stored version of the workflow; each page receives it alongside the imported one so both
        /// can be shown.
        /// </summary>
        private QUARORIO.Types.IWorkflow _workflowFromDb;
        /// <summary>
        /// Imported workflow; its hotfolder, printer settings keys and color management settings
        /// decide which pages exist and what they show.
        /// </summary>
        private QUARORIO.Types.IWorkflow _workflow;
        private ICPSystem _cpSystem;
        /// <summary>
        /// May be null; a non-empty DataTypeDifferences list both turns on page tooltips and widens
        /// the dialog.
        /// </summary>
        private IQuarorioImportCompareResult _quarorioImportCompareResult;
        /// <summary>
        /// May be null or empty, in which case all the custom entity fields below stay null and the
        /// pages receive null for them.
        /// </summary>
        private List<IExportImportTask> _relatedTasks;

        private XmlDocument _resourceXml;

        /// <summary>
        /// Set from the last standard task that carries at least one standard, taking only that
        /// task's first entry.
        /// </summary>
        Standard.Standard _customStandard;
        /// <summary>
        /// First calibration container found among the related tasks; passed to every print
        /// settings page.
        /// </summary>
        private CaliContainer _customCaliContainer;
        /// <summary>
        /// First non-null media found among the related tasks; passed to the load balancing and
        /// print settings pages.
        /// </summary>
        private PaperTypeClass _customMedia;
        /// <summary>
        /// Stays null unless some spot task carries colors, so pages must accept a null list as
        /// well as a filled one.
        /// </summary>
        private List<SpotColor> _importedSpotcolors;

        private System.ComponentModel.IContainer components = null;
        private Panel _panelCenter;
        private Panel panel1;
        private Button _okButton;

        /// <summary>
        /// Workflow import view dialog constructor
        /// </summary>
        /// <param name="workflowFromDb"></param>
        /// <param name="workflow"></param>
        /// <param name="cpSystem"></param>
        /// <param name="quarorioImportCompareResult"></param>
        /// <param name="relatedTasks"></param>
        /// <param name="resourceXml"></param>
        public WorkflowImportViewDialog(
            QUARORIO.Types.IWorkflow workflowFromDb,
            QUARORIO.Types.IWorkflow workflow,
            QUARORIO.CPTypes.System.ICPSystem cpSystem,
            QUARORIO.CPTypes.Interfaces.ExportImport.IQuarorioImportCompareResult quarorioImportCompareResult,
             List<IExportImportTask> relatedTasks, 
            XmlDocument resourceXml)
        {
            // Fields are assigned first because GetCustomEntities and CreatePages, called below,
            // read them.
            _workflow = workflow;
            _workflowFromDb = workflowFromDb;
            _cpSystem = cpSystem;
            _quarorioImportCompareResult = quarorioImportCompareResult;
            _relatedTasks = relatedTasks;
            _resourceXml = resourceXml;

            // Must run before Init, which adds the settings view to _panelCenter; that panel is
            // only created here.
            InitializeComponent();
            // Must run before Init because CreatePages hands the collected media, calibration
            // container and spot colors to the page controls.
            GetCustomEntities();
            Init();
            
            // Runs last, after the page controls have been added to the form.
            QUARORIO.Tools.ControlUtilties.QATools.Namer.ApplyTo(this);
        }

        /// <summary>
        /// Scans the related tasks once and fills the custom entity fields, with a different rule
        /// for each task kind.
        /// </summary>
        private void GetCustomEntities()
        {
            if (_relatedTasks != null && _relatedTasks.Count > 0)
            {
                foreach (var relatedTask in _relatedTasks)
                {
                    // The null check on the field means the first media task with non-null media
                    // wins. Once it is set, a later media task falls through to the following
                    // branches, so it is still tested as a calibration, standard or spot task.
                    if (relatedTask is IExportImportMedia && _customMedia == null)
                    {
                        if (((IExportImportMedia)relatedTask).Media != null)
                            _customMedia = ((IExportImportMedia)relatedTask).Media; 
                    }

                    else if (relatedTask is IExportImportCaliSets && _customCaliContainer == null)
                    {
                        // Same first-wins rule as media: the first calibration task with a
                        // non-null container sets it, and later ones fall through to the remaining
                        // checks.
                        if (((IExportImportCaliSets)relatedTask).CaliContainer != null)
                            _customCaliContainer = ((IExportImportCaliSets)relatedTask).CaliContainer; 
                    }

                    else if (relatedTask is IExportImportStandard)
                    {
                        // No first-wins guard here, so each qualifying task overwrites the field;
                        // for tasks holding [A, B] and then [C], the result is C.
                        if (((IExportImportStandard)relatedTask).Standards != null && ((IExportImportStandard)relatedTask).Standards.Count > 0)
                        {
                            _customStandard = ((IExportImportStandard)relatedTask).Standards[0];
                            
                            // Called with the system pool's calibration containers and null each
                            // time a standard is picked, so the last chosen standard is the one
                            // refreshed last.
                            _customStandard.RefreshHelperLists(_cpSystem.SystemPools.CaliContainers, null);
                        }
                    }
                    else if (relatedTask is IExportImportSpot)
                    {
                        if (((IExportImportSpot)relatedTask).SpotColors != null && ((IExportImportSpot)relatedTask).SpotColors.Count > 0)
                        {
                            // The list is created lazily on the first spot task that has colors,
                            // which keeps the field null when none do.
                            if (_importedSpotcolors == null)
                            {
                                _importedSpotcolors = new List<SpotColor>();
                            }
                            // Colors from all spot tasks are appended in task order without
                            // removing duplicates.
                            _importedSpotcolors.AddRange(((IExportImportSpot)relatedTask).SpotColors);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the settings view from the page list and docks it to fill the center panel, then
        /// adapts the window for the difference view.
        /// </summary>
        private void Init()
        {
            _settingsControl = new SettingsControlImportViewControl<QUARORIO.Types.IWorkflowElement>();
            _settingsControl.Init(CreatePages(), 0);
            _settingsControl.Dock = DockStyle.Fill;
            _settingsControl.NavigationBarWidth = 172;
            _settingsControl.TabIndex = 0;
            _panelCenter.Controls.Add(_settingsControl);
            this.Icon = _cpSystem.ProductInfo.ProductIcon;

            // With differences present, width is raised to 1100 and the minimum size is pinned to
            // that width and the current height. The user then cannot shrink the window below the
            // size needed for the comparison.
            if (_quarorioImportCompareResult != null && _quarorioImportCompareResult.DataTypeDifferences != null &&
                _quarorioImportCompareResult.DataTypeDifferences.Count > 0)
            {
                this.Width = 1100;
                this.MinimumSize = new System.Drawing.Size(this.Width, this.Height);
            }
        }

        /// <summary>
        /// Builds the pages in display order; the order of the AddPage calls below is the order of
        /// the returned list. Most pages are always present. Filters and separation pattern depend
        /// on the hotfolder type, screen input on licenses, and the number of print settings pages
        /// on the workflow's printers.
        /// </summary>
        private List<SettingsControlPageHelper<QUARORIO.Types.IWorkflowElement>> CreatePages()
        {
            var pageList = new List<SettingsControlPageHelper<QUARORIO.Types.IWorkflowElement>>();

            // True only when the compare result and its difference list both exist and the list is
            // non-empty; every page receives this same value.
            bool showToolTip = false;
            if (_quarorioImportCompareResult != null && _quarorioImportCompareResult.DataTypeDifferences != null)
            {
                showToolTip = _quarorioImportCompareResult.DataTypeDifferences.Count > 0;
            }
            // General Input Settings
            AddPage(QUARORIO.Localized.Resources.Properties.Resources.Workflow_General_TabTitle, QUARORIO.Localized.Resources.Properties.Resources.Workflow_InputSettings_ButtonText,
                new GeneralInputSettings.WFGeneralSettings(_workflowFromDb, _workflow, showToolTip), new Bitmap(QUARORIO.CP.Properties.Resources.tab_inputSettings),
                                                                                                                  ref pageList);
            //// General Input Settings

            if (!IsAutomationHotfolder())
            {
                // Filters page
                AddPage(QUARORIO.Localized.Resources.Properties.Resources.Filters, QUARORIO.Localized.Resources.Properties.Resources.Workflow_InputSettings_ButtonText,
                   new GeneralInputSettings.WFFilterSettings(_workflowFromDb, _workflow, _cpSystem, showToolTip), new Bitmap(QUARORIO.CP.Properties.Resources.tab_inputSettings),
                                                                                                                  ref pageList);
                //// Filters page

                //// Separation pattern
                AddPage(QUARORIO.Localized.Resources.Properties.Resources.SeparationPattern, QUARORIO.Localized.Resources.Properties.Resources.Workflow_InputSettings_ButtonText,
                  new GeneralInputSettings.WFSeparationPatterns(_workflowFromDb, _workflow, _cpSystem, showToolTip), new Bitmap(QUARORIO.CP.Properties.Resources.tab_inputSettings),
                                                                                                                  ref pageList);
                //// Separation pattern
            }
            // Screen input
            if (_cpSystem.ProductInfo.IsLicenseAvailable(Licenses.CalibrationWizard) ||
                    _cpSystem.ProductInfo.IsLicenseAvailable(Licenses.CP_Basic))
            {
                // Added when either of the two licenses is available; with neither, the screen
                // input page is left out.
                AddPage(QUARORIO.Localized.Resources.Properties.Resources.ScreenInput, QUARORIO.Localized.Resources.Properties.Resources.Workflow_InputSettings_ButtonText,
                new GeneralInputSettings.WFScreenSettings(_workflowFromDb, _workflow, showToolTip), new Bitmap(QUARORIO.CP.Properties.Resources.tab_inputSettings),
                                                                                                                  ref pageList);
            }
            // Screen input
            // Proof Output
            AddPage(QUARORIO.Localized.Resources.Properties.Resources.Dialogs_Workflow_ColorManagement_ProofOutput, QUARORIO.Localized.Resources.Properties.Resources.ColorManagement,
                new ColorManagement.WFProofOutput(_workflowFromDb, _workflow, _cpSystem, showToolTip), new Bitmap(QUARORIO.CP.Properties.Resources.tab_Image_ColorManagement),
                                                                                                                  ref pageList);
            // Proof Output
            //// CT Conversion
            AddPage(QUARORIO.Localized.Resources.Properties.Resources.Dialogs_Workflow_ColorManagement_ConversionCT, QUARORIO.Localized.Resources.Properties.Resources.ColorManagement,
                new ColorManagement.WFConversion(_workflowFromDb, _workflow, _cpSystem, false, showToolTip), new Bitmap(QUARORIO.CP.Properties.Resources.tab_Image_ColorManagement),
                                                                                                                  ref pageList);
            //// CT Conversion
            //// LW Conversion
            AddPage(QUARORIO.Localized.Resources.Properties.Resources.Dialogs_Workflow_ColorManagement_ConversionLW, QUARORIO.Localized.Resources.Properties.Resources.ColorManagement,
                new ColorManagement.WFConversion(_workflowFromDb, _workflow, _cpSystem, true, showToolTip), new Bitmap(QUARORIO.CP.Properties.Resources.tab_Image_ColorManagement),
                                                                                                                  ref pageList);
            //// LW Conversion
            //// Channel mapping
            AddPage(QUARORIO.Localized.Resources.Properties.Resources.Dialogs_Workflow_ColorManagement_ChannelMapping, QUARORIO.Localized.Resources.Properties.Resources.ColorManagement,
                new ColorManagement.WFChannelMappingRules(_workflowFromDb, _workflow.ColorManagementSettings, _relatedTasks, showToolTip,_cpSystem, _quarorioImportCompareResult), new Bitmap(QUARORIO.CP.Properties.Resources.tab_Image_ColorManagement),
                                                                                                                  ref pageList);
            //// Channel mapping

            // Load balancing and nesting
            AddPage(QUARORIO.Localized.Resources.Properties.Resources.Workflow_LoadBalancingAndNesting_TabTitle, QUARORIO.Localized.Resources.Properties.Resources.LoadBalancingAndNesting,
                    new LoadBalancing.WFLoadBalancingNesting(_workflowFromDb, _workflow, _cpSystem, showToolTip, _customMedia), new Bitmap(QUARORIO.CP.Properties.Resources.nav_44x44px_Printer),
                                                                                                                       ref pageList);
            // Load balancing and nesting

            // Print settings
            foreach (Guid printerID in _workflow.WFPrinterSettings.Keys)
            {
                // One page per printer key in the workflow's print settings, titled with the
                // printer name from the pool and listed in the dictionary's key order. Two
                // printers give two pages, each built for its own printer ID. Each of these pages
                // also gets the custom calibration container, media and spot colors.
                AddPage(_cpSystem.SystemPools.PrinterPool.GetPrinterName(printerID), QUARORIO.Localized.Resources.Properties.Resources.WFDialog_NavigationButtonText_PrintSettings,
                                    new PrintSettings.WFPrintSettings(_workflowFromDb, _workflow, _cpSystem, printerID, showToolTip, _customCaliContainer, _customMedia, _importedSpotcolors)
                                    , new Bitmap(QUARORIO.CP.Properties.Resources.tab_dia_print_generalsettings), ref pageList);
            }

            // Print settings
            // Rip Settings
            AddPage(QUARORIO.Localized.Resources.Properties.Resources.Dialogs_Workflow_Rip_Caption, QUARORIO.Localized.Resources.Properties.Resources.WFDialog_NavigationButtonText_PrintSettings,
                   new PrintSettings.WFRipPrinterSettings(_workflowFromDb, _workflow, _cpSystem, showToolTip), new Bitmap(QUARORIO.CP.Properties.Resources.tab_dia_print_generalsettings),
                                                                                                                  ref pageList);
            // Rip Settings
            // Image Processing
            AddPage(QUARORIO.Localized.Resources.Properties.Resources.Workflow_ImageProcessing_TabTitle, QUARORIO.Localized.Resources.Properties.Resources.ImageProcessing,
                   new ImageProcessing.WFImageProcessing(_workflowFromDb, _workflow, showToolTip), new Bitmap(QUARORIO.CP.Properties.Resources.tab_imageprocess),
                                                                                                                  ref pageList);
            // Image Processing
            // label strips
            AddPage(QUARORIO.Localized.Resources.Properties.Resources.Labels, QUARORIO.Localized.Resources.Properties.Resources.LabelStrips,
                   new ImageLabelControlStrip.WFImageLabel(_workflowFromDb, _workflow, _relatedTasks, _cpSystem, showToolTip), new Bitmap(QUARORIO.CP.Properties.Resources.tab_lablestrip),
                                                                                                                  ref pageList);
            // label strips
            // image strips
            AddPage(QUARORIO.Localized.Resources.Properties.Resources.Strips, QUARORIO.Localized.Resources.Properties.Resources.LabelStrips,
                   new ImageLabelControlStrip.WFImageStrip(_workflowFromDb, _workflow, _cpSystem, showToolTip), new Bitmap(QUARORIO.CP.Properties.Resources.tab_lablestrip),
                                                                                                                  ref pageList);
            // image strips
            // markers
            AddPage(QUARORIO.Localized.Resources.Properties.Resources.Markers, QUARORIO.Localized.Resources.Properties.Resources.LabelStrips,
                   new ImageLabelControlStrip.WFMarker(_workflowFromDb, _workflow, _cpSystem, showToolTip), new Bitmap(QUARORIO.CP.Properties.Resources.tab_lablestrip),
                                                                                                                  ref pageList);
            // markers
            // cleanup backup
            AddPage(QUARORIO.Localized.Resources.Properties.Resources.Workflow_CleanupBackup_TabTitle, QUARORIO.Localized.Resources.Properties.Resources.CleanupBackup,
                   new CleanupBackup.WFCleanupBackup(_workflowFromDb, _workflow, showToolTip), new Bitmap(QUARORIO.CP.Properties.Resources.tab_main_CleanUp),
                                                                                                                  ref pageList);
            // cleanup backup

            return pageList;
        }

        /// <summary>
        /// Looks up the workflow's hotfolder in the system pool and reports whether its type is
        /// Automation; CreatePages uses this to drop the filters and separation pattern pages.
        /// </summary>
        private bool IsAutomationHotfolder()
        {
            bool IsAutomationHotfolder = false;

            // Result of this pool lookup is used directly, without a null check.
            var hf = _cpSystem.SystemPools.HotfolderPool.GetHotfolder(_workflow.Hotfolder);

            // Any hotfolder type other than Automation yields false.
            if (hf.HotfolderType == QUARORIO.Types.HotfolderType.Automation)
                IsAutomationHotfolder = true;
            else
                IsAutomationHotfolder = false;


            return IsAutomationHotfolder;
        }

        /// <summary>
        /// Wraps one page control with its title, formatted group name and image, then appends it
        /// to the list.
        /// </summary>
        private void AddPage(string pageName, string groupName, System.Windows.Forms.Control ctrl, Bitmap image, ref List<SettingsControlPageHelper<QUARORIO.Types.IWorkflowElement>> pageList)
        {
            // A null control skips docking but is still wrapped and added as a page.
            if (ctrl != null)
                ctrl.Dock = System.Windows.Forms.DockStyle.Fill;

            // Group name goes through the navigation button formatter before use, so the page
            // helper receives the formatted text rather than the raw resource string.
            groupName = QUARORIO.Controls.QuarorioNavigationButtonControl.FormatResourceString(groupName); 
            // The control is passed with the other two Create arguments left null.
            SettingsControlPageHelper<QUARORIO.Types.IWorkflowElement> h = new SettingsControlPageHelper<QUARORIO.Types.IWorkflowElement>(pageName, groupName, TabInitHelper<QUARORIO.Types.IWorkflowElement>.Create(ctrl, null, null), image);
            pageList.Add(h);
        }

        /// <summary>
        /// Only closes the form; no page data is saved or applied.
        /// </summary>
        private void _okButton_Click(object sender, EventArgs e)
        {
           Close();
        }

        /// <summary>
        /// Disposes the designer container when disposing is true and it exists, then lets the base
        /// form release its own resources.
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
        /// Designer-style setup: sizes, positions and texts come from the form's resource file,
        /// while back colors, the OK button image and its Click handler are set in code. Layout is
        /// suspended while controls are added and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkflowImportViewDialog));
            this._panelCenter = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this._okButton = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelCenter
            // 
            this._panelCenter.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this._panelCenter, "_panelCenter");
            this._panelCenter.Name = "_panelCenter";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this._okButton);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // _okButton
            // 
            resources.ApplyResources(this._okButton, "_okButton");
            this._okButton.Image = QUARORIO.CP.Properties.Resources.Right_Enabled;
            this._okButton.Name = "_okButton";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this._okButton_Click);
            // 
            // WorkflowImportViewDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this._panelCenter);
            this.Controls.Add(this.panel1);
            this.Name = "WorkflowImportViewDialog";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
