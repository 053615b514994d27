/*
 * Status always reads 1, whatever is assigned; assignments still go to the base class.
 */
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.HP.L25500
{
	public class HpPrinterStatusRequest : PrinterStatus
	{ 
		public override int Status
		{
			get
			{
				return 1;
			}
			set
			{
				base.Status = value;
			}
		}
	}
}
