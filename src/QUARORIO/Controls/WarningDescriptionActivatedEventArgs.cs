using System;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Event data of <see cref="QuarorioWarningControl.WarningDescriptionActivated"/>: the text of
    /// the warning the user activated.
    /// </summary>
    public class WarningDescriptionActivatedEventArgs : EventArgs
    {
        private readonly string _description;

        /// <summary>
        /// Initializes a new instance of the <see cref="WarningDescriptionActivatedEventArgs"/> class.
        /// </summary>
        /// <param name="description">The text of the activated warning.</param>
        public WarningDescriptionActivatedEventArgs(string description)
        {
            _description = description;
        }

        /// <summary>
        /// Gets the text of the activated warning.
        /// </summary>
        public string Description
        {
            get { return _description; }
        }
    }
}
