/*
 * Holds Mutoh page hardware settings: auto cut, spacing, return to origin, cleaning during
 * printing and drying feed. The defaults are auto cut on, a spacing of 75 and a cleaning interval
 * of 10. Two read-only properties, left out of XML, turn these settings into the parameter strings
 * sent to the printer.
 */
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.Tools.XML;
using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Mutoh.CpAction
{
    public class MutohCpPrintJobPageHwSettingsBase : CpPrintJobPageHwSettings
    {
        private bool _autoCut = true;
        private int _spaceAmount = 75;
        private bool _returnToOrigin;
        private int _cleanInteval = 10;
        private bool _useCleanWhilePrinting;
        private bool _cleanIntervalActive;
        private int _cleanLevel;
        private MutohDryingFeedEnum _dyingFeed;

        /// <summary>
        /// Default is the zero value, so a new instance starts with DryingFeed set to Default.
        /// </summary>
        public enum MutohDryingFeedEnum
        {
            Default,
            On,
            Off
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

        public MutohDryingFeedEnum DryingFeed
        {
            get { return _dyingFeed; }
            set { _dyingFeed = value; }
        }

        [XmlIgnore]
        public string DryingFeedSettings
        {
            get
            {
                // Default gives "PANEL", On gives "130", and Off gives "0".
                return DryingFeed == MutohDryingFeedEnum.Default ? "PANEL" : (DryingFeed == MutohDryingFeedEnum.On ? "130" : "0");
            }
        }

        [XmlIgnore]
        public string CleanWhilePrinting
        {
            get
            {
                // When cleaning is off, the result is "0,0". Cleaning with no interval gives
                // "-1,0". An interval of 10 at level 2 gives "10,120", because the level is
                // multiplied by 60.
                return !UseCleanWhilePrinting ? "0,0" : (!CleanIntervalActive ? "-1,0" : CleanInterval.ToString() + "," + (CleanLevel * 60).ToString());
            }
        }
    }

}
