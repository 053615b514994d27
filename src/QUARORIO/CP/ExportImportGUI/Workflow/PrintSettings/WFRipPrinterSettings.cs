/*
 * Builds the RIP settings view for a workflow being imported. When a stored workflow is given and
 * the caller reports differences, two WFOutputRipSettingsControl instances sit side by side in a
 * TableLayoutControl: the stored workflow on the left and the imported one on the right.
 * VisualizeDifferences then marks the right side's fields whose values differ. Otherwise only the
 * imported workflow is shown, filling the control. All layout happens once in the constructor,
 * after InitializeComponent has set the base look.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.CPTypes.System;
using QUARORIO.Types;

namespace QUARORIO.CP.ExportImportGUI.Workflow.PrintSettings
{
    /// <summary>
    /// Shows the RIP output settings of an imported workflow, next to the stored ones when they
    /// differ; the imported side highlights what changed.
    /// </summary>
    public class WFRipPrinterSettings : UserControl
    {
        private WFOutputRipSettingsControl _leftRipSettings;
        private WFOutputRipSettingsControl _rightRipSettings;
        private IContainer components;

        public WFRipPrinterSettings(IWorkflow workflowFromDb, IWorkflow workflow, ICPSystem cpSystem, bool hasDifferences)
        {
            InitializeComponent();
            Init(workflowFromDb, workflow, cpSystem, hasDifferences);
        }

        private void Init(IWorkflow workflowFromDb, IWorkflow workflow, ICPSystem cpSystem, bool hasDifferences)
        {
            // Both conditions must hold for the split view. With no stored workflow, or with
            // hasDifferences false, the single-panel branch runs and _rightRipSettings stays null.
            if (workflowFromDb != null && hasDifferences)
            {
                TableLayoutControl tableLayoutControl = new TableLayoutControl { Dock = DockStyle.Fill };

                _leftRipSettings = new WFOutputRipSettingsControl(workflowFromDb, cpSystem) { Dock = DockStyle.Fill };
                _rightRipSettings = new WFOutputRipSettingsControl(workflow, cpSystem) { Dock = DockStyle.Fill };

                // Runs before the controls are added to the layout. It only needs
                // _rightRipSettings to exist, which the line above guarantees.
                VisualizeDifferences(workflowFromDb, workflow);

                tableLayoutControl.LeftPanel.Controls.Add(_leftRipSettings);
                tableLayoutControl.RightPanel.Controls.Add(_rightRipSettings);
                Controls.Add(tableLayoutControl);
            }
            else
            {
                _leftRipSettings = new WFOutputRipSettingsControl(workflow, cpSystem) { Dock = DockStyle.Fill };
                Controls.Add(_leftRipSettings);
            }
        }

        private void VisualizeDifferences(IWorkflow workflowFromDb, IWorkflow workflow)
        {
            Color color = QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR;

            // Each setting is compared on its own, so any combination of the three highlights can
            // appear. Equal values leave the right control unchanged.
            if (workflowFromDb.RipSettings.RipOutputMode != workflow.RipSettings.RipOutputMode)
            {
                _rightRipSettings.HighlightRipOutputCombo(color);
            }

            if (workflowFromDb.RipSettings.ScreenSet != workflow.RipSettings.ScreenSet)
            {
                _rightRipSettings.HighlightScreenSetCombo(color);
            }

            if (workflowFromDb.RipSettings.RipChannels != workflow.RipSettings.RipChannels)
            {
                _rightRipSettings.HighlightScreenChannelList(color);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Font = new Font("Verdana", 8.25f);
            Name = "WFRipPrinterSettings";
            Size = new Size(587, 447);
            ResumeLayout(false);
        }
    }
}
