/*
 * Reads the measurement devices once, from the XML text the database layer returns, into a
 * dictionary keyed by device id and a set of ids whose software filter is on; nothing changes them
 * afterwards. Lookups by name or device type first scan the dictionary for an id and then read the
 * dictionary or the set by that id, so an unknown name or type ends at Guid.Empty and the empty
 * answer. The default device and the per-printer strip query are both drawn from the same
 * dictionary, the latter together with a strip pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Db;

namespace CPTools.Pools.Pools
{
    /// <summary>
    /// The measurement devices of the database (MeasurementDevice rows: ID, Name, IsInternal, Type,
    /// SoftwareFilter), read once when the pool is made.
    /// </summary>
    public class MeasurementDevicePool : IMeasurementDevicePool
    {
        /// <summary>
        /// Keyed by device id. A later row with the same id replaces an earlier one, so each id
        /// appears once.
        /// </summary>
        private readonly Dictionary<Guid, MeasurementDeviceInfo> _devices = new Dictionary<Guid, MeasurementDeviceInfo>();
        /// <summary>
        /// Ids of the devices whose SoftwareFilter value reads as true. It is filled only in the
        /// constructor.
        /// </summary>
        private readonly HashSet<Guid> _softwareFilter = new HashSet<Guid>();

        public MeasurementDevicePool(ICPDatabase db)
            : this(db.DBCommon)
        {
        }

        public MeasurementDevicePool(IDbCommon db)
        {
            string xml = string.Empty;
            // A failed read or an empty text leaves both collections empty, so every lookup
            // returns its empty answer.
            if (!db.GetMeasurementDevices(ref xml) || string.IsNullOrEmpty(xml))
                return;

            var doc = new XmlDocument();
            doc.LoadXml(xml);
            // The // path finds MeasurementDevice elements at any depth, so the wrapping element
            // of the rows does not matter.
            XmlNodeList nodes = doc.SelectNodes("//MeasurementDevice");
            bool defaultSeen = false;
            foreach (XmlNode node in nodes)
            {
                Guid id;
                MeasurementDeviceType type;
                // A row whose ID is no Guid, or whose Type names no MeasurementDeviceType
                // (compared ignoring case), is skipped whole.
                if (!Guid.TryParse(Child(node, "ID"), out id) || !Enum.TryParse(Child(node, "Type"), true, out type))
                    continue;

                bool isInternal = IsTrue(Child(node, "IsInternal"));
                // Only the first row marked default keeps the mark. Once defaultSeen is set, later
                // IsDefault rows load as not default, so at most one device is default. A skipped
                // row never sets defaultSeen.
                bool isDefault = IsTrue(Child(node, "IsDefault")) && !defaultSeen;
                defaultSeen |= isDefault;
                _devices[id] = new MeasurementDeviceInfo(id, Child(node, "Name"), isInternal, isDefault, type);
                if (IsTrue(Child(node, "SoftwareFilter")))
                    _softwareFilter.Add(id);
            }
        }

        /// <summary>
        /// Reads a field as a child element's text or, failing that, as an attribute of the row. A
        /// field found in neither form is the empty string, which parses as no Guid, no type and
        /// false.
        /// </summary>
        private static string Child(XmlNode node, string name)
        {
            XmlNode child = node.SelectSingleNode(name);
            if (child != null)
                return child.InnerText;
            XmlAttribute attribute = node.Attributes != null ? node.Attributes[name] : null;
            return attribute != null ? attribute.Value : string.Empty;
        }

        private static bool IsTrue(string value)
        {
            // Only "1" and "true" in any case count as true. "0", "yes" and the empty string are
            // all false.
            return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }

        public Guid GetMeasurementDeviceID(string name)
        {
            // The name is compared exactly, case included. The first match in dictionary order
            // wins, and no match gives Guid.Empty.
            return _devices.Values.Where(d => d.Name == name).Select(d => d.ID).FirstOrDefault();
        }

        public string GetMeasurementDeviceName(Guid id)
        {
            MeasurementDeviceInfo device;
            return _devices.TryGetValue(id, out device) ? device.Name : string.Empty;
        }

        public bool IsInternalMeasurementDevice(Guid id)
        {
            MeasurementDeviceInfo device;
            // An unknown id counts as not internal.
            return _devices.TryGetValue(id, out device) && device.IsPrinterInternal;
        }

        public bool HasSoftwareFilter(Guid id)
        {
            return _softwareFilter.Contains(id);
        }

        public bool HasSoftwareFilter(string deviceName)
        {
            // Resolves the name through GetMeasurementDeviceID, then looks that id up in the
            // filter set.
            return HasSoftwareFilter(GetMeasurementDeviceID(deviceName));
        }

        public bool HasSoftwareFilter(MeasurementDeviceType deviceType)
        {
            // Uses the id of the first device of that type that GetID finds.
            return HasSoftwareFilter(GetID(deviceType));
        }

        public MeasurementDeviceInfo GetMeasurementDevice(Guid id)
        {
            MeasurementDeviceInfo device;
            return _devices.TryGetValue(id, out device) ? device : null;
        }

        /// <summary>
        /// The device marked as default, else the first external device, else the first device.
        /// </summary>
        public MeasurementDeviceInfo GetDefaultMeasurementDevice()
        {
            // Three tries in order: the one default device, then the first device not internal to
            // a printer, then any device. It returns null only when the pool is empty. Example:
            // internal device A and external device B, neither default, give B.
            return _devices.Values.FirstOrDefault(d => d.IsDefault)
                ?? _devices.Values.FirstOrDefault(d => !d.IsPrinterInternal)
                ?? _devices.Values.FirstOrDefault();
        }

        public Dictionary<Guid, MeasurementDeviceInfo> GetAllMeasurementDevices()
        {
            // Returns a copy, so callers may change the dictionary without touching the pool. The
            // device objects themselves are shared.
            return new Dictionary<Guid, MeasurementDeviceInfo>(_devices);
        }

        public Dictionary<Guid, MeasurementDeviceInfo> GetMeasurementDevices(List<MeasurementDeviceType> internalDevices)
        {
            // Filters by device type only, whatever the IsPrinterInternal flag. An empty list
            // gives an empty dictionary.
            return _devices.Where(p => internalDevices.Contains(p.Value.DevType)).ToDictionary(p => p.Key, p => p.Value);
        }

        /// <summary>
        /// For every external device and the printer's own internal device: the names of the
        /// printer calibration strips of that device; devices without such strips are left out.
        /// </summary>
        public Dictionary<Guid, IList<string>> GetMeasDevicesForPrinterWithCaliStrip(MeasurementDeviceType internalDevice, IStripPool stripPool)
        {
            var result = new Dictionary<Guid, IList<string>>();
            foreach (MeasurementDeviceInfo device in _devices.Values)
            {
                // Internal devices of any other type are skipped, and every external device is
                // considered. Example: with internalDevice X, the internal device of type X and
                // all external devices are queried.
                if (device.IsPrinterInternal && device.DevType != internalDevice)
                    continue;

                StripCacheItem[] strips = stripPool.GetStripsForMeasurementDevice(device.ID);
                // A null answer from the strip pool leaves the device out, just as a list without
                // printer calibration strips does.
                if (strips == null)
                    continue;

                List<string> names = strips.Where(s => s.Type == StripType.printerCalibration).Select(s => s.Name).ToList();
                if (names.Count > 0)
                    result.Add(device.ID, names);
            }

            return result;
        }

        public Guid GetID(MeasurementDeviceType device)
        {
            // Returns the first device of that type in dictionary order, or Guid.Empty when there
            // is none.
            return _devices.Values.Where(d => d.DevType == device).Select(d => d.ID).FirstOrDefault();
        }
    }
}
