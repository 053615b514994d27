using System;
using System.Globalization;

namespace QUARORIO.CPTypes.DB
{
    /// <summary>
    /// Converts values read from SQLite into model types, the reverse of Model2DbFieldLite:
    /// integers come as long, real numbers as double, Guids and date-times as text, enums by name.
    /// DBNull gives null for reference and nullable types and throws for other value types.
    /// </summary>
    public class DbField2ModelLite : IDbField2Model
    {
        public static readonly IDbField2Model s_Default = new DbField2ModelLite();

        public T Cast<T>(object o)
        {
            Type type = typeof(T);
            Type underlying = Nullable.GetUnderlyingType(type);
            if (o == null || o == DBNull.Value)
            {
                if (type.IsValueType && underlying == null)
                {
                    throw new InvalidCastException($"DbNull.Value can't be cast to non-nullable {type} type");
                }
                return default(T);
            }

            Type target = underlying ?? type;
            return (T)ToType(o, target);
        }

        private static object ToType(object value, Type target)
        {
            if (target == typeof(Guid))
            {
                return value is Guid guid ? guid : new Guid((string)value);
            }
            if (target == typeof(bool))
            {
                return Convert.ToInt64(value, CultureInfo.InvariantCulture) == 1L;
            }
            if (target == typeof(int))
            {
                return Convert.ToInt32(value, CultureInfo.InvariantCulture);
            }
            if (target == typeof(float))
            {
                return Convert.ToSingle(value, CultureInfo.InvariantCulture);
            }
            if (target == typeof(DateTime))
            {
                return value is DateTime dateTime ? dateTime : DateTime.ParseExact((string)value, "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
            }
            if (target.IsEnum)
            {
                return value is string name ? Enum.Parse(target, name) : Enum.ToObject(target, value);
            }
            return value;
        }
    }
}
