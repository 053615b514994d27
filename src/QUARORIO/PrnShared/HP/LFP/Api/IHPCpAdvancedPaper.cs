using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnShared.HP.LFP.Api
{
	/// <summary>
	/// Paper settings of the HP DesignJet Z printers: a paper that takes its print modes from a
	/// parent paper.
	/// </summary>
	public interface IHPCpAdvancedPaper : IAdvancedPaperWithParent
	{
	}
}
