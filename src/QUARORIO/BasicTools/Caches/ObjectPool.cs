using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace QUARORIO.BasicTools.Caches
{
    /// <summary>
    /// This cache controls the cached objects created by <c>ObjectPool.Create</c>
    /// that represents any type and creates <c>T.Defaultconstructor()</c> object instances.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ObjectPool<T> : IDisposable where T : new()
    {
        #region Fields

        /// <summary>
        /// Pool size used by the parameterless Create overload.
        /// </summary>
        private static readonly int defaultNumberOfDefaultObjects = 50;
        private IList<T> _objectCollection = new List<T>();
        #endregion

        #region Construction / Destruction

        /// <summary>
        /// Private so that instances only come from Create, which fills the pool before handing it
        /// out.
        /// </summary>
        private ObjectPool()
        {
        }

        /// <summary>
        /// Creates the ObjectPool cache.
        /// This cache maintains a cache ob objects of type T storing and fetching the objects
        /// from a collection and returning a new one when it is needed.
        /// </summary>
        /// <returns>Returns the ObjectPool object. This can be used to fetch and store cache objects.</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static ObjectPool<T> Create()
        {
            return ObjectPool<T>.Create(defaultNumberOfDefaultObjects);
        }

        /// <summary>
        /// Creates the ObjectPool cache.
        /// This cache maintains a cache ob objects of type T storing and fetching the objects
        /// from a collection and returning a new one when it is needed.
        /// </summary>
        /// <param name="numberOfDefaultObjects">Number of objects T to create initially and keep within
        /// a collection.</param>
        /// <returns>Returns the ObjectPool object. This can be used to fetch and store cache objects.</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static ObjectPool<T> Create(int numberOfDefaultObjects)
        {
            // Prefilling happens before the pool is returned, so no other thread can see a partly
            // filled pool.
            ObjectPool<T> value = new ObjectPool<T>();         
            value.CreateObjects(numberOfDefaultObjects);
            return value;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets one object from the pool or creates a new one if the pool is empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public T GetOne()
        {
            T value;

            value = default(T);

            // Takes from the end of the list so the removal does not shift the remaining items; an
            // empty pool falls back to a fresh default-constructed instance.
            if (_objectCollection.Count > 0)
            {
                value = _objectCollection[_objectCollection.Count - 1];
                _objectCollection.RemoveAt(_objectCollection.Count - 1);
            }
            else
            {
                value = new T();
            }

            return value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void StoreOne(T instance)
        {
            // A duplicate store is ignored, so one instance cannot be handed out twice by later
            // GetOne calls. Contains is a linear scan, so each store costs time in proportion to
            // the pool size.
            if (!_objectCollection.Contains(instance))
            {
                _objectCollection.Add(instance);
            }
        }

        /// <summary>
        /// Only instances still in the pool are disposed; objects currently handed out are left to
        /// their holders.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        void IDisposable.Dispose()
        {
            foreach (T obj in _objectCollection)
            {
                if (obj is IDisposable)
                {
                    (obj as IDisposable).Dispose();
                }
            }

            _objectCollection.Clear();
        }

        /// <summary>
        /// A count of zero or less creates nothing and leaves the pool empty.
        /// </summary>
        void CreateObjects(int objectsByCreationCount)
        {
            int i = 0;
            while (i < objectsByCreationCount)
            {
                i++;
                _objectCollection.Add(new T());
            }
        }
        #endregion
    }
}
