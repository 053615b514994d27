/*
 * Managed wrappers around native printer-support objects. Each wrapper holds a raw native pointer,
 * sets it to null before or instead of freeing it, and treats a null pointer as "nothing to do",
 * so repeated Dispose calls and finalizer runs are harmless. ExecutionContextDual lets a worker
 * poll for cancellation, another thread request it, and listeners hear about it. ProgressManaged
 * keeps progress state in managed fields, and ProgressFrontend reads the same kind of state from a
 * native progress object. The Canon classes copy native quality and resolution records, turn their
 * codes into display names and resolutions, and pack them into a Guid that identifies a print
 * mode.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATL
{
    /// <summary>
    /// Eight-byte layout with a single field; ReleaseNativeData hands the handle's own address,
    /// reinterpreted as the native block type, to the native release routine.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct NativeStateHandle
    {
        private long size_;

        public static unsafe void ReleaseNativeData(NativeStateHandle* handle)
        {
            NativeMethods.ReleaseNativeBlock((NativeBlock8C*)handle);
        }
    } // struct NativeStateHandle
} // namespace ATL

namespace msclr.interop
{
    internal class context_node_base
    {
        public context_node_base()
        {
        }

        public static bool _Needs_Context = true;
    } // class context_node_base

    //\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\

    internal class marshal_context : IDisposable
    {
        /// <summary>
        /// Objects added here are disposed in insertion order when the context is disposed; entries
        /// that are not IDisposable are skipped.
        /// </summary>
        internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

        public marshal_context()
        {
        }

        private void _clean_up()
        {
            // Walks the list without removing entries, so a second Dispose disposes the same
            // objects again.
            LinkedList<object>.Enumerator enumerator = _clean_up_list.GetEnumerator();
            if (enumerator.MoveNext())
            {
                IDisposable disposable;
                do
                {
                    disposable = enumerator.Current as IDisposable;
                    if (disposable != null)
                        disposable.Dispose();
                } while (enumerator.MoveNext());
            }
        }

        /// <summary>
        /// There is no finalizer, so cleanup happens only through an explicit Dispose with
        /// disposing set to true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _clean_up();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    } // class marshal_context

    //\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\

    internal class NativeBuffer : context_node_base, IDisposable
    {
        private unsafe sbyte* _ptr;

        private unsafe void _clean_up()
        {
            NativeMethods.FreeMemory(_ptr);
        }

        /// <summary>
        /// Both branches free the buffer, so a finalizer run (disposing false) releases it the same
        /// way as an explicit Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _clean_up();
            }
            else
            {
                _clean_up();
            }
        }

        ~NativeBuffer()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    } // class NativeBuffer

    //\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\

    internal class HGlobalUnicodeString : context_node_base, IDisposable
    {
        private IntPtr _ip;

        /// <summary>
        /// Copies the managed string into unmanaged memory as UTF-16 with a terminating null and
        /// writes that address into the caller's slot; the caller may use it only until this object
        /// is disposed or finalized.
        /// </summary>
        public unsafe HGlobalUnicodeString(char** _to_object, string _from_object)
        {
            // A null source string gives IntPtr.Zero, so the caller's slot receives a null pointer
            // and _clean_up later has nothing to free.
            _ip = Marshal.StringToHGlobalUni(_from_object);

            *_to_object = (char*)_ip.ToPointer();
        }

        private void _clean_up()
        {
            // The zero check covers the null-string case from the constructor.
            if (_ip != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(_ip);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _clean_up();
            }
            else
            {
                _clean_up();
            }
        }

        ~HGlobalUnicodeString()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    } // class HGlobalUnicodeString
    //\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\
} // namespace msclr.interop

namespace QUARORIO.PrnShared.Epson.SCS
{
    public partial class EpDashboardManaged : IDisposable
    {
        /// <summary>
        /// Public and unused within this class.
        /// </summary>
        public ManagedDelegate mDel;

        private EventHandler LocalData_Changed;

        /// <summary>
        /// Native dashboard owned by this wrapper; it is destroyed through DestroyDashboard and is
        /// null once that has run.
        /// </summary>
        protected unsafe EpDashboardUnmanaged* mDashboard;

        /**
          * @return Medias as XML string if initalized
          */
        protected string mMediasXml;
        /**
          * @return List of strings containing mps names if initalized
          */
        protected List<string> mMpsCollection;
        /**
          * @return List of strings containing mechanical names if initalized
          */
        protected List<string> mMechanicalCollection;

        /// <summary>
        /// The three getters return the cached fields as they are, so each is null until something
        /// fills it, and the lists come back as the same instances the class holds.
        /// </summary>
        public string GetMedias()
        {
            return mMediasXml;
        }

        public List<string> GetMpsCollection()
        {
            return mMpsCollection;
        }

        public List<string> GetMechanicalCollection()
        {
            return mMechanicalCollection;
        }

        /// <summary>
        /// The path is copied to an ANSI string for the native call and freed in the finally block,
        /// so it is released even if the native call throws.
        /// </summary>
        public unsafe bool WriteIccProfile(int bankNo, int pmi, string iccProfilePath)
        {
            IntPtr path = Marshal.StringToHGlobalAnsi(iccProfilePath);
            try
            {
                return NativeMethods.WriteIccProfile(mDashboard, bankNo, pmi, (sbyte*)path.ToPointer());
            }
            finally
            {
                Marshal.FreeHGlobal(path);
            }
        }

        public event EventHandler LocalDataChanged
        {
            // Synchronized accessors lock on the instance, so concurrent subscribe and unsubscribe
            // calls cannot lose each other's handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                LocalData_Changed = (EventHandler)Delegate.Combine(LocalData_Changed, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                LocalData_Changed = (EventHandler)Delegate.Remove(LocalData_Changed, value);
            }
        }

        protected void raise_LocalDataChanged(object value0, EventArgs value1)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // after this line cannot turn the call into a null dereference.
            EventHandler handler = LocalData_Changed;
            if (handler != null)
            {
                handler(value0, value1);
            }
        }

        /// <summary>
        /// bankNo is not used; every change raises the same event with this instance as sender and
        /// empty arguments.
        /// </summary>
        public void PrinterDataChanged(int bankNo)
        {
            raise_LocalDataChanged(this, EventArgs.Empty);
        }

        private unsafe void DestroyDashboard()
        {
            // The field is cleared before the native destroy, so a second Dispose or the finalizer
            // finds null and does nothing.
            EpDashboardUnmanaged* dashboard = mDashboard;
            mDashboard = null;
            if (dashboard != null)
            {
                NativeMethods.DestroyDashboard(dashboard);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DestroyDashboard();
            }
            else
            {
                DestroyDashboard();
            }
        }

        ~EpDashboardManaged()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    } // class EpDashboardManaged

    //\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\
} // namespace QUARORIO.PrnShared.Epson.SCS

