/*
 * Holds a Mutoh job's advanced paper settings: print heater and dryer modes plus their
 * temperatures. Each is stored under its own node name through QUARORIOXmlSerializeProperty.
 * PrintHeaterStr and DryerStr turn a mode into the string the printer receives: Default gives
 * "PANEL", Off gives "OFF", and any other mode gives the degree value. HeaterTemperature joins the
 * two strings. The copy constructor builds the base from the source and then copies the four
 * heater fields through CopyFrom.
 */
using System.Text;
using QUARORIO.PrnShared.Mutoh.Api;
using QUARORIO.Tools.XML;

namespace QUARORIO.PrnShared.Mutoh.CpAction
{
    public class MutohCpAdvancedPaperProperties : QUARORIO.PrnShared.Common.CpAction.CpAdvancedPaper, QUARORIO.PrnShared.Mutoh.Api.IMutohCpAdvancedPaperProperties
    {

        private Api.MutohHeaterMode _printHeaterMode;
        private Api.MutohHeaterMode _dryerMode;
        /// <summary>
        /// A new instance uses 35 degrees for the heater and 45 for the dryer until it is copied or
        /// set.
        /// </summary>
        private int _heaterTempDegree = 35;
        private int _dryerTempDegree = 45;

        public MutohCpAdvancedPaperProperties() : base()
        {
        }

        public MutohCpAdvancedPaperProperties(IMutohCpAdvancedPaperProperties paper)
            : base(paper)
        {
            // CopyFrom also calls base.CopyFrom, so base values are applied through this call as
            // well as through the base constructor.
            CopyFrom(paper);
        }

        [QUARORIOXmlSerializeProperty(NodeName = "PrintHeaterMode")]
        public Api.MutohHeaterMode PrintHeaterMode
        {
            get { return _printHeaterMode; }
            set { _printHeaterMode = value; }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "PrintHeaterTemperatureDegree")]
        public int PrintHeaterTemperatureDegree
        {
            get { return _heaterTempDegree; }
            set { _heaterTempDegree = value; }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "DryerMode")]
        public Api.MutohHeaterMode DryerMode
        {
            get { return _dryerMode; }
            set { _dryerMode = value; }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "DryerTemperatureDegree")]
        public int DryerTemperatureDegree
        {
            get { return _dryerTempDegree; }
            set { _dryerTempDegree = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string PrintHeaterStr
        {
            get
            {
                StringBuilder ret = new StringBuilder();
                // For example, Default gives "PANEL", and Custom at 50 degrees gives "50".
                switch (PrintHeaterMode)
                {
                    case Api.MutohHeaterMode.Default:
                        ret.Append("PANEL");
                        break;
                    case Api.MutohHeaterMode.Off:
                        ret.Append("OFF");
                        break;
                    // This branch covers every mode other than Default and Off, Custom included.
                    // The temperature is appended as a number.
                    default:
                        ret.Append(PrintHeaterTemperatureDegree);
                        break;
                }

                return ret.ToString();
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string DryerStr
        {
            get
            {
                StringBuilder ret = new StringBuilder();
                // The same mapping as PrintHeaterStr, applied to the dryer mode and temperature.
                switch (DryerMode)
                {
                    case Api.MutohHeaterMode.Default:
                        ret.Append("PANEL");
                        break;
                    case Api.MutohHeaterMode.Off:
                        ret.Append("OFF");
                        break;
                    default:
                        ret.Append(DryerTemperatureDegree);
                        break;
                }

                return ret.ToString();
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string HeaterTemperature
        {
            get
            {
                // For example, a Default heater with the dryer Off gives "PANEL,OFF".
                return string.Format("{0},{1}", PrintHeaterStr, DryerStr);
            }
        }

        protected void CopyFrom(IMutohCpAdvancedPaperProperties paper)
        {
            base.CopyFrom(paper);
            // base.CopyFrom has already run with the argument. A null paper leaves the four heater
            // values unchanged.
            if (paper != null)
            {
                PrintHeaterMode = paper.PrintHeaterMode;
                PrintHeaterTemperatureDegree = paper.PrintHeaterTemperatureDegree;
                DryerMode = paper.DryerMode;
                DryerTemperatureDegree = paper.DryerTemperatureDegree;
            }

        }

    }
}
