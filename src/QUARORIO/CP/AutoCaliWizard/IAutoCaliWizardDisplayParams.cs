using System;
using System.Runtime.InteropServices;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.ConsistencyCheck;
using QUARORIO.CP.Printer;
using QUARORIO.Printers;
using QUARORIO.Shared.Measurement;
using QUARORIO.BasicTypes.States;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CP.AutoCaliWizard
{
    /// <summary>
    ///     IAutoCaliWizardDisplayParams interface defines all AutoCaliWizard
    ///     object that are exposed through all the states to each other
    ///     and specially to the UI layer.
    /// </summary>
    [ComVisible(false)]
    public interface IAutoCaliWizardDisplayParams
    {
        /// <summary>
        ///     Indicates whether the state is a Maintenance step.
        /// </summary>
        bool IsMaintenanceStep
        {
            // True while the running state is a maintenance step.
            get;
        }

        /// <summary>
        ///     Indicates whether the state is a AutoCaliPreCheck step.
        /// </summary>
        bool IsAutoCaliPreCheckStep
        {
            get;
        }

        /// <summary>
        ///     Indicates whether the printer is connected with the ILS30.
        /// </summary>
        bool IsILS30
        {
            // True when the printer is connected with the ILS30.
            get;
        }

        /// <summary>
        ///     Indicates whether the state is any PreCalibrationStep
        /// </summary>
        bool IsPreCalibrationSteps
        {
            // True for any step that runs before the calibration iterations.
            get;
        }

        string PrinterName
        {
            get;
        }

        Guid PrinterId
        {
            get;
        }

        Guid CaliSetId
        {
            get;
        }

        string PrinterTypeName
        {
            get;
        }

        string PrinterConnectionData
        {
            get;
        }

        /// <summary>
        /// Queue status of the printer; PrinterErrorMessage gives the text for an error status.
        /// </summary>
        QueueStatus PrinterStatus
        {
            get;
        }

        string PrinterErrorMessage
        {
            get;
        }

        string CaliSetName
        {
            get;
        }

        string MediaName
        {
            get;
        }

        string MeasurementDeviceName
        {
            get;
        }
    }
}