namespace QUARORIO.PrnShared.Api
{
    public class MixedLogger
    {
        /// <summary>
        /// Static, so every caller in the process shares one sink; while it is null, all four log
        /// methods drop their messages.
        /// </summary>
        private static IMixedLogger _logger;
        private static unsafe IUnmanagedLogger* _unmanagedLogger;

        /// <summary>
        /// new string(char*) reads up to the first null character, so message must point to
        /// null-terminated UTF-16 text.
        /// </summary>
        public static unsafe void ErrorLog(char* message)
        {
            if (_logger != null)
            {
                _logger.LogError(new string(message));
            }
        }

        public static unsafe void WarningLog(char* message)
        {
            if (_logger != null)
            {
                _logger.LogWarning(new string(message));
            }
        }

        public static unsafe void MessageLog(char* message)
        {
            if (_logger != null)
            {
                _logger.LogMessage(new string(message));
            }
        }

        public static unsafe void DetailLog(char* message)
        {
            if (_logger != null)
            {
                _logger.LogDetail(new string(message));
            }
        }

        public static void Release()
        {
            NativeMethods.ReleaseLogger();
        }

        /// <summary>
        /// Wraps the stored native logger pointer; it returns IntPtr.Zero while no native logger
        /// has been stored.
        /// </summary>
        public static unsafe IntPtr GetUnmanagedLogger()
        {
            return new IntPtr(_unmanagedLogger);
        }

        static unsafe MixedLogger()
        {
            _logger = null;
            _unmanagedLogger = null;
        }
    } // class MixedLogger

    //\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\
    /**
      * Indiacted cancelation of the stack the check which throw this.
      */
    public class CancellationException : ApplicationException
    {
        /// <summary>
        /// Every instance carries the same fixed message, so callers tell cancellation apart by
        /// exception type, not by text.
        /// </summary>
        public CancellationException() : base("Execution cancelled.")
        {
        }
    } // class CancellationException
    //\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\
} // namespace QUARORIO.PrnShared.Api

namespace msclr
{
    internal struct _detail_class
    {
        // create safe variants of 'true/false' constants

        public static string _safe_true = _detail_class.dummy_struct.dummy_string;
        public static string _safe_false = null;

        public struct dummy_struct
        {
            public static readonly string dummy_string = "";
        }
    } // struct _detail_class
} // namespace msclr

namespace QUARORIO.PrnShared.Api
{
    public partial class ProgressFrontend<TPhase> : IProgress<TPhase>, IDisposable
    {
        /// <summary>
        /// Guards _unmanaged so Phase and Percentage never read the native object while
        /// ReleaseUnmanaged is clearing it.
        /// </summary>
        private object lockObject;

        protected unsafe IProgressUnmanaged* _unmanaged;

        /// <summary>
        /// The native-backed frontend has no message or repetition data, so these three properties
        /// return fixed values: null, 0 and -1, the last matching
        /// ProgressManaged.NoRepetitionsPlanned.
        /// </summary>
        public virtual string PhasenMessage
        {
            get { return null; }
        }

