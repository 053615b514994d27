using System;
using System.Globalization;

namespace BasicTools
{
    /// <summary>
    /// Helpers for building string values.
    /// </summary>
    public class StringTool
    {
        /// <summary>
        /// Gets a string value of a date time that can be concatenated in a SQL string and understood by MSSQL 2005
        /// </summary>
        public static string GetSQLConvertString(DateTime dateTime)
        {
            var formatInfo = CultureInfo.InvariantCulture.DateTimeFormat;
            // The invariant culture keeps '-', ':' and '.' fixed whatever the thread culture is.
            // Style 121 parses exactly yyyy-mm-dd hh:mi:ss.mmm. DateTime.Kind is ignored.
            return "CONVERT(DATETIME, '" + dateTime.ToString("yyyy-MM-dd HH:mm:ss.fff", formatInfo) + "', 121)";
        }
    }
}
