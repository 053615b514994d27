/*
 * Converts values read from SQLite fields into model types, with one cached converter per T built
 * by reflection as in the Compact version. Dedicated converters for Guid, bool, int, float and
 * DateTime and their Nullable forms expect integers boxed as long, reals as double, and Guids and
 * dates as strings. Other types fall back to the same unboxing, enum-name parsing and DBNull
 * handling as the Compact converter.
 */
using System;
using DBBraraNex5_0_0.DbAdaption;
using System.Data.SQLite;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;

namespace DBBraraNex5_0_0
{
    public class DbField2ModelLite : IDbField2Model
    {
        public static readonly IDbField2Model s_Default = new DbField2ModelLite();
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
                        // These five Nullable types are matched before the generic Nullable
                        // fallback, which would unbox them directly and fail on the long, double
                        // or string actually stored.
                        if (typeof(Guid?) == type) return (Converter<object, T>)Delegate.CreateDelegate(typeof(Converter<object, T>), typeof(ToType<T>), nameof(CastToNullableGuid));
                        if (typeof(bool?) == type) return (Converter<object, T>)Delegate.CreateDelegate(typeof(Converter<object, T>), typeof(ToType<T>), nameof(CastToNullableBool));
                        if (typeof(int?) == type) return (Converter<object, T>)Delegate.CreateDelegate(typeof(Converter<object, T>), typeof(ToType<T>), nameof(CastToNullableInt));
                        if (typeof(float?) == type) return (Converter<object, T>)Delegate.CreateDelegate(typeof(Converter<object, T>), typeof(ToType<T>), nameof(CastToNullableFloat));
                        if (typeof(DateTime?) == type) return (Converter<object, T>)Delegate.CreateDelegate(typeof(Converter<object, T>), typeof(ToType<T>), nameof(CastToNullableDateTime));
                        // Any other Nullable, such as long? or a Nullable enum, uses the generic
                        // helpers.
                        var innerType = type.GetGenericArguments()[0];
                        var name = innerType.IsEnum ? nameof(CastNullableEnum) : nameof(CastNullableValueField);
                        method = typeof(ToType<T>).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(innerType);
                        return (Converter<object, T>)Delegate.CreateDelegate(typeof(Converter<object, T>), method);
                    }
                    if (typeof(Guid) == type) return (Converter<object, T>)Delegate.CreateDelegate(typeof(Converter<object, T>), typeof(ToType<T>), nameof(CastToGuid));
                    if (typeof(bool) == type) return (Converter<object, T>)Delegate.CreateDelegate(typeof(Converter<object, T>), typeof(ToType<T>), nameof(CastToBool));
                    if (typeof(int) == type) return (Converter<object, T>)Delegate.CreateDelegate(typeof(Converter<object, T>), typeof(ToType<T>), nameof(CastToInt));
                    if (typeof(float) == type) return (Converter<object, T>)Delegate.CreateDelegate(typeof(Converter<object, T>), typeof(ToType<T>), nameof(CastToFloat));
                    if (typeof(DateTime) == type) return (Converter<object, T>)Delegate.CreateDelegate(typeof(Converter<object, T>), typeof(ToType<T>), nameof(CastToDateTime));
                    if (type.IsEnum)
                    {
                        method = typeof(ToType<T>).GetMethod(nameof(CastEnum), BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(type);
                        return (Converter<object, T>)Delegate.CreateDelegate(typeof(Converter<object, T>), method);
                    }
                    // Other value types are unboxed as is, so T must match the stored type
                    // exactly: a short property over an integer column throws because the boxed
                    // value is a long.
                    return DefaultCastValueField;
                }
                return DefaultCastReferenceField;
            }
            private static T DefaultCastReferenceField(object value) => DBNull.Value == value ? default : (T)value;
            private static T DefaultCastValueField(object value) => DBNull.Value == value ? throw new InvalidCastException($"DbNull.Value can't be cast to non-nullable {typeof(T)} type") : (T)value;
            private static TElem? CastNullableValueField<TElem>(object value)
                where TElem : struct
                => DBNull.Value != value ? new TElem?((TElem)value) : null;
            /// <summary>
            /// Guids are stored as text and parsed by the Guid string constructor, which throws
            /// FormatException on malformed text.
            /// </summary>
            private static Guid CastToGuid(object value) => new Guid((string)value);
            /// <summary>
            /// Only 1 is true; 0, and any other integer such as 2, reads as false.
            /// </summary>
            private static bool CastToBool(object value) => 1L == (long)value;
            /// <summary>
            /// Narrows the 64-bit stored integer to int.
            /// </summary>
            private static int CastToInt(object value) => (int)(long)value;
            /// <summary>
            /// Reals come back as double and are narrowed to float, losing precision beyond about
            /// seven digits.
            /// </summary>
            private static float CastToFloat(object value) => (float)(double)value;
            /// <summary>
            /// Text must match the format exactly, including three millisecond digits. A value
            /// stored without them throws FormatException, and the result's Kind is Unspecified.
            /// </summary>
            private static DateTime CastToDateTime(object value) => DateTime.ParseExact((string)value, "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
            /// <summary>
            /// Same name parsing as the Compact converter: the value must be a string, and an
            /// unknown name throws.
            /// </summary>
            private static TElem CastEnum<TElem>(object value)
                where TElem : struct, IConvertible
                => Enum.TryParse((string)value, out TElem result) ? result : throw new InvalidCastException($"Value {(string)value} can't be cast to {typeof(T)} enum type");
            /// <summary>
            /// Each nullable wrapper returns null for DBNull and otherwise defers to the matching
            /// non-nullable converter.
            /// </summary>
            private static Guid? CastToNullableGuid(object value) => DBNull.Value != value ? new Guid?(CastToGuid(value)) : null;
            private static bool? CastToNullableBool(object value) => DBNull.Value != value ? new bool?(CastToBool(value)) : null;
            private static int? CastToNullableInt(object value) => DBNull.Value != value ? new int?(CastToInt(value)) : null;
            private static float? CastToNullableFloat(object value) => DBNull.Value != value ? new float?(CastToFloat(value)) : null;
            private static DateTime? CastToNullableDateTime(object value) => DBNull.Value != value ? new DateTime?(CastToDateTime(value)) : null;
            private static TElem? CastNullableEnum<TElem>(object value)
                where TElem : struct, IConvertible
                => DBNull.Value != value ? new TElem?(CastEnum<TElem>(value)) : null;

            /// <summary>
            /// Assigned on the first use of ToType&lt;T&gt;, so the type checks above run once per
            /// T.
            /// </summary>
            internal static readonly Converter<object, T> cast = Create(typeof(T));
        }
    }
}
