/*
 * Turns a device name, device type or MeasurementDeviceType into a connection, a repository device
 * type, a device instance, a pool key or a measurement class. Each lookup first asks the
 * registered DeviceConnectionBase.Devices, and the first connection whose IsResponsible accepts
 * the input is used. Only when none accepts it does a hard-coded switch cover the devices that
 * have no connection class. A name matched by neither route throws: NotSupportedException in
 * GetAvailableDevice and CreateDevice, a plain Exception with UNKNOWN_DEVICE_STR in the other two
 * lookups. The class holds no state of its own.
 */
using BasicTools.Logging;
using QUARORIO.CP.CaliContainers;
using QUARORIO.Shared.Measurement.Devices.EyeOne;
using System;

// This code file contains classes which are responsible to create a connection to a device.
// In case a new measurement device should be supported, you might have to modify this file as well.
namespace QUARORIO.Shared.Measurement.Devices
{
    /// <summary>
    /// Stateless, so any instance gives the same answers; the results depend only on the contents
    /// and order of DeviceConnectionBase.Devices.
    /// </summary>
    public class MeasureDeviceAccessFactory
    {
        #region Constants

        /// <summary>
        /// Device names used as switch case labels below. A UV form either has its own constant or
        /// is built by appending " UV" in the case label itself.
        /// </summary>
        public const string GRETAG_MACBETH_SPECTROSCAN_UV_STR = "GretagMacbethSpectroscan UV";
        public const string GRETAG_MACBETH_SPECTROSCAN_STR = "GretagMacbethSpectroscan";
        public const string GRETAG_MACBETH_EYE_ONE_UV_STR = "GretagMacbethEyeOne UV";
        public const string GRETAG_MACBETH_EYE_ONE_STR = "GretagMacbethEyeOne";
        public const string XRITE_EYE_ONE_PRO2_UV_STR = "XRiteEyeOneProV2 UV";
        public const string XRITE_EYE_ONE_PRO2_STR = "XRiteEyeOneProV2";
        public const string BARBIERI_SPECTRO_LFP = "BarbieriSpectroLFP";
        public const string BARBIERI_SPECTRO_SWING = "BarbieriSpectroSwing";
        public const string BARBIERI_SPECTROPAD = "BarbieriSpectroPad";
        /// <summary>
        /// These four are compared only in IsInternalDevice, against the text of a
        /// MeasurementDeviceType value.
        /// </summary>
        public const string INTERNAL_MEASURMENT_DEVICE_HP = "InternalMeasDevHP";
        public const string INTERNAL_MEASURMENT_DEVICE_EPSON = "InternalMeasDevEpson";
        public const string INTERNAL_MEASURMENT_DEVICE_EPSON2 = "InternalMeasDevEpson2";
        public const string INTERNAL_MEASURMENT_DEVICE_CANON = "InternalMeasDevCanon";

        /// <summary>
        /// Message of the plain Exception thrown by ConvertDevNameFromStringToStringKey and
        /// GetTypeOfDeviceInstanceFromDisplayName for names they do not know.
        /// </summary>
        public const string UNKNOWN_DEVICE_STR = "unknown device!";

        /// <summary>
        /// Name of the dummy device. ConvertDevNameFromStringToStringKey returns this same string
        /// as its key.
        /// </summary>
        public const string GMGDUMMYMEASUREDEVICE = "QUARORIODummyMeasureDevice";

        #endregion Constants

        #region IMeasureDeviceFactory members

