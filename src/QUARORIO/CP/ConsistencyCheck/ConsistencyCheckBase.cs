/*
 * Runs one consistency check on a worker thread and reports through events. StartCheck clears
 * state and starts the thread, which raises DBEntriesSet with the total from GetNumberOfItems,
 * runs the subclass's DoCheck, and finally raises CheckFinished. Subclasses add findings with
 * AddItem and publish them with OnInconsistentChanged, which hands the collected items to
 * listeners and then empties the list, so items arrive in batches. IsTerminated, set by StopCheck
 * or by an exception, is the flag that DoCheck loops poll to stop early.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using QUARORIO.CPTypes.QuarorioResult;

using BasicTools.Logging;

namespace QUARORIO.CP.ConsistencyCheck
{
    /// <summary>
    /// This base class is used for checking and seaching inconsistencies in colorproof.
    /// </summary>
    [Log("DbCheck")]
    public abstract class ConsistencyCheckBase : global::BasicTools.TraceBase<ConsistencyCheckBase>
    {
        #region local vars
        private Thread _checkThread = null;
        private IConsistencyCheckEnvironment _env = null;
        private bool _isWorking = false;
        private bool _isTerminated = false;
        private int _inconsistencies = 0;

        /// <summary>
        /// Holds the findings added since the last OnInconsistentChanged. It is emptied there only
        /// when a listener is attached; otherwise it keeps growing.
        /// </summary>
        private List<ConsistencyInfoItem> _infoItems = new List<ConsistencyInfoItem>();

        private int _itemCount = 0;
        /// <summary>
        /// Set from GetNumberOfItems at the start of each run; it is the divisor for progress
        /// percentages.
        /// </summary>
        private int _itemNumber = 0; 
        #endregion

        internal abstract int GetNumberOfItems();

        protected abstract void DoCheck();

        #region props
        protected IConsistencyCheckEnvironment Environment
        {
            get { return _env; }
        }

        public bool IsWorking
        {
            get { return this._isWorking; }
        }

        internal bool IsTerminated
        {
            get { return this._isTerminated; }
        }

        internal int Inconsistencies
        {
            get { return this._inconsistencies; }
            set { this._inconsistencies = value; }
        }

        internal List<ConsistencyInfoItem> InfoItems
        {
            get { return this._infoItems; }
        }

        internal int ItemCount
        {
            get { return this._itemCount; }
            set { this._itemCount = value; }
        } 

        internal int ItemNumber
        {
            get { return this._itemNumber; }
        }
        #endregion

        public ConsistencyCheckBase() : base()
        {
            _env = null;
        }

        public ConsistencyCheckBase(IConsistencyCheckEnvironment env) : base()
        {
            _env = env;
        }

        #region public methodes

        /// <summary>
        /// Adds an entry into list of all Items.
        /// </summary>
        /// <param name="item">ConsistencyInfoItem</param>
        public void AddItem(ConsistencyInfoItem item)
        {
            // A duplicate, judged by List.Contains and so by the item's equality, is dropped
            // without logging.
            if (_infoItems.Contains(item))
                return;

            Trace(TraceLevels.Info, item.ShortMessage);

            _infoItems.Add(item);
        }

        /// <summary>
        /// Adds the items.
        /// </summary>
        /// <param name="items">The items.</param>
        public void AddItemRange(List<ConsistencyInfoItem> items)
        {
            items.ForEach(i => AddItem(i));
        }

        /// <summary>
        /// Starts the checking process in a separate foreground thread.
        /// </summary>
        public void StartCheck()
        {
            ClearAll();
            
            // Publishes zero inconsistencies and an empty list, so listeners reset before any new
            // findings arrive.
            OnInconsistentChanged();

            _checkThread = new Thread(new ThreadStart(StartCheckAsync));
            _checkThread.Name = "ConsistencyCheckThread";
            
            // The worker copies the caller's cultures, so localized resource messages built during
            // the check use the caller's language.
            _checkThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            _checkThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            
            // The apartment state must be set before Start, because it cannot be changed once the
            // thread is running.
            _checkThread.SetApartmentState(ApartmentState.STA);
            _checkThread.Start();
        }

        /// <summary>
        /// Stops this instance of <see cref="ConsistencyCheckBase"/>.
        /// </summary>
        public void StopCheck()
        {
            // The flag lets DoCheck loops stop after the current item. If the thread has not ended
            // within 5000 ms, it is aborted.
            _isTerminated = true;
            if (_checkThread != null)
            {
                _checkThread.Join(5000);
                if (_checkThread.IsAlive)
                    _checkThread.Abort();
            }

            ClearAll();
        }
        #endregion

        #region private methodes

        private void ClearAll()
        {
            ItemCount = 0;
            Inconsistencies = 0;

            _infoItems.Clear();
        }

        private void StartCheckAsync()
        {
            _isWorking = true;
            // Reset here so a flag left over from an earlier StopCheck does not end the new run at
            // once.
            _isTerminated = false;

            try
            {
                OnDBEntriesSet();
                DoCheck();
            }
            catch(System.Exception ex)
            {
                // Any exception from GetNumberOfItems or DoCheck is logged and treated like a
                // stop, so CheckFinished reports false.
                Logging.Log(ex);

                _isTerminated = true;
            }
            finally
            {
                _isWorking = false;

                // CheckFinished carries true only when the run was neither stopped nor failed.
                if (_isTerminated)
                    OnCheckFinished(false);
                else
                    OnCheckFinished(true);
            }
        }
        #endregion

        #region events
        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
        public event EventHandler<InconsistentChangedEventArgs> InconsistentChanged;
        public event EventHandler<CheckFinishedEventArgs> CheckFinished;
        public event EventHandler<DBEntriesSetEventArgs> DBEntriesSet;

        protected void OnProgressChangedWithItemCount()
        {
            // Example: an ItemCount of 3 with an _itemNumber of 4 gives 75.
            int percent = ConsistencyCheckTools.CalculateProgressPercent(ItemCount, _itemNumber);

            OnProgressChanged(new ProgressChangedEventArgs(percent));
        }

        protected void OnProgressChanged(ProgressChangedEventArgs e)
        {
            if (ProgressChanged != null)
                ProgressChanged(this, e);
        }

        protected void OnInconsistentChanged()
        {
            if (InconsistentChanged == null)
                return;

            // The list is cleared right after the handlers return, so each call hands over only
            // the items added since the previous call.
            InconsistentChangedEventArgs e = new InconsistentChangedEventArgs(Inconsistencies, _infoItems);
            InconsistentChanged(this, e);
            _infoItems.Clear();
        }

        /// <summary>
        /// Flattens a result tree into info items. A succeeded or SUCCEEDED_INCOMPLETE result
        /// yields nothing. Otherwise items from the nested results are gathered recursively and
        /// deduplicated by ShortMessage. Only when they yield none does this result's own
        /// UserMessage become an item, with its Tag, if present, as the single related file path.
        /// </summary>
        protected List<ConsistencyInfoItem> ConvertResult(Guid entityID, object tag, IQuarorioResult result)
        {
            List<ConsistencyInfoItem> list = new List<ConsistencyInfoItem>();
            if (result.Succeeded || result.Category == QuarorioResultCategory.SUCCEEDED_INCOMPLETE)
                return list;

            foreach (IQuarorioResult res in result.NestedResults)
            {
                foreach(ConsistencyInfoItem subitem in ConvertResult(entityID, tag, res))
                {
                    if (list.Exists(delegate(ConsistencyInfoItem i)
                            {
                                return i.ShortMessage == subitem.ShortMessage;
                            }) == false)
                    {
                        list.Add(subitem);
                    }
                }
            }

            // Nested findings take precedence, so this result's own UserMessage is used only as a
            // fallback.
            if (list.Count > 0)
                return list;

            if (String.IsNullOrEmpty(result.UserMessage))
                return list;

            List<string> fileP = null;

            if (result.Tag != null)
                fileP = new List<string>(new string[] { result.Tag.ToString() });


            ConsistencyInfoItem item = new ConsistencyInfoItem(entityID, tag, result.UserMessage, fileP);

            list.Add(item);

            return list;
        }

        public void OnCheckFinished(bool isCheckFinished)
        {
            OnCheckFinished(new CheckFinishedEventArgs(isCheckFinished));
        }
        public void OnCheckFinished(CheckFinishedEventArgs e)
        {
            if (CheckFinished != null)
                CheckFinished(this, e);
        }

        private void OnDBEntriesSet()
        {
            // Stored before the event, so OnProgressChangedWithItemCount divides by the same total
            // that listeners were told.
            this._itemNumber = GetNumberOfItems();
            OnDBEntriesSet(new DBEntriesSetEventArgs(_itemNumber));
        }

        private void OnDBEntriesSet(DBEntriesSetEventArgs e)
        {
            if(this.DBEntriesSet != null)
                this.DBEntriesSet(this, e);
        }
        #endregion
    }
}
