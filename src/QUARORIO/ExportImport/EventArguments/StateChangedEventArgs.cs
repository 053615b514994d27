/*
 * Carries one ServiceState value as event data. The constructor sets it and the State property
 * only reads it back, so listeners cannot change it.
 */
using System;

namespace QUARORIO.ExportImport.EventArguments
{
    /// <summary>
    /// StateChangedEventArgs
    /// </summary>
    public class StateChangedEventArgs : EventArgs
    {
        private ServiceState _state;

        /// <summary>
        /// StateChangedEventArgs
        /// </summary>
        public StateChangedEventArgs(ServiceState state)
        {
            _state = state;
        }

        /// <summary>
        /// state
        /// </summary>
        public ServiceState State
        {
            get { return _state; }
        }
    }

}
