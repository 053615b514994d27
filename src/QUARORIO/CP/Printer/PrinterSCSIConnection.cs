using QUARORIO.Tools.XML;

namespace QUARORIO.CP.Printer
{
	/// <summary>
	/// This class defines a printer connection for a SCSI printer.
	/// </summary>
	[QUARORIOXmlSerializable(PrinterSCSIConnection.SCSI_STR)]
	public class PrinterSCSIConnection : IPrinterConnectionBase
	{
		/// <summary>
		/// Used both as the serializer node name and as the ToString result.
		/// </summary>
		private const string SCSI_STR = "SCSI";

		/// <summary>
		/// The printer connection type.
		/// </summary>
		public ConnectionType ConnectType
		{
			get { return ConnectionType.SCSI; }
		}

		/// <summary>
		/// Validates the information stored in this class.
		/// </summary>
		/// <returns>
		///     Always <c>true</c>.
		/// </returns>
		public bool Validate()
		{
			// No connection data is held, so there is nothing to check.
			return true;
		}

		/// <summary>
		/// Prints if to string.
		/// </summary>
		/// <returns>That method returns a INI file friendly string representation of the printer connection.</returns>
		public override string ToString()
		{
			return SCSI_STR;
		}

		public string GetDescription()
		{
			// Just "SCSI": this connection carries no further details.
			return ToString();
		}
	}
}
