/*
 * Holds three lists of strings (whole names, prefixes and appendixes to ignore) that XmlSerializer
 * writes as named arrays, and compares two filters by their contents. The copy constructor and
 * AfterDeserialization each rebuild the lists without repeated entries, so a filter that came
 * through either path holds each string once. CompareTo treats the three lists as unordered sets
 * and tells only "same" (0) from "different" (nonzero). Hotfolder keeps one of these as its Filter
 * and copies it through the copy constructor.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using QUARORIO.Util.Interfaces;

namespace QUARORIO.Workflow
{
    [Serializable]
    [ComVisible(false)]
    public class FileFilter : CP.Proxy.SyncItemBase, IFileFilter, IComparable, ISerializeEventProvider
    {
        /// <summary>
        /// All three fields start as empty lists, so the getters return a non-null list unless a
        /// setter has stored null.
        /// </summary>
        private List<string> _nameIgnoreFilters = new List<string>();
        private List<string> _prefixIgnoreFilters = new List<string>();
        private List<string> _appendixIgnoreFilters = new List<string>();
        #region IFileFilter Members

        public FileFilter()
        {
        }

        /// <summary>
        /// Copies entries into this instance's own lists and skips any already present, so a source
        /// list ["a","a","b"] becomes ["a","b"]. Adding to or removing from the copy afterwards
        /// leaves the source lists unchanged.
        /// </summary>
        public FileFilter(IFileFilter source): this()
        {
            foreach (string ignore in source.NameIgnoreFilters)
            {
                if (!(this.NameIgnoreFilters.Contains(ignore)))
                {
                    this.NameIgnoreFilters.Add(ignore);
                }
            }

            foreach (string ignore in source.PrefixIgnoreFilters)
            {
                if (!(PrefixIgnoreFilters.Contains(ignore)))
                {
                    PrefixIgnoreFilters.Add(ignore);
                }
            }

            foreach (string ignore in source.AppendixIgnoreFilters)
            {
                if (!(AppendixIgnoreFilters.Contains(ignore)))
                {
                    AppendixIgnoreFilters.Add(ignore);
                }
            }
        }

        /// <summary>
        /// XmlArray/XmlArrayItem set the XML shape to a NameIgnoreFilters element holding
        /// NameIgnoreFilter items. The setter swaps in a whole list as given, so that list may hold
        /// repeats until AfterDeserialization runs.
        /// </summary>
        [XmlArray("NameIgnoreFilters")]
        [XmlArrayItem("NameIgnoreFilter")]
        public List<string> NameIgnoreFilters
        {
            get
            {
                return _nameIgnoreFilters;
            }

            set
            {
                _nameIgnoreFilters = value;
            }

        }

        [XmlArray("PrefixIgnoreFilters")]
        [XmlArrayItem("PrefixIgnoreFilter")]
        public List<string> PrefixIgnoreFilters
        {
            get
            {
                return _prefixIgnoreFilters;
            }

            set
            {
                _prefixIgnoreFilters = value;
            }

        }

        [XmlArray("AppendixIgnoreFilters")]
        [XmlArrayItem("AppendixIgnoreFilter")]
        public List<string> AppendixIgnoreFilters
        {
            get
            {
                return _appendixIgnoreFilters;
            }

            set
            {
                _appendixIgnoreFilters = value;
            }
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Returns -1 when any list length differs, 1 when an entry of obj's list is missing here,
        /// and 0 otherwise. For example, this {a,b} against obj {b,a} gives 0, while obj {a,c}
        /// gives 1. When both sides are free of repeats, equal lengths plus every entry found means
        /// the same set, and order is ignored. obj is cast with as, so it has to implement
        /// IFileFilter.
        /// </summary>
        public virtual int CompareTo(object obj)
        {
            IFileFilter comparer = obj as IFileFilter;

            if (comparer.NameIgnoreFilters.Count != this.NameIgnoreFilters.Count ||
                comparer.PrefixIgnoreFilters.Count != PrefixIgnoreFilters.Count ||
                comparer.AppendixIgnoreFilters.Count != AppendixIgnoreFilters.Count)
            {
                return -1;
            }


            foreach (string item in comparer.NameIgnoreFilters)
            {
                if (!(this.NameIgnoreFilters.Contains(item)))
                {
                    return 1;
                }
            }

            foreach (string item in comparer.PrefixIgnoreFilters)
            {
                if (!(PrefixIgnoreFilters.Contains(item)))
                {
                    return 1;
                }
            }

            foreach (string item in comparer.AppendixIgnoreFilters)
            {
                if (!(AppendixIgnoreFilters.Contains(item)))
                {
                    return 1;
                }
            }

            return 0;

        }

        #endregion

        #region ISerializeEventProvider Members

        /// <summary>
        /// Empty hook. Among the ISerializeEventProvider methods, only AfterDeserialization does
        /// any work.
        /// </summary>
        public void BeforeSerialization()
        {
            // no implementation
        }

        public void AfterSerialization()
        {
            // no implementation
        }

        /// <summary>
        /// Rebuilds each list, keeping the first occurrence of every string in its original order
        /// (so [x,y,x] becomes [x,y]), then swaps the new lists in. List.Contains uses ordinal
        /// string equality, so "A" and "a" both stay.
        /// </summary>
        public void AfterDeserialization()
        {
            /* Remove duplicate entries from the lists original lists */
            List<string> names = new List<string>();
            List<string> prefixes = new List<string>();
            List<string> appendixes = new List<string>();

            foreach (string item in _nameIgnoreFilters)
            {
                if (!names.Contains(item))
                {
                    names.Add(item);
                }
            }

            foreach (string item in _prefixIgnoreFilters)
            {
                if (!prefixes.Contains(item))
                {
                    prefixes.Add(item);
                }
            }

            foreach (string item in _appendixIgnoreFilters)
            {
                if (!appendixes.Contains(item))
                {
                    appendixes.Add(item);
                }
            }

            // The fields now point at new list objects, so a reference to an old list taken
            // earlier no longer reflects this filter.
            _nameIgnoreFilters = names;
            _prefixIgnoreFilters = prefixes;
            _appendixIgnoreFilters = appendixes;
        }

        #endregion
    }
}
