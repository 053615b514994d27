/*
 * Carries a progress or error report to handlers of ProcessEventHandler. Each constructor fills a
 * different subset of readonly fields, so the report never changes after creation. Values a
 * constructor leaves out read as -1 or as the default 0, so a reader must know which constructor
 * built the args before trusting Row, Col or Shot.
 */
using System;

namespace MeasureBase.Common
{
    /// <summary>
    /// Progress report from the device thread; which fields carry meaning depends on the
    /// constructor used.
    /// </summary>
    public class ProcessEventArgs : EventArgs
    {
        public enum ProcessStatusEnum
        {
            locate,
            measure,
            done,
            canceled,
            reset,
            error,
            next,
            shutdown,
            insert,
            remove,
            idle,
            idleI13,
            calibrate,
            noI1inIO,
            CONNECTING,
            WAITING_FOR_ACTION,
            WAITING_FOR_BRINGICC,
            SAVE_DATA
        };

        readonly int _row;
        readonly int _col;
        readonly int _shot;
        readonly ProcessStatusEnum _status;
        readonly string _errorMsg;
       
        public ProcessEventArgs(ProcessStatusEnum status, int row, int col)
        {
            _status = status;
            _row = row;
            _col = col;
            // -1 marks a value that is not set.
            _shot = -1;
        }

        public ProcessEventArgs(ProcessStatusEnum status)
        {
            _status = status;
            // Col stays 0 here, not -1.
            _row = _shot = -1;
        }

        /// <summary>
        /// Col is left at 0 and Status is forced to measure, so a caller cannot pass another status
        /// with a shot number.
        /// </summary>
        public ProcessEventArgs(int row, int shot)
        {
            _row = row;
            _shot = shot;
            _status = ProcessStatusEnum.measure;
        }

        /// <summary>
        /// Row, column and shot all stay 0 for an error report.
        /// </summary>
        public ProcessEventArgs(string errorMsg)
        {
            _errorMsg = errorMsg;
            _status = ProcessStatusEnum.error;
        }

        public int Row
        {
            get
            {
                return _row;
            }
        }

        public int Col
        {
            get
            {
                return _col;
            }
        }

        /// <summary>
        /// Shot is -1 after the first two constructors and 0 after the error constructor.
        /// </summary>
        public int Shot
        {
            get
            {
                return _shot;
            }
        }

        public ProcessStatusEnum Status
        {
            get
            {
                return _status;
            }
        }

        /// <summary>
        /// Only the error constructor sets this; every other constructor leaves it null.
        /// </summary>
        public string ErrorMsg
        {
            get
            {
                return _errorMsg;
            }
        }
    }

    public delegate void ProcessEventHandler(object sender, ProcessEventArgs e);
}
