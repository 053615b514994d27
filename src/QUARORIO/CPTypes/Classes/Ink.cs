using System;

namespace QUARORIO.CPTypes.Classes
{
    [global::System.Serializable]
    public class Ink
    {
        /// <summary>
        /// default constructor
        /// </summary>
        public Ink()
        {
        }

        /// <summary>
        /// src must not be null. The fields are value types and strings, so later changes to src do
        /// not reach this copy.
        /// </summary>
        public Ink(Ink src)
        {
            _channelId = src.ChannelId;
            _channelName = src.ChannelName;
            _colorName = src.ColorName;
            _tint = src.Tint;
        }

        private Guid _channelId;
        private float _tint;
        private string _channelName;
        private string _colorName;

        /// <summary>
        /// ID of the associated separation channel
        /// </summary>
        public Guid ChannelId
        {
            get { return _channelId; }
            set { _channelId = value; }

        }

        /// <summary>
        /// For status channels Tint denotes value of Halftoning:
        /// TRUE stands for Halftoned, FALSE - for Continuous
        /// </summary>
        public float Tint
        {
            get { return _tint; }
            set { _tint = value; }
        }

        /// <summary>
        /// Name of the ink from the target device device
        /// </summary>
        public string ColorName
        {
            get { return _colorName; }
            set { _colorName = value; }
        }

        public string ChannelName
        {
            get { return _channelName; }
            set { _channelName = value; }
        }
    }
}
