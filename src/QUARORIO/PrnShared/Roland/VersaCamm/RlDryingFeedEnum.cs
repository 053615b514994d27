/*
 * VersaCamm drying feed choices; Default is 0, so it is the default value.
 */
using QUARORIO.CP.Printer;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnShared.Roland.VersaCamm
{
	public enum RlDryingFeedEnum
	{
		Default = 0,
		On = 1,
		Off = 2
	}
}
