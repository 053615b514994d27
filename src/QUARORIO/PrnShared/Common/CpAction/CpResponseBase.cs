/*
 * Carries a response's state, progress and accumulated exception text, and raises PropertyChanged
 * with the property's name on every set. FormatException appends through the Exception setter, so
 * each error it adds also notifies listeners.
 */
using System;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnShared.Common.CpAction
{
    [Serializable]
    public class CpResponseBase : IcpResponse, System.ComponentModel.INotifyPropertyChanged
    {
        #region Implementation of IcpResponse
        CpActionState _state;
        ProgressManaged<CpResponsePhases> _progress;
        string _exception;

        /// <summary>
        /// Setters here notify even when the assigned value equals the current one.
        /// </summary>
        public CpActionState State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
                OnPropertyChanged("State");
            }
        }

        public QUARORIO.PrnShared.Api.ProgressManaged<CpResponsePhases> Progress
        {
            get
            {
                return _progress;
            }
            set
            {
                _progress = value;
                OnPropertyChanged("Progress");
            }
        }

        public string Exception
        {
            get
            {
                return _exception;
            }
            set
            {
                _exception = value;
                OnPropertyChanged("Exception");
            }
        }

        public void FormatException(System.Exception ex)
        {
            // The separator is added only when text already exists. A first call on empty text
            // gives "message\nstack", and a second call puts a line of '=' between the two
            // entries. The separator uses \r\n, while message and stack are joined by \n.
            Exception += ((string.IsNullOrEmpty(Exception)) ? "" : "\r\n===========================================\r\n")
                      + string.Format("{0}\n{1}", ex.Message, ex.StackTrace);

        }
        #endregion

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // When nothing is subscribed, no event is raised.
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
