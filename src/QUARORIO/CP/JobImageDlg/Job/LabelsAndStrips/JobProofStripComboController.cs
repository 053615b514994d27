/*
 * Keeps the lists behind three proof-strip combo boxes in BindingSources, one each for measurement
 * devices, strips and strip positions, and tracks the current selection of each, raising an event
 * when a selection changes. Init must run first: it stores the system object whose pools supply
 * devices and strips, sets the allowed strip types and does the first fill. The lists depend on
 * each other in one direction only. The device list depends on the printer's device type or, for
 * embedded strips, on MeasurementDeviceCollection. The strip and position lists depend on the
 * selected device, so changing that device refills both, and each fill corrects a selection that
 * no longer fits its list.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Definitions;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools;
using QUARORIO.CPTools;
using QUARORIO.CPTools.Controls.Properties;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.CP.JobImageDlg.Job.LabelsAndStrips
{
    [ComVisible(false)]
    public class JobProofStripComboController : IDisposable
    {
        /// <summary>
        /// Source of the measurement device and strip pools; set by Init and read by every fill
        /// method.
        /// </summary>
        private ICPSystem _cpSystem;
        /// <summary>
        /// Device type used to query devices when not in embedded mode; None until PrinterMeasDev
        /// is set.
        /// </summary>
        private MeasurementDeviceType _printerMeasDev = MeasurementDeviceType.None;
        /// <summary>
        /// Device types (keys) with descriptions used in embedded mode; while this is null,
        /// embedded mode fills no device list.
        /// </summary>
        private Dictionary<MeasurementDeviceType, string> m_measurementDeviceCollection;

        /// <summary>
        /// Chooses between context strips and the normal strip list, and between the collection
        /// keys and the printer type as the device query.
        /// </summary>
        private bool _isEmbeddedStrip = false;
        /// <summary>
        /// Strip types a strip must have to appear in the strip list; assigned before any fill that
        /// filters on it.
        /// </summary>
        private List<StripType> _allowedStripTypes;

        #region Events

        public event EventHandler SelectedMeasurementDevice4ProofStripChanged;
        public event EventHandler SelectedStripName4ProofStripChanged;
        public event EventHandler SelectedStripPosition4ProofStripChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Write-only; a changed value refills all three lists, while assigning the value already
        /// held does nothing.
        /// </summary>
        public MeasurementDeviceType PrinterMeasDev
        {
            set
            {
                if (value != _printerMeasDev)
                {
                    _printerMeasDev = value;
                    FillMeasurementDevicesCombo();
                    FillStripTypeCombo();
                    FillStripPositionCombo();
                }
            }
        }

        /// <summary>
        /// The first assignment always refills the device and strip lists; later ones refill only
        /// when the key sets differ. For example, replacing {A, B} with {A, C} keeps the count, but
        /// B is missing from the new keys, so both lists are refilled. The position list is not
        /// refilled here.
        /// </summary>
        public Dictionary<MeasurementDeviceType, string> MeasurementDeviceCollection
        {
            get { return m_measurementDeviceCollection; }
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
                    bool same = m_measurementDeviceCollection.Count == value.Count;
                    // Collections of different sizes are counted as different, and only keys are
                    // compared; a changed description alone does not trigger a refill.
                    if (same)
                    {
                        foreach (KeyValuePair<MeasurementDeviceType, string> pair in m_measurementDeviceCollection)
                        {
                            if (!value.ContainsKey(pair.Key))
                            {
                                same = false;
                                break;
                            }
                            string valueValue = string.Empty;
                            if (!value.TryGetValue(pair.Key, out valueValue))
                            {
                                same = false;
                                break;
                            }
                        }
                    }
                    if (!same)
                    {
                        m_measurementDeviceCollection = value;
                        FillMeasurementDevicesCombo();
                        FillStripTypeCombo();
                    }
                }
            }
        }

        #region MeasurementDevice for Proof Strips

        private BindingSource m_measurementDevices = new BindingSource();
        /// <summary>
        /// Data source for the device combo; each item is a ComboItem whose ID is the device Guid
        /// and whose Tag holds its MeasurementDeviceInfo.
        /// </summary>
        public BindingSource MeasurementDevices
        {
            get { return m_measurementDevices; }
        }

        /// <summary>
        /// Member names a bound combo uses to show and return the device items' text and ID.
        /// </summary>
        public static string MeasurementDeviceDisplayMember
        {
            get { return "Description"; }
        }

        public static string MeasurementDeviceValueMember
        {
            get { return "ID"; }
        }

        private Guid m_selectedMeasurementDevice = Guid.Empty;
        /// <summary>
        /// Setting a new device makes sure it is in the device list, stores it, raises the event
        /// and refills the strip and position lists, whose content depends on the device. Setting
        /// the value already held is ignored.
        /// </summary>
        public Guid SelectedMeasurementDevice
        {
            get { return m_selectedMeasurementDevice; }
            set
            {
                if (m_selectedMeasurementDevice == value)
                {
                    return;
                }
                // Adding before storing lets a device outside the current type query still appear
                // in the list when it is selected from outside.
                AddMeasurementDeviceToComboIfNotExists(value);
                m_selectedMeasurementDevice = value;
                if (SelectedMeasurementDevice4ProofStripChanged != null)
                {
                    SelectedMeasurementDevice4ProofStripChanged(this, new EventArgs());
                }
                FillStripTypeCombo();
                FillStripPositionCombo();
            }
        }

        #endregion

        #region ProofStrip

        private BindingSource m_theStripItem = new BindingSource();
        /// <summary>
        /// Strip combo data source; after any fill its first item is the default entry with
        /// Guid.Empty as ID.
        /// </summary>
        public BindingSource TheStripItem
        {
            get { return m_theStripItem; }
        }

        public static string StripNameDisplayMember
        {
            get { return "Name"; }
        }

        public static string StripNameValueMember
        {
            get { return "ID"; }
        }
        private ComboItem<Guid> m_selectedStripItem = new ComboItem<Guid>(Guid.Empty, string.Empty);
        /// <summary>
        /// Changes are detected by ID only, so an item with the same ID but another name is not
        /// stored.
        /// </summary>
        public ComboItem<Guid> SelectedStripItem
        {
            get { return m_selectedStripItem; }
            set
            {
                if (!m_selectedStripItem.ID.Equals(value.ID))
                {
                    if (SelectedStripName4ProofStripChanged != null)
                    {
                        m_selectedStripItem = value;
                        SelectedStripName4ProofStripChanged(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Single-value position enum whose label is resolved through the QUARORIOLabel attribute
        /// from the localized resources.
        /// </summary>
        public enum JobProofStripPosition
        {
            [QUARORIOLabel("Bottom", ResourceType = typeof(Localized.Resources.Properties.Resources), SearchValue = "Bottom")]
            bottom = 0
        }

        #endregion

        #region StripPosition

        private BindingSource m_stripPosition = new BindingSource();
        public BindingSource StripPosition
        {
            get { return m_stripPosition; }
        }

        public static string StripPositionDisplayMember
        {
            get { return "Name"; }
        }

        public static string StripPositionValueMember
        {
            get { return "ID"; }
        }

        private LabelStripPosition m_selectedStripPosition = LabelStripPosition.cspBottom;
        /// <summary>
        /// Selecting the value already held is ignored; otherwise the event is raised after the new
        /// value is stored.
        /// </summary>
        public LabelStripPosition SelectedStripPosition
        {
            get { return m_selectedStripPosition; }
            set
            {
                if (m_selectedStripPosition == value)
                {
                    return;
                }
                m_selectedStripPosition = value;
                if (SelectedStripPosition4ProofStripChanged != null)
                {
                    SelectedStripPosition4ProofStripChanged(this, new EventArgs());
                }
            }
        }
        #endregion

        #endregion

        public JobProofStripComboController()
        {
        }

        /// <summary>
        /// Must be called before the lists are used; isEmbedded switches the controller to context
        /// strips and to the device types from MeasurementDeviceCollection.
        /// </summary>
        public void Init(ICPSystem cpSystem, bool isEmbedded = false)
        {
            _isEmbeddedStrip = isEmbedded;
			// Initially both strip types are allowed; RefreshControls for a job can narrow this to
			// Device only.
			List<StripType> stripTypes = new List<StripType>
			{
				StripType.Device,
				StripType.JobMedia
			};
			BaseInitialization(cpSystem, stripTypes);
        }

        /// <summary>
        /// Recomputes the allowed strip types from the job's images and refills all lists only when
        /// their count differs from the current one. The job-based list is either [Device] or
        /// [Device, JobMedia], so the counts tell them apart. After Init (2 types), a job with no
        /// qualifying image yields 1 type and causes a refill.
        /// </summary>
        public void RefreshControls(QUARORIO.Caching.Interfaces.IJob jobRoot)
        {
            List<StripType> commonStripsList = GetStripTypesForJob(jobRoot);
            //Due to backward compatibility, in case the allowed strip types differ we need to refresh the combo box.
            if (commonStripsList.Count != _allowedStripTypes.Count)
            {
                RefreshControls(commonStripsList);
            }
        }

        private List<StripType> GetStripTypesForJob(QUARORIO.Caching.Interfaces.IJob jobRoot)
        {
            var images = FrameUtil.GetImageFrames(jobRoot).ConvertAll(elem => elem.GetImageFromFrame());
            // An image qualifies when it has a proof type other than None and an ICC profile with
            // a non-empty standard detail ID; one such image is enough.
            bool isValidROIJob = images.Exists(i => i.ColorProcess.ProofType != (int)QUARORIO.CPTypes.Types.OneBitProofType.None && (i.ColorProcess.TypeOfProfile == ProfileType.ICCProfile && i.ColorProcess.StandardDetailID != Guid.Empty));
            //Standard item
            List<StripType> commonStripsList = new List<StripType>() { StripType.Device };
            //Add this strip type for ROI Database Mode.
            if (isValidROIJob)
            {
                {
                    commonStripsList.Add(StripType.JobMedia);
                }
            }
            return commonStripsList;
        }

        #region BaseInitialization

        /// <summary>
        /// Setting each BindingSource's DataSource to an item type gives bound combos the item
        /// schema before any items are added.
        /// </summary>
        private void BaseInitialization(ICPSystem cpSystem, List<StripType> stripTypes)
        {
            _cpSystem = cpSystem;

            m_measurementDevices.DataSource = typeof(ComboItem);
            m_theStripItem.DataSource = typeof(ComboItem<Guid>);
            m_stripPosition.DataSource = typeof(ComboItem<LabelStripPosition>);

            RefreshControls(stripTypes);
        }

        /// <summary>
        /// Shared refill path for Init and the job-based refresh.
        /// </summary>
        private void RefreshControls(List<StripType> stripTypes)
        {
            // The allowed types must be set before filling, because FillStripTypeCombo filters
            // by them.
            _allowedStripTypes = stripTypes;
            FillMeasurementDevicesCombo();
            FillStripTypeCombo();
            FillStripPositionCombo();
        }

        #endregion

        /// <summary>
        /// Linear search by IComboItem ID that returns the index or -1; every item must implement
        /// IComboItem or the cast throws.
        /// </summary>
        private static int FindID(BindingSource list, Guid id)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (((QUARORIO.CPTypes.Interfaces.IComboItem)list[i]).ID == id)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Linear search by Name over items cast to ComboItem&lt;string&gt;; returns the index or
        /// -1.
        /// </summary>
        private static int FindString(BindingSource list, string str)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (((ComboItem<string>)list[i]).Name == str)
                {
                    return i;
                }
            }
            return -1;
        }

        #region Internal Methods

        /// <summary>
        /// Rebuilds the device list from the pool, keeping only devices for which the strip pool
        /// returns a strip array, then restores or replaces the selection.
        /// </summary>
        private void FillMeasurementDevicesCombo()
        {
            // In embedded mode there are no device types to query until
            // MeasurementDeviceCollection has been set, so the list is left as it is.
            if (_isEmbeddedStrip && m_measurementDeviceCollection == null)
                return;

            m_measurementDevices.Clear();
            var measurementDeviceTypes = new List<MeasurementDeviceType>();
            if (_isEmbeddedStrip)
                measurementDeviceTypes.AddRange(m_measurementDeviceCollection.Keys);
            else
                measurementDeviceTypes.Add(_printerMeasDev);
            Dictionary<Guid, MeasurementDeviceInfo> notSortedItemCollection = _cpSystem.SystemPools.MeasurementDevicePool.GetMeasurementDevices(measurementDeviceTypes);

            foreach (KeyValuePair<Guid, MeasurementDeviceInfo> item in notSortedItemCollection)
            {
                // A null result from the strip pool means the device has no strips to offer, so it
                // is left out; embedded mode asks for context strips instead of normal ones.
                if ((_isEmbeddedStrip && _cpSystem.SystemPools.StripPool.GetContextStripsForMeasurementDevice(item.Key) == null) ||
                    (!_isEmbeddedStrip && _cpSystem.SystemPools.StripPool.GetStripsForMeasurementDevice(item.Key) == null))
                    continue;

                ComboItem comboItem = new ComboItem(item.Key, item.Value.Name, item.Value.Name);
                comboItem.Tag = item.Value;
                m_measurementDevices.Add(comboItem);
            }
            // A selected device outside the queried types is appended so the current selection
            // stays visible. A device that was queried but skipped for lacking strips is not
            // appended.
            if (SelectedMeasurementDevice != Guid.Empty && !notSortedItemCollection.ContainsKey(SelectedMeasurementDevice))
            {
                MeasurementDeviceInfo mdInfo = _cpSystem.SystemPools.MeasurementDevicePool.GetMeasurementDevice(SelectedMeasurementDevice);
                ComboItem comboItem = new ComboItem(SelectedMeasurementDevice, mdInfo.Name, mdInfo.Name);
                comboItem.Tag = mdInfo;
                m_measurementDevices.Add(comboItem);
            }

            // A selected device that was skipped above is not found, so the selection is cleared.
            // With no selection, the first listed device is chosen instead. Both go through the
            // setter, which raises the event and refills the strip and position lists.
            if (SelectedMeasurementDevice != Guid.Empty)
            {
                if (FindID(m_measurementDevices, m_selectedMeasurementDevice) == -1)
                {
                    SelectedMeasurementDevice = Guid.Empty;
                }
            }
            else if (m_measurementDevices.Count > 0)
            {
                SelectedMeasurementDevice = ((QUARORIO.CPTypes.Interfaces.IComboItem)m_measurementDevices[0]).ID;
            }
        }

        /// <summary>
        /// Repeats the device query of FillMeasurementDevicesCombo and appends the given device
        /// only when it is outside that query and no listed item's Tag has the same device ID.
        /// Guid.Empty and devices inside the query are never added here.
        /// </summary>
        private void AddMeasurementDeviceToComboIfNotExists(Guid selectedMeasurementDevice)
        {
            if (_isEmbeddedStrip && m_measurementDeviceCollection == null)
                return;

            var measurementDeviceTypes = new List<MeasurementDeviceType>();
            if (_isEmbeddedStrip)
                measurementDeviceTypes.AddRange(m_measurementDeviceCollection.Keys);
            else
                measurementDeviceTypes.Add(_printerMeasDev);
            Dictionary<Guid, MeasurementDeviceInfo> notSortedItemCollection = _cpSystem.SystemPools.MeasurementDevicePool.GetMeasurementDevices(measurementDeviceTypes);

            if (selectedMeasurementDevice != Guid.Empty && !notSortedItemCollection.ContainsKey(selectedMeasurementDevice))
            {
                MeasurementDeviceInfo mdInfo = _cpSystem.SystemPools.MeasurementDevicePool.GetMeasurementDevice(selectedMeasurementDevice);
                bool exists = false;
                // Relies on every item's Tag being a MeasurementDeviceInfo, as set wherever device
                // items are added.
                foreach (QUARORIO.CPTypes.Interfaces.IComboItem item in m_measurementDevices)
                {
                    if (((MeasurementDeviceInfo)item.Tag).ID == mdInfo.ID)
                    {
                        exists = true;
                    }
                }

                if (!exists)
                {
                    ComboItem comboItem = new ComboItem(selectedMeasurementDevice, mdInfo.Name, mdInfo.Name);
                    comboItem.Tag = mdInfo;
                    m_measurementDevices.Add(comboItem);
                }
            }
        }

        /// <summary>
        /// Rebuilds the strip list for the selected device, with the default entry first and then
        /// the allowed strips sorted by name.
        /// </summary>
        private void FillStripTypeCombo()
        {
            m_theStripItem.Clear();
            var noStripComboItem = new ComboItem<Guid>(Guid.Empty, CPTools.Controls.Properties.Resources.StripDefaultType_JobStrip);
            m_theStripItem.Add(noStripComboItem);
            // Without a strip pool only the default entry is offered, and it becomes the
            // selection.
            if (_cpSystem == null || _cpSystem.SystemPools == null || _cpSystem.SystemPools.StripPool == null)
            {
                SelectedStripItem = noStripComboItem;
                return;
            }
            StripCacheItem[] stripList = _isEmbeddedStrip ? _cpSystem.SystemPools.StripPool.GetContextStripsForMeasurementDevice(m_selectedMeasurementDevice) : _cpSystem.SystemPools.StripPool.GetStripsForMeasurementDevice(m_selectedMeasurementDevice);
            // When the device has no strips, the list keeps only the default entry and the current
            // selection is left unchanged.
            if (stripList == null || stripList.Length == 0)
            {
                return;
            }

            List<StripCacheItem> stripListToUse = new List<StripCacheItem>(stripList).FindAll(s => _allowedStripTypes.Contains(s.Type));

            List<ComboItem<Guid>> itemCollection = stripListToUse.ConvertAll(i => new ComboItem<Guid>(i.ID, i.Name));
            itemCollection = itemCollection.OrderBy(x => x.Name).ToList();
            itemCollection.ForEach(i => m_theStripItem.Add(i));

            var selectedStrip = SelectedStripItem;
            // The previous strip is matched by name, not ID, so a strip with the same name under
            // another device stays selected. Otherwise the first sorted strip is chosen, or the
            // default entry if no strip passed the type filter.
            var colItem = itemCollection.Find(i => i.Name.Equals(SelectedStripItem.Name));
            SelectedStripItem = colItem ?? (itemCollection.Count > 0 ? itemCollection[0] : noStripComboItem);
        }

        /// <summary>
        /// Builds the position list from LabelStripPosition in enum declaration order. Bottom is
        /// always offered; Right and Left are offered only when the device pool is missing or the
        /// selected device is not internal.
        /// </summary>
        private void FillStripPositionCombo()
        {
            ArrayList rv = new ArrayList();
            Type type = typeof(BasicTypes.Types.LabelStripPosition);

            string[] names = Enum.GetNames(type);
            // These guards return before Clear, so when one fails the previous list and selection
            // stay.
            if (names == null) return;

            int length = names.Length;
            if (length <= 0) return;

            Array values = Enum.GetValues(type);
            if (values == null) return;

            if (values.Length != length) return;

            m_stripPosition.Clear();
            for (int i = 0; i < length; i++)
            {
                string enumStringValue = names[i].ToString();
                string uiStringValue = GetUIStringForLabelStripPositionEnum(enumStringValue);

                if (enumStringValue == LabelStripPosition.cspBottom.ToString())
                {
                    ComboItem<LabelStripPosition> item = new ComboItem<LabelStripPosition>((LabelStripPosition)values.GetValue(i), uiStringValue);
                    m_stripPosition.Add(item);
                }

                if (_cpSystem.SystemPools.MeasurementDevicePool == null ||
                    !_cpSystem.SystemPools.MeasurementDevicePool.IsInternalMeasurementDevice(m_selectedMeasurementDevice))
                {
                    if (enumStringValue == LabelStripPosition.cspRight.ToString())
                    {
                        ComboItem<LabelStripPosition> item = new ComboItem<LabelStripPosition>((LabelStripPosition)values.GetValue(i), uiStringValue);
                        m_stripPosition.Add(item);
                    }

                    if (enumStringValue == LabelStripPosition.cspLeft.ToString())
                    {
                        ComboItem<LabelStripPosition> item = new ComboItem<LabelStripPosition>((LabelStripPosition)values.GetValue(i), uiStringValue);
                        m_stripPosition.Add(item);
                    }
                }
            }

            // If the held position is not in the new list, for example Left after switching to an
            // internal device, it falls back to Bottom, which is always listed.
            if (!m_stripPosition.Cast<ComboItem<LabelStripPosition>>().Any(p => p.ID.Equals(SelectedStripPosition)))
            {
                SelectedStripPosition = LabelStripPosition.cspBottom;
            }
        }

        #endregion

        /// <summary>
        /// Maps the three offered enum names to localized text; any other name gets an empty
        /// string.
        /// </summary>
        private string GetUIStringForLabelStripPositionEnum(string enumName)
        {
            if (enumName == LabelStripPosition.cspBottom.ToString())
                return Localized.Resources.Properties.Resources.Bottom;

            else if (enumName == LabelStripPosition.cspRight.ToString())
                return Localized.Resources.Properties.Resources.Right;

            else if (enumName == LabelStripPosition.cspLeft.ToString())
                return Localized.Resources.Properties.Resources.Left;

            else return string.Empty;
        }

        #region IDisposable Members
        /// <summary>
        /// Sets each BindingSource's DataSource to null, detaching the lists from any bound combos.
        /// </summary>
        public void Dispose()
        {
            m_measurementDevices.DataSource = null;
            m_theStripItem.DataSource = null;
            m_stripPosition.DataSource = null;
        }
        #endregion
    }
}
