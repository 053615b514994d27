using System;

namespace QUARORIO.Controls.WorkflowView.EventArguments
{
    /// <summary>
    /// Encapsulates the parameters for the Cell CollapseOrExpand event
    /// </summary>
    public class CellCollapseExpandTogleEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the id 
        /// </summary>
        private Guid _id;

        /// <summary>
        /// Holds whether is expanded
        /// </summary>
        private bool _isExpanded;

        /// <summary>
        /// Initializes a new instance of the event arguments
        /// </summary>
        public CellCollapseExpandTogleEventArgs(Guid id, bool isExpanded)
        {
            // Both values are fixed here. The properties are read-only, so handlers cannot change
            // them.
            _id = id;
            _isExpanded = isExpanded;
        }

        /// <summary>
        /// Gets the id 
        /// </summary>
        public Guid ID
        {
            // The id is stored as passed, and Guid.Empty is not rejected.
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Gets whether is Expanded
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
        }
    }
}
