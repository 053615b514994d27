/*
 * Provides a setup panel for two strips: for each, the user chooses whether it is on, its
 * measurement device, its strip type and its position, and every choice is applied to all strips
 * of the current selection at once. One of the Init overloads stores the system, the bundler used
 * for transactions and, for jobs, the embedded flag; BaseInitialization then binds each combo to
 * the lists of one StripComboController per strip. Each new selection goes through
 * RefreshControls, which splits the selected strip pairs into two lists, refills the controllers,
 * and either shows the shared values or disables the panel. The change handlers write user choices
 * back to those lists inside a transaction from BeginTransaction and report usage events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BasicTools.Logging;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Definitions;
using QUARORIO.CP.Revulytics;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTools.Controls.Properties;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Transactions;
using QUARORIO.CPTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Controls;
using QUARORIO.Types;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;
using ControlResources = QUARORIO.CPTools.Controls.Properties.Resources;

namespace QUARORIO.CP.ImageAddOns.Strip
{
    /// <summary>
    /// Implements the user control for JobCache.Strips (Strip Setup)
    /// </summary>
    public class StripControl : UserControl
    {
        /// <summary>
        /// Assigned in BaseInitialization and null until then. It supplies the measurement device
        /// pool and the usage tracking that the handlers use.
        /// </summary>
        private ICPSystem m_cpSystem;
        /// <summary>
        /// One controller per strip. It owns the lists bound as DataSource of that strip's three
        /// combos, and CleanUp disposes it after those bindings are removed.
        /// </summary>
        private StripComboController m_strip1CombosController = new StripComboController();
        private StripComboController m_strip2CombosController = new StripComboController();
        /// <summary>
        /// Holds the first strip (index 0) of every selected entry; m_strip2strips holds the second
        /// (index 1). RefreshControls replaces these lists, and each change handler writes to every
        /// strip in them.
        /// </summary>
        private IList<IStrip> m_strip1strips = new List<IStrip>();
        private IList<IStrip> m_strip2strips = new List<IStrip>();
        /// <summary>
        /// Read only by RefreshControls. Changing it does not redraw the panel until the next
        /// refresh.
        /// </summary>
        private bool _readOnly;
        /// <summary>
        /// Set only by the job overload of Init. The workflow overload leaves it at its current
        /// value, which is false for a new control.
        /// </summary>
        private bool _isEmbedded;

        /// <summary>
        /// Disposed in Dispose only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Each strip has a checkbox plus a device, a type and a position combo, each combo with
        /// its own label. The type combos are tree combos that can nest items one level; the other
        /// combos are separator combos.
        /// </summary>
        private QUARORIO.Controls.QuarorioSeparatorComboBox m_comboBoxStrip1Position;
        private System.Windows.Forms.Label m_labelStrip1Position;
        private QUARORIO.Controls.QuarorioComboBoxTree m_comboBoxStrip1Type;
        private System.Windows.Forms.Label m_labelStrip1Type;
        private System.Windows.Forms.Label m_labelStrip1MeasurementDevice;
        private QUARORIO.Controls.QuarorioSeparatorComboBox m_comboBoxStrip1MeasurementDevice;
        private System.Windows.Forms.CheckBox m_checkBoxStrip1;
        private QUARORIO.Controls.QuarorioSeparatorComboBox m_comboBoxStrip2Position;
        private System.Windows.Forms.Label m_labelStrip2Position;
        private QUARORIO.Controls.QuarorioComboBoxTree m_comboBoxStrip2StripType;
        private System.Windows.Forms.Label m_labelStrip2StripType;
        private System.Windows.Forms.Label m_labelStrip2MeasurementDevice;
        private QUARORIO.Controls.QuarorioSeparatorComboBox m_comboBoxStrip2MeasurementDevice;
        private System.Windows.Forms.CheckBox m_checkBoxStrip2;

        /// <summary>
        /// Payload sent to usage statistics for each strip change. StripNo is 1 or 2.
        /// IsEnabledChanged marks a checkbox change and IsStripChanged marks a strip type change.
        /// </summary>
        protected class StripInfo
            {
                public bool IsEnabledChanged;
                public bool IsStripChanged;
                public bool Enabled;
                public string StripName;
                public string StripType;
                public int StripNo;
            }
        /// <summary>
        /// After construction the combos are unbound and the strip lists are empty. Init must run
        /// before RefreshControls can fill anything.
        /// </summary>
        public StripControl()
        {
            InitializeComponent();
            // The clone is taken after InitializeComponent, so it captures the font as it stands
            // once the designer resources for "$this" have been applied. ShouldSerializeFont and
            // ResetFont compare against and restore this captured font.
            _defaultFont = (Font)Font.Clone();
        }

        private readonly Font _defaultFont;

        /// <summary>
        /// The combo data sources are detached before the controllers that own those lists are
        /// disposed, so that the combos do not keep referring to disposed data.
        /// </summary>
        protected void CleanUp()
        {
			m_comboBoxStrip1MeasurementDevice.DataSource = null;
            m_comboBoxStrip1Type.DataSource = null;
            m_comboBoxStrip1Position.DataSource = null;
            m_comboBoxStrip2MeasurementDevice.DataSource = null;
            m_comboBoxStrip2StripType.DataSource = null;
            m_comboBoxStrip2Position.DataSource = null;

            m_strip1CombosController.Dispose();
            m_strip2CombosController.Dispose();

            // The captured font is a clone that this control owns, so it is released here together
            // with the controllers.
            _defaultFont.Dispose();
        }

        /// <summary>
        /// Passes straight through to the base property. It is declared here so that the
        /// ShouldSerializeFont and ResetFont pair below applies to it.
        /// </summary>
        public override Font Font { get => base.Font; set => base.Font = value; }

        /// <summary>
        /// The Font is serialized by the designer only when it differs from the font captured at
        /// construction time.
        /// </summary>
        private bool ShouldSerializeFont() { return !Font.Equals(_defaultFont); }

        /// <summary>
        /// Assigns the captured Font object itself rather than a new copy.
        /// </summary>
        public override void ResetFont() { Font = _defaultFont; }

        /// <summary>
        /// Only decides whether RefreshControls clears the combos of a strip that is switched off.
        /// </summary>
        public bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; }
        }

        /// <summary>
        /// For rerun, these strips are assigned by strips from previous run
        /// </summary>
        public IList<IList<IStrip>> ExtractedStrips
        {
            get { return _extractedStrips; }
            set { _extractedStrips = value; }
        }

        /// <summary>
        /// Both controllers receive the same list reference, so a later change to that list is seen
        /// by both.
        /// </summary>
        public List<MeasurementDeviceType> PrinterMeasDevList
        {
            set
            {
                m_strip1CombosController.PrinterMeasDevList = value;
                m_strip2CombosController.PrinterMeasDevList = value;
            }
        }

        #region Quality Control integration

        /// <summary>
        /// Set from a job dialog. _bundler2 is set from a workflow dialog. Neither field is ever
        /// cleared, and BeginTransaction prefers this one when both are present.
        /// </summary>
        private IBundler<IJobElement> _bundler1;
        private IBundler<IWorkflowElement> _bundler2;
        private IList<IList<IStrip>> _extractedStrips;

        /// <summary>
        /// The workflow overload does not touch ExtractedStrips or _isEmbedded. With a null
        /// dialogController no bundler is stored, so changes made through this control run without
        /// a transaction unless the other overload stored one.
        /// </summary>
        public void Init(ICPSystem cpSystem, List<MeasurementDeviceType> printerMeasDevList, IDialogController<IWorkflowElement> dialogController)
        {
            if (dialogController != null)
            {
                _bundler2 = dialogController.Bundler;
            }
            BaseInitialization(cpSystem, printerMeasDevList);
        }

        /// <summary>
        /// The job overload also records whether the job is embedded, and this must be set before
        /// BaseInitialization passes it to the combo controllers.
        /// dialogController.SelectionProvider.DataRoot is expected to be an IJob.
        /// </summary>
        public void Init(ICPSystem cpSystem, List<MeasurementDeviceType> printerMeasDevList, IDialogController<IJobElement> dialogController,
            IList<IList<IStrip>> extractedStrips)
        {
            // The caller's list reference is stored as given.
            ExtractedStrips = extractedStrips;
            if (dialogController != null)
            {
                var job = dialogController.SelectionProvider.DataRoot as IJob;
                _isEmbedded = job.IsEmbedded;
                _bundler1 = dialogController.Bundler;
            }
            BaseInitialization(cpSystem, printerMeasDevList);
        }

        #endregion Quality Control integration

        /// <summary>
        /// Binds each combo to its controller's lists and attaches the change handlers. Call this
        /// only once per instance, because each call attaches the handlers again and would make
        /// every change fire twice.
        /// </summary>
        private void BaseInitialization(ICPSystem cpSystem, List<MeasurementDeviceType> printerMeasDevList)
        {
            // The system is stored before the controllers are initialized, because RefreshControls
            // and the handlers read it through this field.
            m_cpSystem = cpSystem;
            m_strip1CombosController.Init(cpSystem, _isEmbedded);
            m_strip2CombosController.Init(cpSystem, _isEmbedded);

            // Both controllers get the same list reference; this repeats what the
            // PrinterMeasDevList setter does.
            m_strip1CombosController.PrinterMeasDevList = printerMeasDevList;

            m_strip2CombosController.PrinterMeasDevList = printerMeasDevList;


			#region Strip 1 combos init

			// Each combo is bound to its controller's list, and its display and value members come
			// from static member names shared by both controllers. The handler is attached after
			// the binding, so any selection change raised while binding happens before the handler
			// can write to the strips.
			m_comboBoxStrip1MeasurementDevice.DataSource = m_strip1CombosController.MeasurementDevices;
			m_comboBoxStrip1MeasurementDevice.DisplayMember = StripComboController.MeasurementDeviceDisplayMember;
			m_comboBoxStrip1MeasurementDevice.ValueMember = StripComboController.MeasurementDeviceValueMember;
			m_comboBoxStrip1MeasurementDevice.SelectedValueChanged += m_comboBoxStrip1MeasurementDevice_SelectedValueChanged;

			m_comboBoxStrip1Type.DataSource = m_strip1CombosController.TheStripItem;
			m_comboBoxStrip1Type.DisplayMember = StripComboController.StripNameDisplayMember;
			m_comboBoxStrip1Type.ValueMember = StripComboController.StripNameValueMember;
			m_comboBoxStrip1Type.SelectedValueChanged += m_comboBoxStrip1Type_SelectedValueChanged;


			m_comboBoxStrip1Position.DataSource = m_strip1CombosController.StripPosition;
			m_comboBoxStrip1Position.DisplayMember = StripComboController.StripPositionDisplayMember;
			m_comboBoxStrip1Position.ValueMember = StripComboController.StripPositionValueMember;
			m_comboBoxStrip1Position.SelectedValueChanged += m_comboBoxStrip1Position_SelectedValueChanged;

			#endregion Strip 1 combos init

			#region Strip 2 combos init

			// Strip 2 is bound exactly like strip 1, but to the second controller's lists and
			// handlers.
			m_comboBoxStrip2MeasurementDevice.DataSource = m_strip2CombosController.MeasurementDevices;
			m_comboBoxStrip2MeasurementDevice.DisplayMember = StripComboController.MeasurementDeviceDisplayMember;
			m_comboBoxStrip2MeasurementDevice.ValueMember = StripComboController.MeasurementDeviceValueMember;
			m_comboBoxStrip2MeasurementDevice.SelectedValueChanged += m_comboBoxStrip2MeasurementDevice_SelectedValueChanged;

			m_comboBoxStrip2StripType.DataSource = m_strip2CombosController.TheStripItem;
			m_comboBoxStrip2StripType.DisplayMember = StripComboController.StripNameDisplayMember;
			m_comboBoxStrip2StripType.ValueMember = StripComboController.StripNameValueMember;
			m_comboBoxStrip2StripType.SelectedValueChanged += m_comboBoxStrip2Type_SelectedValueChanged;

			m_comboBoxStrip2Position.DataSource = m_strip2CombosController.StripPosition;
			m_comboBoxStrip2Position.DisplayMember = StripComboController.StripPositionDisplayMember;
			m_comboBoxStrip2Position.ValueMember = StripComboController.StripPositionValueMember;
			m_comboBoxStrip2Position.SelectedValueChanged += m_comboBoxStrip2Position_SelectedValueChanged;

			#endregion Strip 2 combos init
		}

        /// <summary>
        /// Takes the shape of an event handler, so it can be attached directly to an event that
        /// carries StripEventArgs. It must run after Init, because it uses m_cpSystem and the bound
        /// combos.
        /// </summary>
        public void RefreshControls(object sender, StripEventArgs e)
        {
            try
            {
                // The standard, profile type and proof type are given to both controllers before
                // any fill call, so the lists are built for the current settings.
                m_strip1CombosController.StandardId = e.StandardId;
                m_strip2CombosController.StandardId = e.StandardId;

                m_strip1CombosController.ProfileType = e.ProfileType;
                m_strip2CombosController.ProfileType = e.ProfileType;

                m_strip1CombosController.ProofType = e.ProofType;
                m_strip2CombosController.ProofType = e.ProofType;

			}
			catch (Exception ex)
            {
                // If assigning the settings fails, the method returns before the handlers are
                // detached, so the combos and strip lists stay as they were.
                Logging.LogException(ex);
                return;
            }
             
            try
            {
                // All change handlers are detached while the combos are refilled and preselected,
                // so that showing existing values does not write them back into the strips or open
                // transactions and usage events. The finally block reattaches them on every exit
                // path, including the early return for an empty selection.
                m_comboBoxStrip1MeasurementDevice.SelectedValueChanged -= m_comboBoxStrip1MeasurementDevice_SelectedValueChanged;
                m_comboBoxStrip1Type.SelectedValueChanged -= m_comboBoxStrip1Type_SelectedValueChanged;
                m_comboBoxStrip1Position.SelectedValueChanged -= m_comboBoxStrip1Position_SelectedValueChanged;
                m_comboBoxStrip2Position.SelectedValueChanged -= m_comboBoxStrip2Position_SelectedValueChanged;
                m_comboBoxStrip2StripType.SelectedValueChanged -= m_comboBoxStrip2Type_SelectedValueChanged;
                m_comboBoxStrip2MeasurementDevice.SelectedValueChanged -= m_comboBoxStrip2MeasurementDevice_SelectedValueChanged;
                m_checkBoxStrip1.CheckedChanged -= m_checkBoxStrip1_CheckedChanged;
                m_checkBoxStrip2.CheckedChanged -= m_checkBoxStrip2_CheckedChanged;
                

                // For embedded jobs the device list comes from the system pool instead, keeping
                // only the first device name seen for each device type, so duplicate types appear
                // once.
                if (_isEmbedded)
                {
                    // For example, two pool devices of the same type named A and then B keep only
                    // A, in the order the pool's Values are enumerated.
                    var devices = new Dictionary<MeasurementDeviceType, string>();
                    foreach (var item in m_cpSystem.SystemPools.MeasurementDevicePool.GetAllMeasurementDevices().Values)
                    {
                        if (!devices.ContainsKey(item.DevType))
                        {
                            devices.Add(item.DevType, item.Name);
                        }
                    }

                    // Both controllers receive the same dictionary instance.
                    m_strip1CombosController.MeasurementDeviceCollection = devices;
                    m_strip2CombosController.MeasurementDeviceCollection = devices;
                }

                // With no strips selected the whole panel is disabled; the early return still runs
                // the finally block, so the handlers are reattached.
                if (e.Strips == null || e.Strips.Count == 0)
                {
                    // Disabling the UserControl disables all its child controls. m_strip1strips
                    // and m_strip2strips are not replaced in this case.
                    Enabled = false;
                    return;
                }

                // The pairs are collected into new lists first and stored in the fields only after
                // the loop, so an entry that throws leaves the previous strip lists in the fields.
                var tempStrip1strips = new List<IStrip>();
                var tempStrip2strips = new List<IStrip>();

                foreach (var strip in e.Strips)
                {
                    // Each entry of e.Strips is expected to hold strip 1 at index 0 and strip 2 at
                    // index 1; an entry with fewer than two strips throws and is caught below,
                    // leaving the panel unchanged.
                    tempStrip1strips.Add(strip[0]);
                    tempStrip2strips.Add(strip[1]);
                }

                lock (m_strip1strips)
                {
                    m_strip1strips = tempStrip1strips;
                }

                lock (m_strip2strips)
                {
                    m_strip2strips = tempStrip2strips;
                }

                // The combos are filled from the first strip's measurement device only; this is
                // enough because the panel is only enabled below when every selected strip has the
                // same device.
                m_strip1CombosController.FillMeasurementDevicesCombo(tempStrip1strips[0].MeasurementDevice);
                // These fill calls run while the handlers are detached, so any selection change
                // they cause in the bound combos does not reach the strips.
                m_strip1CombosController.FillStripTypeCombo(tempStrip1strips[0].MeasurementDevice);

                // An item with an empty ID at index 0 is the image default entry; the item after
                // it is drawn as a separator so it stands apart from the real strip types.
                if (m_comboBoxStrip1Type.Items.Count > 1 && m_comboBoxStrip1Type.Items[0].ID == Guid.Empty)
                {
                    m_comboBoxStrip1Type.Items[1].Separator = true;
                }

                m_strip1CombosController.FillStripPositionCombo(tempStrip1strips[0].MeasurementDevice);

                m_strip2CombosController.FillMeasurementDevicesCombo(tempStrip2strips[0].MeasurementDevice);
                m_strip2CombosController.FillStripTypeCombo(tempStrip2strips[0].MeasurementDevice);

                if (m_comboBoxStrip2StripType.Items.Count > 1 && m_comboBoxStrip2StripType.Items[0].ID == Guid.Empty)
                {
                    m_comboBoxStrip2StripType.Items[1].Separator = true;
                }

                m_strip2CombosController.FillStripPositionCombo(tempStrip2strips[0].MeasurementDevice);

                // With one selected entry the comparison block is skipped and both flags stay
                // true.
                var strip1TheSame = true;
                var strip2TheSame = true;

                // Each strip is compared with the one before it, so when the loop ends with no
                // mismatch all strips share the same enable state, name, device and position. For
                // example, with three jobs whose strip 1 positions are A, A, B, the third
                // comparison fails and the panel is disabled.
                if (e.Strips.Count > 1)
                {
                    // The loop starts by comparing the first strip with itself, which always
                    // matches.
                    IStrip tempStrip = tempStrip1strips[0];

                    foreach (var strip in tempStrip1strips)
                    {
                        if (strip.Enable != tempStrip.Enable || strip.Name != tempStrip.Name
                            || strip.MeasurementDevice != tempStrip.MeasurementDevice
                            || strip.Position != tempStrip.Position)
                        {
                            strip1TheSame = false;
                            break;
                        }
                        // Equality is transitive, so a chain of matching neighbours means every
                        // strip matches the first one.
                        tempStrip = strip;
                    }

                    tempStrip = tempStrip2strips[0];

                    foreach (var strip in tempStrip2strips)
                    {
                        if (strip.Enable != tempStrip.Enable || strip.Name != tempStrip.Name
                            || strip.MeasurementDevice != tempStrip.MeasurementDevice
                            || strip.Position != tempStrip.Position)
                        {
                            strip2TheSame = false;
                            break;
                        }
                        tempStrip = strip;
                    }
                }

                // Mixed settings across the selection cannot be shown in a single set of combos,
                // so the panel is disabled and the type combos are cleared instead of showing one
                // job's values.
                if (!strip2TheSame || !strip1TheSame)
                {
                    Enabled = false;
                    m_comboBoxStrip1Type.SelectedItem = null;
                    m_comboBoxStrip2StripType.SelectedItem = null;
                }
                else
                {
                    // Re-enables the panel, which an earlier refresh may have disabled.
                    Enabled = true;
                    // The checkbox handler is detached here, so EnableStrip1 is called directly to
                    // match the combos' enabled state to the stored choice.
                    m_checkBoxStrip1.Checked = tempStrip1strips[0].UserEnabledStrip;
                    EnableStrip1(m_checkBoxStrip1.Checked);

                    // In read-only mode the settings of a strip that is switched off are hidden by
                    // clearing its combos; in edit mode they are always shown so the user can
                    // prepare them before switching the strip on.
                    if (!_readOnly || m_checkBoxStrip1.Checked)
                    {
                        // The device is selected by its value, the Guid stored on the strip.
                        m_comboBoxStrip1MeasurementDevice.SelectedValue = tempStrip1strips[0].MeasurementDevice;

                        // An image default strip has no strip type ID of its own, so it is shown
                        // through a display text built from the strip name, or from the localized
                        // "None" text when no standard is set or the device has no default strip.
                        if (tempStrip1strips[0].StripDefaultType == StripDefaultType.Image)
                        {
                            if (!m_strip1CombosController.StandardId.Equals(Guid.Empty)
                                && m_strip1CombosController.HasDefaultStrip(tempStrip1strips[0].MeasurementDevice))
                            {
                                // The item is built from display text only, so it has no strip
                                // type ID.
                                var defaultImageStripItem = new ComboTreeItem(
                                        String.Format(ControlResources.StripDefaultType_ImageStrip, tempStrip1strips[0].Name)
                                    );
                                m_comboBoxStrip1Type.SelectedItem = defaultImageStripItem;
                            }
                            else
                            {
                                var defaultImageStripItem = new ComboTreeItem(
                                        String.Format(ControlResources.StripDefaultType_ImageStrip, Resources.None)
                                    );
                                // The "None" image entry is inserted at the top only once, so
                                // repeated refreshes do not add duplicates.
                                if (!m_comboBoxStrip1Type.Items.Contains(defaultImageStripItem))
                                {
                                    m_comboBoxStrip1Type.Items.Insert(0, defaultImageStripItem);
                                }
                                m_comboBoxStrip1Type.SelectedItem = defaultImageStripItem;
                            }
                        }
                        else
                        {
                            // The name check only reaches one level below the top items. A strip
                            // type nested deeper is not selected even when it exists.
                            var node = new ComboTreeItem(tempStrip1strips[0].StripTypeID, tempStrip1strips[0].Name);

                            // The stored strip type is selected only when its name appears at the
                            // top level or one level down in the tree; otherwise the combo keeps
                            // whatever selection it had.
                            if (m_comboBoxStrip1Type.Items.ContainsKey(node.Name) ||
                                m_comboBoxStrip1Type.Items.Where(item => item.Items != null && item.Items.ContainsKey(node.Name)).ToList().Count > 0)
                            {
                                m_comboBoxStrip1Type.SelectedItem = node;
                            }
                        }

                        // The position is set in both the image default branch and the regular
                        // branch.
                        m_comboBoxStrip1Position.SelectedValue = tempStrip1strips[0].Position;
                    }
                    else
                    {
                        // Clearing these selections writes nothing to the strips: the handlers are
                        // detached, and they also return on a null selection.
                        m_comboBoxStrip1MeasurementDevice.SelectedItem = null;
                        m_comboBoxStrip1Type.SelectedItem = null;
                        m_comboBoxStrip1Position.SelectedItem = null;
                    }

                    // Strip 2 is read from the same first entry and follows the same order:
                    // checkbox, enable state, then device, type and position.
                    m_checkBoxStrip2.Checked = tempStrip2strips[0].UserEnabledStrip;
                    EnableStrip2(m_checkBoxStrip2.Checked);

                    // Same display rules as for strip 1: in read-only mode a switched-off strip
                    // shows empty combos.
                    if (!_readOnly || m_checkBoxStrip2.Checked)
                    {
                        m_comboBoxStrip2MeasurementDevice.SelectedValue = tempStrip2strips[0].MeasurementDevice;

                        if (tempStrip2strips[0].StripDefaultType == StripDefaultType.Image)
                        {
                            if (!m_strip2CombosController.StandardId.Equals(Guid.Empty)
                                && m_strip2CombosController.HasDefaultStrip(tempStrip2strips[0].MeasurementDevice))
                            {
                                var defaultImageStripItem = new ComboTreeItem(
                                        String.Format(ControlResources.StripDefaultType_ImageStrip, tempStrip2strips[0].Name)
                                    );
                                m_comboBoxStrip2StripType.SelectedItem = defaultImageStripItem;
                            }
                            else
                            {
                                var defaultImageStripItem = new ComboTreeItem(
                                        String.Format(ControlResources.StripDefaultType_ImageStrip, Resources.None)
                                    );

                                if (!m_comboBoxStrip2StripType.Items.Contains(defaultImageStripItem))
                                {
                                    m_comboBoxStrip2StripType.Items.Insert(0, defaultImageStripItem);
                                }

                                m_comboBoxStrip2StripType.SelectedItem = defaultImageStripItem;
                            }
                        }
                        else
                        {
                            var node = new ComboTreeItem(tempStrip2strips[0].StripTypeID, tempStrip2strips[0].Name);

                            if (m_comboBoxStrip2StripType.Items.ContainsKey(node.Name) ||
                                m_comboBoxStrip2StripType.Items.Where(item => item.Items != null && item.Items.ContainsKey(node.Name)).ToList().Count > 0)
                            {
                                m_comboBoxStrip2StripType.SelectedItem = node;
                            }
                        }

                        m_comboBoxStrip2Position.SelectedValue = tempStrip2strips[0].Position;
                    }
                    else
                    {
                        m_comboBoxStrip2MeasurementDevice.SelectedItem = null;
                        m_comboBoxStrip2StripType.SelectedItem = null;
                        m_comboBoxStrip2Position.SelectedItem = null;
                    }
                }
            }
            catch (Exception exc)
            {
                // After a failure the panel keeps whatever enabled state and selections it had
                // reached, and the finally block still reattaches the handlers.
                Logging.LogException(exc);
                return;
            }
            finally
            {
                // Removing a handler that is not attached does nothing in .NET, so this pairing
                // leaves each handler attached once. That holds both when RefreshControls runs
                // before BaseInitialization and when it runs after it.
                m_comboBoxStrip1MeasurementDevice.SelectedValueChanged += m_comboBoxStrip1MeasurementDevice_SelectedValueChanged;
                m_comboBoxStrip1Type.SelectedValueChanged += m_comboBoxStrip1Type_SelectedValueChanged;
                m_comboBoxStrip1Position.SelectedValueChanged += m_comboBoxStrip1Position_SelectedValueChanged;
                m_comboBoxStrip2Position.SelectedValueChanged += m_comboBoxStrip2Position_SelectedValueChanged;
                m_comboBoxStrip2StripType.SelectedValueChanged += m_comboBoxStrip2Type_SelectedValueChanged;
                m_comboBoxStrip2MeasurementDevice.SelectedValueChanged += m_comboBoxStrip2MeasurementDevice_SelectedValueChanged;
                m_checkBoxStrip1.CheckedChanged += m_checkBoxStrip1_CheckedChanged;
                m_checkBoxStrip2.CheckedChanged += m_checkBoxStrip2_CheckedChanged;
            }
        }


        /// <summary>
        /// Applies the checkbox state to every selected strip inside one transaction, so the change
        /// forms a single undoable step. A usage event is sent for each strip; a failure while
        /// tracking is logged and does not stop the strip from being updated.
        /// </summary>
        private void m_checkBoxStrip1_CheckedChanged(object sender, EventArgs e)
        {
            // The controls are enabled or disabled before the strips are touched, so the UI
            // follows the checkbox even if the update below fails.
            EnableStrip1(m_checkBoxStrip1.Checked);
            try
            {
                lock (m_strip1strips)
                {
                    // The using block disposes the transaction after every strip in the list has
                    // been written.
                    using (BeginTransaction("StripControl1Checked"))
                    {
                        // The checkbox state is read once, so every strip gets the same value even
                        // if the checkbox changes during the loop.
                        bool enabled = m_checkBoxStrip1.Checked;
                        foreach (IStrip strip in m_strip1strips)
                        {
                            try
                            {
                                StripInfo info = new StripInfo
                                {
                                    IsEnabledChanged = true,
                                    StripNo = 1,
                                    Enabled = enabled,
                                    StripName = strip.Name,
                                    StripType = strip.TypeOfStripProcessing.ToString()
                                };

                                this.m_cpSystem.Revulytics.TrackEvent(EventGroup.RightPanel, EventName.StripChanged,
                                    info);
                            }
                            catch (Exception exception)
                            {
                                Logging.LogException(exception);
                            }

                            // UserEnabledStrip records the user's choice, and RefreshControls
                            // reads it back to set the checkbox.
                            strip.UserEnabledStrip = enabled;
                            // Enable is set to the same value as UserEnabledStrip. RefreshControls
                            // compares Enable when it checks whether the selection matches.
                            strip.Enable = enabled;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Mirrors the strip 1 handler for m_strip2strips, with StripNo 2 in the usage event.
        /// </summary>
        private void m_checkBoxStrip2_CheckedChanged(object sender, EventArgs e)
        {
            // Enables or disables strip 2's labels and combos before its strips are updated.
            EnableStrip2(m_checkBoxStrip2.Checked);
            try
            {
                lock (m_strip2strips)
                {
                    using (BeginTransaction("StripControl2Checked"))
                    {
                        bool enabled = m_checkBoxStrip2.Checked;
                        foreach (IStrip strip in m_strip2strips)
                        {
                            try
                            {
                                StripInfo info = new StripInfo
                                {
                                    IsEnabledChanged = true,
                                    StripNo = 2,
                                    Enabled = enabled,
                                    StripName = strip.Name,
                                    StripType = strip.TypeOfStripProcessing.ToString()
                                };

                                this.m_cpSystem.Revulytics.TrackEvent(EventGroup.RightPanel, EventName.StripChanged,
                                    info);
                            }
                            catch (Exception exception)
                            {
                                Logging.LogException(exception);
                            }
                            // As with strip 1, both the user choice and the active flag are set to
                            // the same value.
                            strip.UserEnabledStrip = enabled;
                            strip.Enable = enabled;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// A null value occurs when the selection is cleared, for example by RefreshControls, and
        /// must not be written to the strips.
        /// </summary>
        private void m_comboBoxStrip1MeasurementDevice_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_comboBoxStrip1MeasurementDevice.SelectedValue == null)
            {
                return;
            }
            try
            {
                lock (m_strip1strips)
                {
                    // The internal-measurement flag is looked up once from the device pool and
                    // stored together with the device ID, so both values stay consistent on every
                    // strip.
                    var internalMeasurement = m_cpSystem.SystemPools.MeasurementDevicePool.IsInternalMeasurementDevice(
                                (Guid)m_comboBoxStrip1MeasurementDevice.SelectedValue
                            );

                    // The selected value is cast to Guid, so the value member must yield a Guid.
                    // If the cast fails, the exception is caught and no strip is written.
                    Guid measurementDevice = (Guid)m_comboBoxStrip1MeasurementDevice.SelectedValue;

                    // Assigning the device to all strips inside one transaction makes the whole
                    // selection change as a single step.
                    using (BeginTransaction("Strip1MeasurementDevice"))
                    {
                        foreach (IStrip strip in m_strip1strips)
                        {
                            // The internal flag is set before the device on each strip.
                            strip.MeasureInternal = internalMeasurement;
                            strip.MeasurementDevice = measurementDevice;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The strips are copied under the lock, and UpdateStrips then works on that snapshot, so a
        /// refresh that swaps the list mid-update cannot change the set being updated.
        /// </summary>
        private void m_comboBoxStrip1Type_SelectedValueChanged(object sender, EventArgs e)
        {
            // The type combo is checked on SelectedItem rather than SelectedValue, because the ID
            // and text are read from the item itself.
            if (m_comboBoxStrip1Type.SelectedItem != null)
            {
                try
                {
                    // An empty ID here selects the image default path in UpdateStrips.
                    Guid aTypeID = m_comboBoxStrip1Type.SelectedItem.ID;
                    string aTypeSelectedName = m_comboBoxStrip1Type.SelectedItem.Text;

                    using (BeginTransaction("StripControl1"))
                    {
                        IStrip[] copy;
                        lock (m_strip1strips)
                        {
                            copy = m_strip1strips.ToArray();
                        }
                        // Passes strip number 1 so the usage events name the first strip.
                        UpdateStrips(aTypeID, aTypeSelectedName, copy, 1);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Writes the chosen position to every strip 1 in one transaction. A null selection, as set
        /// by RefreshControls, is ignored.
        /// </summary>
        private void m_comboBoxStrip1Position_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_comboBoxStrip1Position.SelectedValue == null)
            {
                return;
            }
            try
            {
                lock (m_strip1strips)
                {
                    // The selected value is unboxed to LabelStripPosition, so the position list's
                    // value member must hold that type. A failed cast is caught and nothing is
                    // written.
                    LabelStripPosition position = (LabelStripPosition) m_comboBoxStrip1Position.SelectedValue;

                    using (BeginTransaction("Strip1Position"))
                    {
                        foreach (IStrip strip in m_strip1strips)
                        {
                            strip.Position = position;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Mirrors the strip 1 device handler for m_strip2strips, including the lookup of the
        /// internal flag from the device pool.
        /// </summary>
        private void m_comboBoxStrip2MeasurementDevice_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_comboBoxStrip2MeasurementDevice.SelectedValue == null)
            {
                return;
            }
            try
            {
                lock (m_strip2strips)
                {
                    var internalMeasurement = m_cpSystem.SystemPools.MeasurementDevicePool.IsInternalMeasurementDevice(
                                (Guid)m_comboBoxStrip2MeasurementDevice.SelectedValue
                            );

                    Guid measurementDevice = (Guid)m_comboBoxStrip2MeasurementDevice.SelectedValue;

                    using (BeginTransaction("Strip2MeasurementDevice"))
                    {
                        foreach (IStrip strip in m_strip2strips)
                        {
                            strip.MeasureInternal = internalMeasurement;
                            strip.MeasurementDevice = measurementDevice;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Mirrors the strip 1 type handler: it takes a snapshot of m_strip2strips and passes strip
        /// number 2 to UpdateStrips.
        /// </summary>
        private void m_comboBoxStrip2Type_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_comboBoxStrip2StripType.SelectedItem != null)
            {
                try
                {
                    Guid aTypeID = m_comboBoxStrip2StripType.SelectedItem.ID;
                    string aTypeSelectedName = m_comboBoxStrip2StripType.SelectedItem.Text;

                    using (BeginTransaction("StripControl2"))
                    {
                        IStrip[] copy;
                        lock (m_strip2strips)
                        {
                            copy = m_strip2strips.ToArray();
                        }
                        UpdateStrips(aTypeID, aTypeSelectedName, copy, 2);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Mirrors the strip 1 position handler for m_strip2strips.
        /// </summary>
        private void m_comboBoxStrip2Position_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_comboBoxStrip2Position.SelectedValue == null)
            {
                return;
            }
            try
            {
                lock (m_strip2strips)
                {
                    LabelStripPosition position = (LabelStripPosition)m_comboBoxStrip2Position.SelectedValue;

                    using (BeginTransaction("Strip2Position"))
                    {
                        foreach (IStrip strip in m_strip2strips)
                        {
                            strip.Position = position;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes the chosen strip type to each strip and sends one usage event per strip. An empty
        /// type ID marks the image default entry and sets StripDefaultType.Image; any other ID sets
        /// Normal. Name and type ID are assigned only when they differ from the stored values.
        /// </summary>
        private void UpdateStrips(Guid stripTypeId, string selectedName, IStrip[] strips, int stripNo)
        {
            // Each strip gets its default type, name and type ID before its usage event is built,
            // so the event reports the strip's updated state.
            foreach (IStrip strip in strips)
            {
                if (stripTypeId == Guid.Empty)
                {
                    strip.StripDefaultType = StripDefaultType.Image;
                }
                else
                {
                    strip.StripDefaultType = StripDefaultType.Regular;
                }

                // For the image default entry, with ID Guid.Empty, each strip's Name becomes the
                // entry's display text and its StripTypeID becomes Guid.Empty.
                if (strip.Name != selectedName)
                {
                    strip.Name = selectedName;
                }

                // A strip that already holds this ID receives no assignment.
                if (strip.StripTypeID != stripTypeId)
                {
                    strip.StripTypeID = stripTypeId;
                }

                // A failure in usage tracking is logged and does not interrupt the loop, so the
                // remaining strips are still updated.
                try
                {
                    var info = new StripInfo
                    {
                        IsStripChanged = true,
                        StripNo = stripNo,
                        Enabled = strip.Enable,
                        StripName = selectedName,
                        StripType = strip.TypeOfStripProcessing.ToString()
                    };

                    this.m_cpSystem.Revulytics.TrackEvent(EventGroup.RightPanel, EventName.StripChanged, info);
                }
                catch (Exception exception)
                {
                    Logging.LogException(exception);
                }
            }
        }

        public object action { get; set; }

        /// <summary>
        /// The checkbox itself is not changed, so the user can switch the strip back on.
        /// </summary>
        private void EnableStrip1(bool enable)
        {
            m_labelStrip1MeasurementDevice.Enabled = enable;
            m_comboBoxStrip1MeasurementDevice.Enabled = enable;
            m_labelStrip1Position.Enabled = enable;
            m_comboBoxStrip1Position.Enabled = enable;
            m_labelStrip1Type.Enabled = enable;
            m_comboBoxStrip1Type.Enabled = enable;
        }

        /// <summary>
        /// Enables or disables the labels and combos of strip 2; its checkbox is not changed.
        /// </summary>
        private void EnableStrip2(bool enable)
        {
            m_labelStrip2MeasurementDevice.Enabled = enable;
            m_comboBoxStrip2MeasurementDevice.Enabled = enable;
            m_labelStrip2Position.Enabled = enable;
            m_comboBoxStrip2Position.Enabled = enable;
            m_labelStrip2StripType.Enabled = enable;
            m_comboBoxStrip2StripType.Enabled = enable;
        }

        /// <summary>
        /// Returns null when neither bundler supports transactions. Callers wrap the result in a
        /// using statement, which accepts null, so the changes are then applied without an undo
        /// step. The job bundler takes precedence over the workflow bundler.
        /// </summary>
        private ITransaction BeginTransaction(string name)
        {
            // Example: if _bundler1 is set but does not implement IBundlerTransaction, the cast
            // gives null and _bundler2 is tried next.
            var bundlerTransaction = (_bundler1 as IBundlerTransaction) ??
                                     (_bundler2 as IBundlerTransaction);
            if (bundlerTransaction == null)
                return null;
            // Each call creates a new transaction under the given name. Nested handlers would
            // create separate transactions.
            return bundlerTransaction.CreateTransaction(name);
        }

        /// <summary>
        /// Releases the combo bindings, the controllers and the captured font only when disposing
        /// is true. In the finalizer path only the base class runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // CleanUp removes the data sources before the controllers that own them are
                // disposed.
                CleanUp();
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the three combos, two labels and checkbox of each strip from the
        /// resource file. Both checkboxes start checked, and their CheckedChanged handlers are
        /// attached here, after Checked is set. The combo handlers are attached later in
        /// BaseInitialization.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QUARORIO.CP.ImageAddOns.Strip.StripControl));
            this.m_comboBoxStrip1Position = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.m_labelStrip1Position = new System.Windows.Forms.Label();
            this.m_labelStrip1Type = new System.Windows.Forms.Label();
            this.m_labelStrip1MeasurementDevice = new System.Windows.Forms.Label();
            this.m_comboBoxStrip1MeasurementDevice = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.m_checkBoxStrip1 = new System.Windows.Forms.CheckBox();
            this.m_comboBoxStrip2Position = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.m_labelStrip2Position = new System.Windows.Forms.Label();
            this.m_labelStrip2StripType = new System.Windows.Forms.Label();
            this.m_labelStrip2MeasurementDevice = new System.Windows.Forms.Label();
            this.m_comboBoxStrip2MeasurementDevice = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.m_checkBoxStrip2 = new System.Windows.Forms.CheckBox();
            this.m_comboBoxStrip2StripType = new QUARORIO.Controls.QuarorioComboBoxTree();
            this.m_comboBoxStrip1Type = new QUARORIO.Controls.QuarorioComboBoxTree();
            this.SuspendLayout();
            // 
            // m_comboBoxStrip1Position
            // 
            resources.ApplyResources(this.m_comboBoxStrip1Position, "m_comboBoxStrip1Position");
            this.m_comboBoxStrip1Position.AutoAdjustItemHeight = false;
            this.m_comboBoxStrip1Position.AutoSizeDropDownWidth = true;
            this.m_comboBoxStrip1Position.BackColor = System.Drawing.Color.White;
            this.m_comboBoxStrip1Position.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_comboBoxStrip1Position.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxStrip1Position.ForeColor = System.Drawing.Color.Black;
            this.m_comboBoxStrip1Position.FormattingEnabled = true;
            this.m_comboBoxStrip1Position.Name = "m_comboBoxStrip1Position";
            this.m_comboBoxStrip1Position.ParentDatagridViewRowIndex = 0;
            this.m_comboBoxStrip1Position.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.m_comboBoxStrip1Position.SeparatorHeight = 1;
            this.m_comboBoxStrip1Position.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.m_comboBoxStrip1Position.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.m_comboBoxStrip1Position.ShowToolTip = true;
            this.m_comboBoxStrip1Position.UseBackColorForDisabledState = false;
            // 
            // m_labelStrip1Position
            // 
            resources.ApplyResources(this.m_labelStrip1Position, "m_labelStrip1Position");
            this.m_labelStrip1Position.Name = "m_labelStrip1Position";
            // 
            // m_labelStrip1Type
            // 
            resources.ApplyResources(this.m_labelStrip1Type, "m_labelStrip1Type");
            this.m_labelStrip1Type.Name = "m_labelStrip1Type";
            // 
            // m_labelStrip1MeasurementDevice
            // 
            resources.ApplyResources(this.m_labelStrip1MeasurementDevice, "m_labelStrip1MeasurementDevice");
            this.m_labelStrip1MeasurementDevice.Name = "m_labelStrip1MeasurementDevice";
            // 
            // m_comboBoxStrip1MeasurementDevice
            // 
            resources.ApplyResources(this.m_comboBoxStrip1MeasurementDevice, "m_comboBoxStrip1MeasurementDevice");
            this.m_comboBoxStrip1MeasurementDevice.AutoAdjustItemHeight = false;
            this.m_comboBoxStrip1MeasurementDevice.AutoSizeDropDownWidth = true;
            this.m_comboBoxStrip1MeasurementDevice.BackColor = System.Drawing.SystemColors.Window;
            this.m_comboBoxStrip1MeasurementDevice.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_comboBoxStrip1MeasurementDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxStrip1MeasurementDevice.ForeColor = System.Drawing.Color.Black;
            this.m_comboBoxStrip1MeasurementDevice.FormattingEnabled = true;
            this.m_comboBoxStrip1MeasurementDevice.Name = "m_comboBoxStrip1MeasurementDevice";
            this.m_comboBoxStrip1MeasurementDevice.ParentDatagridViewRowIndex = 0;
            this.m_comboBoxStrip1MeasurementDevice.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.m_comboBoxStrip1MeasurementDevice.SeparatorHeight = 1;
            this.m_comboBoxStrip1MeasurementDevice.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.m_comboBoxStrip1MeasurementDevice.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.m_comboBoxStrip1MeasurementDevice.ShowToolTip = true;
            this.m_comboBoxStrip1MeasurementDevice.UseBackColorForDisabledState = false;
            // 
            // m_checkBoxStrip1
            // 
            resources.ApplyResources(this.m_checkBoxStrip1, "m_checkBoxStrip1");
            this.m_checkBoxStrip1.Checked = true;
            this.m_checkBoxStrip1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_checkBoxStrip1.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.m_checkBoxStrip1.Name = "m_checkBoxStrip1";
            this.m_checkBoxStrip1.UseVisualStyleBackColor = true;
            this.m_checkBoxStrip1.CheckedChanged += new System.EventHandler(this.m_checkBoxStrip1_CheckedChanged);
            // 
            // m_comboBoxStrip2Position
            // 
            resources.ApplyResources(this.m_comboBoxStrip2Position, "m_comboBoxStrip2Position");
            this.m_comboBoxStrip2Position.AutoAdjustItemHeight = false;
            this.m_comboBoxStrip2Position.AutoSizeDropDownWidth = true;
            this.m_comboBoxStrip2Position.BackColor = System.Drawing.Color.White;
            this.m_comboBoxStrip2Position.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_comboBoxStrip2Position.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxStrip2Position.ForeColor = System.Drawing.Color.Black;
            this.m_comboBoxStrip2Position.FormattingEnabled = true;
            this.m_comboBoxStrip2Position.Name = "m_comboBoxStrip2Position";
            this.m_comboBoxStrip2Position.ParentDatagridViewRowIndex = 0;
            this.m_comboBoxStrip2Position.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.m_comboBoxStrip2Position.SeparatorHeight = 1;
            this.m_comboBoxStrip2Position.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.m_comboBoxStrip2Position.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.m_comboBoxStrip2Position.ShowToolTip = true;
            this.m_comboBoxStrip2Position.UseBackColorForDisabledState = false;
            // 
            // m_labelStrip2Position
            // 
            resources.ApplyResources(this.m_labelStrip2Position, "m_labelStrip2Position");
            this.m_labelStrip2Position.Name = "m_labelStrip2Position";
            // 
            // m_labelStrip2StripType
            // 
            resources.ApplyResources(this.m_labelStrip2StripType, "m_labelStrip2StripType");
            this.m_labelStrip2StripType.Name = "m_labelStrip2StripType";
            // 
            // m_labelStrip2MeasurementDevice
            // 
            resources.ApplyResources(this.m_labelStrip2MeasurementDevice, "m_labelStrip2MeasurementDevice");
            this.m_labelStrip2MeasurementDevice.Name = "m_labelStrip2MeasurementDevice";
            // 
            // m_comboBoxStrip2MeasurementDevice
            // 
            resources.ApplyResources(this.m_comboBoxStrip2MeasurementDevice, "m_comboBoxStrip2MeasurementDevice");
            this.m_comboBoxStrip2MeasurementDevice.AutoAdjustItemHeight = false;
            this.m_comboBoxStrip2MeasurementDevice.AutoSizeDropDownWidth = true;
            this.m_comboBoxStrip2MeasurementDevice.BackColor = System.Drawing.Color.White;
            this.m_comboBoxStrip2MeasurementDevice.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_comboBoxStrip2MeasurementDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxStrip2MeasurementDevice.ForeColor = System.Drawing.Color.Black;
            this.m_comboBoxStrip2MeasurementDevice.FormattingEnabled = true;
            this.m_comboBoxStrip2MeasurementDevice.Name = "m_comboBoxStrip2MeasurementDevice";
            this.m_comboBoxStrip2MeasurementDevice.ParentDatagridViewRowIndex = 0;
            this.m_comboBoxStrip2MeasurementDevice.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.m_comboBoxStrip2MeasurementDevice.SeparatorHeight = 1;
            this.m_comboBoxStrip2MeasurementDevice.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.m_comboBoxStrip2MeasurementDevice.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.m_comboBoxStrip2MeasurementDevice.ShowToolTip = true;
            this.m_comboBoxStrip2MeasurementDevice.UseBackColorForDisabledState = false;
            // 
            // m_checkBoxStrip2
            // 
            resources.ApplyResources(this.m_checkBoxStrip2, "m_checkBoxStrip2");
            this.m_checkBoxStrip2.Checked = true;
            this.m_checkBoxStrip2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_checkBoxStrip2.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.m_checkBoxStrip2.Name = "m_checkBoxStrip2";
            this.m_checkBoxStrip2.UseVisualStyleBackColor = true;
            this.m_checkBoxStrip2.CheckedChanged += new System.EventHandler(this.m_checkBoxStrip2_CheckedChanged);
            // 
            // m_comboBoxStrip2StripType
            // 
            resources.ApplyResources(this.m_comboBoxStrip2StripType, "m_comboBoxStrip2StripType");
            this.m_comboBoxStrip2StripType.BackColor = System.Drawing.Color.White;
            this.m_comboBoxStrip2StripType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.m_comboBoxStrip2StripType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxStrip2StripType.ExpandOnClick = true;
            this.m_comboBoxStrip2StripType.Name = "m_comboBoxStrip2StripType";
            this.m_comboBoxStrip2StripType.SelectedItem = null;
            // 
            // m_comboBoxStrip1Type
            // 
            resources.ApplyResources(this.m_comboBoxStrip1Type, "m_comboBoxStrip1Type");
            this.m_comboBoxStrip1Type.BackColor = System.Drawing.Color.White;
            this.m_comboBoxStrip1Type.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.m_comboBoxStrip1Type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxStrip1Type.ExpandOnClick = true;
            this.m_comboBoxStrip1Type.Name = "m_comboBoxStrip1Type";
            this.m_comboBoxStrip1Type.SelectedItem = null;
            // 
            // StripControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_comboBoxStrip2Position);
            this.Controls.Add(this.m_labelStrip2Position);
            this.Controls.Add(this.m_comboBoxStrip2StripType);
            this.Controls.Add(this.m_labelStrip2StripType);
            this.Controls.Add(this.m_labelStrip2MeasurementDevice);
            this.Controls.Add(this.m_comboBoxStrip2MeasurementDevice);
            this.Controls.Add(this.m_checkBoxStrip2);
            this.Controls.Add(this.m_comboBoxStrip1Position);
            this.Controls.Add(this.m_labelStrip1Position);
            this.Controls.Add(this.m_comboBoxStrip1Type);
            this.Controls.Add(this.m_labelStrip1Type);
            this.Controls.Add(this.m_labelStrip1MeasurementDevice);
            this.Controls.Add(this.m_comboBoxStrip1MeasurementDevice);
            this.Controls.Add(this.m_checkBoxStrip1);
            resources.ApplyResources(this, "$this");
            this.Name = "StripControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
