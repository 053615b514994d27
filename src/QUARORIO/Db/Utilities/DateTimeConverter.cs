/*
 * Turns a tick count into a DateTime rounded down to 10 ms.
 */
using System;

namespace QUARORIO.Db.Utilities
{
    internal class DateTimeConverter
    {
        public DateTimeConverter()
        {
		 }

		public static void ConvertLongToDateTime(long inTime, out DateTime outTime)
		{
			long C = inTime;
			// Divide-then-multiply truncates: 1234567 becomes 1200000.
			C /= 100000;
			C *= 100000;

			DateTime DT = new DateTime(C);
			outTime = DT;
			return;
		}
    }
}
