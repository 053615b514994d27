using System;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Tells whether a tab page was shown (Active) or hidden.
    /// </summary>
    public class ActivationEventArgs : EventArgs
    {
        private readonly bool _active;

        public ActivationEventArgs(bool active)
        {
            _active = active;
        }

        public bool Active
        {
            get { return _active; }
        }
    }
}