        public virtual int PhasenRepetition
        {
            get { return 0; }
        }

        public virtual int PhasenRepetitionsPlanned
        {
            get { return -1; }
        }

        /// <summary>
        /// Phase and percentage are read from the native progress; without one the phase is the
        /// default and the percentage is -1 (none).
        /// </summary>
        public virtual unsafe TPhase Phase
        {
            get
            {
                lock (lockObject)
                {
                    if (_unmanaged == null)
                    {
                        return default(TPhase);
                    }
                    // Enum.ToObject throws ArgumentException unless TPhase is an enum, so this
                    // frontend works only with enum phase types; the native integer is turned into
                    // that enum value.
                    return (TPhase)Enum.ToObject(typeof(TPhase), NativeMethods.GetProgressPhase(_unmanaged));
                }
            }
        }

        public virtual unsafe int Percentage
        {
            get
            {
                lock (lockObject)
                {
                    // -1 here is the same "no percentage" value that ProgressManaged.NoPercentage
                    // uses.
                    return _unmanaged == null ? -1 : NativeMethods.GetProgressPercentage(_unmanaged);
                }
            }
        }

        /// <summary>
        /// Creates the frontend for the holder's progress on first use and keeps it in the
        /// caller's field.
        /// </summary>
        public static unsafe ProgressFrontend<TPhase> CreateLazy(ref ProgressFrontend<TPhase> instance, IHolderProgressUnmanaged* holder)
        {
            // No lock is taken, so two threads reaching this at once could each build a frontend
            // and one would overwrite the other in the caller's field.
            if (instance == null)
            {
                instance = new ProgressFrontend<TPhase>(NativeMethods.GetProgress(holder));
            }
            return instance;
        }

        protected unsafe ProgressFrontend(IProgressUnmanaged* unmanaged)
        {
            lockObject = new object();
            _unmanaged = unmanaged;
        }

        /// <summary>
        /// Only drops the pointer and does not free the native progress; after this, Phase returns
        /// default and Percentage returns -1.
        /// </summary>
        private unsafe void ReleaseUnmanaged()
        {
            lock (lockObject)
            {
                _unmanaged = null;
            }
        }

        /// <summary>
        /// Accepts null, so callers can deactivate a frontend that was never created.
        /// </summary>
        public static void Deactivate(ProgressFrontend<TPhase> instance)
        {
            if (instance != null)
            {
                ((IDisposable)instance).Dispose();
            }
        }

