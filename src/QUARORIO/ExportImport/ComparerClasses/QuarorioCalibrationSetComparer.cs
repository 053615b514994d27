/*
 * Decides whether two calibration containers match field by field, returning 0 when they agree and
 * 1 when any checked part differs. It never returns a negative value, so the result signals
 * equality rather than an order. The import context fixed at construction picks one of three
 * container routines, and each descends through bindings, calibration rules, details and the
 * details' measurement devices. Every private routine takes a differences list that may be null:
 * with null it stops at the first mismatch, and with a list it keeps going and records each
 * mismatch as a label and value pair.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CP.CaliContainers;
using QUARORIO.DeviceCalibration;
using QUARORIO.ExportImport.ComparerClasses.Factory;
using QUARORIO.ExportImport.ComparerClasses.HelperClasses;
using QUARORIO.ExportImport.Enums;
using QUARORIO.ExportImport.Interfaces;
using BasicTools.Files;

namespace QUARORIO.ExportImport.ComparerClasses
{
    /// <summary>
    /// Bound to one import context for its whole life, so a caller that needs another variant must
    /// build another instance.
    /// </summary>
    internal class QuarorioCalibrationSetComparer : IQuarorioTypeComparer<CaliContainer>
    {
        /// <summary>
        /// Read by both public entry points and again by the bindings comparison, so the container
        /// fields and the per-binding comparer always follow the same variant.
        /// </summary>
        private readonly ImportContext _importContext;

        /// <summary>
        /// The context is stored without checks. A value other than Full, Version522 or Version523
        /// matches no case in the CompareTo switch, so both overloads return 0 for any two non-null
        /// containers.
        /// </summary>
        public QuarorioCalibrationSetComparer(ImportContext importContext)
        {
            _importContext = importContext;
        }

        /// <summary>
        /// Quick form that only answers equal or not. It passes null as the differences list, so
        /// every routine below returns on the first mismatch it meets instead of checking the rest.
        /// </summary>
        public int CompareTo(CaliContainer a, CaliContainer b)
        {
            int toReturn = 0;
            // Two missing containers count as equal, while one missing container counts as a
            // difference before any field is read.
            if (a == null && b == null)
            {
                return toReturn;
            }

            if (a == null || b == null)
            {
                return 1;
            }

            // Full additionally compares the container ID and InstallationVersion, and compares
            // the printer ICC files through ImportFilesComparer. The two version contexts skip ID
            // and InstallationVersion and compare only the ICC file names.
            switch (_importContext)
            {
                case ImportContext.Full:
                    toReturn = CompareCaliContainerFullVersion(a, b, null);
                    break;
                case ImportContext.Version522:
                    toReturn = CompareCaliContainer522Version(a, b, null);
                    break;
                case ImportContext.Version523:
                    toReturn = CompareCaliContainer523Version(a, b, null);
                    break;
            }
            return toReturn;
        }

        /// <summary>
        /// Reporting form: the caller always gets a list, never null. When exactly one container is
        /// null the result is 1, yet the list stays empty, because that case returns before any
        /// entry is added.
        /// </summary>
        public int CompareTo(CaliContainer a, CaliContainer b,
            out List<KeyValuePair<string, string>> differences)
        {
            int toReturn = 0;
            // The list is created before the null checks, so the out parameter is assigned on
            // every return path.
            differences = new List<KeyValuePair<string, string>>();
            if (a == null && b == null)
            {
                return toReturn;
            }

            if (a == null || b == null)
            {
                return 1;
            }

            switch (_importContext)
            {
                case ImportContext.Full:
                    toReturn = CompareCaliContainerFullVersion(a, b, differences);
                    break;
                case ImportContext.Version522:
                    toReturn = CompareCaliContainer522Version(a, b, differences);
                    break;
                case ImportContext.Version523:
                    toReturn = CompareCaliContainer523Version(a, b, differences);
                    break;
            }

            return toReturn;
        }

        /// <summary>
        /// Compares two binding arrays in three stages: null state, length, and then pairing by ID.
        /// Entries are added to the differences list passed in by the container routine.
        /// </summary>
        private int CompareCaliSetBindings(CaliContainer.Binding[] a, CaliContainer.Binding[] b,
            List<KeyValuePair<string, string>> differences)
        {
            int toReturn = 0;
            if (a == null && b == null)
            {
                return toReturn;
            }

            // When only one side is null, a null-instance entry is added and the method returns at
            // once, so no length or per-item check follows.
            if (a == null || b == null)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerBinding,
                    QuarorioExportImportResourceInternal.CaliContainerBindingNullInstance);
                return toReturn;
            }

            // A length mismatch records b's length as the value. For example, three bindings
            // against two gives the value "2". With a list, the method keeps going so that
            // individual binding differences are reported too.
            if (a.Length != b.Length)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences,
                    string.Format("{0}: {1}", QuarorioExportImportResourceInternal.CaliContainerBinding,
                        QuarorioExportImportResourceInternal.CaliContainerBindingNumberOfItems), b.Length.ToString());
                // Without a list the length mismatch alone already decides the result, so the
                // costlier per-binding work is skipped.
                if (differences == null)
                {
                    return toReturn;
                }
            }

            // The factory singleton supplies a binding comparer that matches the context, so the
            // rules for a single binding can differ between the version contexts.
            IQuarorioTypeComparer<CaliContainer.Binding> comparer = null;

            switch (_importContext)
            {
                case ImportContext.Full:
                    comparer = ComparerFactory.Instance.CreateCalibrationBindingsFullComparer();
                    break;
                case ImportContext.Version522:
                    comparer = ComparerFactory.Instance.CreateCalibrationBindingsVersion522Comparer();
                    break;
                case ImportContext.Version523:
                    comparer = ComparerFactory.Instance.CreateCalibrationBindingsVersion523Comparer();
                    break;
            }

            // Under Full this loop is skipped, and the result rests only on the null and length
            // checks above.
            if (_importContext != ImportContext.Full)
            {
                // Each binding of a is looked up in b by ID. For example, with a holding IDs {1,2}
                // and b holding {2,3}, the lengths agree, ID 1 finds no partner and yields a
                // not-found entry, and ID 2 is handed to the binding comparer. ID 3 in b is never
                // visited on its own, so extra bindings in b surface only through a length
                // mismatch.
                for (int i = 0; i < a.Length; i++)
                {
                    bool found = false;
                    for (int j = 0; j < b.Length; j++)
                    {
                        // The first binding in b with an equal ID is used. Any later binding in b
                        // with the same ID is never compared.
                        if (a[i].ID == b[j].ID)
                        {
                            found = true;
                            List<KeyValuePair<string, string>> comparerDifferences = null;
                            // The nested comparer is always called through its reporting overload
                            // so that it fills its own list. That list is copied into ours only
                            // when the caller supplied one.
                            if (comparer.CompareTo(a[i], b[j], out comparerDifferences) == 1)
                            {
                                toReturn = 1;
                                if (differences == null)
                                {
                                    // Without a list there is nothing to copy, so the search over
                                    // b simply ends. The outer loop still goes on to the next
                                    // binding of a.
                                    break;
                                }

                                foreach (KeyValuePair<string, string> element in comparerDifferences)
                                {
                                    differences.Add(element);
                                }
                                break;
                            }
                            // Once an ID match has been compared, the search over b stops, whether
                            // the two bindings differed or not.
                            break;
                        }
                    }
                    // found stays false only when no binding in b shares this ID.
                    if (!found)
                    {
                        toReturn = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerBinding,
                            QuarorioExportImportResourceInternal.CaliContainerBindingNotFound);
                        if (differences == null)
                        {
                            // Without a list the first missing binding ends the outer loop,
                            // because the result is already 1.
                            break;
                        }
                    }
                }
            }

            return toReturn;
        }

        #region Private Methods

        /// <summary>
        /// Compares the detail sets of two containers. The count comes from the DetailList
        /// dictionaries, while the pairing walks the Details arrays. A null dictionary on one side
        /// adds a null-instance entry and returns.
        /// </summary>
        private int CompareCaliDetails(CaliContainer a, CaliContainer b, List<KeyValuePair<string, string>> difference)
        {
            int toReturn = 0;
            Dictionary<Guid, CaliContainerDetail> aDetails = a.DetailList;
            Dictionary<Guid, CaliContainerDetail> bDetails = b.DetailList;
            if (aDetails == null && bDetails == null)
            {
                return toReturn;
            }

            if (aDetails == null || bDetails == null)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(difference, QuarorioExportImportResourceInternal.CaliContainerBinding,
                    QuarorioExportImportResourceInternal.CaliContainerBindingCaliDetailsNullInstance);
                return toReturn;
            }

            // Dictionary key counts must agree. With a list, a count mismatch is recorded and the
            // pairwise checks still run, so field differences in the shared details are reported
            // as well.
            if (aDetails.Keys.Count != bDetails.Keys.Count)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(difference, QuarorioExportImportResourceInternal.CaliContainerBinding,
                    QuarorioExportImportResourceInternal.CaliContainerBindingCaliDetailsNumberOfItems);
                if (difference == null)
                {
                    return toReturn;
                }
            }

            // Each detail of a is compared with every detail of b that has the same ID. A detail
            // of a that has no partner adds nothing on its own, so only the count check above can
            // reveal it.
            CaliContainerDetail[] aDetailsList = a.Details;
            CaliContainerDetail[] bDetailsList = b.Details;
            for (int i = 0; i < aDetailsList.Length; i++)
            {
                for (int j = 0; j < bDetailsList.Length; j++)
                {
                    if (aDetailsList[i].ID == bDetailsList[j].ID)
                    {
                        // CompareCaliDetail adds its own entries. When it reports a difference,
                        // the inner loop stops for this detail of a.
                        if (CompareCaliDetail(aDetailsList[i], bDetailsList[j], difference) == 1)
                        {
                            toReturn = 1;
                            break;
                        }
                    }
                }
                // Without a list, the first detail difference ends the whole walk, because the
                // result can no longer change.
                if (difference == null && toReturn == 1)
                {
                    return toReturn;
                }
            }
            return toReturn;
        }

        /// <summary>
        /// Compares one pair of details in this order: ID, initial calibration file, gamut file,
        /// measurement device, and properties version. Mismatches record b's value.
        /// </summary>
        private int CompareCaliDetail(CaliContainerDetail aCaliContainerDetail, CaliContainerDetail bCaliContainerDetail,
            List<KeyValuePair<string, string>> differences)
        {
            int toReturn = 0;
            if (aCaliContainerDetail == null && bCaliContainerDetail == null)
            {
                return toReturn;
            }

            if (aCaliContainerDetail == null || bCaliContainerDetail == null)
            {
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerBinding,
                    QuarorioExportImportResourceInternal.CaliContainerBindingCaliDetailsNullInstance);
                return toReturn;
            }

            // The ID entry's label joins two resource texts with a colon and a space, and its
            // value is b's ID as a string.
            if (aCaliContainerDetail.ID != bCaliContainerDetail.ID)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences,
                    string.Format("{0}: {1}", QuarorioExportImportResourceInternal.CaliContainerBinding,
                        QuarorioExportImportResourceInternal.CaliContainerBindingDetailID),
                    bCaliContainerDetail.ID.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            // Whether two calibration files count as equal is decided entirely by
            // ImportFilesComparer.AreEqual. The entry carries b's file reference.
            if (!ImportFilesComparer.AreEqual(aCaliContainerDetail.InitialCalibration, bCaliContainerDetail.InitialCalibration))
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences,
                    string.Format("{0}: {1}", QuarorioExportImportResourceInternal.CaliContainerBinding,
                        QuarorioExportImportResourceInternal.CaliContainerBindingDetailInitialCalibration),
                    bCaliContainerDetail.InitialCalibration);
                if (differences == null)
                {
                    return toReturn;
                }
            }

            // The gamut file is compared with the same helper and reported in the same label
            // format as the initial calibration.
            if (!ImportFilesComparer.AreEqual(aCaliContainerDetail.GamutFile, bCaliContainerDetail.GamutFile))
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences,
                    string.Format("{0}: {1}", QuarorioExportImportResourceInternal.CaliContainerBinding,
                        QuarorioExportImportResourceInternal.CaliContainerDetailGamutFile),
                    bCaliContainerDetail.GamutFile);
                if (differences == null)
                {
                    return toReturn;
                }
            }

            // CompareMeasurementDevice writes its own entries, so only its result is used here.
            if (CompareMeasurementDevice(aCaliContainerDetail.Measurement, bCaliContainerDetail.Measurement,
                differences) == 1)
            {
                toReturn = 1;
                if (differences == null)
                {
                    return toReturn;
                }
            }

            // This is the last check in the method, so it needs no early return. The value
            // recorded is b's version.
            if (aCaliContainerDetail.Properties.Version != bCaliContainerDetail.Properties.Version)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContanerDetailVersion,
                    bCaliContainerDetail.Properties.Version);
            }
            return toReturn;
        }

        /// <summary>
        /// Compares the measurement devices of two details: device type, type name, UV filter and
        /// software filter. A null on one side adds a null-instance entry and returns 1.
        /// </summary>
        private int CompareMeasurementDevice(MeasurementDevice aMeasurementDevice, MeasurementDevice bMeasurementDevice,
            List<KeyValuePair<string, string>> differences)
        {
            int toReturn = 0;
            if (aMeasurementDevice == null && bMeasurementDevice == null)
            {
                return toReturn;
            }

            if (aMeasurementDevice == null || bMeasurementDevice == null)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResource.CaliContainer,
                    QuarorioExportImportResourceInternal.CaliContainerMeasurementDeviceNullInstance);
                return toReturn;
            }

            // Mismatches here record b's value, with enum and boolean values turned into text
            // through ToString.
            if (aMeasurementDevice.DeviceType != bMeasurementDevice.DeviceType)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerMeasurementDeviceType,
                    bMeasurementDevice.DeviceType.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (aMeasurementDevice.DeviceTypeName != bMeasurementDevice.DeviceTypeName)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerMeasurementDeviceTypeName,
                    bMeasurementDevice.DeviceTypeName);
                if (differences == null)
                {
                    return toReturn;
                }
            }

            // This check and the software filter check have no early return. Without a list, a UV
            // filter mismatch still lets the software filter check run before 1 is returned.
            if (aMeasurementDevice.UVFilter != bMeasurementDevice.UVFilter)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerMeasurementDeviceUVFilter,
                    bMeasurementDevice.UVFilter.ToString());
            }

            // The software filter is compared without regard to case by lower-casing both sides
            // with the invariant culture, so "Uv" and "uV" count as equal. The recorded value
            // keeps b's original spelling.
            if (!aMeasurementDevice.SoftwareFilter.ToLowerInvariant().Equals(bMeasurementDevice.SoftwareFilter.ToLowerInvariant()))
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences,
                    QuarorioExportImportResourceInternal.CaliContainerMeasurementDeviceSoftvareFilter,
                    bMeasurementDevice.SoftwareFilter.ToString());
            }
            return toReturn;
        }

        /// <summary>
        /// Full-context comparison: ID, bindings, rules, the two device-detail flags,
        /// InstallationVersion, Creator, Description, details, FireEvents, the QUARORIO flag, Name,
        /// printer ICC, and Version, in that order. Without a list, most checks return on their
        /// first mismatch.
        /// </summary>
        private int CompareCaliContainerFullVersion(CaliContainer a, CaliContainer b,
            List<KeyValuePair<string, string>> differences)
        {
            int toReturn = 0;
            // The container ID is compared only in this context. The version contexts accept
            // containers whose IDs differ.
            if (a.ID != b.ID)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerID, b.ID.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            // Bindings and rules are compared before the container's own scalar fields. With a
            // list, their entries therefore come first.
            if (CompareCaliSetBindings(a.Bindings, b.Bindings, differences) == 1)
            {
                toReturn = 1;
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (CompareCaliContainerRules(a, b, differences) == 1)
            {
                toReturn = 1;
                if (differences == null)
                {
                    return toReturn;
                }
            }

            // These two flags record whether a container holds details for external or internal
            // measurement devices. Each mismatch records b's flag as text.
            if (a.ContainsDetailForExternalMeasurementDevice != b.ContainsDetailForExternalMeasurementDevice)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences,
                    QuarorioExportImportResourceInternal.CaliContainerContainsDetailForExternalMeasurementDevice,
                    b.ContainsDetailForExternalMeasurementDevice.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (a.ContainsDetailForInternalMeasurementDevice != b.ContainsDetailForInternalMeasurementDevice)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences,
                    QuarorioExportImportResourceInternal.CaliContainerContainsDetailForInternalMeasurementDevice,
                    b.ContainsDetailForInternalMeasurementDevice.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            // InstallationVersion is compared only in the Full context.
            if (a.InstallationVersion != b.InstallationVersion)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerVersion, b.Version);
            }

            if (a.Creator != b.Creator)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerCreator,
                    b.Creator.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (a.Description != b.Description)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerDescription, b.Description);
                if (differences == null)
                {
                    return toReturn;
                }
            }

            // Details come after the descriptive fields. Their entries are appended by
            // CompareCaliDetails and CompareCaliDetail.
            if (CompareCaliDetails(a, b, differences) == 1)
            {
                toReturn = 1;
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (a.FireEvents != b.FireEvents)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliConatinerFireEvents,
                    b.FireEvents.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (a.IsQUARORIOCaliContainer != b.IsQUARORIOCaliContainer)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerIsQUARORIOCaliContainer,
                    b.IsQUARORIOCaliContainer.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (a.Name != b.Name)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerName, b.Name);
                if (differences == null)
                {
                    return toReturn;
                }
            }

            // Any exception raised while comparing the ICC files counts as a difference rather
            // than ending the comparison. It is recorded with the container label as key and the
            // PrinterICC label as value.
            try
            {
                // In the Full context the ICC profiles are compared through the file comparer, not
                // by their names alone.
                if (!ImportFilesComparer.AreEqual(a.PrinterICC, b.PrinterICC))
                {
                    toReturn = 1;
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerPrinterICC,
                        b.PrinterICC);
                    if (differences == null)
                    {
                        return toReturn;
                    }
                }
            }
            catch (Exception)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResource.CaliContainer,
                    QuarorioExportImportResourceInternal.CaliContainerPrinterICC);
                if (differences == null)
                {
                    return toReturn;
                }
            }

            // Version is the last check, so no early return is needed after it.
            if (a.Version != b.Version)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerVersion, b.Version);
            }
            return toReturn;
        }

        /// <summary>
        /// Version522 comparison: the same sequence as Full without the ID and InstallationVersion
        /// checks, and with the printer ICC compared by file name only.
        /// </summary>
        private int CompareCaliContainer522Version(CaliContainer a, CaliContainer b,
            List<KeyValuePair<string, string>> differences)
        {
            int toReturn = 0;
            if (CompareCaliSetBindings(a.Bindings, b.Bindings, differences) == 1)
            {
                toReturn = 1;
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (CompareCaliContainerRules(a, b, differences) == 1)
            {
                toReturn = 1;
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (a.ContainsDetailForExternalMeasurementDevice != b.ContainsDetailForExternalMeasurementDevice)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences,
                    QuarorioExportImportResourceInternal.CaliContainerContainsDetailForExternalMeasurementDevice,
                    b.ContainsDetailForExternalMeasurementDevice.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (a.ContainsDetailForInternalMeasurementDevice != b.ContainsDetailForInternalMeasurementDevice)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences,
                    QuarorioExportImportResourceInternal.CaliContainerContainsDetailForInternalMeasurementDevice,
                    b.ContainsDetailForInternalMeasurementDevice.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (a.Creator != b.Creator)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerCreator,
                    b.Creator.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (a.Description != b.Description)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerDescription, b.Description);
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (CompareCaliDetails(a, b, differences) == 1)
            {
                toReturn = 1;
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (a.FireEvents != b.FireEvents)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliConatinerFireEvents,
                    b.FireEvents.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (a.IsQUARORIOCaliContainer != b.IsQUARORIOCaliContainer)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerIsQUARORIOCaliContainer,
                    b.IsQUARORIOCaliContainer.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (a.Name != b.Name)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerName, b.Name);
                if (differences == null)
                {
                    return toReturn;
                }
            }

            try
            {
                // Path.GetFileName drops the directory part. "C:\a\p.icc" and "D:\b\p.icc" both
                // yield "p.icc" and count as equal, while two null paths both yield null and also
                // count as equal.
                var aPrinterICC = System.IO.Path.GetFileName(a.PrinterICC);
                var bPrinterICC = System.IO.Path.GetFileName(b.PrinterICC);
                if (aPrinterICC != bPrinterICC)
                {
                    toReturn = 1;
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerPrinterICC,
                        b.PrinterICC);
                    if (differences == null)
                    {
                        return toReturn;
                    }
                }
            }
            catch (Exception)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResource.CaliContainer,
                    QuarorioExportImportResourceInternal.CaliContainerPrinterICC);
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (a.Version != b.Version)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerVersion, b.Version);
            }
            return toReturn;
        }

        /// <summary>
        /// Version523 comparison: the container checks are the same as in Version522. The two
        /// contexts differ only in the binding comparer that CompareCaliSetBindings obtains from
        /// the factory.
        /// </summary>
        private int CompareCaliContainer523Version(CaliContainer a, CaliContainer b,
            List<KeyValuePair<string, string>> differences)
        {
            int toReturn = 0;
            if (CompareCaliSetBindings(a.Bindings, b.Bindings, differences) == 1)
            {
                toReturn = 1;
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (CompareCaliContainerRules(a, b, differences) == 1)
            {
                toReturn = 1;
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (a.ContainsDetailForExternalMeasurementDevice != b.ContainsDetailForExternalMeasurementDevice)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences,
                    QuarorioExportImportResourceInternal.CaliContainerContainsDetailForExternalMeasurementDevice,
                    b.ContainsDetailForExternalMeasurementDevice.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (a.ContainsDetailForInternalMeasurementDevice != b.ContainsDetailForInternalMeasurementDevice)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences,
                    QuarorioExportImportResourceInternal.CaliContainerContainsDetailForInternalMeasurementDevice,
                    b.ContainsDetailForInternalMeasurementDevice.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (a.Creator != b.Creator)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerCreator,
                    b.Creator.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (a.Description != b.Description)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerDescription, b.Description);
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (CompareCaliDetails(a, b, differences) == 1)
            {
                toReturn = 1;
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (a.FireEvents != b.FireEvents)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliConatinerFireEvents,
                    b.FireEvents.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (a.IsQUARORIOCaliContainer != b.IsQUARORIOCaliContainer)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerIsQUARORIOCaliContainer,
                    b.IsQUARORIOCaliContainer.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (a.Name != b.Name)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerName, b.Name);
                if (differences == null)
                {
                    return toReturn;
                }
            }

            try
            {
                // The ICC profile is matched by file name only, exactly as in the Version522
                // routine.
                var aPrinterICC = System.IO.Path.GetFileName(a.PrinterICC);
                var bPrinterICC = System.IO.Path.GetFileName(b.PrinterICC);
                if (aPrinterICC != bPrinterICC)
                {
                    toReturn = 1;
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerPrinterICC,
                        b.PrinterICC);
                    if (differences == null)
                    {
                        return toReturn;
                    }
                }
            }
            catch (Exception)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResource.CaliContainer,
                    QuarorioExportImportResourceInternal.CaliContainerPrinterICC);
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (a.Version != b.Version)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerVersion, b.Version);
            }
            return toReturn;
        }

        /// <summary>
        /// Compares the calibration rules of two containers: thresholds, their Specified flags, the
        /// Use switches, MaxAge and under-coat settings. Without a list it stops at the first
        /// mismatch.
        /// </summary>
        private int CompareCaliContainerRules(CaliContainer a, CaliContainer b,
            List<KeyValuePair<string, string>> differences)
        {
            int toReturn = 0;
            // A container that returns no rules is given a newly created rules object from
            // CalibrationRulesFactory. A container without rules therefore matches one whose rules
            // equal that object.
            ICalibrationRules aCali = a.GetCalibrationRules() ?? CalibrationRulesFactory.CreateEx();
            ICalibrationRules bCali = b.GetCalibrationRules() ?? CalibrationRulesFactory.CreateEx();
            // Unlike the other routines, the entries here record a's value rather than b's.
            if (aCali.AverageDeltaE != bCali.AverageDeltaE)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerRulesAverageDeltaE,
                    aCali.AverageDeltaE.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            // Specified flags are compared separately from their values. Two rules with the same
            // AverageDeltaE but different AverageDeltaESpecified flags still differ.
            if (aCali.AverageDeltaESpecified != bCali.AverageDeltaESpecified)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences,
                    QuarorioExportImportResourceInternal.CaliContainerRulesAverageDeltaESpecified,
                    aCali.AverageDeltaESpecified.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (aCali.AverageDeltaL != bCali.AverageDeltaL)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerRulesAverageDeltaL,
                    aCali.AverageDeltaL.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (aCali.AverageDeltaLSpecified != bCali.AverageDeltaLSpecified)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences,
                    QuarorioExportImportResourceInternal.CaliContainerRulesAverageDeltaLSpecified,
                    aCali.AverageDeltaLSpecified.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (aCali.AverageDeltaLW != bCali.AverageDeltaLW)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerRulesAverageDeltaLW,
                    aCali.AverageDeltaLW.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (aCali.AverageDeltaLWhiteSpecified != bCali.AverageDeltaLWhiteSpecified)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences,
                    QuarorioExportImportResourceInternal.CaliContainerRulesAverageDeltaLWhiteSpecified,
                    aCali.AverageDeltaLWhiteSpecified.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (aCali.BackgroundChannels != bCali.BackgroundChannels)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerRulesBackgroundChannels,
                    aCali.BackgroundChannels);
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (aCali.BackgroundChannels != bCali.BackgroundChannels)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerRulesBackgroundChannels,
                    aCali.BackgroundChannels);
                if (differences == null)
                {
                    return toReturn;
                }
            }

            // MaxAge is compared as a value by itself. Whether it is applied is held in the
            // separate UseMaxAge switch, which is checked further down.
            if (aCali.MaxAge != bCali.MaxAge)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerRulesMaxAge,
                    aCali.MaxAge.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (aCali.MaxDeltaE != bCali.MaxDeltaE)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerRulesMaxDeltaE,
                    aCali.MaxDeltaE.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (aCali.MaxDeltaESpecified != bCali.MaxDeltaESpecified)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences,
                    QuarorioExportImportResourceInternal.CaliContainerRulesMaxDeltaESpecified,
                    aCali.MaxDeltaESpecified.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (aCali.MaxDeltaL != bCali.MaxDeltaL)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerRulesMaxDeltaL,
                    aCali.MaxDeltaL.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (aCali.MaxDeltaLSpecified != bCali.MaxDeltaLSpecified)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences,
                    QuarorioExportImportResourceInternal.CaliContainerRulesMaxDeltaLSpecified,
                    aCali.MaxDeltaLSpecified.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (aCali.MaxDeltaLW != bCali.MaxDeltaLW)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerRulesMaxDeltaLW,
                    aCali.MaxDeltaLW.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (aCali.MaxDeltaLWhiteSpecified != bCali.MaxDeltaLWhiteSpecified)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences,
                    QuarorioExportImportResourceInternal.CaliContainerRulesMaxDeltaLWhiteSpecified,
                    aCali.MaxDeltaLWhiteSpecified.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (aCali.UnderCoatIntensity != bCali.UnderCoatIntensity)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerRulesUnderCoatIntensity,
                    aCali.UnderCoatIntensity.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            // The Use switches are compared apart from the thresholds they belong to. A threshold
            // mismatch is reported even when its switch is off on both sides.
            if (aCali.UseAverageDeltaE != bCali.UseAverageDeltaE)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerRulesUseAverageDeltaE,
                    aCali.UseAverageDeltaE.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (aCali.UseAverageDeltaL != bCali.UseAverageDeltaL)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerRulesUseAverageDeltaL,
                    aCali.UseAverageDeltaL.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (aCali.UseAverageDeltaLWhite != bCali.UseAverageDeltaLWhite)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences,
                    QuarorioExportImportResourceInternal.CaliContainerRulesUseAverageDeltaLWhite,
                    aCali.UseAverageDeltaLWhite.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (aCali.UseMaxAge != bCali.UseMaxAge)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerRulesUseMaxAge,
                    aCali.UseMaxAge.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (aCali.UseMaxDeltaE != bCali.UseMaxDeltaE)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerRulesUseMaxDeltaE,
                    aCali.UseMaxDeltaE.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (aCali.UseMaxDeltaL != bCali.UseMaxDeltaL)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerRulesUseMaxDeltaL,
                    aCali.UseMaxDeltaL.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            if (aCali.UseMaxDeltaLWhite != bCali.UseMaxDeltaLWhite)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerRulesUseMaxDeltaLWhite,
                    aCali.UseMaxDeltaLWhite.ToString());
                if (differences == null)
                {
                    return toReturn;
                }
            }

            // This is the last rule check, so a mismatch only sets the result and records the
            // entry.
            if (aCali.UseUnderCoatMode != bCali.UseUnderCoatMode)
            {
                toReturn = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.CaliContainerRulesUseUnderCoatMode,
                    aCali.UseUnderCoatMode.ToString());
            }
            return toReturn;
        }

        #endregion Private Methods
    }
}
