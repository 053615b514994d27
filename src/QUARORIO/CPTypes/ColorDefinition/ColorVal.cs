using System;
using System.Xml.Serialization;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.CPTypes.ColorDefinition
{
    /// <summary>
    /// The value of one channel of a colour definition. Stored in XML as a ColorVal element with
    /// the child elements ColorType (the channel) and value.
    /// </summary>
    [Serializable]
    public class ColorVal
    {
        public ColorVal()
        {
        }

        public ColorVal(ChannelType chType, double channelValue)
        {
            ChType = chType;
            ChannelValue = channelValue;
        }

        [XmlElement("ColorType")]
        public ChannelType ChType { get; set; }

        [XmlElement("value")]
        public double ChannelValue { get; set; }

        public string SpotcolorName { get; set; }

        public virtual ColorVal Clone()
        {
            ColorVal copy = new ColorVal(ChType, ChannelValue);
            copy.SpotcolorName = SpotcolorName;
            return copy;
        }
    }
}
