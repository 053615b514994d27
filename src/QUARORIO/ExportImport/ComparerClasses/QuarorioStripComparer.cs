/*
 * Decides whether two IStrip instances count as equal during import, returning 0 for equal and 1
 * for different. The ImportContext set at construction picks the rule: Full compares seventeen
 * strip properties, while Version522 compares only the Name. The first CompareTo overload returns
 * just the verdict. The second overload returns the same verdict and also fills a list of
 * (property label, value from b) pairs through QuarorioComparerHelper.AddDifference.
 */
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;
using QUARORIO.ExportImport.ComparerClasses.HelperClasses;
using QUARORIO.ExportImport.Enums;
using QUARORIO.ExportImport.Interfaces;

namespace QUARORIO.ExportImport.ComparerClasses
{
    /// <summary>
    /// Stateless apart from the context, so one instance can be reused for every strip pair of an
    /// import.
    /// </summary>
    internal class QuarorioStripComparer : IQuarorioTypeComparer<IStrip>
    {
        #region Fields

        /// <summary>
        /// Set only by the constructor, so the comparison rule is fixed for the comparer's
        /// lifetime.
        /// </summary>
        private readonly ImportContext _importContext;

        #endregion

        #region Constructor

        /// <summary>
        /// Leaves _importContext at the enum's default value, so the rule applied is whichever case
        /// that default matches.
        /// </summary>
        public QuarorioStripComparer()
        {
        }

        public QuarorioStripComparer(ImportContext importContext)
        {
            _importContext = importContext;
        }

        #endregion

        #region Implemented Methods

        /// <summary>
        /// A bare equality test that checks no property first, unlike the cache comparer, which
        /// tests the ID before anything else.
        /// </summary>
        public int CompareTo(IStrip a, IStrip b)
        {
            // Starts as "different", so a null on one side or an unknown context gives 1.
            int result = 1;

            #region Null instance verification

            if (a == null && b == null)
            {
                return 0;
            }

            if (a == null || b == null)
            {
                return result;
            }

            #endregion

            switch (_importContext)
            {
                case ImportContext.Full:

                    // All seventeen properties must be equal under ==; a single difference, such
                    // as Position alone, leaves the result at 1.
                    if (a.Active == b.Active
                        && a.Anchor == b.Anchor
                        && a.Channels == b.Channels
                        && a.Enable == b.Enable
                        && a.FilePathName == b.FilePathName
                        && a.ID == b.ID
                        && a.IsOneBit == b.IsOneBit
                        && a.LogoID == b.LogoID
                        && a.MeasureInternal == b.MeasureInternal
                        && a.MeasurementDevice == b.MeasurementDevice
                        && a.Name == b.Name
                        && a.Position == b.Position
                        && a.StripColorspace == b.StripColorspace
                        && a.StripTypeID == b.StripTypeID
                        && a.TypeOfStrip == b.TypeOfStrip
                        && a.TypeOfStripProcessing == b.TypeOfStripProcessing
                        && a.UsePrinterInternalStripIfAvailable == b.UsePrinterInternalStripIfAvailable)
                    {
                        result = 0;
                    }

                    break;

                case ImportContext.Version522:

                    // Version 5.2.2 strips match on the name alone, whatever their other
                    // properties are.
                    if (a.Name == b.Name)
                    {
                        result = 0;
                    }

                    break;
            }

            return result;
        }

        /// <summary>
        /// Gives the same verdict as the first overload and also reports each property that
        /// differs, with the value taken from b.
        /// </summary>
        public int CompareTo(IStrip a, IStrip b, out List<KeyValuePair<string, string>> differences)
        {
            // Starts as "equal", so an unknown context returns 0 with an empty list.
            int result = 0;
            // The list is created before any check, so it is non-null even when the method returns
            // early.
            differences = new List<KeyValuePair<string, string>>();

            #region Null instance verification

            if (a == null && b == null)
            {
                return result;
            }

            // A single null side returns 1 at this point without adding an entry.
            if (a == null || b == null)
            {
                return 1;
            }

            #endregion

            switch (_importContext)
            {
                case ImportContext.Full:

                    #region Null instance verification

                    if (a == null && b == null)
                    {
                        return result;
                    }

                    if (a == null || b == null)
                    {
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResource.Strip,
                            QuarorioExportImportResourceInternal.NullInstanceMessage);
                        return 1;
                    }

                    #endregion

                    // None of the checks below returns early, so every differing property gets its
                    // own entry; for example, a different Active and Name give two entries holding
                    // b's values.
                    if (a.Active != b.Active)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripActive, b.Active.ToString());
                    }
                    if (a.Anchor != b.Anchor)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripAnchor, b.Anchor.ToString());
                    }
                    if (a.Channels != b.Channels)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripChannels, b.Channels.ToString());
                    }
                    if (a.Enable != b.Enable)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripEnable, b.Enable.ToString());
                    }
                    if (a.FilePathName != b.FilePathName)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripFilePathName, b.FilePathName);
                    }
                    // ID is an ordinary field here: a different ID adds an entry, and comparison
                    // goes on rather than ending.
                    if (a.ID != b.ID)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripID, b.ID.ToString());
                    }
                    if (a.IsOneBit != b.IsOneBit)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripIsOneBit, b.IsOneBit.ToString());
                    }
                    if (a.LogoID != b.LogoID)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripLogoID, b.LogoID.ToString());
                    }
                    if (a.MeasureInternal != b.MeasureInternal)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripMeasureInternal, b.MeasureInternal.ToString());
                    }
                    if (a.MeasurementDevice != b.MeasurementDevice)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripMeasurementDevice, b.MeasurementDevice.ToString());
                    }
                    if (a.Name != b.Name)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripName, b.Name);
                    }
                    if (a.Position != b.Position)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripPosition, b.Position.ToString());
                    }
                    if (a.StripColorspace != b.StripColorspace)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripStripColorspace, b.StripColorspace.ToString());
                    }
                    if (a.StripTypeID != b.StripTypeID)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripStripTypeID, b.StripTypeID.ToString());
                    }
                    if (a.TypeOfStrip != b.TypeOfStrip)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripTypeOfStrip, b.TypeOfStrip.ToString());
                    }
                    if (a.TypeOfStripProcessing != b.TypeOfStripProcessing)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripTypeOfStripProcessing, b.TypeOfStripProcessing.ToString());
                    }
                    if (a.UsePrinterInternalStripIfAvailable != b.UsePrinterInternalStripIfAvailable)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripUsePrinterInternalStripIfAvailable, b.UsePrinterInternalStripIfAvailable.ToString());
                    }

                    break;

                case ImportContext.Version522:

                    // Only the name is compared, so at most one entry, the incoming name, is
                    // recorded.
                    if (a.Name != b.Name)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripName, b.Name);
                    }

                    break;
            }

            return result;
        }

        #endregion
    }
}
