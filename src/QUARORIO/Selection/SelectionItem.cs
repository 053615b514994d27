using System;

namespace QUARORIO.Selection
{
    /// <summary>
    /// One selected thing: its id (Guid) and what kind of thing it is (Type). SelSource tells
    /// where the selection was made and ParentId the thing it belongs to there (e.g. the printer
    /// of a queue entry). Two items are the same selection when id and type match, wherever they
    /// were selected; they sort by id, then type, so a Selector can keep them in sorted lists.
    /// </summary>
    public class SelectionItem : IComparable<SelectionItem>, IEquatable<SelectionItem>
    {
        public SelectionItem(Guid guid, SelectableType type)
            : this(guid, type, SelectionSource.Other, Guid.Empty)
        {
        }

        public SelectionItem(Guid guid, SelectableType type, SelectionSource selSource)
            : this(guid, type, selSource, Guid.Empty)
        {
        }

        public SelectionItem(Guid guid, SelectableType type, SelectionSource selSource, Guid parentId)
        {
            Guid = guid;
            Type = type;
            SelSource = selSource;
            ParentId = parentId;
        }

        public Guid Guid { get; private set; }

        public SelectableType Type { get; private set; }

        public SelectionSource SelSource { get; private set; }

        public Guid ParentId { get; private set; }

        public int CompareTo(SelectionItem other)
        {
            if (other == null)
            {
                return 1;
            }
            int result = Guid.CompareTo(other.Guid);
            return result != 0 ? result : Type.CompareTo(other.Type);
        }

        public bool Equals(SelectionItem other)
        {
            return other != null && Guid == other.Guid && Type == other.Type;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SelectionItem);
        }

        public override int GetHashCode()
        {
            return Guid.GetHashCode() ^ (int)Type;
        }
    }
}
