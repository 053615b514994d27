/*
 * Media settings for this printer family, serialized under the root element Paper in its own XML
 * namespace. It adds four string settings to the inherited Paper and stores each value as given,
 * with no parsing or range check.
 */
using System.Xml.Serialization;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Printer;
using System.Xml.Schema;
using QUARORIO.Tools.XML;

namespace QUARORIO.PrnShared.Roland
{
    [XmlRoot(ElementName = "Paper", Namespace = "Roland")]
    public class RlPaperBase : Paper
    {
        /// <summary>
        /// All four fields start as null and stay null until a setter or the XML serializer assigns
        /// them.
        /// </summary>
        private string _calibration;
        private string _printingVacuumPower;
        private string _headHeight;
        private string _feedSpeed;

        public virtual string Calibration
        {
            get
            {
                return _calibration;
            }
            set
            {
                _calibration = value;
            }
        }

        public virtual string PrintingVacuumPower
        {
            get
            {
                return _printingVacuumPower;
            }
            set
            {
                _printingVacuumPower = value;
            }
        }

        public virtual string HeadHeight
        {
            get
            {
                return _headHeight;
            }
            set
            {
                _headHeight = value;
            }
        }

        public virtual string FeedSpeed
        {
            get
            {
                return _feedSpeed;
            }
            set
            {
                _feedSpeed = value;
            }
        }

    }
}
