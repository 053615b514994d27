/*
 * Carries the paper type ID and printer type ID of a paper change as two settable Guid properties,
 * both filled by the constructor.
 */
using System;

namespace QUARORIO.CP.Printer
{
	public class PrinterPaperChangedEventArgs
	{
		private Guid mPaperTypeID;
		private Guid mPrinterTypeID;
		public Guid PaperTypeID
		{
			get { return mPaperTypeID; }
			set { mPaperTypeID = value; }
		}
		public Guid PrinterTypeID
		{
			get { return mPrinterTypeID; }
			set { mPrinterTypeID = value; }
		}
		public PrinterPaperChangedEventArgs(Guid iPaperTypeID, Guid iPrinterTypeID)
		{
			mPaperTypeID= iPaperTypeID;
			mPrinterTypeID = iPrinterTypeID;
		}
	}
}
