/*
 * Serializable set of parameters for starting the calibration wizard: profile type, measurement
 * devices, printer, measure conditions, previous results, and identifiers for paper, printer
 * calibration and container.
 */
using System;
using System.Collections.Generic;

using QUARORIO.Shared.Measurement;
using QUARORIO.BasicTypes.States;
using RemoteTools.RemoteProperties;

namespace CPRemoteTypes
{
    [Serializable]
    public class RemoteCaliWizardStartParams
    {
        public ProfileType CaliProfileType;
        public bool IsCustomCalibration;
        public PreLinType PreLinNeeded;
        public IList<RemoteMeasDeviceTagInfo> MeasureDevices;
        public RemoteMeasDeviceTagInfo LastCalibrationDevice;
        public bool ShouldUpdatePrinterSettings;
        public IRemoteObject PrinterObject;
        public Guid PrinterId;
        public IMeasureCondition Condition;
        public IMeasureCondition LastMeasureCondition;
        public IMeasureCondition PrelinCondition;
        public IMeasureAction LastCalibrationResults;
        public string CalibrationSetName;
        public string PaperName;
        public string PrinterName;
        public string Media;
        public Guid PaperTypeID;
        public Guid PrinterCaliID;
        public Guid CaliContainerID;
        public bool SupportWhiteContext;
        public bool isCaliWhite;

        /// <summary>
        /// Only MeasureDevices gets a new object, an empty list that callers can add devices to at
        /// once. The Guid and PrinterObject assignments repeat the field defaults, and other
        /// reference fields such as Condition stay null.
        /// </summary>
        public RemoteCaliWizardStartParams()
        {
            PrinterCaliID = Guid.Empty;
            CaliContainerID = Guid.Empty;
            PaperTypeID = Guid.Empty;
            PrinterObject = null;
            MeasureDevices = new List<RemoteMeasDeviceTagInfo>();
        }
    }
}