        /// <summary>
        /// Both branches only clear the pointer, so a finalizer run does the same as Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseUnmanaged();
            }
            else
            {
                ReleaseUnmanaged();
            }
        }

        ~ProgressFrontend()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    } // class ProgressFrontend

    public class ProgressManaged<TPhase> : IProgress<TPhase>
    {
        protected TPhase _currentPhase;
        /// <summary>
        /// The volatile fields give single reads and writes visibility across threads, but a Set
        /// call updates several fields one after another, so a reader may see a mix of old and new
        /// values.
        /// </summary>
        protected volatile int _percentage;
        protected string _phasenMessage;
        protected volatile int _repetition;
        protected volatile int _repetitionsPlanned;
        protected DateTime _timestamp;

        public virtual TPhase Phase
        {
            get { return _currentPhase; }
            set { _currentPhase = value; }
        }

        public virtual int Percentage
        {
            get { return _percentage; }
            set { _percentage = value; }
        }

        public virtual DateTime Timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }

        public virtual string PhasenMessage
        {
            get { return _phasenMessage; }
            set { _phasenMessage = value; }
        }

        public virtual int PhasenRepetition
        {
            get { return _repetition; }
            set { _repetition = value; }
        }

        public virtual int PhasenRepetitionsPlanned
        {
            get { return _repetitionsPlanned; }
            set { _repetitionsPlanned = value; }
        }

        /// <summary>
        /// Public static fields rather than constants, so code can reassign them, and later
        /// constructors and Set calls then use the new value.
        /// </summary>
        public static int NoPercentage = -1;
        public static int NoRepetitionsPlanned = -1;

        public ProgressManaged()
        {
            _currentPhase = default(TPhase);
            _percentage = NoPercentage;
            _phasenMessage = null;
            _repetition = 0;
            _repetitionsPlanned = NoRepetitionsPlanned;
            _timestamp = DateTime.MinValue;
        }

        /// <summary>
        /// _currentPhase starts at default, so if phase differs from default, Set clears the
        /// message and repetition counters; either way the timestamp becomes the current time.
        /// </summary>
        public ProgressManaged(TPhase phase)
        {
            _timestamp = DateTime.MinValue;
            _repetitionsPlanned = NoRepetitionsPlanned;
            Set(phase, NoPercentage);
        }

        public ProgressManaged(TPhase phase, int percentage)
        {
            _timestamp = DateTime.MinValue;
            _repetitionsPlanned = NoRepetitionsPlanned;
            Set(phase, percentage);
        }

        /// <summary>
        /// Changing phase resets the message and repetition data, while percentage and timestamp
        /// are always replaced. Example: in phase A with message "x", Set(B, 40) leaves the message
        /// null, repetition 0 and planned -1; Set(A, 40) keeps "x".
        /// </summary>
        public void Set(TPhase newPhase, int percentage)
        {
            TPhase previousPhase = _currentPhase;
            _currentPhase = newPhase;
            // Calls Equals on the previous phase value, so for a reference-type TPhase that is
            // null this would throw.
            if (!previousPhase.Equals(newPhase))
            {
                _phasenMessage = null;
                _repetition = 0;
                _repetitionsPlanned = NoRepetitionsPlanned;
            }
            _percentage = percentage;
            _timestamp = DateTime.Now;
        }

        /// <summary>
        /// The message is written after the base Set, so it survives the reset that a phase change
        /// performs.
        /// </summary>
        public void Set(TPhase newPhase, int percentage, string phasenMessage)
        {
            Set(newPhase, percentage);
            _phasenMessage = phasenMessage;
        }

        public void Set(TPhase newPhase, int percentage, string phasenMessage, int repretition, int repetitionsPlanned)
        {
            Set(newPhase, percentage);
            _phasenMessage = phasenMessage;
            _repetition = repretition;
            _repetitionsPlanned = repetitionsPlanned;
        }

        public void Set(TPhase newPhase)
        {
            Set(newPhase, NoPercentage);
        }

        public void Set(TPhase newPhase, string phasenMessage)
        {
            Set(newPhase, NoPercentage);
            _phasenMessage = phasenMessage;
        }

        /// <summary>
        /// Unlike the five-argument overload, this one always sets repetitions planned back to
        /// NoRepetitionsPlanned (-1), even when the phase stays the same.
        /// </summary>
        public void Set(TPhase newPhase, int percentage, string phasenMessage, int repretition)
        {
            int repetitionsPlanned = NoRepetitionsPlanned;
            Set(newPhase, percentage);
            _phasenMessage = phasenMessage;
            _repetition = repretition;
            _repetitionsPlanned = repetitionsPlanned;
        }

        /// <summary>
        /// The origin's message and repetition values are read before Set runs, and the origin's
        /// percentage is not used (the argument is); origin must not be null.
        /// </summary>
        public void Set<TOtherPhase>(TPhase newPhase, int percentage, IProgress<TOtherPhase> origin)
        {
            int repetitionsPlanned = origin.PhasenRepetitionsPlanned;
            int repetition = origin.PhasenRepetition;
            string phasenMessage = origin.PhasenMessage;
            Set(newPhase, percentage);
            _phasenMessage = phasenMessage;
            _repetition = repetition;
            _repetitionsPlanned = repetitionsPlanned;
        }

        public void Set<TOtherPhase>(TPhase newPhase, IProgress<TOtherPhase> origin)
        {
            Set<TOtherPhase>(newPhase, origin.Percentage, origin);
        }

        /// <summary>
        /// Keeps the phase, so message and repetitions stay, but the percentage becomes -1 and the
        /// timestamp moves to now; it marks activity without reporting progress.
        /// </summary>
        public void SetAlive()
        {
            Set(_currentPhase, NoPercentage);
        }

        /// <summary>
        /// Equality ignores the timestamp, so two progress objects captured at different times but
        /// in the same state compare equal.
        /// </summary>
        public override bool Equals(object o)
        {
            ProgressManaged<TPhase> other = o as ProgressManaged<TPhase>;
            if (other == null)
            {
                return false;
            }
            if (_currentPhase.Equals(other._currentPhase) && _percentage == other._percentage)
            {
                bool sameMessage;
                if (_phasenMessage == null)
                {
                    sameMessage = other._phasenMessage == null;
                }
                else
                {
                    // string.Equals with a null argument returns false, so a non-null message
                    // never matches a missing one.
                    sameMessage = _phasenMessage.Equals(other._phasenMessage);
                }
                if (sameMessage && _repetition == other._repetition && _repetitionsPlanned == other._repetitionsPlanned)
                {
                    return true;
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Uses only phase and percentage, both of which Equals also compares, so equal objects
            // always get equal hash codes.
            return _currentPhase.GetHashCode() ^ _percentage;
        }
    } // class ProgressManaged

    public partial class ExecutionContextDual : IDisposable
    {
        /// <summary>
        /// Native context allocated in Init and freed in DestroyUnmanaged; it is null if allocation
        /// returned null or after disposal, and every method below then skips the native call.
        /// </summary>
        private unsafe ExecutionContextUnmanaged* _unmanaged;
        private System.Threading.ManualResetEvent _cancelEvent;
        private string _name;
        /// <summary>
        /// Unmanaged UTF-16 copy of the name that the native context receives by pointer; it stays
        /// allocated until DestroyUnmanaged, so it outlives the native context that uses it.
        /// </summary>
        private IntPtr _marshalledName;
        private EventHandler Cancel_Requested;

        /// <summary>
        /// Order matters: the name and event must exist before the native context is built, because
        /// their addresses are passed into it.
        /// </summary>
        private unsafe void Init(System.Threading.ManualResetEvent cancelEvent, string name)
        {
            _cancelEvent = cancelEvent;
            _name = name;
            // A null name marshals to IntPtr.Zero, so the native context then receives a null name
            // pointer.
            _marshalledName = Marshal.StringToHGlobalUni(name);
            if (_cancelEvent == null)
            {
                // Without a supplied event, the context makes its own, initially unsignaled.
                _cancelEvent = new System.Threading.ManualResetEvent(false);
            }
            // The same size, 96, is passed to both allocation and OperatorDelete, and
            // DestroyUnmanaged uses it too; a change must update all three places.
            ExecutionContextUnmanaged* memory = (ExecutionContextUnmanaged*)NativeMethods.OperatorNew(96UL);
            ExecutionContextUnmanaged* unmanaged;
            // The flag lets the finally block free the raw memory only when
            // ConstructExecutionContext throws; the exception still propagates and _unmanaged
            // stays unset.
            bool constructed = false;
            try
            {
                if (memory != null)
                {
                    unmanaged = NativeMethods.ConstructExecutionContext(memory, (void*)_cancelEvent.Handle, (char*)_marshalledName.ToPointer(), 1);
                }
                else
                {
                    unmanaged = null;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    NativeMethods.OperatorDelete(memory, 96UL);
                }
            }
            _unmanaged = unmanaged;
        }

        public ExecutionContextDual(System.Threading.ManualResetEvent cancelEvent)
        {
            Init(cancelEvent, null);
        }

        public ExecutionContextDual(System.Threading.ManualResetEvent cancelEvent, string name)
        {
            Init(cancelEvent, name);
        }

        public unsafe bool IsCancelled()
        {
            // Reads the field once into a local so the null check and the native call use the same
            // pointer even if DestroyUnmanaged clears the field meanwhile.
            ExecutionContextUnmanaged* unmanaged = _unmanaged;
            if (unmanaged != null)
            {
                return NativeMethods.IsExecutionCancelled(unmanaged);
            }
            return false;
        }

        // returns the event that can be waited for

        public System.Threading.ManualResetEvent CancelEvent
        {
            get { return _cancelEvent; }
        }

        public event EventHandler CancelRequested
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                Cancel_Requested = (EventHandler)Delegate.Combine(Cancel_Requested, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                Cancel_Requested = (EventHandler)Delegate.Remove(Cancel_Requested, value);
            }
        }

        protected void raise_CancelRequested(object value0, EventArgs value1)
        {
            EventHandler handler = Cancel_Requested;
            if (handler != null)
            {
                handler(value0, value1);
            }
        }

        // Can be called by the thread that may get cancelled to check for cancellation
        // will throw CancellationException if the execution has been cancelled

        public unsafe void CheckForCancel()
        {
            // Only throws when a native context exists and reports cancellation; without one, the
            // call always returns normally.
            ExecutionContextUnmanaged* unmanaged = _unmanaged;
            if (unmanaged != null)
            {
                if (NativeMethods.IsExecutionCancelled(unmanaged))
                {
                    throw new CancellationException();
                }
            }
        }

        // requests cancelation of the current operation

        public unsafe void RequestCancel()
        {
            // The event is raised even when no native context exists, so listeners still hear the
            // request.
            ExecutionContextUnmanaged* unmanaged = _unmanaged;
            if (unmanaged != null)
            {
                NativeMethods.RequestExecutionCancel(unmanaged);
            }
            raise_CancelRequested(this, EventArgs.Empty);
        }

        // reset the cancel request

        public unsafe void ResetCancel()
        {
            // Only resets the native flag and raises no event; the ManualResetEvent is not reset
            // here.
            ExecutionContextUnmanaged* unmanaged = _unmanaged;
            if (unmanaged != null)
            {
                NativeMethods.ResetExecutionCancel(unmanaged);
            }
        }

        public unsafe IExecutionContextUnmanaged* GetUnmanaged()
        {
            return (IExecutionContextUnmanaged*)_unmanaged;
        }

        /// <summary>
        /// Frees the native context and the marshalled name; a second call finds both gone.
        /// </summary>
        private unsafe void DestroyUnmanaged()
        {
            // The field is cleared before freeing, which makes repeated calls no-ops. The cancel
            // event is not disposed, whether it was passed in or created by Init.
            ExecutionContextUnmanaged* unmanaged = _unmanaged;
            _unmanaged = null;
            if (unmanaged != null)
            {
                NativeMethods.OperatorDelete(unmanaged, 96UL);
            }
            if (_marshalledName != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(_marshalledName);
                _marshalledName = IntPtr.Zero;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DestroyUnmanaged();
            }
            else
            {
                DestroyUnmanaged();
            }
        }

        ~ExecutionContextDual()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    } // class ExecutionContextDual

    public partial class ExclusiveStreamFrontend : IDisposable
    {
        /// <summary>
        /// Null after construction; a derived frontend must set it before Progress is first read,
        /// because the lazy progress is built from this pointer.
        /// </summary>
        protected unsafe IExclusiveUnmanagedStream* _unmanaged;
        protected ProgressFrontend<ProgressPhases> _progress;
        /// <summary>
        /// Defaults to the process-wide native logger and can be replaced by derived classes
        /// through SetLogger.
        /// </summary>
        protected unsafe IUnmanagedLogger* _log;

        public unsafe ExclusiveStreamFrontend()
        {
            _unmanaged = null;
            _log = NativeMethods.GetLogger();
        }

        public virtual unsafe IExclusiveUnmanagedStream* GetUnmanagedStream()
        {
            return _unmanaged;
        }

        public virtual unsafe IProgress<ProgressPhases> Progress
        {
            get
            {
                // Passes _unmanaged cast to the holder interface; the resulting frontend is cached
                // in _progress, so later reads return the same object.
                return ProgressFrontend<ProgressPhases>.CreateLazy(ref _progress, (IHolderProgressUnmanaged*)_unmanaged);
            }
        }

        protected unsafe void SetLogger(IUnmanagedLogger* logger)
        {
            _log = logger;
        }

        protected unsafe IUnmanagedLogger* Log()
        {
            return _log;
        }

        /// <summary>
        /// The list itself serves as the lock object for the two methods below, so adds and removes
        /// from different threads do not corrupt it.
        /// </summary>
        private readonly List<ExecutionContextDual> _executionQueue = new List<ExecutionContextDual>();

        /// <summary>
        /// Queues the context for its turn on the stream; one job at a time may use it, in the
        /// order they were queued.
        /// </summary>
        public void EnqueueExecution(ExecutionContextDual ctx)
        {
            lock (_executionQueue)
            {
                _executionQueue.Add(ctx);
            }
        }

        public void DequeueExecution(ExecutionContextDual ctx)
        {
            lock (_executionQueue)
            {
                // List.Remove removes only the first matching entry and does nothing if the
                // context is absent.
                _executionQueue.Remove(ctx);
            }
        }

        /// <summary>
        /// Releases the progress frontend; the native stream itself belongs to the derived
        /// frontend that created it.
        /// </summary>
        private unsafe void DestroyUnmanaged()
        {
            // Deactivate tolerates a progress frontend that was never created, so disposing before
            // Progress is read is fine.
            ProgressFrontend<ProgressPhases>.Deactivate(_progress);
            _progress = null;
            _unmanaged = null;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DestroyUnmanaged();
            }
            else
            {
                DestroyUnmanaged();
            }
        }

        ~ExclusiveStreamFrontend()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        //\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\
        public enum ProgressPhases
        {
            Idle = 0,
            Congestion = 1,
            WaitingForWrite = 2,
            WaitingForRead = 3,
        }
    } // class ExclusiveStreamFrontend

    public abstract class IDualStream : System.IO.Stream
    {
        /// <summary>
        /// provides direct access to the unmanaged stream
        /// </summary>
        public abstract unsafe IUnmanagedStream* GetUnmanagedStream();

        /// <summary>
        /// provides information about data streaming progress
        /// </summary>
        public abstract IProgress<ProgressPhases> Progress { get; }

        //\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\
        public enum ProgressPhases
        {
            Idle = 0,
            Buffering = 1,
            WaitingForSharedStream = 2,
            WaitingForWrite = 3,
            WaitingForRead = 4,
            Congestion = 5,
        }
    } // class IDualStream

    public class RasterDataSinkContainer
    {
        /// <summary>
        /// Holds the pointer without freeing it; whoever created the sink keeps ownership.
        /// </summary>
        private unsafe IRasterDataSink* _rasterDataSink;

        public unsafe RasterDataSinkContainer(IRasterDataSink* rasterDataSink)
        {
            _rasterDataSink = rasterDataSink;
        }

        public unsafe IRasterDataSink* RasterDataSink
        {
            get { return _rasterDataSink; }
        }
    } // class RasterDataSinkContainer
} // namespace QUARORIO.PrnShared.Api

