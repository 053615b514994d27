/*
 * Generic list wrapper that passes each IList<T> member straight to a private List<T> and adds no
 * checks of its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DbSetup.Migration.Data
{
	internal  class Pool<T> : IList<T>
    {
        /// <summary>
        /// Holds items in insertion order; duplicates and nulls are allowed, as List&lt;T&gt;
        /// allows them.
        /// </summary>
        private List<T> entities = new List<T>();
		public Pool()
		{
          
		}

        #region IList<T> Members

        public int IndexOf(T item)
        {
            return entities.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
           entities.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
           entities.RemoveAt(index);
        }

        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the inner list.
        /// </summary>
        public T this[int index]
        {
            get
            {
                return entities[index];
            }
            set
            {
                entities[index] = value;
            }
        }

        #endregion

        #region ICollection<T> Members

        public void Add(T item)
        {
            entities.Add(item);
        }

        public void Clear()
        {
            entities.Clear();
        }

        /// <summary>
        /// Uses T's default equality, so for reference types that do not override Equals only the
        /// same instance matches.
        /// </summary>
        public bool Contains(T item)
        {
          return entities.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            entities.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return entities.Count; }
        }

        /// <summary>
        /// Always writable; Add, Insert and Remove change the inner list directly.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(T item)
        {
          return entities.Remove(item);
        }

        #endregion

        #region IEnumerable<T> Members

        /// <summary>
        /// Returns the List&lt;T&gt; enumerator, so adding or removing items during enumeration
        /// throws InvalidOperationException.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return entities.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return entities.GetEnumerator();
        }

        #endregion
    }

 
}
