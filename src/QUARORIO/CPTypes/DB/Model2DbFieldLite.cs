using System;
using System.Globalization;

namespace QUARORIO.CPTypes.DB
{
    /// <summary>
    /// Converts model values into the values stored in SQLite: Guids as text, flags as 1 or 0,
    /// integers as long, floats as double, date-times as "yyyy-MM-dd HH:mm:ss.fff" text, enums by
    /// name, and null as DBNull.
    /// </summary>
    public class Model2DbFieldLite : IModel2DbField
    {
        public static readonly IModel2DbField s_Default = new Model2DbFieldLite();

        public static object Cast<T>(T m)
        {
            object value = m;
            if (value == null)
            {
                return DBNull.Value;
            }
            if (value is Guid guid)
            {
                return guid.ToString("D");
            }
            if (value is bool flag)
            {
                return flag ? 1L : 0L;
            }
            if (value is int || value is short || value is byte)
            {
                return Convert.ToInt64(value, CultureInfo.InvariantCulture);
            }
            if (value is float single)
            {
                return (double)single;
            }
            if (value is DateTime dateTime)
            {
                return dateTime.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
            }
            if (value is Enum)
            {
                return value.ToString();
            }
            return value;
        }

        object IModel2DbField.Cast<T>(T m)
        {
            return Cast(m);
        }
    }
}
