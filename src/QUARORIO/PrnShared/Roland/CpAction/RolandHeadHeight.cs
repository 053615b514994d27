/*
 * Roland head heights; Nosense is 0, so it is the default value.
 */
namespace QUARORIO.PrnShared.Roland.CpAction
{
	public enum RolandHeadHeight
	{
		Nosense = 0,
		High = 1,
		Low = 2
	}
}
