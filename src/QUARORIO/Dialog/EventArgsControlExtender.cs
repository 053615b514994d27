using System;
using System.Collections.Generic;

namespace QUARORIO.Dialog
{
    /// <summary>
    /// Event Argument passed as parameter instance by "OnUpdateData" events
    /// </summary>
    public class EventArgsControlExtender : EventArgs
    {
        /// <summary>
        /// The list is kept as passed, without a copy, and it may be null.
        /// </summary>
        private List<Guid> _filter;

        public System.Collections.Generic.List<Guid> Filter
        {
            get { return _filter; }
        }

        public EventArgsControlExtender(System.Collections.Generic.List<Guid> filter)
        {
            _filter = filter;
        }
    }
}
