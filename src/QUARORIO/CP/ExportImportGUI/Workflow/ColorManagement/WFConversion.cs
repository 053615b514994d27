/*
 * Shows a workflow's color conversion settings, either alone or side by side with a stored copy,
 * and colors each differing setting in the right-hand view. The constructor sets up the control's
 * look, then Init chooses the layout. Two views appear only when a stored workflow is given and
 * hasDifferences is true. In that case VisualizeDifferences compares the CT or LW preprocess sets,
 * chosen by lwMode, and sends every highlight to the right view, while the left view showing the
 * stored workflow is never marked.
 */
using QUARORIO.CP.ExportImportGUI.General;
using System.Drawing;
using System.Windows.Forms;
using BasicTools.FileHash;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CP.ExportImportGUI.Workflow.ColorManagement
{
    public class WFConversion : UserControl
    {
        /// <summary>
        /// Holds the stored workflow in comparison mode, or the only workflow in single mode; no
        /// highlight call targets it.
        /// </summary>
        private WFConversionViewControl _leftConversion;
        /// <summary>
        /// Assigned only in the comparison branch of Init and left null in single mode, so
        /// VisualizeDifferences may run only after that branch has created it.
        /// </summary>
        private WFConversionViewControl _rightConversion;
        /// <summary>
        /// InitializeComponent never assigns this, so it stays null unless set elsewhere, and the
        /// null check in Dispose then skips it.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// lwMode is passed to both views and also picks which preprocess set is compared.
        /// hasDifferences, together with a non-null workflowFromDb, decides between one view and
        /// two.
        /// </summary>
        public WFConversion(Types.IWorkflow workflowFromDb, Types.IWorkflow workflow,
            QUARORIO.CPTypes.System.ICPSystem cpSystem, bool lwMode, bool hasDifferences)
        {
            // Sets size, font and background before Init adds the docked child views.
            InitializeComponent();
            Init(workflowFromDb, workflow, cpSystem, lwMode, hasDifferences);
        }

        private void Init(Types.IWorkflow workflowFromDb, Types.IWorkflow workflow,
            QUARORIO.CPTypes.System.ICPSystem cpSystem, bool lwMode, bool hasDifferences)
        {
            // Both conditions must hold to compare. For example, a stored workflow with
            // hasDifferences false still gets the single view of the incoming workflow.
            if (workflowFromDb != null && hasDifferences)
            {
                // Provides LeftPanel and RightPanel, the two halves that receive the stored and
                // incoming views.
                TableLayoutControl container = new TableLayoutControl();

                container.Dock = DockStyle.Fill;
                
                // The stored workflow goes on the left and the incoming workflow on the right.
                // That is why every highlight targets _rightConversion.
                _leftConversion = new WFConversionViewControl(workflowFromDb, lwMode, cpSystem);
                _rightConversion = new WFConversionViewControl(workflow, lwMode, cpSystem);

                // Fill docking makes each view take up its whole panel.
                _leftConversion.Dock = DockStyle.Fill;
                _rightConversion.Dock = DockStyle.Fill; 
                
                // Runs before the views are added to the container. It only needs _rightConversion
                // to exist, which the previous lines ensure.
                VisualizeDifferences(workflowFromDb, workflow, lwMode);
                
                container.LeftPanel.Controls.Add(_leftConversion);
                container.RightPanel.Controls.Add(_rightConversion);
                
                // Only the container is added directly; the views reach the control tree through
                // its panels.
                Controls.Add(container);
            }
            else
            {
                // The single view always shows workflow, never workflowFromDb, and no differences
                // are highlighted.
                _leftConversion = new WFConversionViewControl(workflow, lwMode, cpSystem);
                _leftConversion.Dock = DockStyle.Fill;
                
                Controls.Add(_leftConversion);
            }
        }

        /// <summary>
        /// Dereferences both workflows, their ColorManagementSettings and the chosen preprocess
        /// sets without null checks. Init calls it only when workflowFromDb is non-null, and
        /// workflow must also be non-null. It checks conversion type, the UseLWasCT flag, five
        /// color spaces one after another, and finally the print condition ICC file name. That last
        /// check runs no matter which spaces are in use.
        /// </summary>
        private void VisualizeDifferences(Types.IWorkflow workflowFromDb, Types.IWorkflow workflow, bool lwMode)
        {
            // The CT sets are read first and then replaced by the LW sets when lwMode is true, so
            // exactly one pair is compared.
            Types.IColorPreprocessSet contentiWfDBPreprocessSet = workflowFromDb.ColorManagementSettings.CTPreprocessSet;
            Types.IColorPreprocessSet contentiWfPreprocessSet = workflow.ColorManagementSettings.CTPreprocessSet;
            
            if (lwMode)
            {
                contentiWfDBPreprocessSet = workflowFromDb.ColorManagementSettings.LWPreprocessSet;
                contentiWfPreprocessSet = workflow.ColorManagementSettings.LWPreprocessSet;
            }

            // A different conversion type marks the PDF processing checkbox. The per-space
            // comparisons still run.
            if (contentiWfDBPreprocessSet.CurrentConversionType != contentiWfPreprocessSet.CurrentConversionType)
                _rightConversion.HighlightPdfProcessingCheckbox(
                    QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);

            // UseLWasCT is read from the settings themselves, not from the chosen preprocess set,
            // so it is compared in both CT and LW mode.
            if (workflowFromDb.ColorManagementSettings.UseLWasCT != workflow.ColorManagementSettings.UseLWasCT)
                _rightConversion.HighlightTakeFromCTCheckbox(
                    QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);

            /************************ CMYK Color Space ************************/
            if (contentiWfDBPreprocessSet.CMYK.InUse != contentiWfPreprocessSet.CMYK.InUse)
            {
                // When only one side uses CMYK, all four CMYK controls are marked without
                // comparing embedded, profile or intent values.
                _rightConversion.HighlightUseCheckbox(ColorSpace.csCMYK,
                    QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightConversion.HighlightEmbeddedCheckbox(ColorSpace.csCMYK,
                    QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightConversion.HighlightIccProfile(ColorSpace.csCMYK, QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightConversion.HighlightRenderingIntentCombo(ColorSpace.csCMYK,
                    QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }
            else if (contentiWfDBPreprocessSet.CMYK.InUse && contentiWfPreprocessSet.CMYK.InUse)
            {
                // This branch runs only when both sides use CMYK. If neither does, no CMYK setting
                // is compared, so differing profiles or intents on an unused space stay unmarked.
                if (contentiWfDBPreprocessSet.CMYK.UseEmbedded != contentiWfPreprocessSet.CMYK.UseEmbedded)
                    _rightConversion.HighlightEmbeddedCheckbox(ColorSpace.csCMYK,
                        QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);

                // Input profiles are compared with QuarorioFileHashTool.AreEqual rather than with
                // !=.
                if (
                    !QuarorioFileHashTool.AreEqual(contentiWfDBPreprocessSet.CMYK.InputProfileICC,
                        contentiWfPreprocessSet.CMYK.InputProfileICC))
                    _rightConversion.HighlightIccProfile(ColorSpace.csCMYK,
                        QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);

                // Rendering intents are compared with plain inequality, unlike the profiles above.
                if (contentiWfDBPreprocessSet.CMYK.RenderingIntent !=
                    contentiWfPreprocessSet.CMYK.RenderingIntent)
                    _rightConversion.HighlightRenderingIntentCombo(ColorSpace.csCMYK,
                        QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }

            /************************ Gray Color Space ************************/
            if (contentiWfDBPreprocessSet.Gray.InUse != contentiWfPreprocessSet.Gray.InUse)
            {
                // Gray follows the same pattern as CMYK and is checked independently, so several
                // spaces can be highlighted at once.
                _rightConversion.HighlightUseCheckbox(ColorSpace.csGray,
                    QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightConversion.HighlightEmbeddedCheckbox(ColorSpace.csGray,
                    QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightConversion.HighlightIccProfile(ColorSpace.csGray,
                    QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightConversion.HighlightRenderingIntentCombo(ColorSpace.csGray,
                    QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }
            else if (contentiWfDBPreprocessSet.Gray.InUse && contentiWfPreprocessSet.Gray.InUse)
            {
                // Reached only when both sides have Gray in use.
                if (contentiWfDBPreprocessSet.Gray.UseEmbedded != contentiWfPreprocessSet.Gray.UseEmbedded)
                    _rightConversion.HighlightEmbeddedCheckbox(ColorSpace.csGray,
                        QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);

                // Gray input profiles are compared through QuarorioFileHashTool.AreEqual, as for
                // CMYK.
                if (
                    !QuarorioFileHashTool.AreEqual(contentiWfDBPreprocessSet.Gray.InputProfileICC,
                        contentiWfPreprocessSet.Gray.InputProfileICC))
                    _rightConversion.HighlightIccProfile(ColorSpace.csGray,
                        QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);

                if (contentiWfDBPreprocessSet.Gray.RenderingIntent !=
                    contentiWfPreprocessSet.Gray.RenderingIntent)
                    _rightConversion.HighlightRenderingIntentCombo(ColorSpace.csGray,
                        QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }

            /************************ RGB Color Space ************************/
            if (contentiWfDBPreprocessSet.RGB.InUse != contentiWfPreprocessSet.RGB.InUse)
            {
                // When only one side uses RGB, all four RGB controls are marked.
                _rightConversion.HighlightUseCheckbox(ColorSpace.csRGB,
                    QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightConversion.HighlightEmbeddedCheckbox(ColorSpace.csRGB,
                    QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightConversion.HighlightIccProfile(ColorSpace.csRGB,
                    QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightConversion.HighlightRenderingIntentCombo(ColorSpace.csRGB,
                    QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }
            else if (contentiWfDBPreprocessSet.RGB.InUse && contentiWfPreprocessSet.RGB.InUse)
            {
                // Embedded, profile and intent are compared only when both sides use RGB.
                if (contentiWfDBPreprocessSet.RGB.UseEmbedded != contentiWfPreprocessSet.RGB.UseEmbedded)
                    _rightConversion.HighlightEmbeddedCheckbox(ColorSpace.csRGB,
                        QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);

                if (
                    !QuarorioFileHashTool.AreEqual(contentiWfDBPreprocessSet.RGB.InputProfileICC,
                        contentiWfPreprocessSet.RGB.InputProfileICC))
                    _rightConversion.HighlightIccProfile(ColorSpace.csRGB,
                        QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);

                if (contentiWfDBPreprocessSet.RGB.RenderingIntent !=
                    contentiWfPreprocessSet.RGB.RenderingIntent)
                    _rightConversion.HighlightRenderingIntentCombo(ColorSpace.csRGB,
                        QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }

            /************************ LAB Color Space ************************/
            if (contentiWfDBPreprocessSet.LAB.InUse != contentiWfPreprocessSet.LAB.InUse)
            {
                // When only one side uses LAB, all four LAB controls are marked.
                _rightConversion.HighlightUseCheckbox(ColorSpace.csLAB,
                    QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightConversion.HighlightEmbeddedCheckbox(ColorSpace.csLAB,
                    QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightConversion.HighlightIccProfile(ColorSpace.csLAB,
                    QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightConversion.HighlightRenderingIntentCombo(ColorSpace.csLAB,
                    QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }
            else if (contentiWfDBPreprocessSet.LAB.InUse && contentiWfPreprocessSet.LAB.InUse)
            {
                // Embedded, profile and intent are compared only when both sides use LAB.
                if (contentiWfDBPreprocessSet.LAB.UseEmbedded != contentiWfPreprocessSet.LAB.UseEmbedded)
                    _rightConversion.HighlightEmbeddedCheckbox(ColorSpace.csLAB,
                        QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);

                if (
                    !QuarorioFileHashTool.AreEqual(contentiWfDBPreprocessSet.LAB.InputProfileICC,
                        contentiWfPreprocessSet.LAB.InputProfileICC))
                    _rightConversion.HighlightIccProfile(ColorSpace.csLAB,
                        QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);

                if (contentiWfDBPreprocessSet.LAB.RenderingIntent !=
                    contentiWfPreprocessSet.LAB.RenderingIntent)
                    _rightConversion.HighlightRenderingIntentCombo(ColorSpace.csLAB,
                        QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }

            /************************ Multichannel Color Space ************************/
            if (contentiWfDBPreprocessSet.Multi.InUse != contentiWfPreprocessSet.Multi.InUse)
            {
                // When only one side uses the multichannel space, all four of its controls are
                // marked.
                _rightConversion.HighlightUseCheckbox(ColorSpace.csMulti,
                    QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightConversion.HighlightEmbeddedCheckbox(ColorSpace.csMulti,
                    QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightConversion.HighlightIccProfile(ColorSpace.csMulti,
                    QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightConversion.HighlightRenderingIntentCombo(ColorSpace.csMulti,
                    QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }
            else if (contentiWfDBPreprocessSet.Multi.InUse && contentiWfPreprocessSet.Multi.InUse)
            {
                // Reached only when both sides use the multichannel space. After this block, the
                // simulation profile file names are compared with AreEqual regardless of any InUse
                // flag.
                if (contentiWfDBPreprocessSet.Multi.UseEmbedded != contentiWfPreprocessSet.Multi.UseEmbedded)
                    _rightConversion.HighlightEmbeddedCheckbox(ColorSpace.csMulti,
                        QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);

                if (
                    !QuarorioFileHashTool.AreEqual(contentiWfDBPreprocessSet.Multi.InputProfileICC,
                        contentiWfPreprocessSet.Multi.InputProfileICC))
                    _rightConversion.HighlightIccProfile(ColorSpace.csMulti,
                        QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);

                if (contentiWfDBPreprocessSet.Multi.RenderingIntent !=
                    contentiWfPreprocessSet.Multi.RenderingIntent)
                    _rightConversion.HighlightRenderingIntentCombo(ColorSpace.csMulti,
                        QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }

            /************************ ICC Profile for color simulation ************************/
            if (
                !QuarorioFileHashTool.AreEqual(contentiWfDBPreprocessSet.PrintConditionICCFileName,
                    contentiWfPreprocessSet.PrintConditionICCFileName))
                _rightConversion.HighlightIccSimulationProfile(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
        }

        /// <summary>
        /// Releases the components container if present, then lets the base class dispose the child
        /// controls.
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
        /// AutoScaleMode None keeps the fixed 587 by 447 size unscaled. The Fill-docked children
        /// added by Init then resize with whatever size the host gives this control. SuspendLayout
        /// and ResumeLayout(false) batch the property changes without forcing an immediate layout
        /// pass.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Font = new Font("Verdana", 8.25f);
            Name = "WFConversion";
            Size = new Size(587, 447);
            ResumeLayout(false);
        }

    }
}
