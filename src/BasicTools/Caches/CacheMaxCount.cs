using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace BasicTools.Caches
{
    /// <summary>
    /// CacheMaxCount can for example be used in RemotingServices, to save memory and overhead
    /// </summary>
    /// <typeparam name="K"></typeparam> for example name of Dll that should be loaded
    /// <typeparam name="V"></typeparam> for example System.Reflection.Assembly that holds the Dll in memory
    [ComVisible(false)]
    public class CacheMaxCount<K, V>
    {
        public int MaxItemCount
        {
            // All members lock on this instance; outside code locking the same object can block
            // them.
            get { lock (this) { return _maxItemCount; } }
            set
            {
                lock (this)
                {
                    // Lowering the limit evicts the oldest entries at once.
                    if (value > 0)
                    {
                        _maxItemCount = value;
                        TryToRemoveObsoleteValues();
                    }
                    else
                        throw new System.Exception("Invalid CacheMaxCount<K, V>.MaxItemCount <= 0 ");
                }
            }
        }

        /// <summary>
        /// Every key here is also in _whichKey2Remove, in insertion order; both collections must
        /// change together.
        /// </summary>
        private Dictionary<K, V> _key2Value = new Dictionary<K, V>();

        /// <summary>
        /// Since a list preserve its order, the order of this list can be used to track
        /// the order of addition of the dictionary _key2Value, so that we can remove
        /// the first added Element
        /// </summary>
        private List<K> _whichKey2Remove = new List<K>();

        /// <summary>
        /// The current numbers of value, in our dictionary _key2Value
        /// </summary>
        public int Count
        {
            get { lock (this) { return _key2Value.Count; } }
        }

        private int _maxItemCount = 5;

        /// <param name="theMaxItemCount">
        /// Define the maximum number of element we want to hold in memory, should be greater than 0
        /// </param>
        public CacheMaxCount(int theMaxItemCount)
        {
            lock(this)
            {
                // A limit of zero or less is ignored and the default of 5 stays.
                if (theMaxItemCount > 0)
                {
                    _maxItemCount = theMaxItemCount;
                }
            }
        }

        public bool TryGetValue(K key, out V value)
        {
            lock (this)
            {
                return _key2Value.TryGetValue(key, out value);
            }
        }

        public void InsertValue(K key, V value)
        {
            lock (this)
            {
                V theValue = default(V); 
           
                // Replacing a value keeps the key's original age, so an update does not save it
                // from eviction.
                if (_key2Value.TryGetValue(key, out theValue))
                {//the key is not new we have to replace its value
                    _key2Value[key] = value; 
                }
                else
                {//the key is new
                    _key2Value.Add(key, value);
                    _whichKey2Remove.Add(key);
                    // With a limit of 2, inserting A, B, C evicts A.
                    TryToRemoveObsoleteValues();
                }
            }
        }

        public void Clear()
        {
            lock (this)
            {
                _key2Value.Clear();
                _whichKey2Remove.Clear();
            }
        }

        /// <summary>
        /// Force the destruction of the element of key: Key, if it is present in the dictionary
        /// </summary>
        /// <param name="key">
        /// the key of the element we want to remove
        /// </param>
        /// <returns>
        /// true if the key is in the dictionary and has benn remove false else
        /// </returns>
        public bool RemoveKey(K key)
        {
            lock (this)
            {
                bool theRemove = _key2Value.Remove(key);
                // List.Remove is a linear scan, so removing a key costs time in proportion to the
                // cache size.
                _whichKey2Remove.Remove(key);
                return theRemove;
            }
        }

        private void TryToRemoveObsoleteValues()
        {
            lock (this)
            {
                // Count locks again; lock is re-entrant on the same thread, so this does not
                // deadlock.
                while (Count > _maxItemCount)
                {//we have too mutch element we should remove the oldest ones
                    _key2Value.Remove(_whichKey2Remove[0]);
                    _whichKey2Remove.RemoveAt(0);
                }
            }
        }
    }
}