namespace QUARORIO.PrnShared.Canon
{
    public class CanonDataOptimize
    {
        private uint _optimizeFlag;

        public CanonDataOptimize(uint flag)
        {
            _optimizeFlag = flag;
        }

        public uint OptimizeFlag
        {
            get { return _optimizeFlag; }
        }

        /// <summary>
        /// Bits are tested from lowest to highest and the first match wins, so flag 3 gives
        /// "Office" and flag 6 gives "Line drawing"; with none of the three low bits set, the name
        /// is empty.
        /// </summary>
        public string Name
        {
            get
            {
                uint flag = _optimizeFlag;
                if ((flag & 1u) != 0u)
                    return "Office";
                else if ((flag & 2u) != 0u)
                    return "Line drawing";
                else if ((flag & 4u) != 0u)
                    return "Image";
                return String.Empty;
            }
        }
    } // class CanonDataOptimize

    //\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\

    public class CanonIpfmlQualityRes
    {
        private ushort _printQuality;
        private ushort _resolutionID;

        public CanonIpfmlQualityRes(ushort printQuality, ushort resolutionId)
        {
            _printQuality = printQuality;
            _resolutionID = resolutionId;
        }

        /// <summary>
        /// Copies the two fields out of the native record, so the native memory can be released
        /// afterwards.
        /// </summary>
        public unsafe CanonIpfmlQualityRes(DEF_IPFML_QUALITY_RES* qualityRes)
            : this(qualityRes->PrintQuality, qualityRes->ResolutionId)
        {
        }

