/*
 * Backing options for the internal measurement device, explicitly numbered 0 to 3.
 */
namespace QUARORIO.CPTypes.Types
{
	public enum InternalMeasurementDeviceBackings
	{
		BlackBacking = 0,
		WhiteBacking = 1,
		Orange = 2,
		Paper = 3,
	}
}
