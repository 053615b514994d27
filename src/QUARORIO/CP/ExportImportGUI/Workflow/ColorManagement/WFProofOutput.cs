/*
 * A WinForms user control that shows a workflow's proof-output colour settings. When a stored copy
 * of the workflow is given and the caller reports differences, it puts the stored and current
 * settings side by side. It then marks each field of the current (right) view whose value differs
 * from the stored one. Otherwise it shows only the current workflow in a single view. The
 * constructor runs the designer setup first, then Init builds the views, and Init calls
 * VisualizeDifferences only after both views exist.
 */
using System;
using System.Windows.Forms;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.CPTypes.System;
using QUARORIO.Types;
using BasicFiles = global::BasicTools.Files;
using ComponentResourceManager = System.ComponentModel.ComponentResourceManager;

namespace QUARORIO.CP.ExportImportGUI.Workflow.ColorManagement
{
    public class WFProofOutput : UserControl
    {
        #region Variables

        /// <summary>
        /// Holds the stored workflow in comparison mode, or the current workflow in single-view
        /// mode.
        /// </summary>
        private WFProofOutputViewControl _leftProofOutput;
        /// <summary>
        /// Created only in comparison mode and stays null otherwise, so every highlight call must
        /// stay inside that branch.
        /// </summary>
        private WFProofOutputViewControl _rightProofOutput;
        /// <summary>
        /// Designer component container; Dispose releases it only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #endregion
        
        #region Constructors

        /// <summary>
        /// InitializeComponent runs before Init, so the base size, font and colour are already set
        /// when the child views are added.
        /// </summary>
        public WFProofOutput(IWorkflow workflowFromDb, IWorkflow workflow, ICPSystem cpSystem, bool hasDifferences)
        {
            InitializeComponent();
            Init(workflowFromDb, workflow, cpSystem, hasDifferences);
        }

        #endregion
        
        #region Private Methods

        /// <summary>
        /// Picks the layout. With a stored workflow and differences it builds two views in a split
        /// table; otherwise it builds one view of the current workflow.
        /// </summary>
        private void Init(IWorkflow workflowFromDb, IWorkflow workflow, ICPSystem cpSystem, bool hasDifferences)
        {
            // Both conditions are required. A null stored workflow or hasDifferences false falls
            // through to the single view, so no comparison is attempted.
            if (workflowFromDb != null && hasDifferences)
            {
                var _tableLayoutControl = new TableLayoutControl {Dock = DockStyle.Fill};

                _leftProofOutput = new WFProofOutputViewControl(workflowFromDb, cpSystem) {Dock = DockStyle.Fill};
                _rightProofOutput = new WFProofOutputViewControl(workflow, cpSystem) {Dock = DockStyle.Fill};

                _tableLayoutControl.LeftPanel.Controls.Add(_leftProofOutput);
                _tableLayoutControl.RightPanel.Controls.Add(_rightProofOutput);

                // Must run after both views are built, because every highlight goes to
                // _rightProofOutput. It runs before the table is added to Controls.
                VisualizeDifferences(workflowFromDb, workflow);

                Controls.Add(_tableLayoutControl);
            }
            else
            {
                // In single-view mode the current workflow, not the stored one, goes into the left
                // field.
                _leftProofOutput = new WFProofOutputViewControl(workflow, cpSystem) {Dock = DockStyle.Fill};
                
                Controls.Add(_leftProofOutput);
            }
        }

