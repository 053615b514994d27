/*
 * Shows a workflow's load-balancing and nesting settings. When a stored workflow exists and
 * differs, the stored version appears on the left and the imported one on the right. Init builds
 * one or two WFLoadBalancingNestingViewControl instances for that layout. VisualizeDifferences
 * then compares the two workflows and the printer rows of both views, and colors only the right
 * view.
 */
using System.Windows.Forms;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Types;
using QUARORIO.CPTypes.System;
using QUARORIO.Controls;

namespace QUARORIO.CP.ExportImportGUI.Workflow.LoadBalancing
{
    public partial class WFLoadBalancingNesting : UserControl
    {
        #region Private fields

        /// <summary>
        /// Holds the stored workflow's view in compare mode, and otherwise the only view, which is
        /// built from the imported workflow.
        /// </summary>
        private WFLoadBalancingNestingViewControl _leftLoadBalancingNesting;
        /// <summary>
        /// Set only in compare mode and null otherwise.
        /// </summary>
        private WFLoadBalancingNestingViewControl _rightLoadBalancingNesting;

        #endregion

        #region Constructors

        public WFLoadBalancingNesting(IWorkflow workflowFromDb, IWorkflow workflow, ICPSystem cpSystem, bool hasDifferences, PaperTypeClass customMedia)
        {
            InitializeComponent();
            Init(workflowFromDb, workflow, cpSystem, hasDifferences, customMedia);
        }

        #endregion

        #region Controls

        private void Init(IWorkflow workflowFromDb, IWorkflow workflow, ICPSystem cpSystem, bool hasDifferences, PaperTypeClass customMedia)
        {
            // The side-by-side layout needs both a non-null stored workflow and hasDifferences;
            // without either, a single view of the imported workflow is shown.
            if (workflowFromDb != null && hasDifferences)
            {
                TableLayoutControl tblMain = new TableLayoutControl();
                tblMain.Dock = DockStyle.Fill;

                // The stored view gets null for customMedia, which is passed only to the imported
                // view.
                _leftLoadBalancingNesting = new WFLoadBalancingNestingViewControl(workflowFromDb, cpSystem, null);
                _leftLoadBalancingNesting.Dock = DockStyle.Fill;

                _rightLoadBalancingNesting = new WFLoadBalancingNestingViewControl(workflow, cpSystem, customMedia);
                _rightLoadBalancingNesting.Dock = DockStyle.Fill;

                tblMain.LeftPanel.Controls.Add(_leftLoadBalancingNesting);
                tblMain.RightPanel.Controls.Add(_rightLoadBalancingNesting);

                // Runs after both views exist, because it reads printer rows from the left view
                // and marks rows on the right one.
                VisualizeDifferences(workflowFromDb, workflow);

                this.Controls.Add(tblMain);
            }
            else
            {
                _leftLoadBalancingNesting = new WFLoadBalancingNestingViewControl(workflow, cpSystem, customMedia);
                _leftLoadBalancingNesting.Dock = DockStyle.Fill;

                this.Controls.Add(_leftLoadBalancingNesting);
            }
        }

        /// <summary>
        /// Marks the nesting template combo, printer rows and remote proofing controls of the right
        /// view where they differ from the stored workflow. No existing highlight is cleared.
        /// </summary>
        private void VisualizeDifferences(IWorkflow workflowFromDb, IWorkflow workflow)
        {
            #region Normal printing
            if (workflowFromDb.NestingTemplate != workflow.NestingTemplate)
            {
                _rightLoadBalancingNesting.HighlightNestingTemplateCombo(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }

            var prevPrintersList = _leftLoadBalancingNesting.PrinterList.GetItems();
            var presPrintersList = _rightLoadBalancingNesting.PrinterList.GetItems();           

            // Rows are paired by index and the loop uses the left list's count. Both lists must
            // hold the same printers in the same order, and the right list must be at least as
            // long as the left.
            for (int i = 0; i < _leftLoadBalancingNesting.PrinterList.Count; i++)
            {
                WFLoadBalancingItem dbItem = (prevPrintersList[i] as WFLoadBalancingItem);
                WFLoadBalancingItem importedItem = (presPrintersList[i] as WFLoadBalancingItem);

                // A row is marked when its check state differs, or when both rows are checked and
                // their selected media names differ. Checked against Unchecked marks the row; two
                // unchecked rows with different media do not.
                if (dbItem.PrinterChecked != importedItem.PrinterChecked)
                {
                    importedItem.NormalBackColor = QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR;
                }
                else if (dbItem.PrinterChecked == CheckState.Checked &&
                    dbItem.GetSelectedItem().MediaName != importedItem.GetSelectedItem().MediaName)
                {
                    importedItem.NormalBackColor = QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR;
                }                
            } 
            #endregion

            #region Remote proofing
            if (workflowFromDb.ExportJobForRemoteProofing != workflow.ExportJobForRemoteProofing)
            {
                _rightLoadBalancingNesting.HighlightComboBoxExportJobForRemoteProofing(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }
           
            // Print-locally and remote site settings are compared only when the stored workflow
            // had remote proofing on. If only the import turns it on, just the remote proofing
            // combo above is marked.
            if (workflowFromDb.ExportJobForRemoteProofing)
            {
                if (workflowFromDb.PrintOnLocalPrinterBeforeExporting != workflow.PrintOnLocalPrinterBeforeExporting)
                {
                    _rightLoadBalancingNesting.HighlightComboBoxPrintOnLocalPrinterBeforeExporting(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }
                if (workflow.RemoteSiteId != workflowFromDb.RemoteSiteId)
                {
                    _rightLoadBalancingNesting.HighlightSelectRemoteSiteComboBox(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                } 
            }  
            #endregion
        }

        #endregion
    }
}
