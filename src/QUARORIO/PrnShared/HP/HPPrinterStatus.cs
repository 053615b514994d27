using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.HP
{
	/// <summary>
	/// Status response of the HP DesignJet Z printers: state code, error code (-1: none known yet),
	/// inks and loaded paper.
	/// </summary>
	public class HPPrinterStatus : PrinterStatus
	{
		private int _error = -1;
		private PrinterStatusInkSet _inkStatus = new PrinterStatusInkSet();
		private PrinterStatusPaper _paperStatus = new PrinterStatusPaper();

		public HPPrinterStatus()
		{
			// Unknown until the first update, like the error.
			_status = -1;
		}

		public int Error
		{
			get { return _error; }
			set
			{
				if (_error != value)
				{
					_error = value;
					OnPropertyChanged("Status");
				}
			}
		}

		public PrinterStatusInkSet InkStatus
		{
			get { return _inkStatus; }
			set
			{
				if (_inkStatus != value)
				{
					_inkStatus = value;
					OnPropertyChanged("InkStatus");
				}
			}
		}

		public PrinterStatusPaper PaperStatus
		{
			get { return _paperStatus; }
			set
			{
				if (_paperStatus != value)
				{
					_paperStatus = value;
					OnPropertyChanged("PaperStatus");
				}
			}
		}
	}
}
