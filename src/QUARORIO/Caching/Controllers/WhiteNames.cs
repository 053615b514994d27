/*
 * Holds an XML-serializable list of names that starts with the single default "White". CompareTo
 * reports whether another WhiteNames holds the same names, and AfterDeserialization removes
 * repeated names once loading has finished.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using QUARORIO.Util.Interfaces;
using System.Runtime.InteropServices;

namespace QUARORIO.Caching.Controllers
{
    [System.Serializable]
    [ComVisible(false)]
    public class WhiteNames : ISerializeEventProvider
    {
        private readonly string _defaultNameNoLocalization = "White";

        private List<string> _whiteNamesCollection = new List<string>();

        /// <summary>
        /// Seeds the list through the property, adding the default only if it is not already
        /// present.
        /// </summary>
        public WhiteNames()
        {
            List<string> defaultWhiteNames = new List<string>();

            defaultWhiteNames.Add(_defaultNameNoLocalization);

            foreach (string whiteName in defaultWhiteNames)
            {
                if (!WhiteNamesCollection.Contains(whiteName))
                {
                    WhiteNamesCollection.Add(whiteName);
                }
            }
        }

        [XmlArray("WhiteNamesCollection")]
        [XmlArrayItem("WhiteName")]
        public List<string> WhiteNamesCollection
        {
            get
            {
                return _whiteNamesCollection;
            }
            set
            {
                _whiteNamesCollection = value;
            }
        }

        /// <summary>
        /// Returns -1 when the counts differ, 1 when a name from the other collection is missing
        /// from this one, and 0 otherwise, so it tests for equality rather than ordering. For
        /// example, [White] against [White, Weiss] gives -1, and [White] against [Weiss] gives 1.
        /// </summary>
        public virtual int CompareTo(object obj)
        {
            WhiteNames nameCollection = obj as WhiteNames;

            if (nameCollection.WhiteNamesCollection.Count != WhiteNamesCollection.Count)
            {
                return -1;
            }

            foreach (string name in nameCollection.WhiteNamesCollection)
            {
                if (!WhiteNamesCollection.Contains(name))
                {
                    // not one of the names equal, different collections
                    return 1;
                }
            }

            return 0;
        }

        #region ISerializeEventProvider Members

        public void BeforeSerialization()
        {
          
        }

        public void AfterSerialization()
        {
          
        }

        /// <summary>
        /// Keeps the first occurrence of each name in its original order, using case-sensitive
        /// List.Contains. For example, [White, Cyan, White] becomes [White, Cyan], while White and
        /// white both stay.
        /// </summary>
        public void AfterDeserialization()
        {
            // There's no need to support duplicates in the list
            List<string> cleanedList = new List<string>();

            foreach (string name in this._whiteNamesCollection)
            {
                if (!cleanedList.Contains(name))
                {
                    cleanedList.Add(name);
                }
            }

            this._whiteNamesCollection = cleanedList;
        }

        #endregion
    }
}
