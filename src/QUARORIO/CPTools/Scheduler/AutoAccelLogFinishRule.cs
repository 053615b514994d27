/*
 * A timer-driven rule that decides when debug logging of the accel component should stop, reading
 * the limit from the ConfigErrorReport database settings. The limit is either a time window or a
 * log file size. Whenever it reports a match, it also removes itself from the scheduler.
 */
using System;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using System.Globalization;
using System.IO;

namespace QUARORIO.CPTools.Scheduler
{
  public class AutoAccelLogFinishRule : SchedulerRule
  {
    private ICPSystemDefaults _systemDefaults;
    private IDbCommon2 _dbCommon;

    public AutoAccelLogFinishRule(ICPSystemDefaults systemDefaults, IDbCommon2 dbCommon)
    {
      _systemDefaults = systemDefaults;
      _dbCommon = dbCommon;
    }

    public override bool Matches(ISchedulerEventArgs ea)
    {
      try
      {
        if (!(ea is TimerSchedulerEvent)) return false;

        IAutoActionScheduler scheduler = AutoActionScheduler.Instance;

        // Without the debug marker file there is nothing to limit, so the rule removes itself and
        // still reports a match.
        if (!File.Exists(Path.Combine(Path.GetTempPath(), "QUARORIO_Temp", @"Accel\debug_accel_file")))
        {
          scheduler.RemoveRule(this);
          return true;
        }

        var typeOfLimit = string.Empty;

        _dbCommon.ReadDbInfo("ConfigErrorReport", 
                                          "ConfigErrorReport_SelectedTypeOfLimit", out typeOfLimit);

        // Any value other than "Time" falls through to the size check.
        if (typeOfLimit.Equals("Time"))
        {
          string startDate, endDate;
          _dbCommon.ReadDbInfo("ConfigErrorReport", "ConfigErrorReport_StartDateTime", out startDate);
          _dbCommon.ReadDbInfo("ConfigErrorReport", "ConfigErrorReport_Time", out endDate);

          var currentTime = ((TimerSchedulerEvent)ea).Time;

          // The start must be exactly "yyyy-MM-dd HH:mm" and the second value is whole hours; a
          // start at 08:00 with value 24 gives a limit 24 hours later.
          var limitTime = DateTime.ParseExact(startDate, "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) +
                          TimeSpan.FromHours(int.Parse(endDate));

          if (currentTime >= limitTime)
          {
            AutoActionScheduler.ScheduleLog(" AutoAccelLogFinishRule.matches = true");
            scheduler.RemoveRule(this);

            return true;
          }
          return false;
        }

        var fileSize = string.Empty;

        _dbCommon.ReadDbInfo("ConfigErrorReport", "ConfigErrorReport_Size", out fileSize);


        var filePath = Path.Combine(Path.GetTempPath(), "QUARORIO_Temp", @"Accel\debug_accel.log");
        var fileInfo = new FileInfo(filePath);

        // The setting is in megabytes: "5" gives 5 * 1024 * 1024 = 5242880 bytes.
        if (fileInfo.Length >= (int.Parse(fileSize) * 1024 * 1024))
        {
          AutoActionScheduler.ScheduleLog(" AutoAccelLogFinishRule.matches = true");
          scheduler.RemoveRule(this);

          return true;
        }

        return false;
      }
      catch (Exception ex)
      {
        // A missing log file or an unparsable setting ends up here, and the rule then stays
        // registered and is checked again on the next event.
        Logging.LogException(ex);
        return false;
      }
    }
  }
}
