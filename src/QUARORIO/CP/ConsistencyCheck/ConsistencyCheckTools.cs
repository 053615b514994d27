/*
 * Shared helpers for the checks. CalculateProgressPercent rounds to the nearest whole percent, so
 * 1 of 3 gives 33.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.Tools.XML;
using QUARORIO.CPTypes.StaticFct;

namespace QUARORIO.CP.ConsistencyCheck
{
	public static class ConsistencyCheckTools
	{
		public static string ChartDataFilename = "chartData.xml";

		public static int CalculateProgressPercent(int currentItem, int itemsCount)
		{
			return (Int32) Math.Round((double)currentItem / (double)itemsCount * 100d);
		}
	}
}
