/*
 * Converts model values into objects for SQL Server Compact parameters, the reverse of
 * DbField2ModelCe. A converter is built once per T by reflection and cached. Null references and
 * empty Nullable values become DBNull.Value, enums become their member names, and other value
 * types are boxed unchanged.
 */
using System;
using DBBraraNex5_0_0.DbAdaption;
using System.Linq.Expressions;
using System.Reflection;
using System.Data.SqlServerCe;

namespace DBBraraNex5_0_0
{
    public class Model2DbFieldCe : IModel2DbField
    {
        public static readonly IModel2DbField s_Default = new Model2DbFieldCe();
        public static object Cast<T>(T m) => FromType<T>.cast(m);
        /// <summary>
        /// The static form and the interface form share the same per-T cache, so both return
        /// identical results.
        /// </summary>
        object IModel2DbField.Cast<T>(T m) => FromType<T>.cast(m);

        static class FromType<T>
        {
            private static Converter<T, object> Create(Type type)
            {
                MethodInfo method;
                if (type.IsValueType)
                {
                    if (type.IsGenericType && !type.IsGenericTypeDefinition && typeof(Nullable<>) == type.GetGenericTypeDefinition())
                    {
                        var innerType = type.GetGenericArguments()[0];
                        var name = innerType.IsEnum ? nameof(CastNullableEnum) : nameof(CastNullableValueField);
                        method = typeof(FromType<T>).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(innerType);
                        return (Converter<T, object>)Delegate.CreateDelegate(typeof(Converter<T, object>), method);
                    }
                    if (type.IsEnum)
                    {
                        method = typeof(FromType<T>).GetMethod(nameof(CastEnum), BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(type);
                        return (Converter<T, object>)Delegate.CreateDelegate(typeof(Converter<T, object>), method);
                    }
                    return DefaultCastValueField;
                }
                return DefaultCastReferenceField;
            }
            private static object DefaultCastReferenceField(T value) => null == value ? DBNull.Value : (object)value;
            private static object DefaultCastValueField(T value) => value;
            private static object CastNullableValueField<TElem>(TElem? value)
                where TElem : struct
                => value is TElem el ? (object)el : DBNull.Value;
            /// <summary>
            /// Writes the member name, e.g. Red as "Red", which is the form
            /// DbField2ModelCe.CastEnum parses back.
            /// </summary>
            private static object CastEnum<TElem>(TElem value)
                where TElem : struct, IConvertible
                => value.ToString();
            /// <summary>
            /// An empty Nullable enum becomes DBNull.Value; a present one is written by name like a
            /// plain enum.
            /// </summary>
            private static object CastNullableEnum<TElem>(TElem? value)
                where TElem : struct, IConvertible
                => value is TElem el ? CastEnum<TElem>(el) : DBNull.Value;

            /// <summary>
            /// Built on first use of FromType&lt;T&gt; and reused for every later conversion of the
            /// same T.
            /// </summary>
            internal static readonly Converter<T, object> cast = Create(typeof(T));
        }
    }
}
