/*
 * Converts values read from SQL Server Compact fields into model types. Cast<T> uses a converter
 * that is built once per T by reflection and cached in a static generic class. Nullable types map
 * DBNull to null, and enums are parsed from their stored names. Other value types are unboxed and
 * reject DBNull, while reference types map DBNull to null.
 */
using System;
using DBBraraNex5_0_0.DbAdaption;
using System.Linq.Expressions;
using System.Reflection;
using System.Data.SqlServerCe;

namespace DBBraraNex5_0_0
{
    public class DbField2ModelCe : IDbField2Model
    {
        public static readonly IDbField2Model s_Default = new DbField2ModelCe();
        public T Cast<T>(object o) => ToType<T>.cast(o);

        static class ToType<T>
        {
            private static Converter<object, T> Create(Type type)
            {
                MethodInfo method;
                if (type.IsValueType)
                {
                    if (type.IsGenericType && !type.IsGenericTypeDefinition && typeof(Nullable<>) == type.GetGenericTypeDefinition())
                    {
                        var innerType = type.GetGenericArguments()[0];
                        // The inner type decides the helper: Nullable of an enum parses names, and
                        // any other Nullable is unboxed directly.
                        var name = innerType.IsEnum ? nameof(CastNullableEnum) : nameof(CastNullableValueField);
                        method = typeof(ToType<T>).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(innerType);
                        return (Converter<object, T>)Delegate.CreateDelegate(typeof(Converter<object, T>), method);
                    }
                    if (type.IsEnum)
                    {
                        method = typeof(ToType<T>).GetMethod(nameof(CastEnum), BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(type);
                        return (Converter<object, T>)Delegate.CreateDelegate(typeof(Converter<object, T>), method);
                    }
                    return DefaultCastValueField;
                }
                return DefaultCastReferenceField;
            }
            private static T DefaultCastReferenceField(object value) => DBNull.Value == value ? default : (T)value;
            /// <summary>
            /// Unboxing needs the boxed value's exact type, so a field whose boxed type differs
            /// from T throws InvalidCastException.
            /// </summary>
            private static T DefaultCastValueField(object value) => DBNull.Value == value ? throw new InvalidCastException($"DbNull.Value can't be cast to non-nullable {typeof(T)} type") : (T)value;
            private static TElem? CastNullableValueField<TElem>(object value)
                where TElem : struct
                => DBNull.Value != value ? new TElem?((TElem)value) : null;
            /// <summary>
            /// The field value must be a string. A stored "Red" gives the member named Red, and an
            /// unknown name throws.
            /// </summary>
            private static TElem CastEnum<TElem>(object value)
                where TElem : struct, IConvertible
                => Enum.TryParse((string)value, out TElem result) ? result : throw new InvalidCastException($"Value {(string)value} can't be cast to {typeof(T)} enum type");
            private static TElem? CastNullableEnum<TElem>(object value)
                where TElem : struct, IConvertible
                => DBNull.Value != value ? new TElem?(CastEnum<TElem>(value)) : null;

            /// <summary>
            /// Built the first time ToType&lt;T&gt; is used, then reused for every later call with
            /// the same T.
            /// </summary>
            internal static readonly Converter<object, T> cast = Create(typeof(T));
        }
    }
}
