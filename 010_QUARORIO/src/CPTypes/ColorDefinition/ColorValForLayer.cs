using System;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.CPTypes.ColorDefinition
{
    /// <summary>
    /// A channel value that also names the ink of a print layer (for example "devu::white").
    /// </summary>
    [Serializable]
    public class ColorValForLayer : ColorVal
    {
        public ColorValForLayer()
        {
        }

        public ColorValForLayer(ChannelType chType, double channelValue) : base(chType, channelValue)
        {
        }

        public string Ink { get; set; }

        public override ColorVal Clone()
        {
            ColorValForLayer copy = new ColorValForLayer(ChType, ChannelValue);
            copy.SpotcolorName = SpotcolorName;
            copy.Ink = Ink;
            return copy;
        }
    }
}
