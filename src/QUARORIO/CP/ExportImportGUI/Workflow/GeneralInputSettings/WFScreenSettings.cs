/*
 * Shows a workflow's one-bit screen search settings, either alone or side by side with a stored
 * version. The constructor sets base layout properties and then calls Init, which picks the mode.
 * With a stored workflow and the differences flag set, it places the stored workflow on the left
 * and the current one on the right, and marks each differing setting on the right. Otherwise it
 * shows the current workflow alone. Init and VisualizeDifferences share the two view fields.
 */
using QUARORIO.CP.ExportImportGUI.General;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Types;

namespace QUARORIO.CP.ExportImportGUI.Workflow.GeneralInputSettings
{
    public class WFScreenSettings : UserControl
    {
        private WFScreenSettingsViewControl _leftScreenSettings;
        /// <summary>
        /// Set only in the comparison branch of Init; it stays null when a single view is shown.
        /// </summary>
        private WFScreenSettingsViewControl _rightScreenSettings;
        private IContainer components;

        #region Constructors

        public WFScreenSettings(IWorkflow workflowFromDb, IWorkflow workflow, bool hasDifferences)
        {
            InitializeComponent();

            Init(workflowFromDb, workflow, hasDifferences);
        }

        #endregion Constructors

        #region Private Methods

        private void Init(IWorkflow workflowFromDb, IWorkflow workflow, bool hasDifferences)
        {
            // Both conditions must hold: a null stored workflow or a false flag falls through to
            // the single view.
            if (workflowFromDb != null && hasDifferences)
            {
                TableLayoutControl tableLayoutControl = new TableLayoutControl();
                tableLayoutControl.Dock = DockStyle.Fill;

                _leftScreenSettings = new WFScreenSettingsViewControl(workflowFromDb);
                _leftScreenSettings.Dock = DockStyle.Fill;

                _rightScreenSettings = new WFScreenSettingsViewControl(workflow);
                _rightScreenSettings.Dock = DockStyle.Fill;

                // Must run after both views exist, since it uses the right view and reads the left
                // view's list; the highlighting happens before the views are added to the panels.
                VisualizeDifferences(workflowFromDb, workflow);

                tableLayoutControl.LeftPanel.Controls.Add(_leftScreenSettings);
                tableLayoutControl.RightPanel.Controls.Add(_rightScreenSettings);
                Controls.Add(tableLayoutControl);
            }
            else
            {
                _leftScreenSettings = new WFScreenSettingsViewControl(workflow);
                _leftScreenSettings.Dock = DockStyle.Fill;

                Controls.Add(_leftScreenSettings);
            }
        }

        private void VisualizeDifferences(IWorkflow workflowFromDb, IWorkflow workflow)
        {
            // Each check compares one setting and, on a mismatch, tints only the matching control
            // on the right view; the checks are independent, so any number of them may fire.
            if (workflowFromDb.OneBitSearchModes.UseAutoSearchMode != workflow.OneBitSearchModes.UseAutoSearchMode)
            {
                _rightScreenSettings.HighlightProcessColorsRadio(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }

            if (workflowFromDb.OneBitSearchModes.AutoSearchMode != workflow.OneBitSearchModes.AutoSearchMode)
            {
                _rightScreenSettings.HighlightProcessColorsCombo(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }

            if (workflowFromDb.OneBitSearchModes.UseAutoSearchModeSpotcolor != workflow.OneBitSearchModes.UseAutoSearchModeSpotcolor)
            {
                _rightScreenSettings.HighlightSpotColorsRadio(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }

            if (workflowFromDb.OneBitSearchModes.AutoSearchModeSpotcolor != workflow.OneBitSearchModes.AutoSearchModeSpotcolor)
            {
                _rightScreenSettings.HighlightSpotColorsCombo(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }

            if (workflowFromDb.OneBitSearchModes.ScreenSetOneBit.ScreenChannelList != workflow.OneBitSearchModes.ScreenSetOneBit.ScreenChannelList)
            {
                // Unlike the other checks, this one passes the left view's list as well as the
                // right's.
                _rightScreenSettings.HighlightScreenChannelList(_leftScreenSettings.ScreenListView,
                    _rightScreenSettings.ScreenListView, QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Font = new Font("Verdana", 8.25f);
            Name = "WFScreenSettings";
            Size = new Size(587, 447);
            ResumeLayout(false);
        }

        #endregion Private Methods

        #region Protected Methods

        /// <summary>
        /// Disposes the designer container only when called from Dispose, then defers to the base
        /// class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion Protected Methods
    }
}
