/*
 * Carries one Status value to handlers of status-change events; it is fixed in the constructor and
 * only read afterwards.
 */
using System;

namespace MeasureBase.Common
{
    public class StatusEventArgs : System.EventArgs
    {
               
        readonly Status _status;

        public StatusEventArgs(Status status)
        {
            _status = status;            
        }

        public Status Status
        {
            get
            {
                return _status;
            }
        }
          
    }
}
