/*
 * Specializes the ISis device so that a software filter setting, chosen in the constructor, is
 * sent as two device options. The filter is first mapped to a MeasurementFlow value and then
 * passed by name as IlluminationCondition. The method returns the first error it meets and
 * otherwise returns NoError.
 */
using System;

namespace QUARORIO.Shared.Measurement.Devices
{
    public class QUARORIOMeasureDeviceISis2 : QUARORIOMeasureDeviceISis
    {
        /// <summary>
        /// This is read every time SetFilterSettings runs, so the choice is fixed for the life of
        /// the instance.
        /// </summary>
        private MeasurementConstants.DeviceFilter _softwarefilter;

        public QUARORIOMeasureDeviceISis2(MeasurementConstants.ColorSpace resultType, MeasurementConstants.DeviceFilter softwareFilterSetting)
            : base(resultType)
        {
            _softwarefilter = softwareFilterSetting;
        }

        protected override ISIS.iSisErrorType SetFilterSettings()
        {
            string newFlowValue = string.Empty;
            // The switch matches on the enum member's name. Any other filter throws
            // ArgumentException before either option is sent.
            switch (_softwarefilter.ToString())
            {
                case "M0":
                    newFlowValue = "1"; //uncut
                    break;
                case "M1":
                    newFlowValue = "1"; //partial, full would be 0
                    break;
                case "M2":
                    newFlowValue = "0"; //measurement needs uv for right results
                    break;
                default:
                    throw new ArgumentException();
            }

            ISIS.iSisErrorType retVal = s_isis.SetOption("MeasurementFlow", newFlowValue);
            if (retVal != ISIS.iSisErrorType.NoError)
            {
                return retVal;
            }

            // This is reached only when MeasurementFlow was accepted, so a failure there means
            // IlluminationCondition is never sent.
            retVal = s_isis.SetOption("IlluminationCondition", _softwarefilter.ToString());
            if (retVal != ISIS.iSisErrorType.NoError)
            {
                return retVal;
            }

            return ISIS.iSisErrorType.NoError;
        }
    }
}
