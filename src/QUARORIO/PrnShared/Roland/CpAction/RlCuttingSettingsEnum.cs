/*
 * Roland cutting setting choice; DefaultFromPrinter is 0 and so is the default.
 */
using QUARORIO.CP.Printer;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnShared.Roland.CpAction
{
	public enum RlCuttingSettingsEnum
	{
		DefaultFromPrinter = 0,
		Custom = 1
	}
}