        public ushort PrintQuality
        {
            get { return _printQuality; }
        }

        public ushort ResolutionId
        {
            get { return _resolutionID; }
        }
    } // class CanonIpfmlQualityRes

    //\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\

    public class CanonIpfmlResolution
    {
        public ushort Resolution;
        public ushort Bits;
        public ushort OutputReso;
        public ushort OutputColors;

        public unsafe CanonIpfmlResolution(DEF_IPFML_RESOLUTION* res)
        {
            Resolution = res->Resolution;
            Bits = res->Bits;
            OutputReso = res->OutputReso;
            OutputColors = res->OutputColors;
        }

        /// <summary>
        /// Field-by-field copy, so changes to one instance's public fields do not affect the other.
        /// </summary>
        public CanonIpfmlResolution(CanonIpfmlResolution res)
        {
            Resolution = res.Resolution;
            Bits = res.Bits;
            OutputReso = res.OutputReso;
            OutputColors = res.OutputColors;
        }

        public string ResName
        {
            get
            {
                // Only codes 0 to 2 have names; any other OutputReso gives an empty string, which
                // QualityAndResName then shows as "()".
                switch (OutputReso)
                {
                    case 0:
                        return "1200 x 1200";
                    case 1:
                        return "2400 x 1200";
                    case 2:
                        return "2400 x 2400";
                }
                return String.Empty;
            }
        }
    } // class CanonIpfmlResolution

