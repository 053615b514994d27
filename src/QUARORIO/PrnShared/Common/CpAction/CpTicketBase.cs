/*
 * Defines a serializable ticket for a queued action, holding its identity, target printer, timing,
 * priority, cancellation and print-purpose data, and raises PropertyChanged as fields change. The
 * action constructor stamps a new ID, the action's runtime type, the local creation time and
 * priority 5. The action type is exposed both as a Type, which XML serialization ignores, and as a
 * string name that is parsed back with Type.GetType. A separate generic State class holds a
 * current value that derived classes update and announce through StateChanged.
 */
using System;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnShared.Common.CpAction
{
    [Serializable]
    public class CpTicketBase : IcpTicket, System.ComponentModel.INotifyPropertyChanged
    {
        System.Type _actionType;
        Guid _id;
        Guid _printerId;
        bool _cancellationRequest;
        DateTime _created;
        int _prioriy;
        string _optionalSerialNr;
        QUARORIO.CPTypes.PrintJobPurpose _printJobType;
        CpCancellationReason _cancellationReason;


        /// <summary>
        /// Leaves ID as Guid.Empty, Priority as 0, Created as DateTime.MinValue and ActionType as
        /// null, so callers or deserialization must fill them in.
        /// </summary>
        public CpTicketBase()
        {
        }

        public CpTicketBase(IcpAction action)
        {
            _id = Guid.NewGuid();
            // Stores the concrete runtime type, not the declared interface, and a null action
            // throws here.
            _actionType = action.GetType();
            _created = DateTime.Now;
            _prioriy = 5;
        }

        [System.Xml.Serialization.XmlIgnore()]
        public System.Type ActionType
        {
            get
            {
                return _actionType;
            }
            set
            {
                _actionType = value;
                OnPropertyChanged("ActionType");
            }
        }

        public string ActionTypeName
        {
            get
            {
                // Throws NullReferenceException while ActionType is null, as it is after the
                // parameterless constructor. Type.ToString gives the namespace-qualified name
                // without the assembly.
                return _actionType.ToString();
            }
            set
            {
                // Type.GetType, given a name without an assembly, searches only the calling
                // assembly and mscorlib, and yields null when the type is not found. Listeners are
                // told "ActionTypeName", not "ActionType".
                _actionType = System.Type.GetType(value);
                OnPropertyChanged("ActionTypeName");
            }
        }

        public Guid ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                OnPropertyChanged("ID");
            }
        }

        public Guid PrinterID
        {
            get
            {
                return _printerId;
            }
            set
            {
                _printerId = value;
                OnPropertyChanged("PrinterID");
            }
        }

        public bool CancelRequested
        {
            get
            {
                return _cancellationRequest;
            }
            set
            {
                _cancellationRequest = value;
                OnPropertyChanged("CancelRequested");
            }
        }

        public CpCancellationReason CancellationReason
        {
            get
            {
                return _cancellationReason;
            }
            set
            {
                _cancellationReason = value;
                OnPropertyChanged("CancellationReason");
            }
        }

        public DateTime Created
        {
            get
            {
                return _created;
            }
            set
            {
                _created = value;
                OnPropertyChanged("Created");
            }
        }

        public int Priority
        {
            get
            {
                return _prioriy;
            }
            set
            {
                // From here on, setters notify only on an actual change, while those above notify
                // on every assignment.
                if (_prioriy != value)
                {
                    _prioriy = value;
                    OnPropertyChanged("Priority");
                }
            }
        }

        public string OptionalSerialNr
        {
            get
            {
                return _optionalSerialNr;
            }
            set
            {
                if (_optionalSerialNr != value)
                {
                    _optionalSerialNr = value;
                    OnPropertyChanged("OptionalSerialNr");
                }
            }
        }

        public QUARORIO.CPTypes.PrintJobPurpose PrintJobType
        {
            get
            {
                return _printJobType;
            }
            set
            {
                if (_printJobType != value)
                {
                    _printJobType = value;
                    OnPropertyChanged("PrintJobType");
                }
            }
        }

        public void RequestCancel(CpCancellationReason reason)
        {
            // The reason is overwritten on every call but raises no notification. CancelRequested
            // is announced only on the first request, so a later call changes the reason silently.
            _cancellationReason = reason;

            if (_cancellationRequest == false)
            {
                _cancellationRequest = true;
                OnPropertyChanged("CancelRequested");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Holds a read-only current value that starts at default(T). Derived classes must assign
    /// currState and call OnStateChanged themselves.
    /// </summary>
    public class State<T>
    {
        protected T currState;
        public State()
        {
            currState = default(T);
        }

        public T CurrentState
        {
            get
            {
                return currState;
            }
        }

        public event EventHandler<StateChangedEventArgs<T>> StateChanged;

        protected void OnStateChanged(T oldState, T newState)
        {
            // Copying the handler to a local means a handler removed by another thread between the
            // check and the call cannot cause a null invocation.
            EventHandler<StateChangedEventArgs<T>> scEvent = StateChanged;

            if (scEvent != null)
                scEvent(this, new StateChangedEventArgs<T>(oldState, newState));
        }
    }
};
