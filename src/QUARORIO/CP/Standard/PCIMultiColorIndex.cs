using System.Collections.Generic;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.ColorDefinition;

namespace QUARORIO.CP.Standard
{
    /// <summary>
    /// The ink values of one patch: the process channels by channel type and any further channels
    /// (Channel_5 to Channel_8 or spot channels) by type and name, in the order they were set.
    /// </summary>
    public class PCIMultiColorIndex
    {
        private readonly List<ColorVal> _inkValues = new List<ColorVal>();

        public IList<ColorVal> InkValues
        {
            get
            {
                return _inkValues;
            }
        }

        public double Cyan
        {
            get { return GetInkValue(ChannelType.Cyan); }
            set { SetInkValue(ChannelType.Cyan, value); }
        }

        public double Magenta
        {
            get { return GetInkValue(ChannelType.Magenta); }
            set { SetInkValue(ChannelType.Magenta, value); }
        }

        public double Yellow
        {
            get { return GetInkValue(ChannelType.Yellow); }
            set { SetInkValue(ChannelType.Yellow, value); }
        }

        public double Black
        {
            get { return GetInkValue(ChannelType.Black); }
            set { SetInkValue(ChannelType.Black, value); }
        }

        /// <summary>
        /// Sets the value of an unnamed channel; a second call for the same type replaces it.
        /// </summary>
        public void SetInkValue(ChannelType type, double value)
        {
            SetInkValue(type, null, value);
        }

        /// <summary>
        /// Sets the value of a named channel; the name tells apart several channels of one type.
        /// </summary>
        public void SetInkValue(ChannelType type, string name, double value)
        {
            ColorVal colorVal = Find(type, name);
            if (colorVal == null)
            {
                colorVal = new ColorVal(type, value);
                colorVal.SpotcolorName = name;
                _inkValues.Add(colorVal);
            }
            else
            {
                colorVal.ChannelValue = value;
            }
        }

        /// <summary>
        /// 0 for a channel that was never set.
        /// </summary>
        public double GetInkValue(ChannelType type)
        {
            return GetInkValue(type, null);
        }

        public double GetInkValue(ChannelType type, string name)
        {
            ColorVal colorVal = Find(type, name);
            return colorVal == null ? 0d : colorVal.ChannelValue;
        }

        /// <summary>
        /// The number of named channels, i.e. the channels beyond C, M, Y and K.
        /// </summary>
        public int GetNumberOfAdditionalMultiChannels()
        {
            int count = 0;
            foreach (ColorVal colorVal in _inkValues)
            {
                if (!string.IsNullOrEmpty(colorVal.SpotcolorName))
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Equal when both hold the same channels with the same values, whatever the order.
        /// </summary>
        public override bool Equals(object obj)
        {
            PCIMultiColorIndex other = obj as PCIMultiColorIndex;
            if (other == null || other._inkValues.Count != _inkValues.Count)
            {
                return false;
            }

            foreach (ColorVal colorVal in _inkValues)
            {
                ColorVal otherVal = other.Find(colorVal.ChType, colorVal.SpotcolorName);
                if (otherVal == null || otherVal.ChannelValue != colorVal.ChannelValue)
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            foreach (ColorVal colorVal in _inkValues)
            {
                hash ^= colorVal.ChType.GetHashCode() ^ colorVal.ChannelValue.GetHashCode();
            }
            return hash;
        }

        private ColorVal Find(ChannelType type, string name)
        {
            foreach (ColorVal colorVal in _inkValues)
            {
                if (colorVal.ChType.Equals(type) && (string.IsNullOrEmpty(name) ? string.IsNullOrEmpty(colorVal.SpotcolorName) : colorVal.SpotcolorName == name))
                {
                    return colorVal;
                }
            }
            return null;
        }
    }
}
