using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QUARORIO.CPTypes.Classes
{
    /// <summary>
    /// Class that holds the information about a channel in the Db2 Architecture
    /// </summary>
    [Serializable]
    public class ChannelIndex
    {
        private String _name;
        private List<Ink> _inks;

        /// <summary>
        /// Constructor used in serialization
        /// </summary>
        public ChannelIndex()
        {
            // Inks starts as an empty list, not null.
            _inks = new List<Ink>();
        }
        /// <summary>
        /// Constructor used for copies of the class
        /// </summary>
        /// <param name="src">Class to copy from</param>
        public ChannelIndex(ChannelIndex src)
        {
            // The copy gets its own list, with each ink built through new Ink(ink). Adding or
            // removing inks on the copy leaves the source list untouched, and a null or empty
            // source list yields an empty list.
            _name = src.Name;

            _inks = new List<Ink>();
            if (src.Inks != null && src.Inks.Count > 0)
            {
                foreach (Ink ink in src.Inks)
                {
                    Ink ink2 = new Ink(ink);
                    _inks.Add(ink2);
                }
            }
        }
        /// <summary>
        /// Get / Set of the name of the channel
        /// </summary>
        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// Get / Set of the list of inks that build up the channel 
        /// This is a list as special tones are build by combining different inks
        /// </summary>
        [XmlArray("Inks")]
        public List<Ink> Inks
        {
            get { return _inks; }
            // The setter accepts null, so Inks can be null after assignment despite both
            // constructors.
            set { _inks = value; }
        }
    }
}
