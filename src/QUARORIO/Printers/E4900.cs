/*
 * Defines a printer model whose job settings choose the paper paths to offer from the current
 * paper size. When the media's paper size changes, those paths are recomputed and the selected
 * path is corrected to one of them. Raw status codes from the device become a printer status and,
 * in the error state, an extended error code. Through IPrinterMarginRestriction, horizontally
 * borderless sheet jobs get a bottom margin of at least 17 mm. Adapt always runs Validate first
 * and saves the replaced margin in instance fields, so a later call can restore it once borderless
 * is switched off.
 */
using BasicTools.Logging;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Printer;
using static QUARORIO.CP.Printer.PrinterBase;
using static QUARORIO.CP.Printer.PrinterFactoryUtil;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Utils;
using QUARORIO.Printers.IntegratedMeasurementDevices;
using QUARORIO.Tools.Attributes;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Text;


namespace QUARORIO.Printers
{
    /// <summary>
    /// The attributes register the model's label, search value, id, license number and image, and
    /// pair each base nested type with the nested type used for this model.
    /// </summary>
    [QUARORIOLabel("Epson Stylus Pro 4900", ResourceType = typeof(Resources),
        SearchValue = "EpsonStylusPro4900")]
    [QUARORIOId("F5CC1A73-25DC-4b47-A36A-36E0430A3037")]
    [QUARORIOLicense(1529)]
    [QUARORIOImage("Epson_4900")]
    [FactoryProductVariant(typeof(PrinterBase.PrinterModelCapabilities),      typeof(PrinterModelCapabilities))]
    [FactoryProductVariant(typeof(PrinterBase.JobSettings),                   typeof(JobSettings))]
    [FactoryProductVariant(typeof(QUARORIO.CPTypes.Printer.IAdvancedPaper),        typeof(Epson.x900.Ex900AdvancedPaperNGE4900))]
    public class E4900 : Ex900Base, IPrinterMarginRestriction
    {
        /// <summary>
        /// Subscribing here means every paper size change re-runs the paper path selection for the
        /// current job settings; the sleeping time starts at DateTime.MinValue.
        /// </summary>
        public E4900()
        {
            Media.PaperSizeChanged += new EventHandler(Media_PaperSizeChanged);
            _sleepingTime = DateTime.MinValue;
        }
        #region PrinterModelCapabilities
        public class PrinterModelCapabilities : Ex900Base.PrinterModelCapabilities
        {
            /// <summary>
            /// Static, so every instance of this capabilities class returns the same print mode
            /// container.
            /// </summary>
            private static PaperPrintmodesContainer s_modelPaperPrintmodes = new PaperPrintmodesContainer();

            protected override PaperPrintmodesContainer PaperPrintModeContainer
            {
                get { return s_modelPaperPrintmodes; }
            }

            /// <summary>
            /// Builds fresh constraints on each call; only the limits set here differ from the
            /// defaults of PrinterInternalMeasurementDeviceConstraints.
            /// </summary>
            protected override IPrinterInternalMeasurementDeviceConstraints CreateMeasureDeviceConstraints()
            {
                PrinterInternalMeasurementDeviceConstraints constraints = new PrinterInternalMeasurementDeviceConstraints();
                // The chained assignment gives proof jobs and calibration check jobs the same
                // right limit, 430.5 + 9.0 = 439.5.
                constraints.ProofJobLimits.MaxRight = constraints.CaliCheckJobLimits.MaxRight = 430.5 + 9.0;

                constraints.CaliCheckJobLimits.MinLeft = 30;
                constraints.CaliCheckJobLimits.MinTop = 100;
                // Sheets are reported as unsupported here, unlike E7890 and E9890, which set this
                // to true.
                constraints.SheetSupported = false;

                return constraints;
            }
        }
        #endregion

        #region JobSettings

        public new class JobSettings : Ex900Base.JobSettings
        {
            /// <summary>
            /// Returns the labelled paths allowed for the media's paper size and also corrects
            /// _paperPath so the selection fits that size; the media paper size changed handler
            /// calls it only for that side effect, passing null for property.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetPaperPathes(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection paperPath = new QUARORIOPropertyItemCollection();
                // With no paper size chosen, all three paths are offered and the selection is
                // reset to Roll.
                if (Media.PaperSize == Guid.Empty)
                {
                    paperPath.Add(Resources.PaperPath_Roll, PaperPath.Roll);
                    paperPath.Add(Resources.PaperPath_ManualTop, PaperPath.Top);
                    paperPath.Add(Resources.PaperPath_Cassette, PaperPath.Cassette1);
                    _paperPath = PaperPath.Roll;
                    return paperPath;
                }

                // Roll sizes offer only Roll; a selection of Roll2 is kept, and any other
                // selection becomes Roll.
                if (Environment.PaperPool.IsPaperSizeRoll(Media.PaperSize))
                {
                    paperPath.Add(Resources.PaperPath_Roll, PaperPath.Roll);
                    if (_paperPath != PaperPath.Roll2)
                        _paperPath = PaperPath.Roll;
                }
                else
                {
                    // Sheet sizes offer Cassette1 and Top and keep either one if already selected;
                    // anything else falls back to Cassette1. For example, Roll selected then a
                    // sheet size picked gives Cassette1.
                    paperPath.Add(Resources.PaperPath_Cassette, PaperPath.Cassette1);
                    paperPath.Add(Resources.PaperPath_Manual, PaperPath.Top);
                    if (_paperPath != PaperPath.Top && _paperPath != PaperPath.Cassette1)
                        _paperPath = PaperPath.Cassette1;
                }
                return paperPath;
            }
        }
        #endregion

