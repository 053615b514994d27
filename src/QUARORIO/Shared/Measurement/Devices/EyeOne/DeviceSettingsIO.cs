using System;
using System.IO;
using System.Xml.Serialization;

namespace QUARORIO.Shared.Measurement.Devices.EyeOne
{
    /// <summary>
    /// Tuning of the i1iO scan (speed and delay from patch width and integration time) and its
    /// log file. Read from an XML file (see LoadFromFile); without one the values below apply.
    /// Lengths are in mm, times in the units the device reports its integration time in.
    /// </summary>
    [Serializable]
    public class DeviceSettingsIO
    {
        public DeviceSettingsIO()
        {
            SamplesPerPatch = 3;
            ApertureSizeMin = 3.5f;
            ApertureSizeMax = 4.5f;
            IntegrationTimeMinValue = 0.01f;
            IntegrationTimeThresholdValue = 0.01f;
            IntegrationTimeCorrectedValue = 0.02f;
            PatchSizeThreshold = 10.0f;
            DelayTimeSmallPatches = 100;
            DelayTimeLargePatches = 50;
            DelayTimeCorrectionValue = 50;
            UseLogFile = false;
            LogFile = "DeviceSettingsIO.log";
        }

        /// <summary>
        /// Samples the device takes per patch while scanning.
        /// </summary>
        public int SamplesPerPatch { get; set; }

        public float ApertureSizeMin { get; set; }

        public float ApertureSizeMax { get; set; }

        /// <summary>
        /// Minimum time per patch added to the sampling time.
        /// </summary>
        public float IntegrationTimeMinValue { get; set; }

        /// <summary>
        /// Above this integration time IntegrationTimeCorrectedValue and DelayTimeCorrectionValue
        /// apply.
        /// </summary>
        public float IntegrationTimeThresholdValue { get; set; }

        public float IntegrationTimeCorrectedValue { get; set; }

        /// <summary>
        /// Patches narrower than this get DelayTimeSmallPatches, the others DelayTimeLargePatches.
        /// </summary>
        public float PatchSizeThreshold { get; set; }

        public int DelayTimeSmallPatches { get; set; }

        public int DelayTimeLargePatches { get; set; }

        public int DelayTimeCorrectionValue { get; set; }

        public bool UseLogFile { get; set; }

        public string LogFile { get; set; }

        /// <summary>
        /// The settings of the file; null when the file is missing or cannot be read.
        /// </summary>
        public static DeviceSettingsIO LoadFromFile(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return null;
            }
            try
            {
                using (FileStream stream = File.OpenRead(fileName))
                {
                    return (DeviceSettingsIO)new XmlSerializer(typeof(DeviceSettingsIO)).Deserialize(stream);
                }
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }
    }
}