    public class CanonQualityAndRes
    {
        private Guid _printModeId;
        private ushort _resolutionOption;
        private uint _optimizeModeOption;
        private bool _bidirectional;
        private bool _isRgbPrintMode;
        private CanonDataOptimize _optimization;
        private CanonIpfmlQualityRes _qualityRes;
        private CanonIpfmlResolution _resolutionParam;

        /// <summary>
        /// The resolution and quality records are copied, but the optimization object is shared,
        /// which is harmless because it has no setters. The Guid is copied, not recomputed.
        /// </summary>
        public CanonQualityAndRes(CanonQualityAndRes qualityRes)
        {
            _resolutionParam = new CanonIpfmlResolution(qualityRes._resolutionParam);
            _qualityRes = new CanonIpfmlQualityRes(qualityRes._qualityRes.PrintQuality, qualityRes._qualityRes.ResolutionId);
            _resolutionOption = qualityRes._resolutionOption;
            _optimization = qualityRes._optimization;
            _optimizeModeOption = qualityRes._optimizeModeOption;
            _printModeId = qualityRes._printModeId;
            _bidirectional = qualityRes._bidirectional;
            _isRgbPrintMode = qualityRes._isRgbPrintMode;
        }

        public CanonQualityAndRes(CanonDataOptimize optimize,
           CanonIpfmlQualityRes qualityRes,
           CanonIpfmlResolution res,
           ushort resOption,
           uint optimizeMode,
           int dbType)
        {
            _resolutionParam = res;
            _optimization = optimize;
            _qualityRes = qualityRes;
            _resolutionOption = resOption;
            _optimizeModeOption = optimizeMode;
            // The mode starts unidirectional, and the Guid is computed with that value; setting
            // Bidir later does not change PrintModeId unless CreateHashCode is called again.
            _bidirectional = false;
            // dbType 1 marks an RGB print mode; RgbBits and the Guid's second flag bit both depend
            // on this.
            _isRgbPrintMode = (dbType == 1) ? true : false;
            CreateHashCode(dbType);
        }

        public Guid PrintModeId
        {
            get { return _printModeId; }
        }

        public bool Bidir
        {
            get { return _bidirectional; }
            set { _bidirectional = value; }
        }

        public ushort PrintQuality
        {
            get { return _qualityRes.PrintQuality; }
        }

        public ushort OptimizeFlag
        {
            // The 32-bit flag is cut down to its low 16 bits.
            get { return (ushort)_optimization.OptimizeFlag; }
        }

