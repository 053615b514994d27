using System;
using QUARORIO.BasicTypes.States;
using System.Runtime.InteropServices;

namespace QUARORIO.CPTypes.FrameInfoHelper
{
    /// <summary>
    /// The fixed Guid attribute gives this type a stable identity for COM interop; changing the
    /// value changes the identity that COM clients see.
    /// </summary>
    [Guid("78CBAE3C-F7E8-4f22-A8EF-C2EB0CA1B29F")]
    public class ChildItem
    {
        #region Variables
        private Guid _childId;
        private string _childName;
        private ImageStatus _state;
        private string _page;
        #endregion

        #region Properties
        /// <summary>
        /// Read-only, and assigned only in the constructor, so an item's id never changes after
        /// creation.
        /// </summary>
        public Guid ChildId
        {
            get { return _childId; }
        }
        /// <summary>
        /// Gets or sets the name of the child.
        /// </summary>
        /// <value>The name of the child.</value>
        public String ChildName
        {
            get { return _childName; }
            set { _childName = value; }
        }
        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        public ImageStatus State
        {
            get { return _state; }
            set { _state = value; }
        }

        /// <summary>
        /// Gets or sets the page.
        /// </summary>
        /// <value>The page.</value>
        public String Page
        {
            get { return _page; }
            set { _page = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor to create ChildItem
        /// </summary>
        /// <param name="childName">name of child</param>
        /// <param name="page">page's name</param>
        /// <param name="state">state</param>
        public ChildItem(string childName, string page, ImageStatus state)
        {
            // Each construction gets a new id, so two items with the same name, page and state are
            // still distinct by ChildId.
            _childId = Guid.NewGuid();
            _childName = childName;
            _page = page;
            _state = state;
        }
        #endregion
    }
}
