using System;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP.Definitions;

namespace QUARORIO.CPTypes.Interfaces
{
    /// <summary>
    /// Items are both equatable and comparable; keep CompareTo consistent with Equals so sorting
    /// and lookups agree.
    /// </summary>
    public interface IComboTreeItem : IEquatable<IComboTreeItem>, IComparable<IComboTreeItem>
    {
        Guid ID { get; set; }
        string Name { get; set; }
        string Description { get; set; }
        string Identification { get; }
        object Tag { get; set; }
        /// <summary>
        /// Parent is writable while TopParent and Depth are read-only, so any cached values for
        /// them need refreshing when an item is re-parented.
        /// </summary>
        IComboTreeItem Parent { get; set; }
        ComboTreeItemsCollection Items { get; }
        string Text { get; set; }
        FontStyle FontStyle { get; set; }
        int ImageIndex { get; set; }
        string ImageKey { get; set; }
        int ExpandedImageIndex { get; set; }
        string ExpandedImageKey { get; set; }
        bool Expanded { get; set; }
        /// <summary>
        /// Gets the top parent.
        /// </summary>
        /// <value>The top parent.</value>
        IComboTreeItem TopParent { get; }

        /// <summary>
        /// Gets or sets a value indicating whether [separator].
        /// </summary>
        /// <value><c>true</c> if [separator]; otherwise, <c>false</c>.</value>
        bool Separator { get; set; }
        int Depth { get; }
    }
}
