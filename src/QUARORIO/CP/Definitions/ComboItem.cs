/*
 * Defines the items that combo boxes show. The main item carries a Guid, a name, a description, a
 * free tag and an image. It can build a GUI element from its identity fields and test equality
 * against any other IComboItem. Two lighter generic items key themselves by an ID of any type, and
 * one of them also holds a typed tag. Each of these items returns its name from ToString, so a
 * list or combo box shows that name.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Drawing;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.Interfaces;

namespace QUARORIO.CP.Definitions
{
    /// <summary>
    /// Creates an item for the ComboBox
    /// </summary>
    public class ComboItem : IGlyphedComboItem, IComboItem, IEquatable<IComboItem>
    {
        private object _tag;
        private Image _image;
        /// <summary>
        /// The only constructor overwrites this, so Guid.Empty matters only until construction
        /// finishes.
        /// </summary>
        private Guid _id = Guid.Empty;

        private string _name = string.Empty;

        private string _description = string.Empty;

        /// <summary>
        /// The values are stored as given, and null is not rejected. Equals calls Name.Equals and
        /// Description.Equals on this instance, so both must be non-null whenever the item is
        /// compared.
        /// </summary>
        public ComboItem(Guid id, String name, String description)
        {
            _id = id;
            _name = name;
            _description = description;
        }

        [Description("The name of the item, shown on the UI and ToolTip.")]
        [DefaultValue("")]
        [Category("Design")]
        public String Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        [DefaultValue("Item")]
        [Description("The description, context, of the data.")]
        [Category("Data")]
        public String Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        [Description("The Guid of the item.")]
        [Category("Data")]
        public Guid ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        [Description("User-defined object associated with this ComboTreeItem.")]
        [DefaultValue(null)]
        [Category("Data")]
        public Object Tag
        {
            get
            {
                return _tag;
            }
            set
            {
                _tag = value;
            }
        }

        [Description("User-defined glyph associated with this ComboTreeItem.")]
        [DefaultValue(null)]
        [Category("Data")]
        public Image Image
        {
            get
            {
                return _image;
            }
            set
            {
                _image = value;
            }
        }

        /// <summary>
        /// Returning the name lets controls that display items through ToString show the name
        /// rather than the type name.
        /// </summary>
        public override string ToString()
        {
            return _name;
        }
        /*******************************************************************************************
         * IComboItem
         *******************************************************************************************/
        public GUIControlingElement GetGIUElement(GUIControlingType type)
        {
            // Only ID, name and description are copied, plus the caller's type. Tag and Image stay
            // on the item and never reach the element.
            GUIControlingElement element = new GUIControlingElement
                                                {
                                                    id = _id,
                                                    name = _name,
                                                    description = _description,
                                                    type = type
                                                };
            return element;
        }

        /// <summary>
        /// The other item may be any IComboItem implementation, such as a FilterItem. Tag and Image
        /// are ignored, so two items that differ only in glyph or tag are equal.
        /// </summary>
        public bool Equals(IComboItem other)
        {
            // A null argument is never equal. The same instance is equal at once, without reading
            // any property.
            if (other == null) { return false; }
            if (object.ReferenceEquals(this, other)) { return true; }
            // String.Equals here is ordinal and case-sensitive. For example, items with the same
            // Guid named "Red" and "red" are not equal.
            return (this.ID.Equals(other.ID)
                && this.Name.Equals(other.Name)
                && this.Description.Equals(other.Description));
        }
        /*******************************************************************************************
         * IGlyphedComboItem
         *******************************************************************************************/
        public string GetPrefix()
        {
            // An empty prefix means a caller joining GetPrefix and GetText gets just the name.
            return String.Empty;
        }

        public string GetText()
        {
            return _name;
        }
    }

    /// <summary>
    /// A lightweight item whose ID can be any type, such as an int or an enum. It does not override
    /// equality, so two instances with the same ID and name are still different objects.
    /// </summary>
    public class ComboItem<T>
    {
        private T _id;
        private String _name = String.Empty;

        public ComboItem(T id, String name)
        {
            _id = id;
            _name = name;
        }

        public T ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public String Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public override string ToString()
        {
            return _name;
        }
    }

    /// <summary>
    /// Like ComboItem&lt;T&gt;, this item also carries a tag of a second type K. Sorting by name is
    /// available through CompareComboItemTagNames.
    /// </summary>
    public class ComboItemTag<T, K>
    {
        private T _id;
        private K _tag;
        private String _name = String.Empty;

        public ComboItemTag(T id, String name, K tag)
        {
            _id = id;
            _name = name;
            _tag = tag;
        }

        public T ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public String Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public K Tag
        {
            get
            {
                return _tag;
            }
            set
            {
                _tag = value;
            }
        }

        /// <summary>
        /// A combo box showing these items displays the name; the ID and tag do not appear.
        /// </summary>
        public override string ToString()
        {
            return _name;
        }
    }
}
