using System;

namespace QUARORIO.Controls.WorkflowView.EventArguments
{
    /// <summary>
    /// The constructor always sets the id, so the Guid.Empty default only holds if Guid.Empty is
    /// passed. Id is settable, so one handler's change is seen by later handlers.
    /// </summary>
    public class DoubleClickedEventArgs:EventArgs
    {
        /// <summary>
        /// The id of the Hotfolder
        /// </summary>
        private Guid _id = Guid.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        public DoubleClickedEventArgs(Guid id)
        {
            _id = id;
        }

        /// <summary>
        /// Gets or sets the Hotfolder Id
        /// </summary>
        public Guid Id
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
    }
}
