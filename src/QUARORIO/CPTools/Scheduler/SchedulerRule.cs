using System.Runtime.InteropServices;
using System.Collections.Generic;

using QUARORIO.CPTypes.Scheduler;

namespace QUARORIO.CPTools.Scheduler
{
    /// <summary>
    /// abstract class for all RulesClasses.
    /// </summary>
    [ComVisible(false)]
    public abstract class SchedulerRule : ISchedulerRule
    {
        #region Fields (1) 

        /// <summary>
        /// Tasks run in insertion order. Adding the same task twice makes it run twice, and
        /// RemoveTask drops only the first occurrence.
        /// </summary>
        protected readonly List<ITask> _tasks = new List<ITask>();

        #endregion Fields 

        #region Methods (5) 

        // Public Methods (4) 

        /// <summary>
        /// Test if the arguments math.
        /// </summary>
        /// <param name="ea">class that implements QUARORIO.CPTypes.Schedule.ISchedulerEventArgs</param>
        /// <returns>true if execution is necessery</returns>
        public abstract bool Matches(ISchedulerEventArgs ea);
        /// <summary>
        /// add a Task to the RuleList
        /// </summary>
        /// <param name="task">class that implements QUARORIO.CPTypes.Schedule.ITask</param>
        public virtual void AddTask(ITask task)
        {
            _tasks.Add(task);
        }
        /// <summary>
        /// remove a Task from the RuleList
        /// </summary>
        /// <param name="task">class that implements QUARORIO.CPTypes.Schedule.ITask</param>
        public virtual void RemoveTask(ITask task)
        {
            _tasks.Remove(task);
        }
        /// <summary>
        /// notifies tasks for executions
        /// </summary>
        /// <param name="ea">class that implements QUARORIO.CPTypes.Schedule.ISchedulerEventArgs</param>
        public virtual void NotifyTasks(ISchedulerEventArgs ea)
        {
            // Logs every call, whether or not it matches.
            AutoActionScheduler.ScheduleLog(" SchedulerRule.notifyTasks " + this);


            // Matches is called once per notification. Rules that keep state in Matches, such as
            // the timer rules, advance that state here even when they hold no tasks.
            if (Matches(ea))
            {
                foreach (ITask task in _tasks)
                {
                    task.Execute(ea);
                }
            }
        }
        /// <summary>
        /// use this when a client connects to the Scheduler
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="ui"></param>
        public virtual void AddClient(object entity, object ui)
        {
            
        }

        /// <summary>
        /// use this when a client disconnects from the Scheduler
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="ui"></param>
        public virtual void RemoveClient(object entity, object ui)
        {
            
        }

        #endregion Methods 
    } 
}
