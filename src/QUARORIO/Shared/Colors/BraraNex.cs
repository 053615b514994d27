using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;

namespace QUARORIO.Shared.Colors
{
    /// <summary>
    /// Base of the colour classes: the channel values of one colour, keyed by the
    /// ColorSpaceComponents labels of its colour space (by wavelength or position for a spectrum).
    /// </summary>
    public abstract class BraraNex : IColor
    {
        private readonly Dictionary<string, double> _values = new Dictionary<string, double>(StringComparer.Ordinal);
        private readonly HashSet<string> _setChannels = new HashSet<string>(StringComparer.Ordinal);
        private readonly ReadOnlyCollection<string> _channels;
        private Color? _forcedColor;

        /// <summary>
        /// All channels start at 0 and count as not set.
        /// </summary>
        protected BraraNex(string name, IList<string> channels)
        {
            Name = name;
            _channels = new ReadOnlyCollection<string>(new List<string>(channels));
            foreach (string channel in _channels)
            {
                _values.Add(channel, 0);
            }
        }

        public string Name { get; set; }

        /// <summary>
        /// The screen colour (sRGB), unless one was forced by OverrideColorRGB.
        /// </summary>
        public Color Color
        {
            get { return _forcedColor ?? ComputeColor(); }
        }

        public IList<string> Channels
        {
            get { return _channels; }
        }

        /// <summary>
        /// A label that is no channel of this colour space throws KeyNotFoundException.
        /// </summary>
        public double this[string chanel]
        {
            get { return _values[chanel]; }
            set
            {
                if (!_values.ContainsKey(chanel))
                {
                    throw new KeyNotFoundException("Channel '" + chanel + "' is not part of " + Name + ".");
                }
                _values[chanel] = value;
                _setChannels.Add(chanel);
            }
        }

        public bool HasValue(string chanel)
        {
            return _setChannels.Contains(chanel);
        }

        public void OverrideColorRGB(Color forcedColor)
        {
            _forcedColor = forcedColor;
        }

        /// <summary>
        /// The colour as CIE XYZ (D50, Y of the white 100).
        /// </summary>
        internal abstract BraraNexXYZ ToXyz();

        protected virtual Color ComputeColor()
        {
            return BraraNexConverter.ConvertXyz2Rgb(ToXyz());
        }

        /// <summary>
        /// Equal when of the same class with the same channels and values.
        /// </summary>
        public override bool Equals(object obj)
        {
            BraraNex other = obj as BraraNex;
            if (other == null || other.GetType() != GetType() || other._channels.Count != _channels.Count)
            {
                return false;
            }
            for (int i = 0; i < _channels.Count; i++)
            {
                if (other._channels[i] != _channels[i] || other._values[_channels[i]] != _values[_channels[i]])
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            return GetType().GetHashCode() ^ _channels.Count;
        }
    }
}
