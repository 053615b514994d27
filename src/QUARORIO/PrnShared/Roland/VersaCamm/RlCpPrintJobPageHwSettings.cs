/*
 * Print request that adds a drying-feed choice, kept as an enum for serialization.
 * DryingFeedSettings derives a string from that choice on each read and is excluded from XML.
 */
using System.Xml.Serialization;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Roland.Api.VersaCamm;
using QUARORIO.PrnShared.Roland.CpAction;
using QUARORIO.PrnShared.Roland.VersaCamm.Capabilities;
using QUARORIO.Tools.XML;

namespace QUARORIO.PrnShared.Roland.VersaCamm
{
    ///<summary>
    /// Roland Versacamm print request object
    /// Adds "Drying Feed" to the base request
    ///</summary>
    public class RlCpPrintJobPageHwSettings : RlCpPrintJobPageHwSettingsBase
    {
        private RlDryingFeedEnum _dyingFeed;

        #region Properties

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
                // Default maps to "PANEL", On to "100", and every other enum value, including an
                // unnamed one, to "0".
                switch (DryingFeed)
                {
                    case RlDryingFeedEnum.Default:
                        return "PANEL";
                    case RlDryingFeedEnum.On:
                        return "100";
                    default:
                        return "0";
                }
            }
        }

        #endregion
    }
}
