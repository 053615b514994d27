using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.CPTypes.System;
using BasicTools.Logging;

namespace QUARORIO.CPTools.Scheduler
{
  /// <summary>
  /// Process-wide singleton. Rules are checked from its own timer thread and from the collector's
  /// job and timer events.
  /// </summary>
  [ComVisible(false)]
  public class AutoActionScheduler : IAutoActionScheduler
  {
    private const string THREAD_NAME = "Auto Action Scheduler Timer Thread";
    /// <summary>
    /// A list containing all the rules.
    /// NOTE: Because a Scheduler rule can be added during "NotifyTasks", the rules are iterated over a copy (ToArray).
    /// </summary>
    private readonly List<ISchedulerRule> _rules = new List<ISchedulerRule>();
    /// <summary>
    /// Clients are kept here so that rules added later still receive every known client.
    /// </summary>
    private Dictionary<object, object> _clientCollection = new Dictionary<object, object>();
    private readonly static AutoActionScheduler instance = new AutoActionScheduler();
    private Thread _workerThread;
    private bool _endFLG;
    private bool _enable = true;
    private IProductInfo _productInfo;

    private AutoActionScheduler()
    { }

    public static AutoActionScheduler Instance
    {
      get { return instance; }
    }

    public bool Enabled
    {
      get { return _enable; }
      set { _enable = value; }
    }

    public IProductInfo ProductInfo
    {
      set { _productInfo = value; }
      get { return _productInfo; }
    }


    /// <summary>
    /// See IScheduler Interface
    /// </summary>
    public void ConnectJobNotification(IUpdatesCollector updatesCollector)
    {
      // The handler is bound to the singleton, so the matching disconnect can remove it by using
      // an equal delegate.
      updatesCollector.UpdatesJobsEvent += new UpdatesDelegate(Instance.NotifyJobEvents);
    }

    /// <summary>
    /// See IScheduler Interface
    /// </summary>
    public void ConnectTimerNotification(IUpdatesCollector updatesCollector)
    {
      updatesCollector.UpdatesTimerEvent += new UpdatesDelegate(Instance.NotifyTimerEvents);
    }

    /// <summary>
    /// See IScheduler Interface
    /// </summary>
    public void ConnectAllNotification(IUpdatesCollector updatesCollector)
    {
      ConnectJobNotification(updatesCollector);
      ConnectTimerNotification(updatesCollector);
    }

    /// <summary>
    /// See IScheduler
    /// </summary>
    public void DisconnectAllNotification(IUpdatesCollector updatesCollector)
    {
      DisconnectJobNotification(updatesCollector);
      DisconnectTimerNotification(updatesCollector);
    }

    /// <summary>
    /// See IScheduler
    /// </summary>
    public void DisconnectJobNotification(IUpdatesCollector updatesCollector)
    {
      // A new delegate with the same target and method compares equal, so this removes the one
      // added earlier.
      updatesCollector.UpdatesJobsEvent -= new UpdatesDelegate(Instance.NotifyJobEvents);
    }

    /// <summary>
    /// See IScheduler
    /// </summary>
    public void DisconnectTimerNotification(IUpdatesCollector updatesCollector)
    {
      updatesCollector.UpdatesTimerEvent -= new UpdatesDelegate(Instance.NotifyTimerEvents);
    }


    /// <summary>
    /// See IScheduler
    /// </summary>
    public void AddRule(ISchedulerRule rule)
    {
      _rules.Add(rule);
      // Every known client is sent to every rule again, not just to the new rule, so
      // rule.AddClient must accept duplicates.
      foreach (KeyValuePair<object, object> client in _clientCollection)
      {
        AddClient(client.Key, client.Value);
      }
    }

    /// <summary>
    /// See IScheduler
    /// </summary>
    public void RemoveRule(ISchedulerRule rule)
    {
      _rules.Remove(rule);
    }

    public void RemoveAllRules()
    {
      _rules.Clear();
    }

    /// <summary>
    /// See IScheduler Interface
    /// </summary>
    public void AddClient(object entity, object ui)
    {
      // For a duplicate entity the first ui is kept in the map, but every rule still receives this
      // call.
      if (!_clientCollection.ContainsKey(entity))
      {
        _clientCollection.Add(entity, ui);
      }

      foreach (ISchedulerRule rule in _rules.ToArray())
      {
        rule.AddClient(entity, ui);
      }
    }

    /// <summary>
    /// See IScheduler
    /// </summary>
    public void RemoveClient(object entity, object ui)
    {
      if (_clientCollection.ContainsKey(entity))
      {
        _clientCollection.Remove(entity);
      }

      foreach (ISchedulerRule rule in _rules.ToArray())
      {
        rule.RemoveClient(entity, ui);
      }
    }


    /// <summary>
    /// See IScheduler
    /// </summary>
    public void StartTimerNotifications()
    {
      // The end flag is reset so that the timer can be started again after a stop.
      _endFLG = false;
      _workerThread = new Thread(new ThreadStart(WorkerThread));
      _workerThread.Name = THREAD_NAME;
      _workerThread.Start();
    }

