/*
 * Holds Roland page hardware options, including UV lamp irradiation, return to origin, auto cut,
 * spacing and cleaning while printing, with defaults until they are set. CleanWhilePrinting
 * combines the three cleaning values into one comma-separated pair of numbers. Because it is
 * marked XmlIgnore, only the separate properties are serialized.
 */
using System.Xml.Serialization;
using QUARORIO.PrnShared.Common.CpAction;

namespace QUARORIO.PrnShared.Roland.CpAction
{
	public class RlCpPrintJobPageHwSettingsBase : CpPrintJobPageHwSettings
	{

		private int                 _uvLampIrradiation                      = 100;
        
        private bool                _returnToOrigin;
		private bool                _autoCut                                = true;
        
		private int                 _spaceAmount                            = 75;
        
		private bool                _useCleanWhilePrinting                  = false;
		private int                 _cleanInteval                           = 10; //in minutes
		private bool				_cleanIntervalActive					= false;
        
		private int                 _cleanLevel;


		#region Properties

		public int UvLampIrradiation
		{
			get { return _uvLampIrradiation; }
			set { _uvLampIrradiation = value; }
		}
        
		public bool ReturnToOrigin
		{
			get { return _returnToOrigin; }
			set { _returnToOrigin = value; }
		}

		public bool AutoCut
		{
			get { return _autoCut; }
			set { _autoCut = value; }
		}

		public int SpaceAmount
		{
			get { return _spaceAmount; }
			set { _spaceAmount = value; }
		}

		public bool UseCleanWhilePrinting
		{
			get { return _useCleanWhilePrinting; }
			set { _useCleanWhilePrinting = value; }
		}

		public int CleanInterval
		{
			get { return _cleanInteval; }
			set { _cleanInteval = value; }
		}

		public bool CleanIntervalActive
		{
			get { return _cleanIntervalActive; }
			set { _cleanIntervalActive = value; }
		}

		public int CleanLevel
		{
			get { return _cleanLevel; }
			set { _cleanLevel = value; }
		}

		[XmlIgnore]
		public string CleanWhilePrinting
		{
			get
			{
				// The checks run in order. Turning cleaning off overrides everything else and
				// gives "0,0". With cleaning on but no active interval, the result is "-1,0".
				// Otherwise the interval is followed by CleanLevel times 60, so interval 10 and
				// level 2 give "10,120".
				if (!UseCleanWhilePrinting)
				{
					return "0,0";
				}

				if (!CleanIntervalActive)
				{
					return "-1,0";
				}
				return CleanInterval.ToString() + "," + (CleanLevel*60).ToString();
			}
		}

		#endregion

	}
}
