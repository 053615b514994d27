/*
 * Keeps three WinForms BindingSources filled for choosing a calibration strip: one for measurement
 * devices, one for strips and one for strip positions. It also keeps the selection in each of them
 * in step with the others. Init stores the system and fills the device and position lists. Setting
 * PrinterMeasDev or MeasurementDeviceCollection refills the lists when the value differs. Choosing
 * a device raises its event and refills strips and positions, and filling the device list can
 * itself change the chosen device, so one refill can set off others. Embedded mode offers devices
 * of every type in the collection with their context strips; otherwise only the printer's device
 * type and its strips are used.
 */
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Definitions;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CP.JobImageDlg.Job.LabelsAndStrips
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class JobCaliStripComboController : IDisposable
	{
		#region Variables

		private ICPSystem _cpSystem;
		/// <summary>
		/// In non-embedded mode this is the only device type passed to the pool when the device
		/// list is built.
		/// </summary>
		private MeasurementDeviceType _printerMeasDev = MeasurementDeviceType.unknown;
		/// <summary>
		/// Stays null until MeasurementDeviceCollection is first set, and until then
		/// FillMeasurementDevicesCombo returns without doing anything.
		/// </summary>
		private Dictionary<MeasurementDeviceType, string> m_measurementDeviceCollection;

		private BindingSource m_measurementDevices = new BindingSource();
		/// <summary>
		/// Guid.Empty means no device is chosen, which lets FillMeasurementDevicesCombo pick the
		/// first listed device.
		/// </summary>
		private Guid m_selectedMeasurementDevice = Guid.Empty;

		private BindingSource m_theStripItem = new BindingSource();

		/// <summary>
		/// Starts as an item with an empty ID, so the setter can compare IDs without a null check.
		/// </summary>
		private ComboItem<Guid> m_selectedStripItem = new ComboItem<Guid>(Guid.Empty, string.Empty);

		private BindingSource m_stripPosition = new BindingSource();
		/// <summary>
		/// Starts at cspBottom, the value FillStripPositionCombo always sets, so the first fill
		/// raises no position event.
		/// </summary>
		private LabelStripPosition m_selectedStripPosition = LabelStripPosition.cspBottom;

		/// <summary>
		/// Set only by the two-argument Init, before BaseInitialization fills the lists.
		/// </summary>
		private bool _isEmbeddedStrip = false;
		#endregion

		#region events

		public event EventHandler SelectedMeasurementDevice4CaliStripChanged;

		public event EventHandler SelectedStripName4CaliStripChanged;

		public event EventHandler SelectedStripPosition4CaliStripChanged;

		#endregion

		#region property

		/// <summary>
		/// Write-only. If refilling the devices changes the chosen device, the strip and position
		/// lists are refilled by that setter and then filled again here.
		/// </summary>
		public MeasurementDeviceType PrinterMeasDev
		{
			set
			{
				if (value != this._printerMeasDev)
				{
					this._printerMeasDev = value;
					FillMeasurementDevicesCombo();
					FillStripTypeCombo();
					FillStripPositionCombo();
				}
			}
		}
		public Dictionary<MeasurementDeviceType, string> MeasurementDeviceCollection
		{
			get => m_measurementDeviceCollection;

			// The first assignment always fills the lists. Later assignments refill only when the
			// key sets differ; values are not compared, and strip positions are never refilled
			// here.
			set
			{
				if (m_measurementDeviceCollection == null)
				{
					m_measurementDeviceCollection = value;
					FillMeasurementDevicesCombo();
					FillStripTypeCombo();
				}
				else
				{
					// Example: the old keys are {A, B} and the new keys are {A, C}. Both counts
					// are 2, the loop finds B missing from the new set, and the lists are
					// refilled.
					bool dictionariesAreEqual = m_measurementDeviceCollection.Count == value.Count;
					if (dictionariesAreEqual)
					{
						foreach (KeyValuePair<MeasurementDeviceType, string> pair in m_measurementDeviceCollection)
						{
							if (!value.ContainsKey(pair.Key))
							{
								dictionariesAreEqual = false;
								break;
							}
							else
							{
								string tempValue = string.Empty;
								if (!value.TryGetValue(pair.Key, out tempValue))
								{
									dictionariesAreEqual = false;
									break;
								}
							}
						}
					}

					if (!dictionariesAreEqual)
					{
						m_measurementDeviceCollection = value;
						FillMeasurementDevicesCombo();
						FillStripTypeCombo();
					}
				}
			}
		}
		public BindingSource MeasurementDevices => m_measurementDevices;

		public static string MeasurementDeviceDisplayMember => "Description";

		public static string MeasurementDeviceValueMember => "ID";

		// Selects the current measurement from the combo
		public Guid SelectedMeasurementDevice
		{
			set
			{
				// The value is stored before the event fires, so handlers read the new device
				// while the strip list still holds the old device's strips.
				if (m_selectedMeasurementDevice != value)
				{
					m_selectedMeasurementDevice = value;

					if (SelectedMeasurementDevice4CaliStripChanged != null)
						SelectedMeasurementDevice4CaliStripChanged(this, new EventArgs());

					FillStripTypeCombo();
					FillStripPositionCombo();
				}
			}

			get => m_selectedMeasurementDevice;
		}

		public BindingSource TheStripItem => this.m_theStripItem;

		public static string StripNameDisplayMember => "Name";

		public static string StripNameValueMember => "ID";

		public ComboItem<Guid> SelectedStripItem
		{
			get => m_selectedStripItem;

			set
			{
				// Only IDs are compared, so an item with the same ID but a different name is not
				// stored and raises no event.
				if (!m_selectedStripItem.ID.Equals(value.ID))
				{
					m_selectedStripItem = value;

					if (SelectedStripName4CaliStripChanged != null)
						SelectedStripName4CaliStripChanged(this, new EventArgs());
				}
			}
		}

		public enum JobCaliStripPosition
		{
			[QUARORIOLabel("Left", ResourceType = typeof(Localized.Resources.Properties.Resources), SearchValue = "Left")]
			left = 0,
			[QUARORIOLabel("Bottom", ResourceType = typeof(Localized.Resources.Properties.Resources), SearchValue = "Bottom")]
			bottom = 1
		}

		public BindingSource StripPosition => this.m_stripPosition;

		public static string StripPositionDisplayMember => "Name";

		public static string StripPositionValueMember => "ID";

		public LabelStripPosition SelectedStripPosition
		{
			get => m_selectedStripPosition;

			set
			{
				// Returning early on an equal value keeps repeated fills, which always set
				// cspBottom, from raising the event again.
				if (m_selectedStripPosition == value)
					return;

				m_selectedStripPosition = value;

				if (SelectedStripPosition4CaliStripChanged != null)
					SelectedStripPosition4CaliStripChanged(this, new EventArgs());
			}
		}
		#endregion

		#region Init

		public JobCaliStripComboController()
		{
		}

		public void Init(ICPSystem cpSystem)
		{
			BaseInitialization(cpSystem);
		}

		/// <summary>
		/// The flag has to be set before BaseInitialization, because the first device fill depends
		/// on it.
		/// </summary>
		public void Init(ICPSystem cpSystem, bool isEmbedded)
		{
			_isEmbeddedStrip = isEmbedded;
			BaseInitialization(cpSystem);
		}

		private void BaseInitialization(ICPSystem cpSystem)
		{
			_cpSystem = cpSystem;

			// A Type as DataSource gives each list an empty, typed list, so bound combos know the
			// item properties before any item is added.
			m_measurementDevices.DataSource = typeof(ComboItem);
			m_theStripItem.DataSource = typeof(ComboItem<System.Guid>);
			m_stripPosition.DataSource = typeof(ComboItem<LabelStripPosition>);

			// The strip list is not filled directly; it fills when the device fill chooses a
			// device through SelectedMeasurementDevice.
			FillMeasurementDevicesCombo();
			FillStripPositionCombo();

		}
		#endregion

		#region helper methods

		/// <summary>
		/// Returns the index of the first item with a matching ID, or -1 if there is none; every
		/// item must implement IComboItem.
		/// </summary>
		private static int FindID(BindingSource list, Guid id)
		{
			for (int i = 0; i < list.Count; ++i)
			{
				if (((IComboItem)list[i]).ID == id) return i;
			}

			return -1;
		}

		private static int FindString(BindingSource list, string str)
		{
			for (int i = 0; i < list.Count; ++i)
			{
				if (((ComboItem<string>)list[i]).Name == str) return i;
			}

			return -1;
		}

		// combo: measurement devices

		private void FillMeasurementDevicesCombo()
		{
			if (m_measurementDeviceCollection == null) return;

			m_measurementDevices.Clear();

			List<MeasurementDeviceType> measurementDeviceTypes = new List<MeasurementDeviceType>();
			// The embedded case queries all types in the collection; the other case queries only
			// the printer's type.
			if (_isEmbeddedStrip)
			{
				measurementDeviceTypes.AddRange(m_measurementDeviceCollection.Keys);
			}
			else
			{
				// print strip can only use the printer's measurement device
				measurementDeviceTypes.Add(this._printerMeasDev);
			}

			// get the list of all valid measurement devices

			Dictionary<Guid, MeasurementDeviceInfo> md_list = this._cpSystem.SystemPools.MeasurementDevicePool.GetMeasurementDevices(measurementDeviceTypes);

			foreach (KeyValuePair<Guid, MeasurementDeviceInfo> i in md_list)
			{
				// skip all devices that do not have any strips for
				StripCacheItem[] strips;
				if (_isEmbeddedStrip)
				{
					strips = this._cpSystem.SystemPools.StripPool.GetContextStripsForMeasurementDevice(i.Key);
				}
				else
				{
					strips = this._cpSystem.SystemPools.StripPool.GetStripsForMeasurementDevice(i.Key);
				}
				// A device is listed only if it has at least one strip of type Int.
				if (strips == null || strips.Length < 1)
				{
					continue;
				}
				bool isValidMeasDev = false;
				foreach (StripCacheItem stripCacheItem in strips)
				{
					if (stripCacheItem.Type == StripType.Int)
					{
						isValidMeasDev = true;
						break;
					}
				}

				if (!isValidMeasDev)
				{
					continue;
				}

				// check if device supports Calibration Strip
				IComboItem combo_item = new ComboItem(i.Key, i.Value.Name, i.Value.Name);
				// The Tag holds the whole dictionary pair, not just the info object.
				combo_item.Tag = i; // save measurement device info
				m_measurementDevices.Add(combo_item);
			}

			// if the strip is not valid for the selected device, add it in the end of list. This because in protocols
			// it could we saved invalid strips. Ex: before we've a strip(not imposition resize) on SB1 and new we've SB1 (imposition resize) this
			// strip shouldn't not be valid
			if (SelectedMeasurementDevice != Guid.Empty && !md_list.ContainsKey(SelectedMeasurementDevice))
			{
				// A chosen device outside the valid set is still appended, so the later FindID
				// check finds it and the selection survives.
				MeasurementDeviceInfo measDevice = this._cpSystem.SystemPools.MeasurementDevicePool.GetMeasurementDevice(SelectedMeasurementDevice);
				IComboItem invalid_combo_item = new ComboItem(SelectedMeasurementDevice, measDevice.Name, measDevice.Name);
				invalid_combo_item.Tag = measDevice; // save measurement device info
				m_measurementDevices.Add(invalid_combo_item);
			}

			// auto select a device

			if (SelectedMeasurementDevice != Guid.Empty)
			{
				// check if the measurement device that has been selected is in the list

				if (FindID(m_measurementDevices, m_selectedMeasurementDevice) == -1)
				{
					// deselect, as it is not in the list
					this.SelectedMeasurementDevice = Guid.Empty;
				}
			}
			else
			{
				// Select the first if no device has been selected previously
				if (m_measurementDevices.Count > 0)
				{
					// Going through the setter raises the device event and fills the strip and
					// position lists for that device.
					this.SelectedMeasurementDevice = ((IComboItem)m_measurementDevices[0]).ID;
				}
			}
		}

		// combo: strip types

		void FillStripTypeCombo()
		{
			// The list is cleared first, so every early return below leaves it empty.
			m_theStripItem.Clear();
			List<ComboItem<Guid>> availableStrips = new List<ComboItem<Guid>>();
			ComboItem<Guid> selectedStrip = new ComboItem<Guid>(Guid.Empty,string.Empty);

			// With no strip pool available, the selection is reset to the empty-ID item.
			if (this._cpSystem == null || this._cpSystem.SystemPools == null ||
				this._cpSystem.SystemPools.StripPool == null)
			{
				SelectedStripItem = selectedStrip;
				return;
			}

			StripCacheItem[] strips = null;
			if (_isEmbeddedStrip)
			{
				strips = this._cpSystem.SystemPools.StripPool.GetContextStripsForMeasurementDevice(m_selectedMeasurementDevice);
			}
			else
			{
				strips = this._cpSystem.SystemPools.StripPool.GetStripsForMeasurementDevice(m_selectedMeasurementDevice);
			}

			if (strips == null || strips.Length == 0)
			{
				// Returns without assigning SelectedStripItem, so the current selection is left as
				// it was.
				return;
			}

			foreach (StripCacheItem tempStrip in strips)
			{
				if (tempStrip.Type == StripType.Int)
				{
					ComboItem<Guid> comboItem = new ComboItem<Guid>(tempStrip.ID, tempStrip.Name);
					// The selection is the first Int strip in pool order, not in sorted order.
					// Example: if the pool returns Z and then A, Z is selected while the list
					// shows A before Z.
					if (selectedStrip.ID.Equals(Guid.Empty)) //Front end want  the strip name selected to be the first combo item
					{
						selectedStrip = comboItem;
					}
					availableStrips.Add(comboItem);
				}
			}
			if(availableStrips.Count>0)
			{
				// The list is sorted by name only for display; selectedStrip was already picked
				// before sorting.
				availableStrips = availableStrips.OrderBy(x => x.Name).ToList();
				foreach (ComboItem<Guid> comboItem in availableStrips)
				{
					m_theStripItem.Add(comboItem);
				}
			}
			SelectedStripItem = selectedStrip;
		}
		void FillStripPositionCombo()
		{
			m_stripPosition.Clear();

			// Only the bottom position is offered. Its label comes from the enum name mapped to a
			// localized text.
			ComboItem<LabelStripPosition> co = new ComboItem<LabelStripPosition>(LabelStripPosition.cspBottom, GetUIStringForLabelStripPositionEnum(LabelStripPosition.cspBottom.ToString()));
			m_stripPosition.Add(co);

			SelectedStripPosition = LabelStripPosition.cspBottom;
		}

		/// <summary>
		/// Matches the enum name against the three known positions; any other name gets the fixed
		/// fallback text.
		/// </summary>
		private string GetUIStringForLabelStripPositionEnum(string enumName)
		{
			if (enumName == LabelStripPosition.cspBottom.ToString())
			{
				return Localized.Resources.Properties.Resources.Bottom;
			}
			if (enumName == LabelStripPosition.cspLeft.ToString())
			{
				return Localized.Resources.Properties.Resources.Left;
			}
			if (enumName == LabelStripPosition.cspRight.ToString())
			{
				return Localized.Resources.Properties.Resources.Right;
			}

			return "n.n.";
		}

		#endregion

		/// <summary>
		/// Detaching the data sources empties the bound combos. The event subscribers are not
		/// removed.
		/// </summary>
		public void Dispose()
		{
			m_measurementDevices.DataSource = null;
			m_theStripItem.DataSource = null;
			m_stripPosition.DataSource = null;
		}
	}
}
