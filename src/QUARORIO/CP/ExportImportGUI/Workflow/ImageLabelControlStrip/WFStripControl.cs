/*
 * Displays the settings of two control strips, each as a checkbox plus three combo boxes for
 * measurement device, strip type and position. Init fills every combo with exactly one given value
 * and selects it, so the combos act as displays rather than choosers. The Highlight methods
 * recolour one field of strip 1 or strip 2.
 */
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.CP.ExportImportGUI.Workflow.ImageLabelControlStrip
{
    public partial class WFStripControl : UserControl
    {
        #region c'tor
        public WFStripControl()
        {
            InitializeComponent();
        }
        #endregion

        #region functions
        /// <summary>
        /// Each combo is cleared before its value is added, so a second call to Init replaces the
        /// items rather than appending to them. SelectedIndex 0 is valid because exactly one item
        /// is present.
        /// </summary>
        public void Init(bool strip1Enabled, string measuringDeviceStrip1,
        string controlStripType1,
        string stripPosition1,
        bool strip2Enabled, string measuringDeviceStrip2,
        string controlStripType2, string stripPosition2)
        {
            // Overrides the checked state set by the designer, so a disabled strip shows as
            // unchecked.
            m_checkBoxStrip1.Checked = strip1Enabled;
            m_comboBoxStrip1MeasurementDevice.Items.Clear();
            m_comboBoxStrip1MeasurementDevice.Items.Add(measuringDeviceStrip1);
            m_comboBoxStrip1MeasurementDevice.SelectedIndex = 0;
            m_comboBoxStrip1Type.Items.Clear();
            m_comboBoxStrip1Type.Items.Add(controlStripType1);
            m_comboBoxStrip1Type.SelectedIndex = 0;
            m_comboBoxStrip1Position.Items.Clear();
            m_comboBoxStrip1Position.Items.Add(stripPosition1);
            m_comboBoxStrip1Position.SelectedIndex = 0;


            m_checkBoxStrip2.Checked = strip2Enabled;
            m_comboBoxStrip2MeasurementDevice.Items.Clear();
            m_comboBoxStrip2MeasurementDevice.Items.Add(measuringDeviceStrip2);
            m_comboBoxStrip2MeasurementDevice.SelectedIndex = 0;
            m_comboBoxStrip2StripType.Items.Clear();
            m_comboBoxStrip2StripType.Items.Add(controlStripType2);
            m_comboBoxStrip2StripType.SelectedIndex = 0;
            m_comboBoxStrip2Position.Items.Clear();
            m_comboBoxStrip2Position.Items.Add(stripPosition2);
            m_comboBoxStrip2Position.SelectedIndex = 0;
        }

        /// <summary>
        /// controlStripNumber 1 selects strip 1, and any other number, including 0 or 3, selects
        /// strip 2. Example: HighlightControlStripCheckBox(2, c) sets m_checkBoxStrip2.BackColor to
        /// c.
        /// </summary>
        public void HighlightControlStripCheckBox(int controlStripNumber, Color color)
        {
            if (controlStripNumber == 1)
            {
                m_checkBoxStrip1.BackColor = color;
            }
            else
            {
                m_checkBoxStrip2.BackColor = color;
            }
        }

        /// <summary>
        /// Uses the same 1-or-else dispatch as the checkbox, applied to the measurement device
        /// combo.
        /// </summary>
        public void HighlightMeasurementDeviceCombo(int controlStripNumber, Color color)
        {
            if (controlStripNumber == 1)
            {
                m_comboBoxStrip1MeasurementDevice.BackColor = color;
            }
            else
            {
                m_comboBoxStrip2MeasurementDevice.BackColor = color;
            }
        }

        /// <summary>
        /// Uses the same dispatch. Note that strip 2's type combo field is named
        /// m_comboBoxStrip2StripType.
        /// </summary>
        public void HighlightControlStripTypeCombo(int controlStripNumber, Color color)
        {
            if (controlStripNumber == 1)
            {
                m_comboBoxStrip1Type.BackColor = color;
            }
            else
            {
                m_comboBoxStrip2StripType.BackColor = color;
            }
        }

        /// <summary>
        /// HighlightPositionCombo(1, c) colours m_comboBoxStrip1Position. Nothing in this class
        /// resets a colour once it is set.
        /// </summary>
        public void HighlightPositionCombo(int controlStripNumber, Color color)
        {
            if (controlStripNumber == 1)
            {
                m_comboBoxStrip1Position.BackColor = color;
            }
            else
            {
                m_comboBoxStrip2Position.BackColor = color;
            }
        }
        #endregion
    }
}
