/*
 * Orders measurement devices for sorting. Null devices sort first, then devices are compared by
 * display name, then by enum name, then by UV filter, with both text comparisons ignoring case.
 */
namespace QUARORIO.CP.CaliContainers
{
    using System.Collections.Generic;

    /// <summary>
    /// Implements the <see cref="System.Collections.Generic.IComparer{T}" />
    /// </summary>
    /// <seealso cref="System.Collections.Generic.IComparer{T}" />
    public class CompareMeasurementDeviceNames : IComparer<MeasurementDevice>
    {
        #region IComparer

        /// <inheritdoc />
        public int Compare(MeasurementDevice x, MeasurementDevice y)
        {
            if (x == null && y == null)
            {
                return 0;
            }
            else if (x == null)
            {
                return -1;
            }
            else if (y == null)
            {
                return 1;
            }

            var result = string.Compare(x.DeviceTypeName, y.DeviceTypeName, true);
            if (result != 0)
            {
                return result;
            }

            // Breaks ties between different types that share a display label.
            result = string.Compare(x.DeviceType.ToString(), y.DeviceType.ToString(), true);
            if (result != 0)
            {
                return result;
            }

            // bool.CompareTo puts false before true, so a device without the UV filter sorts first
            // when all else ties.
            return x.UVFilter.CompareTo(y.UVFilter);
        }

        #endregion
    }
}