        /// <summary>
        /// Walks the registered connections in order and returns the first whose type check accepts
        /// t. If several accept it, the order of Devices decides. On false, con is null.
        /// </summary>
        public bool TryGetConnection(Type t, bool isWhiteLinearisation, out DeviceConnectionBase con)
        {
            con = null;
            foreach (DeviceConnectionBase device in DeviceConnectionBase.Devices)
            {
                if (device.IsResponsible(t, isWhiteLinearisation))
                {
                    con = device;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Name-based counterpart used by every lookup below. A registered connection that claims a
        /// name also listed in a switch takes precedence over that switch case.
        /// </summary>
        private bool TryGetConnection(string sDeviceName, out DeviceConnectionBase con)
        {
            con = null;
            foreach (DeviceConnectionBase device in DeviceConnectionBase.Devices)
            {
                if (device.IsResponsible(sDeviceName))
                {
                    con = device;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// For example, "GretagMacbethEyeOne_iO" is claimed by IOConnection and yields its
        /// repository type. "BarbieriSpectroSwing UV" is claimed by no connection shown, so it
        /// falls to the switch and yields BarbieriSpectroLFP.
        /// </summary>
        public MeasureStep.ChartRepository.AvailMeasurementDevice GetAvailableDevice(string sDeviceName)
        {
            DeviceConnectionBase con;
            if (TryGetConnection(sDeviceName, out con))
            {
                return con.GetRepositoryDeviceType();
            }
            else
            {
                switch (sDeviceName)
                {
                    case MeasureDeviceAccessFactory.GRETAG_MACBETH_SPECTROSCAN_UV_STR:
                    case MeasureDeviceAccessFactory.GRETAG_MACBETH_SPECTROSCAN_STR:
                        return MeasureStep.ChartRepository.AvailMeasurementDevice.GretagMacbethSpectroscan;

                    case MeasureDeviceAccessFactory.GRETAG_MACBETH_EYE_ONE_UV_STR:
                    case MeasureDeviceAccessFactory.GRETAG_MACBETH_EYE_ONE_STR:
                        return MeasureStep.ChartRepository.AvailMeasurementDevice.GretagMacbethEyeOne;

                    case MeasureDeviceAccessFactory.XRITE_EYE_ONE_PRO2_UV_STR:
                    case MeasureDeviceAccessFactory.XRITE_EYE_ONE_PRO2_STR:
                    // The literals "I13" and "IO3" map to the same repository type as both Eye-One
                    // families.
                    case "I13":
                    case "IO3":
                        return MeasureStep.ChartRepository.AvailMeasurementDevice.GretagMacbethEyeOne;

                    case MeasureDeviceAccessFactory.BARBIERI_SPECTRO_LFP:
                    // Concatenating a const string with a literal is itself a constant expression,
                    // which is why it can serve as a case label.
                    case MeasureDeviceAccessFactory.BARBIERI_SPECTRO_LFP + " UV":
                    case MeasureDeviceAccessFactory.BARBIERI_SPECTRO_SWING:
                    case MeasureDeviceAccessFactory.BARBIERI_SPECTRO_SWING + " UV":
                        return MeasureStep.ChartRepository.AvailMeasurementDevice.BarbieriSpectroLFP;

                    case MeasureDeviceAccessFactory.BARBIERI_SPECTROPAD:
                    case MeasureDeviceAccessFactory.BARBIERI_SPECTROPAD + " UV":
                        return MeasureStep.ChartRepository.AvailMeasurementDevice.BarbieriSpectroPad;

                    // The dummy device reports the BarbieriSpectroLFP repository type.
                    case MeasureDeviceAccessFactory.GMGDUMMYMEASUREDEVICE:
                        return MeasureStep.ChartRepository.AvailMeasurementDevice.BarbieriSpectroLFP;

                    default:
                        // The unmatched name becomes the exception message.
                        throw new NotSupportedException(sDeviceName);
                }
            }
        }

        /// <summary>
        /// Same two-step lookup as GetAvailableDevice. Connections receive both
        /// softwareFilterSetting and preLinType. In the switch, only the Eye-One and Eye-One Pro
        /// cases pass the filter setting on.
        /// </summary>
        public IMeasureDevice CreateDevice(string sDeviceName, MeasurementConstants.DeviceFilter softwareFilterSetting, QUARORIO.BasicTypes.States.PreLinType preLinType)
        {
            DeviceConnectionBase con;
            if (TryGetConnection(sDeviceName, out con))
            {
                return con.CreateDevice(softwareFilterSetting, preLinType);
            }
            else
            {
                switch (sDeviceName)
                {
                    case MeasureDeviceAccessFactory.GRETAG_MACBETH_SPECTROSCAN_UV_STR:
                    case MeasureDeviceAccessFactory.GRETAG_MACBETH_SPECTROSCAN_STR:
                        return new QUARORIO.Shared.Measurement.Devices.Spectro.QUARORIOMeasureDeviceSpectroscan(MeasurementConstants.ColorSpace.CIELab)
                        {
                            Illumination = MeasurementConstants.Illumination.D50,
                            Observer = MeasurementConstants.Observer.TwoDegree
                        };

                    case MeasureDeviceAccessFactory.GRETAG_MACBETH_EYE_ONE_UV_STR:
                    case MeasureDeviceAccessFactory.GRETAG_MACBETH_EYE_ONE_STR:
                        // Unlike the Spectroscan and Barbieri cases, this one uses separate
                        // statements rather than an object initializer, because
                        // MeasurementDirection depends on preLinType.
                        QUARORIOMeasureDeviceEyeOne eyeOne = new QUARORIOMeasureDeviceEyeOne(MeasurementConstants.ColorSpace.CIELab, softwareFilterSetting);
                        eyeOne.Illumination = MeasurementConstants.Illumination.D50;
                        eyeOne.Observer = MeasurementConstants.Observer.TwoDegree;

                        // RGB_CMY_K_preLin, CMY_K_preLin, K_preLin and monochrome_preLin each set
                        // FromLeftToRight. Any other preLinType leaves MeasurementDirection as the
                        // constructor set it.
                        if (preLinType == QUARORIO.BasicTypes.States.PreLinType.RGB_CMY_K_preLin)
                        {
                            eyeOne.MeasurementDirection = QUARORIODeviceConstants.MeasurementDirection.FromLeftToRight;
                        }
                        else if (preLinType == QUARORIO.BasicTypes.States.PreLinType.CMY_K_preLin
                            || preLinType == QUARORIO.BasicTypes.States.PreLinType.K_preLin
                            || preLinType == QUARORIO.BasicTypes.States.PreLinType.monochrome_preLin)
                        {
                            eyeOne.MeasurementDirection = QUARORIODeviceConstants.MeasurementDirection.FromLeftToRight;
                        }

                        return eyeOne;

                    case MeasureDeviceAccessFactory.GMGDUMMYMEASUREDEVICE:
                        // The dummy gets no illumination, observer or filter setting.
                        return new QUARORIODummyMeasureDevice(MeasurementConstants.ColorSpace.CIELab);

                    // Support for newer hardware, Xrite EyeOne Pro2 latest Hardware
                    case MeasureDeviceAccessFactory.XRITE_EYE_ONE_PRO2_STR:
                    case MeasureDeviceAccessFactory.XRITE_EYE_ONE_PRO2_UV_STR:
                    case "I13":
                    case "IO3":
                        QUARORIOMeasureDeviceEyeOnePro eyeOnePro = new QUARORIOMeasureDeviceEyeOnePro(MeasurementConstants.ColorSpace.CIELab, softwareFilterSetting);
                        eyeOnePro.Illumination = MeasurementConstants.Illumination.D50;
                        eyeOnePro.Observer = MeasurementConstants.Observer.TwoDegree;

                        // Equals on the enum value compares the same members as the == checks in
                        // the Eye-One case, and the outcome is the same: FromLeftToRight for the
                        // four listed types, the constructor's direction otherwise.
                        if (preLinType.Equals(QUARORIO.BasicTypes.States.PreLinType.RGB_CMY_K_preLin))
                        {
                            eyeOnePro.MeasurementDirection = QUARORIODeviceConstants.MeasurementDirection.FromLeftToRight;
                        }
                        else if (preLinType.Equals(QUARORIO.BasicTypes.States.PreLinType.CMY_K_preLin) ||
                                 preLinType.Equals(QUARORIO.BasicTypes.States.PreLinType.K_preLin) ||
                                 preLinType.Equals(QUARORIO.BasicTypes.States.PreLinType.monochrome_preLin))
                        {
                            eyeOnePro.MeasurementDirection = QUARORIODeviceConstants.MeasurementDirection.FromLeftToRight;
                        }

                        return eyeOnePro;

                    case MeasureDeviceAccessFactory.BARBIERI_SPECTRO_LFP:
                    case MeasureDeviceAccessFactory.BARBIERI_SPECTRO_LFP + " UV":
                    case MeasureDeviceAccessFactory.BARBIERI_SPECTRO_SWING:
                    case MeasureDeviceAccessFactory.BARBIERI_SPECTRO_SWING + " UV":

                        // LFP and Swing, with or without " UV", all create the same LFP class, and
                        // softwareFilterSetting is not passed on.
                        return new QUARORIO.Shared.Measurement.Devices.Barbieri.QUARORIOMeasureDeviceLFP(MeasurementConstants.ColorSpace.CIELab)
                        {
                            Illumination = MeasurementConstants.Illumination.D50,
                            Observer = MeasurementConstants.Observer.TwoDegree
                        };

                    case MeasureDeviceAccessFactory.BARBIERI_SPECTROPAD:
                    case MeasureDeviceAccessFactory.BARBIERI_SPECTROPAD + " UV":

                        return new QUARORIO.Shared.Measurement.Devices.Barbieri.QUARORIOMeasureDeviceSpectroPad(MeasurementConstants.ColorSpace.CIELab)
                        {
                            Illumination = MeasurementConstants.Illumination.D50,
                            Observer = MeasurementConstants.Observer.TwoDegree
                        };

                    default:
                        throw new NotSupportedException(sDeviceName);
                }
            }
        }

        #endregion IMeasureDeviceFactory members

        #region Public functions

        /// <summary>
        /// Maps a display name to the key returned by GetPoolName. UV and non-UV forms share a key
        /// where both are listed; for example, "GretagMacbethEyeOne UV" gives "Eye-One".
        /// </summary>
        public string ConvertDevNameFromStringToStringKey(string devDisplayName)
        {
            DeviceConnectionBase con;
            if (TryGetConnection(devDisplayName, out con))
            {
                return con.GetPoolName();
            }
            else
            {
                // Every non-default case assigns key and the default throws, so the empty initial
                // value is never returned.
                string key = string.Empty;
                switch (devDisplayName)
                {
                    case GRETAG_MACBETH_SPECTROSCAN_UV_STR:
                    case GRETAG_MACBETH_SPECTROSCAN_STR:
                        key = "Spectroscan";
                        break;

                    case GRETAG_MACBETH_EYE_ONE_UV_STR:
                    case GRETAG_MACBETH_EYE_ONE_STR:
                        key = "Eye-One";
                        break;

                    case XRITE_EYE_ONE_PRO2_UV_STR:
                    case XRITE_EYE_ONE_PRO2_STR:
                        key = "EyeOnePro2";
                        break;

                    case BARBIERI_SPECTRO_LFP:
                        key = "Barbieri Spectro LFP";
                        break;

                    case BARBIERI_SPECTRO_SWING:
                        key = "Barbieri Spectro Swing";
                        break;

                    case BARBIERI_SPECTROPAD:
                        key = "Barbieri SpectroPad";
                        break;

                    case GMGDUMMYMEASUREDEVICE:
                        key = GMGDUMMYMEASUREDEVICE;
                        break;

                    default:
                        throw new Exception(UNKNOWN_DEVICE_STR);
                }

                return key;
            }
        }

        /// <summary>
        /// Compares the enum value's ToString text, case-sensitively, with the four internal-device
        /// names. Any other value gives false.
        /// </summary>
        public bool IsInternalDevice(MeasurementDeviceType deviceType)
        {
            return (INTERNAL_MEASURMENT_DEVICE_HP.Equals(deviceType.ToString())
                || INTERNAL_MEASURMENT_DEVICE_EPSON.Equals(deviceType.ToString())
                || INTERNAL_MEASURMENT_DEVICE_EPSON2.Equals(deviceType.ToString())
                || INTERNAL_MEASURMENT_DEVICE_CANON.Equals(deviceType.ToString()));
        }

        /// <summary>
        /// The enum's ToString text serves as the device name for both the connection lookup and
        /// the switch. A MeasurementDeviceType therefore resolves only if its text equals one of
        /// these names exactly.
        /// </summary>
        public Type GetTypeOfDeviceInstanceFromDisplayName(MeasurementDeviceType deviceType)
        {
            string sDev = deviceType.ToString();

            DeviceConnectionBase con;
            if (TryGetConnection(sDev, out con))
            {
                return con.GetMeasurementDeviceType();
            }
            else
            {
                switch (sDev)
                {
                    case GRETAG_MACBETH_SPECTROSCAN_UV_STR:
                    case GRETAG_MACBETH_SPECTROSCAN_STR:
                        return typeof(QUARORIO.Shared.Measurement.Devices.Spectro.QUARORIOMeasureDeviceSpectroscan);

                    case GRETAG_MACBETH_EYE_ONE_UV_STR:
                    case GRETAG_MACBETH_EYE_ONE_STR:
                        return typeof(QUARORIO.Shared.Measurement.Devices.EyeOne.QUARORIOMeasureDeviceEyeOne);

                    case XRITE_EYE_ONE_PRO2_STR:
                    case XRITE_EYE_ONE_PRO2_UV_STR:
                        return typeof(QUARORIO.Shared.Measurement.Devices.EyeOne.QUARORIOMeasureDeviceEyeOnePro);

                    case BARBIERI_SPECTRO_LFP:
                    case BARBIERI_SPECTRO_SWING:
                        return typeof(QUARORIO.Shared.Measurement.Devices.Barbieri.QUARORIOMeasureDeviceLFP);

                    case BARBIERI_SPECTROPAD:
                        return typeof(QUARORIO.Shared.Measurement.Devices.Barbieri.QUARORIOMeasureDeviceSpectroPad);

                    case GMGDUMMYMEASUREDEVICE:
                        return typeof(QUARORIODummyMeasureDevice);

                    default:
                        throw new Exception(UNKNOWN_DEVICE_STR);
                }
            }
        }

        #endregion Public functions
    }
}
