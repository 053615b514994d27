/*
 * Shows a workflow's printer settings as two tabs in a tab control built by the designer: a
 * general page and an advanced page. The constructor first builds the designer layout, then
 * recolors the tab control from the current product palette. It then creates both page controls
 * from the given system, workflow and printer id and adds them as tabs. Only the general page also
 * receives the custom Cali container, custom media and imported spot colors. Callers reach the two
 * pages through the read-only properties.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CPTools.ProductInfo.Boundaries;
using CPTools.ProductInfo;

using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.ProductInfo;

using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Types;

namespace QUARORIO.CP.ExportImportGUI.Workflow.PrintSettings
{
    /// <summary>
    /// Represents a printer settings WF ctrl - used in export/import GUI
    /// </summary>
    public partial class WFPrinterSettingsViewControl : UserControl
    {
        #region Members
        /// <summary>
        /// Set once by the parameterized Init during construction and shown on the first tab.
        /// </summary>
        private WFGeneralPrinterSettingsViewControl mGeneralPrinterSettingsCtrl;
        private WFAdvancedPrinterSettingsViewControl mAdvancedPrinterSettingsCtrl;
        #endregion

        #region Properties
        public WFGeneralPrinterSettingsViewControl GeneralPrinterSettings
        {
            get { return mGeneralPrinterSettingsCtrl; }
        }

        public WFAdvancedPrinterSettingsViewControl AdvancedPrinterSettingsCtrl
        {
            get { return mAdvancedPrinterSettingsCtrl; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Creates a printer settings ctrl
        /// </summary>
        /// <param name="cpSystem">The CP system</param>
        /// <param name="workflow">Current wf</param>
        /// <param name="printerId">Current printer id</param>
        /// <param name="customCaliContainer">Custom Cali container</param>
        /// <param name="customMedia">Custom media</param>
        /// <param name="importedSpotcolors">Import spot colors</param>
        public WFPrinterSettingsViewControl(ICPSystem cpSystem, IWorkflow workflow, Guid printerId, CaliContainer customCaliContainer,
                                            PaperTypeClass customMedia, List<SpotColor> importedSpotcolors)
        {
            // InitializeComponent must run first so that mPrinterTabControl exists before Init
            // changes its colors and adds tabs.
            InitializeComponent();
            Init();
            mPrinterTabControl.HeaderColor = ProductPalette.Current.GetColor(ProductColors.WindowBase);
 
            Init(cpSystem, workflow, printerId, customCaliContainer, customMedia, importedSpotcolors);
        }
        #endregion

        #region Init

        /// <summary>
        /// Replaces the fixed border, header and disabled-header colors from the designer with
        /// colors from the current product palette.
        /// </summary>
        private void Init()
        {
            mPrinterTabControl.BorderColor = ProductPalette.Current.GetColor(ProductColors.Border);
            mPrinterTabControl.HeaderColor = ProductPalette.Current.GetColor(ProductColors.WindowBase);
            mPrinterTabControl.HeaderDisabledColor = ProductPalette.Current.GetColor(ProductColors.ButtonBase);
        }

        private void Init(ICPSystem cpSystem, IWorkflow workflow, Guid printerId, CaliContainer customCaliContainer,
                                            PaperTypeClass customMedia, List<SpotColor> importedSpotcolors)
        {
            mGeneralPrinterSettingsCtrl = new WFGeneralPrinterSettingsViewControl(cpSystem, workflow, printerId, 
                                                                                   customCaliContainer, customMedia, importedSpotcolors);
            mAdvancedPrinterSettingsCtrl = new WFAdvancedPrinterSettingsViewControl(cpSystem, workflow, printerId);
            // Fill docking sizes each page to its tab area, and AutoScaleMode None turns off
            // automatic scaling on the pages, as the designer does for this host control.
            mGeneralPrinterSettingsCtrl.Dock = DockStyle.Fill;
            mGeneralPrinterSettingsCtrl.AutoScaleMode = AutoScaleMode.None;
            mAdvancedPrinterSettingsCtrl.Dock = DockStyle.Fill;
            mAdvancedPrinterSettingsCtrl.AutoScaleMode = AutoScaleMode.None;
            
            // Tabs appear in call order, so the general page comes first and the advanced page
            // second; both titles come from the localized resources.
            mPrinterTabControl.AddNewTab(Resources.Workflow_PrinterSettingsWFCtrl_TabPagePrinter_Title, mGeneralPrinterSettingsCtrl);
            mPrinterTabControl.AddNewTab(Resources.Workflow_PrinterSettingsWFCtrl_TabPagePrinterAdvanced_Title, mAdvancedPrinterSettingsCtrl);
        }
        #endregion
    }
}
