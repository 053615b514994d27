/*
 * Picks and builds the pre-linearization step that matches the printer model's pre-linearization
 * type. It returns an IQuarorioResult and passes the created step back through the out parameter.
 * HPZ3100 goes to HPZ3100PreLinearisationStep.Create, and both EX900 types share
 * Ex900PreLinearisationStep.Create. None or an unknown type gives a custom error that names the
 * printer and its ID.
 */
using System;
using QUARORIO.CP.Printer;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.BasicTypes.States;
using QUARORIO.Localized.Resources;
using QUARORIO.Shared.Measurement;
using System.Resources;
using System.IO;
using System.Windows.Forms;
using QUARORIO.CPTypes.System;
using QUARORIO.Shared.Tools;


namespace QUARORIO.CP.AutoCaliWizard
{
    class PreLinearizationStepFactory
    {

        public static IQuarorioResult CreatePreLinStepForPrinter(PrinterBase printer, 
            PrinterCalisetBinding printerCS, 
            Guid caliContainerID,
            IProfile preLinProfile, 
            IProfile caliProfile, 
            out IAutoCaliPreLinearizationStep preLinStep,
			ICPSystem system)
        {
            IQuarorioResult result;

            // The out parameter must be assigned before any return; it stays null on every error
            // path.
            preLinStep = null;
			// Rejects printers that need no pre-linearization before any step is built.
			if (printerCS.Model.PrinterTypeNeedsPreLinForCalibration == PreLinType.None)
            {
				return QuarorioResultFactory.GetCustomError(String.Format("Internal Error: The printer {0} with ID:{1} does not support pre linearization!", printer.PrinterName, printer.PrinterID.ToString()));
            }

            // Placeholder success; every switch branch overwrites it.
            result = QuarorioResultFactory.GetSuccess();
            switch (printerCS.Model.PrinterTypeNeedsPreLinForCalibration)
            {
                case PreLinType.TypeHPZ3100:
                    result = QUARORIO.CP.AutoCaliWizard.HPZ3100PreLinearisationStep.Create(printer, printerCS, 
                        caliContainerID, preLinProfile, caliProfile, out preLinStep, system);
                    break;
                case PreLinType.TypeHPEX900:
                // Both EX900 types use the same step builder.
                case PreLinType.TypeHPEX900SC2to4:
                    result = QUARORIO.CP.AutoCaliWizard.Ex900PreLinearisationStep.Create(printer, printerCS,
                        caliContainerID, preLinProfile, caliProfile, out preLinStep, system);
                    break;
                case PreLinType.None:
					result = QuarorioResultFactory.GetCustomError(String.Format("Internal Error: The printer {0} with ID:{1} does not support pre linearization!", printer.PrinterName, printer.PrinterID.ToString()));
                    break;
                // Any type value without its own branch ends here with an error rather than a null
                // step and a success.
                default:
					result = QuarorioResultFactory.GetCustomError(String.Format("Internal Error: Missing implementation of prelinearization for printer {0} with ID:{1} !", printer.PrinterName, printer.PrinterID.ToString()));
                    break;
            }

            return result;
        }
    }
}
