/*
 * Roland rotary unit states; NotSet is 0 and so is the default, while NoStatus is 10.
 */
namespace QUARORIO.PrnShared.Roland
{
	public enum RotaryUnitState
	{
		NoStatus = 10,
		NotSet = 0,
		RotaryUnitSet = 1,
		SmallRotaryUnitSet = 2
	}
}
