using System;
using QUARORIO.CP.AutoCaliWizard;
using QUARORIO.Printers;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.Printer;

namespace QUARORIO.CP.AutoCaliWizard
{
    /// <summary>
    /// Static factory used to return Maintenance step for a given printer. This factory checks the printer's maintenance function and accordingly instantiates the autocali maintenance step
    /// </summary>
    internal class MaintenanceStepFactory
    {
        #region CONST Declarations
        internal const string NOPRINTER_STR = "No Printer for maintenace step (ACW)";
        internal const string INVALIDCAST_STR = "Invalid cast for maintenace step (ACW)";
        #endregion        

        /// <summary>
        /// Factory method responsible for instantiating the correct maintenance step given a printer.
        /// </summary>
        /// <param name="printer">The printer for with we require the maintenance step.</param>
        /// <param name="maintenanceStep">The IAutoCaliMaintenanceStep maintenance step for this printer.</param>        
        /// <returns>IQuarorioResult result of the check existence and  creation.</returns>
        public static IQuarorioResult CreateMaintenanceStepForPrinter(PrinterBase printer, out IAutoCaliMaintenanceStep maintenanceStep, ICPSystem system)
        {
            // The out parameter starts as null so that every early return, including the success
            // path for printers without maintenance, yields no step.
            maintenanceStep = null;
            IQuarorioResult r = QuarorioResultFactory.GetSuccess();
            // A null printer gets its own message, which lets callers tell it apart from a printer
            // that lacks maintenance support.
            if (null == printer) return QuarorioResultFactory.GetErrorFromException(new InvalidCastException(NOPRINTER_STR));

            // Only printers implementing IACWMaintenance can supply a maintenance function; any
            // other printer type is an error here.
            IACWMaintenance idevice = printer as IACWMaintenance;            
            if(null == idevice)
            return QuarorioResultFactory.GetErrorFromException(new InvalidCastException(INVALIDCAST_STR));
            // SAIL_MAINTENANCE_NONE is not an error: success is returned with a null step, so
            // callers must check the step as well as the result.
            if ((QUARORIO.Printers.MaintenanceFunctions)idevice.MaintenanceFct==QUARORIO.Printers.MaintenanceFunctions.SAIL_MAINTENANCE_NONE)
                return r;
            // The printer's own maintenance function is passed on, so the created step matches
            // what this printer reports.
            r = MaintenanceStep.Create(printer, idevice.MaintenanceFct, out maintenanceStep, system);            

            return r;
        }        
    }
}
