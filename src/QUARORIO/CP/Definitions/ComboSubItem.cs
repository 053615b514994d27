/*
 * A combo item that also carries a group title, set once in the constructor and readable only, for
 * grouping sub-items under a heading.
 */
using System;

namespace QUARORIO.CP.Definitions
{
    public class ComboSubItem : ComboItem
    {
        private string _groupTitle = string.Empty;

        public ComboSubItem(Guid id, String name, String description, String _groupTitle)
            : base(id, name, description)
        {
            this._groupTitle = _groupTitle;
        }

        public string GroupTitle { get { return _groupTitle; } }
    }
}
