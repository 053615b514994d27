/*
 * Scaling units, implicitly numbered from mm at 0 to Units at 4.
 */
namespace QUARORIO.Types
{
	public enum ScalingUnit
	{
		mm,
		Percent,
		Lenght,
		Physical,
		Units,
	};
}
