/*
 * Serialises work across processes with a named system mutex named after a GUID's string form, so
 * every instance built with the same GUID shares one lock. The constructor creates or opens the
 * mutex and widens its access list. Callers then pair Lock with Unlock on the same thread, since
 * only the owning thread can release a mutex.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

namespace QUARORIO.Db
{
    [ComVisible(false)]
	public class CriticalBase
	{
        private readonly Mutex _namedMutex;

        public CriticalBase(Guid mutexID)
        {
            try {
                // The mutex is not initially owned, so construction never takes the lock. The
                // allow-full-control rule for the world SID lets processes under other accounts
                // open the same mutex.
                _namedMutex = new Mutex(false, mutexID.ToString());
                var security = _namedMutex.GetAccessControl();
                var rule= new System.Security.AccessControl.MutexAccessRule(
                    new System.Security.Principal.SecurityIdentifier(
                     System.Security.Principal.WellKnownSidType.WorldSid,null),
                        System.Security.AccessControl.MutexRights.FullControl,
                            System.Security.AccessControl.AccessControlType.Allow);

                security.AddAccessRule(rule);
                _namedMutex.SetAccessControl(security);
            }
            catch(UnauthorizedAccessException){
                // Reached when the access list cannot be read or changed. The mutex is reopened
                // with just Synchronize, which waiting needs, and Modify, which releasing needs.
                _namedMutex = Mutex.OpenExisting(mutexID.ToString(), 
                    System.Security.AccessControl.MutexRights.Modify | 
                        System.Security.AccessControl.MutexRights.Synchronize);
            }

        }

        /// <summary>
        /// Waits up to 60 seconds. Returns false on timeout or on a disposed handle; an
        /// abandoned mutex is acquired and returns true.
        /// </summary>
        public bool Lock()
        {
            bool success = false;
            try {
                success = _namedMutex.WaitOne(60000, false);
            }
            catch(ObjectDisposedException e) {
                Trace.TraceError("{0}: {1}: {2}", GetType(), "Lock", e.Message);
            }
            catch (AbandonedMutexException e) {
                Trace.TraceError("{0}: {1}: {2}", GetType(), "Lock", e.Message);
                success = true;
            }
            
            return success;
        }

        public void Unlock()
        {
            try{
                // Throws ApplicationException when the calling thread does not own the mutex, for
                // example after Lock timed out; that is traced and ignored.
                _namedMutex.ReleaseMutex();
            }
            catch (ApplicationException e) {
                Trace.TraceError("{0}: {1}: {2}", GetType(), "Unlock", e.Message);
            }
        }
	}

    [ComVisible(false)]
	public class CriticalUniqueID : CriticalBase
	{
        public CriticalUniqueID() : base(new Guid("{B4367D43-2956-4f92-8D3C-9FEB2E81113F}"))
        {
        }
	}
}
