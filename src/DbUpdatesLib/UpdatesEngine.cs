using System;
using BasicTools.Logging;

namespace DbUpdatesLib
{
    /// <summary>
    /// The engine for managed callers: the changes of each observed table are raised as one
    /// OnChange event per table and cycle.
    /// </summary>
    [Log("ManagedDbUpdates")]
    public class UpdatesEngine : UpdatesEngineBase
    {
        public event EventHandler<EngineResultsChangedEventArgs> OnChange;

        protected internal override void OnTableObserverChangedHandler(object sender, WatchResultsChangedEventArgs args)
        {
            var observer = (TableObserver<TableEntityBase>)sender;
            var results = new EngineResultsChangedEventArgs(observer.TableName);
            results.AddResultEntryRange(args.ChangedResultEntries);
            OnChange?.Invoke(this, results);
        }
    }
}
