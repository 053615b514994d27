/*
 * Turns change notifications from the job creator's updates collector into GalvaFen tasks queued
 * on a TasksDispatcher. Init sets the dispatcher's timer and waiting time, subscribes to
 * info-details, frame and job-state updates, and starts working when the session's connection flag
 * is set; Exit unsubscribes and stops. Workflow and file updates are subscribed only between
 * StartWorking and StopWorking, and an info-details update switches between the two when the
 * GalvaFen settings flip the connection flag. Frame and job-state updates share one image-table
 * cache and are skipped while the session reports a broken connection.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using BasicTools;
using BasicTools.Logging;

using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.GalvaFen;
using QUARORIO.CPTypes.GalvaFen.DTO;
using QUARORIO.JobCreator;
using QUARORIO.JobCreator.Common;
using QUARORIO.Cz.Publisher.Interfaces;
using QUARORIO.Cz.Publisher.Dispatcher;

namespace QUARORIO.Cz.Publisher.Dispatcher
{
    [LogAttribute("GalvaFen")]
    [ComVisibleAttribute(false)]
    class CzDispatcher : TraceBase<CzDispatcher>
    {
        /// <summary>
        /// Set in Init and passed to every task created here, so Init must run before any Register
        /// or Add method.
        /// </summary>
        private IControllerEnvironment _env;
        private readonly TasksDispatcher _dispatcher;

        public int DispatcherWaitingTime
        {
            get { return _dispatcher.WaitingTime; }
        }

        /// <summary>
        /// Every GalvaFenImageTableUpdater built by the frame and job-state handlers and by
        /// StartWorking gets this same instance, so they all work against one cache across events.
        /// </summary>
        private readonly GalvaFenImageTableUpdaterCache _cache = new GalvaFenImageTableUpdaterCache();

        public CzDispatcher(TasksDispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        public void Init(IControllerEnvironment env)
        {
            _env = env;
            _dispatcher.Timer.Interval = ConfigReader.ReadIntFromConfig("DispatcherTimerInterval", 1000);
            _dispatcher.WaitingTime = ConfigReader.ReadIntFromConfig("DispatcherWaitingTime", 100);

            // These three stay subscribed from Init to Exit whatever the connection flag is,
            // because the info-details event is what turns working on and off.
            env.JCSystem.UpdatesCollector.UpdatesInfoDetailsEvent += _updatesCollector_UpdatesInfoDetailsEvent;
            env.JCSystem.UpdatesCollector.UpdatesFrameEvent += _updatesCollector_UpdatesFrameEvent;
            env.JCSystem.UpdatesCollector.UpdatesJobStateEvent += _updatesCollector_UpdatesJobStateEvent;

            // The same ErrorWaitingTime entry is applied again when an info-details update
            // re-enables the connection.
            _env.VirtualSession.ResetAliveErrorWaitingTime(ConfigReader.ReadIntFromConfig("ErrorWaitingTime", 1000));
            
            //start asynchron
            if (_env.VirtualSession.CzAutenticationData.GalvaFenConnectionEnabled)
            {
                StartWorking();
            }             
        }

        public void Restart()
        {
            // Clears the dispatcher and queues a fresh startup task without checking the
            // connection flag or calling Enable.
            _dispatcher.Reset();
            AddStartupTask();        
        }

        public void Exit()
        {
            _env.JCSystem.UpdatesCollector.UpdatesInfoDetailsEvent -= _updatesCollector_UpdatesInfoDetailsEvent;
            _env.JCSystem.UpdatesCollector.UpdatesFrameEvent -= _updatesCollector_UpdatesFrameEvent;
            _env.JCSystem.UpdatesCollector.UpdatesJobStateEvent -= _updatesCollector_UpdatesJobStateEvent;
            
            StopWorking();
        }                       

        public void RegisterTask(Task task)
        {
            _dispatcher.RegisterTask(task);
        }
        #region add task
        public void RegisterFullWorkflowUpdate()
        {
            // Unlike AddWorkflowTask, which passes the items from a workflow event, this task gets
            // no items and is flagged as started by startup.
            var task = new CzWorkflowTask(_env, new UpdateItem[0]);
            task.IsStartedByStartup = true;
            this.RegisterTask(task);
        }

        public void RegisterAliveTask()
        {
            int aliveTimerInterval = ConfigReader.ReadIntFromConfig("CzAliveTimerInterval", 3000);

            var aliveTask = new CzAliveTask(_env, aliveTimerInterval);
            RegisterTask(aliveTask);
        }

        public void RegisterJobTicketCancelTask(DTOGalvaFenJobTicket jobticket, Guid commandTicketId)
        {
            var task = new CzJobTicketCancelTask(_env);
            task.Jobticket = jobticket;
            task.CommandTicketId = commandTicketId;

            RegisterTask(task);
        }
        
        public void RegisterJobTicketDeleteTask(DTOGalvaFenJobTicket jobticket, Guid commandTicketId)
        {
            var task = new CzJobTicketDeleteTask(_env);
            task.Jobticket = jobticket;
            task.CommandTicketId = commandTicketId;

            RegisterTask(task);
        }


        public void RegisterDownloadTask(Guid galvaFenFileId)
        {            
            var task = new CzDownloadTask(_env, galvaFenFileId);            
            RegisterTask(task);
        }

        public void RegisterFrameTask(List<UpdateItem> updateIDs, int retry = 0)
        {
            // Works on a copy so the RemoveRange calls below don't empty the caller's list.
            List<UpdateItem> list = new List<UpdateItem>(updateIDs);
            while (list.Count > 0)
            {
                // Splits the items into tasks of at most CzFrameTask.CzNumberFramesToProcess each,
                // all with the same retry value; if that limit were 10, 25 items would give tasks
                // of 10, 10 and 5, registered in that order. An empty list registers nothing.
                int count = CzFrameTask.CzNumberFramesToProcess;
                if (list.Count < count) count = list.Count;
                var task = new CzFrameTask(_env, list.GetRange(0, count).ToArray(), retry);
                RegisterTask(task);
                list.RemoveRange(0, count);
            }
        }

        public void RegisterJobStateTask(DTOGalvaFenJobTicket jobticket)
        {                        
            var task = new CzJobStateTask(_env);
            task.Jobticket = jobticket;

            RegisterTask(task);
        }

        public void AddStartupTask()
        {
            var task = new CzStartupTask(_env);
            RegisterTask(task);
        }

        private void AddWorkflowTask(UpdateItem[] updateIDs)
        {
            var task = new CzWorkflowTask(_env, updateIDs);
            RegisterTask(task);
        }

        #endregion add task   
        

        #region events


        private void _updatesCollector_UpdatesWorkflowEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            // Each handler catches and logs its own exceptions, so a failure does not propagate
            // back into the updates collector that raised the event.
            try
            {
                Trace(TraceLevels.Info, "UpdatesWorkflowEvent: AddWorkflowTask");
                _env.WorkflowCache.NextRound();
                AddWorkflowTask(updateIDs);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        private void _updatesCollector_UpdatesFileEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            try
            {
                // The handler returns before the file table handler sees the items, and nothing
                // here keeps them for later.
                if (_env.VirtualSession.IsConnectionBroken) return;

                var fileUpdater = new FileTableChangedHandler(updateIDs, _env.GalvaFenDb);
                fileUpdater.ProcessUpdateItems();

                // One CzJobStateTask is queued for each job ticket the file table handler reports
                // as updated.
                if (fileUpdater.UpdatedJobtickets.Count == 0) return;

                Trace(TraceLevels.Info, "UpdatesFileEvent: AddJobStateTask");
                foreach (var jobticket in fileUpdater.UpdatedJobtickets)
                {
                    RegisterJobStateTask(jobticket);
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        private void _updatesCollector_UpdatesFrameEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            try
            {
                if (_env.VirtualSession.IsConnectionBroken) return;                

                // A new updater per event, but over the shared _cache; only when it reports a
                // changed image table are its updated images queued as frame tasks with retry 0.
                var updater = new GalvaFenImageTableUpdater(_env.JCSystem, _cache);
                updater.ProcessFrameUpdateItems(updateIDs);
                if (updater.IsGalvaFenImageTableChanged)
                {
                    Trace(TraceLevels.Info, "UpdatesFrameEvent: AddFrameTask");
                    RegisterFrameTask(updater.UpdatedGalvaFenImages, 0);
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        private void _updatesCollector_UpdatesJobStateEvent(UpdateJobStatusItem[] updateIDs, bool fullRefresh)
        {
            try
            {
                if (_env.VirtualSession.IsConnectionBroken) return;
                
                // Job-state updates take the same image-table path as frame updates and end in
                // frame tasks, not job-state tasks.
                var jobstateUpdater = new GalvaFenImageTableUpdater(_env.JCSystem, _cache);
                jobstateUpdater.ProcessJobStateUpdateItems(updateIDs);

                if (jobstateUpdater.IsGalvaFenImageTableChanged)
                {
                    Trace(TraceLevels.Info, "UpdatesJobStateEvent: AddFrameTask");
                    RegisterFrameTask(jobstateUpdater.UpdatedGalvaFenImages, 0);
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        private void _updatesCollector_UpdatesInfoDetailsEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            try
            {
                var settings = _env.GetGalvaFenSettings();

                // Acts only on a change of the connection flag: no settings, or settings whose
                // flag matches the session's current one, leave everything as it is.
                if (settings == null || settings.GalvaFenConnectionEnabled == _env.VirtualSession.CzAutenticationData.GalvaFenConnectionEnabled) return;
                
                // The session must take the new settings before its flag is read below, since that
                // read chooses between StartWorking and StopWorking.
                _env.VirtualSession.ResetSettings(settings);

                if (_env.VirtualSession.CzAutenticationData.GalvaFenConnectionEnabled)
                {
                    int errorWaitingTime = ConfigReader.ReadIntFromConfig("ErrorWaitingTime", 1000);
                    _env.VirtualSession.ResetAliveErrorWaitingTime(errorWaitingTime);
                    StartWorking();
                }
                else
                {
                    StopWorking();
                }               
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        #endregion events

        #region Start and Stopp
        private void StartWorking()
        {
            // The dispatcher is enabled before the startup task is queued, and missing image
            // changes are processed before the workflow and file handlers are attached.
            _dispatcher.Enable();
            AddStartupTask();

            // Process the missing image changes         
            GalvaFenImageTableUpdater updater = new GalvaFenImageTableUpdater(_env.JCSystem, _cache);
            updater.ProcessMissingUpdates();

            // Workflow and file handlers are attached only while working, so their updates are
            // ignored while the connection is disabled.
            _env.JCSystem.UpdatesCollector.UpdatesWorkflowEvent += _updatesCollector_UpdatesWorkflowEvent;
            _env.JCSystem.UpdatesCollector.UpdatesFileEvent += _updatesCollector_UpdatesFileEvent;  
        }

        private void StopWorking()
        {
            // Stop working
            _env.JCSystem.UpdatesCollector.UpdatesWorkflowEvent -= _updatesCollector_UpdatesWorkflowEvent;
            _env.JCSystem.UpdatesCollector.UpdatesFileEvent -= _updatesCollector_UpdatesFileEvent;      
            _dispatcher.Stop();
            _env.DownloadQueue.Stop();
            _env.JCSystem.DbGUI.Entities.GalvaFen.GalvaFenConnectionState = GalvaFenConnectionState.Disconnected;
        }
        #endregion Start and Stopp
    }
}