        /// <summary>
        /// Compares the stored and current colour-management settings and colours the matching
        /// fields of the right view with HIGHLIGHT_COLOR. Nothing is ever un-highlighted, so each
        /// field only gains colour.
        /// </summary>
        private void VisualizeDifferences(IWorkflow workflowFromDb, IWorkflow workflow)
        {
            var colorManagementEntFromDb = workflowFromDb.ColorManagementSettings;
            var colorManagementEnt = workflow.ColorManagementSettings;

            // Any change of proof standard marks it, including a change between an empty ID and a
            // set one.
            if (colorManagementEntFromDb.ProofStandardID != colorManagementEnt.ProofStandardID)
            {
                _rightProofOutput.HighlightProofStandard(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }
            
            // An empty ID on both sides means both use their own profile, so the profile details
            // are compared instead.
            if (colorManagementEntFromDb.ProofStandardID == Guid.Empty && colorManagementEnt.ProofStandardID == Guid.Empty)
            {
                // When the profile types match, their fields are compared per type. When they
                // differ, only the standard file is marked.
                if (colorManagementEntFromDb.ColorProcess.TypeOfProfile == colorManagementEnt.ColorProcess.TypeOfProfile)
                {
                    // A profile type not listed below marks nothing here.
                    switch (colorManagementEntFromDb.ColorProcess.TypeOfProfile)
                    {
                        case CPTypes.ColorProcessing.ProfileType.ICCProfile:

                            // Both sides are read as IICC, since their shared TypeOfProfile was
                            // checked above.
                            var _ICCProfileFromDb = colorManagementEntFromDb.ColorProcess.UsedProfile as CPTypes.ColorProcessing.IICC;
                            var _ICCProfile = colorManagementEnt.ColorProcess.UsedProfile as CPTypes.ColorProcessing.IICC;

                            if (_ICCProfileFromDb.UseEmbeddedICC != _ICCProfile.UseEmbeddedICC)
                            {
                                _rightProofOutput.HighlightEmbeddedStandard(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                            }

                            // ImportFilesComparer.AreEqual decides whether the two input profile
                            // files count as the same.
                            if (!BasicFiles.ImportFilesComparer.AreEqual(_ICCProfileFromDb.InputProfile, _ICCProfile.InputProfile))
                            {
                                _rightProofOutput.HighlightStandardFile(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                            }

                            if (_ICCProfileFromDb.RenderingIntent != _ICCProfile.RenderingIntent)
                            {
                                _rightProofOutput.HighlightIntent(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                            }

                            break;

                        case CPTypes.ColorProcessing.ProfileType.IMXNProofing:

                            var _IMXNProofingProfileFromDb = colorManagementEntFromDb.ColorProcess.UsedProfile as CPTypes.ColorProcessing.IMXN;
                            var _IMXNProofingProfile = colorManagementEnt.ColorProcess.UsedProfile as CPTypes.ColorProcessing.IMXN;

                            // The contone and dot-proof files both map to the one standard-file
                            // field, so either mismatch, or both, gives the same mark.
                            if (!BasicFiles.ImportFilesComparer.AreEqual(_IMXNProofingProfileFromDb.ContoneProfile, _IMXNProofingProfile.ContoneProfile))
                            {
                                _rightProofOutput.HighlightStandardFile(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                            }

                            if (!BasicFiles.ImportFilesComparer.AreEqual(_IMXNProofingProfileFromDb.DotProofProfile, _IMXNProofingProfile.DotProofProfile))
                            {
                                _rightProofOutput.HighlightStandardFile(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                            }
                            
                            break;

                        case CPTypes.ColorProcessing.ProfileType.IMXProofing:

                            var _IMXProofingProfileFromDb = colorManagementEntFromDb.ColorProcess.UsedProfile as CPTypes.ColorProcessing.IMX;
                            var _IMXProofingProfile = colorManagementEnt.ColorProcess.UsedProfile as CPTypes.ColorProcessing.IMX;


                            // Same two-file check as the IMXN case, applied to the IMX profile.
                            if (!BasicFiles.ImportFilesComparer.AreEqual(_IMXProofingProfileFromDb.ContoneProfile, _IMXProofingProfile.ContoneProfile))
                            {
                                _rightProofOutput.HighlightStandardFile(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                            }

                            if (!BasicFiles.ImportFilesComparer.AreEqual(_IMXProofingProfileFromDb.DotProofProfile, _IMXProofingProfile.DotProofProfile))
                            { 
                                _rightProofOutput.HighlightStandardFile(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                            }

                            break;
                    }
                }
                else
                {
                    _rightProofOutput.HighlightStandardFile(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }
            }
            else if (colorManagementEnt.ProofStandardID == Guid.Empty)
            {
                // Reached only when the stored ID is set and the current one is empty, because the
                // both-empty case is handled above. The embedded, file and intent fields are all
                // marked. A stored empty ID with a current set one gets only the proof-standard
                // mark.
                _rightProofOutput.HighlightEmbeddedStandard(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightProofOutput.HighlightStandardFile(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightProofOutput.HighlightIntent(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }

            // Proof type is compared whatever the standard or profile.
            if (colorManagementEntFromDb.ColorProcess.ProofType != colorManagementEnt.ColorProcess.ProofType)
            {
                _rightProofOutput.HighlightProofType(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }


            // Both sides sharpen, so each method, strength and unsharp parameter is compared
            // separately.
            if ((colorManagementEntFromDb.PostprocessSharpening.CurrentSharpness != SharpnessMethodType.None) 
                && (colorManagementEnt.PostprocessSharpening.CurrentSharpness != SharpnessMethodType.None))
            {
                if (colorManagementEntFromDb.PostprocessSharpening.CurrentSharpness != colorManagementEnt.PostprocessSharpening.CurrentSharpness)
                {
                    _rightProofOutput.HighlightSharpnessMethodCombo(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }

                if (colorManagementEntFromDb.PostprocessSharpening.SharpnessRGB != colorManagementEnt.PostprocessSharpening.SharpnessRGB)
                {
                    _rightProofOutput.HighlightRgbTrackbar(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }

                if (colorManagementEntFromDb.PostprocessSharpening.SharpnessCMYK != colorManagementEnt.PostprocessSharpening.SharpnessCMYK)
                {
                    _rightProofOutput.HighlightCmykTrackbar(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }

                if (colorManagementEntFromDb.PostprocessSharpening.UnsharpAmountRGB != colorManagementEnt.PostprocessSharpening.UnsharpAmountRGB)
                {
                    _rightProofOutput.HighlightRgbAmount(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }

                if (colorManagementEntFromDb.PostprocessSharpening.UnsharpRadiusRGB != colorManagementEnt.PostprocessSharpening.UnsharpRadiusRGB)
                {
                    _rightProofOutput.HighlightRgbRadius(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }

                if (colorManagementEntFromDb.PostprocessSharpening.UnsharpThresholdRGB != colorManagementEnt.PostprocessSharpening.UnsharpThresholdRGB)
                {
                    _rightProofOutput.HighlightRgbThreshold(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }

                if (colorManagementEntFromDb.PostprocessSharpening.UnsharpAmountCMYK != colorManagementEnt.PostprocessSharpening.UnsharpAmountCMYK)
                {
                    _rightProofOutput.HighlightCmykAmount(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }

                if (colorManagementEntFromDb.PostprocessSharpening.UnsharpRadiusCMYK != colorManagementEnt.PostprocessSharpening.UnsharpRadiusCMYK)
                {
                    _rightProofOutput.HighlightCmykRadius(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }

                if (colorManagementEntFromDb.PostprocessSharpening.UnsharpThresholdCMYK != colorManagementEnt.PostprocessSharpening.UnsharpThresholdCMYK)
                {
                    _rightProofOutput.HighlightCmykThreshold(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }
            }
            else if ((colorManagementEntFromDb.PostprocessSharpening.CurrentSharpness == SharpnessMethodType.None)
                && (colorManagementEnt.PostprocessSharpening.CurrentSharpness != SharpnessMethodType.None) 
                || ((colorManagementEntFromDb.PostprocessSharpening.CurrentSharpness != SharpnessMethodType.None)
                && (colorManagementEnt.PostprocessSharpening.CurrentSharpness == SharpnessMethodType.None)))
            {
                // Reached when exactly one side is None. For example, a stored None and a current
                // method other than None marks the checkbox and all sharpening fields, because
                // turning sharpening on or off changes them all. When both are None, no sharpening
                // field is marked.
                _rightProofOutput.HighlightSharpeningCheckbox(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightProofOutput.HighlightSharpnessMethodCombo(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);

                _rightProofOutput.HighlightRgbAmount(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightProofOutput.HighlightRgbRadius(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightProofOutput.HighlightRgbThreshold(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);

                _rightProofOutput.HighlightCmykAmount(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightProofOutput.HighlightCmykRadius(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightProofOutput.HighlightCmykThreshold(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);

                _rightProofOutput.HighlightRgbTrackbar(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                _rightProofOutput.HighlightCmykTrackbar(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Standard designer dispose. It frees the component container only on an explicit dispose,
        /// then lets the base class release the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Designer setup. It fixes a 587x447 size with no auto-scaling, a white background and an
        /// 8.25-point Verdana font. ResumeLayout(false) resumes layout without forcing an immediate
        /// pass.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // WFProofOutput
            // 
            AutoScaleMode = AutoScaleMode.None;
            BackColor = System.Drawing.Color.White;
            Font = new System.Drawing.Font("Verdana", 8.25f);
            Name = "WFProofOutput";
            Size = new System.Drawing.Size(587, 447);
            ResumeLayout(false);
        }

        #endregion
    }
}
