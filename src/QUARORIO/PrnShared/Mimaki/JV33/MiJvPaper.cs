/*
 * Adds JV media settings (fan, heaters, feed, standby and off times) to the shared Paper as plain
 * public fields, which XmlSerializer reads and writes as child elements named after each field.
 */
using System.Xml.Serialization;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Mimaki.JV33
{
    [XmlRoot(ElementName = "Paper", Namespace = "Mimaki")]
    public class MiJvPaper : Paper
    {
        public sbyte AbsorptionFan;
        public bool HeaterOn;
        public bool FeedSettingsOn;
        public sbyte MediaFeedSpeed;
        public sbyte MediaFeedMethod;
        public sbyte PreHeater;
        public sbyte PrintHeater;
        public sbyte PostHeater;
        public sbyte StandByTime;
        public sbyte OffTime;
    }
}
