/*
 * Shows the general input settings of an imported workflow, either alone or next to the database
 * copy of the same workflow. Init picks the layout, and for the comparison VisualizeDifferences
 * marks on the imported side the name, subset, priority, copies and job copies for nesting that
 * differ from the database.
 */
#region Imports

using AppEnv = QUARORIO.CP.ExportImportGUI.General.QuarorioExportImportGUIConstants;
using TableLayoutControl = QUARORIO.CP.ExportImportGUI.General.TableLayoutControl;

using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.Types;
using System.Windows.Forms;

#endregion Imports

namespace QUARORIO.CP.ExportImportGUI.Workflow.GeneralInputSettings
{
    public partial class WFGeneralSettings : UserControl
    {

        /// <summary>
        /// Left view of the database workflow in the comparison layout, but the only view, showing
        /// the imported workflow, otherwise.
        /// </summary>
        private WFGeneralInputSettingsViewControl _existingGeneralInputSettings;
        /// <summary>
        /// Right view of the imported workflow; assigned only in the comparison layout.
        /// </summary>
        private WFGeneralInputSettingsViewControl _importedGeneralInputSettings;

        #region Constructor

        public WFGeneralSettings(QUARORIO.Types.IWorkflow workflowFromDb, QUARORIO.Types.IWorkflow workflowFromImport, bool hasDifferences)
        {
            InitializeComponent();
            Init(workflowFromDb, workflowFromImport, hasDifferences);
        }
        #endregion Constructor
        private void Init(QUARORIO.Types.IWorkflow workflowFromDb, QUARORIO.Types.IWorkflow workflowFromImport, bool hasDifferences)
        {
            // Comparison needs both a database workflow and reported differences; otherwise only
            // the imported workflow is shown.
            if (workflowFromDb != null && hasDifferences)
            {
                TableLayoutControl tlmSettingsLayout = new TableLayoutControl();
                tlmSettingsLayout.Dock = DockStyle.Fill;

                _existingGeneralInputSettings = new WFGeneralInputSettingsViewControl(workflowFromDb);
                _existingGeneralInputSettings.Dock = DockStyle.Fill;

                _importedGeneralInputSettings = new WFGeneralInputSettingsViewControl(workflowFromImport);
                _importedGeneralInputSettings.Dock = DockStyle.Fill;

                // Called before the views are placed in the layout panels; it only colors fields
                // in the imported view.
                VisualizeDifferences(workflowFromDb, workflowFromImport);

                tlmSettingsLayout.LeftPanel.Controls.Add(_existingGeneralInputSettings);
                tlmSettingsLayout.RightPanel.Controls.Add(_importedGeneralInputSettings);
                Controls.Add(tlmSettingsLayout);
            }
            else
            {
                // Single-view branch, also taken when the database workflow is null.
                _existingGeneralInputSettings = new WFGeneralInputSettingsViewControl(workflowFromImport);
                _existingGeneralInputSettings.Dock = DockStyle.Fill;
                Controls.Add(_existingGeneralInputSettings);
            }
        }
        /// <summary>
        /// Compares five properties one by one and highlights each differing field in the imported
        /// view only; the database view is left uncolored.
        /// </summary>
        private void VisualizeDifferences(QUARORIO.Types.IWorkflow workflowFromDb, QUARORIO.Types.IWorkflow workflow)
        {
            if (workflowFromDb.Name != workflow.Name)
            {
                _importedGeneralInputSettings.HighlightWorkflowName(AppEnv.HIGHLIGHT_COLOR);
            }
            if (workflowFromDb.Subset != workflow.Subset)
            {
                _importedGeneralInputSettings.HightlightSubset(AppEnv.HIGHLIGHT_COLOR);
            }
            if (workflowFromDb.Priority != workflow.Priority)
            {
                _importedGeneralInputSettings.HighlightPriority(AppEnv.HIGHLIGHT_COLOR);
            }
            if (workflowFromDb.Copies != workflow.Copies)
            {
                _importedGeneralInputSettings.HighlightNumberOfCopies(AppEnv.HIGHLIGHT_COLOR);
            }
            if (workflowFromDb.JobCopiesForNesting != workflow.JobCopiesForNesting)
            {
                _importedGeneralInputSettings.HightlightCopyJobForNesting(AppEnv.HIGHLIGHT_COLOR);
            }
        }
    }
}
