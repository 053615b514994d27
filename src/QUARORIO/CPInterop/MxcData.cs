using System.Collections.Generic;

namespace QUARORIO.CPInterop
{
    /// <summary>
    /// Both fields are public and stay null until a caller assigns them. Dictionary keys are device
    /// IDs.
    /// </summary>
    public class MxcData
    {
        // Attributes
        public string MeasureDeviceSpecification;                            // Spot measurement device [because Metric and Imperial measurement devices can have the same id]

        // Objects
        public Dictionary<string, QUARORIO.ColorDomain.DeviceType> DeviceSpecifications;     // List of device descriptions for this MXC. Key is devide ID
    }
}
