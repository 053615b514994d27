using System;
using System.Runtime.InteropServices;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CPTools.Scheduler
{
    /// <summary>
    /// The Scheduler will send the UpdateItems and a bool over this class to the subscribed Scheduler Rules
    /// </summary>
    [ComVisible(false)]
    public class SchedulerEventArgs : EventArgs, ISchedulerEventArgs
    {
        #region Fields (2) 

        /// <summary>
        /// The setter stores the array reference as given, so later changes made by the sender are
        /// seen by the rules.
        /// </summary>
        private UpdateItem[] _updateItems;
        private bool _fullRefresh;

        #endregion Fields 

        #region Properties (2) 

        /// <summary>
        /// Update items an array of a class that implements QUARORIO.CPTypes.System.UpdateItem.
        /// </summary>
        public UpdateItem[] UpdateItems
        {
            get { return _updateItems; }
            set { _updateItems = value; }
        }
        /// <summary>
        /// If true the the UpdateItems contains all CP Objects in the system.
        /// </summary>
        public bool FullRefresh
        {
            get { return _fullRefresh; }
            set { _fullRefresh = value; }
        }

        #endregion Properties 
    }
}
