/*
 * Describes one measurement device with values fixed at construction and exposed only through
 * getters. FullName prefers a display name looked up by device type in
 * MeasurementDevice.deviceTypeNames. It falls back to the device's own name when that lookup
 * yields null.
 */
using System;
using QUARORIO.CP.CaliContainers;

namespace QUARORIO.CPTypes.Types
{
    public class MeasurementDeviceInfo
    {
        public MeasurementDeviceInfo(Guid id, string name, bool isInternal, bool isDefault, MeasurementDeviceType devType)
        {
           _deviceID = id;
            _name = name;
            _isInternal = isInternal;
            _isDefault = isDefault;
            _type = devType;
        }

        private Guid _deviceID;
        public Guid ID { get { return _deviceID; } }

        private string _name;
        public string Name { get { return _name; } }

        public string FullName
        {
            get
            {
                string fullName;
                // A miss in the lookup, or a null entry, leaves fullName null, and then the
                // device's own name is returned. A hit returns the type's name, so two devices of
                // the same type share one FullName.
                MeasurementDevice.deviceTypeNames.TryGetValue(_type, out fullName); 
                return fullName??_name; 
            }
        }

        private bool _isInternal;
        public bool IsPrinterInternal { get { return _isInternal; } }

        private bool _isDefault;
        public bool IsDefault { get { return _isDefault; } }

        private MeasurementDeviceType _type;
        public MeasurementDeviceType DevType { get { return _type; } }

    }
   
}
