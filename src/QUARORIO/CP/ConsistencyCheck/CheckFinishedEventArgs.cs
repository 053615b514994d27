using System;

namespace QUARORIO.CP.ConsistencyCheck
{
    /// <summary>
    /// This class is a container class that holds whether the current consistency check is finished.
    /// This class is used when notifying the listeners about the end of the check.
    /// </summary>
    public class CheckFinishedEventArgs : EventArgs
    {
        #region Privates
        private bool _isFinished = false;
        #endregion

        #region Constructors
        /// <summary>
        /// IsFinished is settable, so a listener can change the value seen by later listeners that
        /// get the same instance.
        /// </summary>
        public CheckFinishedEventArgs(bool isFinished)
        {
            _isFinished = isFinished;
        }
        #endregion

        #region Properties
        public bool IsFinished
        {
            get { return _isFinished; }
            set { _isFinished = value; }
        }
        #endregion
    }
}
