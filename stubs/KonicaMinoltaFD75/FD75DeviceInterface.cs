// Stand-in for the Konica Minolta FD-75 device interface SDK, which is not available here. It
// lets the FD-75 code run: no instrument is ever found, so every call answers "device does not
// exist" and no measurement value is delivered.
using System;

namespace KonicaMinolta.FD75
{
    /// <summary>
    /// The SDK calls used by the FD-75 wrapper. Results are the SDK's result codes as int.
    /// </summary>
    public static class FD75DeviceInterface
    {
        /// <summary>
        /// The result code "device does not exist" (DI_ERR_DEVICE_NOT_EXIST).
        /// </summary>
        public const int DeviceNotExist = 23;

        public static int EnumDevice(ref IntPtr deviceHandle)
        {
            deviceHandle = IntPtr.Zero;
            return DeviceNotExist;
        }

        public static int CloseDevice(IntPtr deviceHandle)
        {
            return DeviceNotExist;
        }

        public static int SetProperty(IntPtr deviceHandle, int property, ref int value)
        {
            return DeviceNotExist;
        }

        public static int GetButtonStatus(IntPtr deviceHandle, int[] state)
        {
            return DeviceNotExist;
        }

        public static int DoCalibration(IntPtr deviceHandle, int option)
        {
            return DeviceNotExist;
        }

        public static int DoMeasurement(IntPtr deviceHandle)
        {
            return DeviceNotExist;
        }

        /// <summary>
        /// The number of samples of the last measurement: none.
        /// </summary>
        public static int GetNumSamples(IntPtr deviceHandle)
        {
            return 0;
        }

        public static int GetColor(IntPtr deviceHandle, int index, float[] color)
        {
            return DeviceNotExist;
        }

        public static int GetSpectrum(IntPtr deviceHandle, int index, float[] spectrum, int length)
        {
            return DeviceNotExist;
        }
    }
}
