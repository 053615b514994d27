/*
 * Compares two paper size settings field by field, treating two nulls as equal and one null as
 * different, and returns 0 or 1. Identifier, name, roll and user-defined flags are compared
 * directly. Width and height are compared directly when both sides use the same unit. Otherwise
 * both sides are first converted to the default length unit given to the constructor and rounded
 * to two decimals. The overload without a list forwards to the one with a list and discards it.
 */
using System.Collections.Generic;

using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.System;
using QUARORIO.ExportImport.ComparerClasses.HelperClasses;
using QUARORIO.ExportImport.Interfaces;

namespace QUARORIO.ExportImport.ComparerClasses
{
    /// <summary>
    /// Comparer class for Quarorio PaperSizeSettings.
    /// </summary>
    internal class QuarorioMediaSizeComparer : IQuarorioTypeComparer<PaperSizeSettings>
    {
        /// <summary>
        /// Supplies the unit identifier lookup and the length conversion, which are used only when
        /// the two sides have different units.
        /// </summary>
        private readonly IUnitPool _unitPool;
        /// <summary>
        /// Common unit into which both sides are converted before a cross-unit comparison.
        /// </summary>
        private readonly LengthUnit _defaultUnit;

        public QuarorioMediaSizeComparer(IUnitPool unitPool, LengthUnit defaultUnit)
        {
            _unitPool = unitPool;
            _defaultUnit = defaultUnit;
        }
        #region IQuarorioComparer Members
        /// <summary>
        /// Method implents the logic for comparing two PaperSizeSettings instances.
        /// </summary>
        /// <param name="a">Instance – a.</param>
        /// <param name="b">Instance – b.</param>
        /// <returns>Return the difference count between a and b.</returns>
        public int CompareTo(PaperSizeSettings a, PaperSizeSettings b)
        {
            List<KeyValuePair<string, string>> differences = null;
            // Reuses the detailed comparison, so both overloads always agree on the result.
            return CompareTo(a, b, out differences);
        }

        /// <summary>
        /// Method implents the logic for comparing two PaperSizeSettings instances.
        /// </summary>
        /// <param name="a">Instance - a.</param>
        /// <param name="b">Instance - b.</param>
        /// <param name="differences">Differences.</param>
        /// <returns>Return the difference count between a and b.</returns>
        public int CompareTo(PaperSizeSettings a, PaperSizeSettings b, out List<KeyValuePair<string, string>> differences)
        {
            int retval = 0;
            differences = new List<KeyValuePair<string, string>>();

            if (a == null && b == null)
            {
                return retval;
            }

            // Unlike the field checks, a one-sided null returns 1 without adding any entry, so the
            // list is empty even though the result is different.
            if (a == null || b == null)
            {
                return 1;
            }

            if (a.ID != b.ID)
            {
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.MediaSizeId, b.ID.ToString());
                retval = 1;
            }

            if (a.Name != b.Name)
            {
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.QuarorioComparers_Name, b.Name);
                retval = 1;
            }

            if (a.Roll != b.Roll)
            {
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.MediaSizeRoll, b.Roll.ToString());
                retval = 1;
            }

            if (a.UserDefined != b.UserDefined)
            {
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.MediaUserDefined, b.UserDefined.ToString());
                retval = 1;
            }

            // Mixed units can't be compared as raw numbers, so both sides are converted to the
            // default unit first. Rounding to two decimals absorbs tiny conversion differences:
            // converted widths of 210.004 and 209.996 both become 210.00, and no difference is
            // recorded.
            if (a.Unit != b.Unit)
            {              
                var targetUnitId = _unitPool.GetLengthUnitID(_defaultUnit);                
                double width_a = System.Math.Round(_unitPool.ConvertLength(a.Unit, targetUnitId, a.Width), 2);
                double height_a = System.Math.Round(_unitPool.ConvertLength(a.Unit, targetUnitId, a.Height), 2);
                double width_b = System.Math.Round(_unitPool.ConvertLength(b.Unit, targetUnitId, b.Width), 2);
                double height_b = System.Math.Round(_unitPool.ConvertLength(b.Unit, targetUnitId, b.Height), 2);
                if (width_a != width_b)
                {
                    // The reported width is b's converted and rounded value, which is in the
                    // default unit rather than b's own unit.
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.MediaSizeWidth, width_b.ToString());
                    retval = 1;
                }
                if (height_a != height_b )
                {
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.MediaSizeHeight, height_b.ToString());
                    retval = 1;
                }
            }
            else
            {
                // With equal units the raw values are compared exactly, with no rounding.
                if (a.Width != b.Width)
                {
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.MediaSizeWidth, b.Width.ToString());
                    retval = 1;
                }
                if (a.Height != b.Height)
                {
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.MediaSizeHeight, b.Height.ToString());
                    retval = 1;
                }
            }
            return retval;
        }


        #endregion
    }
}
