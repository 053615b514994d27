using System;
using System.Collections.Generic;
using System.Reflection;

using QUARORIO.BasicTypes.States;
using QUARORIO.MeasureStep.ChartRepository;

namespace QUARORIO.Shared.Measurement.Devices
{
    /// <summary>
    /// Base of the device connections. Each connection says which device names and device classes
    /// it handles and creates the device for them. A new measurement device gets a class derived
    /// from this one; Devices finds it by itself.
    /// </summary>
    public abstract class DeviceConnectionBase : global::BasicTools.TraceBase<DeviceConnectionBase>
    {
        private static List<DeviceConnectionBase> _devices;
        private static readonly object _devicesLock = new object();

        /// <summary>
        /// Text of the last problem found while looking for the device.
        /// </summary>
        protected string _errorMessage;

        /// <summary>
        /// One instance of every non-abstract class derived from DeviceConnectionBase in this
        /// assembly, in type name order.
        /// </summary>
        public static IEnumerable<DeviceConnectionBase> Devices
        {
            get
            {
                lock (_devicesLock)
                {
                    if (_devices == null)
                    {
                        List<DeviceConnectionBase> devices = new List<DeviceConnectionBase>();
                        Type[] types;
                        try
                        {
                            types = typeof(DeviceConnectionBase).Assembly.GetTypes();
                        }
                        catch (ReflectionTypeLoadException ex)
                        {
                            types = Array.FindAll(ex.Types, t => t != null);
                        }
                        Array.Sort(types, (a, b) => string.CompareOrdinal(a.FullName, b.FullName));
                        foreach (Type t in types)
                        {
                            if (t.IsClass && !t.IsAbstract && typeof(DeviceConnectionBase).IsAssignableFrom(t)
                                && t.GetConstructor(Type.EmptyTypes) != null)
                            {
                                devices.Add((DeviceConnectionBase)Activator.CreateInstance(t));
                            }
                        }
                        _devices = devices;
                    }
                    return _devices;
                }
            }
        }

        /// <summary>
        /// True when this connection handles devices of the given class.
        /// </summary>
        public abstract bool IsResponsible(Type t, bool isWhiteLinearisation);

        /// <summary>
        /// True when this connection handles the device of the given name.
        /// </summary>
        public abstract bool IsResponsible(string deviceName);

        public abstract IMeasureDevice CreateDevice(MeasurementConstants.DeviceFilter softwareFilterSetting, PreLinType preLinType);

        public abstract AvailMeasurementDevice GetRepositoryDeviceType();

        public abstract Type GetMeasurementDeviceType();

        /// <summary>
        /// Key of the device in the device pool.
        /// </summary>
        public abstract string GetPoolName();

        /// <summary>
        /// Looks for the device: true when it is attached with the physical filter asked for.
        /// hasSoftwareFilters tells whether it offers software filters; errorMessage is the
        /// problem found, or empty.
        /// </summary>
        public bool CheckDevice(bool useUvCut, out bool hasSoftwareFilters, out string errorMessage)
        {
            _errorMessage = string.Empty;
            bool connected = IsDeviceConnected(useUvCut);
            hasSoftwareFilters = HasSoftwareFilters;
            errorMessage = _errorMessage ?? string.Empty;
            return connected;
        }

        /// <summary>
        /// True when the device is attached (with the physical filter asked for).
        /// </summary>
        protected abstract bool IsDeviceConnected(bool useUvCut);

        /// <summary>
        /// Whether the device seen by the last IsDeviceConnected offers software filters.
        /// </summary>
        protected abstract bool HasSoftwareFilters { get; }
    }
}
