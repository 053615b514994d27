/*
 * Runs timer-driven tasks that each decide for themselves when they are due. Tasks live in
 * _taskList instead of the base _tasks, and Matches always returns false, so this class's
 * NotifyTasks is the only path that executes them. On a timer event it runs each ITimerTask whose
 * IsItTimeForExecute is true and logs the user message of any failed result. Tasks that do not
 * implement ITimerTask are never run.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.CPTypes.Scheduler;
using BT = BasicTools.Logging;

namespace QUARORIO.CPTools.Scheduler
{
    [ComVisible(false)]
    public class TimerTableRule : SchedulerRule
    {
        private IList<ITask> _taskList;

        public TimerTableRule()
        {
            _taskList = new List<ITask>();
        }

        public override bool Matches(ISchedulerEventArgs ea)
        {
            return false;
        }

        public override void NotifyTasks(ISchedulerEventArgs ea)
        {
            if (!(ea is TimerSchedulerEvent))
            {
                return;
            }

            foreach (ITask task in _taskList)
            {
                if (task is ITimerTask && 
                    ((ITimerTask)task).IsItTimeForExecute)
                {
                    //the task supports the IScheduler timer interface, and we execute the task only if it's time for execute
                    IQuarorioResult result = task.Execute(ea);
                    if (!result.Succeeded)
                    {
                        try
                        {
                            BT.Logging.LogMessage(result.UserMessage);
                        }
                        catch (Exception ex)
                        {
                            BT.Logging.LogException(ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the live list, not a copy, so changes made by the caller affect which tasks run.
        /// </summary>
        public IList<ITask> getTasks()
        {
            return _taskList;
        }

        public override void AddTask(ITask task)
        {
            _taskList.Add(task);
        }

        public override void RemoveTask(ITask task)
        {
            _taskList.Remove(task);
        }
    }
}
