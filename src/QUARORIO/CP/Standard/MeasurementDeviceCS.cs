/*
 * Converts between DeviceTypeForMeasurementDataWrapper values and their display texts, which come
 * from the CPTypes resource strings. ToString maps an enum value to its resource text. ToEnum goes
 * the other way and accepts either the enum member name or that same resource text. ToEnum checks
 * the same enum-to-resource pairs that ToString uses, so text produced by ToString parses back to
 * the value it came from, as long as the resource texts differ from one another.
 */
using QUARORIO.Types.Enums;

namespace QUARORIO.CP.Standard
{
    public class MeasurementDeviceCS
    {
        /// <summary>
        /// Builds the full measurement device text from the DeviceTypeForMeasurementDataWrapper value (Resources)
        /// </summary>
        /// <param name="cs">DeviceTypeForMeasurementDataWrapper</param> DeviceType 
        public static string ToString(DeviceTypeForMeasurementDataWrapper cs)
        {
            // Stays empty when cs matches none of the cases, for example an integer cast to the
            // enum outside the listed members, so callers get an empty string rather than an
            // exception.
            string csTypeText = string.Empty;

            switch (cs)
            {
                case DeviceTypeForMeasurementDataWrapper.XRGA:
                    csTypeText = CPTypes.Properties.Resources.MDCSType_XRGA;
                    break;
                case DeviceTypeForMeasurementDataWrapper.BARBIERI:
                    csTypeText = CPTypes.Properties.Resources.MDCSType_Barbieri;
                    break;
                case DeviceTypeForMeasurementDataWrapper.GMDI:
                    csTypeText = CPTypes.Properties.Resources.MDCSType_GMDI;
                    break;
                case DeviceTypeForMeasurementDataWrapper.NIST:
                    csTypeText = CPTypes.Properties.Resources.MDCSType_NIST;
                    break;
                case DeviceTypeForMeasurementDataWrapper.OTHERS:
                    csTypeText = CPTypes.Properties.Resources.MDCSType_OTHERS;
                    break;
                case DeviceTypeForMeasurementDataWrapper.UNKNOWN:
                    csTypeText = CPTypes.Properties.Resources.MDCSType_UNKNNOWN;
                    break;
                case DeviceTypeForMeasurementDataWrapper.XRDI:
                    // XRDI is paired with the MDCSType_XRITE resource, and ToEnum uses the same
                    // pairing.
                    csTypeText = CPTypes.Properties.Resources.MDCSType_XRITE;
                    break;
            }
            return csTypeText;
        }
        /// <summary>
        /// Returns the proper Type from a given string (enum, resource)
        /// </summary>
        /// <param name="var">The enum value or the resource text</param>
        /// <returns>A Type</returns>
        public static DeviceTypeForMeasurementDataWrapper ToEnum(string var)
        {
            // Each test accepts either the member name, compared exactly and case-sensitively, or
            // the resource text. This lets both stored identifiers and displayed text parse back.
            // The tests run in order and the first match wins.
            if (var == DeviceTypeForMeasurementDataWrapper.XRGA.ToString() || var == CPTypes.Properties.Resources.MDCSType_XRGA)
            {
                return DeviceTypeForMeasurementDataWrapper.XRGA;
            }
            if (var == DeviceTypeForMeasurementDataWrapper.BARBIERI.ToString() || var == CPTypes.Properties.Resources.MDCSType_Barbieri)
            {
                return DeviceTypeForMeasurementDataWrapper.BARBIERI;
            }
            if (var == DeviceTypeForMeasurementDataWrapper.GMDI.ToString() || var == CPTypes.Properties.Resources.MDCSType_GMDI)
            {
                return DeviceTypeForMeasurementDataWrapper.GMDI;
            }
            if (var == DeviceTypeForMeasurementDataWrapper.NIST.ToString() || var == CPTypes.Properties.Resources.MDCSType_NIST)
            {
                return DeviceTypeForMeasurementDataWrapper.NIST;
            }
            if (var == DeviceTypeForMeasurementDataWrapper.OTHERS.ToString() || var == CPTypes.Properties.Resources.MDCSType_OTHERS)
            {
                return DeviceTypeForMeasurementDataWrapper.OTHERS;
            }
            if (var == DeviceTypeForMeasurementDataWrapper.UNKNOWN.ToString() || var == CPTypes.Properties.Resources.MDCSType_UNKNNOWN)
            {
                return DeviceTypeForMeasurementDataWrapper.UNKNOWN;
            }
            if (var == DeviceTypeForMeasurementDataWrapper.XRDI.ToString() || var == CPTypes.Properties.Resources.MDCSType_XRITE)
            {
                return DeviceTypeForMeasurementDataWrapper.XRDI;
            }
            // Null, empty or unmatched input falls through to UNKNOWN instead of throwing; "xrga"
            // in lower case, for instance, is not matched.
            return DeviceTypeForMeasurementDataWrapper.UNKNOWN;
        }
    }
    
}
