/*
 * Screens imported printers, media, calibration sets, standards and spot sets against built-in
 * lists of end-of-life printer types and calibration bindings. Anything tied to those entries is
 * removed from the caller's objects in place. Each removal adds a warning or error to a result
 * that starts as success and goes through QuarorioResultFactory.CorrectResult before it is
 * returned. Calibration sets left with no bindings are recorded in instance state. For that reason
 * a set must pass through CheckAndUpdateCalibrationSet before the standards and spot sets that
 * reference it are checked, or it will not be stripped from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.System;
using QUARORIO.ExportImport.Interfaces;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.QuarorioResult;
using Paper = QUARORIO.CPTypes.PaperSettings.Paper;
using QUARORIO.CP.SpotColors;

namespace QUARORIO.ExportImport.EndOfLifeHandling
{
    /// <summary>
    /// Only _calibrationIdsToRemove is instance state, and nothing here clears it, so IDs recorded
    /// by one call stay visible to every later call on the same instance.
    /// </summary>
    public class RemovedEntitiesHandler : IRemovedEntitiesHandler
    {
        /// <summary>
        /// Entries are matched by ID, and Name supplies the printer type's display text in the
        /// messages built below.
        /// </summary>
        private static readonly List<EndOfLifePrinter> UnsupportedPrinterTypes = new List<EndOfLifePrinter>
        {
            new EndOfLifePrinter
            {
                ID = new Guid("46490510-8d86-49ef-ad99-d2d4d22f4f12"),
                Name = Resources.OKI_C9500
            },
            new EndOfLifePrinter
            {
                ID = new Guid("C876DAAD-C12C-4900-8B36-BF25C83841D2"),
                Name = Resources.OKI_C96x0
            }
        };

        /// <summary>
        /// Every check in this class matches these entries by CaliID alone.
        /// </summary>
        private static readonly List<EndOfLifeCalibrationBinding> UnsupportedCaliBindings = new List<EndOfLifeCalibrationBinding>
        {
            new EndOfLifeCalibrationBinding
            {
                BindingID = new Guid("16447f0b-bd29-4197-b649-024417513646"),
                CaliID = new Guid("ec5bbccb-d494-4045-9c6a-6f69f32de287"),
                Name = "4c - AS_600dpi_175lpi_round - Laser Toner - 600 dpi - V2"
            },
            new EndOfLifeCalibrationBinding
            {
                BindingID = new Guid("c031db29-59aa-4c9e-8e11-7a00d79f1d96"),
                CaliID = new Guid("3e87c082-ffa3-41a1-ae76-2aa8ab7d8c89"),
                Name = "4c - AS_1200dpi_140lpi_round - Laser Toner - 1200 dpi - V2"
            },
            new EndOfLifeCalibrationBinding
            {
                BindingID = new Guid("9c70885e-0800-461a-b2ac-88046257a691"),
                CaliID = new Guid("a343495b-de82-41c8-b70f-9645377caf20"),
                Name = "4c - AS_600dpi_110lpi_round - Laser Toner - 600 dpi - V1"
            },
            new EndOfLifeCalibrationBinding
            {
                BindingID = new Guid("9b4e0538-3240-4262-bbe1-ca1145f178ca"),
                CaliID = new Guid("f3a936bf-e7c7-499a-ad6d-dd6ddd4609a7"),
                Name = "4c - AS_600dpi_110lpi_round - Laser Toner - 600 dpi - V2"
            }
        };

        /// <summary>
        /// Filled by CheckAndUpdateCalibrationSet, without duplicates. It is read by the standard
        /// and spot set checks and by CalibrationSetIsUnsupported.
        /// </summary>
        private readonly List<Guid> _calibrationIdsToRemove = new List<Guid>();

        /// <summary>
        /// Returns an error carrying the imported printer's name and the matched type's display
        /// name, or success when the type ID is not in the end-of-life list.
        /// </summary>
        public IQuarorioResult CheckPrinterType(Guid printerTypeId, string printerName)
        {
            if (UnsupportedPrinterTypes.Any(unsupportedPrinterType => unsupportedPrinterType.ID == printerTypeId))
            {
                return QuarorioResultFactory.GetCustomError(string.Format(QuarorioExportImportResource.PrinterImport_ImportNotPossible_RestoreAndImportDialogWarningMessage,
                    printerName, UnsupportedPrinterTypes.First(unsupportedPrinterType => unsupportedPrinterType.ID == printerTypeId).Name));
            }

            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult CheckAndUpdateMedia(List<PaperTypeClass> paperTypes, List<Paper> paperBundles, List<PrinterTypePaperAssignment> paperAssignments)
        {
            var result = QuarorioResultFactory.GetSuccess();

            // ToArray takes a snapshot, so the loop below can remove items from paperAssignments
            // while iterating the copy.
            var paperAssignmentsWithUnsupportedPrinterTypes = paperAssignments
                .Where(paperAssignment =>
                    UnsupportedPrinterTypes.Any(printerType => printerType.ID == paperAssignment.PrinterType))
                .ToArray();

            foreach (var paperAssignmentToRemove in paperAssignmentsWithUnsupportedPrinterTypes)
            {
                paperAssignments.Remove(paperAssignmentToRemove);

                // The paper type is looked up with First, so every removed assignment's PaperType
                // must exist in paperTypes or an InvalidOperationException is thrown.
                result.NestedResults.Add(QuarorioResultFactory.GetCustomWarning(string.Format(
                    QuarorioExportImportResource.MediaImport_AssigningNotPossible_RestoreAndImportDialogWarningMessage,
                    paperTypes.First(paperType => paperType.ID == paperAssignmentToRemove.PaperType).Name,
                    UnsupportedPrinterTypes.First(unsupportedPrinterType =>
                        unsupportedPrinterType.ID == paperAssignmentToRemove.PrinterType).Name)));
            }

            // This query is deferred and runs after the removals above. It therefore keeps only
            // paper types with no assignment left to any supported printer type. Example: paper P
            // assigned to unsupported U and to supported S keeps its S assignment, so P is not
            // removed.
            var paperIdsToRemove = paperAssignmentsWithUnsupportedPrinterTypes.Where(paperAssignmentToRemove =>
                    !paperAssignments.Any(paperAssignment => paperAssignment.PaperType == paperAssignmentToRemove.PaperType))
                .Select(paperAssignmentToRemove => paperAssignmentToRemove.PaperType);

            // Bundles are matched to removed paper types through TypeID. A paper type assigned to
            // several unsupported printers can appear more than once in the query, which Contains
            // tolerates.
            paperBundles.RemoveAll(paper => paperIdsToRemove.Contains(paper.TypeID));

            // The matches are copied before removal because paperTypes is modified inside the
            // loop.
            foreach (var paperType in paperTypes.Where(paperType => paperIdsToRemove.Contains(paperType.ID))
                .ToArray())
            {
                paperTypes.Remove(paperType);

                result.NestedResults.Add(QuarorioResultFactory.GetCustomWarning(string.Format(
                    QuarorioExportImportResource.MediaImport_ImportNotPossible_RestoreAndImportDialogWarningMessage,
                    paperType.Name)));
            }

            // Warnings are nested, so media import can still go ahead with the remaining entries.
            return QuarorioResultFactory.CorrectResult(result);
        }

        public IQuarorioResult CheckAndUpdateCalibrationSet(CaliContainer calibrationSet)
        {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            // Bindings to end-of-life printer types are snapshotted with ToArray and then removed
            // one by one, each with a warning naming the set and the printer type.
            foreach (var bindingToRemove in calibrationSet.Bindings.Where(binding =>
                UnsupportedPrinterTypes.Exists(PrinterType => PrinterType.ID == binding.PrinterType)).ToArray())
            {
                calibrationSet.RemoveBinding(bindingToRemove);
                result.NestedResults.Add(QuarorioResultFactory.GetCustomWarning(string.Format(
                    QuarorioExportImportResource.CalibrationSetImport_AssigningNotPossible_RestoreAndImportDialogWarningMessage,
                    calibrationSet.Name, UnsupportedPrinterTypes.First(x => x.ID == bindingToRemove.PrinterType).Name)));
            }

            // The DeviceType enum value is turned into its member name, and reflection checks
            // whether that member carries [Obsolete]. If the value is not a named member, ToString
            // yields a number, GetMember returns an empty array, and indexing [0] throws.
            foreach (var calibrationDetail in calibrationSet.Details.Where(detail =>
                    typeof(MeasurementDeviceType).GetMember(detail.Measurement.DeviceType.ToString())[0]
                        .IsDefined(typeof(ObsoleteAttribute))).ToArray())
            {
                // Details are removed by ID, iterating over a copy for the same reason as above.
                calibrationSet.RemoveDetail(calibrationDetail.ID);
                result.NestedResults.Add(QuarorioResultFactory.GetCustomWarning(string.Format(
                    QuarorioExportImportResource.CalibrationSetImport_MeasuremenDeviceDiscontinued_RestoreAndImportDialogWarningMessage,
                    calibrationDetail.Measurement.DeviceTypeName, calibrationSet.Name)));
            }

            // A set with no bindings left cannot be imported. Its ID is recorded, so dependent
            // standards and spot sets drop it, and an error is added rather than a warning.
            if (calibrationSet.Bindings.Length == 0)
            {
                if (!_calibrationIdsToRemove.Contains(calibrationSet.ID))
                {
                    _calibrationIdsToRemove.Add(calibrationSet.ID);
                }

                result.NestedResults.Add(QuarorioResultFactory.GetCustomError(string.Format(
                    QuarorioExportImportResource.CalibrationSetImport_ImportNotPossible_RestoreAndImportDialogWarningMessage,
                    calibrationSet.Name)));
            }
            else if (!calibrationSet.Bindings.Any(binding => binding.IsMaster))
            {
                calibrationSet.Bindings[0].IsMaster = true;
            }
            
            return QuarorioResultFactory.CorrectResult(result);
        }

        public IQuarorioResult CheckAndUpdateStandard(ICaliContainerPool caliContainerPool, Standard standard)
        {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            var detailsToRemove = new List<StandardDetail>();
            var changedDetails = new List<StandardDetail>();

            // For each detail, the IDs to drop are gathered first and removed afterwards, because
            // CaliContainerIDs cannot be changed while it is being enumerated.
            foreach (var detail in standard.GetDetails())
            {
                var detailCaliIdsToRemove = new List<Guid>();
                foreach (var detailCaliId in detail.CaliContainerIDs)
                {
                    // A calibration ID is dropped if an earlier CheckAndUpdateCalibrationSet
                    // emptied that set, or if it is an end-of-life binding's CaliID.
                    if (_calibrationIdsToRemove.Any(x => x == detailCaliId) ||
                        UnsupportedCaliBindings.Any(x => x.CaliID == detailCaliId))
                    {
                        detailCaliIdsToRemove.Add(detailCaliId);
                    }
                }
                
                foreach (var detailCaliIdToRemove in detailCaliIdsToRemove)
                {
                    detail.CaliContainerIDs.Remove(detailCaliIdToRemove);
                    
                    // When the default was removed, it moves to the first remaining ID. Example:
                    // IDs [A, B, C] with default A and A removed gives default B. If nothing
                    // remains, the default is left unchanged, but the detail is removed below.
                    if (detailCaliIdsToRemove.Contains(detail.DefaultCaliContainerID) &&
                        detail.CaliContainerIDs.Count > 0)
                    {
                        detail.DefaultCaliContainerID = detail.CaliContainerIDs[0];
                    }

                    // A detail is listed once even when several of its IDs are dropped, so it gets
                    // one warning.
                    if (!changedDetails.Contains(detail))
                    {
                        changedDetails.Add(detail);
                    }
                }

                // A detail with no calibrations left is removed after the scan instead of during
                // it.
                if (detail.CaliContainerIDs.Count == 0)
                {
                    detailsToRemove.Add(detail);
                }
            }

            foreach (var detail in detailsToRemove)
            {
                // The pool is passed to RemoveDetail together with the detail ID. A detail that
                // had no IDs to begin with is also removed here and added to changedDetails.
                standard.RemoveDetail(caliContainerPool, detail.ID);
                if (!changedDetails.Contains(detail))
                {
                    changedDetails.Add(detail);
                }
            }

            // An empty standard produces a single error and no per-version warnings. Otherwise
            // each changed or removed detail produces one warning naming its Version.
            if (standard.GetDetails().Length == 0)
            {
                result.NestedResults.Add(QuarorioResultFactory.GetCustomError(string.Format(
                    QuarorioExportImportResource.StandardImport_ImportNotPossible_RestoreAndImportDialogWarningMessage,
                    standard.Name)));
            }
            else
            {
                foreach (var detail in changedDetails)
                {
                    result.NestedResults.Add(QuarorioResultFactory.GetCustomWarning(string.Format(
                        QuarorioExportImportResource.StandardImport_VersionImportNotPossible_RestoreAndImportDialogWarningMessage,
                        standard.Name, detail.Version)));
                }
            }

            return QuarorioResultFactory.CorrectResult(result);
        }

        /// <summary>
        /// Follows the same steps as CheckAndUpdateStandard on a spot set's details. Note that this
        /// RemoveDetail takes the detail ID first and the pool second.
        /// </summary>
        public IQuarorioResult CheckAndUpdateSpotSet(ICaliContainerPool caliContainerPool, SpotColor spotSet)
        {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            var detailsToRemove = new List<SpotColorDetail>();
            var changedDetails = new List<SpotColorDetail>();

            foreach (var detail in spotSet.GetDetails())
            {
                var detailCaliIdsToRemove = new List<Guid>();
                foreach (var detailCaliId in detail.CaliContainerIDs)
                {
                    // The same two sources decide removal as for standards, so calibration sets
                    // must already have been checked.
                    if (_calibrationIdsToRemove.Any(x => x == detailCaliId) ||
                        UnsupportedCaliBindings.Any(x => x.CaliID == detailCaliId))
                    {
                        detailCaliIdsToRemove.Add(detailCaliId);
                    }
                }
                
                foreach (var detailCaliIdToRemove in detailCaliIdsToRemove)
                {
                    detail.CaliContainerIDs.Remove(detailCaliIdToRemove);
                    if (detailCaliIdsToRemove.Contains(detail.DefaultCaliContainerID) &&
                        detail.CaliContainerIDs.Count > 0)
                    {
                        detail.DefaultCaliContainerID = detail.CaliContainerIDs[0];
                    }

                    if (!changedDetails.Contains(detail))
                    {
                        changedDetails.Add(detail);
                    }
                }

                if (detail.CaliContainerIDs.Count == 0)
                {
                    detailsToRemove.Add(detail);
                }
            }

            foreach (var detail in detailsToRemove)
            {
                spotSet.RemoveDetail(detail.ID, caliContainerPool);
                if (!changedDetails.Contains(detail))
                {
                    changedDetails.Add(detail);
                }
            }

            // As for standards, a spot set with no details left gives one error and no version
            // warnings.
            if (spotSet.GetDetails().Length == 0)
            {
                result.NestedResults.Add(QuarorioResultFactory.GetCustomError(string.Format(
                    QuarorioExportImportResource.SpotSetImport_ImportNotPossible_RestoreAndImportDialogWarningMessage,
                    spotSet.Name)));
            }
            else
            {
                foreach (var detail in changedDetails)
                {
                    result.NestedResults.Add(QuarorioResultFactory.GetCustomWarning(string.Format(
                        QuarorioExportImportResource.SpotSetImport_VersionImportNotPossible_RestoreAndImportDialogWarningMessage,
                        spotSet.Name, detail.Version)));
                }
            }
            
            return QuarorioResultFactory.CorrectResult(result);
        }
        
        /// <summary>
        /// Returns an empty string for printer types not in the end-of-life list, so callers cannot
        /// tell an unknown type apart from one without a name.
        /// </summary>
        public string GetUnsupportedPrinterTypeName(Guid printerTypeId)
        {
            var unsupportedPrinterType = UnsupportedPrinterTypes.FirstOrDefault(x => x.ID == printerTypeId);
            if (unsupportedPrinterType == null)
            {
                return string.Empty;
            }

            return unsupportedPrinterType.Name;
        }

        public bool PrinterTypeIsUnsupported(Guid printerTypeId)
        {
            return UnsupportedPrinterTypes.Any(printerType => printerType.ID == printerTypeId);
        }

        /// <summary>
        /// True for end-of-life calibration IDs, and also for sets emptied by earlier
        /// CheckAndUpdateCalibrationSet calls on this instance. The answer can therefore change
        /// after further calibration checks.
        /// </summary>
        public bool CalibrationSetIsUnsupported(Guid calibrationSetId)
        {
            return UnsupportedCaliBindings.Any(endOfLifeCalibrationBinding => endOfLifeCalibrationBinding.CaliID == calibrationSetId)
                   || _calibrationIdsToRemove.Any(calibrationId => calibrationId == calibrationSetId);
        }
    }
}
