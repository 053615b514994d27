/*
 * Supplies the data for three related combo boxes (measurement device, strip type and strip
 * position) through BindingSource objects that a form binds to, using the static member names as
 * display and value members. Init stores the standard, strip and device pools and needs to run
 * before any Fill method, because they read those pools without setting them. The embedded flag
 * given to Init decides two things: whether strip and standard lookups use their context variants,
 * and whether device keys come from MeasurementDeviceCollection or PrinterMeasDevList. StandardId,
 * ProfileType and ProofType are plain settings that FillStripTypeCombo and HasDefaultStrip read.
 * After its early checks, each Fill method rebuilds only its own BindingSource.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Definitions;
using QUARORIO.CPTypes.Types;
using QUARORIO;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.Standard;

namespace QUARORIO.CP.ImageAddOns.Strip
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class StripComboController : IDisposable
    {
        #region Variable Declaration
        /// <summary>
        /// Property names of the combo item types, handed out through the static Member properties
        /// for DisplayMember and ValueMember bindings.
        /// </summary>
        private const string DESCRIPTION_STR = "Description";
        private const string ID_STR = "ID";
        private const string NAME_STR = "Name";
        /// <summary>
        /// Each source gets an empty typed list in BaseInitialization and is filled only by its
        /// matching Fill method.
        /// </summary>
        BindingSource m_measurementDevices = new BindingSource();
        BindingSource m_StripItems = new BindingSource();
        BindingSource m_stripPosition = new BindingSource();
        #endregion

        #region Fields
        /// <summary>
        /// Device-type to name map whose keys select the devices listed in embedded mode; while it
        /// is null, FillMeasurementDevicesCombo does nothing in embedded mode.
        /// </summary>
        private Dictionary<MeasurementDeviceType, string> m_measurementDeviceCollection = null;
        public Dictionary<MeasurementDeviceType, string> MeasurementDeviceCollection
        {
            get { return m_measurementDeviceCollection; }
            // The first non-null assignment is always stored; later ones replace the map only when
            // the key sets differ. Names are not compared, so {A:"x"} followed by {A:"y"} keeps
            // "x".
            set
            {
                if (m_measurementDeviceCollection == null)
                {
                    m_measurementDeviceCollection = value;
                }
                else
                {
                    // Equal counts plus every old key being present in the new map means the key
                    // sets are identical, since dictionary keys are unique.
                    Boolean areDevicesEqual = m_measurementDeviceCollection.Count == value.Count;

                    // Collections of different size are replaced, and so is an equal-sized
                    // collection with a missing key.
                    if (areDevicesEqual)
                    {
                        foreach (var kvp in m_measurementDeviceCollection)
                        {
                            if (!value.ContainsKey(kvp.Key))
                            {
                                areDevicesEqual = false;
                                break;
                            }

                            string name = String.Empty;
                            if (!value.TryGetValue(kvp.Key, out name))
                            {
                                areDevicesEqual = false;
                                break;
                            }
                        }
                    }

                    if (!areDevicesEqual)
                    {
                        m_measurementDeviceCollection = value;
                    }
                }
            }
        }
        /// <summary>
        /// Used to look up the standard in FillStripTypeCombo and HasDefaultStrip; Guid.Empty makes
        /// HasDefaultStrip return false.
        /// </summary>
        private Guid m_standardId;
        private QUARORIO.CPTypes.ColorProcessing.ProfileType m_profileType;
        /// <summary>
        /// The pools stay null until Init; of the Fill methods, only FillStripTypeCombo checks the
        /// strip pool for null before using it.
        /// </summary>
        private IStripPool _stripPool;
        private IMeasurementDevicePool _devicePool;
        private IStandardPool _stdPool;

        public BindingSource MeasurementDevices
        {
            get { return m_measurementDevices; }
        }

        /// <summary>
        /// The device combo shows the description text and uses the ID Guid as its value.
        /// </summary>
        public static string MeasurementDeviceDisplayMember
        {
            get { return DESCRIPTION_STR; }
        }
        public static string MeasurementDeviceValueMember
        {
            get { return ID_STR; }
        }
        public BindingSource TheStripItem
        {
            get { return m_StripItems; }
        }
        public static string StripNameDisplayMember
        {
            get { return NAME_STR; }
        }
        public static string StripNameValueMember
        {
            get { return ID_STR; }
        }
        public BindingSource StripPosition
        {
            get { return m_stripPosition; }
        }
        public static string StripPositionDisplayMember
        {
            get { return NAME_STR; }
        }
        public static string StripPositionValueMember
        {
            get { return ID_STR; }
        }

        /// <summary>
        /// Any nonzero value hides strips whose screening is "DotProof" in FillStripTypeCombo.
        /// </summary>
        private int _proofType = 0;
        /// <summary>
        /// Device types used as lookup keys when not embedded; it starts empty, so the device combo
        /// stays empty until a list is set.
        /// </summary>
        List<MeasurementDeviceType> _printerMeasDevList = new List<MeasurementDeviceType>();
        private bool _isEmbeddedStrip;
        /// <summary>
        /// Write-only property; a different list reference replaces the stored one, and the stored
        /// list is the caller's own object.
        /// </summary>
        public List<MeasurementDeviceType> PrinterMeasDevList
        {
            set
            {
                if ((value != _printerMeasDevList))
                {
                    _printerMeasDevList = value;
                }
            }
        }

        #endregion

        #region Public constructor
        public StripComboController()
        {
        }
        #endregion

        #region Init combobox
        /// <summary>
        /// Takes all three pools from the system's SystemPools and otherwise behaves like the
        /// overload below.
        /// </summary>
        public void Init(ICPSystem cpSystem, bool isEmbedded)
        {
            this.BaseInitialization(cpSystem.SystemPools.StdPool, cpSystem.SystemPools.StripPool, cpSystem.SystemPools.MeasurementDevicePool);
            _isEmbeddedStrip = isEmbedded;
        }

        public void Init(IStandardPool stdPool, IStripPool stripPool, IMeasurementDevicePool devicePool, bool isEmbedded)
        {
            this.BaseInitialization(stdPool, stripPool, devicePool);
            _isEmbeddedStrip = isEmbedded;
        }

        /// <summary>
        /// Setting DataSource to a Type gives each BindingSource an empty list of that item type,
        /// so the binding members resolve before any item exists.
        /// </summary>
        private void BaseInitialization(IStandardPool stdPool, IStripPool stripPool, IMeasurementDevicePool devicePool)
        {
            _stdPool = stdPool;
            _stripPool = stripPool;
            _devicePool = devicePool;

            m_measurementDevices.DataSource = typeof(ComboItem);
            m_StripItems.DataSource = typeof(ComboTreeItem);
            m_stripPosition.DataSource = typeof(ComboItem<LabelStripPosition>);
        }
        #endregion

        #region Supporting functions
        /// <summary>
        /// Return the index of the combobox containing this guid
        /// </summary>
        /// <param name="id">Guid</param>
        /// <returns>Index or -1</returns>
        static private int FindID(BindingSource list, Guid id)
        {
            // Linear search that returns the first match; every item has to be a ComboItem or the
            // cast throws.
            for (int i = 0; i < list.Count; i++)
            {
                if (((ComboItem)list[i]).ID == id)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Return the index of the combobox containing this string
        /// </summary>
        /// <param name="str">Name</param>
        /// <returns>Index or -1</returns>
        static private int FindString(BindingSource list, string str)
        {
            // Items have to be ComboItem<string>; the name match is exact and case-sensitive.
            for (int i = 0; i < list.Count; i++)
            {
                if (((ComboItem<string>)list[i]).Name == str)
                    return i;
            }
            return -1;
        }
        #endregion

        #region Combobox's fill method

        /// <summary>
        /// Fills the measurement device combo
        /// </summary>
        /// <param name="selectedMeasurementDevice">if not empty and not in the list, this device is added too</param>
        public void FillMeasurementDevicesCombo(Guid selectedMeasurementDevice)
        {
            // In embedded mode the device types come from MeasurementDeviceCollection, so without
            // it nothing is cleared and the previous list remains.
            if (_isEmbeddedStrip && m_measurementDeviceCollection == null) return;

            // Binding is suspended while the list is cleared and rebuilt, so bound controls are
            // not updated item by item.
            m_measurementDevices.SuspendBinding();
            
            m_measurementDevices.Clear();
           
            List<MeasurementDeviceType> keys = new List<MeasurementDeviceType>();
            if (_isEmbeddedStrip)
                keys.AddRange(m_measurementDeviceCollection.Keys);
            else
                keys.AddRange(_printerMeasDevList);
            
            Dictionary<Guid, MeasurementDeviceInfo> deviceList = _devicePool.GetMeasurementDevices(keys);

            foreach (var item in deviceList)
            {
                // A device is listed only when the pool returns a strip array for it (context
                // strips in embedded mode); a null result skips the device, but an empty array
                // does not.
                if (_isEmbeddedStrip)
                {
                    if (_stripPool.GetContextStripsForMeasurementDevice(item.Key) == null) continue;
                }
                else
                {
                    if (_stripPool.GetStripsForMeasurementDevice(item.Key) == null) continue;
                }

                IComboItem comboItem = new ComboItem(item.Key, item.Value.Name, item.Value.Name);
                // Tag holds the whole KeyValuePair here, but only the MeasurementDeviceInfo for
                // the appended selected device, so code reading Tag must handle both types.
                comboItem.Tag = item;
                m_measurementDevices.Add(comboItem);
            }

            // Keeps the current selection available even when its type is not among the keys. A
            // device that is in deviceList but was skipped for having no strips is not added
            // again.
            if (selectedMeasurementDevice != Guid.Empty && !deviceList.ContainsKey(selectedMeasurementDevice))
            {
                MeasurementDeviceInfo selectedValue = _devicePool.GetMeasurementDevice(selectedMeasurementDevice);

                IComboItem comboItem = new ComboItem(selectedMeasurementDevice, selectedValue.Name, selectedValue.Name);
                comboItem.Tag = selectedValue;
                m_measurementDevices.Add(comboItem);
            }

            m_measurementDevices.ResumeBinding();
        }

        /// <summary>
        /// Fills the strip type combo
        /// </summary>
        /// <param name="selectedMeasurementDevice">the device whose strips are listed</param>
        public void FillStripTypeCombo(Guid selectedMeasurementDevice)
        {
            // Clearing happens first, so every early return below leaves the strip combo empty.
            m_StripItems.Clear();

            List<IComboTreeItem> itemList = new List<IComboTreeItem>();

            if (_stripPool != null)
            {
                StripCacheItem[] stripList = null;

                if (_isEmbeddedStrip)
                    stripList = _stripPool.GetContextStripsForMeasurementDevice(selectedMeasurementDevice);
                else
                    stripList = _stripPool.GetStripsForMeasurementDevice(selectedMeasurementDevice);

                // If the device has no strips, nothing is listed at all, not even the default
                // entry.
                if (stripList == null || stripList.Length == 0) return;

                // Exactly one default entry, without an ID, is added. It names the standard's
                // default control strip when that strip exists for this device; otherwise it shows
                // the None text.
                Standard.Standard standard = null;

                if (!_isEmbeddedStrip)
                    standard = _stdPool.GetStandard(m_standardId);
                else
                    standard = _stdPool.GetContextStandard(m_standardId);

                if (standard != null)
                {
                    StripCacheItem defaultStrip = _stripPool.GetStripByName(standard.DefaultControlStrip, selectedMeasurementDevice);
                    if (defaultStrip != null)
                    {
                        IComboTreeItem item = new ComboTreeItem(String.Format(CPTools.Controls.Properties.Resources.StripDefaultType_ImageStrip, defaultStrip.Name));
                        itemList.Add(item);
                    }
                    else
                    {
                        IComboTreeItem item = new ComboTreeItem(String.Format(CPTools.Controls.Properties.Resources.StripDefaultType_ImageStrip, Localized.Resources.Properties.Resources.None));
                        itemList.Add(item);
                    }
                }
                else
                {
                    IComboTreeItem item = new ComboTreeItem(String.Format(CPTools.Controls.Properties.Resources.StripDefaultType_ImageStrip, Localized.Resources.Properties.Resources.None));
                    itemList.Add(item);
                }

                // Collects the strips that go under the bold group node, which is added after the
                // flat list.
                List<KeyValuePair<Guid, string>> colorViewerStripLinkedDescription = new List<KeyValuePair<Guid, string>>();
                foreach (var sci in stripList)
                {
                    // Only these four types are offered. Content and output-calibration strips go
                    // into the flat list. The other two types go only into the group, and only for
                    // output profiles; otherwise they are dropped.
                    if (sci.Type == StripType.ContentStrip ||
                       sci.Type == StripType.OutputCalibration ||
                       sci.Type == StripType.MeasurementQuality ||
                       sci.Type == StripType.ColorControlStrip)
                    {
                        // The screening test is an exact, case-sensitive string match.
                        if (sci.Screening == "DotProof" && _proofType != 0)
                        {
                            continue; //skip dot proof for non DotProof standards
                        }

                        if (sci.Type == StripType.MeasurementQuality || sci.Type == StripType.ColorControlStrip)
                        {
                            if (m_profileType == ProfileType.OutputProfile)
                                colorViewerStripLinkedDescription.Add(new KeyValuePair<Guid, string>(sci.ID, sci.Name));

                            continue;
                        }

                        IComboTreeItem item = new ComboTreeItem(sci.ID, sci.Name);
                        itemList.Add(item);
                    }
                }

                //sort builting strips
                if (itemList.Count > 0)
                {
                    // The default entry is sorted by Name together with the strips, so its
                    // position depends on its resource text, not on having been added first.
                    foreach (var itm in itemList.OrderBy(x => x.Name))
                    {
                        m_StripItems.Add(itm);
                    }
                }

                //sort colorView strips
                if (colorViewerStripLinkedDescription != null && colorViewerStripLinkedDescription.Count > 0)
                {
                    IComboTreeItem braraNexItem = new ComboTreeItem(CPTools.Controls.Properties.Resources.QUARORIOOpenColorStripNodeName);
                    braraNexItem.FontStyle = System.Drawing.FontStyle.Bold;

                    // string.CompareTo is culture-sensitive, so the order of the group's children
                    // follows the current culture.
                    colorViewerStripLinkedDescription.Sort(delegate(KeyValuePair<Guid, string> a, KeyValuePair<Guid, string> b)
                    {
                        return a.Value.CompareTo(b.Value);
                    });

                    foreach (var se in colorViewerStripLinkedDescription)
                    {
                        IComboTreeItem cItem = new ComboTreeItem(se.Key, se.Value);
                        braraNexItem.Items.Add(cItem);
                    }

                    m_StripItems.Add(braraNexItem);
                }
            }
        }

        public bool HasDefaultStrip(Guid deviceId)
        {
            // Follows the same lookup as the default entry in FillStripTypeCombo. It returns true
            // only when an ID is set, the standard (the context one in embedded mode) exists, and
            // a strip with its DefaultControlStrip name exists for the device.
            if (m_standardId == Guid.Empty)
            {
                return false;
            }

            Standard.Standard standard = null;

            if (!_isEmbeddedStrip)
                standard = _stdPool.GetStandard(m_standardId);
            else
                standard = _stdPool.GetContextStandard(m_standardId);

            if (standard == null)
            {
                return false;
            }

            return ((_stripPool.GetStripByName(standard.DefaultControlStrip, deviceId) != null) ? true : false);
        }

        /// <summary>
        /// Fills the strip Position combo
        /// </summary>
        /// <param name="selectedMeasurementDevice">internal devices only offer the bottom position</param>
        public void FillStripPositionCombo(Guid selectedMeasurementDevice)
        {
            // Every guard below returns before Clear, so if any of them fails, the previous
            // position items remain.
            Type enumType = typeof(LabelStripPosition);
            string[] stringArray = Enum.GetNames(enumType);

            if (stringArray == null)
            {
                return;
            }

            int enumCount = stringArray.Length;
            if (enumCount <= 0)
            {
                return;
            }

            Array enumArray = Enum.GetValues(enumType);
            if (enumArray == null)
            {
                return;
            }

            if (enumArray.Length != enumCount)
            {
                return;
            }

            m_stripPosition.Clear();
            // GetNames and GetValues are both ordered by enum value, so index i refers to the same
            // member in both arrays. Example: an internal device yields only Bottom, while an
            // external one yields Bottom, short edge, long edge and right in that value order.
            for (int i = 0; i < enumCount; i++)
            {
                string stripPosition = stringArray[i].ToString();
                string uiString = string.Empty;

                #region get localized string based on strip position
                uiString = this.GetUIStringForLabelStripPositionEnum(stripPosition);
                #endregion

                if (stripPosition == LabelStripPosition.cspBottom.ToString())
                {
                    ComboItem<LabelStripPosition> itemBottom = new ComboItem<LabelStripPosition>((LabelStripPosition)enumArray.GetValue(i), uiString);
                    m_stripPosition.Add(itemBottom);
                }
                else if (!_devicePool.IsInternalMeasurementDevice(selectedMeasurementDevice))
                {
                    if (stripPosition == LabelStripPosition.cspShort.ToString())
                    {
                        ComboItem<LabelStripPosition> itemShortEdge = new ComboItem<LabelStripPosition>((LabelStripPosition)enumArray.GetValue(i), uiString);
                        m_stripPosition.Add(itemShortEdge);
                    }
                    else if (stripPosition == LabelStripPosition.LongEdge.ToString())
                    {
                        ComboItem<LabelStripPosition> itemLongEdge = new ComboItem<LabelStripPosition>((LabelStripPosition)enumArray.GetValue(i), uiString);
                        m_stripPosition.Add(itemLongEdge);
                    }
                    else if (stripPosition == LabelStripPosition.cspRight.ToString())
                    {
                        ComboItem<LabelStripPosition> itemRight = new ComboItem<LabelStripPosition>((LabelStripPosition)enumArray.GetValue(i), uiString);
                        m_stripPosition.Add(itemRight);
                    }
                }
            }
        }
            #endregion

        #region private methods
        /// <summary>
        /// Maps the four known names to localized labels and returns any other name unchanged.
        /// </summary>
        private string GetUIStringForLabelStripPositionEnum(string enumName)
        {
            if (enumName == LabelStripPosition.cspBottom.ToString())
            {
                return(Localized.Resources.Properties.Resources.LabelPosition_Bottom);
            }

            else if (enumName == LabelStripPosition.cspShort.ToString())
            {
                return(Localized.Resources.Properties.Resources.LabelPosition_ShortEdge);
            }

            else if (enumName == LabelStripPosition.LongEdge.ToString())
            {
                return (Localized.Resources.Properties.Resources.LabelPosition_LongEdge);
            }

            else if (enumName == LabelStripPosition.cspRight.ToString())
            {
                return(Localized.Resources.Properties.Resources.LabelPosition_Right);
            }

            return (enumName);
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Only detaches the typed lists from the three sources; the pools and device lists are
        /// left in place.
        /// </summary>
        public void Dispose()
        {
            this.m_measurementDevices.DataSource = null;
            this.m_StripItems.DataSource = null;
            this.m_stripPosition.DataSource = null;
        }

        #endregion

        public Guid StandardId
        {
            get
            {
                return m_standardId;
            }
            // Setting a new ID does not refill anything; FillStripTypeCombo has to run again for
            // the change to show.
            set
            {
                m_standardId = value;
            }
        }

        public ProfileType ProfileType
        {
            get { return m_profileType; }
            set { m_profileType = value; }
        }

        /// <summary>
        /// 0 keeps DotProof strips in the strip list, and any other value hides them.
        /// </summary>
        public int ProofType
        {
            get
            {
                return _proofType;
            }
            set
            {
                _proofType = value;
            }
        }
    }
}
