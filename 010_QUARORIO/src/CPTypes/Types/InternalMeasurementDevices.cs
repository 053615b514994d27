namespace QUARORIO.CPTypes.Types
{
	public enum InternalMeasurementDevices
	{
		/// <summary>
		/// Values 0 to 8 are explicit; NoDevice (0) is the default.
		/// </summary>
		NoDevice = 0,
		InternalDevice = 1,
		InternalUVDevice = 2,
		ILS25_M1 = 3,
		ILS25_M2 = 4,
		ILS30_M0 = 5,
		ILS30_M1 = 6,
		ILS30_M2 = 7,
		InternalMeasDevHP = 8
	}
}
