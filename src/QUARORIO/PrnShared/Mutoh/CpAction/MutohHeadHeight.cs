/*
 * Mutoh head heights; Nosense is 0, so it is the default value.
 */
namespace QUARORIO.PrnShared.Mutoh.CpAction
{
	public enum MutohHeadHeight
	{
		Nosense = 0,
		High = 1,
		Low = 2
	}
}
