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

        public string LayerName { get; set; }

        /// <summary>
        /// Position of the layer in the print order; 0 is the main layer.
        /// </summary>
        public int LayerOrder { get; set; }

        public Guid LayerID { get; set; }

        /// <summary>
        /// True when this value carries the given ink, compared exactly.
        /// </summary>
        public bool HasInk(string ink)
        {
            return Ink == ink;
        }

        public override ColorVal Clone()
        {
            ColorValForLayer copy = new ColorValForLayer(ChType, ChannelValue);
            copy.SpotcolorName = SpotcolorName;
            copy.Ink = Ink;
            copy.LayerName = LayerName;
            copy.LayerOrder = LayerOrder;
            copy.LayerID = LayerID;
            return copy;
        }
    }
}
