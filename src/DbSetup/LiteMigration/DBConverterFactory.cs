/*
 * Chooses and builds a database converter for a requested direction: CeToLite yields a
 * CompactToSQLiteConverter, LiteToCe a SQLiteToCompactConverter, and any other value throws
 * NotImplementedException. Connection strings are forwarded only as a complete pair.
 */
using System;

namespace DbSetup.LiteMigration
{
    public static class DBConverterFactory
    {
        /// <summary>
        /// Both connection strings default to null, so a caller may ask for a converter without
        /// them; the switch hands off to one private builder per direction.
        /// </summary>
        public static IDBConverter CreateConverter(ConversionDirection conversionDirection,
                                                          string sourceConnectionString = null,
                                                          string targetConnectionString = null)
        {
            switch (conversionDirection)
            {
                case ConversionDirection.CeToLite:
                    return CreateCompactToSQLiteConverter(sourceConnectionString, targetConnectionString);

                case ConversionDirection.LiteToCe:
                    return CreateSQLiteToCompactConverter(sourceConnectionString, targetConnectionString);

                // Reached for any enum value without a case above, including integers cast to the
                // enum outside its defined members.
                default:
                    throw new NotImplementedException($"Converter for {conversionDirection} is not implemented.");
            }
        }

        private static IDBConverter CreateCompactToSQLiteConverter(string sourceConnectionString, string targetConnectionString)
        {
            // If either string is null, both are replaced by null, so a single supplied connection
            // string is dropped rather than passed on alone.
            if (sourceConnectionString != null && targetConnectionString != null)
            {
                return new CompactToSQLiteConverter(sourceConnectionString, targetConnectionString);
            }
            else
            {
                return new CompactToSQLiteConverter(null, null);
            }
        }

        private static IDBConverter CreateSQLiteToCompactConverter(string sourceConnectionString, string targetConnectionString)
        {
            // Same pairing rule as the Compact-to-SQLite builder: a lone non-null string is
            // discarded.
            if (sourceConnectionString != null && targetConnectionString != null)
            {
                return new SQLiteToCompactConverter(sourceConnectionString, targetConnectionString);
            }
            else
            {
                return new SQLiteToCompactConverter(null, null);
            }
        }
    }

}
