/*
 * Shows a workflow's proof output color settings as a read-only form. Unless DesignMode is true,
 * the constructor fills the controls from the workflow's ColorManagementSettings and then disables
 * them. The standard is filled first, then the proof type, then sharpening. The Highlight methods
 * let a caller recolor the background of one setting's control, and the sharpening ones pass
 * through to the nested sharpening control. F1 opens the context help for this control.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using QUARORIO.CP.Definitions;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Localized.Resources;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools;
using QUARORIO.Tools.Attributes;
using QUARORIO.Types;
using BasicTools.Help;
using System.Collections.Generic;

namespace QUARORIO.CP.ExportImportGUI.Workflow.ColorManagement
{
   [QUARORIOContextHelp("30")]
   public partial class WFProofOutputViewControl : UserControl
   {
      public WFProofOutputViewControl(IWorkflow workflow, ICPSystem cpSystem)
      {
         InitializeComponent();

         if (!DesignMode)
         {
            Init(workflow, cpSystem);
            // Runs after Init so that every item is added and selected before the controls are
            // disabled.
            SetControlReadOnly();
         }
      }

      /// <summary>
      /// Each Highlight method only sets BackColor and never restores the old value, so a caller
      /// clears a highlight by passing the normal color back.
      /// </summary>
      public void HighlightProofStandard(Color color)
      {
         _textBoxStandard.BackColor = color;
      }

      public void HighlightEmbeddedStandard(Color color)
      {
         _comboEmbedded.BackColor = color;
      }

      public void HighlightStandardFile(Color color)
      {
         _fileBoxStandard.BackColor = color;
      }

      public void HighlightIntent(Color color)
      {
         _comboIntent.BackColor = color;
      }

      public void HighlightProofType(Color color)
      {
         _comboProofType.BackColor = color;
      }

      public void HighlightSharpeningCheckbox(Color color)
      {
         _sharpnessCheckBox.BackColor = color;
      }

      /// <summary>
      /// The sharpening fields live inside the nested control, so these methods only forward the
      /// color to it.
      /// </summary>
      public void HighlightSharpnessMethodCombo(Color color)
      {
         this._sharpeningParameterControl.HighlightSharpnessMethodCombo(color);
      }

      public void HighlightRgbAmount(Color color)
      {
         this._sharpeningParameterControl.HighlightRgbAmount(color);
      }

      public void HighlightRgbRadius(Color color)
      {
         this._sharpeningParameterControl.HighlightRgbRadius(color);
      }

      public void HighlightRgbThreshold(Color color)
      {
         this._sharpeningParameterControl.HighlightRgbThreshold(color);
      }

      public void HighlightCmykAmount(Color color)
      {
         this._sharpeningParameterControl.HighlightCmykAmount(color);
      }

      public void HighlightCmykRadius(Color color)
      {
         this._sharpeningParameterControl.HighlightCmykRadius(color);
      }

      public void HighlightCmykThreshold(Color color)
      {
         this._sharpeningParameterControl.HighlightCmykThreshold(color);
      }

      public void HighlightRgbTrackbar(Color color)
      {
         this._sharpeningParameterControl.HighlightRgbTrackbar(color);
      }

      public void HighlightCmykTrackbar(Color color)
      {
         this._sharpeningParameterControl.HighlightCmykTrackbar(color);
      }

      #region Init Method
      private void Init(IWorkflow workflow, ICPSystem cpSystem)
      {
         SetCurrentStandard(workflow, cpSystem);
         SetCurrentProofType(workflow);
         SetSharpening(workflow);
      }

      /// <summary>
      /// An empty ProofStandardID marks a custom standard, which shows the profile panel. Any other
      /// ID shows the standard's name and hides that panel.
      /// </summary>
      private void SetCurrentStandard(IWorkflow workflow, ICPSystem cpSystem)
      {
         if (workflow.ColorManagementSettings.ProofStandardID == Guid.Empty)
         {
            SetCustomStandard(workflow);
         }
         else
         {
            _textBoxStandard.Text = workflow.ColorManagementSettings.ColorProcess.StandardName;
            _panelStdCustom.Visible = false;
         }

         _textBoxStandard.Refresh();
         _panelStdCustom.Refresh();
      }

      /// <summary>
      /// Adds two embedded-content items: index 0 is the defined profile (false) and index 1 is
      /// embedded-if-defined (true). The switch picks the index by profile type, and a profile type
      /// with no case leaves the combo unselected and the file box unchanged.
      /// </summary>
      private void SetCustomStandard(IWorkflow workflow)
      {
         _textBoxStandard.Text = @Resources.Custom;
         _panelStdCustom.Visible = true;

         ComboItem<bool> wCustomEmbeddedContentItem = new ComboItem<bool>(false, Resources.EmbeddedICC_DefinedProfile);
         _comboEmbedded.Items.Add(wCustomEmbeddedContentItem);

         wCustomEmbeddedContentItem = new ComboItem<bool>(true, Resources.EmbeddedICC_EmbeddedIfDefined);
         _comboEmbedded.Items.Add(wCustomEmbeddedContentItem);

         switch (workflow.ColorManagementSettings.ColorProcess.TypeOfProfile)
         {
            case ProfileType.ICCProfile:
            {
               IICC wICCProfile = workflow.ColorManagementSettings.ColorProcess.UsedProfile as IICC;

               // Maps UseEmbeddedICC straight to the item order above: true selects index 1 and
               // false selects index 0.
               _comboEmbedded.SelectedIndex = wICCProfile.UseEmbeddedICC ? 1 : 0;
               _fileBoxStandard.fileName = wICCProfile.InputProfile;

               // Intent
               _comboIntent.Items.Add(new ComboItem<ICCRenderingIntent>(wICCProfile.RenderingIntent, QUARORIOPropertyItemCollection.GetLabelForEnum(typeof (ICCRenderingIntent), Enum.GetName(typeof (ICCRenderingIntent), wICCProfile.RenderingIntent))));
               // The intent combo holds only the workflow's one intent, so index 0 shows the
               // current value rather than offering a choice.
               _comboIntent.SelectedIndex = 0;
            }
            break;

            case ProfileType.MxProfile:
            {
               // MX profiles always show the defined-profile entry.
               _comboEmbedded.SelectedIndex = 0;

               IMX wMXProfile = workflow.ColorManagementSettings.ColorProcess.UsedProfile as IMX;
               // The contone profile wins. The dot-proof profile is shown only when ContoneProfile
               // is null or empty, for example when ContoneProfile is "" and DotProofProfile is
               // set.
               if (string.IsNullOrEmpty(wMXProfile.ContoneProfile))
               {
                  _fileBoxStandard.fileName = wMXProfile.DotProofProfile;
               }
               else
               {
                  _fileBoxStandard.fileName = wMXProfile.ContoneProfile;
               }
            }
            break;
            case ProfileType.MxnProfile:
            {
               _comboEmbedded.SelectedIndex = 0;

               IMXN wMXNProfile = workflow.ColorManagementSettings.ColorProcess.UsedProfile as IMXN;
               if (string.IsNullOrEmpty(wMXNProfile.ContoneProfile))
               {
                  _fileBoxStandard.fileName = wMXNProfile.DotProofProfile;
               }
               else
               {
                  _fileBoxStandard.fileName = wMXNProfile.ContoneProfile;
               }
            }
            break;
         }

         _comboEmbedded.Refresh();
      }

      private void SetCurrentProofType(IWorkflow workflow)
      {
         // The item values (1 Cont, 2 Form, 0 DotProof) do not follow the list order, so the
         // current ProofType is picked by value and not by index.
         _comboProofType.Items.Add(new ComboItem<int>(1, Resources.Cont));
         _comboProofType.Items.Add(new ComboItem<int>(2, Resources.Form));
         _comboProofType.Items.Add(new ComboItem<int>(0, Resources.DotProof));
         _comboProofType.SelectedValue = workflow.ColorManagementSettings.ColorProcess.ProofType;

         // If no item is selected afterwards, index 0 (Cont, value 1) is shown.
         if (_comboProofType.SelectedValue == null)
         {
            _comboProofType.SelectedIndex = 0;
         }
         _comboProofType.Refresh();
      }

      private void SetSharpening(IWorkflow workflow)
      {
         // The box is checked for any sharpness method other than None.
         _sharpnessCheckBox.Checked = ! (workflow.ColorManagementSettings.PostprocessSharpening.CurrentSharpness == SharpnessMethodType.None);

         // FillControlFromEntity takes a list, so the workflow's single post-process sharpening is
         // wrapped in a one-item list.
         IList<ISharpening> sharpenings = new List<ISharpening>();
         sharpenings.Add(workflow.ColorManagementSettings.PostprocessSharpening);

         this._sharpeningParameterControl.FillControlFromEntity(sharpenings);
      }

      private void SetControlReadOnly()
      {
         // One chained assignment sets Enabled to false on all seven controls.
         _textBoxStandard.Enabled = 
         _comboEmbedded.Enabled = 
         _fileBoxStandard.Enabled = 
         _comboIntent.Enabled = 
         _comboProofType.Enabled = 
         _sharpnessCheckBox.Enabled = _sharpeningParameterControl.Enabled = false;
      }
      #endregion Init Method

      /// <summary>
      /// F1 is caught here before child controls see it, and returning true marks it as handled.
      /// Every other key goes to the base handler.
      /// </summary>
      protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
      {
         if (keyData == Keys.F1)
         {
            QuarorioRipHelp.Instance.ShowContextHelp(null, this);
            return true;
         }

         return base.ProcessCmdKey(ref msg, keyData);
      }

   }
}
