using System;
using System.Collections.Generic;
using System.Reflection.Emit;

namespace QUARORIO.BasicTools.Caches
{
    /// <summary>
    /// This cache is used to store instances. By getting an instance the caller can rent the instance
    /// and must hold the <see cref="IHolder"/> as long as the instance is used.
    /// Once the Holder object becomes destroyed or disposed the instance is stored into the cache again.
    /// So this cache can handle unmanaged memory as well
    /// </summary>
    public class ObjectPool2<T> : IDisposable where T : class
    {
        public delegate T CreateInstanceDelegate();

        public interface IHolder : IDisposable
        {
            T Instance { get; }

            void Release();
        }

        /// <summary>
        /// Returns its instance to the pool exactly once, either on Dispose, on Release, or from
        /// the finalizer if the holder is dropped without either.
        /// </summary>
        private class Holder : IHolder, IDisposable
        {
            private readonly ObjectPool2<T> _pool;
            private T _instance;
            private int _released = 0;

            public Holder(ObjectPool2<T> pool, T instance)
            {
                _pool = pool;
                _instance = instance;
            }

            /// <summary>
            /// Runs on the finalizer thread, so returning the instance here takes the pool lock
            /// from that thread.
            /// </summary>
            ~Holder()
            {
                Release();
            }

            public T Instance
            {
                get { return _instance; }
            }

            public void Release()
            {
                // The atomic swap makes concurrent Release, Dispose and finalizer calls return the
                // instance only once; only the caller that sees 0 proceeds.
                int released = System.Threading.Interlocked.Exchange(ref _released, 1);
                if (released == 0)
                {
                    _pool.Release(_instance);
                }
            }

            public void Dispose()
            {
                Release();

                // Finalization is only suppressed after the release has run, so a holder is never
                // lost without returning its instance.
                GC.SuppressFinalize(this);
            }
        }

        #region Fields

        private readonly CreateInstanceDelegate _creator;

        /// <summary>
        /// Entries are weak, so idle instances can still be garbage-collected and are then dropped
        /// on the next Alloc.
        /// </summary>
        private readonly List<WeakReference> _pool = new List<WeakReference>();

        /// <summary>
        /// Reused scratch list, because entries cannot be removed from _pool while it is being
        /// enumerated.
        /// </summary>
        private readonly List<WeakReference> _toDelete = new List<WeakReference>();

        private readonly object _lock = new object();

        #endregion

        public ObjectPool2(CreateInstanceDelegate creator)
        {
            _creator = creator;
        }

        /// <summary>
        /// Acquire an instance.
        /// </summary>
        /// <returns>an instance of type T</returns>
        /// <remarks>Once no one holds a reference on the obejct, the object is put back into the cache</remarks>
        public IHolder Alloc()
        {
            lock (_lock)
            {
                T instance = default(T);

                // One pass both collects dead entries and takes the first live instance; further
                // live entries stay in the pool.
                foreach (WeakReference weakReference in _pool)
                {
                    if (!weakReference.IsAlive)
                    {
                        _toDelete.Add(weakReference);
                    }
                    else if (instance == null)
                    {
                        // Target can still turn null between the IsAlive check and this read; a
                        // null result leaves instance null so the creator is used.
                        instance = (T)weakReference.Target;
                        _toDelete.Add(weakReference);
                    }
                }

                foreach (WeakReference weakReference in _toDelete)
                {
                    _pool.Remove(weakReference);
                }

                _toDelete.Clear();

                if (instance == null)
                {
                    instance = _creator();
                }

                Holder result = new Holder(this, instance);

                return result;
            }
        }

        /// <summary>
        /// Only pooled instances that are still alive are disposed; instances currently held are
        /// returned to the cleared pool by their holders later.
        /// </summary>
        public void Dispose()
        {
            lock (_lock)
            {
                foreach (WeakReference weakReference in _pool)
                {
                    if (weakReference.IsAlive)
                    {
                        IDisposable disposable = weakReference.Target as IDisposable;
                        if (disposable != null)
                        {
                            disposable.Dispose();
                        }
                    }
                }

                _pool.Clear();
            }
        }

        private void Release(T instance)
        {
            lock (_lock)
            {
                _pool.Add(new WeakReference(instance));
            }
        }
    }
}
