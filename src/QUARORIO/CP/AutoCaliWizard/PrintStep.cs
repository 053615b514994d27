/*
 * Holds the chart to print and the calibration software filter for the print step of automatic
 * calibration. Create is the only way to obtain one. It looks up the paper size settings for the
 * media and converts the paper width to millimetres. It then asks the charts repository for a
 * chart that fits the measurement device, the required calibration type and that width. Only when
 * both lookups succeed does it wrap the chart and filter in a new PrintStep; otherwise it returns
 * an error and leaves the out parameter null. Both values are exposed only through the explicit
 * IAutoCaliPrintStep members.
 */
using System;
using System.Linq;
using QUARORIO.CP.Printer;
using QUARORIO.BasicTypes.States;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Localized.Resources;
using QUARORIO.CP.CaliContainers;
using QUARORIO.Shared.Measurement;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.AutoCaliWizard;
using System.Diagnostics;

namespace QUARORIO.CP.AutoCaliWizard
{
    /// <summary>
    /// Class that holdes all data needed for the Print stem of the m-c calibration straight
    /// </summary>
    class PrintStep : IAutoCaliPrintStep
    {
        private IMeasureableChart _chart;
        private QUARORIO.CPTypes.Types.StandardProofControlFilter _caliSWFilter;

		/// <summary>
		/// Both constructors are private, so instances come only from Create.
		/// </summary>
		private PrintStep() { }
			
		private PrintStep(IMeasureableChart chart, QUARORIO.CPTypes.Types.StandardProofControlFilter caliSWFilter)
        { 
            _chart = chart;
            _caliSWFilter = caliSWFilter;
        }

        public static IQuarorioResult Create(ICPSystem system, PrinterCalisetBinding printerCS, MeasurementDeviceType printerInstanceMeasurementDeviceType,
                                         QUARORIO.CPTypes.Types.StandardProofControlFilter caliSWFilter, out IAutoCaliPrintStep autoCaliPrintStep)
        {
            PaperSizeSettings standardPaperSizeSettings;
            IQuarorioResult result;
            double chartWidth;
            IMeasureableChart chart;

            // Stays null unless every lookup below succeeds.
            autoCaliPrintStep = null;

            standardPaperSizeSettings = system.SystemPools.PaperPool.GetPaperSizeSettings(printerCS.Media.PaperSize);
            // Missing paper settings abort with an error before any unit conversion.
            if (standardPaperSizeSettings == null)
            {
                String err = String.Format("Internal error: Failed to retrieve pape settings from DB for size: {0}", printerCS.Media.PaperSize.ToString());
                return QuarorioResultFactory.GetCustomError(err);
            }

            // Converts from the unit stored with the paper settings to millimetres; a width
            // already stored in mm keeps the same number.
            chartWidth = system.SystemPools.Units.ConvertLength(standardPaperSizeSettings.Unit, system.SystemPools.Units.GetLengthUnitID(LengthUnit.mm), standardPaperSizeSettings.Width);

            // The chart is chosen by measurement device type, the calibration type the print mode
            // requires, and the width in millimetres.
            result = system.SystemPools.ChartsRepository.GetChart(printerInstanceMeasurementDeviceType, printerCS.CurrentPrintmodeConfigurationForCaliset.GetRequiredCalibrationType(), chartWidth, out chart);

            // The repository's own failure result is replaced by a localized message that names
            // the model's measurement device type.
            if (!result.Succeeded)
            {
                Trace.TraceError("{0}: {1}: {2}", "PrintStep", "Create", "chart file does not exist!");
                return QuarorioResultFactory.GetCustomError(
                    String.Format(QUARORIO.Localized.Resources.Properties.Resources.AutoCaliWizardPrintStepChartFileNotFound, printerCS.Model.PrinterTypeMeasDev)
                    );
            }
            // The returned result is the repository's successful result, passed on unchanged.
            autoCaliPrintStep = new PrintStep(chart, caliSWFilter);
            return result;
        }
        #region IAutoCaliPrintStep Members

        /// <summary>
        /// Explicit interface implementation, so Chart is reachable only through an
        /// IAutoCaliPrintStep reference.
        /// </summary>
        IMeasureableChart IAutoCaliPrintStep.Chart
        {
            get { return _chart ; }
        }

        QUARORIO.CPTypes.Types.StandardProofControlFilter IAutoCaliPrintStep.CaliSWFilter
        {
            get { return _caliSWFilter; }
        }

        #endregion
    }
}
