using QUARORIO.PrnShared.Common.CpAction;

namespace QUARORIO.PrnShared.HP.CpActions
{
	/// <summary>
	/// L25500 page settings: whether the cutter cuts after the page.
	/// </summary>
	public class HpCpPrintJobPageHwSettings : CpPrintJobPageHwSettings
	{
		private bool _autoCut = true;

		public bool AutoCut
		{
			get { return _autoCut; }
			set { _autoCut = value; }
		}
	}
}
