/*
 * Models one node of a combo tree. A node holds its identity (Guid, name, description) and its
 * display settings (text, font style, image indexes and keys, separator). It also links to a
 * parent and owns a child collection that is created with this node as its owner. Identification,
 * TopParent and Depth each walk the Parent references on every read rather than caching, so they
 * reflect re-parenting at once. Equality compares the identity fields plus the parent, while sort
 * order uses only the display text, compared case-insensitively.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Drawing;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CP.Definitions
{
    /// <summary>
    /// Creates an item for the ComboBox
    /// </summary>
    public class ComboTreeItem : IComboTreeItem, IEquatable<IComboTreeItem>, IComparable<IComboTreeItem>, IComparable
    {
        /// <summary>
        /// Creates an item for the ComboTree
        /// </summary>
        public ComboTreeItem()
        {
            // Every other constructor chains to this one, so Items is never null on a new node.
            // The node passes itself so the collection knows its owner.
            _items = new ComboTreeItemsCollection(this);
            _text = String.Empty;
            _fontStyle = FontStyle.Regular;
            // The image indexes start at -1 and the keys start empty, matching the DefaultValue
            // attributes on those properties.
            _expandedImageIndex = _imageIndex = -1;
            _expandedImageKey = _imageKey = String.Empty;
            _expanded = false;
        }
        /// <summary>
        /// Creates an item for the ComboTree with the given name
        /// </summary>
        /// <param name="name"></param>
        public ComboTreeItem(String name)
            : this()
        {
            // The name alone fills Name, Description and Text. Constructors that chain here may
            // then overwrite Description, ID or Separator.
            Name = Description = name;
            Text = name;
        }

        public ComboTreeItem(System.Guid id, String name)
            : this(name)
        {
            ID = id;
        }

        /// <summary>
        /// Creates an item for the ComboTree with the given name and description
        /// </summary>
        /// <param name="name"></param>
        /// <param name="description"></param>
        public ComboTreeItem(String name, String description)
            : this(name)
        {
            Description = description;
        }

        public ComboTreeItem(String name, Boolean separator)
            : this(name)
        {
            Separator = separator;
        }

        public ComboTreeItem(System.Guid id, String name, String description)
            : this(name, description)
        {
            ID = id;
        }

        private System.Guid _id = System.Guid.Empty;

        /// <summary>
        /// ToString and Identification use the name, while sorting uses Text. Changing one does not
        /// update the other.
        /// </summary>
        private string _name = string.Empty;

        private string _description = string.Empty;
        private Object _tag;
        private IComboTreeItem _parent;
        private ComboTreeItemsCollection _items;
        private String _text;
        private FontStyle _fontStyle;
        private int _imageIndex;
        private String _imageKey;
        private bool _expanded;
        private int _expandedImageIndex;
        private String _expandedImageKey;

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

        public String Identification
        {
            get
            {
                // The path is built from this node upward, putting each ancestor's name in front.
                // For example, node "C" under "B" under "A" yields "A | B | C", and a root node
                // yields just its own name.
                String name = _name;

                for (IComboTreeItem item = Parent; item != null; item = item.Parent)
                    name = item.Name + " | " + name;

                return name;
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
        public System.Guid ID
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

        [Browsable(false)]
        public IComboTreeItem Parent
        {
            get
            {
                return _parent;
            }
            set
            {
                _parent = value;
            }
        }

        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
        [Description("The collection of the child items for this item.")]
        [Category("Data")]
        public ComboTreeItemsCollection Items
        {
            get
            {
                return _items;
            }
        }

        [DefaultValue("ComboTreeItem")]
        [Description("The text displayed on the item.")]
        [Category("Data")]
        public String Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }

        [DefaultValue(FontStyle.Regular)]
        [Description("The font style to use when painting the item.")]
        [Category("Appearance")]
        public FontStyle FontStyle
        {
            get
            {
                return _fontStyle;
            }
            set
            {
                _fontStyle = value;
            }
        }

        [DefaultValue(-1)]
        [Description("The index of the image (in the ImageList on the ComboTreeBox control) to use for this item.")]
        [Category("Appearance")]

        public int ImageIndex
        {
            get
            {
                return _imageIndex;
            }
            set
            {
                _imageIndex = value;
            }
        }

        [DefaultValue("")]
        [Description("The name of the image to use for this item.")]
        [Category("Appearance")]
        public String ImageKey
        {
            get
            {
                return _imageKey;
            }
            set
            {
                _imageKey = value;
            }
        }

        [DefaultValue(-1)]
        [Description("The index of the image to use for this item when expanded.")]
        [Category("Appearance")]
        public int ExpandedImageIndex
        {
            get
            {
                return _expandedImageIndex;
            }
            set
            {
                _expandedImageIndex = value;
            }
        }

        [DefaultValue("")]
        [Description("The name of the image to use for this item when expanded.")]
        [Category("Appearance")]
        public String ExpandedImageKey
        {
            get
            {
                return _expandedImageKey;
            }
            set
            {
                _expandedImageKey = value;
            }
        }

        [Browsable(false)]
        public bool Expanded
        {
            get
            {
                return _expanded;
            }
            set
            {
                _expanded = value;
            }
        }

        public IComboTreeItem TopParent
        {
            get
            {
                // Starting at this node means a root returns itself, never null.
                IComboTreeItem parent = this;

                while (parent.Parent != null)
                    parent = parent.Parent;

                return parent;
            }
        }

        [DefaultValue(false)]
        [Description("Whether a separator will be drawn above this item.")]
        [Category("Appearance")]
        public bool Separator
        {
            get;
            set;
        }

        [Browsable(false)]
        public int Depth
        {
            get
            {
                int depth = 0;

                IComboTreeItem parent = this;

                // The assignment inside the condition steps up one level before each test. So a
                // root gives 0, its child gives 1 and a grandchild gives 2.
                while ((parent = parent.Parent) != null)
                    depth++;

                return depth;
            }
        }

        public override string ToString()
        {
            return _name;
        }

        /// <summary>
        /// Text, images, tag, font and children are ignored; only ID, Name, Description and the
        /// parent decide equality. Name and Description must be non-null on this node, because
        /// their Equals is called on them.
        /// </summary>
        public bool Equals(IComboTreeItem other)
        {
            if (other == null) { return false; }
            if (object.ReferenceEquals(this, other)) { return true; }
            // The parent test passes when this node's parent has a parent whose Equals accepts the
            // other's parent. It also passes when both parents are the same reference, which
            // includes two root nodes with null parents.
            return (this.ID.Equals(other.ID) && this.Name.Equals(other.Name) && this.Description.Equals(other.Description)
                && (this.Parent != null && this.Parent.Equals(other.Parent) || object.ReferenceEquals(this.Parent, other.Parent)));
        }

        public int CompareTo(IComboTreeItem other)
        {
            // Only Text is compared, with the invariant culture and ignoring case. For example,
            // "apple" sorts before "Banana", and "ABC" ties with "abc". The other item must not be
            // null, because its Text is read.
            return StringComparer.InvariantCultureIgnoreCase.Compare(_text, other.Text);
        }

        public int CompareTo(object obj)
        {
            // Anything that is not a ComboTreeItem, including null, returns 1, so this item sorts
            // after it.
            if (obj != null && obj is ComboTreeItem)
                return CompareTo(obj as ComboTreeItem);
            return 1;
        }
    }
}
