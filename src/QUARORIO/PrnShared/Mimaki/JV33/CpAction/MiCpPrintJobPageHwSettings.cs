using QUARORIO.PrnShared.Common.CpAction;

namespace QUARORIO.PrnShared.Mimaki.JV33.CpAction
{
	/// <summary>
	/// JV33 page settings sent with the plot conditions: auto cut, drying per scan and per file, and
	/// the media pre-feed and feed method (printer codes; 0 = printer setting).
	/// </summary>
	public class MiCpPrintJobPageHwSettings : CpPrintJobPageHwSettings
	{
		private sbyte _autoCut;
		private sbyte _dryingPerScan;
		private sbyte _dryingPerFile;
		private sbyte _preFeed;
		private sbyte _mediaFeedMethod;

		public sbyte AutoCut
		{
			get { return _autoCut; }
			set { _autoCut = value; }
		}

		public sbyte DryingPerScan
		{
			get { return _dryingPerScan; }
			set { _dryingPerScan = value; }
		}

		public sbyte DryingPerFile
		{
			get { return _dryingPerFile; }
			set { _dryingPerFile = value; }
		}

		public sbyte PreFeed
		{
			get { return _preFeed; }
			set { _preFeed = value; }
		}

		public sbyte MediaFeedMethod
		{
			get { return _mediaFeedMethod; }
			set { _mediaFeedMethod = value; }
		}
	}
}
