using System;

namespace QUARORIO.CPTypes.DB
{
    /// <summary>
    /// Converts model values into the values stored in SQL Server Compact: values are passed as
    /// they are, enums by name, and null as DBNull.
    /// </summary>
    public class Model2DbFieldCe : IModel2DbField
    {
        public static readonly IModel2DbField s_Default = new Model2DbFieldCe();

        public static object Cast<T>(T m)
        {
            object value = m;
            if (value == null)
            {
                return DBNull.Value;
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
