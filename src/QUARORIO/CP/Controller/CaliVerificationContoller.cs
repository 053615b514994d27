/*
 * Builds calibration-check jobs for a printer calibration and hands them to the job manager. One
 * entry point takes a printer calibration ID, runs only when the LiveStripCheck license is
 * available, and uses the printer's stored check settings or builds defaults from the calibration
 * container. The other takes caller-supplied settings and requires the calibration to have its
 * check enabled. Both paths resolve the printer, look up the container's master binding and
 * software filter, and flag a V2 check when the printer's measurement device is I1iOSSeries; V2
 * checks also get the calibration proof chart file attached. A failed lookup ends quietly with no
 * job, while a failed NewJobs call is logged.
 */
using System;
using System.Collections.Generic;
using BasicTools.Logging;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.CaliContainers.Interfaces;
using QUARORIO.CP.Controller;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CP.Controller
{
    [Log("Calibration")]
    public class CaliVerificationContoller : global::BasicTools.TraceBase<CaliVerificationContoller>, ICaliVerificationController
    {
        /// <summary>
        /// Taken from the factory at construction; every pool, database and job-manager access in
        /// this class goes through it.
        /// </summary>
        QUARORIO.CPTypes.System.ICPSystem _cpSystem = null;

        public CaliVerificationContoller(ControllerFactory controllerFactory)
        {
            _cpSystem = controllerFactory.CPSystem;
        }

        /// <summary>
        /// Without the LiveStripCheck license this does nothing and logs nothing.
        /// </summary>
        public void VerifyCalibration(Guid printerCaliID)
        {
            if (_cpSystem.ProductInfo.IsLicenseAvailable(QUARORIO.CPTypes.ProductInfo.Licenses.LiveStripCheck))
            {
                CaliCheckJobCreatorParam param = CreateParams(printerCaliID);
                // A null param means a lookup failed or no settings could be built, so no job is
                // created.
                if (param == null)
                {
                    return;
                }

                // The created jobs are not used here; only a failed result is logged.
                List<Caching.Interfaces.IJob> jobList = null;
                IQuarorioResult result = _cpSystem.JobManager.NewJobs(param, out jobList);

                Logging.LogIf(!result.Succeeded, result);
            }
        }

        /// <summary>
        /// Unlike the ID overload, there is no license check here; settings.PrinterCaliID selects
        /// the calibration.
        /// </summary>
        public void VerifyCalibration(CaliCheckSettings settings)
        {
            CaliCheckJobCreatorParam param = CreateParams(settings);
            if (param == null)
            {
                return;
            }

            List<Caching.Interfaces.IJob> jobList = null;
            IQuarorioResult result = _cpSystem.JobManager.NewJobs(param, out jobList);

            Logging.LogIf(!result.Succeeded, result);
        }

        /// <summary>
        /// Needs the calibration to exist and have CaliCheckEnabled set. Unlike the ID overload, it
        /// neither skips outdated calibrations nor logs a failed pool lookup.
        /// </summary>
        private CaliCheckJobCreatorParam CreateParams(CaliCheckSettings settings)
        {
            PrinterCali printerCali = null;
            if (!_cpSystem.SystemPools.PrinterCalibrationPool.GetPrinterCaliOrCustom(settings.PrinterCaliID, out printerCali).Succeeded ||
                printerCali == null ||
                !printerCali.CaliCheckEnabled)
            {
                return null;
            }

            PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(printerCali.Printer);
            if (printer == null)
            {
                return null;
            }
            // These starting values matter: GetBindingInforamtion leaves softwareFilter unchanged
            // when the container has no matching detail entry.
            Guid calibrationBindingID = Guid.Empty;
            StandardProofControlFilter softwareFilter = 0;
            GetBindingInforamtion(printer, printerCali.CaliContainerDetail, ref calibrationBindingID, ref softwareFilter);

            // Expects the printer to implement IInternalMeasDevPrinter; the device type decides
            // whether this becomes a V2 check.
            CaliCheckJobCreatorParam param = new CaliCheckJobCreatorParam()
            {
                Settings = settings,
                CaliContainerDetail = printerCali.CaliContainerDetail,
                CalibrationSetBindingID = calibrationBindingID,
                SoftWareFilter = softwareFilter,
                IsCaliCheckV2 = (printer as QUARORIO.CPTypes.Printer.IInternalMeasDevPrinter).PrinterInstanceMeasDev == MeasurementDeviceType.I1iOSSeries
            };

            //Task for live strip check
            //if it is a i1iOS calibration, we have to add a proof file as job data
            PageSelectionInfo psi = null;
            // If no proof file is found, the V2 param is still returned, just without a FileList
            // entry.
            if (param.IsCaliCheckV2 && this.TryGetFiles(printer, out psi))
                param.FileList.Add(psi.FileName, psi);

            return param;
        }

        /// <summary>
        /// Logs a failed pool lookup, traces a missing calibration, and skips calibrations marked
        /// outdated before reading the printer's stored check settings.
        /// </summary>
        private CaliCheckJobCreatorParam CreateParams(Guid printerCaliId)
        {
            PrinterCali printerCali = null;
            IQuarorioResult quarorioResult = _cpSystem.SystemPools.PrinterCalibrationPool.GetPrinterCaliOrCustom(printerCaliId, out printerCali);
            Logging.LogIf(!quarorioResult.Succeeded, quarorioResult);
            if (!quarorioResult.Succeeded)
            {
                return null;
            }

            // 'this' calibration requires a strip verification
            if (printerCali == null)
            {
                Trace(TraceLevels.Error, "wrong amount if found printer calis");
                return null;
            }
            if (printerCali.CalibrationOutdated)
            {
                Trace(TraceLevels.Verbose, @"No automatic calibration check because there is no valid calibration");
                return null;
            }

            CaliCheckSettings settings = null;
            // A false return ends the check. A true return with null settings means nothing is
            // stored, which is handled below.
            if (!_cpSystem.SystemDB.DBGUI.GetCaliStripCheckerSettings(printerCali.Printer, out settings))
            {
                Trace(TraceLevels.Error, "get cali checker settings for this printer failed");
                return null;
            }

            PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(printerCali.Printer);
            if (printer == null)
            {
                return null;
            }

            // CreateWithDefaults can itself return null (no container, no rules, or no device with
            // a strip); the param is then built with null Settings.
            if (settings == null)
            {
                settings = CreateWithDefaults(printer, printerCali.CaliContainerDetail, printerCali.ID, _cpSystem.SystemPools);
            }
            Guid calibrationBindingID = Guid.Empty;
            StandardProofControlFilter softwareFilter = 0;
            this.GetBindingInforamtion(printer, printerCali.CaliContainerDetail, ref calibrationBindingID, ref softwareFilter);

            CaliCheckJobCreatorParam param = new CaliCheckJobCreatorParam()
            {
                Settings = settings,
                CaliContainerDetail = printerCali.CaliContainerDetail,
                CalibrationSetBindingID = calibrationBindingID,
                SoftWareFilter = softwareFilter,
                IsCaliCheckV2 = (printer as QUARORIO.CPTypes.Printer.IInternalMeasDevPrinter).PrinterInstanceMeasDev == MeasurementDeviceType.I1iOSSeries
            };

            //Task for live strip check
            //if it is a i1iOS calibration, we have to add a proof file as job data
            PageSelectionInfo psi = null;
            if (param.IsCaliCheckV2 && this.TryGetFiles(printer, out psi))
                param.FileList.Add(psi.FileName, psi);

            return param;
        }

        /// <summary>
        /// Resolves the container from the detail ID. If the container is missing, both outputs are
        /// reset. Otherwise the detail's measurement software filter is parsed, and the binding ID
        /// is taken from the master binding for the printer type and paper type, or set to Empty
        /// when there is none.
        /// </summary>
        private void GetBindingInforamtion(PrinterBase printer, Guid caliContainerDetailID, ref Guid bindingID, ref StandardProofControlFilter softwareFilter)
        {
            var calibrationSet = _cpSystem.SystemPools.CaliContainers.GetCaliContainerDetail(caliContainerDetailID);

            if (calibrationSet == null)
            {
                bindingID = Guid.Empty;
                softwareFilter = 0;
                return;
            }

            // The same detail ID is used both to find the container and as the key into its detail
            // list.
            var calibrationSetDetail = calibrationSet.DetailList[caliContainerDetailID];

            //SW Filter
            if (calibrationSetDetail != null)
            {
                // The match ignores case, and Enum.TryParse also accepts numeric text such as "2";
                // text that cannot be parsed falls back to 0.
                if (!Enum.TryParse<StandardProofControlFilter>(calibrationSetDetail.Measurement.SoftwareFilter, true, out softwareFilter))
                    softwareFilter = 0;
            }

            CaliContainers.CaliContainer.Binding bind = calibrationSet.GetMasterBinding(printer.PrinterTypeID, printer.Media.PaperType);
            if (bind == null)
            {
                bindingID = Guid.Empty;
                return;
            }
            bindingID = bind.ID;
        }

        /// <summary>
        /// Get the Path of the Epson ILS30 calibration proof file and the indicator the file is usable or not(valid or not)
        /// </summary>
        private bool TryGetFiles(PrinterBase printer, out PageSelectionInfo psi)
        {
            // Starts from all custom-strip measure-device charts and narrows them to entries with
            // an empty DatabaseID, manufacturer Epson_ILS30 and target type CalibrationBitmap, all
            // compared without regard to case.
            psi = null;

            // Get path
            var charts = _cpSystem.SystemPools.ChartsRepository.Get(QUARORIO.CPTypes.System.ChartType.CustomStrip4PrinterMeasureDevice);

            // get the "binary" calibration
            charts = charts.FindAll(c => { return c.DatabaseID == Guid.Empty; });

            // get the "Epson ILS30"
            charts = charts.FindAll(c => { return c.Manufacturer.Equals(@"Epson_ILS30", StringComparison.InvariantCultureIgnoreCase); });

            // get the "Epson ILS30" calibration proof
            charts = charts.FindAll(c => { return c.TargetType.Equals(@"CalibrationBitmap", StringComparison.InvariantCultureIgnoreCase); });

            // With no match, psi stays null and the caller adds no file.
            if (charts.Count == 0)
            {
                return false;
            }

            QUARORIO.Shared.Measurement.IMeasureableChart chart = null;
            // If several charts match, the first one is used; its nullable ID is read with Value.
            if (!this._cpSystem.SystemPools.ChartsRepository.GetChart(charts[0].ID.Value, out chart).Succeeded)
            {
                return false;
            }
            string fileName = chart.Pages[0].AbsoluteChartFileName;

            psi = new PageSelectionInfo();
            psi.FileName = fileName;
            // Example: a file named strip.tif gives extension ".tif", trimmed to "tif" and
            // upper-cased to "TIF"; a file with no extension gives an empty type.
            psi.FileType = System.IO.Path.GetExtension(fileName).Trim('.').ToUpper();
            // The proof is submitted as a single page printed once.
            psi.NumberOfPages = 1;
            psi.Copies = 1;

            return true;
        }

        /// <summary>
        /// Starts from fixed scheduling defaults: a check every 10 jobs (active) or every 24 hours
        /// (inactive), scheduler off. Tolerances start at 2 for averages and 5 for maximums, all
        /// inactive. Each tolerance the container's rules specify then overrides both its value and
        /// its use flag. Returns null when the container, its rules, or a measurement device with a
        /// calibration strip is missing.
        /// </summary>
        private CaliCheckSettings CreateWithDefaults(PrinterBase printer, Guid caliDetailID, Guid printerCaliID, ICPSystemPools cpPools)
        {
            CaliCheckSettings result = new CaliCheckSettings(printer.PrinterID);
            result.NumberOfHoursBeforeNextCaliCheck = 24;
            result.NumberOfHoursBeforeNextCaliCheckInUse = false;
            result.NumberOfJobsBeforeNextCaliCheck = 10;
            result.NumberOfJobsBeforeNextCaliCheckInUse = true;
            result.SchedulerEnabled = false;

            result.DeltaEAverageInUse = false;
            result.DeltaEMaxInUse = false;
            result.DeltaLAverageInUse = false;
            result.DeltaLMaxInUse = false;

            result.DeltaEAverage = 2;
            result.DeltaEMax = 5;
            result.DeltaLAverage = 2;
            result.DeltaLMax = 5;

            //get the tolerance from cali container
            var caliContainer = cpPools.CaliContainers.GetCaliContainerDetail(caliDetailID);
            TraceIf(caliContainer == null, TraceLevels.Error, "Failed to get cali container for detail ID.");
            if (caliContainer == null)
                return null;

            // Without calibration rules, no settings are produced at all, rather than settings
            // made only from the defaults above.
            if (!string.IsNullOrEmpty(caliContainer.CalibrationRules))
            {
                var calibrationRules = caliContainer.GetCalibrationRules();

                // Only specified rules override; an unspecified tolerance keeps its default value
                // and stays inactive.
                if (calibrationRules.AverageDeltaESpecified)
                {
                    result.DeltaEAverage = calibrationRules.AverageDeltaE;
                    result.DeltaEAverageInUse = calibrationRules.UseAverageDeltaE;
                }

                if (calibrationRules.MaxDeltaESpecified)
                {
                    result.DeltaEMax = calibrationRules.MaxDeltaE;
                    result.DeltaEMaxInUse = calibrationRules.UseMaxDeltaE;
                }

                if (calibrationRules.AverageDeltaLSpecified)
                {
                    result.DeltaLAverage = calibrationRules.AverageDeltaL;
                    result.DeltaLAverageInUse = calibrationRules.UseAverageDeltaL;
                }

                if (calibrationRules.MaxDeltaLSpecified)
                {
                    result.DeltaLMax = calibrationRules.MaxDeltaL;
                    result.DeltaLMaxInUse = calibrationRules.UseMaxDeltaL;
                }
            }
            else
            {
                return null;
            }

            //printer cali link required for eg. update strip data
            result.PrinterCaliID = printerCaliID;

            // Maps measurement device IDs to the strip type names available for this printer
            // model's measurement device type.
            Dictionary<Guid, IList<string>> MeasDevicesWithCaliStrip = cpPools.MeasurementDevicePool.GetMeasDevicesForPrinterWithCaliStrip(printer.Model.PrinterTypeMeasDev, cpPools.StripPool);
            if (MeasDevicesWithCaliStrip == null || MeasDevicesWithCaliStrip.Count == 0)
            {
                return null;
            }

            Guid modelSpecificMeasDev = cpPools.MeasurementDevicePool.GetID(printer.Model.PrinterTypeMeasDev);
            Guid measDeviceID = Guid.Empty;
            // The model-specific device is preferred; otherwise the first key the dictionary
            // enumerator yields is used.
            if (MeasDevicesWithCaliStrip.ContainsKey(modelSpecificMeasDev))
            {
                measDeviceID = modelSpecificMeasDev;
            }
            else
            {
                var enumer = MeasDevicesWithCaliStrip.Keys.GetEnumerator();
                enumer.MoveNext();
                measDeviceID = enumer.Current;
            }

            result.MeasurementDeviceID = measDeviceID;
            // The first strip type name of the chosen device is used, so that device's list is
            // expected to be non-empty.
            result.StripTypeName = MeasDevicesWithCaliStrip[measDeviceID][0];

            result.InUse = true;

            return result;
        }
    }
}
