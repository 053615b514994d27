/*
 * Page hardware settings for a device with a heater: they hold a drying-feed choice and map it to
 * a text setting that XML serialization skips.
 */
using QUARORIO.PrnShared.Roland.Api;
using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Roland.CpAction
{
    public class RlCpPrintJobPageHwSettingsWithHeatingDevice : RlCpPrintJobPageHwSettingsBase
    {
        private RlDryingFeedEnum _dyingFeed;

        public RlDryingFeedEnum DryingFeed
        {
            get { return _dyingFeed; }
            set { _dyingFeed = value; }
        }

        [XmlIgnore]
        public string DryingFeedSettings
        {
            get
            {
                // Default gives "PANEL" and On gives "130". Every other value, including an
                // undefined value cast to the enum, gives "0".
                switch (DryingFeed)
                {
                    case RlDryingFeedEnum.Default:
                        return "PANEL";
                    case RlDryingFeedEnum.On:
                        return "130";
                    default:
                        return "0";
                }
            }
        }
    }
}
