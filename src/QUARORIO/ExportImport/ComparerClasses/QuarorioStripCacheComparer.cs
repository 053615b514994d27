/*
 * Decides whether two StripCacheItem instances count as equal during import, returning 0 for equal
 * and 1 for different, never a negative value. The ImportContext passed at construction picks the
 * rule: Full compares the ID first and then every stored property, while Version522 compares only
 * the Name. The first CompareTo overload gives a bare verdict. The second overload returns the
 * same verdict and also fills a list of (property label, value from b) pairs through
 * QuarorioComparerHelper.AddDifference. The private helpers compare image previews down to palette
 * colours and physical size, and write into the same kind of list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using QUARORIO.CPTypes.Types;
using QUARORIO.ExportImport.ComparerClasses.HelperClasses;
using QUARORIO.ExportImport.Enums;
using QUARORIO.ExportImport.Interfaces;

namespace QUARORIO.ExportImport.ComparerClasses
{
    /// <summary>
    /// Holds no state other than the import context, so one instance can compare any number of
    /// pairs.
    /// </summary>
    internal class QuarorioStripCacheComparer : IQuarorioTypeComparer<StripCacheItem>
    {
        #region Fields

        /// <summary>
        /// Only the constructor sets this, so the rule a comparer applies never changes after
        /// construction.
        /// </summary>
        private readonly ImportContext _importContext;

        #endregion

        #region Constructor

        /// <summary>
        /// Leaves _importContext at the enum's default value, so which switch branch runs depends
        /// on what that default is.
        /// </summary>
        public QuarorioStripCacheComparer()
        {
        }

        public QuarorioStripCacheComparer(ImportContext importContext)
        {
            _importContext = importContext;
        }

        #endregion

        #region Implemented Methods

        /// <summary>
        /// A bare equality test: 0 means equal under the current context, 1 means different or only
        /// one side is null.
        /// </summary>
        public int CompareTo(StripCacheItem a, StripCacheItem b)
        {
            #region Null instance verification

            // Two nulls count as equal and one null as different, so null entries on both sides
            // never reach the switch.
            if (a == null && b == null)
            {
                return 0;
            }

            if (a == null || b == null)
            {
                return 1;
            }

            #endregion

            // Starts as "different", and only a full match in a known context lowers it to 0; any
            // other context value leaves it at 1.
            int result = 1;

            switch (_importContext)
            {
                case ImportContext.Full:

                    // A different ID settles the result at once, so items with the same values
                    // under different IDs are still different.
                    if (a.ID != b.ID)
                    {
                        return result;
                    }

                    // Xml is checked here and in the overload that lists differences, so the two
                    // overloads agree about the same pair.
                    if (a.FilePathName == b.FilePathName && a.Height == b.Height
                                                         && a.MeasDevID == b.MeasDevID && a.Name == b.Name
                                                         && a.Type == b.Type && a.Unit == b.Unit
                                                         && a.UserDefined == b.UserDefined && a.Width == b.Width
                                                         && a.Xml == b.Xml)
                    {
                        result = 0;
                    }
                    break;

                // Only the name is compared here; items whose ID, size or Xml differ but whose
                // names match count as equal.
                case ImportContext.Version522:

                    if (a.Name == b.Name)
                    {
                        result = 0;
                    }

                    break;
            }

            return result;
        }

        /// <summary>
        /// Gives the same verdict as the other overload and also reports which properties differ;
        /// each entry's value is taken from b.
        /// </summary>
        public int CompareTo(StripCacheItem a, StripCacheItem b, out List<KeyValuePair<string, string>> differences)
        {
            // The list is created before any check, so callers always get a non-null list, empty
            // when nothing differs or both inputs are null.
            differences = new List<KeyValuePair<string, string>>();
            #region Null instance verification

            if (a == null && b == null)
            {
                return 0;
            }

            if (a == null || b == null)
            {
                // A single null side produces one entry with the strip label and a null-instance
                // message, instead of one entry per property.
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResource.Strip,
                    QuarorioExportImportResourceInternal.NullInstanceMessage);
                return 1;
            }

            #endregion

            // Starts as "equal", so a context that matches neither case returns 0 with an empty
            // list.
            int result = 0;

            switch (_importContext)
            {
                case ImportContext.Full:

                    // As in the first overload, a different ID ends the comparison; here it
                    // returns 1 without adding any entry.
                    if (a.ID != b.ID)
                    {
                        return 1;
                    }

                    // Every property below is checked in turn, so several mismatches give several
                    // entries; for example, a different height and width add two entries holding
                    // b's height and width.
                    if (a.FilePathName != b.FilePathName)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripFilePathName, b.FilePathName);
                        if (differences == null) return result;
                    }
                    if (a.Height != b.Height)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripHeight, b.Height.ToString());
                        if (differences == null) return result;
                    }
                    if (a.Width != b.Width)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripWidth, b.Width.ToString());
                        if (differences == null) return result;
                    }
                    if (a.MeasDevID != b.MeasDevID)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripMeasDevID, b.MeasDevID.ToString());
                        if (differences == null) return result;
                    }
                    if (a.Name != b.Name)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripName, b.Name);
                        if (differences == null) return result;
                    }
                    if (a.Type != b.Type)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripTypeOfStrip, b.Type.ToString());
                        if (differences == null) return result;
                    }
                    if (a.Unit != b.Unit)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripUnit, b.Unit.ToString());
                        if (differences == null) return result;
                    }
                    // The key here is the property name itself, not a resource label like the
                    // other entries.
                    if (a.Xml != b.Xml)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, nameof(StripCacheItem.Xml), Convert.ToString(b.Xml));
                        if (differences == null) return result;
                    }
                    if (a.UserDefined != b.UserDefined)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripUserDefined, b.UserDefined.ToString());
                        return result;
                    }
                    break;

                // Version 5.2.2 imports match on the name alone, so at most one entry (the
                // incoming name) is recorded.
                case ImportContext.Version522:

                    if (a.Name != b.Name)
                    {
                        result = 1;
                        QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripName, b.Name);
                        return result;
                    }

                    break;
            }

            return result;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Compares two preview images property by property and records b's values, except that a
        /// frame-dimension mismatch returns at once after the helper has recorded the missing
        /// GUIDs. With a null list, every other check stops at its first mismatch.
        /// </summary>
        private int CompareStripPreview(Image a, Image b, List<KeyValuePair<string, string>> differences)
        {
            int result = 0;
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

            // Image flags are compared as a whole; the entry shows b's flag value as text, without
            // naming the bits that changed.
            if (a.Flags != b.Flags)
            {
                result = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripPreviewFlags, b.Flags.ToString());
                if (differences == null) return result;
            }
            // A frame-dimension mismatch returns straight away, so size, resolution, palette,
            // physical size and pixel format are not checked afterwards.
            if (CompareFrameDimensionsList(a.FrameDimensionsList, b.FrameDimensionsList, differences) == 1)
            {
                result = 1;
                return result;
            }
            if (a.Size != b.Size)
            {
                result = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripPreviewSize, b.Size.ToString());
                if (differences == null) return result;
            }
            if (a.Height != b.Height)
            {
                result = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripPreviewHeight, b.Height.ToString());
                if (differences == null) return result;
            }
            if (a.Width != b.Width)
            {
                result = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripPreviewWidth, b.Width.ToString());
                if (differences == null) return result;
            }
            if (a.HorizontalResolution != b.HorizontalResolution)
            {
                result = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripPreviewHorizontalResolution, b.HorizontalResolution.ToString());
                if (differences == null) return result;
            }
            if (a.VerticalResolution != b.VerticalResolution)
            {
                result = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripPreviewVerticalResolution, b.VerticalResolution.ToString());
                if (differences == null) return result;
            }
            // The palette helper records its own entries, so nothing is added here; the result
            // only becomes 1.
            if (CompareColorPalete(a.Palette, b.Palette, differences) == 1)
            {
                result = 1;
                if (differences == null) return result;
            }
            if (ComparePhysicalDimension(a.PhysicalDimension, b.PhysicalDimension, differences) == 1)
            {
                result = 1;
                if (differences == null) return result;
            }
            // Pixel format is the last check, so returning here and falling through give the same
            // result.
            if (a.PixelFormat != b.PixelFormat)
            {
                result = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripPreviewPixelFormat, b.PixelFormat.ToString());
                return result;
            }
            return result;
        }

        /// <summary>
        /// Checks that every GUID in a also appears in b, in one direction only: a = {g1, g2} and b
        /// = {g1} gives 1 and records g2, while a = {g1} and b = {g1, g2} gives 0.
        /// </summary>
        private int CompareFrameDimensionsList(Guid[] a, Guid[] b, List<KeyValuePair<string, string>> differences)
        {
            int result = 0;
            bool found = false;
            // Each GUID of a is searched for linearly in b, and foreach needs both arrays to be
            // non-null.
            foreach (Guid oneA in a)
            {
                found = false;
                foreach (Guid oneB in b)
                {
                    if (oneA == oneB)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    result = 1;
                    // Unlike the other entries, the recorded value comes from a, because it names
                    // the GUID that b lacks.
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripPreviewFrameDimensionsListItem,
                        oneA.ToString());
                    if (differences == null) return result;
                }
            }
            return result;
        }

        /// <summary>
        /// Compares the palette entries first and then the palette flags; both palettes must be
        /// non-null, because their members are read directly.
        /// </summary>
        private int CompareColorPalete(ColorPalette a, ColorPalette b, List<KeyValuePair<string, string>> differences)
        {
            int result = 0;
            if (CompareColorPaletteEntries(a.Entries, b.Entries, differences) == 1)
            {
                result = 1;
                if (differences == null) return result;
            }
            if (a.Flags != b.Flags)
            {
                result = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripColorPaletteFlags, b.Flags.ToString());
                return result;
            }
            return result;
        }

        /// <summary>
        /// Compares one colour on its channels, its status flags and its name, and returns 0 only
        /// when all of them match.
        /// </summary>
        private int CompareColorPaletteEntrie(Color a, Color b, List<KeyValuePair<string, string>> differences)
        {
            int result = 0;
            if (a.R != b.R)
            {
                result = 1;
                // Channel mismatches record an empty value, so the entry names the channel but not
                // the values.
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripPreviewColorPaletteRChannel, string.Empty);
                if (differences == null) return result;
            }
            if (a.G != b.G)
            {
                result = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripPreviewColorPaletteGChannel, string.Empty);
                if (differences == null) return result;
            }
            if (a.B != b.B)
            {
                result = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripPreviewColorPaletteBChannel, string.Empty);
                if (differences == null) return result;
            }
            if (a.A != b.A)
            {
                result = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripPreviewColorPaletteAChannel, string.Empty);
                if (differences == null) return result;
            }
            // The flag checks below can differ even when all four channels match, for example
            // between a named colour and an unnamed colour with the same ARGB.
            if (a.IsEmpty != b.IsEmpty)
            {
                result = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripPreviewColorPaletteIsEmpty, b.IsEmpty.ToString());
                if (differences == null) return result;
            }
            if (a.IsKnownColor != b.IsKnownColor)
            {
                result = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripPreviewColorPaletteIsKnownColor, b.IsKnownColor.ToString());
                if (differences == null) return result;
            }
            if (a.IsNamedColor != b.IsNamedColor)
            {
                result = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripPreviewColorPaletteIsNamedColor, b.IsNamedColor.ToString());
                if (differences == null) return result;
            }
            if (a.IsSystemColor != b.IsSystemColor)
            {
                result = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripPreviewColorPaletteIsSystemColor, b.IsSystemColor.ToString());
                if (differences == null) return result;
            }
            if (a.Name != b.Name)
            {
                result = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripPreviewColorPaletteName, b.Name);
                return result;
            }

            return result;
        }

        /// <summary>
        /// Counts the palettes as equal when each colour in a matches some colour in b; extra
        /// colours in b are ignored.
        /// </summary>
        private int CompareColorPaletteEntries(Color[] a, Color[] b, List<KeyValuePair<string, string>> differences)
        {

            int result = 0;
            bool found = false;
            foreach (Color oneA in a)
            {
                found = false;
                foreach (Color oneB in b)
                {
                    // Each pair goes through the single-colour check with the shared list, and the
                    // inner loop does not stop at a match. For a = {red} and b = {blue, red},
                    // comparing red with blue adds entries, red with red sets found, and the
                    // result stays 0.
                    if (CompareColorPaletteEntrie(oneA, oneB, differences) == 0)
                    {
                        found = true;
                    }
                }
                if (!found)
                {
                    result = 1;
                    // With no list to fill, the first unmatched colour ends the search; otherwise
                    // the loop carries on, with no entry of its own for the unmatched colour.
                    if (differences == null) break;
                }
            }
            return result;
        }

        /// <summary>
        /// Compares two physical sizes by height, width and emptiness. For a = 2×0 and b = 0×0, the
        /// width check records 0 and the IsEmpty check records True, which gives two entries.
        /// </summary>
        private int ComparePhysicalDimension(SizeF a, SizeF b, List<KeyValuePair<string, string>> differences)
        {
            int result = 0;
            if (a.Height != b.Height)
            {
                result = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripPreviewPhisicalDimensionHeight, b.Height.ToString());
                if (differences == null) return result;
            }
            if (a.Width != b.Width)
            {
                result = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripPreviewPhisicalDimensionWidth, b.Width.ToString());
                if (differences == null) return result;
            }
            // IsEmpty depends only on width and height, so it can differ here only when one of the
            // checks above has already found a difference.
            if (a.IsEmpty != b.IsEmpty)
            {
                result = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StripPreviewPhisicalDimensionIsEmpty, b.IsEmpty.ToString());
                return result;
            }
            return result;
        }
        #endregion
    }
}
