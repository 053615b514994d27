/*
 * Wraps a collection's enumerator and, under a lock, counts successful advances as a zero-based
 * index and records when the end is reached; Current is passed straight through without locking.
 */
using System.Collections.Generic;

namespace QUARORIO.PrnService.Driver.Common
{
	using BasicTools.Util;
	using QUARORIO.PrnService.Driver.Api;
	using System.Collections;

	internal class CountEnumerator<T> : ICountEnumerator<T>
	{
		private readonly object _lock = new object();
		/// <summary>
		/// Position of the current item: -1 before the first successful MoveNext, 0 after it.
		/// </summary>
		private int _currentIndex = -1;
		private IEnumerator<T> _ownEnumerator;
		private bool _terminated;

		public CountEnumerator( ICollection<T> container )
		{
			_ownEnumerator = container.GetEnumerator();
		}

		public int CurrentIndex {
			get {
				lock ( _lock ) {
					return _currentIndex;
				}
			}
		}
		public bool Terminated {
			get {
				lock ( _lock ) {
					return _terminated;
				}
			}
		}

		public T Current {
			get {
				return _ownEnumerator.Current;
			}
		}

		public void Dispose()
		{
			_ownEnumerator.Dispose();
		}

		object System.Collections.IEnumerator.Current {
			get {
				return _ownEnumerator.Current;
			}
		}

		public bool MoveNext()
		{
			// The advance and the update of the index or end flag happen under one lock, so
			// CurrentIndex and Terminated match the enumerator's position.
			lock ( _lock ) {
				var res = _ownEnumerator.MoveNext();
				if ( res ) {
					_currentIndex++;
				}
				else {
					_terminated = true;
				}
				return res;
			}
		}

		public void Reset()
		{
			lock ( _lock ) {
				_ownEnumerator.Reset();
				_currentIndex = -1;
			}
		}
	}
}
