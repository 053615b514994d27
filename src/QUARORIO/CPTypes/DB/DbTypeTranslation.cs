/*
 * Maps a column's SqlDbType to the DbType used for command parameters, with one table for SQL
 * Server Compact and one for SQLite. Both tables throw for a type they have no entry for.
 */
using System;
using System.Data;

namespace QUARORIO.CPTypes.DB
{
    /// <summary>
    /// The DbType of a parameter for a column declared with a SqlDbType, for SQL Server Compact.
    /// </summary>
    static class DbTypeTranslationCe
    {
        /// <summary>
        /// For example, SqlDbType.Money gives DbType.Currency, while an unlisted type such as Xml
        /// throws ArgumentOutOfRangeException carrying the value.
        /// </summary>
        public static DbType Translate(SqlDbType type)
        {
            switch (type)
            {
                case SqlDbType.BigInt: return DbType.Int64;
                case SqlDbType.Binary: return DbType.Binary;
                case SqlDbType.Bit: return DbType.Boolean;
                // The non-Unicode text types Char, VarChar and Text map to the Ansi DbTypes and
                // the N types to the Unicode ones; Char and NChar keep their fixed length.
                case SqlDbType.Char: return DbType.AnsiStringFixedLength;
                case SqlDbType.DateTime: return DbType.DateTime;
                case SqlDbType.Decimal: return DbType.Decimal;
                case SqlDbType.Float: return DbType.Double;
                case SqlDbType.Image: return DbType.Binary;
                case SqlDbType.Int: return DbType.Int32;
                case SqlDbType.Money: return DbType.Currency;
                case SqlDbType.NChar: return DbType.StringFixedLength;
                case SqlDbType.NText: return DbType.String;
                case SqlDbType.NVarChar: return DbType.String;
                case SqlDbType.Real: return DbType.Single;
                case SqlDbType.UniqueIdentifier: return DbType.Guid;
                // SmallDateTime uses the same DbType as DateTime.
                case SqlDbType.SmallDateTime: return DbType.DateTime;
                case SqlDbType.SmallInt: return DbType.Int16;
                case SqlDbType.SmallMoney: return DbType.Currency;
                case SqlDbType.Text: return DbType.AnsiString;
                // Timestamp values are passed as plain binary.
                case SqlDbType.Timestamp: return DbType.Binary;
                case SqlDbType.TinyInt: return DbType.Byte;
                case SqlDbType.VarBinary: return DbType.Binary;
                case SqlDbType.VarChar: return DbType.AnsiString;
                default: throw new ArgumentOutOfRangeException(nameof(type), type, "No DbType for this column type");
            }
        }
    }

    /// <summary>
    /// The DbType of a parameter for SQLite, matching how Model2DbFieldLite stores the values:
    /// integers and flags as 64-bit integers, real numbers as doubles, Guids and date-times as
    /// text.
    /// </summary>
    static class DbTypeTranslationLite
    {
        /// <summary>
        /// Coarser than the CE table: for example, TinyInt, Bit and BigInt all give Int64, and
        /// VarChar, NChar and DateTime all give String.
        /// </summary>
        public static DbType Translate(SqlDbType type)
        {
            switch (type)
            {
                case SqlDbType.BigInt:
                case SqlDbType.Bit:
                case SqlDbType.Int:
                case SqlDbType.SmallInt:
                case SqlDbType.TinyInt:
                    // Every integer width and Bit become Int64, so a Bit column's value is sent as
                    // a 64-bit integer.
                    return DbType.Int64;
                case SqlDbType.Float:
                case SqlDbType.Real:
                    return DbType.Double;
                case SqlDbType.Decimal:
                case SqlDbType.Money:
                case SqlDbType.SmallMoney:
                    // Money and SmallMoney are sent as Decimal, not Currency.
                    return DbType.Decimal;
                case SqlDbType.Binary:
                case SqlDbType.Image:
                case SqlDbType.Timestamp:
                case SqlDbType.VarBinary:
                    return DbType.Binary;
                case SqlDbType.Char:
                case SqlDbType.DateTime:
                case SqlDbType.NChar:
                case SqlDbType.NText:
                case SqlDbType.NVarChar:
                case SqlDbType.SmallDateTime:
                case SqlDbType.Text:
                case SqlDbType.UniqueIdentifier:
                case SqlDbType.VarChar:
                    // Fixed-length and non-Unicode distinctions are dropped, so every text type
                    // gives the same String.
                    return DbType.String;
                default:
                    // Unlisted types, such as Xml or Variant, throw just as in the CE table.
                    throw new ArgumentOutOfRangeException(nameof(type), type, "No DbType for this column type");
            }
        }
    }
}
