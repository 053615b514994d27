/*
 * Stores errors both in one flat list and grouped by the item they belong to, and tells logged-in
 * observers when the set changes. Every change restarts a one-shot 200 ms timer, so a burst of
 * changes produces one notification after the last of them. When the timer fires, each observer's
 * ErrorPoolChanged runs while the pool lock is held, and observers read the errors back through
 * GetAllErrors. All members share one lock object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Timers;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes.QuarorioResult;
using Newtonsoft.Json;
using System.Linq;
using System.Collections;
using QuarorioResult = QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.UIErrorUpdater
{
    public class ErrorPool<ItemType> : IErrorPool<ItemType>
    {
        private object _semaphore = new object();
        private List<IError<ItemType>> _allErrors = new List<IError<ItemType>>();
        /// <summary>
        /// Per-item index kept in step with _allErrors; an item's entry is removed once its list
        /// becomes empty.
        /// </summary>
        private Dictionary<ItemType, List<IError<ItemType>>> _errorsByItems = new Dictionary<ItemType, List<IError<ItemType>>>();
        private List<IErrorObserver> _errorObservers = new List<IErrorObserver>();
        /// <summary>
        /// AutoReset is turned off in the constructor, so each Start yields at most one Elapsed
        /// event.
        /// </summary>
        private System.Timers.Timer _updateDelayTimer = new System.Timers.Timer(200);

        public ErrorPool()
        {
            _updateDelayTimer.AutoReset = false;
            _updateDelayTimer.Elapsed += _timer_Elapsed;
        }
        public QuarorioResult.IQuarorioResult GetAllErrors(out IList<IError<ItemType>> errors)
        {
            // Returns a new list holding the same error objects, so callers can iterate it without
            // the lock while the pool changes.
            errors = new List<IError<ItemType>>();
            lock (_semaphore)
            {
                foreach(IError<ItemType> error in _allErrors)
                {
                    errors.Add(error);
                }
            }
            return QuarorioResult.QuarorioResultFactory.GetSuccess();
        }

        public QuarorioResult.IQuarorioResult GetErrorsForItem(ItemType item, out IList<IError<ItemType>> errors)
        {
            errors = new List<IError<ItemType>>();
            // A null item gives an error result with an empty list; an item with no errors gives
            // success with an empty list.
            if (item == null)
            {
                return QuarorioResult.QuarorioResultFactory.GetErrorFromException(new NullReferenceException());
            }
            lock (_semaphore)
            {
                if (!_errorsByItems.ContainsKey(item) ||
                    _errorsByItems[item] == null ||
                    _errorsByItems[item].Count == 0)
                {
                    return QuarorioResult.QuarorioResultFactory.GetSuccess();
                }
                foreach (IError<ItemType> error in _errorsByItems[item])
                {
                    errors.Add(error);
                }
            }
            return QuarorioResult.QuarorioResultFactory.GetSuccess(); ;
        }

        public QuarorioResult.IQuarorioResult AddError(IError<ItemType> error)
        {
            if (error == null)
            {
                return QuarorioResult.QuarorioResultFactory.GetErrorFromException(new NullReferenceException());
            }
            lock (_semaphore)
            {
                _allErrors.Add(error);
                // The item is the dictionary key, so an error whose Item is null makes Dictionary
                // throw ArgumentNullException.
                if (!_errorsByItems.ContainsKey(error.Item) ||
                    _errorsByItems[error.Item] == null)
                {
                    _errorsByItems[error.Item] = new List<IError<ItemType>>();
                }
                _errorsByItems[error.Item].Add(error);

                RestartUpdateDelayTimer();
            }
            return QuarorioResult.QuarorioResultFactory.GetSuccess();
        }

        public QuarorioResult.IQuarorioResult RemoveErrors(ItemType item, UpdateGroup groupID)
        {
            if (item == null)
            {
                return QuarorioResult.QuarorioResultFactory.GetErrorFromException(new NullReferenceException());
            }
            lock (_semaphore)
            {
                List<IError<ItemType>> errors;
                if (_errorsByItems.TryGetValue(item, out errors) == false)
                {
                    return QuarorioResult.QuarorioResultFactory.GetSuccess();
                }
                int i = 0;
                var anyErrorWasDeleted = false;
                // i advances only when the entry is kept, because RemoveAt shifts the next entry
                // into slot i. With groups [A, B, A] and A removed: at i=0 A is removed, giving
                // [B, A]; B is kept, so i becomes 1; then A is removed, leaving [B].
                while (errors.Count > i)
                {
                    if(errors[i].GroupID == groupID)
                    {
                        // Remove takes the first equal entry from the flat list, which keeps both
                        // collections in step.
                        _allErrors.Remove(errors[i]);
                        errors.RemoveAt(i);
                        anyErrorWasDeleted = true;
                    }
                    else
                    {
                        i++;
                    }
                }
                if (errors.Count == 0)
                {
                    _errorsByItems.Remove(item);
                }
                // Observers are not notified unless something was deleted, so a call that matched
                // nothing causes no refresh.
                if (anyErrorWasDeleted == true)
                {
                    RestartUpdateDelayTimer();
                }
            }
            return QuarorioResult.QuarorioResultFactory.GetSuccess();
        }

        public QuarorioResult.IQuarorioResult RemoveAllErrors()
        {
            lock (_semaphore)
            {
                _allErrors.Clear();
                _errorsByItems.Clear();
                RestartUpdateDelayTimer();
                return QuarorioResult.QuarorioResultFactory.GetSuccess();
            }
        }

        public QuarorioResult.IQuarorioResult LogIn(IErrorObserver errorVisualizer)
        {
            if (errorVisualizer == null)
            {
                return QuarorioResult.QuarorioResultFactory.GetErrorFromException(new NullReferenceException());
            }

            lock (_semaphore)
            {
                // A second login of the same observer is refused with an error result, so no
                // observer is notified twice per change.
                if (_errorObservers.Contains(errorVisualizer))
                {
                    Trace.WriteLine("Error observer already Logged in!");
                    return QuarorioResult.QuarorioResultFactory.GetCustomError("Unexpected error!");
                }
                _errorObservers.Add(errorVisualizer);
            }
            return QuarorioResult.QuarorioResultFactory.GetSuccess(); ;
        }

        public QuarorioResult.IQuarorioResult LogOut(IErrorObserver errorVisualizer)
        {
            if (errorVisualizer == null)
            {
                return QuarorioResult.QuarorioResultFactory.GetErrorFromException(new NullReferenceException());
            }

            lock (_semaphore)
            {
                if (_errorObservers.Contains(errorVisualizer) == false)
                {
                    Trace.WriteLine("Error observer already Logged in!");
                    return QuarorioResult.QuarorioResultFactory.GetSuccess(); ;
                }
                _errorObservers.Remove(errorVisualizer);
            }
            return QuarorioResult.QuarorioResultFactory.GetSuccess(); ;
        }

        /// <summary>
        /// Restarts the timer only when the pool is empty; with errors present, nothing is
        /// scheduled.
        /// </summary>
        public void Refresh()
        {
            lock (_semaphore)
            {
                if (_allErrors.Count == 0)
                {
                    RestartUpdateDelayTimer();
                }
            }
        }

        /// <summary>
        /// Stop then Start resets the countdown to the full 200 ms, even if it was already running.
        /// Every caller here calls it with the lock held.
        /// </summary>
        void RestartUpdateDelayTimer()
        {
            _updateDelayTimer.Stop();
            _updateDelayTimer.Start();
        }

        void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Holding the lock keeps the observer list and the errors fixed while observers run;
            // their calls back into GetAllErrors re-enter the lock on the same thread, which
            // Monitor allows.
            lock (_semaphore)
            {
                foreach(IErrorObserver observer in _errorObservers)
                {
                    observer.ErrorPoolChanged();
                }
            }
        }
    }
}
