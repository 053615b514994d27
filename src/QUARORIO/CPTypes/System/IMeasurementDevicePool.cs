using System;
using System.Collections.Generic;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CPTypes.System
{
    /// <summary>
    /// Provides cache for internal measurement devices, filled from server database
    /// </summary>
    public interface IMeasurementDevicePool
    {
        /// <summary>
        /// Gets the ID of the measurement device
        /// </summary>
        /// <param name="name">names of the device</param>
        /// <returns>Database id</returns>
        Guid GetMeasurementDeviceID(string name);

        /// <summary>
        /// Gets the name of the measurement device
        /// </summary>
        /// <param name="id">Database id of measurement device</param>
        /// <returns>Name of the device device</returns>
        string GetMeasurementDeviceName(Guid id);

        /// <summary>
        /// Checks if the device is internal device or not
        /// </summary>
        /// <param name="id">Database id of the measurement device</param>
        /// <returns>True if the device is internal device</returns>
        bool IsInternalMeasurementDevice(Guid id);

        /// <summary>
        /// Checks if the device has soft filter
        /// </summary>
        /// <param name="id">Database id of the measurement device</param>
        /// <returns>True if the device has soft filter</returns>
        bool HasSoftwareFilter(Guid id);


        /// <summary>
        /// Checks if the device has soft filter
        /// </summary>
        /// <param name="deviceName">Name of the measurement device</param>
        /// <returns>True if the device has soft filter</returns>
        bool HasSoftwareFilter(string deviceName);

        /// <summary>
        /// Third HasSoftwareFilter overload, keyed by device type rather than by database id or
        /// device name.
        /// </summary>
        bool HasSoftwareFilter(MeasurementDeviceType deviceType);

        /// <summary>
        /// Gets the measurement device by its unique id
        /// </summary>
        /// <param name="id">Database id of measurement device</param>
        /// <returns>The measurement device info</returns>
        MeasurementDeviceInfo GetMeasurementDevice(Guid id);

        /// <summary>
        /// Gets the default measurement device
        /// </summary>
        /// <returns>Default measurement device</returns>
        MeasurementDeviceInfo GetDefaultMeasurementDevice();

        /// <summary>
        /// Gets all measurement devices
        /// </summary>
        /// <returns>Dictionary of measurement devices by their id</returns>
        /// <remarks>Such pools SHOULD NOT expose List&lt;&gt;.
        /// List&lt;&gt; is more likely to be changed that signature or arguments in method.</remarks>
        Dictionary<Guid, MeasurementDeviceInfo> GetAllMeasurementDevices();

        /// <summary>
        /// Narrows the device dictionary to the listed internal device types. The keys are database
        /// ids, as in GetAllMeasurementDevices. The argument is a List of types, so passing several
        /// types returns the devices for all of them in one dictionary.
        /// </summary>
        Dictionary<Guid, MeasurementDeviceInfo> GetMeasurementDevices(List<MeasurementDeviceType> internalDevices);

        /// <summary>
        /// Gets all measurement devices for the printer, which has calibration strip
        /// </summary>
        /// <param name="internalDevice">Internal measurement device of the printer</param>
        /// <param name="stripPool">Pool of the strips</param>
        /// <returns>Dictionary of measurement devices by the ids</returns>
        Dictionary<Guid, IList<string>> GetMeasDevicesForPrinterWithCaliStrip(MeasurementDeviceType internalDevice, IStripPool stripPool);

        /// <summary>
        /// Gets the id of the spectro
        /// </summary>
        /// <param name="device">MeasurementDevicePool enum type</param>
        Guid GetID(MeasurementDeviceType device);       
    }
}
