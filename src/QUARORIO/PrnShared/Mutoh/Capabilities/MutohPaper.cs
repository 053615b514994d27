/*
 * Holds Mutoh paper settings read from XML as raw strings. Heater and Dryer are also interpreted:
 * an integer string means Custom at that temperature, exactly "OFF" means Off, and anything else,
 * null included, means Default. In the non-custom cases the temperature falls back to 30 for the
 * heater and 45 for the dryer. HeaterTemperature joins the two raw strings.
 */
using System.Xml.Serialization;
using QUARORIO.PrnShared.Mutoh.Api;

namespace QUARORIO.PrnShared.Mutoh.Capabilities
{
    [XmlRoot(ElementName = "Paper", Namespace = "MutohVJ")]
    public class MutohPaper : global::QUARORIO.PrnShared.Printer.Paper
    {
        private string _heater;
        private string _dryer;
        private string _calibration;
        private string _printingVacuumPower;
        private string _headHeight;
        private string _feedSpeed;

        public string Heater
        {
            get { return _heater; }
            set { _heater = value; }
        }

        [XmlIgnore]
        public MutohHeaterMode PrintHeaterMode
        {
            get
            {
                int tempIfInteger;

                // For example, "50" gives Custom, "OFF" gives Off, and "PANEL" or null gives
                // Default. The comparison is case-sensitive, so "off" gives Default.
                return int.TryParse(_heater, out tempIfInteger) ? MutohHeaterMode.Custom :
                    _heater == "OFF" ? MutohHeaterMode.Off : MutohHeaterMode.Default;
            }
        }

        [XmlIgnore]
        public int PrintHeaterTemperature
        {
            // int.Parse runs only after PrintHeaterMode has confirmed that TryParse succeeds. "50"
            // gives 50, and "OFF" gives 30.
            get { return PrintHeaterMode == MutohHeaterMode.Custom ? int.Parse(_heater) : 30; }
        }

        public string Dryer
        {
            get { return _dryer; }
            set { _dryer = value; }
        }

        [XmlIgnore]
        public MutohHeaterMode DryerMode
        {
            get
            {
                int tempIfInteger;

                return int.TryParse(_dryer, out tempIfInteger) ? MutohHeaterMode.Custom :
                    _dryer == "OFF" ? MutohHeaterMode.Off : MutohHeaterMode.Default;
            }
        }

        [XmlIgnore]
        public int DryerTemperature
        {
            // The same rule as the heater, with a fallback of 45. A null dryer gives 45.
            get { return DryerMode == MutohHeaterMode.Custom ? int.Parse(_dryer) : 45; }
        }

        [XmlIgnore]
        public string HeaterTemperature
        {
            // Uses the raw strings, not the interpreted modes. Heater "50" with a null Dryer gives
            // "50,".
            get { return string.Format("{0},{1}", Heater, Dryer); }
        }

        public virtual string Calibration
        {
            get { return _calibration; }
            set { _calibration = value; }
        }

        public virtual string PrintingVacuumPower 
        {
            get { return _printingVacuumPower; }
            set { _printingVacuumPower = value; }
        }

        public virtual string HeadHeight
        {
            get { return _headHeight; }
            set { _headHeight = value; }
        }

        public virtual string FeedSpeed
        {
            get { return _feedSpeed; }
            set { _feedSpeed = value; }
        }
    }
}
