using System.ComponentModel;

namespace QUARORIO.Controls
{
    /// <summary>
    /// List change of a <see cref="DataGridViewList{T}"/> together with the item concerned (for a
    /// deleted item, the item that was removed).
    /// </summary>
    public class ListChangedEventArgsEx : ListChangedEventArgs
    {
        private readonly object _tag;

        public ListChangedEventArgsEx(ListChangedType listChangedType, int newIndex, object tag)
            : base(listChangedType, newIndex)
        {
            _tag = tag;
        }

        /// <summary>
        /// Gets the item that was added, changed or deleted; null for a reset of the whole list.
        /// </summary>
        public object Tag
        {
            get { return _tag; }
        }
    }
}
