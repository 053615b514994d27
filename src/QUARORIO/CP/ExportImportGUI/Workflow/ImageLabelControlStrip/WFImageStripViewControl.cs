/*
 * Shows one workflow's two default control strips in a disabled WFStripControl, so the values are
 * visible but cannot be edited. Init turns each strip's stored values into display text: the
 * device ID becomes a device name, the strip name becomes the type, and the position enum becomes
 * a localized label. A strip type that matches the proof standard's default strip for that device
 * is reformatted with a resource template. The Highlight methods pass straight through to the
 * inner control, which is how WFImageStrip marks differing fields, and F1 opens context help.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BasicTools.Help;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Localized.Resources;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Tools.Attributes;
using QUARORIO.CP.Standard;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CP.ExportImportGUI.Workflow.ImageLabelControlStrip
{
    [QUARORIOContextHelp("39")]
    public partial class WFImageStripViewControl : UserControl
    {
        #region Initialization

        /// <summary>
        /// InitializeComponent must run before Init, because Init uses m_stripControl, which is
        /// created there.
        /// </summary>
        internal WFImageStripViewControl(QUARORIO.Types.IWorkflow wf, QUARORIO.CPTypes.System.ICPSystem cpSystem)
        {
            InitializeComponent();
            
            Init(wf, cpSystem);
        }

        private void Init(QUARORIO.Types.IWorkflow wf, QUARORIO.CPTypes.System.ICPSystem cpSystem)
        {
            // Disabling the inner control makes all of its checkboxes and combos read-only for the
            // comparison view.
            m_stripControl.Enabled = false;

            // Assumes DefaultStripList has at least two entries: index 0 feeds strip 1 and index 1
            // feeds strip 2.
            bool strip1Enabled = wf.PrerequisiteJobElements.DefaultStripList[0].Enable;
            string measuringDeviceStrip1 = cpSystem.SystemPools.MeasurementDevicePool.GetMeasurementDeviceName(wf.PrerequisiteJobElements.DefaultStripList[0].MeasurementDevice);
            string controlStripType1 = wf.PrerequisiteJobElements.DefaultStripList[0].Name;
            string stripPosition1 = GetPositionNameForUI(wf.PrerequisiteJobElements.DefaultStripList[0].Position);

            // The standard is looked up once, by the workflow's proof standard ID, and reused for
            // both strips. If it is null, neither type name is reformatted.
            var standard = cpSystem.SystemPools.StdPool.GetStandard(wf.ColorManagementSettings.ProofStandardID);
            
            if (standard != null)
            {
                // The device name from above is converted back to an ID so the default strip is
                // searched for that specific device.
                Guid measurementDeviceGuid = cpSystem.SystemPools.MeasurementDevicePool.GetMeasurementDeviceID(measuringDeviceStrip1);
                StripCacheItem stripCacheByNameDevice =
                    cpSystem.SystemPools.StripPool.GetStripByName(standard.DefaultControlStrip, measurementDeviceGuid);
                // Only an exact, case-sensitive match with the name of the standard's default
                // strip on that device triggers reformatting. A null lookup result leaves the
                // plain name.
                if (stripCacheByNameDevice != null && String.Equals(stripCacheByNameDevice.Name,controlStripType1))
                {
                    // The original name is passed as the single format argument to the
                    // StripDefaultType_ImageStrip resource template.
                    controlStripType1 = String.Format(QUARORIO.CPTools.Controls.Properties.Resources.StripDefaultType_ImageStrip, controlStripType1);
                }
            }

            bool strip2Enabled = wf.PrerequisiteJobElements.DefaultStripList[1].Enable;
            string measuringDeviceStrip2 = cpSystem.SystemPools.MeasurementDevicePool.GetMeasurementDeviceName(wf.PrerequisiteJobElements.DefaultStripList[1].MeasurementDevice);
            string controlStripType2 = wf.PrerequisiteJobElements.DefaultStripList[1].Name;
            string stripPosition2 = GetPositionNameForUI(wf.PrerequisiteJobElements.DefaultStripList[1].Position);

            if (standard != null)
            {
                // Repeats the strip-1 check with strip 2's own device, so one strip can be marked
                // as default while the other is not.
                Guid measurementDeviceGuid = cpSystem.SystemPools.MeasurementDevicePool.GetMeasurementDeviceID(measuringDeviceStrip2);
                StripCacheItem stripCacheByNameDevice = cpSystem.SystemPools.StripPool.GetStripByName(standard.DefaultControlStrip, measurementDeviceGuid);
                if (stripCacheByNameDevice != null && String.Equals(stripCacheByNameDevice.Name, controlStripType2))
                {
                    controlStripType2 = String.Format(QUARORIO.CPTools.Controls.Properties.Resources.StripDefaultType_ImageStrip, controlStripType2);
                }
            }

            // The eight values map by position onto the strip-1 fields and then the strip-2 fields
            // of WFStripControl.Init, so their order matters.
            m_stripControl.Init(strip1Enabled, measuringDeviceStrip1, controlStripType1, stripPosition1, strip2Enabled, measuringDeviceStrip2, controlStripType2, stripPosition2);
        }
        #endregion

        #region Functions
        /// <summary>
        /// Gets the position name from the position id
        /// </summary>
        private string GetPositionNameForUI(LabelStripPosition position)
        {
            // Each known LabelStripPosition maps to a localized label, and cspNone uses the
            // no-strip text. Any other value yields an empty string, which shows as a blank combo
            // entry.
            switch (position)
            {
                case LabelStripPosition.cspBottom:
                    return Resources.Dialogs_Workflow_Label_BottomPos;
                case LabelStripPosition.cspRight:
                    return Resources.Dialogs_Workflow_Label_RightPos;
                case LabelStripPosition.cspShort:
                    return Resources.Dialogs_Workflow_Label_ShortPos;
                case LabelStripPosition.Long:
                    return Resources.Dialogs_Workflow_Label_LongPos;
                case LabelStripPosition.cspAuto:
                    return Resources.Dialogs_Workflow_Label_AutoPos;
                case LabelStripPosition.cspLeft:
                    return Resources.Dialogs_Workflow_Label_Left;
                case LabelStripPosition.cspNone:
                    return Resources.Dialogs_Workflow_Label_NoStripTip;
                default:
                    return string.Empty;
            }
        }

        
        /// <summary>
        /// Forwards to the inner control. controlStripNumber 1 targets strip 1 and any other value
        /// targets strip 2.
        /// </summary>
        public void HighlightControlStripCheckBox(int controlStripNumber, Color color)
        {
            m_stripControl.HighlightControlStripCheckBox(controlStripNumber, color);
        }

        public void HighlightMeasurementDeviceCombo(int controlStripNumber, Color color)
        {
            m_stripControl.HighlightMeasurementDeviceCombo(controlStripNumber, color);
        }

        public void HighlightControlStripTypeCombo(int controlStripNumber, Color color)
        {
            m_stripControl.HighlightControlStripTypeCombo(controlStripNumber, color);
        }

        public void HighlightPositionCombo(int controlStripNumber, Color color)
        {
            m_stripControl.HighlightPositionCombo(controlStripNumber, color);
        }
        #endregion

        #region Controls events

        /// <summary>
        /// After showing context help, F1 is consumed by returning true, so it never reaches the
        /// base handler. Other keys take normal processing.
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
        #endregion

    }
}
