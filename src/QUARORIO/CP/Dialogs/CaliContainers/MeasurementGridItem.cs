/*
 * Builds a grid row for a measurement device, holding its type, an index and a UV flag. The
 * display label comes from the device type's enum label; when UV is set, a title/value format
 * resource combines it with the ultraviolet text.
 */
using System;
using QUARORIO.CP.CaliContainers;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CP.Dialogs.CaliContainers
{
    public class MeasurementGridItem
    {
        #region Properties

        private bool uv;
        private MeasurementDeviceType device;
        private string displayText;
        private int index;

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        public string DisplayText
        {
            get { return displayText; }
            set { displayText = value; }
        }

        public MeasurementDeviceType Device
        {
            get { return device; }
            set { device = value; }
        }

        public bool UV
        {
            get { return uv; }
            set { uv = value; }
        }

        #endregion

        public MeasurementGridItem(int index, MeasurementDeviceType device, bool uv)
        {
            this.index = index;
            this.device = device;
            this.uv = uv;

            // The label is looked up by the enum member's name, which is the output of
            // device.ToString().
            displayText = QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(MeasurementDeviceType), device.ToString());

            // The label is built only once here, so later changes to Device or UV leave
            // DisplayText unchanged.
            if (uv)
            {
                displayText = String.Format(Resources.LabelPageCtrl_TreeNode_TitleValuePair, displayText, Resources.UltraViolet);
            }
        }
    }
}
