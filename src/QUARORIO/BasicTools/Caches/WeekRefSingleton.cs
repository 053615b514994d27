using System;

namespace QUARORIO.BasicTools.Caches
{
    /// <summary>
    /// Same a WeakRefSingleton2, but always uses the paramterless constructor to create new instances of T.
    /// </summary>
    public class WeakRefSingleton<T> : WeakRefSingleton2<T> where T:class, new()
    {
        /// <summary>
        /// Static method, so it can be passed as the creator delegate from the base constructor
        /// call.
        /// </summary>
        static T CreateByNew()
        {
            return new T();
        }

        public WeakRefSingleton() : base(CreateByNew)
        {
        }
    }


    /// <summary>
    /// Thread-safe singleton that holds its instance by a weak reference and recreates it on demand.
    /// </summary>
    public class WeakRefSingleton2<T> where T : class
    {
        public delegate T CreateInstanceDelegate();

        private System.WeakReference _instance;

        readonly CreateInstanceDelegate _creator;

        readonly object _lock = new object();

        public WeakRefSingleton2(CreateInstanceDelegate creator)
        {
            if (creator == null)
            {
                throw new ArgumentNullException();
            }

            _creator = creator;
        }

        /// <summary>
        /// Double-checked: the unlocked read is the fast path, and the re-read under the lock
        /// ensures that only one thread creates the instance when the target has been collected.
        /// </summary>
        public T Instance
        {
            get
            {
                // The strong reference is held in a local, so the object cannot be collected
                // between the Target read and the return.
                T st = null;

                if (_instance != null)
                {
                    st = (T)_instance.Target;
                }

                if (st == null)
                {
                    lock (_lock)
                    {
                        if (_instance != null)
                        {
                            st = (T)_instance.Target;
                        }

                        if (st == null)
                        {
                            // The creator may return null. In that case null is returned and
                            // creation is tried again on every call.
                            st = _creator();
                            _instance = new WeakReference(st);
                        }
                    }
                }
                return st;
            }
        }
    }
}
