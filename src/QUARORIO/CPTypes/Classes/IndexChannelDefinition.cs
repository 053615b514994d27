using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using QUARORIO.CPTypes.Interfaces;

namespace QUARORIO.CPTypes.Classes
{
    /// <summary>
    /// Serialized with the root element name IndexChannel.
    /// </summary>
    [global::System.Serializable]
    [global::System.Xml.Serialization.XmlRootAttribute("IndexChannel")]
    public class IndexChannelDefinition : IIndexChannelDefinition
    {
        /// <summary>
        /// Collection of channel index objects
        /// </summary>
        private List<ChannelIndex> _channelIndexes;
        /// <summary>
        /// Internal storage for the physical channel about which the current channel index object stores iinformation
        /// </summary>
        private int _patchIndexChannel;
        /// <summary>
        /// Private position from optical measure
        /// </summary>
        private int _rows;

        /// <summary>
        /// Construction of the object
        /// </summary>
        public IndexChannelDefinition()
        {
            _channelIndexes = new List<ChannelIndex>();
        }

        /// <summary>
        /// Construction of the object from another one
        /// </summary>
        /// <param name="source">Source object to be copied in the current instance</param>
        public IndexChannelDefinition(IIndexChannelDefinition source)
        {
            //create the members list
            _channelIndexes = new List<ChannelIndex>();

            //offset patch index
            _patchIndexChannel = source.Number;
            // source must not be null, and neither may its ChannelIndexes.
            _rows = source.Rows;

            // Each entry goes through the ChannelIndex copy constructor into a new list, so the
            // two objects never share a list.
            foreach (ChannelIndex ci in source.ChannelIndexes)
            {
                ChannelIndex dci = new ChannelIndex(ci);
                _channelIndexes.Add(dci);
            }
        }

        /// <summary>
        /// Physical channel index
        /// </summary>
        public int Number
        {
            get { return _patchIndexChannel; }
            set { _patchIndexChannel = value; }
        }

        /// <summary>
        /// Position of the strip on the optical measure
        /// </summary>
        public int Rows
        {
            get { return _rows; }
            set { _rows = value; }
        }

        /// <summary>
        /// Gets the list of channel index objects
        /// </summary>
        [XmlArray("ChannelIndexes")]
        public List<ChannelIndex> ChannelIndexes
        {
            get
            {
                return _channelIndexes;
            }
            // Assigning null leaves ChannelIndexes null; no empty list is put back.
            set { _channelIndexes = value; }
        }
    }
}
