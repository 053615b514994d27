/*
 * A scheduler rule holding a list of alarm times that matches a timer event once an alarm falls
 * due, discarding alarms that are too old to fire.
 */
using BasicTools;

using QUARORIO.CPTypes.Scheduler;
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace QUARORIO.CPTools.Scheduler
{
  [ComVisible(false)]
  public class AlarmRule : SchedulerRule
  {
    private ArrayList _alarmList = new ArrayList();

    public AlarmRule() { }

    public AlarmRule(DateTime time)
    {
      AddAlarm(time);
    }

    public void AddAlarm(DateTime alarmTime)
    {
      _alarmList.Add(alarmTime);
    }

    public void RemoveAlarm(DateTime alarmTime)
    {
      _alarmList.Remove(alarmTime);
    }

    /// <summary>
    /// See ISchedulerRule
    /// </summary>
    public override bool Matches(ISchedulerEventArgs ea)
    {
      if (!(ea is TimerSchedulerEvent))
        return false;

      DateTime currentTime = ((TimerSchedulerEvent)ea).Time;

      // Alarms are visited in insertion order. Every past alarm seen is removed, and a match needs
      // one within the last 10 seconds. At 12:00:15, an alarm at 12:00:00 is dropped unmatched,
      // while one at 12:00:08 matches and both are removed.
      ArrayList alarms = new ArrayList();

      foreach (DateTime alarm in _alarmList)
      {
        if (currentTime >= alarm)
        {

          TimeSpan delay = new TimeSpan(0, 0, 10);
          alarms.Add(alarm);

          if (((currentTime - delay) <= alarm))
          {
            AutoActionScheduler.ScheduleLog(" AlarmRule.matches = true");

            foreach (DateTime time in alarms)
            {
              this.RemoveAlarm(time);
            }
            return true;
          }
        }
      }

      foreach (DateTime time in alarms)
      {
        this.RemoveAlarm(time);
      }

      return false;
    }
  }
}
