namespace MeasureBase.Common
{
	/// <summary>
	/// Device status that SpectroDeviceBase2.SetStatus raises through StatusEventArgs; the forms
	/// pick the status text and button state from it.
	/// </summary>
	public enum Status
	{
		Init,
		NoDevice,
		Idle,
		WaitForPaper,
		WaitToRemovePaper,
		PreScan,
		Measuring,
		// states of the i1iO table
		NoSerialPortAccess,
		Calibrating,
		ScanChartToFindStart,
		ScanChart,
		// states of the FD-9 communication loop
		CONNECTED,
		DISCONNECTED,
		MEASURMENTDEVICE_NOT_CONNECTED,
		INIT_PROP_LIST,
		WAITING_FOR_ACTION,
		WAITING_FOR_USER1ACTION,
		MEASURING
	}
}
