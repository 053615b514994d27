/*
 * Represents a filter choice in a combo box. Each choice holds an ID, its display text, a format
 * prefix into which the text is inserted, a filter type and optional raw filter text. The name
 * shown and compared is computed from the prefix and text and cannot be set. Three comparers
 * follow: one orders filter items by raw text, one orders any combo items by name then
 * description, and one orders tagged combo items by name.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.FilterEngine;

namespace QUARORIO.CP.Definitions
{
    public class FilterItem : IComboItem, IEquatable<IComboItem> {
        
        private Guid mID;
        private string mText;
        private string mPrefix;
        private FilterType mFilterType;

        private string _description;
        private object _tag;

        public string FilterText { get; set; }

        public FilterType FilterType
        {
            get
            {
                return this.mFilterType;
            }
        }

        public string Name
        {
            get
            {
                // The prefix is a format string that receives the text as {0}. A prefix of "{0}"
                // yields the text unchanged, while "Type: {0}" with text "Pdf" yields "Type: Pdf".
                // The prefix must be a valid format string, or reading Name throws a
                // FormatException.
                return string.Format(this.mPrefix, this.mText);
            }
            set
            {
                // Assignments are discarded, so Name changes only through the prefix and text, and
                // those are set only by the constructors.
                ;
            }
        }

        public Guid ID
        {
            get
            {
                return this.mID;
            }
            set
            {
                this.mID = value;
            }
        }

        public string Description {
            get
            {
                return this._description;
            }
            set
            {
                this._description = value;
            }
        }

        public FilterItem(Guid id, string text, string prefix, FilterType filterType)
            {
            this.mID = id;
            this.mText = text;
            this.mPrefix = prefix;
            this.mFilterType = filterType;
        }

        /// <summary>
        /// The "{0}" prefix makes Name equal to the plain text.
        /// </summary>
        public FilterItem(Guid id, string text, FilterType filterType) : this(id, text, "{0}", filterType)
        {
        }

        /// <summary>
        /// A fresh Guid is generated on each call. So two items built with the same arguments have
        /// different IDs and never compare as equal.
        /// </summary>
        public FilterItem(string filterText, string text, FilterType filterType) : this(Guid.NewGuid(), text, filterType)
        {
            // FilterText is kept apart from the display text. It plays no part in Name, ToString
            // or Equals.
            FilterText = filterText;
        }
        
        public override string ToString() {
            return string.Format(this.mPrefix, this.mText);
        }

        public object Tag {
            get { return _tag; }
            set { _tag = value; }
        }

        public bool Equals(IComboItem other)
        {
            if (other == null) { return false; }
            if (object.ReferenceEquals(this, other)) { return true; }
            // The constructors never set Description, so it can be null. The static string.Equals
            // treats two nulls as equal and does not throw. ID and the formatted Name must also
            // match.
            return (this.ID.Equals(other.ID) 
                && this.Name.Equals(other.Name)
                && string.Equals(this.Description, other.Description));
        }
        /*******************************************************************************************
        IComboItem
        *******************************************************************************************/
        public GUIControlingElement GetGIUElement(GUIControlingType type)
        {
            GUIControlingElement element = new GUIControlingElement();
            return element;
        }

        public string GetPrefix()
        {
            return this.mPrefix;
        }

        public string GetText()
        {
            return this.mText;
        }

    }

    public class FilterItemNameComparer : IComparer<FilterItem>
    {
        public int Compare(FilterItem x, FilterItem y)
        {
            // The raw text is compared without the prefix, using the current culture. For example,
            // "Type: Zip" still sorts after "Bmp" if their texts are "Zip" and "Bmp". Both items
            // must be non-null.
            return x.GetText().CompareTo(y.GetText());
        }
    }

    /// <summary>
    /// This comparer can be used for IComboItems!!
    /// </summary>
    public class CompareComboItemNames : IComparer<IComboItem>
    {
        public int Compare(IComboItem x, IComboItem y)
        {
            // Comparison is culture-sensitive, and a null name sorts before any string. The
            // description is compared only when the names tie.
            int nameCompare = string.Compare(x.Name, y.Name);
            if(nameCompare != 0)
            {
                return nameCompare;
            }

            int descriptionCompare = string.Compare(x.Description, y.Description);
            return descriptionCompare;
        }
    }

    /// <summary>
    /// This comparer can be used for ComboItemTags!!
    /// </summary>
    public class CompareComboItemTagNames<T, K> : IComparer<ComboItemTag<T, K>>
    {
        public int Compare(ComboItemTag<T, K> x, ComboItemTag<T, K> y)
        {
            // Only names are compared. IDs and tags never affect the order, so items with equal
            // names keep no defined relative order in an unstable sort.
            return string.Compare(x.Name, y.Name);
        }
    }
}
