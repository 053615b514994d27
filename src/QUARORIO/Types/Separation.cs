/*
 * Syncable separation settings: a list of separation pattern GUIDs, a flag and count for file
 * separation, and a timeout that defaults to 60. The copy constructor adds each source GUID to
 * this instance's own list, so the two lists stay independent.
 */
using QUARORIO.CP.Proxy;
using System;
using System.Xml.Serialization;
using QUARORIO.Tools.XML;
using System.Collections.Generic;

namespace QUARORIO.Types
{
    [Serializable, System.Runtime.InteropServices.ComVisible(false)]
    public sealed class Separation : SyncItemBase, ISeparation
    {
        private bool _separationCountInUse;
        private int _fileSeparationCount;
        private List<Guid> _SeparationPatternCollection = new List<Guid>();
        private int _SeparationTimeout = 60;

        public Separation()
        {
        }

		/// <summary>
		/// <para>Copy constructor.</para>
		/// <para>Performs a 'Deep' copy on 
		/// <see cref="ISeparation"/> source.</para>
		/// </summary>
		/// <param name="source">Valid instance of 
		/// separation class.</param>
		public Separation(ISeparation source) : this()
		{
			//serializing
			foreach (Guid guid in source.SeparationPatternCollection)
			{
				// Appending to this object's fresh list, instead of assigning the source list,
				// keeps later edits to either list from reaching the other; duplicates in the
				// source are kept as they are.
				SeparationPatternCollection.Add(guid);
			}
			SeparationCountInUse = source.SeparationCountInUse;
			FileSeparationCount = source.FileSeparationCount;
			SeparationTimeout = source.SeparationTimeout;
		}

        /// <summary>
        /// XmlSerializer writes the list as a SeparationPatternCollection element with one
        /// SeparationPattern child per GUID, in list order.
        /// </summary>
        [XmlArray("SeparationPatternCollection")]
        [XmlArrayItem("SeparationPattern")]
        public List<Guid> SeparationPatternCollection
        {
            get { return _SeparationPatternCollection; }
            set { _SeparationPatternCollection = value; }
        }

        public bool SeparationCountInUse
        {
            get { return _separationCountInUse; }
            set { _separationCountInUse = value; }
        }
        
        public Int32 FileSeparationCount
        {
            get { return _fileSeparationCount; }
            set
            {
                _fileSeparationCount = value;
            }
        }
        
        public Int32 SeparationTimeout
        {
            get { return _SeparationTimeout; }
            set { _SeparationTimeout = value; }
        }
    }
}