        /// <summary>
        /// The returned collection is discarded; the call only serves to update the selected paper
        /// path of the current job settings.
        /// </summary>
        private void Media_PaperSizeChanged(object sender, EventArgs e)
        {
            CurrentJobSettings.GetPaperPathes(this, null);
        }

        /// <summary>
        /// Maps printerState to a status; codes not listed stay Unknown. For example printerState 0
        /// with additionalError 46 gives Error plus Error_46, and printerState 4 gives Idle and
        /// clears all errors.
        /// </summary>
        protected override void SetPrinterStateAndError(int deviceState, int printerState, int additionalError)
        {
            PrinterStatusEnum printStatus = PrinterStatusEnum.Unknown;

            PrinterExtendedErrorStatus lastError = PrinterExtendedErrorStatus.NoError;

            switch (printerState)
            {
                case 0:
                    printStatus = PrinterStatusEnum.Error;
                    break;

                case 3:
                    printStatus = PrinterStatusEnum.Printing;
                    break;

                case 4:
                    printStatus = PrinterStatusEnum.Idle;
                    break;

                case 6:
                    printStatus = PrinterStatusEnum.starting;
                    break;

                case 7:
                    printStatus = PrinterStatusEnum.idle2;
                    break;

                case 12:
                    printStatus = PrinterStatusEnum.Sleeping;
                    break;

                case 15:
                    printStatus = PrinterStatusEnum.cover_open;
                    break;

                case 19:
                    printStatus = PrinterStatusEnum.paper_jam;
                    break;
            }

            // The extended error code is read only in the error state; additionalError is ignored
            // for every other status.
            if (printStatus == PrinterStatusEnum.Error)
            {
                switch (additionalError)
                {
                    case 0:
                        lastError = PrinterExtendedErrorStatus.Error_00;
                        break;

                    case 1:
                        lastError = PrinterExtendedErrorStatus.Error_01;
                        break;

                    case 2:
                        lastError = PrinterExtendedErrorStatus.Error_02;
                        break;

                    case 4:
                        lastError = PrinterExtendedErrorStatus.Error_04;
                        break;

                    case 5:
                        lastError = PrinterExtendedErrorStatus.Error_05;
                        break;

                    case 6:
                        lastError = PrinterExtendedErrorStatus.Error_06;
                        break;

                    case 7:
                        lastError = PrinterExtendedErrorStatus.Error_07;
                        break;

                    case 9:
                        lastError = PrinterExtendedErrorStatus.Error_09;
                        break;

                    case 10:
                        lastError = PrinterExtendedErrorStatus.Error_10;
                        break;

                    case 14:
                        lastError = PrinterExtendedErrorStatus.Error_14;
                        break;

                    case 16:
                        lastError = PrinterExtendedErrorStatus.Error_16;
                        break;

                    case 46:
                        lastError = PrinterExtendedErrorStatus.Error_46;
                        break;

                    case 20:
                        lastError = PrinterExtendedErrorStatus.Error_20;
                        break;

                    case 21:
                        lastError = PrinterExtendedErrorStatus.Error_21;
                        break;

                    case 23:
                        lastError = PrinterExtendedErrorStatus.Error_23;
                        break;

                    case 24:
                        lastError = PrinterExtendedErrorStatus.Error_24;
                        break;

                    case 26:
                        lastError = PrinterExtendedErrorStatus.Error_26;
                        break;

                    case 30:
                        lastError = PrinterExtendedErrorStatus.Error_30;
                        break;

                    case 34:
                        lastError = PrinterExtendedErrorStatus.Error_34;
                        break;

                    case 45:
                        lastError = PrinterExtendedErrorStatus.Error_45;
                        break;

                    case 36:
                        lastError = PrinterExtendedErrorStatus.Error_36;
                        break;

                    case 38:
                        lastError = PrinterExtendedErrorStatus.Error_38;
                        break;

                    case 39:
                        lastError = PrinterExtendedErrorStatus.Error_39;
                        break;

                    case 40:
                        lastError = PrinterExtendedErrorStatus.Error_40;
                        break;

                    case 59:
                        lastError = PrinterExtendedErrorStatus.Error_59;
                        break;

                    case 60:
                        lastError = PrinterExtendedErrorStatus.Error_60;
                        break;

                    case 61:
                        lastError = PrinterExtendedErrorStatus.Error_61;
                        break;

                    case 62:
                        lastError = PrinterExtendedErrorStatus.Error_62;
                        break;

                    case 66:
                        lastError = PrinterExtendedErrorStatus.Error_66;
                        break;

                    case 67:
                        lastError = PrinterExtendedErrorStatus.Error_67;
                        break;

                    // Unlisted error codes become NoError, and that value is still passed to
                    // SwitchToError.
                    default:
                        lastError = PrinterExtendedErrorStatus.NoError;
                        break;
                }

                // The trace is written only when SwitchToError returns true.
                if (SwitchToError(lastError))
                    Trace(TraceLevels.Error, "new error set: " + lastError.ToString());
            }
            else
            {
                Trace(TraceLevels.Verbose, "no error, so cleaning up error list...");
                // Every non-error status, including Unknown, clears the whole error list.
                ClearAllErrors();
            }

            // The status is written under _statusLock so other code that takes the same lock sees
            // a consistent value.
            lock (_statusLock)
            {
                _printStatus = printStatus;
            }
        }

