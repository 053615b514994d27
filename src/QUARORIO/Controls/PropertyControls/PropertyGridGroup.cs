/*
 * Defines two property-grid group types, PropertyAttributeGroup and PropertyCompTypeGroup, with
 * matching members for caption text, value, collapsed state, item count, height and rows. Both
 * count two groups as equal when their Text strings match exactly, and both hash on Text to agree
 * with that. Both order groups by String.Compare of Text through CompareTo and the < and >
 * operators. PropertyAttributeGroup also carries a priority, its group row and a second row list.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Controls.PropertyControls.Grid;


namespace QUARORIO.Controls.PropertyControls
{
    public class PropertyAttributeGroup : IPropertyGridGroup, IComparable
    {
        #region Members

        string _text;
        object _value;
        bool _collapsed;
        int _itemCount;
        int _height;
        private int _priority;
        private PropertyGridGroupRow _groupRow;

        /// <summary>
        /// Both lists are created in the constructor and exposed without setters, so callers can
        /// fill them but not replace them.
        /// </summary>
        List<PropertyGridRow> _rows; // initialize in constructor
        List<PropertyGridRow> _rowsWithDefaultValue; // initialize in constructor

        #endregion

        #region Properties

        public int Priority
        {
            get { return _priority; }
            set { _priority = value; }
        }

        public PropertyGridGroupRow GroupRow
        {
            get { return _groupRow; }
            set { _groupRow = value; }
        }

        public string Text { get { return _text; } set { _text = value; } }
        public object Value { get { return _value; } set { _value = value; } }
        public bool Collapsed { get { return _collapsed; } set { _collapsed = value; } }
        public int ItemCount { get { return _itemCount; } set { _itemCount = value; } }
        public int Height { get { return _height; } set { _height = value; } }

        public List<PropertyGridRow> Rows { get { return _rows; } }
        public List<PropertyGridRow> RowsWithDefaultValue { get { return _rowsWithDefaultValue; } }

        #endregion

        public override bool Equals(object obj)
        {
            return this == (PropertyAttributeGroup)obj;
        }

        public override int GetHashCode()
        {
            // Hashes only Text, in step with ==, so groups that compare equal get equal hashes.
            // Null text hashes to 0.
            return _text == null ? 0 : _text.GetHashCode();
        }

        public static bool operator ==(PropertyAttributeGroup group1, PropertyAttributeGroup group2)
        {
            // The casts to object make these plain reference null checks instead of recursive
            // calls to this operator.
            if ((object)group1 == null && (object)group2 == null)
                return true;

            // Only Text counts, so two groups with the same text but different rows or values are
            // equal.
            if((object)group1 != null && (object)group2 != null)
                return (group1._text == group2._text);

            return false;
        }

        public static bool operator !=(PropertyAttributeGroup group1, PropertyAttributeGroup group2)
        {
            return !(group1 == group2);
        }

        public static bool operator <(PropertyAttributeGroup group1, PropertyAttributeGroup group2)
        {
            // These null checks go through the == operator above. A non-null group counts as less
            // than null, null is never less than anything, and a group with text "Alpha" is less
            // than one with "Beta".
            if (group1 == null && group2 == null)
                return false;

            if (group1 != null && group2 != null)
            {
                if (String.Compare(group1._text, group2._text) == -1)
                    return true;
                else
                    return false;
            }
            else if (group1 == null && group2 != null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public static bool operator >(PropertyAttributeGroup group1, PropertyAttributeGroup group2)
        {
            // Defined as the negation of <, so two groups with the same text give true for >, and
            // so does null > null.
            return !(group1 < group2);
        }

        public PropertyAttributeGroup()
        {
            _rows = new List<PropertyGridRow>();
            _rowsWithDefaultValue = new List<PropertyGridRow>();
        }

        #region IComparable Members

        public int CompareTo(object obj)
        {
            PropertyAttributeGroup group = obj as PropertyAttributeGroup;

            // Orders by the culture-aware String.Compare of Text, which List.Sort uses to place
            // groups alphabetically. Null or any object that is not this type gives -1, so this
            // group sorts before it.
            if(group != null)
                return String.Compare(_text, group.Text);

            return -1;
        }

        #endregion

    }

    public class PropertyCompTypeGroup : IPropertyGridGroup, IComparable
    {
        #region Members

        string _text;
        object _value;
        bool _collapsed;
        int _itemCount;
        int _height;
        /// <summary>
        /// No constructor assigns this field, so Rows stays null until a list is given through its
        /// setter.
        /// </summary>
        private List<PropertyGridRow> _rows; // initialize in constructor
        
        #endregion

        #region Properties
        
        public string Text { get { return _text; } set { _text = value; } }
        public object Value { get { return _value; } set { _value = value; } }
        public bool Collapsed { get { return _collapsed; } set { _collapsed = value; } }
        public int ItemCount { get { return _itemCount; } set { _itemCount = value; } }
        public int Height { get { return _height; } set { _height = value; } }
        public List<PropertyGridRow> Rows { get { return _rows; } set { _rows = value; } }

        #endregion

        public override bool Equals(object obj)
        {
            return this == (PropertyCompTypeGroup)obj;
        }

        public override int GetHashCode()
        {
            return _text == null ? 0 : _text.GetHashCode();
        }

        public static bool operator ==(PropertyCompTypeGroup group1, PropertyCompTypeGroup group2)
        {
            if ((object)group1 == null && (object)group2 == null)
                return true;

            if((object)group1 != null && (object)group2 != null)
                return (group1._text == group2._text);

            return false;
        }

        public static bool operator !=(PropertyCompTypeGroup group1, PropertyCompTypeGroup group2)
        {
            return !(group1 == group2);
        }

        public static bool operator <(PropertyCompTypeGroup group1, PropertyCompTypeGroup group2)
        {
            if (group1 == null && group2 == null)
                return false;

            if (group1 != null && group2 != null)
            {
                // Same ordering as the attribute group: non-null sorts below null, and equal text
                // is not less.
                if (String.Compare(group1._text, group2._text) == -1)
                    return true;
                else
                    return false;
            }
            else if (group1 == null && group2 != null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public static bool operator >(PropertyCompTypeGroup group1, PropertyCompTypeGroup group2)
        {
            return !(group1 < group2);
        }


        #region IComparable Members

        public int CompareTo(object obj)
        {
            PropertyCompTypeGroup group = obj as PropertyCompTypeGroup;

            // Compares through the Text property. Null, or an object that is not a
            // PropertyCompTypeGroup, gives -1.
            if (group != null)
                return String.Compare(Text, group.Text);

            return -1;
        }

        #endregion
    }
}
