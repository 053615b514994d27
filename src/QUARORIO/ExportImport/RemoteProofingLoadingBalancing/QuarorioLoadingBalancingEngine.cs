/*
 * Picks a printer for an imported job and rewrites the job to print there. DoLoadBalancing gathers
 * candidate printers: a fixed printer, or printers found by printer type and printer family.
 * PreparePrinterLoadBalancingData builds one QuarorioLoadBalancingData record per candidate,
 * holding paper widths, an auto-placement flag and calibration slots taken from calibration
 * container bindings and the printer's stored calibrations. UpdateJobWithLoadBalancingData then
 * calls GetFinalLoadBalancingData, which runs 64 ranked search passes until one yields a printer.
 * It copies the winner's printer, settings, paper size and calibration into the job, and keeps the
 * winning record in _finalLoadBalancingData for FinalJobLoadBalancingData.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using QUARORIO.CP;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.Types;
using QUARORIO.Shared.Tools.ExportImportTool;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Printer;

namespace QUARORIO.ExportImport.RemoteProofingLoadingBalancing
{
    /// <summary>
    /// Holds the pools and printer families passed in at construction. Each instance keeps only the
    /// result of its latest successful DoLoadBalancing call, so balancing several jobs on one
    /// instance overwrites that result each time.
    /// </summary>
    internal class QuarorioLoadingBalancingEngine
    {
        /// <summary>
        /// Calibration criterion for one search pass. GetLoadBalancingDataByRule maps
        /// SameCalibrated, SameUncalibrated and AnyCalibrated to the record's
        /// IsPrinterSameCalibrated, IsPrinterSameUncalibrated and IsPrinterAnyCalibrated flags, and
        /// None lets every candidate through.
        /// </summary>
        private enum CaliSearch
        {
            None,
            SameCalibrated,
            SameUncalibrated,
            AnyCalibrated
        }

        /// <summary>
        /// Paper size criterion for one search pass, mapped in GetLoadBalancingDataByRule to
        /// TheSameMediaSizeLoaded, IsRollPaperInUse and IsBiggerSheetInUse; None accepts any size.
        /// Roll and bigger-sheet passes also narrow their result to the printers whose paper width
        /// is closest to the job's.
        /// </summary>
        private enum MediaSizeSearch
        {
            None,
            SameMediaSize,
            RollMediaSize,
            BiggerSheetMediaSize
        }

        /// <summary>
        /// Source of every pool used here (printers, printer types, paper sizes, units, calibration
        /// containers, standards and printer calibrations), and of the job accessor that computes
        /// printable areas and changes paper size.
        /// </summary>
        private readonly IExportImportSystem _cpSystem;
        /// <summary>
        /// Used only by DoLoadBalancing to find the family of the job's printer type. The family's
        /// other types widen the candidate search when no fixed printer is found.
        /// </summary>
        private readonly PrinterFamilies _printerFamilies;
        /// <summary>
        /// Record of the last successful selection. UpdateJobWithLoadBalancingData replaces it with
        /// the record returned by GetFinalLoadBalancingData.
        /// </summary>
        private QuarorioLoadBalancingData _finalLoadBalancingData;

        /// <summary>
        /// Starts with an empty record bound to the printer pool, so FinalJobLoadBalancingData
        /// returns that empty record until a job has been balanced.
        /// </summary>
        public QuarorioLoadingBalancingEngine(IExportImportSystem cpSystem, PrinterFamilies printerFamilies)
        {
            _cpSystem = cpSystem;
            _printerFamilies = printerFamilies;
            _finalLoadBalancingData = new QuarorioLoadBalancingData(_cpSystem.WorkflowPools.PrinterPool);
        }

        /// <summary>
        /// Read after DoLoadBalancing to learn which printer, paper and calibration were chosen. On
        /// the CaliSetNotFound path the field is not reassigned, so it still holds the record from
        /// the constructor or from an earlier job.
        /// </summary>
        public QuarorioLoadBalancingData FinalJobLoadBalancingData { get { return _finalLoadBalancingData; } }

        /// <summary>
        /// Chooses a printer for the imported job and rewrites the job to use it. A named target
        /// printer, or else the job's own printer, is the only candidate when it exists; otherwise
        /// every printer of the job's printer type and of other types in the same family is
        /// considered. Returns a CaliSetNotFound error when no candidate has a usable calibration.
        /// </summary>
        public List<QuarorioExportImportException> DoLoadBalancing(IJob job, string targetPrinterName)
        {
            // An empty returned list means the job was rewritten. The only error this method adds
            // is CaliSetNotFound.
            var loadBalancingExceptions = new List<QuarorioExportImportException>();

            // The job's printer type before balancing. It decides whether a candidate counts as
            // the same type, and so whether PrepareBindingLoadBalancingData applies the stricter
            // rule that the job's binding ID must match.
            var jobPrinterTypeId = job.ColorProcess.PrinterTypeID;

            // Null means no fixed printer. The search then goes by printer type and family instead
            // of a single printer.
            PrinterBase printerInstance = null;
            if (!string.IsNullOrEmpty(targetPrinterName))
                printerInstance = _cpSystem.WorkflowPools.PrinterPool.GetPrinter(targetPrinterName);

            // An unknown target name falls back to the printer already stored in the job.
            if (printerInstance == null)
                printerInstance = _cpSystem.WorkflowPools.PrinterPool.GetPrinter(job.Printer);

            // Gets one record per printer that passed the calibration test in
            // PreparePrinterLoadBalancingData. Same-type printers come first, then family types in
            // family order. That order decides ties later in GetPrinterWithSmallestAmountOfJobs.
            var loadBalancingDataList = new List<QuarorioLoadBalancingData>();

            // Stays empty unless a family is found, and then only feeds the error message below.
            string printerFamilyName = string.Empty;

            if (printerInstance != null)
            {
                // A fixed printer is checked with its own printer type; only when that is the job's
                // type is the stricter binding match applied.
                loadBalancingDataList.AddRange(CheckPrinterLoadBalancingData(job, printerInstance, printerInstance.PrinterTypeID == jobPrinterTypeId, printerInstance.PrinterTypeID));
            }
            else
            {
                //Check same printer type             
                if (_cpSystem.WorkflowPools.PrinterPool.IsPrinterTypeInUse(jobPrinterTypeId))
                {
                    // Same-type printers are checked with isSamePrinterType true. If the job names
                    // a binding, only that binding of the job's container can fill the
                    // uncalibrated and calibrated slots on the container match alone.
                    loadBalancingDataList.AddRange(CheckPrinterLoadBalancingData(job, null, true, jobPrinterTypeId));
                }

                // A null family leaves the search at the same-type printers only.
                var printerFamily = _printerFamilies.SearchForPrinterFamilyByPrinterTypeId(jobPrinterTypeId);
                if (printerFamily != null)
                {
                    printerFamilyName = printerFamily.PrinterFamillyName;
                    // Each family type that has printers in the pool adds its printers. The job's
                    // own type is excluded because it was already searched above, so no printer is
                    // added twice from that type.
                    foreach (var types in printerFamily.PrinterTypes)
                    {
                        //Check any printer from printer family            
                        if (_cpSystem.WorkflowPools.PrinterPool.IsPrinterTypeInUse(types.PrinterTypeId) && types.PrinterTypeId != jobPrinterTypeId)
                        {
                            // Other family types get isSamePrinterType false, so only the
                            // calibration container, not the exact binding, has to match.
                            loadBalancingDataList.AddRange(CheckPrinterLoadBalancingData(job, null, false, types.PrinterTypeId));
                        }
                    }
                }
            }

            if (loadBalancingDataList != null && loadBalancingDataList.Count > 0)
            {
                // With at least one candidate, the job is moved to the best one and no error is
                // returned, even when the paper size change inside fails and is only logged.
                UpdateJobWithLoadBalancingData(job, loadBalancingDataList);
            }
            else
            {
                // The shared format text takes a second resource text and a name as its two
                // arguments, so the three branches differ only in which sub-message and name they
                // pass.
                string message;
                // The error names the most specific thing searched: the printer, then the family,
                // then the job's printer type.
                if (printerInstance != null)
                    message = string.Format(QuarorioExportImportResource.QuarorioExportImportJob_CaliSetNotFound_ErrorMessage, QuarorioExportImportResource.QuarorioExportImportJob_CaliSetNotFoundForPrinterInstance_ErrorMessage, printerInstance.PrinterName);
                else if (!string.IsNullOrEmpty(printerFamilyName))
                    message = string.Format(QuarorioExportImportResource.QuarorioExportImportJob_CaliSetNotFound_ErrorMessage, QuarorioExportImportResource.QuarorioExportImportJob_CaliSetNotFoundForPrinterFamily_ErrorMessage, printerFamilyName);
                else
                {
                    // Reached only when no fixed printer was found and the job's type belongs to
                    // no family. The job's printer type name is then the most specific thing to
                    // report.
                    var jobPrinterTypeSettings = _cpSystem.WorkflowPools.PrinterTypePool.GetTypeSettingsForPrinter(jobPrinterTypeId);
                    message = string.Format(QuarorioExportImportResource.QuarorioExportImportJob_CaliSetNotFound_ErrorMessage, QuarorioExportImportResource.QuarorioExportImportJob_CaliSetNotFoundForPrinter_ErrorMessage, jobPrinterTypeSettings.Name);
                }
                // The error carries the CaliSetNotFound code alongside the built message, so
                // callers can react to the code without parsing text.
                loadBalancingExceptions.Add(new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.CaliSetNotFound, message));
            }

            return loadBalancingExceptions;
        }

        /// <summary>
        /// Records job and printer paper widths in inches, then decides auto placement and whether
        /// a bigger sheet is loaded. Sizes whose unit is not inch are treated as millimetres.
        /// </summary>
        private void FillPaperSizes(IJob job, QuarorioLoadBalancingData printerLoadBalancingData)
        {
            // The printer's loaded paper size, not the job's, is stored on the record. It later
            // becomes the job's paper size when a bigger sheet or a roll of different width wins.
            var jobPaperSizeId = job.PaperSizeID;
            var printerPaperSizeId = _cpSystem.WorkflowPools.PrinterPool.GetPrinter(printerLoadBalancingData.PrinterID).Media.PaperSize;
            printerLoadBalancingData.PrinterPaperSizeId = printerPaperSizeId;
            // Both paper sizes are read from the paper database by ID. Their units decide whether
            // widths and heights need converting, and their Roll flags feed the bigger-sheet test.
            var jobPaperSizeSettings = _cpSystem.WorkflowPools.PaperPool.GetDbPaperSizeById(jobPaperSizeId);
            var printerPaperSizeSettings = _cpSystem.WorkflowPools.PaperPool.GetDbPaperSizeById(printerPaperSizeId);

            // The unit pool maps stored unit IDs to LengthUnit values. Any unit that is not inch
            // takes the millimetre branch below.
            var units = _cpSystem.WorkflowPools.Units.GetPoolDic();
            var unitJobPaper = UnitConverter.GetUnitFromID(jobPaperSizeSettings.Unit, units);
            var unitPrinterPaper = UnitConverter.GetUnitFromID(printerPaperSizeSettings.Unit, units);

            // Heights are needed only for the bigger-sheet test at the end of this method, so they
            // stay local and only widths are stored on the record.
            double jobPaperHeight;
            if (unitJobPaper != LengthUnit.inch)
            {
                printerLoadBalancingData.JobPaperWidth = UnitConverter.Convert(jobPaperSizeSettings.Width, LengthUnit.mm, LengthUnit.inch);
                jobPaperHeight = UnitConverter.Convert(jobPaperSizeSettings.Height, LengthUnit.mm, LengthUnit.inch);
            }
            else
            {
                printerLoadBalancingData.JobPaperWidth = jobPaperSizeSettings.Width;
                jobPaperHeight = jobPaperSizeSettings.Height;
            }

            // Example for the bigger-sheet test below: an 8.5 by 11 inch job sheet against printer
            // sheets of 11 by 17 inches sets IsBiggerSheetInUse. An 11 by 17 job on 11 by 17 paper
            // does not, and neither does a roll on either side.
            double printerPaperHeight;
            if (unitPrinterPaper != LengthUnit.inch)
            {
                printerLoadBalancingData.PrinterPaperWidth = UnitConverter.Convert(printerPaperSizeSettings.Width, LengthUnit.mm, LengthUnit.inch);
                printerPaperHeight = UnitConverter.Convert(printerPaperSizeSettings.Height, LengthUnit.mm, LengthUnit.inch);
            }
            else
            {
                printerLoadBalancingData.PrinterPaperWidth = printerPaperSizeSettings.Width;
                printerPaperHeight = printerPaperSizeSettings.Height;
            }

            // Must run after PrinterPaperSizeId and both widths are set. The fit check computes
            // the printable area for that printer paper and falls back to PrinterPaperWidth when
            // that fails.
            CheckIfImportedJobImagesFitsInCurrentPapper(job, printerLoadBalancingData);

            // Bigger sheet means both are sheets and the printer sheet is strictly larger in both
            // width and height; equal sizes do not count.
            if (!jobPaperSizeSettings.Roll && !printerPaperSizeSettings.Roll && printerLoadBalancingData.JobPaperWidth < printerLoadBalancingData.PrinterPaperWidth && jobPaperHeight < printerPaperHeight)
                printerLoadBalancingData.IsBiggerSheetInUse = true;
        }

        /// <summary>
        /// Returns the printable width of the given paper on the given printer, converted from
        /// jobUnit to inches. On failure printableWidth stays 0.
        /// </summary>
        public IQuarorioResult GetPrintableArea(IJobElement job, Guid paperSizeID, Guid printerID, LengthUnit jobUnit, out double printableWidth)
        {
            // Set first so every early error return leaves a defined width of 0.
            printableWidth = 0;

            // Each failed precondition returns an error result built from an ArgumentException
            // instead of throwing, so callers must check Succeeded.
            if (_cpSystem == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException());

            if (job == null && !(job is IJob))
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException());

            // Reads the paper size settings object rather than the database record used in
            // FillPaperSizes, because the job accessor takes settings to compute the printable
            // area.
            var paperSizeSettings = _cpSystem.WorkflowPools.PaperPool.GetPaperSizeSettings(paperSizeID);
            if (paperSizeSettings == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException());

            // The printer's type settings, together with the paper settings and the unit pool, are
            // the inputs JobAccessor.GetPrintableArea uses for the area.
            var printer = _cpSystem.WorkflowPools.PrinterPool.GetPrinter(printerID);
            var units = _cpSystem.WorkflowPools.Units.GetPoolDic();
            RectangleF printableArea = new RectangleF();
            // The accessor's result is returned unchanged, and the width below is converted
            // whether or not that result succeeded.
            var result = _cpSystem.JobAccessor.GetPrintableArea(job, paperSizeSettings, printer.PrinterTypeSettings, units,out printableArea);
            // The area width is read in jobUnit and converted to inches, so callers can compare it
            // with the inch widths stored on the record.
            printableWidth = UnitConverter.Convert(printableArea.Width, jobUnit, LengthUnit.inch);
            return result;
        }

        /// <summary>
        /// Sets DoAutoPlacement when the job layout width differs from the printable width, or when
        /// any image frame's right edge (offset plus width) exceeds the printable width after
        /// rounding.
        /// </summary>
        private void CheckIfImportedJobImagesFitsInCurrentPapper(IJob job, QuarorioLoadBalancingData printerLoadBalancingData)
        {
            // Starts as fitting. A width mismatch or an overflowing frame clears it, and the final
            // value is stored inverted as DoAutoPlacement.
            var result = true;
            var units = _cpSystem.WorkflowPools.Units.GetPoolDic();
            // Layout sizes and offsets are in the job's own unit. Any unit other than inch is
            // treated as millimetres in the conversions below.
            var jobUnt = UnitConverter.GetUnitFromID(job.Layout.UnitID, units);
            // The job layout width, compared first with the printable width. Only an equal width
            // leads on to the per-frame check.
            var imageWidth = job.Layout.Width;
            double printableWidth = 0;
            // Printable width of the printer's loaded paper, computed with the job as context and
            // returned in inches.
            var printArea = GetPrintableArea(job, printerLoadBalancingData.PrinterPaperSizeId, printerLoadBalancingData.PrinterID, jobUnt, out printableWidth);
            if (!printArea.Succeeded)
            {
                global::BasicTools.Logging.Logging.Log(printArea);
                // If the printable area cannot be computed, the full printer paper width is used
                // instead.
                printableWidth = printerLoadBalancingData.PrinterPaperWidth;
            }
            // Converts the layout width so both sides of the comparison are in inches.
            if (jobUnt != LengthUnit.inch) imageWidth = UnitConverter.Convert(imageWidth, LengthUnit.mm, LengthUnit.inch);
            // Example: a layout 12 in wide against an 11.5 in printable width does not match. Auto
            // placement is then requested without looking at any frame.
            if (Comparer.IsNotEqual(imageWidth, printableWidth))
                 result = false;
            if (result)
            {
                // Only frames that are direct children of the job are checked. A frame is measured
                // only if it holds at least one image, and the frame's own layout, not the
                // image's, gives the position.
                foreach (var child in job.ReadOnlyChildsList)
                {
                    if (child is IFrame)
                    {
                        var moveOnImageCheckLoop = false;
                        foreach (var childImage in ((IFrame)child).ReadOnlyChildsList)
                        {
                            if (childImage is IImage)
                            {
                                // Every image in the same frame tests the same frame offset and
                                // width, so the first image in a frame decides for that frame.
                                var xOffset = child.Layout.OffsetX;
                                var width = child.Layout.Width;

                                // Offset and width convert together, so the right edge below is in
                                // inches like printableWidth.
                                if (jobUnt != LengthUnit.inch)
                                {
                                    xOffset = UnitConverter.Convert(xOffset, LengthUnit.mm, LengthUnit.inch);
                                    width = UnitConverter.Convert(width, LengthUnit.mm, LengthUnit.inch);
                                }
 
                                // Both the frame's right edge and the printable width go through
                                // Rounder.Round before comparing. A right edge equal to the
                                // printable width after rounding counts as fitting.
                                if (Rounder.Round(xOffset + width) <= Rounder.Round(printableWidth))
                                {
                                    result = true;
                                }
                                else
                                {
                                    result = false;
                                    // Flags the outer loop so it also stops; the break alone
                                    // leaves only the image loop.
                                    moveOnImageCheckLoop = true;
                                    break;
                                }
                            }                        
                        }
                        // One frame that does not fit stops the check for the whole job.
                        if (moveOnImageCheckLoop)
                        {
                            result = false;
                            break;
                        }
                    }
                }
            }            
            // True when the layout width differs from the printable width or a frame's right edge
            // exceeds it. The chosen record carries this flag out of the engine.
            printerLoadBalancingData.DoAutoPlacement = !result;
        }

        private List<QuarorioLoadBalancingData> CheckPrinterLoadBalancingData(IJob job, PrinterBase mandatoryPrinterInstance, bool isSamePrinterType, Guid printerTypeId)
        {
            // A fixed printer is the only candidate. Otherwise every printer of the given type in
            // the pool is checked, each with the same isSamePrinterType value.
            var exportImportPrinters = mandatoryPrinterInstance != null
                ? new[] { mandatoryPrinterInstance }
                : _cpSystem.WorkflowPools.PrinterPool.GetAllPrinters(new[] { printerTypeId });

            var ret = new List<QuarorioLoadBalancingData>();

            for (int i = 0; i < exportImportPrinters.Length; i++)
            {
                // Null means the printer has no usable calibration for the job's container, and
                // the printer is dropped.
                var loadBalancingData = PreparePrinterLoadBalancingData(job, exportImportPrinters[i], isSamePrinterType, printerTypeId);
                if (loadBalancingData != null)
                    ret.Add(loadBalancingData);
            }

            // May be empty. DoLoadBalancing reports an error only when every call returns an empty
            // list.
            return ret;
        }

        /// <summary>
        /// Builds the candidate record for one printer. Returns null only when the job names a
        /// calibration container and no binding for this printer type and paper type calibrates all
        /// standards used by the job's images. A job without a container is always accepted.
        /// </summary>
        private QuarorioLoadBalancingData PreparePrinterLoadBalancingData(IJob job, PrinterBase printerInstance, bool isSamePrinterType, Guid printerTypeId)
        {
            // Each printer gets its own record. Calibration slots that no binding fills stay at
            // the record's initial values.
            var printerLoadBalancingData = new QuarorioLoadBalancingData(_cpSystem.WorkflowPools.PrinterPool);

            // All calibration lookups use the job's paper type, not the printer's loaded media. A
            // different loaded media only clears TheSameMediaLoaded, which the search passes
            // weigh.
            var paperTypeId = job.ColorProcess.PaperTypeID;
            var paperSizeId = job.PaperSizeID;
            var caliContainerId = job.ColorProcess.CaliContainerID;
            var caliContainerBindingId = job.ColorProcess.CaliContainerBindingID;
            var jobHardware = job.ColorProcess.Hardware;
            var jobSettings = job.ColorProcess.Settings;

            printerLoadBalancingData.PrinterID = printerInstance.PrinterID;
            printerLoadBalancingData.PrinterTypeID = printerTypeId;
            // These two flags back the media-type and same-size criteria of the search passes.
            printerLoadBalancingData.TheSameMediaLoaded = printerInstance.Media.PaperType == paperTypeId;
            printerLoadBalancingData.TheSameMediaSizeLoaded = printerInstance.Media.PaperSize == paperSizeId;
            // The job's measurement device, read from its printer settings XML.
            // FilterByMeasurementDevice compares it with each printer's device.
            printerLoadBalancingData.OriginalJobInternalDevice = printerLoadBalancingData.GetDeviceFromXml(job.ColorProcess.PrinterAdvanced);
            
            // Must run after PrinterID is set, because paper sizes and the printable area are
            // looked up by that printer.
            FillPaperSizes(job, printerLoadBalancingData);

            // Standards of all images in the job. Every candidate binding needs a calibration
            // definition for each of them.
            var jobStandards = GetJobStandards(job);
            var existsCali = false;
            // A job without a calibration container skips the binding search. It is accepted with
            // empty calibration slots.
            if (caliContainerId != Guid.Empty)
            {
                PrinterCaliColection printerCaliColection;
                // The collection is passed on as returned. PrepareBindingLoadBalancingData reads
                // it only when it is non-null and non-empty.
                _cpSystem.PrinterCalibrationPool.GetPrinterCaliForPrinter(printerInstance.PrinterID, out printerCaliColection);

                // Null here means no binding was found by that query. The loops further down treat
                // null and empty alike.
                List<CaliContainer.Binding> allPrinterBinding = null;
                List<CaliContainer.Binding> allPrinterBindingWithoutSettings = null;

                // Bindings are fetched twice: once matching the job's hardware and settings, once
                // ignoring them, so a printer can still qualify with a binding under different
                // settings.
                var allBindings = _cpSystem.WorkflowPools.CaliContainers.GetCaliContainerBindings(printerTypeId, paperTypeId, jobHardware, jobSettings);
                // Empty hardware and settings strings make this the without-settings query. Its
                // result can include bindings also found by the query above; those are skipped
                // later.
                var allBindingsWithoutSettings = _cpSystem.WorkflowPools.CaliContainers.GetCaliContainerBindings(printerTypeId, paperTypeId, string.Empty, string.Empty);

                // A null or empty result leaves allPrinterBinding null, so the later with-settings
                // loop does nothing.
                if (allBindings != null && allBindings.Length != 0)
                {
                    allPrinterBinding = new List<CaliContainer.Binding>();
                    foreach (var binding in allBindings)
                    {
                        // Reset for each binding, so one binding's failure does not affect the
                        // next.
                        var haveAllNeededStandardsCalibrated = true;

                        foreach (var standardId in jobStandards)
                        {
                            // The check is per standard, container, printer type and paper type.
                            // Example: a job using standards S1 and S2 keeps a binding only if its
                            // container has definitions for both.
                            if (!_cpSystem.WorkflowPools.StdPool.HasStandardCalibrationDefintion(standardId, binding.ParentCaliContainer.ID, printerTypeId, paperTypeId))
                            {
                                haveAllNeededStandardsCalibrated = false;
                                break;
                            }
                        }

                        // A binding counts only when every standard in the job has a calibration
                        // definition for its container; with no standards every binding counts.
                        if (haveAllNeededStandardsCalibrated)
                            allPrinterBinding.Add(binding);
                    }
                }
                
                // Same standards filter as above, applied to the bindings found without hardware
                // and settings.
                if (allBindingsWithoutSettings != null && allBindingsWithoutSettings.Length != 0)
                {
                    allPrinterBindingWithoutSettings = new List<CaliContainer.Binding>();
                    foreach (var binding in allBindingsWithoutSettings)
                    {
                        var haveAllNeededStandardsCalibrated = true;

                        foreach (var standardId in jobStandards)
                        {
                            if (!_cpSystem.WorkflowPools.StdPool.HasStandardCalibrationDefintion(standardId, binding.ParentCaliContainer.ID, printerTypeId, paperTypeId))
                            {
                                haveAllNeededStandardsCalibrated = false;
                                break;
                            }
                        }

                        if (haveAllNeededStandardsCalibrated)
                            allPrinterBindingWithoutSettings.Add(binding);
                    }
                }
                
                // With-settings bindings are processed first with isBindingWithSettings true. Each
                // of them can fill the uncalibrated and calibrated slots whatever its container.
                if (allPrinterBinding != null)
                {
                    foreach (var binding in allPrinterBinding)
                    {
                        // Any binding that passed the standards filter is enough to keep the
                        // printer, even if it fills no slot for the job's container.
                        existsCali = true;
                        // Each binding overwrites the slots it fills, so the last matching binding
                        // in the list wins for that slot.
                        PrepareBindingLoadBalancingData(binding, caliContainerId, caliContainerBindingId, printerCaliColection, isSamePrinterType, true, ref printerLoadBalancingData);
                    }
                }

                if (allPrinterBindingWithoutSettings != null)
                {
                    foreach (var binding in allPrinterBindingWithoutSettings)
                    {
                        // Bindings already handled with settings are skipped so they are not
                        // processed again as without-settings bindings.
                        if (allPrinterBinding == null || (allPrinterBinding != null && !allPrinterBinding.Contains(binding)))
                        {
                            existsCali = true;
                            // These pass isBindingWithSettings false, so they fill the
                            // uncalibrated and calibrated slots only for the job's container.
                            // Because they are processed after the with-settings bindings, they
                            // can overwrite slots filled above.
                            PrepareBindingLoadBalancingData(binding, caliContainerId, caliContainerBindingId, printerCaliColection, isSamePrinterType, false, ref printerLoadBalancingData);
                        }
                    }
                }
            }

            // A printer is kept if any binding was processed. The search passes then rank it by
            // the flags its filled slots produce.
            if (existsCali || caliContainerId == Guid.Empty)
                return printerLoadBalancingData;
            return null;
        }

        /// <summary>
        /// Fills the calibration slots of a candidate from one binding. Master bindings go to the
        /// default slot, others to the any slot. Uncalibrated and calibrated slots are filled when
        /// the binding came with matching settings, or when it is the job's container (and, for the
        /// same printer type, the job's binding or any binding if the job has none).
        /// </summary>
        private void PrepareBindingLoadBalancingData(CaliContainer.Binding binding, Guid caliContainerId, Guid caliContainerBindingId, PrinterCaliColection printerCaliCollection, bool isSamePrinterType, bool isBindingWithSettings, ref QuarorioLoadBalancingData printerLoadBalancingData)
        {
            // The slot written depends only on IsMaster. A later binding of the same kind replaces
            // the whole slot, including any calibration copied in earlier.
            if (binding.IsMaster)
            {
                printerLoadBalancingData.DefaultCalibrationData = new CalibrationData();
                printerLoadBalancingData.DefaultCalibrationData.CaliContainerID = binding.ParentCaliContainer.ID;
                printerLoadBalancingData.DefaultCalibrationData.CaliContainerBindingID = binding.ID;
                // Calibration starts empty. It is filled below only if the printer has a stored
                // calibration for this binding's container.
                printerLoadBalancingData.DefaultCalibrationData.Calibration = string.Empty;
                printerLoadBalancingData.DefaultCalibrationData.PrinterICC = binding.ParentCaliContainer.PrinterICC;
                printerLoadBalancingData.DefaultCalibrationData.Hardware = binding.Hardware;
                printerLoadBalancingData.DefaultCalibrationData.Settings = binding.Settings;
            }
            else
            {
                printerLoadBalancingData.AnyCalibrationData = new CalibrationData();
                printerLoadBalancingData.AnyCalibrationData.CaliContainerID = binding.ParentCaliContainer.ID;
                printerLoadBalancingData.AnyCalibrationData.CaliContainerBindingID = binding.ID;
                printerLoadBalancingData.AnyCalibrationData.Calibration = string.Empty;
                printerLoadBalancingData.AnyCalibrationData.PrinterICC = binding.ParentCaliContainer.PrinterICC;
                printerLoadBalancingData.AnyCalibrationData.Hardware = binding.Hardware;
                printerLoadBalancingData.AnyCalibrationData.Settings = binding.Settings;
            }

            // Example with job container C and job binding B: for the same printer type, a binding
            // of C with ID B qualifies and another binding of C does not; if the job's binding is
            // Guid.Empty, any binding of C qualifies. For another printer type, any binding of C
            // qualifies.
            var isBindingForUncalibrated = false;
            if (isSamePrinterType)
            {
                if (binding.ParentCaliContainer.ID == caliContainerId && (caliContainerBindingId != Guid.Empty && binding.ID == caliContainerBindingId || caliContainerBindingId == Guid.Empty))
                {
                    isBindingForUncalibrated = true;
                }
            }
            else if (binding.ParentCaliContainer.ID == caliContainerId)
            {
                isBindingForUncalibrated = true;
            }

            // A with-settings binding fills this slot even when it comes from another container,
            // because the hardware and settings already matched the job.
            if (isBindingWithSettings || isBindingForUncalibrated)
            {
                // This slot carries no calibration value yet; an outdated matching calibration
                // below can replace it with one.
                printerLoadBalancingData.UncalibratedCalibrationData = new CalibrationData();
                printerLoadBalancingData.UncalibratedCalibrationData.CaliContainerID = binding.ParentCaliContainer.ID;
                printerLoadBalancingData.UncalibratedCalibrationData.CaliContainerBindingID = binding.ID;
                printerLoadBalancingData.UncalibratedCalibrationData.Calibration = string.Empty;
                printerLoadBalancingData.UncalibratedCalibrationData.PrinterICC = binding.ParentCaliContainer.PrinterICC;
                printerLoadBalancingData.UncalibratedCalibrationData.Hardware = binding.Hardware;
                printerLoadBalancingData.UncalibratedCalibrationData.Settings = binding.Settings;
            }

            // Only printer calibrations for this binding's container copy their calibration into
            // the slots; outdated ones can only refill the uncalibrated slot.
            if (printerCaliCollection != null && printerCaliCollection.Count != 0)
            {
                // Each stored printer calibration is matched to this binding through its container
                // detail. Calibrations of other containers are ignored for this binding.
                foreach (var printerCali in printerCaliCollection)
                {
                    // A calibration without a container detail cannot be matched and is skipped.
                    if (printerCali.CaliContainerDetail != Guid.Empty)
                    {
                        // A detail that cannot be resolved yields null, and the calibration is
                        // skipped by the check below.
                        var caliContainer = _cpSystem.WorkflowPools.CaliContainers.GetCaliContainerDetail(printerCali.CaliContainerDetail);

                        if (caliContainer != null && caliContainer.ID == binding.ParentCaliContainer.ID)
                        {
                            // The default and any slots take the calibration whether it is
                            // outdated or not, but only when the slot already holds this same
                            // container.
                            if (printerLoadBalancingData.DefaultCalibrationData != null && printerLoadBalancingData.DefaultCalibrationData.CaliContainerID == caliContainer.ID)
                            {
                                printerLoadBalancingData.DefaultCalibrationData.Calibration = printerCali.Calibration;
                            }

                            if (printerLoadBalancingData.AnyCalibrationData != null && printerLoadBalancingData.AnyCalibrationData.CaliContainerID == caliContainer.ID)
                            {
                                printerLoadBalancingData.AnyCalibrationData.Calibration = printerCali.Calibration;
                            }

                            // Current calibrations can fill the calibrated, first-calibrated and
                            // calibrated-default slots. Outdated ones go to the branch below,
                            // which only touches the uncalibrated slot.
                            if (!printerCali.CalibrationOutdated)
                            {
                                if (caliContainerId != Guid.Empty)
                                {
                                    // Same container and binding test as the uncalibrated slot
                                    // above, now applied to the calibration's resolved container.
                                    var isBindingForCalibrated = false;
                                    if (isSamePrinterType)
                                    {
                                        if (caliContainer.ID == caliContainerId && (caliContainerBindingId != Guid.Empty && binding.ID == caliContainerBindingId || caliContainerBindingId == Guid.Empty))
                                        {
                                            isBindingForCalibrated = true;
                                        }
                                    }
                                    else if (caliContainer.ID == caliContainerId)
                                    {
                                        isBindingForCalibrated = true;
                                    }

                                    // Unlike the uncalibrated slot, this slot takes the printer's
                                    // stored calibration value and the resolved container's ICC.
                                    if (isBindingWithSettings || isBindingForCalibrated)
                                    {
                                        printerLoadBalancingData.CalibratedCalibrationData = new CalibrationData();
                                        printerLoadBalancingData.CalibratedCalibrationData.CaliContainerID = caliContainer.ID;
                                        printerLoadBalancingData.CalibratedCalibrationData.CaliContainerBindingID = binding.ID;
                                        printerLoadBalancingData.CalibratedCalibrationData.Calibration = printerCali.Calibration;
                                        printerLoadBalancingData.CalibratedCalibrationData.PrinterICC = caliContainer.PrinterICC;
                                        printerLoadBalancingData.CalibratedCalibrationData.Hardware = binding.Hardware;
                                        printerLoadBalancingData.CalibratedCalibrationData.Settings = binding.Settings;
                                    }
                                }

                                // Only the first current calibration found is kept here; later
                                // ones do not replace it.
                                if (printerLoadBalancingData.FirstCalibratedCalibrationData == null)
                                {
                                    // Filled from whichever binding and current calibration come
                                    // first in processing order, so with-settings bindings get
                                    // first claim.
                                    printerLoadBalancingData.FirstCalibratedCalibrationData = new CalibrationData();
                                    printerLoadBalancingData.FirstCalibratedCalibrationData.CaliContainerID = caliContainer.ID;
                                    printerLoadBalancingData.FirstCalibratedCalibrationData.CaliContainerBindingID = binding.ID;
                                    printerLoadBalancingData.FirstCalibratedCalibrationData.Calibration = printerCali.Calibration;
                                    printerLoadBalancingData.FirstCalibratedCalibrationData.PrinterICC = caliContainer.PrinterICC;
                                    printerLoadBalancingData.FirstCalibratedCalibrationData.Hardware = binding.Hardware;
                                    printerLoadBalancingData.FirstCalibratedCalibrationData.Settings = binding.Settings;
                                }

                                // Master bindings with a current calibration also fill the
                                // calibrated-default slot, replacing any earlier one.
                                if (binding.IsMaster)
                                {
                                    printerLoadBalancingData.CalibratedDefaultCalibrationData = new CalibrationData();
                                    printerLoadBalancingData.CalibratedDefaultCalibrationData.CaliContainerID = caliContainer.ID;
                                    printerLoadBalancingData.CalibratedDefaultCalibrationData.CaliContainerBindingID = binding.ID;
                                    printerLoadBalancingData.CalibratedDefaultCalibrationData.Calibration = printerCali.Calibration;
                                    printerLoadBalancingData.CalibratedDefaultCalibrationData.PrinterICC = caliContainer.PrinterICC;
                                    printerLoadBalancingData.CalibratedDefaultCalibrationData.Hardware = binding.Hardware;
                                    printerLoadBalancingData.CalibratedDefaultCalibrationData.Settings = binding.Settings;
                                }
                            }
                            else if (caliContainerId != Guid.Empty)
                            {
                                // Resets the flag computed above so an outdated calibration is
                                // judged against this container alone.
                                isBindingForUncalibrated = false;
                                if (isSamePrinterType)
                                {
                                    if (caliContainer.ID == caliContainerId && (caliContainerBindingId != Guid.Empty && binding.ID == caliContainerBindingId || caliContainerBindingId == Guid.Empty))
                                    {
                                        isBindingForUncalibrated = true;
                                    }
                                }
                                else if (caliContainer.ID == caliContainerId)
                                {
                                    isBindingForUncalibrated = true;
                                }

                                if (isBindingWithSettings || isBindingForUncalibrated)
                                {
                                    // An outdated calibration that passes the test overwrites the
                                    // uncalibrated slot set above, now carrying the outdated
                                    // calibration value instead of an empty one.
                                    printerLoadBalancingData.UncalibratedCalibrationData = new CalibrationData();
                                    printerLoadBalancingData.UncalibratedCalibrationData.CaliContainerID = caliContainer.ID;
                                    printerLoadBalancingData.UncalibratedCalibrationData.CaliContainerBindingID = binding.ID;
                                    printerLoadBalancingData.UncalibratedCalibrationData.Calibration = printerCali.Calibration;
                                    printerLoadBalancingData.UncalibratedCalibrationData.PrinterICC = caliContainer.PrinterICC;
                                    printerLoadBalancingData.UncalibratedCalibrationData.Hardware = binding.Hardware;
                                    printerLoadBalancingData.UncalibratedCalibrationData.Settings = binding.Settings;
                                }
                            }
                        }
                    }
                }
            }
        }

        private QuarorioLoadBalancingData GetFinalLoadBalancingData(List<QuarorioLoadBalancingData> loadBalancingDataList)
        {
            // Stays null only if all 64 passes find nothing.
            QuarorioLoadBalancingData loadBalancingData1 = null;
           
            // The 64 passes are tried in order and the first one that yields a printer wins, so
            // the order is the priority. Bit pattern: odd passes drop the ready-state check,
            // passes 32 and up drop the loaded-media check, and within each block of 8 calibration
            // is relaxed before paper size. Example: pass 0 needs same calibrated container, ready
            // printer, same media type and same paper size; pass 63 accepts any candidate.
            for (int searchType = 0; searchType < 64; searchType++)
            {
                bool checkMediaMatch = false;
                CaliSearch calibrationSearchMethod = CaliSearch.None;
                MediaSizeSearch mediaSizeSearchMethod = MediaSizeSearch.None;
                bool checkPrinterState = false;

                // The default branch is not reached, because searchType stays within 0 to 63. It
                // repeats the loosest settings of pass 63.
                switch (searchType)
                {
                    case 0:
                        calibrationSearchMethod = CaliSearch.SameCalibrated;
                        checkPrinterState = true;
                        checkMediaMatch = true;
                        mediaSizeSearchMethod = MediaSizeSearch.SameMediaSize;
                        break;
                    case 1:
                        calibrationSearchMethod = CaliSearch.SameCalibrated;
                        checkPrinterState = false;
                        checkMediaMatch = true;
                        mediaSizeSearchMethod = MediaSizeSearch.SameMediaSize;
                        break;
                    case 2:
                        calibrationSearchMethod = CaliSearch.SameUncalibrated;
                        checkPrinterState = true;
                        checkMediaMatch = true;
                        mediaSizeSearchMethod = MediaSizeSearch.SameMediaSize;
                        break;
                    case 3:
                        calibrationSearchMethod = CaliSearch.SameUncalibrated;
                        checkPrinterState = false;
                        checkMediaMatch = true;
                        mediaSizeSearchMethod = MediaSizeSearch.SameMediaSize;
                        break;
                    case 4:
                        calibrationSearchMethod = CaliSearch.SameCalibrated;
                        checkPrinterState = true;
                        checkMediaMatch = true;
                        mediaSizeSearchMethod = MediaSizeSearch.BiggerSheetMediaSize;
                        break;
                    case 5:
                        calibrationSearchMethod = CaliSearch.SameCalibrated;
                        checkPrinterState = false;
                        checkMediaMatch = true;
                        mediaSizeSearchMethod = MediaSizeSearch.BiggerSheetMediaSize;
                        break;
                    case 6:
                        calibrationSearchMethod = CaliSearch.SameUncalibrated;
                        checkPrinterState = true;
                        checkMediaMatch = true;
                        mediaSizeSearchMethod = MediaSizeSearch.BiggerSheetMediaSize;
                        break;
                    case 7:
                        calibrationSearchMethod = CaliSearch.SameUncalibrated;
                        checkPrinterState = false;
                        checkMediaMatch = true;
                        mediaSizeSearchMethod = MediaSizeSearch.BiggerSheetMediaSize;
                        break;
                    case 8:
                        calibrationSearchMethod = CaliSearch.SameCalibrated;
                        checkPrinterState = true;
                        checkMediaMatch = true;
                        mediaSizeSearchMethod = MediaSizeSearch.RollMediaSize;
                        break;
                    case 9:
                        calibrationSearchMethod = CaliSearch.SameCalibrated;
                        checkPrinterState = false;
                        checkMediaMatch = true;
                        mediaSizeSearchMethod = MediaSizeSearch.RollMediaSize;
                        break;
                    case 10:
                        calibrationSearchMethod = CaliSearch.SameUncalibrated;
                        checkPrinterState = true;
                        checkMediaMatch = true;
                        mediaSizeSearchMethod = MediaSizeSearch.RollMediaSize;
                        break;
                    case 11:
                        calibrationSearchMethod = CaliSearch.SameUncalibrated;
                        checkPrinterState = false;
                        checkMediaMatch = true;
                        mediaSizeSearchMethod = MediaSizeSearch.RollMediaSize;
                        break;
                    case 12:
                        calibrationSearchMethod = CaliSearch.AnyCalibrated;
                        checkPrinterState = true;
                        checkMediaMatch = true;
                        mediaSizeSearchMethod = MediaSizeSearch.SameMediaSize;
                        break;
                    case 13:
                        calibrationSearchMethod = CaliSearch.AnyCalibrated;
                        checkPrinterState = false;
                        checkMediaMatch = true;
                        mediaSizeSearchMethod = MediaSizeSearch.SameMediaSize;
                        break;
                    case 14:
                        calibrationSearchMethod = CaliSearch.AnyCalibrated;
                        checkPrinterState = true;
                        checkMediaMatch = true;
                        mediaSizeSearchMethod = MediaSizeSearch.BiggerSheetMediaSize;
                        break;
                    case 15:
                        calibrationSearchMethod = CaliSearch.AnyCalibrated;
                        checkPrinterState = false;
                        checkMediaMatch = true;
                        mediaSizeSearchMethod = MediaSizeSearch.BiggerSheetMediaSize;
                        break;
                    case 16:
                        calibrationSearchMethod = CaliSearch.AnyCalibrated;
                        checkPrinterState = true;
                        checkMediaMatch = true;
                        mediaSizeSearchMethod = MediaSizeSearch.RollMediaSize;
                        break;
                    case 17:
                        calibrationSearchMethod = CaliSearch.AnyCalibrated;
                        checkPrinterState = false;
                        checkMediaMatch = true;
                        mediaSizeSearchMethod = MediaSizeSearch.RollMediaSize;
                        break;
                    case 18:
                        calibrationSearchMethod = CaliSearch.None;
                        checkPrinterState = true;
                        checkMediaMatch = true;
                        mediaSizeSearchMethod = MediaSizeSearch.SameMediaSize;
                        break;
                    case 19:
                        calibrationSearchMethod = CaliSearch.None;
                        checkPrinterState = false;
                        checkMediaMatch = true;
                        mediaSizeSearchMethod = MediaSizeSearch.SameMediaSize;
                        break;
                    case 20:
                        calibrationSearchMethod = CaliSearch.None;
                        checkPrinterState = true;
                        checkMediaMatch = true;
                        mediaSizeSearchMethod = MediaSizeSearch.BiggerSheetMediaSize;
                        break;
                    case 21:
                        calibrationSearchMethod = CaliSearch.None;
                        checkPrinterState = false;
                        checkMediaMatch = true;
                        mediaSizeSearchMethod = MediaSizeSearch.BiggerSheetMediaSize;
                        break;
                    case 22:
                        calibrationSearchMethod = CaliSearch.None;
                        checkPrinterState = true;
                        checkMediaMatch = true;
                        mediaSizeSearchMethod = MediaSizeSearch.RollMediaSize;
                        break;
                    case 23:
                        calibrationSearchMethod = CaliSearch.None;
                        checkPrinterState = false;
                        checkMediaMatch = true;
                        mediaSizeSearchMethod = MediaSizeSearch.RollMediaSize;
                        break;
                    case 24:
                        calibrationSearchMethod = CaliSearch.SameCalibrated;
                        checkPrinterState = true;
                        checkMediaMatch = true;
                        mediaSizeSearchMethod = MediaSizeSearch.None;
                        break;
                    case 25:
                        calibrationSearchMethod = CaliSearch.SameCalibrated;
                        checkPrinterState = false;
                        checkMediaMatch = true;
                        mediaSizeSearchMethod = MediaSizeSearch.None;
                        break;
                    case 26:
                        calibrationSearchMethod = CaliSearch.SameUncalibrated;
                        checkPrinterState = true;
                        checkMediaMatch = true;
                        mediaSizeSearchMethod = MediaSizeSearch.None;
                        break;
                    case 27:
                        calibrationSearchMethod = CaliSearch.SameUncalibrated;
                        checkPrinterState = false;
                        checkMediaMatch = true;
                        mediaSizeSearchMethod = MediaSizeSearch.None;
                        break;
                    case 28:
                        calibrationSearchMethod = CaliSearch.AnyCalibrated;
                        checkPrinterState = true;
                        checkMediaMatch = true;
                        mediaSizeSearchMethod = MediaSizeSearch.None;
                        break;
                    case 29:
                        calibrationSearchMethod = CaliSearch.AnyCalibrated;
                        checkPrinterState = false;
                        checkMediaMatch = true;
                        mediaSizeSearchMethod = MediaSizeSearch.None;
                        break;
                    case 30:
                        calibrationSearchMethod = CaliSearch.None;
                        checkPrinterState = true;
                        checkMediaMatch = true;
                        mediaSizeSearchMethod = MediaSizeSearch.None;
                        break;
                    case 31:
                        calibrationSearchMethod = CaliSearch.None;
                        checkPrinterState = false;
                        checkMediaMatch = true;
                        mediaSizeSearchMethod = MediaSizeSearch.None;
                        break;
                    case 32:
                        calibrationSearchMethod = CaliSearch.SameCalibrated;
                        checkPrinterState = true;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.SameMediaSize;
                        break;
                    case 33:
                        calibrationSearchMethod = CaliSearch.SameCalibrated;
                        checkPrinterState = false;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.SameMediaSize;
                        break;
                    case 34:
                        calibrationSearchMethod = CaliSearch.SameUncalibrated;
                        checkPrinterState = true;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.SameMediaSize;
                        break;
                    case 35:
                        calibrationSearchMethod = CaliSearch.SameUncalibrated;
                        checkPrinterState = false;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.SameMediaSize;
                        break;
                    case 36:
                        calibrationSearchMethod = CaliSearch.SameCalibrated;
                        checkPrinterState = true;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.BiggerSheetMediaSize;
                        break;
                    case 37:
                        calibrationSearchMethod = CaliSearch.SameCalibrated;
                        checkPrinterState = false;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.BiggerSheetMediaSize;
                        break;
                    case 38:
                        calibrationSearchMethod = CaliSearch.SameUncalibrated;
                        checkPrinterState = true;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.BiggerSheetMediaSize;
                        break;
                    case 39:
                        calibrationSearchMethod = CaliSearch.SameUncalibrated;
                        checkPrinterState = false;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.BiggerSheetMediaSize;
                        break;
                    case 40:
                        calibrationSearchMethod = CaliSearch.SameCalibrated;
                        checkPrinterState = true;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.RollMediaSize;
                        break;
                    case 41:
                        calibrationSearchMethod = CaliSearch.SameCalibrated;
                        checkPrinterState = false;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.RollMediaSize;
                        break;
                    case 42:
                        calibrationSearchMethod = CaliSearch.SameUncalibrated;
                        checkPrinterState = true;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.RollMediaSize;
                        break;
                    case 43:
                        calibrationSearchMethod = CaliSearch.SameUncalibrated;
                        checkPrinterState = false;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.RollMediaSize;
                        break;
                    case 44:
                        calibrationSearchMethod = CaliSearch.AnyCalibrated;
                        checkPrinterState = true;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.SameMediaSize;
                        break;
                    case 45:
                        calibrationSearchMethod = CaliSearch.AnyCalibrated;
                        checkPrinterState = false;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.SameMediaSize;
                        break;
                    case 46:
                        calibrationSearchMethod = CaliSearch.AnyCalibrated;
                        checkPrinterState = true;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.BiggerSheetMediaSize;
                        break;
                    case 47:
                        calibrationSearchMethod = CaliSearch.AnyCalibrated;
                        checkPrinterState = false;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.BiggerSheetMediaSize;
                        break;
                    case 48:
                        calibrationSearchMethod = CaliSearch.AnyCalibrated;
                        checkPrinterState = true;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.RollMediaSize;
                        break;
                    case 49:
                        calibrationSearchMethod = CaliSearch.AnyCalibrated;
                        checkPrinterState = false;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.RollMediaSize;
                        break;
                    case 50:
                        calibrationSearchMethod = CaliSearch.None;
                        checkPrinterState = true;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.SameMediaSize;
                        break;
                    case 51:
                        calibrationSearchMethod = CaliSearch.None;
                        checkPrinterState = false;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.SameMediaSize;
                        break;
                    case 52:
                        calibrationSearchMethod = CaliSearch.None;
                        checkPrinterState = true;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.BiggerSheetMediaSize;
                        break;
                    case 53:
                        calibrationSearchMethod = CaliSearch.None;
                        checkPrinterState = false;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.BiggerSheetMediaSize;
                        break;
                    case 54:
                        calibrationSearchMethod = CaliSearch.None;
                        checkPrinterState = true;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.RollMediaSize;
                        break;
                    case 55:
                        calibrationSearchMethod = CaliSearch.None;
                        checkPrinterState = false;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.RollMediaSize;
                        break;
                    case 56:
                        calibrationSearchMethod = CaliSearch.SameCalibrated;
                        checkPrinterState = true;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.None;
                        break;
                    case 57:
                        calibrationSearchMethod = CaliSearch.SameCalibrated;
                        checkPrinterState = false;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.None;
                        break;
                    case 58:
                        calibrationSearchMethod = CaliSearch.SameUncalibrated;
                        checkPrinterState = true;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.None;
                        break;
                    case 59:
                        calibrationSearchMethod = CaliSearch.SameUncalibrated;
                        checkPrinterState = false;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.None;
                        break;
                    case 60:
                        calibrationSearchMethod = CaliSearch.AnyCalibrated;
                        checkPrinterState = true;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.None;
                        break;
                    case 61:
                        calibrationSearchMethod = CaliSearch.AnyCalibrated;
                        checkPrinterState = false;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.None;
                        break;
                    case 62:
                        calibrationSearchMethod = CaliSearch.None;
                        checkPrinterState = true;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.None;
                        break;
                    case 63:
                        calibrationSearchMethod = CaliSearch.None;
                        checkPrinterState = false;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.None;
                        break;
                    default:
                        calibrationSearchMethod = CaliSearch.None;
                        checkPrinterState = false;
                        checkMediaMatch = false;
                        mediaSizeSearchMethod = MediaSizeSearch.None;
                        break;
                }

                // Each pass filters the full candidate list again; nothing carries over between
                // passes.
                loadBalancingData1 = GetLoadBalancingDataByRule(loadBalancingDataList, calibrationSearchMethod, mediaSizeSearchMethod, checkMediaMatch, checkPrinterState);

                // Stopping at the first hit makes earlier passes strictly preferred. A printer
                // found in pass 0 wins over one found only in a later pass, even one with a
                // shorter queue, because queue length is only compared within a pass.
                if (loadBalancingData1 != null)
                    break;
            }

            return loadBalancingData1;
        }

        /// <summary>
        /// Keeps the candidates passing all four criteria, narrows them by paper width for roll and
        /// bigger-sheet passes, then by measurement device when more than one remains, and returns
        /// the one with the fewest queued jobs. Returns null when nothing passes, which makes the
        /// caller try the next pass.
        /// </summary>
        private QuarorioLoadBalancingData GetLoadBalancingDataByRule(List<QuarorioLoadBalancingData> loadBalancingDataList, CaliSearch calibrationSearchMethod, MediaSizeSearch mediaSizeSearchMethod, bool checkMediaMatch, bool checkPrinterState)
        {
            // Candidates that meet every criterion of this pass, kept in the order of the input
            // list.
            var loadBalancingData = new List<QuarorioLoadBalancingData>();
            foreach (var data in loadBalancingDataList)
            {
                // Both flags are set by the switches below for each candidate before the combined
                // test.
                bool checkCalibration = false;
                bool checkMediaSize = false;

                // The default branches in both switches accept the candidate, as None does.
                switch (calibrationSearchMethod)
                {
                    case CaliSearch.None:
                        checkCalibration = true;
                        break;
                    case CaliSearch.SameCalibrated:
                        checkCalibration = data.IsPrinterSameCalibrated;
                        break;
                    case CaliSearch.SameUncalibrated:
                        checkCalibration = data.IsPrinterSameUncalibrated;
                        break;
                    case CaliSearch.AnyCalibrated:
                        checkCalibration = data.IsPrinterAnyCalibrated;
                        break;
                    default:
                        checkCalibration = true;
                        break;
                }

                switch (mediaSizeSearchMethod)
                {
                    case MediaSizeSearch.None:
                        checkMediaSize = true;
                        break;
                    case MediaSizeSearch.SameMediaSize:
                        checkMediaSize = data.TheSameMediaSizeLoaded;
                        break;
                    case MediaSizeSearch.BiggerSheetMediaSize:
                        checkMediaSize = data.IsBiggerSheetInUse;
                        break;
                    case MediaSizeSearch.RollMediaSize:
                        checkMediaSize = data.IsRollPaperInUse;
                        break;
                    default:
                        checkMediaSize = true;
                        break;
                }

                // A false checkPrinterState or checkMediaMatch turns that criterion off rather
                // than requiring the opposite.
                if (checkCalibration && (data.IsPrinterReadyForPrint || !checkPrinterState) && (data.TheSameMediaLoaded || !checkMediaMatch) && checkMediaSize)
                {
                    // Input order is preserved here, which later decides ties in queue length.
                    loadBalancingData.Add(data);
                }
            }

            List<QuarorioLoadBalancingData> printerWithPaperWithTheSmallestWidthDifference;

            // Only roll and bigger-sheet passes compare widths. A same-size or unrestricted pass
            // keeps every passing candidate.
            if (mediaSizeSearchMethod == MediaSizeSearch.RollMediaSize || mediaSizeSearchMethod == MediaSizeSearch.BiggerSheetMediaSize)
                printerWithPaperWithTheSmallestWidthDifference = GetPrinterWithPaperWithTheSmallestWidthDifference(loadBalancingData);
            else
            {
                printerWithPaperWithTheSmallestWidthDifference = loadBalancingData;
            }
            // With one candidate or none, the device filter is skipped.
            if (printerWithPaperWithTheSmallestWidthDifference.Count > 1)
            {
                FilterByMeasurementDevice(ref printerWithPaperWithTheSmallestWidthDifference);
            }
            // Returns null for an empty list, which sends GetFinalLoadBalancingData on to its next
            // pass.
            return GetPrinterWithSmallestAmountOfJobs(printerWithPaperWithTheSmallestWidthDifference);
        }

        /// <summary>
        /// Prefers printers whose measurement device matches the one in the job's printer settings.
        /// If none match, falls back to printers where both job and printer have some device. If
        /// neither group has members the list is left unchanged.
        /// </summary>
        private void FilterByMeasurementDevice(ref List<QuarorioLoadBalancingData> compatiblePrinterData)
        {
            // Two preference groups: exact device match first, then printers where both the job
            // and the printer have some device.
            List<QuarorioLoadBalancingData> measurementDeviceMatchData = new List<QuarorioLoadBalancingData>();            
            List<QuarorioLoadBalancingData> noneDeviceAvailableData = new List<QuarorioLoadBalancingData>();
            foreach (QuarorioLoadBalancingData data in compatiblePrinterData)
            {
                // Each candidate's printer is looked up again so its current settings XML gives
                // its device.
                PrinterBase printer = _cpSystem.WorkflowPools.PrinterPool.GetPrinter(data.PrinterID);
                // Example: a job set to device D keeps only printers also set to D. When the job
                // has NoDevice, printers with NoDevice match here.
                if (data.OriginalJobInternalDevice == data.GetDeviceFromXml(printer.GetJobSettingsXml()))
                    measurementDeviceMatchData.Add(data);
            }
            if (measurementDeviceMatchData.Count > 0)
            {
                // Replacing the list through ref lets the caller see the narrowed list without a
                // return value.
                compatiblePrinterData = measurementDeviceMatchData;
                return;
            }
            foreach (QuarorioLoadBalancingData data in compatiblePrinterData)
            {
                PrinterBase printer = _cpSystem.WorkflowPools.PrinterPool.GetPrinter(data.PrinterID);
                // Reached only when no device matched exactly. It needs a device on both sides, so
                // printers without any device are dropped when another candidate has one.
                if (data.OriginalJobInternalDevice != InternalMeasurementDevices.NoDevice && data.GetDeviceFromXml(printer.GetJobSettingsXml()) != InternalMeasurementDevices.NoDevice)
                    noneDeviceAvailableData.Add(data);
            }
            if(noneDeviceAvailableData.Count > 0)
            {
                compatiblePrinterData = noneDeviceAvailableData;              
            }
        }

        /// <summary>
        /// Strict less-than keeps the first candidate on ties, so list order decides among printers
        /// with equal queue length. Returns null for an empty list.
        /// </summary>
        private QuarorioLoadBalancingData GetPrinterWithSmallestAmountOfJobs(List<QuarorioLoadBalancingData> loadBalancingPrintersDataPassTheRule)
        {
            // Starting at int.MaxValue lets the first candidate with a smaller count win.
            QuarorioLoadBalancingData loadBalancingData = null;
            var numberOfPrinterJobs = int.MaxValue;
            foreach (var data in loadBalancingPrintersDataPassTheRule)
            {
                if (data.NumberOfPrinterJobs < numberOfPrinterJobs)
                {
                    numberOfPrinterJobs = data.NumberOfPrinterJobs;
                    loadBalancingData = data;
                }
            }
            return loadBalancingData;
        }

        /// <summary>
        /// Picks the candidates whose loaded paper width is closest to the job paper width. An
        /// exact match (difference 0) beats everything and locks out later non-zero differences; a
        /// printer paper wider than the job (negative difference) beats any narrower one; among
        /// wider papers the smallest excess wins. Example: job 12 in, printers 13 and 17 in give
        /// differences -1 and -5, so the 13 in printer is kept. Ties are all kept.
        /// </summary>
        private List<QuarorioLoadBalancingData> GetPrinterWithPaperWithTheSmallestWidthDifference(List<QuarorioLoadBalancingData> loadBalancingPrintersDataPassTheRollSizeCheck)
        {
            var loadBalancingPrintersData = new List<QuarorioLoadBalancingData>();
            if (loadBalancingPrintersDataPassTheRollSizeCheck.Count > 0)
            {
                // MaxValue means nothing is kept yet, so the first candidate with any finite
                // difference replaces it.
                var smallestWidth = double.MaxValue;

                foreach (var data in loadBalancingPrintersDataPassTheRollSizeCheck)
                {
                    // Positive means the printer paper is narrower than the job paper, negative
                    // means it is wider.
                    var widthDifference = data.JobPaperWidth - data.PrinterPaperWidth;
                    // Exact floating-point equality is used, so a tiny conversion remainder counts
                    // as a non-zero difference.
                    if (widthDifference == 0)
                    {
                        // The first zero difference replaces whatever was gathered before; later
                        // zeros only append.
                        if (widthDifference != smallestWidth)
                        {
                            smallestWidth = widthDifference;
                            loadBalancingPrintersData.Clear();
                            loadBalancingPrintersData.Add(data);
                        }
                        else
                        {
                            loadBalancingPrintersData.Add(data);
                        }
                    }
                    else if (widthDifference > 0)
                    {
                        // Once an exact width match was found, narrower papers are ignored.
                        if (smallestWidth != 0)
                        {
                            // Example: for a 12 in job, printers of 11 and 10 in, in that order,
                            // give differences 1 and 2, so the 11 in printer is kept. A later 13
                            // in printer would then replace it, because wider paper wins.
                            if (widthDifference < smallestWidth)
                            {
                                smallestWidth = widthDifference;
                                loadBalancingPrintersData.Clear();
                                loadBalancingPrintersData.Add(data);
                            }
                            else if (widthDifference == smallestWidth)
                            {
                                loadBalancingPrintersData.Add(data);
                            }
                        }
                    }
                    else
                    {
                        if (smallestWidth != 0)
                        {
                            // A wider paper replaces a narrower best even if its absolute
                            // difference is larger, because smallestWidth > 0 means the current
                            // best is narrower than the job.
                            if (Math.Abs(widthDifference) < Math.Abs(smallestWidth) || smallestWidth > 0)
                            {
                                smallestWidth = widthDifference;
                                loadBalancingPrintersData.Clear();
                                loadBalancingPrintersData.Add(data);
                            }
                            else if (widthDifference == smallestWidth)
                            {
                                loadBalancingPrintersData.Add(data);
                            }
                        }
                    }
                }
            }
            // Empty when the input is empty; otherwise at least one candidate is kept.
            return loadBalancingPrintersData;
        }

        /// <summary>
        /// Moves the job to the chosen printer and updates printer settings, paper size and
        /// calibration.
        /// </summary>
        private void UpdateJobWithLoadBalancingData(IJob job, List<QuarorioLoadBalancingData> loadBalancingData)
        {
            // Taken before the job is changed so calibration fields are only overwritten when the
            // imported job already had a container.
            var mediaSettingsInJobNotExist = job.ColorProcess.CaliContainerID == Guid.Empty;

            // Pass 63 applies no criteria, so every candidate in the non-empty list reaches the
            // final queue-length choice there.
            _finalLoadBalancingData = GetFinalLoadBalancingData(loadBalancingData);

            // The job's printer is set before the type comparison. PrinterTypeID is then compared
            // with the type recorded on the winning record, which differs from the job's for
            // family candidates.
            job.Printer = _finalLoadBalancingData.PrinterID;
            var isPrinterTypeChanged = job.ColorProcess.PrinterTypeID != _finalLoadBalancingData.PrinterTypeID;
            job.ColorProcess.PrinterTypeID = _finalLoadBalancingData.PrinterTypeID;
            // The chosen printer's current settings XML replaces the job's only under the
            // condition below.
            var printer = _cpSystem.WorkflowPools.PrinterPool.GetPrinter(job.Printer);
            // Printer settings are replaced on a type change, since settings of another type would
            // not apply, or when the job has none.
            if (isPrinterTypeChanged || string.IsNullOrEmpty(job.ColorProcess.PrinterAdvanced))
                job.ColorProcess.PrinterAdvanced = printer.GetJobSettingsXml();

            // Paper size changes for a bigger sheet, or a roll whose width differs from the job
            // paper; a failure is only logged and the import continues.
            if ((_finalLoadBalancingData.IsRollPaperInUse && _finalLoadBalancingData.PrinterPaperWidth != _finalLoadBalancingData.JobPaperWidth) || _finalLoadBalancingData.IsBiggerSheetInUse)
            {
                // The printer's loaded paper size ID becomes the job's paper size. System defaults
                // are passed along for the change.
                var result = _cpSystem.JobAccessor.ChangePaperSize(job, _finalLoadBalancingData.PrinterPaperSizeId, _cpSystem, _cpSystem.SystemDefaults);
                if (!result.Succeeded)
                {
                    global::BasicTools.Logging.Logging.LogMessage("Failed to finish UpdateJobCalibrationsData for imported job");
                }
            }

            // Jobs imported without a container keep their empty calibration fields. Otherwise all
            // six fields are taken from the winning record's final calibration.
            if (!mediaSettingsInJobNotExist)
            {
                job.ColorProcess.CaliContainerID = _finalLoadBalancingData.FinalCalibrationData.CaliContainerID;
                job.ColorProcess.CaliContainerBindingID = _finalLoadBalancingData.FinalCalibrationData.CaliContainerBindingID;
                job.ColorProcess.Calibration = _finalLoadBalancingData.FinalCalibrationData.Calibration;
                job.ColorProcess.PrinterICC = _finalLoadBalancingData.FinalCalibrationData.PrinterICC;
                job.ColorProcess.Hardware = _finalLoadBalancingData.FinalCalibrationData.Hardware;
                job.ColorProcess.Settings = _finalLoadBalancingData.FinalCalibrationData.Settings;
            }
        }

        /// <summary>
        /// Collects the distinct standards used by all images, trying the direct lookup first and
        /// the context lookup second. Images without a standard detail add nothing.
        /// </summary>
        private List<Guid> GetJobStandards(IJob job)
        {
            // Distinct standard IDs in first-seen order.
            var standardIDs = new List<Guid>();
            var allImages = GetAllImagesFromJob(job);
            foreach (var image in allImages)
            {
                // Images without a standard detail add nothing and need no lookup.
                if (image.ColorProcess.StandardDetailID != Guid.Empty)
                {
                    Guid standardId;
                    _cpSystem.WorkflowPools.StdPool.GetStandardIDForStdDetail(image.ColorProcess.StandardDetailID, out standardId);

                    // An empty ID after the direct lookup triggers the context lookup. An ID still
                    // empty after both lookups is not added.
                    if (standardId == Guid.Empty)
                        _cpSystem.WorkflowPools.StdPool.GetContextStandardIDForStdDetail(image.ColorProcess.StandardDetailID, out standardId);

                    if (standardId != Guid.Empty && !standardIDs.Contains(standardId))
                        standardIDs.Add(standardId);
                }
            }
            return standardIDs;
        }

        /// <summary>
        /// Starts from the job's direct children, so the job itself is not tested as an image.
        /// </summary>
        private List<IImage> GetAllImagesFromJob(IJob job)
        {
            var allImages = new List<IImage>();

            foreach (var oneLevelJobElement in job.ReadOnlyChildsList)
            {
                allImages.AddRange(GetAllImagesFromExportJob(oneLevelJobElement));
            }

            return allImages;
        }

        /// <summary>
        /// Walks the element tree recursively, so images nested at any depth under containers are
        /// found.
        /// </summary>
        private IEnumerable<IImage> GetAllImagesFromExportJob(IJobElement jobElement)
        {
            // Each call returns a new list. An element that is both an image and a container adds
            // itself and then its descendants.
            List<IImage> images = new List<IImage>();
            if (jobElement is IImage)
            {
                images.Add((IImage)jobElement);
            }
            // Elements without children end the recursion.
            var childs = jobElement as IChilds;
            if (childs != null)
                foreach (var jobElement1 in childs.ReadOnlyChildsList)
                {
                    images.AddRange(GetAllImagesFromExportJob(jobElement1));
                }
            return images;
        }
    }
}
