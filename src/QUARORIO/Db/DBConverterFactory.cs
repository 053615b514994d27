/*
 * Maps a conversion direction to its concrete converter; CeToCe and any other value throw
 * NotImplementedException, so only the two cross-format directions can be created here.
 */
using System;

namespace QUARORIO.Db
{
	public static class DBConverterFactory
	{
		public static IDBConverter CreateConverter(DBConverter.ConversionDirection conversionDirection, String sourceConnectionString = null, String targetConnectionString = null)
		{
			switch (conversionDirection)
			{
				case DBConverter.ConversionDirection.CeToLite:
					return CreateCompactToSQLiteConverter(sourceConnectionString, targetConnectionString);
				case DBConverter.ConversionDirection.LiteToCe:
					return CreateSQLiteToCompactConverter(sourceConnectionString, targetConnectionString);
				case DBConverter.ConversionDirection.CeToCe:
				default:
					throw new NotImplementedException(String.Format("Converter for {0} is not implemented.", conversionDirection));
			}
		}

		private static IDBConverter CreateCompactToSQLiteConverter(string sourceConnectionString, string targetConnectionString)
		{
			// Connection strings are passed on only as a pair; if either is null both are dropped
			// and the converter falls back to its default strings.
			if (sourceConnectionString != null && targetConnectionString != null)
			{
				return new CompactToSQLiteConverter(sourceConnectionString, targetConnectionString);
			}
			return new CompactToSQLiteConverter();
		}

		private static IDBConverter CreateSQLiteToCompactConverter(string sourceConnectionString, string targetConnectionString)
		{
			if (sourceConnectionString != null && targetConnectionString != null)
			{
				return new SQLiteToCompactConverter(sourceConnectionString, targetConnectionString);
			}
			return new SQLiteToCompactConverter();
		}
	}
}
