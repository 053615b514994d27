namespace QUARORIO.CP.Printer
{
	/// <summary>
	/// policy simulation for printer based mode
	/// </summary>
	public enum ePrinterBasedModePolicy
	{
		/// <summary>
		/// none
		/// </summary>
		None = 0,

		/// <summary>
		/// printer mode
		/// </summary>
		PrinterBasedMode,

		/// <summary>
		/// host mode
		/// </summary>
		HostBasedMode,
		RipAvailable
	}
}