        #region IPrinterMarginRestriction Members

        /// <summary>
        /// Records HorizontalBorderless from the previous Adapt call, so a switch from on to off
        /// can be detected.
        /// </summary>
        private bool _lastAdaptWasHBorderless;
        /// <summary>
        /// Holds the job's bottom margin, in the job's unit, from before Adapt raised it.
        /// </summary>
        private double _lastHBorderBottomMargin;
        /// <summary>
        /// The minimum bottom margin for horizontally borderless sheet jobs, in the unit of
        /// IPrinterMarginRestriction.Unit, which is mm.
        /// </summary>
        private static double s_sheetMediaHBorderlessBottomMargins = 17;

        /// <summary>
        /// Always returns success and reports the outcome through isValid. Roll jobs and jobs that
        /// are not horizontally borderless are always valid. Otherwise the bottom margin is
        /// converted to mm and compared with 17; for example 0.5 in is 12.7 mm, which is invalid.
        /// </summary>
        QUARORIO.CPTypes.QuarorioResult.IQuarorioResult IPrinterMarginRestriction.ValidateMarginsForJobPaperSettings(IJobPaperSettings jobPaperSettings, PaperSizeSettings jobPaperSizeSettings, LengthUnit jobUnit, ref bool isValid)
        {
            isValid = true;
            if (!jobPaperSizeSettings.Roll && jobPaperSettings.HorizontalBorderless && UnitConverter.Convert(jobPaperSettings.BottomMargin, jobUnit, ((IPrinterMarginRestriction)this).Unit) < s_sheetMediaHBorderlessBottomMargins)
            {
                isValid = false;
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Raises an invalid margin to 17 mm in the job unit and saves the old value. When
        /// borderless goes from on to off and the margin still equals that converted 17 mm, the
        /// saved value is restored. For example, 5 mm goes to 17 mm, then back to 5 mm. A margin
        /// the user changed in the meantime is left alone.
        /// </summary>
        QUARORIO.CPTypes.QuarorioResult.IQuarorioResult IPrinterMarginRestriction.AdaptMarginsForJobPaperSettings(IJobPaperSettings jobPaperSettings, PaperSizeSettings jobPaperSizeSettings, LengthUnit jobUnit)
        {
            bool isValid = false;
            QUARORIO.CPTypes.QuarorioResult.IQuarorioResult result = ((IPrinterMarginRestriction)this).ValidateMarginsForJobPaperSettings(jobPaperSettings, jobPaperSizeSettings, jobUnit, ref isValid);
            // A failed validation result is handed back unchanged, and the margins are not
            // touched.
            if (!result.Succeeded)
            {
                return result;
            }
            if (!isValid)
            {
                _lastHBorderBottomMargin = jobPaperSettings.BottomMargin;
                double newMargin = UnitConverter.Convert(s_sheetMediaHBorderlessBottomMargins, ((IPrinterMarginRestriction)this).Unit, jobUnit);
                jobPaperSettings.BottomMargin = newMargin;
            }
            else if(_lastAdaptWasHBorderless != jobPaperSettings.HorizontalBorderless
                 && _lastAdaptWasHBorderless
                 && jobPaperSettings.BottomMargin == UnitConverter.Convert(s_sheetMediaHBorderlessBottomMargins, ((IPrinterMarginRestriction)this).Unit, jobUnit))
            {
                jobPaperSettings.BottomMargin = _lastHBorderBottomMargin;
            }
            // Stored after every successful call, so the next call compares against this job
            // state.
            _lastAdaptWasHBorderless = jobPaperSettings.HorizontalBorderless;
            return QuarorioResultFactory.GetSuccess();
        }

        double IPrinterMarginRestriction.SheetBottomMarginForHBorderless
        {
            get { return s_sheetMediaHBorderlessBottomMargins; }
        }

        /// <summary>
        /// Taken from the printer type's sheet margins, not from a constant of this class.
        /// </summary>
        double IPrinterMarginRestriction.SheetBottomMarginForHBorder
        {
            get { return PrinterTypeSettings.SheetMargins.SheetMarginBottom; }
        }

        /// <summary>
        /// All margin values of this interface are in mm; Validate and Adapt convert from and to
        /// the job's unit.
        /// </summary>
        LengthUnit IPrinterMarginRestriction.Unit
        {
            get { return LengthUnit.mm; }
        }

        #endregion
    }
}
