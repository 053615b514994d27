using System;

namespace QUARORIO.CPTypes.DB
{
    /// <summary>
    /// Converts values read from SQL Server Compact into model types. Compact returns the native
    /// types, so values are taken as they are; enums are stored by name. DBNull gives null for
    /// reference and nullable types and throws for other value types.
    /// </summary>
    public class DbField2ModelCe : IDbField2Model
    {
        public static readonly IDbField2Model s_Default = new DbField2ModelCe();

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
            if (target.IsEnum && o is string name)
            {
                return (T)Enum.Parse(target, name);
            }
            return (T)o;
        }
    }
}
