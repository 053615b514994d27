/*
 * Keeps a fixed number of objects keyed by Guid in a ring buffer. AddObject writes each item at
 * the write position and advances it, wrapping to slot 0, so once the buffer is full the oldest
 * entry is overwritten. GetItem searches backward from the newest entry.
 */
using System;

namespace QUARORIO.CP.Tools
{
    public class Cache
    {
        #region private helper structure

        private class CacheItem
        {
            public Guid _key;
            public object _item;

            public CacheItem(Guid key, object newItem)
            {
                _key = key;
                _item = newItem;
            }
        }

        #endregion

        #region members

        private int _noItems;
        /// <summary>
        /// Slot for the next write. GetItem's backward search also ends here.
        /// </summary>
        private int _indexCounter;
        private CacheItem[] _array;

        #endregion

        #region constructor && geters-seters

        public Cache(int noItems)
        {
            this._noItems = noItems;
            _indexCounter = 0;
            _array = new CacheItem[noItems];
        }

        #endregion

        #region public methods

        /// <summary>
        /// noItems must be at least 1. With 0 the array is empty and the first write throws.
        /// </summary>
        public bool AddObject(Guid key, object newItem)
        {
            _array[_indexCounter] = new CacheItem(key, newItem);

            if (_array[_indexCounter] == null)
                return false;

            _indexCounter++;

            if (_indexCounter >= _noItems)
                _indexCounter = 0;

            return true;
        }

        public object GetItem(Guid key)
        {
            // Example with 3 slots and _indexCounter 1: the loop checks slot 0, wraps to slot 2,
            // then stops when i reaches 1. If a key was added more than once, the most recent
            // match is returned.
            for (int i = _indexCounter - 1; i != _indexCounter; i--)
            {
                if (i < 0)
                    i = _noItems - 1;

                if (_array[i] != null && key == _array[i]._key)
                    return _array[i]._item;

                if (i == _indexCounter)
                    break;
            }

            return null;
        }

        /// <summary>
        /// Empties every slot but leaves _indexCounter where it was, so writing resumes at the same
        /// position.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < _noItems; i++)
            {
                _array[i] = null;
            }
        }

        #endregion
    }
}
