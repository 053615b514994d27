/*
 * Mirrors the errors of one error pool as a list sorted by rank and priority, which UI code reads
 * by index. Setting ErrorPool logs the observer in, after which the pool calls ErrorPoolChanged.
 * That call copies the pool's errors into the private list, sorts them and raises
 * ErrorListChanged. CleanUp logs the observer out of the pool again.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CP.Validation;
using System.Threading;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.UIErrorUpdater
{
    public class ErrorObserver<T> : IErrorObserver, IErrorList
    {
        /// <summary>
        /// Orders errors by descending Rank, then by descending Priority, with nulls last; for
        /// equal Rank, Priority 5 against 3 returns -1, so the 5 sorts first.
        /// </summary>
        public class ErrorComparer : IComparer<IError<T>>
        {
            public int Compare(IError<T> x, IError<T> y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }

                if (x == null)
                {
                    return 1;
                }

                if (y == null)
                {
                    return -1;
                }

                if(x.Rank > y.Rank)
                {
                    return -1;
                }

                if(x.Rank == y.Rank)
                {
                    if (x.Priority > y.Priority)
                        return -1;
                    if (x.Priority == y.Priority)
                        return 0;
                }

                // Reached when x has the lower Rank, or the same Rank and the lower Priority, so x
                // sorts after y.
                return 1;
            }
        }

        IErrorPool<T> _errorPool;
        public IErrorPool<T> ErrorPool
        {
            get
            {
                return _errorPool;
            }
            set
            {
                // A non-null pool gets this observer logged in; null logs out of the current pool
                // before the field is cleared.
                if (value != null)
                {
                    value.LogIn(this);
                }
                else
                {
                    if (_errorPool != null)
                    {
                        _errorPool.LogOut(this);
                    }
                }
                _errorPool = value;
            }
        }

        /// <summary>
        /// Needs a pool to be set. The list is emptied first, so readers may briefly see zero
        /// errors. If the first fetch is empty, the method waits 100 ms and fetches again; the
        /// second fetch always replaces the first.
        /// </summary>
        public void ErrorPoolChanged()
        {
            IList<IError<T>> errors;
            EventHandler handler;

            lock (_list)
            {
                _list.Clear();
            }
            _errorPool.GetAllErrors(out errors);
            if(errors.Count == 0)
            {
                Thread.Sleep(100);
            }
            _errorPool.GetAllErrors(out errors);
            lock (_list)
            {
                foreach (IError<T> error in errors)
                {
                    _list.Add(error);
                }
                
                _list.Sort(_comparer);
            }

            // The delegate is copied to a local, so a handler removed on another thread between
            // the check and the call cannot cause a null invocation.
            handler = _errorListChanged;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }
        public void CleanUp()
        {
            if (_errorPool != null)
            {
                _errorPool.LogOut(this);
            }
        }

        /// <summary>
        /// Like the other index getters, an index past the end returns a neutral value instead of
        /// throwing.
        /// </summary>
        public UpdateGroup GetErrorGroup(int iIndex)
        {
            UpdateGroup errorGroup = UpdateGroup.Unknown_Unknown;
            lock (_list)
            {
                if (_list.Count > iIndex)
                {
                    errorGroup = _list[iIndex].GroupID;
                }
            }
            return errorGroup;
        }

        public string GetErrorDescription(int index)
        {
            lock (_list)
            {
                if (_list.Count <= index)
                {
                    return String.Empty;
                }
                return _list[index].Description;
            }
        }
        public MsgRank GetErrorMessageRank(int index)
        {
            lock (_list)
            {
                if (_list.Count <= index)
                {
                    return MsgRank.Info;
                }
                return _list[index].Rank;
            }
        }
        public Guid GetElementID(int index)
        {
            lock (_list)
            {
                if(_list.Count <= index)
                {
                    return System.Guid.Empty;
                }
                return _list[index].ID;
            }
        }
        public int GetNumberOfErrors()
        {
            lock (_list)
            {
                return _list.Count;
            }
        }


        event EventHandler _errorListChanged;
        public event EventHandler ErrorListChanged
        {
            add
            {
                _errorListChanged += value;
            }
            remove
            {
                _errorListChanged -= value;
            }
        }

        List<IError<T>> _list = new List<IError<T>>();
        ErrorComparer _comparer = new ErrorComparer();

    }
}
