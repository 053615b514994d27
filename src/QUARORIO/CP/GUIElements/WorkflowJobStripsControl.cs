/*
 * A WinForms user control edits two groups of job strips side by side: proof strips on the left
 * half and job calibration strips on the right. Init binds six combo boxes to two combo
 * controllers and then wires the events. RefreshControls loads a strip list, splits it by
 * processing type and pushes the first strip's settings of each group into the controllers. While
 * it does so, m_inRefresh stops the handlers from writing back. A user change goes from a combo to
 * its controller; the handler of the controller's change event updates the combo and then writes
 * the value to every strip of that group. Init must run before RefreshControls, because
 * RefreshControls reads _cpSystem.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using QUARORIO.CP.JobImageDlg.Job.LabelsAndStrips;
using QUARORIO.CP.Definitions;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// The checkboxes enable or disable each group as a whole. Each group's three combos hold the
    /// values shared by its strips.
    /// </summary>
    public class WorkflowJobStripsControl : UserControl
    {
        /// <summary>
        /// Set by Init; until then it is null. The handlers use its measurement device pool, and
        /// RefreshControls reads its calibration containers.
        /// </summary>
        private QUARORIO.CPTypes.System.ICPSystem _cpSystem;
        /// <summary>
        /// Supplies the data sources for the three proof combos and raises the change events that
        /// drive write-back. CleanUp disposes it.
        /// </summary>
        private QUARORIO.CP.JobImageDlg.Job.LabelsAndStrips.JobProofStripComboController m_proofStripCombosController = new QUARORIO.CP.JobImageDlg.Job.LabelsAndStrips.JobProofStripComboController();
        /// <summary>
        /// The calibration counterpart of the proof controller. It is bound and wired the same way
        /// and disposed in CleanUp.
        /// </summary>
        private QUARORIO.CP.JobImageDlg.Job.LabelsAndStrips.JobCaliStripComboController m_caliStripCombosController = new QUARORIO.CP.JobImageDlg.Job.LabelsAndStrips.JobCaliStripComboController();

        /// <summary>
        /// Filled only by RefreshControls from the caller's strip list. The handlers change these
        /// strip objects in place, so edits reach the caller's strips.
        /// </summary>
        private System.Collections.Generic.List<QUARORIO.Caching.Interfaces.IJobStrip> m_proofStrips = new System.Collections.Generic.List<QUARORIO.Caching.Interfaces.IJobStrip>();
        /// <summary>
        /// The calibration strips from the last RefreshControls. They receive the checkbox, device,
        /// type and position values picked in the calibration group.
        /// </summary>
        private System.Collections.Generic.List<QUARORIO.Caching.Interfaces.IJobStrip> m_caliStrips = new System.Collections.Generic.List<QUARORIO.Caching.Interfaces.IJobStrip>();

        /// <summary>
        /// The getter reads the inverse of _disabled. The setter stores it and enables or disables
        /// every child control through EnableDisable, without checking the checkboxes.
        /// </summary>
        public bool Enabled
        {
            get { return !_disabled; }
            set { _disabled = !value; EnableDisable(value);  }
        }

        /// <summary>
        /// True while RefreshControls or EnableStrips set controls from code. The handlers check it
        /// so that values just read from the strips are not written back to them.
        /// </summary>
        private bool m_inRefresh = false;
        private bool _disabled;
        /// <summary>
        /// Captured once in the constructor and used as the reference for ShouldSerializeFont and
        /// ResetFont.
        /// </summary>
        private System.Drawing.Font _defaultFont;

        public WorkflowJobStripsControl()
        {
            InitializeComponent();

            // Read after InitializeComponent, so any font applied from resources becomes the
            // baseline that counts as unchanged.
            _defaultFont = this.Font;
        }

        public static QUARORIO.CP.JobImageDlg.Job.LabelsAndStrips.JobStrips Create()
        {
            return new JobStrips();
        }

        /// <summary>
        /// Each controller is initialised before its lists are bound as DataSource. EnableControls
        /// runs last, so the SelectedValueChanged events raised by the binding here reach none of
        /// the handlers.
        /// </summary>
        public void Init(QUARORIO.CPTypes.System.ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;

            m_proofStripCombosController.Init(_cpSystem, false);

            m_comboBoxProofStripMeasurementDevice.DataSource = m_proofStripCombosController.MeasurementDevices;
            m_comboBoxProofStripMeasurementDevice.DisplayMember = JobProofStripComboController.MeasurementDeviceDisplayMember;
            m_comboBoxProofStripMeasurementDevice.ValueMember = JobProofStripComboController.MeasurementDeviceValueMember;

            m_comboBoxProofStripType.DataSource = m_proofStripCombosController.TheStripItem;
            m_comboBoxProofStripType.DisplayMember = JobProofStripComboController.StripNameDisplayMember;
            m_comboBoxProofStripType.ValueMember = JobProofStripComboController.StripNameValueMember;

            m_comboBoxProofStripPosition.DataSource = m_proofStripCombosController.StripPosition;
            m_comboBoxProofStripPosition.DisplayMember = JobProofStripComboController.StripPositionDisplayMember;
            m_comboBoxProofStripPosition.ValueMember = JobProofStripComboController.StripPositionValueMember;

            m_caliStripCombosController.Init(_cpSystem);

            m_comboBoxPrinterCaliMeasurementDevice.DataSource = m_caliStripCombosController.MeasurementDevices;
            m_comboBoxPrinterCaliMeasurementDevice.DisplayMember = JobCaliStripComboController.MeasurementDeviceDisplayMember;
            m_comboBoxPrinterCaliMeasurementDevice.ValueMember = JobCaliStripComboController.MeasurementDeviceValueMember;

            m_comboBoxPrinterCaliStripType.DataSource = m_caliStripCombosController.TheStripItem;
            m_comboBoxPrinterCaliStripType.DisplayMember = JobCaliStripComboController.StripNameDisplayMember;
            m_comboBoxPrinterCaliStripType.ValueMember = JobCaliStripComboController.StripNameValueMember;

            m_comboBoxPrinterCaliStripPosition.DataSource = m_caliStripCombosController.StripPosition;
            m_comboBoxPrinterCaliStripPosition.DisplayMember = JobCaliStripComboController.StripPositionDisplayMember;
            m_comboBoxPrinterCaliStripPosition.ValueMember = JobCaliStripComboController.StripPositionValueMember;

            // From here on, combo and controller changes reach the handlers.
            EnableControls();
        }

        /// <summary>
        /// A group's allowed flag gates its checkbox, labels and combos. The checkbox state then
        /// further gates the detail controls. For example, proofStripAllowed true with the proof
        /// checkbox unchecked leaves the checkbox enabled but the device and type controls
        /// disabled.
        /// </summary>
        public void EnableStrips(bool caliStripAllowed, bool proofStripAllowed)
        {
            // Raised so that any handler fired while the controls are toggled does not write to
            // the strips.
            m_inRefresh = true;

            //enable the whole proofStrips part
            m_checkBoxProofStrip.Enabled = m_comboBoxProofStripMeasurementDevice.Enabled = m_labelProofStripMeasurementDevice.Enabled = m_labelProofStripType.Enabled = m_comboBoxProofStripType.Enabled = m_labelProofStripPosition.Enabled = m_comboBoxProofStripPosition.Enabled = proofStripAllowed;

            //depending on the checkbox disable WS, MD, ST for the proofStrips
            EnableProofStrip(proofStripAllowed && m_checkBoxProofStrip.Checked); //on the toolstrip and context menu its a local option
            //enable the whole printerCaliStripIs part
            m_comboBoxPrinterCaliMeasurementDevice.Enabled = m_labelPrinterCaliMeasurementDevice.Enabled = m_checkBoxPrinterCaliStrip.Enabled = caliStripAllowed;
            // The calibration type and position controls follow the same allowed flag as the
            // calibration checkbox and device combo above.
            m_labelPrinterCaliStripType.Enabled = m_comboBoxPrinterCaliStripType.Enabled = m_labelPrinterCaliStripPosition.Enabled = m_comboBoxPrinterCaliStripPosition.Enabled = caliStripAllowed;

            //depending on the checkbox disable WS, MD, ST for the printerCaliStrips
            EnablePrinterCaliStrip(caliStripAllowed && m_checkBoxPrinterCaliStrip.Checked);//on the toolstrip and context menu its a local option

            // Cleared so that later user edits are written to the strips again.
            m_inRefresh = false;
        }

        #region Font
        /// <summary>
        /// Passes straight through to the base class and pairs with ShouldSerializeFont and
        /// ResetFont, following the WinForms designer pattern for a property.
        /// </summary>
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
            }
        }
        /// <summary>
        /// The designer persists Font only when this returns true, that is, when the font differs
        /// from the one captured in the constructor.
        /// </summary>
        private bool ShouldSerializeFont()
        {
            return !this.Font.Equals(_defaultFont);
        }

        /// <summary>
        /// Restores the font captured after InitializeComponent, not the ambient or system default.
        /// </summary>
        public override void ResetFont()
        {
            this.Font = _defaultFont;
        }

        #endregion
        #region Methods

        /// <summary>
        /// Enablement of the detail controls always follows the checkbox. The Enable flag of every
        /// proof strip is written only for user clicks. During RefreshControls the checkbox is set
        /// from the first strip, so write-back is skipped.
        /// </summary>
        private void m_checkBoxProofStrip_CheckedChanged(object sender, EventArgs e)
        {
            EnableProofStrip(m_checkBoxProofStrip.Checked);

            if (!m_inRefresh)
            {
                try
                {
                    int nrProofStrips = m_proofStrips.Count;
                    for (int i = 0; i < nrProofStrips; i++)
                    {
                        m_proofStrips[i].Enable = m_checkBoxProofStrip.Checked;
                    }
                }
                catch { }
            }

        }

        /// <summary>
        /// The calibration counterpart of the proof checkbox handler. It sets Enable on every
        /// calibration strip when the change is not a refresh.
        /// </summary>
        private void m_checkBoxPrinterCaliStrip_CheckedChanged(object sender, EventArgs e)
        {
            EnablePrinterCaliStrip(m_checkBoxPrinterCaliStrip.Checked);

            if (!m_inRefresh)
            {
                try
                {
                    int nrCaliStrips = m_caliStrips.Count;
                    for (int i = 0; i < nrCaliStrips; i++)
                    {
                        m_caliStrips[i].Enable = m_checkBoxPrinterCaliStrip.Checked;
                    }
                }
                catch { }
            }
        }

        #region ProofStrips

        /// <summary>
        /// SelectedValue is null while the list is empty or the DataSource is set to null, as in
        /// CleanUp. Those cases return here. Otherwise the value must unbox to Guid, the type the
        /// controller's value member yields.
        /// </summary>
        private void m_comboBoxProofStripMeasurementDevice_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_comboBoxProofStripMeasurementDevice.SelectedValue == null)
            {
                return;
            }
            m_proofStripCombosController.SelectedMeasurementDevice = (Guid)m_comboBoxProofStripMeasurementDevice.SelectedValue;
        }

        /// <summary>
        /// Copies the controller's device into the combo first, so that a device set from code in
        /// RefreshControls shows on screen. Outside a refresh, every proof strip then gets that
        /// device and its internal flag from the measurement device pool.
        /// </summary>
        private void m_combosController_SelectedMeasurementDeviceChanged(object sender, EventArgs e)
        {
            m_comboBoxProofStripMeasurementDevice.SelectedValue = m_proofStripCombosController.SelectedMeasurementDevice;

            if (m_inRefresh)
            {
                return;
            }

            foreach (QUARORIO.Caching.Interfaces.IJobStrip strip in m_proofStrips)
            {
				strip.MeasureInternal = _cpSystem.SystemPools.MeasurementDevicePool.IsInternalMeasurementDevice(m_proofStripCombosController.SelectedMeasurementDevice);
				strip.MeasurementDevice = m_proofStripCombosController.SelectedMeasurementDevice;
            }
        }

        /// <summary>
        /// Uses SelectedItem rather than SelectedValue, because the controller needs both the ID
        /// and the name of the ComboItem.
        /// </summary>
        private void m_comboBoxProofStripType_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_comboBoxProofStripType.SelectedItem != null)
            {
                m_proofStripCombosController.SelectedStripItem = (ComboItem<Guid>)m_comboBoxProofStripType.SelectedItem;
            }
        }

        /// <summary>
        /// The controller's item may be a new ComboItem built in RefreshControls, not an entry of
        /// the list. The matching entry is therefore found by ID and name; the last match wins.
        /// With no match, an empty item with Guid.Empty and an empty name is selected.
        /// </summary>
        private void m_combosController_SelectedProofStripTypeChanged(object sender, EventArgs e)
        {
            ComboItem<Guid> itemToSelect = new ComboItem<Guid>(Guid.Empty, string.Empty);
            foreach (object item in m_comboBoxProofStripType.Items)
            {
                ComboItem<Guid> cmbItem = (ComboItem<Guid>)item;
                if (cmbItem.ID == m_proofStripCombosController.SelectedStripItem.ID &&
                    cmbItem.Name == m_proofStripCombosController.SelectedStripItem.Name)
                {
                    itemToSelect = cmbItem;
                }
            }
            m_comboBoxProofStripType.SelectedItem = itemToSelect;

            if (m_inRefresh)
            {
                return;
            }

            foreach (QUARORIO.Caching.Interfaces.IJobStrip strip in m_proofStrips)
            {
                // An item with Guid.Empty as ID marks a user-defined strip; any other ID marks a
                // product strip type.
                if (m_proofStripCombosController.SelectedStripItem.ID == Guid.Empty)
                {
                    strip.StripDefaultType = CPTypes.Types.StripDefaultType.Userdefined;
                }
                else
                {
                    strip.StripDefaultType = CPTypes.Types.StripDefaultType.Product;
                }
                // Each strip gets a fresh ID every time a type is picked outside a refresh, along
                // with the new type ID and name.
                strip.ID = Guid.NewGuid();
				strip.StripTypeID = m_proofStripCombosController.SelectedStripItem.ID;
				strip.Name = m_proofStripCombosController.SelectedStripItem.Name;
            }
        }

        /// <summary>
        /// Same null guard as for the device combo; the value is cast to LabelStripPosition for the
        /// controller.
        /// </summary>
        private void m_comboBoxProofStripPosition_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_comboBoxProofStripPosition.SelectedValue == null)
            {
                return;
            }
            m_proofStripCombosController.SelectedStripPosition = (QUARORIO.BasicTypes.Types.LabelStripPosition)m_comboBoxProofStripPosition.SelectedValue;
        }

        /// <summary>
        /// Mirrors the controller's position into the combo and, for user edits only, sets it on
        /// every proof strip.
        /// </summary>
        private void m_combosController_SelectedProofStripPositionChanged(object sender, EventArgs e)
        {
            m_comboBoxProofStripPosition.SelectedValue = m_proofStripCombosController.SelectedStripPosition;

            if (m_inRefresh)
            {
                return;
            }
            foreach (QUARORIO.Caching.Interfaces.IJobStrip strip in m_proofStrips)
            {
				strip.Position = m_proofStripCombosController.SelectedStripPosition;
            }
        }

        #endregion
        #region CaliStrips

        /// <summary>
        /// Unlike the proof device combo, this one returns during a refresh before reaching the
        /// controller. RefreshControls therefore sets the controller and the combo separately.
        /// </summary>
        private void m_comboBoxCaliStripMeasurementDevice_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_inRefresh)
            {
                return;
            }
            if (m_comboBoxPrinterCaliMeasurementDevice.SelectedValue == null)
            { 
                return; 
            }
            m_caliStripCombosController.SelectedMeasurementDevice = (Guid)m_comboBoxPrinterCaliMeasurementDevice.SelectedValue;
        }

        /// <summary>
        /// Returns during a refresh before updating the combo, which is why RefreshControls sets
        /// the combo's SelectedValue itself. Outside a refresh only strips whose device differs are
        /// touched, and their internal flag is recomputed from the pool.
        /// </summary>
        private void m_combosController_SelectedCaliStripMeasurementDeviceChanged(object sender, EventArgs e)
        {
            if (m_inRefresh)
            {
                return;
            }
            m_comboBoxPrinterCaliMeasurementDevice.SelectedValue = m_caliStripCombosController.SelectedMeasurementDevice;

            foreach (QUARORIO.Caching.Interfaces.IJobStrip strip in m_caliStrips)
            {
                if (m_caliStripCombosController.SelectedMeasurementDevice != strip.MeasurementDevice)
                {
					strip.MeasureInternal = _cpSystem.SystemPools.MeasurementDevicePool.IsInternalMeasurementDevice(m_caliStripCombosController.SelectedMeasurementDevice);
					strip.MeasurementDevice = m_caliStripCombosController.SelectedMeasurementDevice;
                }
            }
        }

        /// <summary>
        /// Passes the whole ComboItem to the controller so that both ID and name are available.
        /// </summary>
        private void m_comboBoxCaliStripType_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_comboBoxPrinterCaliStripType.SelectedItem != null)
            {
                m_caliStripCombosController.SelectedStripItem = (ComboItem<Guid>)m_comboBoxPrinterCaliStripType.SelectedItem;
            }

        }

        /// <summary>
        /// Assigns the controller's item directly as the combo's selection. Outside a refresh only
        /// the type ID and name are updated, and only where they differ. StripDefaultType and the
        /// strip ID stay as they are.
        /// </summary>
        private void m_combosController_SelectedCaliStripTypeChanged(object sender, EventArgs e)
        {
            m_comboBoxPrinterCaliStripType.SelectedItem = m_caliStripCombosController.SelectedStripItem;

            if (m_inRefresh)
            {
                return;
            }
            foreach (QUARORIO.Caching.Interfaces.IJobStrip strip in m_caliStrips)
            {
                if (strip.StripTypeID != m_caliStripCombosController.SelectedStripItem.ID)
                {
					strip.StripTypeID = m_caliStripCombosController.SelectedStripItem.ID;
                }
                if (strip.Name != m_caliStripCombosController.SelectedStripItem.Name)
                {
                    strip.Name = m_caliStripCombosController.SelectedStripItem.Name;
                }
            }
        }

        /// <summary>
        /// Null guard, then the value is cast to LabelStripPosition for the calibration controller.
        /// </summary>
        private void m_comboBoxCaliStripPosition_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_comboBoxPrinterCaliStripPosition.SelectedValue == null)
            {
                return;
            }
            m_caliStripCombosController.SelectedStripPosition = (QUARORIO.BasicTypes.Types.LabelStripPosition)m_comboBoxPrinterCaliStripPosition.SelectedValue;
        }

        /// <summary>
        /// Shows the controller's position in the combo. For user edits, only calibration strips
        /// whose position differs are updated.
        /// </summary>
        private void m_combosController_SelectedCaliStripPositionChanged(object sender, EventArgs e)
        {
            m_comboBoxPrinterCaliStripPosition.SelectedValue = m_caliStripCombosController.SelectedStripPosition;

            if (m_inRefresh)
            {
                return;
            }
            foreach (QUARORIO.Caching.Interfaces.IJobStrip strip in m_caliStrips)
            {
                if (strip.Position != m_caliStripCombosController.SelectedStripPosition)
                {
					strip.Position = m_caliStripCombosController.SelectedStripPosition;
                }
            }
        }
        #endregion

        #region CleanUp
        /// <summary>
        /// The data sources are cleared while the handlers are still wired; the null checks in the
        /// handlers absorb the change events this raises. The controllers are disposed after
        /// unbinding so that no combo keeps a bound list. The events are unwired last.
        /// </summary>
        private void CleanUp()
        {
            //  unbind the combo boxes from the combo controllers
            m_comboBoxProofStripMeasurementDevice.DataSource = null;
            m_comboBoxProofStripType.DataSource = null;
            m_comboBoxProofStripPosition.DataSource = null;
            m_comboBoxPrinterCaliMeasurementDevice.DataSource = null;
            m_comboBoxPrinterCaliStripType.DataSource = null;
            m_comboBoxPrinterCaliStripPosition.DataSource = null;

            m_proofStripCombosController.Dispose();
            m_caliStripCombosController.Dispose();

            DisableControls();
        }
        #endregion

        #region Update on context menu
        /// <summary>
        /// Strips of any processing type other than Proof or JobCalibrationStrip are ignored. Each
        /// group's shown state comes from its first strip only. For example, with three proof
        /// strips where the first has Enable false, the checkbox is unchecked, and m_inRefresh
        /// keeps the other two unchanged.
        /// </summary>
        public void RefreshControls(System.Collections.Generic.List<QUARORIO.Caching.Interfaces.IJobStrip> stripList, QUARORIO.CP.CaliContainers.MeasurementDeviceType internalMeasDev)
        {
            m_inRefresh = true;
            // After this the strips from the previous call are no longer edited by the handlers.
            m_proofStrips.Clear();
            m_caliStrips.Clear();

            foreach (QUARORIO.Caching.Interfaces.IJobStrip strip in stripList)
            {
                if (strip.TypeOfStripProcessing == BasicTypes.Types.StripProcessingType.Proof)
                {
                    m_proofStrips.Add(strip);
                }
                if (strip.TypeOfStripProcessing == BasicTypes.Types.StripProcessingType.JobCalibrationStrip)
                {
                    m_caliStrips.Add(strip);
                }
            }

            //proofstrip part
            m_proofStripCombosController.PrinterMeasDev = internalMeasDev;

            // The device, type and position of the first proof strip go to the controller. The
            // controller's change handlers update the combos and skip write-back, since
            // m_inRefresh is set.
            if (m_proofStrips.Count > 0)
            {
                m_checkBoxProofStrip.Enabled = true;
                if (m_checkBoxProofStrip.Checked != m_proofStrips[0].Enable)
                {
                    m_checkBoxProofStrip.Checked = m_proofStrips[0].Enable;
                }

                m_proofStripCombosController.SelectedMeasurementDevice = m_proofStrips[0].MeasurementDevice;

                m_proofStripCombosController.SelectedStripItem = new ComboItem<Guid>(m_proofStrips[0].StripTypeID, m_proofStrips[0].Name);

                m_proofStripCombosController.SelectedStripPosition = m_proofStrips[0].Position;
            }
            else
            {
                // With no proof strips the checkbox is disabled and unchecked. Unchecking fires
                // CheckedChanged, which disables the detail controls; m_inRefresh blocks
                // write-back.
                m_checkBoxProofStrip.Enabled = false;
                if (m_checkBoxProofStrip.Checked)
                {
                    m_checkBoxProofStrip.Checked = false;
                }

            }

            //printer calibration

            var calis = _cpSystem.SystemPools.CaliContainers.Get();
            // Maps each device type found in any detail of any calibration container to a display
            // name. The first name seen for a type is kept. For example, two details of the same
            // type add one entry.
            var measurementDeviceCollection = new System.Collections.Generic.Dictionary<CP.CaliContainers.MeasurementDeviceType, string>();
            foreach (var calibrationContainer in calis)
            {
                foreach (CP.CaliContainers.CaliContainerDetail detail in calibrationContainer.Details)
                {
                    var md = detail.Measurement;
                    if (!measurementDeviceCollection.ContainsKey(md.DeviceType))
                    {
                        measurementDeviceCollection.Add(md.DeviceType, md.DeviceTypeName);
                    }
                }
            }

            // The calibration controller gets the printer device and the device collection before
            // any device is selected below.
            m_caliStripCombosController.PrinterMeasDev = internalMeasDev;
            m_caliStripCombosController.MeasurementDeviceCollection = measurementDeviceCollection;

            // Both the controller and the combo are set, because the controller's device handler
            // returns during a refresh without updating the combo.
            if (m_caliStrips.Count > 0)
            {
                m_caliStripCombosController.SelectedMeasurementDevice = m_caliStrips[0].MeasurementDevice;
                m_comboBoxPrinterCaliMeasurementDevice.SelectedValue = m_caliStrips[0].MeasurementDevice;
            }

            //caliStrip
            if (m_caliStrips.Count > 0)
            {
                // Apart from the device, which is assigned again here, this mirrors the proof
                // block: the checkbox comes from the first strip, and type and position go to the
                // controller.
                m_checkBoxPrinterCaliStrip.Enabled = true;
                if (m_checkBoxPrinterCaliStrip.Checked != m_caliStrips[0].Enable)
                {
                    m_checkBoxPrinterCaliStrip.Checked = m_caliStrips[0].Enable;
                }

                m_caliStripCombosController.SelectedMeasurementDevice = m_caliStrips[0].MeasurementDevice;
                m_caliStripCombosController.SelectedStripItem = new ComboItem<Guid>(m_caliStrips[0].StripTypeID, m_caliStrips[0].Name);
                m_caliStripCombosController.SelectedStripPosition = m_caliStrips[0].Position;
            }
            else
            {
                // With no calibration strips the checkbox is disabled and unchecked. This disables
                // the calibration detail controls through its CheckedChanged handler.
                m_checkBoxPrinterCaliStrip.Enabled = false;
                if (m_checkBoxPrinterCaliStrip.Checked)
                {
                    m_checkBoxPrinterCaliStrip.Checked = false;
                }
            }

            // Cleared so that later user changes are written to the strips again.
            m_inRefresh = false;
        }
        #endregion

        #region Wire/Unwire events
        /// <summary>
        /// Wires six pairs: each combo's SelectedValueChanged pushes the selection into its
        /// controller, and each controller event pushes the selection back to the combo and the
        /// strips.
        /// </summary>
        private void EnableControls()
        {
            m_comboBoxProofStripMeasurementDevice.SelectedValueChanged += new EventHandler(m_comboBoxProofStripMeasurementDevice_SelectedValueChanged);
            m_proofStripCombosController.SelectedMeasurementDevice4ProofStripChanged += new EventHandler(m_combosController_SelectedMeasurementDeviceChanged);

            m_comboBoxProofStripType.SelectedValueChanged += new EventHandler(m_comboBoxProofStripType_SelectedValueChanged);
            m_proofStripCombosController.SelectedStripName4ProofStripChanged += new EventHandler(m_combosController_SelectedProofStripTypeChanged);

            m_comboBoxProofStripPosition.SelectedValueChanged += new EventHandler(m_comboBoxProofStripPosition_SelectedValueChanged);
            m_proofStripCombosController.SelectedStripPosition4ProofStripChanged += new EventHandler(m_combosController_SelectedProofStripPositionChanged);

            m_comboBoxPrinterCaliMeasurementDevice.SelectedValueChanged += new EventHandler(m_comboBoxCaliStripMeasurementDevice_SelectedValueChanged);
            m_caliStripCombosController.SelectedMeasurementDevice4CaliStripChanged += new EventHandler(m_combosController_SelectedCaliStripMeasurementDeviceChanged);

            m_comboBoxPrinterCaliStripType.SelectedValueChanged += new EventHandler(m_comboBoxCaliStripType_SelectedValueChanged);
            m_caliStripCombosController.SelectedStripName4CaliStripChanged += new EventHandler(m_combosController_SelectedCaliStripTypeChanged);

            m_comboBoxPrinterCaliStripPosition.SelectedValueChanged += new EventHandler(m_comboBoxCaliStripPosition_SelectedValueChanged);
            m_caliStripCombosController.SelectedStripPosition4CaliStripChanged += new EventHandler(m_combosController_SelectedCaliStripPositionChanged);
        }

        /// <summary>
        /// Removing a new delegate with the same target and method removes the subscription added
        /// in EnableControls, because delegates compare by target and method.
        /// </summary>
        private void DisableControls()
        {
            m_comboBoxProofStripMeasurementDevice.SelectedValueChanged -= new EventHandler(m_comboBoxProofStripMeasurementDevice_SelectedValueChanged);
            m_proofStripCombosController.SelectedMeasurementDevice4ProofStripChanged -= new EventHandler(m_combosController_SelectedMeasurementDeviceChanged);

            m_comboBoxProofStripType.SelectedValueChanged -= new EventHandler(m_comboBoxProofStripType_SelectedValueChanged);
            m_proofStripCombosController.SelectedStripName4ProofStripChanged -= new EventHandler(m_combosController_SelectedProofStripTypeChanged);

            m_comboBoxProofStripPosition.SelectedValueChanged -= new EventHandler(m_comboBoxProofStripPosition_SelectedValueChanged);
            m_proofStripCombosController.SelectedStripPosition4ProofStripChanged -= new EventHandler(m_combosController_SelectedProofStripPositionChanged);

            m_comboBoxPrinterCaliMeasurementDevice.SelectedValueChanged -= new EventHandler(m_comboBoxCaliStripMeasurementDevice_SelectedValueChanged);
            m_caliStripCombosController.SelectedMeasurementDevice4CaliStripChanged -= new EventHandler(m_combosController_SelectedCaliStripMeasurementDeviceChanged);

            m_comboBoxPrinterCaliStripType.SelectedValueChanged -= new EventHandler(m_comboBoxCaliStripType_SelectedValueChanged);
            m_caliStripCombosController.SelectedStripName4CaliStripChanged -= new EventHandler(m_combosController_SelectedCaliStripTypeChanged);

            m_comboBoxPrinterCaliStripPosition.SelectedValueChanged -= new EventHandler(m_comboBoxCaliStripPosition_SelectedValueChanged);
            m_caliStripCombosController.SelectedStripPosition4CaliStripChanged -= new EventHandler(m_combosController_SelectedCaliStripPositionChanged);
        }
        #endregion

        #region Find methodes

        private void FindJobStrips(QUARORIO.Caching.Interfaces.IChilds parentJobElement, ref System.Collections.Generic.List<QUARORIO.Caching.Interfaces.IJobStrip> proofStrips, ref System.Collections.Generic.List<QUARORIO.Caching.Interfaces.IJobStrip> caliStrips)
        {
            foreach (QUARORIO.Caching.Interfaces.IJobElement child in parentJobElement.ReadOnlyChildsList)
            {
                if (child is QUARORIO.Caching.Interfaces.IJobStrip)
                {
                    QUARORIO.Caching.Interfaces.IJobStrip pstrip = (QUARORIO.Caching.Interfaces.IJobStrip)child;

                    if (pstrip.TypeOfStripProcessing == BasicTypes.Types.StripProcessingType.Linearization || pstrip.TypeOfStripProcessing == BasicTypes.Types.StripProcessingType.Proof)
                    {
                        proofStrips.Add(pstrip);
                    }
                    if (pstrip.TypeOfStripProcessing == BasicTypes.Types.StripProcessingType.JobCalibrationStrip)
                    {
                        caliStrips.Add(pstrip);
                    }
                }

                if (child is QUARORIO.Caching.Interfaces.IChilds)
                {
                    this.FindJobStrips((QUARORIO.Caching.Interfaces.IChilds)child, ref proofStrips, ref caliStrips);
                }
            }
        }

        #endregion

        #region Helper methodes
        /// <summary>
        /// Sets the proof group's detail labels and combos to the same state; the checkbox itself
        /// keeps its state.
        /// </summary>
        private void EnableProofStrip(bool enable)
        {
            m_labelProofStripMeasurementDevice.Enabled = enable;
            m_comboBoxProofStripMeasurementDevice.Enabled = enable;

            m_labelProofStripPosition.Enabled = enable;
            m_comboBoxProofStripPosition.Enabled = false;

            m_labelProofStripType.Enabled = enable;
            m_comboBoxProofStripType.Enabled = enable;
        }

        /// <summary>
        /// The calibration counterpart of EnableProofStrip, called from the checkbox handler and
        /// from EnableStrips.
        /// </summary>
        private void EnablePrinterCaliStrip(bool enable)
        {
            m_labelPrinterCaliMeasurementDevice.Enabled = enable;
            m_comboBoxPrinterCaliMeasurementDevice.Enabled = enable;

            m_labelPrinterCaliStripPosition.Enabled = enable;
            m_comboBoxPrinterCaliStripPosition.Enabled = false;

            m_labelPrinterCaliStripType.Enabled = enable;
            m_comboBoxPrinterCaliStripType.Enabled = enable;
        }

        /// <summary>
        /// Splits the width into two columns; the calibration controls start 20 or 40 pixels past
        /// the middle. For example, width 500 gives half 250, combo width 160, checkbox at 270 and
        /// labels and combos at 290.
        /// </summary>
        private void OnLayoutChanged(object sender, LayoutEventArgs e)
        {
            SuspendLayout();

            int halfWidth = this.Width / 2;
            int comboboxWidth = halfWidth - 90;
            // Below a width of 180 the combo width would be negative, so the positions stay as
            // they are. SuspendLayout is still balanced by ResumeLayout.
            if (comboboxWidth < 0)
            {
                ResumeLayout();
                return;
            }

            m_comboBoxProofStripMeasurementDevice.Width = comboboxWidth;
            m_comboBoxProofStripType.Width = comboboxWidth;
            m_comboBoxProofStripPosition.Width = comboboxWidth;
            
            m_checkBoxPrinterCaliStrip.Left = halfWidth + 20;
            m_labelPrinterCaliMeasurementDevice.Left = halfWidth + 40;
            m_comboBoxPrinterCaliMeasurementDevice.Left = halfWidth + 40;
            m_comboBoxPrinterCaliMeasurementDevice.Width = comboboxWidth;
            m_labelPrinterCaliStripType.Left = halfWidth + 40;
            m_comboBoxPrinterCaliStripType.Left = halfWidth + 40;
            m_comboBoxPrinterCaliStripType.Width = comboboxWidth;
            m_labelPrinterCaliStripPosition.Left = halfWidth + 40;
            m_comboBoxPrinterCaliStripPosition.Left = halfWidth + 40;
            m_comboBoxPrinterCaliStripPosition.Width = comboboxWidth;

            ResumeLayout();
        }

        #endregion

        /// <summary>
        /// Sets every child control, position combos included, to one state and ignores the
        /// checkbox states, unlike EnableStrips.
        /// </summary>
        private void EnableDisable(bool enabled)
        {
            m_checkBoxProofStrip.Enabled = enabled;
            m_comboBoxProofStripMeasurementDevice.Enabled = enabled;
            m_labelProofStripMeasurementDevice.Enabled = enabled;
            m_labelProofStripType.Enabled = enabled;
            m_comboBoxProofStripType.Enabled = enabled;
            m_labelProofStripPosition.Enabled = enabled;
            m_comboBoxProofStripPosition.Enabled = enabled;
            m_comboBoxPrinterCaliStripPosition.Enabled = enabled;
            m_labelPrinterCaliStripPosition.Enabled = enabled;
            m_comboBoxPrinterCaliStripType.Enabled = enabled;
            m_labelPrinterCaliStripType.Enabled = enabled;
            m_labelPrinterCaliMeasurementDevice.Enabled = enabled;
            m_comboBoxPrinterCaliMeasurementDevice.Enabled = enabled;
            m_checkBoxPrinterCaliStrip.Enabled = enabled;
        }
       #endregion      

        #region Dispose
        /// <summary>
        /// CleanUp and disposal of the components run only when disposing is true, because they
        /// touch other managed objects.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CleanUp();

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        #endregion

        #region WindowsFormControls
        // Windows form controls

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private CheckBox m_checkBoxProofStrip;
        private System.Windows.Forms.Label m_labelProofStripMeasurementDevice;
        private System.Windows.Forms.Label m_labelProofStripType;
        private System.Windows.Forms.Label m_labelProofStripPosition;
        private System.Windows.Forms.Label m_labelPrinterCaliStripPosition;
        private System.Windows.Forms.Label m_labelPrinterCaliStripType;
        private System.Windows.Forms.Label m_labelPrinterCaliMeasurementDevice;
        private CheckBox m_checkBoxPrinterCaliStrip;
        private QUARORIO.Controls.QuarorioSeparatorComboBox m_comboBoxProofStripMeasurementDevice;
        private QUARORIO.Controls.QuarorioSeparatorComboBox m_comboBoxProofStripType;
        private QUARORIO.Controls.QuarorioSeparatorComboBox m_comboBoxProofStripPosition;
        private QUARORIO.Controls.QuarorioSeparatorComboBox m_comboBoxPrinterCaliStripPosition;
        private QUARORIO.Controls.QuarorioSeparatorComboBox m_comboBoxPrinterCaliStripType;
        private QUARORIO.Controls.QuarorioSeparatorComboBox m_comboBoxPrinterCaliMeasurementDevice;
        /// <summary>
        /// Builds the controls and applies texts, positions and sizes from the resources. Both
        /// checkboxes start checked. Only the checkbox CheckedChanged events and the Layout event
        /// are wired here; the combo events are wired in EnableControls.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkflowJobStripsControl));
            this.m_checkBoxProofStrip = new System.Windows.Forms.CheckBox();
            this.m_comboBoxProofStripMeasurementDevice = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.m_labelProofStripMeasurementDevice = new System.Windows.Forms.Label();
            this.m_labelProofStripType = new System.Windows.Forms.Label();
            this.m_comboBoxProofStripType = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.m_labelProofStripPosition = new System.Windows.Forms.Label();
            this.m_comboBoxProofStripPosition = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.m_comboBoxPrinterCaliStripPosition = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.m_labelPrinterCaliStripPosition = new System.Windows.Forms.Label();
            this.m_comboBoxPrinterCaliStripType = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.m_labelPrinterCaliStripType = new System.Windows.Forms.Label();
            this.m_labelPrinterCaliMeasurementDevice = new System.Windows.Forms.Label();
            this.m_comboBoxPrinterCaliMeasurementDevice = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.m_checkBoxPrinterCaliStrip = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // m_checkBoxProofStrip
            // 
            resources.ApplyResources(this.m_checkBoxProofStrip, "m_checkBoxProofStrip");
            this.m_checkBoxProofStrip.Checked = true;
            this.m_checkBoxProofStrip.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_checkBoxProofStrip.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.m_checkBoxProofStrip.Name = "m_checkBoxProofStrip";
            this.m_checkBoxProofStrip.UseVisualStyleBackColor = true;
            this.m_checkBoxProofStrip.CheckedChanged += new System.EventHandler(m_checkBoxProofStrip_CheckedChanged);
            // 
            // m_comboBoxProofStripMeasurementDevice
            // 
            this.m_comboBoxProofStripMeasurementDevice.AutoAdjustItemHeight = false;
            this.m_comboBoxProofStripMeasurementDevice.AutoSizeDropDownWidth = true;
            this.m_comboBoxProofStripMeasurementDevice.BackColor = Color.White;
            this.m_comboBoxProofStripMeasurementDevice.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.m_comboBoxProofStripMeasurementDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxProofStripMeasurementDevice.ForeColor = System.Drawing.Color.Black;
            this.m_comboBoxProofStripMeasurementDevice.FormattingEnabled = true;
			resources.ApplyResources(this.m_comboBoxProofStripMeasurementDevice, "m_comboBoxProofStripMeasurementDevice");
            this.m_comboBoxProofStripMeasurementDevice.Name = "m_comboBoxProofStripMeasurementDevice";
            this.m_comboBoxProofStripMeasurementDevice.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.m_comboBoxProofStripMeasurementDevice.SeparatorHeight = 1;
            this.m_comboBoxProofStripMeasurementDevice.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.m_comboBoxProofStripMeasurementDevice.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.m_comboBoxProofStripMeasurementDevice.ShowToolTip = true;
            // 
            // m_labelProofStripMeasurementDevice
            // 
            resources.ApplyResources(this.m_labelProofStripMeasurementDevice, "m_labelProofStripMeasurementDevice");
            this.m_labelProofStripMeasurementDevice.Name = "m_labelProofStripMeasurementDevice";
            // 
            // m_labelProofStripType
            // 
            resources.ApplyResources(this.m_labelProofStripType, "m_labelProofStripType");
            this.m_labelProofStripType.Name = "m_labelProofStripType";
            // 
            // m_comboBoxProofStripType
            // 
            this.m_comboBoxProofStripType.AutoAdjustItemHeight = false;
            this.m_comboBoxProofStripType.AutoSizeDropDownWidth = true;
            this.m_comboBoxProofStripType.BackColor = Color.White;
            this.m_comboBoxProofStripType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.m_comboBoxProofStripType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxProofStripType.ForeColor = System.Drawing.Color.Black;
            this.m_comboBoxProofStripType.FormattingEnabled = true;
			resources.ApplyResources(this.m_comboBoxProofStripType, "m_comboBoxProofStripType");
            this.m_comboBoxProofStripType.Name = "m_comboBoxProofStripType";
            this.m_comboBoxProofStripType.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.m_comboBoxProofStripType.SeparatorHeight = 1;
            this.m_comboBoxProofStripType.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.m_comboBoxProofStripType.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.m_comboBoxProofStripType.ShowToolTip = true;
            // 
            // m_labelProofStripPosition
            // 
            resources.ApplyResources(this.m_labelProofStripPosition, "m_labelProofStripPosition");
            this.m_labelProofStripPosition.Name = "m_labelProofStripPosition";
            // 
            // m_comboBoxProofStripPosition
            // 
            this.m_comboBoxProofStripPosition.AutoAdjustItemHeight = false;
            this.m_comboBoxProofStripPosition.AutoSizeDropDownWidth = true;
            this.m_comboBoxProofStripPosition.BackColor = Color.White;
            this.m_comboBoxProofStripPosition.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.m_comboBoxProofStripPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.m_comboBoxProofStripPosition, "m_comboBoxProofStripPosition");
            this.m_comboBoxProofStripPosition.ForeColor = System.Drawing.Color.Black;
            this.m_comboBoxProofStripPosition.FormattingEnabled = true;
            this.m_comboBoxProofStripPosition.Name = "m_comboBoxProofStripPosition";
            this.m_comboBoxProofStripPosition.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.m_comboBoxProofStripPosition.SeparatorHeight = 1;
            this.m_comboBoxProofStripPosition.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.m_comboBoxProofStripPosition.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.m_comboBoxProofStripPosition.ShowToolTip = true;
            // 
            // m_comboBoxPrinterCaliStripPosition
            // 
            this.m_comboBoxPrinterCaliStripPosition.AutoAdjustItemHeight = false;
            this.m_comboBoxPrinterCaliStripPosition.AutoSizeDropDownWidth = true;
            this.m_comboBoxPrinterCaliStripPosition.BackColor = Color.White;
            this.m_comboBoxPrinterCaliStripPosition.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.m_comboBoxPrinterCaliStripPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.m_comboBoxPrinterCaliStripPosition, "m_comboBoxPrinterCaliStripPosition");
            this.m_comboBoxPrinterCaliStripPosition.ForeColor = System.Drawing.Color.Black;
            this.m_comboBoxPrinterCaliStripPosition.FormattingEnabled = true;
            this.m_comboBoxPrinterCaliStripPosition.Name = "m_comboBoxPrinterCaliStripPosition";
            this.m_comboBoxPrinterCaliStripPosition.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.m_comboBoxPrinterCaliStripPosition.SeparatorHeight = 1;
            this.m_comboBoxPrinterCaliStripPosition.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.m_comboBoxPrinterCaliStripPosition.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.m_comboBoxPrinterCaliStripPosition.ShowToolTip = true;
            // 
            // m_labelPrinterCaliStripPosition
            // 
            resources.ApplyResources(this.m_labelPrinterCaliStripPosition, "m_labelPrinterCaliStripPosition");
            this.m_labelPrinterCaliStripPosition.Name = "m_labelPrinterCaliStripPosition";
            // 
            // m_comboBoxPrinterCaliStripType
            // 
            this.m_comboBoxPrinterCaliStripType.AutoAdjustItemHeight = false;
            this.m_comboBoxPrinterCaliStripType.AutoSizeDropDownWidth = true;
            this.m_comboBoxPrinterCaliStripType.BackColor = Color.White;
            this.m_comboBoxPrinterCaliStripType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.m_comboBoxPrinterCaliStripType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxPrinterCaliStripType.ForeColor = System.Drawing.Color.Black;
            this.m_comboBoxPrinterCaliStripType.FormattingEnabled = true;
			resources.ApplyResources(this.m_comboBoxPrinterCaliStripType, "m_comboBoxPrinterCaliStripType");
            this.m_comboBoxPrinterCaliStripType.Name = "m_comboBoxPrinterCaliStripType";
            this.m_comboBoxPrinterCaliStripType.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.m_comboBoxPrinterCaliStripType.SeparatorHeight = 1;
            this.m_comboBoxPrinterCaliStripType.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.m_comboBoxPrinterCaliStripType.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.m_comboBoxPrinterCaliStripType.ShowToolTip = true;
            // 
            // m_labelPrinterCaliStripType
            // 
            resources.ApplyResources(this.m_labelPrinterCaliStripType, "m_labelPrinterCaliStripType");
            this.m_labelPrinterCaliStripType.Name = "m_labelPrinterCaliStripType";
            // 
            // m_labelPrinterCaliMeasurementDevice
            // 
            resources.ApplyResources(this.m_labelPrinterCaliMeasurementDevice, "m_labelPrinterCaliMeasurementDevice");
            this.m_labelPrinterCaliMeasurementDevice.Name = "m_labelPrinterCaliMeasurementDevice";
            // 
            // m_comboBoxPrinterCaliMeasurementDevice
            // 
            this.m_comboBoxPrinterCaliMeasurementDevice.AutoAdjustItemHeight = false;
            this.m_comboBoxPrinterCaliMeasurementDevice.AutoSizeDropDownWidth = true;
            this.m_comboBoxPrinterCaliMeasurementDevice.BackColor = Color.White;
            this.m_comboBoxPrinterCaliMeasurementDevice.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.m_comboBoxPrinterCaliMeasurementDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxPrinterCaliMeasurementDevice.ForeColor = System.Drawing.Color.Black;
            this.m_comboBoxPrinterCaliMeasurementDevice.FormattingEnabled = true;
			resources.ApplyResources(this.m_comboBoxPrinterCaliMeasurementDevice, "m_comboBoxPrinterCaliMeasurementDevice");
            this.m_comboBoxPrinterCaliMeasurementDevice.Name = "m_comboBoxPrinterCaliMeasurementDevice";
            this.m_comboBoxPrinterCaliMeasurementDevice.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.m_comboBoxPrinterCaliMeasurementDevice.SeparatorHeight = 1;
            this.m_comboBoxPrinterCaliMeasurementDevice.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.m_comboBoxPrinterCaliMeasurementDevice.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.m_comboBoxPrinterCaliMeasurementDevice.ShowToolTip = true;
            // 
            // m_checkBoxPrinterCaliStrip
            // 
			resources.ApplyResources(this.m_checkBoxPrinterCaliStrip, "m_checkBoxPrinterCaliStrip");
            this.m_checkBoxPrinterCaliStrip.Checked = true;
            this.m_checkBoxPrinterCaliStrip.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_checkBoxPrinterCaliStrip.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.m_checkBoxPrinterCaliStrip.Name = "m_checkBoxPrinterCaliStrip";
            this.m_checkBoxPrinterCaliStrip.UseVisualStyleBackColor = true;
            this.m_checkBoxPrinterCaliStrip.CheckedChanged += new System.EventHandler(this.m_checkBoxPrinterCaliStrip_CheckedChanged);
            // 
            // WorkflowJobStripsControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
            this.BackColor = Color.Silver;
            this.Controls.Add(this.m_comboBoxPrinterCaliStripPosition);
            this.Controls.Add(this.m_labelPrinterCaliStripPosition);
            this.Controls.Add(this.m_comboBoxPrinterCaliStripType);
            this.Controls.Add(this.m_labelPrinterCaliStripType);
            this.Controls.Add(this.m_labelPrinterCaliMeasurementDevice);
            this.Controls.Add(this.m_comboBoxPrinterCaliMeasurementDevice);
            this.Controls.Add(this.m_checkBoxPrinterCaliStrip);
            this.Controls.Add(this.m_comboBoxProofStripPosition);
            this.Controls.Add(this.m_labelProofStripPosition);
            this.Controls.Add(this.m_comboBoxProofStripType);
            this.Controls.Add(this.m_labelProofStripType);
            this.Controls.Add(this.m_labelProofStripMeasurementDevice);
            this.Controls.Add(this.m_comboBoxProofStripMeasurementDevice);
		    this.Controls.Add(this.m_checkBoxProofStrip);
            this.Name = "WorkflowJobStripsControl";
            this.Layout += new System.Windows.Forms.LayoutEventHandler(OnLayoutChanged);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
