using System;

namespace QUARORIO.CP.ConsistencyCheck
{
    /// <summary>
    /// This class is a cnotainer class that holds the percentage of the consistency check progress
    /// This class is used when notifying the listeners about the check progress.
    /// </summary>
    public class ProgressChangedEventArgs : EventArgs
    {
        #region Privates
        private int _percent;
        private double _percentInDouble;
        private string _msg;
        #endregion

        #region Constructors
        /// <summary>
        /// Leaves PercentInDouble at 0 and Msg null. The other constructor leaves Percent at 0, so
        /// listeners must read the property that matches the constructor used.
        /// </summary>
        public ProgressChangedEventArgs(int percent)
        {
            _percent = percent;
        }

        public ProgressChangedEventArgs(double percentInDouble, string msg)
        {
            _percentInDouble = percentInDouble;
            _msg = msg;
        }

        #endregion


        #region Properties

        public string Msg
        {
            get { return _msg; }
            set { _msg = value; }
        }


        public double PercentInDouble
        {
            get { return _percentInDouble; }
            set { _percentInDouble = value; }
        }

        public int Percent
        {
            get { return _percent; }
            set { _percent = value; }
        }
        #endregion
    }
}