        public ushort ResolutionID
        {
            get { return _qualityRes.ResolutionId; }
        }

        public int ResolutionHorizontal
        {
            get
            {
                // Codes 1 and 2 give 2400; code 0 and any unknown code give 1200.
                switch (_resolutionParam.OutputReso)
                {
                    case 0:
                        return 1200;
                    case 1:
                        return 2400;
                    case 2:
                        return 2400;
                }
                return 1200;
            }
        }

        public int ResolutionVertical
        {
            get
            {
                // Codes 0 and 1 give 1200; code 2 and every unknown code give 2400.
                switch (_resolutionParam.OutputReso)
                {
                    case 0:
                    case 1:
                        return 1200;
                }
                return 2400;
            }
        }

        public int ProcessingResolutionDpi
        {
            get
            {
                // ResolutionId 0, 1 and 2 map to 150, 300 and 600 dpi; any other id falls back to
                // 600.
                if (_qualityRes.ResolutionId == 2)
                    return 600;
                if (_qualityRes.ResolutionId == 1)
                    return 300;
                if (_qualityRes.ResolutionId == 0)
                    return 150;
                return 600;
            }
        }

        public int RgbBits
        {
            get
            {
                // Only RGB modes report bits: Bits code 0 gives 8 and code 1 gives 10; other
                // codes, and every non-RGB mode, give 0.
                if (!_isRgbPrintMode)
                    return 0;
                switch (_resolutionParam.Bits)
                {
                    case 0:
                        return 8;
                    case 1:
                        return 10;
                }
                return 0;
            }
        }

        public int InputBits
        {
            get
            {
                return _resolutionParam.Bits;
            }
        }

        public bool DotPlacementAccuracy
        {
            get
            {
                // Bit 15 (32768) of the optimize-mode option holds this setting; the setter sets
                // or clears only that bit.
                return (_optimizeModeOption & 32768u) != 0u;
            }
            set
            {
                if (value)
                    _optimizeModeOption |= 32768u;
                else
                    _optimizeModeOption &= ~32768u;
            }
        }

        public ushort OutputReso
        {
            get
            {
                return _resolutionParam.OutputReso;
            }
        }

        public ushort OutputColors
        {
            get
            {
                return _resolutionParam.OutputColors;
            }
        }

        public string QualityName
        {
            get
            {
                // Lowest set bit wins, so PrintQuality 5 gives "Draft"; with none of bits 0 to 2
                // set, the result is empty.
                if ((_qualityRes.PrintQuality & 1) != 0)
                    return "Draft";
                if ((_qualityRes.PrintQuality & 2) != 0)
                    return "Normal";
                if ((_qualityRes.PrintQuality & 4) != 0)
                    return "High";
                return String.Empty;
            }
        }

        public string QualityAndResName
        {
            get
            {
                // Example: PrintQuality 2 with OutputReso 1 gives "Normal(2400 x 1200)", 19
                // characters; CreateHashCode uses this length.
                return QualityName + "(" + _resolutionParam.ResName + ")";
            }
        }

        //\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\//\\

        public void CreateHashCode(int dbType)
        {
            // Packs the mode into 64 bits: PrintQuality in the low byte, ResolutionId from bit 8,
            // then Resolution, Bits, OutputReso and OutputColors one byte each from bit 16 to bit
            // 47, OptimizeFlag from bit 48, and the name length from bit 54; the fields are ORed,
            // so values wider than their slot spill into the next one.
            ulong resultValue = _qualityRes.PrintQuality;
            resultValue |= ((ulong)_qualityRes.ResolutionId) << 8;
            // Shifts bind tighter than OR, so each inner step shifts what has been built so far by
            // 8 and ORs in the next byte; the final shift of 16 places Resolution at bits 16 to 23
            // and OutputColors at bits 40 to 47.
            resultValue |= (((((ulong)_resolutionParam.OutputColors << 8)
                | _resolutionParam.OutputReso) << 8
                | _resolutionParam.Bits) << 8
                | _resolutionParam.Resolution) << 16;
            resultValue |= ((ulong)_optimization.OptimizeFlag) << 48;
            resultValue |= ((ulong)QualityAndResName.Length) << 54;

            // bidirectional and isRgbPrintMode
            ulong resultValue64 = (ulong)((_bidirectional != false ? 1 : 0)
                | (dbType == 1 ? 1 : 0) << 1);

            // The high half holds bit 0 for bidirectional and bit 1 for dbType 1. Example: quality
            // 2, id 1, colors 3, reso 1, bits 0, resolution 5, flag 1 and a 19-character name give
            // 04C1030100050102; with dbType 1 and no bidir the string is
            // 000000000000000204C1030100050102, 32 hex digits, which Guid parses.
            string hashString = String.Format("{0:X16}{1:X16}", resultValue64, resultValue);
            _printModeId = new Guid(hashString);
        }
    } // class CanonQualityAndRes
} // namespace QUARORIO.PrnShared.Canon
