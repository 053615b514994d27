using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools.XML;
using QUARORIO_PrinterRemote;

namespace QUARORIO.Printers
{
	/// <summary>
	/// Maintenance of the Epson x880 models: the Epson maintenance actions (nozzle check, head
	/// cleaning) and job counters, stored under the "Maintenance" XML node.
	/// </summary>
	[QUARORIOXmlSerializable("Maintenance")]
	public class Ex880Maintenance : EpsonMaintenanceObject
	{
		public Ex880Maintenance(PrinterBase parent, IPrinterPool pool, QUARORIO_CPrinterRemote remoteAccessObj)
			: base(parent, pool, remoteAccessObj)
		{
		}
	}
}
