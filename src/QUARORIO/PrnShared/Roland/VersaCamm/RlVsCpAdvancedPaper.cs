/*
 * Advanced paper settings with a print heater and a dryer, each held as a mode plus a temperature
 * in degrees. The mode decides whether each string form is PANEL, OFF or the temperature, and
 * HeaterTemperature joins the two strings with a comma. The copy constructor and CopyFrom take all
 * four values from any IRlCpAdvancedPaperProperties after the base class copies its own part.
 */
using System.Text;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Roland.Api.VersaCamm;
using QUARORIO.PrnShared.Roland.CpAction;
using QUARORIO.PrnShared.Api;
using QUARORIO.Tools.XML;
using QUARORIO.CPTypes.Printer;

namespace QUARORIO.PrnShared.Roland.VersaCamm
{
    /// <summary>
    /// Specific class for Roland Versacamm. Versacamm advanced paper has PrintHeaterMode, PrintHeaterTemperatureDegree, DryerMode and DryerTemperatureDegree
    /// </summary>
    public class RlVsCpAdvancedPaper : RlCpAdvancedPaper, IRlCpAdvancedPaperProperties
    {
        private RlHeaterMode _printHeaterMode;
        /// <summary>
        /// Temperatures default to 35 for the heater and 45 for the dryer; both modes start at the
        /// enum's zero value.
        /// </summary>
        private int _heaterTempDegree = 35;
        private RlHeaterMode _dryerMode;
        private int _dryerTempDegree = 45;

        public RlVsCpAdvancedPaper() : base() { }
        public RlVsCpAdvancedPaper(IRlCpAdvancedPaperProperties paper) : base(paper)
        {
            // The four heater and dryer values are copied after the base constructor has run with
            // the same source.
            CopyFrom(paper);
        }

        #region Properties
        [QUARORIOXmlSerializeProperty(NodeName = "PrintHeaterMode")]
        public RlHeaterMode PrintHeaterMode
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
        public RlHeaterMode DryerMode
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
        
        [XmlIgnore]
        public string PrintHeaterStr
        {
            get
            {
                var attrib = new StringBuilder();
                // Default gives "PANEL" and Off gives "OFF". Any other mode writes the
                // temperature, so such a mode at 35 degrees gives "35".
                switch (PrintHeaterMode)
                {
                    case RlHeaterMode.Default:
                        attrib.Append("PANEL");
                        break;
                    case RlHeaterMode.Off:
                        attrib.Append("OFF");
                        break;
                    default:
                        attrib.Append(PrintHeaterTemperatureDegree);
                        break;
                }
                return attrib.ToString();
            }
        }

        [XmlIgnore]
        public string DryerStr
        {
            get
            {
                var attrib = new StringBuilder();
                // Same mapping as PrintHeaterStr, applied to DryerMode and DryerTemperatureDegree.
                switch (DryerMode)
                {
                    case RlHeaterMode.Default:
                        attrib.Append("PANEL");
                        break;
                    case RlHeaterMode.Off:
                        attrib.Append("OFF");
                        break;
                    default:
                        attrib.Append(DryerTemperatureDegree);
                        break;
                }
                return attrib.ToString();
            }
        }

        [XmlIgnore]
        public string HeaterTemperature
        {
            get
            {
                // For example, print heater Off with the dryer at 45 degrees gives "OFF,45".
                return string.Format("{0},{1}", PrintHeaterStr, DryerStr);
            }
        }
        #endregion

        protected void CopyFrom(IRlCpAdvancedPaperProperties paper)
        {
            base.CopyFrom(paper);
            // A null source leaves all four values unchanged, although base.CopyFrom is still
            // called with null first.
            if (paper != null)
            {
                IRlCpAdvancedPaperProperties vsPaper = paper;
                PrintHeaterMode = vsPaper.PrintHeaterMode;
                PrintHeaterTemperatureDegree = vsPaper.PrintHeaterTemperatureDegree;
                DryerMode = vsPaper.DryerMode;
                DryerTemperatureDegree = vsPaper.DryerTemperatureDegree;
            }
        }
    }
}