    /// <summary>
    /// See IScheduler
    /// </summary>
    public void StopTimerNotifications()
    {
      // The flag is set first so the loop can exit on its own at its next check. Only then is the
      // thread joined for up to 5 s and aborted.
      _endFLG = true;

      if (_workerThread != null)
      {
        if (_workerThread.IsAlive)
        {
          // Operate the join function with a timeout of five seconds
          //   this means that we join the maximum of five seconds
          _workerThread.Join(5000);
        }
        _workerThread.Abort();
        _workerThread = null;
      }
    }


    private void NotifyJobEvents(UpdateItem[] updateIDs, bool fullRefresh)
    {
      if (!_enable)
        return;

      ScheduleLog(" AutoActionScheduler.NotifyJobEvent");
      bool newJob = false;
      bool jobUpdate = false;

      // However many items the batch has, it raises at most one JobSchedulerEvent (for inserts)
      // and then one JobUpdateEvent (for state changes). Each event carries the whole batch.
      foreach (UpdateItem element in updateIDs)
      {
        SchedulerConstants.DataBaseUpdateAction action = SchedulerConstants.GetDataBaseUpdateAction(element.Action, fullRefresh);
        if (action == SchedulerConstants.DataBaseUpdateAction.Insert)
          newJob = true;
        else if (action == SchedulerConstants.DataBaseUpdateAction.State)
          jobUpdate = true;
      }

      if (newJob)
        FireEvent(updateIDs, fullRefresh, new JobSchedulerEvent());

      if (jobUpdate)
        FireEvent(updateIDs, fullRefresh, new JobUpdateEvent());
    }

    private void NotifyTimerEvents(UpdateItem[] updateIDs, bool fullRefresh)
    {
      if (!_enable)
        return;

      ScheduleLog(" AutoActionScheduler.NotifyTimerEvent");
      foreach (UpdateItem element in updateIDs)
      {
        if (SchedulerConstants.GetDataBaseUpdateAction(element.Action, fullRefresh) == SchedulerConstants.DataBaseUpdateAction.Parameters)
        {
          FireEvent(updateIDs, fullRefresh, new TimerSchedulerEvent(DateTime.Now));
          break; // Here we need to make sure one event is only fired once!
        }
      }
    }

    private void FireEvent(UpdateItem[] updateIDs, bool fullRefresh, ISchedulerEventArgs sea)
    {
      sea.UpdateItems = updateIDs;
      sea.FullRefresh = fullRefresh;
      foreach (ISchedulerRule rule in this._rules.ToArray()) // ToArray makes sure one event is fired only once - even if some task adds a new rule that would consume the same event
      {
        rule.NotifyTasks(sea);
      }
    }


    /// <summary>
    /// This function starts the worker thread that uses the rules - with the timer event - to check if the rule matches
    /// </summary>
    private void WorkerThread()
    {
      // Rules are checked every 500 ms. The first check comes after one initial sleep.
      int sleepTime = 500;
      QUARORIO.CPTypes.LanguageUtil.SetThreadLanguage();

      // sleep a moment
      Thread.Sleep(sleepTime);

      try
      {
        while (!_endFLG)
        {
          try
          {
            // If the product info check fails, the thread ends for good. Only
            // StartTimerNotifications starts it again.
            if (!InfoCheck())
            {
              _endFLG = true;
              Logging.LogMessage("Faster shut down scheduler (1)");
              break;
            }

            TimerSchedulerEvent tsea = new TimerSchedulerEvent(DateTime.Now);
            foreach (ISchedulerRule rule in this._rules.ToArray())  // ToArray makes sure one event is fired only once - even if some task adds a new rule that would consume the same event
            {
              // Each rule has its own catch so that one failing rule does not skip the rules after
              // it.
              try
              {
                rule.NotifyTasks(tsea);

                if (_endFLG)
                {
                  Logging.LogMessage("Faster shut down scheduler (2)");
                  break;
                }
              }
              catch (Exception exTask)
              {
                Logging.LogMessage(String.Format("AutoScheduler: Task Exception  {0}", rule.ToString()));
                Logging.LogException(exTask);
              }
            }
            if (_endFLG)
            {
              Logging.LogMessage("Faster shut down scheduler (3)");
              break;
            }
            Thread.Sleep(sleepTime);
          }
          catch (Exception ex)
          {
            // An exception here skips the sleep, so the next pass starts right away.
            Logging.LogMessage("AutoScheduler: Inner Exception");
            Logging.LogException(ex);
          }
        }
      }
      catch (Exception e)
      {
        Logging.LogMessage("AutoScheduler: Outer Exception");
        Logging.LogException(e);
      }
    }

    /// <summary>
    /// Returns false when product info is not set, when GlobalClicks is 0, or when reading it
    /// throws.
    /// </summary>
    private bool InfoCheck()
    {
      bool OK = false;
      try
      {
        if (_productInfo != null && _productInfo.GlobalClicks != 0)
          OK = true;
      }
      catch (Exception ex)
      {
        Logging.LogException(ex);
      }
      return OK;
    }


    /// <summary>
    /// This function is called to log Thread handling actions 
    /// </summary>
    public static void ScheduleLog(string text)
    {
    }
  }
}
